/*
 * Lets a REST handler keep a list of remote clients that registered for events, push HTTP events
 * to them, and drop the ones that stop answering. A client's POST to RegisterEvent adds a
 * RESTClientEventProducer to the shared list. From then on the send methods post requests to it on
 * a static thread pool, and the timer-driven maintenance pass pings each entry and removes
 * failures. Broadcast failures are also counted per client GUID. Once that count passes
 * MaxConnectionFailures, RegisterEvent and CheckEventRegistration stop retrying that client.
 * RegisterWithRouter must run before UnRegisterWithRouter, PublicKey or the key handlers, because
 * it supplies the timer and the consumer.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Reflection;

using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using System.Threading;
using TelteBex;
using SyveTix.Http;
using Amib.Threading;

namespace SyveTix.REST
{
    /// <summary>
    /// Subclasses supply UriPrefix. Every public method marked with RESTHandlerAttribute, including
    /// the Ping, key and event endpoints declared here, is exposed under that prefix.
    /// </summary>
    public abstract class RESTRouterHandlerServer
    {
        public abstract string UriPrefix { get; }

        /// <summary>
        /// Ping maintenance removes a client once it reaches 4 failed pings (this value minus one).
        /// Registration is refused once a broadcast failure count exceeds this value, so from 6
        /// failures on.
        /// </summary>
        private const int MaxConnectionFailures = 5;

        protected ILogWriter Debout
        {
            get
            {
                return _clientFactory.Debout;
            }
        }

        private List<RESTClientEventProducer> _eventProducers = new List<RESTClientEventProducer>();
        /// <summary>
        /// Returned by PingRest so a remote peer can tell whether it still talks to the same server
        /// instance; a restart produces a new value.
        /// </summary>
        private string _guid = Guid.NewGuid().ToString();
        /// <summary>
        /// Consecutive broadcast failures, keyed by client GUID; a successful broadcast send
        /// removes the entry. Every access goes through a lock on the dictionary itself.
        /// </summary>
        private readonly Dictionary<string, int> _failedConnectionCount = new Dictionary<string, int>();
        /// <summary>
        /// Static, so one 32-thread pool is shared by all handler instances. It is created by the
        /// first constructor that finds it null.
        /// </summary>
        private static SmartThreadPool _eventPool;

        private TelteBex.AtgTimer _emitter;


        /// <summary>
        /// Subscribes the maintenance pass to the emitter's timer, so producers are ping-tested on
        /// every tick. This also sets MethodConsumer, which PublicKey and AddProducerKey need.
        /// </summary>
        public virtual bool RegisterWithRouter(IHttpConsumer methodConsumer, AtgTimer emitter)
        {
            _emitter = emitter;
            _emitter.TimerEvent += new TimerEventHandler(EventClientMaintance);
            MethodConsumer = methodConsumer;
            return true;
        }

        /// <summary>
        /// Removing a fresh delegate works because delegates compare equal by target and method.
        /// _emitter is only set by RegisterWithRouter, so calling this first throws.
        /// </summary>
        public virtual void UnRegisterWithRouter()
        {
            _emitter.TimerEvent -= new TimerEventHandler(EventClientMaintance);
        }

        public IHttpConsumer MethodConsumer { get; private set; }

        public string PublicKey
        {
            get { return MethodConsumer.PublicKey; }
        }

        


        protected HttpProducerFactoryBase _clientFactory;

        /// <summary>
        /// UriPrefix is read here during base construction, so an override must return its value
        /// without relying on fields set by a derived constructor.
        /// </summary>
        public RESTRouterHandlerServer(HttpProducerFactoryBase clientFactory, string handlerId)
        {
            this._clientFactory = clientFactory;
            HandlerId = handlerId;
            if (string.IsNullOrEmpty(HandlerId))
            {
                // Without a handler id the prefix is followed directly by the method path: with
                // prefix "svc", "/svc/Ping" captures "/Ping".
                RegexMatch = new Regex(string.Format(@"^/{0}(/.+)$", UriPrefix));
            }
            else
            {
                // The lazy group takes just the first segment after the prefix as the id:
                // "/svc/abc/Ping" captures "abc" and "/Ping".
                RegexMatch = new Regex(string.Format(@"^/{0}/(.+?)(/.+)$", UriPrefix));
            }

            if (_eventPool == null)
            {
                STPStartInfo info = new STPStartInfo();
                info.MaxWorkerThreads = 32;
                info.MinWorkerThreads = 32;
                info.ThreadPriority = ThreadPriority.AboveNormal;
                _eventPool = new SmartThreadPool(info);
            }

        }

        public string HandlerId { get; protected set; }

        public Regex RegexMatch { get; private set; }

        /// <summary>
        /// GetMethods without binding flags returns public methods, inherited ones included, so the
        /// endpoints declared in this base class are yielded for every subclass.
        /// </summary>
        public virtual IEnumerable<MethodInfo> HandlerMethods
        {
            get
            {
                foreach (var method in this.GetType().GetMethods())
                    if (Attribute.IsDefined(method, typeof(RESTHandlerAttribute)))
                        yield return method;
            }
        }

        /// <summary>
        /// Ping answers with this instance's GUID; PingTestEventProducer compares a client's answer
        /// against the GUID it recorded in the same way.
        /// </summary>
        [RESTHandler(@"^/Ping$")]
        public string PingRest()
        {
            return _guid;
        }

        /// <summary>
        /// Case-insensitive, so "ABC" matches a HandlerId of "abc".
        /// </summary>
        public virtual bool MatchId(string id)
        {
            return String.Compare(HandlerId, id, true) == 0;
        }

        /// <summary>
        /// Pings every producer from a snapshot, without holding the lock, so slow network calls
        /// don't block registration or sends. Failed entries are then removed under the lock.
        /// Remove is a no-op for an entry a failed broadcast has already dropped.
        /// </summary>
        void EventClientMaintance()
        {
            try
            {
                var failedClients = new List<RESTClientEventProducer>();
                foreach (var producer in EventProducers)
                {
                    if (!PingTestEventProducer(producer))
                    {
                        failedClients.Add(producer);
                    }
                }
                lock (_eventProducers)
                {
                    foreach (var producer in failedClients)
                    {
                        _eventProducers.Remove(producer);
                    }
                }
            }
            catch (Exception e)
            {
                Debout.Write(LogSeverityLevel.Medium, "EventClientMaintance.While {0}", e.Message);
            }
        }

        /// <summary>
        /// Returns false when the entry should be dropped: the client's GUID changed, it reached 4
        /// failed pings, or the request threw. Only non-OK responses add to NumberOfFailedPings.
        /// </summary>
        private bool PingTestEventProducer(RESTClientEventProducer eventProducer)
        {
            Debout.WriteFunctionStartCustom("AtgRestPing", "PingTestProducer");
            bool answer = true;
            try
            {
                var restRequest = new HttpRequest(String.Format(@"/{0}/Ping", eventProducer.ClientUrlPrefix));
                var restResponse = eventProducer.Producer.SendHttpRequest(restRequest);
                if (restResponse.StatusCode == HttpStatusCode.OK)
                {
                    var healthResult = restResponse.GetStringValue();
                    // A matching GUID resets the failure count, so only consecutive non-OK pings
                    // add up toward removal.
                    if (String.Compare(eventProducer.ClientGUID, healthResult, StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        eventProducer.NumberOfFailedPings = 0;
                    }
                    else
                    {
                        Debout.Write("Have eventProducer.ClientGUID = {0}, got {1}", eventProducer.ClientGUID, healthResult);
                        Debout.Write(LogSeverityLevel.Medium, "Client {0} GUID changed", eventProducer.ClientUrlPrefix);
                        // restart creation
                        answer = false;
                    }
                }
                else
                {
                    // Example: failed pings 1 to 3 keep the client, and the fourth makes the check
                    // below true, so the entry is removed.
                    eventProducer.NumberOfFailedPings += 1;

                    Debout.Write(LogSeverityLevel.High, "Client {0} has failed ping {1} times", eventProducer.ClientUrlPrefix, eventProducer.NumberOfFailedPings);

                }
                if (eventProducer.NumberOfFailedPings >= MaxConnectionFailures - 1)  // this will be pushing it because the Http transfer will get attempted one more time
                {
                    Debout.Write("Client has {0} failures, must be removed", eventProducer.NumberOfFailedPings);
                    //don't retry, remove from eventProducers and start anew
                    answer = false;
                }
            }
            catch (Exception e)
            {
                // Any exception, such as a refused connection, drops the client at once, without
                // counting toward NumberOfFailedPings.
                Debout.Write(LogSeverityLevel.Medium, "PingTestProducer cannot connect to {0} exception: {1}", eventProducer.ClientUrlPrefix, e.Message);
                //don't retry, remove from eventProducers and start anew
                answer = false;
            }
            finally
            {
                Debout.WriteFunctionReturningCustom("AtgRestPing", "PingTestProducer", answer);
            }
            return answer;
        }

        /// <summary>
        /// Copies the list under the lock and wraps the copy read-only, so callers can enumerate it
        /// while other threads add or remove producers.
        /// </summary>
        public IEnumerable<RESTClientEventProducer> EventProducers
        {
            get
            {
                lock (_eventProducers)
                {
                    return new List<RESTClientEventProducer>(_eventProducers).AsReadOnly();
                }
            }
        }

        /// <summary>
        /// Reads the producer GUID from a request header and hands it, with the raw body as the
        /// key, to the consumer. It answers 204, or 500 on any exception, including a missing
        /// MethodConsumer.
        /// </summary>
        [RESTHandler(@"^/AddProducerKey$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode AddProducerKey(HttpRequest request)
        {
            Debout.WriteFunctionStart("AddProducerKey", request);
            var returnVal = HttpStatusCode.NoContent;
            try
            {
                // The raw header value is passed on as is; it is not checked for null here.
                var guid = request.Headers["FENVIVIAProducerGUID"];
                MethodConsumer.SetProducerKey(guid, request.ContentBody);
            }
            catch (Exception exc)
            {
                Debout.WriteException("AddProducerKey", exc);
                returnVal = HttpStatusCode.InternalServerError;
            }
            finally
            {
                Debout.WriteFunctionReturning("", returnVal);
            }
            return returnVal;
        }


        /// <summary>
        /// Expects a JSON body with port, serverConsumerGUID, clientUrlPrefix, clientPing and
        /// clientPublicKey. Address is optional. A missing field gives 400, a body that is not a
        /// JSON object gives 400, and any exception gives 500.
        /// </summary>
        [RESTHandler(@"^/RegisterEvent$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode RegisterEvent(HttpRequest request)
        {
            Debout.WriteFunctionStart("RESTHandlerBase.RegisterEvent", request);

            // Parsed before the try block, so a failure inside GetValue is not caught here.
            var jsonRequest = request.GetValue<JObject>();
            var returnVal = HttpStatusCode.InternalServerError;

            try
            {
                if (jsonRequest == null)
                {
                    returnVal = HttpStatusCode.BadRequest;
                    return returnVal;
                }

                JToken returnToken;

                string clientAddr;
                // Without an explicit address, the connection's source address is used as the
                // client's address.
                if (!jsonRequest.TryGetValue("address", out returnToken))
                {
                    clientAddr = request.SourceAddress;
                }
                else
                {
                    clientAddr = returnToken.Value<string>();
                }

                if (!jsonRequest.TryGetValue("port", out returnToken))
                {
                    Debout.Write(LogSeverityLevel.Low, "RegisterEvent port invalid");
                    returnVal = HttpStatusCode.BadRequest;
                    return returnVal;
                }

                // A port token that cannot convert to int throws here and ends in the 500 path.
                int clientPort = returnToken.Value<int>();

                if (!jsonRequest.TryGetValue("serverConsumerGUID", out returnToken))
                {
                    Debout.Write(LogSeverityLevel.Low, "RegisterEvent serverConsumerGUID invalid");
                    returnVal = HttpStatusCode.BadRequest;
                    return returnVal;
                }
                string serverConsumerGUID = returnToken.Value<string>();

                if (!jsonRequest.TryGetValue("clientUrlPrefix", out returnToken))
                {
                    Debout.Write(LogSeverityLevel.Low, "RegisterEvent clientUrlPrefix invalid");
                    returnVal = HttpStatusCode.BadRequest;
                    return returnVal;
                }

                string clientUrlPrefix = returnToken.Value<string>();

                if (!jsonRequest.TryGetValue("clientPing", out returnToken))
                {
                    Debout.Write(LogSeverityLevel.Low, "RegisterEvent clientPing invalid");
                    returnVal = HttpStatusCode.BadRequest;
                    return returnVal;
                }

                string clientPing = returnToken.Value<string>();

                int pingFailures;
                bool pingKnown;
                lock (_failedConnectionCount)
                {
                    pingKnown = _failedConnectionCount.TryGetValue(clientPing, out pingFailures);
                }
                // The clientPing value is used as the key into the failure counts.
                if (pingKnown)
                {
                    // A client whose count already exceeds the limit gets 204 without being added.
                    // It then looks registered, but it receives no events.
                    if (pingFailures > MaxConnectionFailures) // this has already been tested previously
                    {
                        Debout.Write(LogSeverityLevel.Low, @"******************************************************");
                        Debout.Write(LogSeverityLevel.Low, @"******************************************************");
                        Debout.Write(LogSeverityLevel.Low, @"Could not connect client, exceeded max failures!");
                        Debout.Write(LogSeverityLevel.Low, @"client address: {0}, port: {1}, clientUrlPrefix: {2}, clientPing {3}", clientAddr, clientPort, clientUrlPrefix, clientPing);
                        Debout.Write(LogSeverityLevel.Low, @"This is typically caused by a firewall issue!");
                        Debout.Write(LogSeverityLevel.Low, @"******************************************************");
                        Debout.Write(LogSeverityLevel.Low, @"******************************************************");
                        return HttpStatusCode.NoContent;
                    }
                }

                if (!jsonRequest.TryGetValue("clientPublicKey", out returnToken))
                {
                    Debout.Write(LogSeverityLevel.Low, "RegisterEvent clientPublicKey invalid");
                    returnVal = HttpStatusCode.BadRequest;
                    return returnVal;
                }

                string clientPublicKey = returnToken.Value<string>();
                Debout.Write("Searching for client address: {0}, port: {1}, clientUrlPrefix: {2}, clientPing {3}", clientAddr, clientPort, clientUrlPrefix, clientPing);

                RESTClientEventProducer client = null;
                lock (_eventProducers)
                {
                    // An existing producer is one with the same consumer GUID and address (both
                    // case-insensitive) and the same port. A repeat registration reuses it, so the
                    // list holds no duplicates. The reused entry keeps its original prefix, ping
                    // value and public key.
                    foreach (var producer in _eventProducers)
                    {
                        if (String.Compare(producer.Producer.ConsumerGUID, serverConsumerGUID, System.StringComparison.InvariantCultureIgnoreCase) == 0
                            && producer.Producer.ConsumerPort == clientPort 
                            && String.Compare(producer.Producer.ConsumerAddress, clientAddr, System.StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            Debout.Write("Found existing client");
                            client = producer;
                            break;
                        }
                    }

                    // The factory call runs inside the list lock, so lookup and insert are one
                    // atomic step and two concurrent registrations cannot both add an entry.
                    if (client == null)
                    {
                        Debout.Write("Creating new client event producer");
                        client = new RESTClientEventProducer(_clientFactory.CreateProducer(clientAddr, clientPort, serverConsumerGUID),
                            clientUrlPrefix, clientPing);
                        client.Producer.ConsumerPublicKey = clientPublicKey;
                        _eventProducers.Add(client);
                    }
                }

                returnVal = HttpStatusCode.NoContent;
            }
            catch (Exception exc)
            {
                Debout.WriteException("RESTHandlerBase.RegisterEvent", exc);
                returnVal = HttpStatusCode.InternalServerError;
            }
            finally
            {
                Debout.WriteFunctionReturning("RESTHandlerBase.RegisterEvent", returnVal);
            }
            return returnVal;
        }

        /// <summary>
        /// The body is the consumer's GUID as plain text. True means either it is registered or it
        /// has failed past the limit; false only when neither holds.
        /// </summary>
        [RESTHandler(@"^/CheckEventRegistration$", RESTHandlerAttribute.MethodType.POST)]
        public bool CheckEventRegistration(HttpRequest request)
        {
            string consumerID = request.GetStringValue();
            Debout.WriteFunctionStartCustom("AtgRestPing", "CheckEventRegistration", consumerID);
            int consumerFailures;
            bool consumerKnown;
            lock (_failedConnectionCount)
            {
                consumerKnown = _failedConnectionCount.TryGetValue(consumerID, out consumerFailures);
            }
            // A consumer over the failure limit is answered true even though it has no producer.
            if (consumerKnown)
            {
                if (consumerFailures > MaxConnectionFailures)
                    return true;
            }

            // Matching is case-insensitive against each producer's ConsumerGUID, over a snapshot
            // of the list.
            foreach (var producer in EventProducers)
            {
                Debout.WriteCustom("AtgRestPing", "producer.ConsumerGUID == {0}", producer.Producer.ConsumerGUID);
                if (String.Compare(producer.Producer.ConsumerGUID, consumerID, StringComparison.InvariantCultureIgnoreCase) == 0)
                    return true;
            }
            Debout.Write("Could not find producer for this consumerID");
            return false;
        }


        /// <summary>
        /// Queues one send per producer on the shared pool and returns without waiting, so callers
        /// get no delivery results. Every work item sends the same request object.
        /// </summary>
        public void SendBroadcastEvent(HttpRequest request)
        {
            List<RESTClientEventProducer> l;
            lock (_eventProducers)
            {
                l = new List<RESTClientEventProducer>(_eventProducers);
            }
            Debout.WriteFunctionStart(LogSeverityLevel.Medium, "SendBroadcastEvent", request, l.Count);

            foreach (var producer in l)
            {
                // The producer is passed as the work item's argument, so each delegate gets its
                // own entry rather than a shared loop variable.
                _eventPool.QueueWorkItem(delegate(RESTClientEventProducer ep)
                {
                    try
                    {
                        var restResponse = ep.Producer.SendHttpRequest(request);
                        Debout.Write(LogSeverityLevel.High, "SendBroadcastEvent for {0}{1} returned {2}",
                        ep.Producer.ConsumerAddress, request.RawUrl, restResponse.StatusCode);
                        // A successful send clears that client's failure count, so only
                        // consecutive failures lead to refusing it later.
                        lock (_failedConnectionCount)
                        {
                            _failedConnectionCount.Remove(ep.ClientGUID); // may fix stale list failures
                        }
                    }
                    catch (Exception exc)
                    {
                        // A single failed send removes the producer at once. The client must call
                        // RegisterEvent again to get further events.
                        lock (_eventProducers)
                        {
                            _eventProducers.Remove(ep);
                        }
                        int failures;
                        lock (_failedConnectionCount)
                        {
                            if (!_failedConnectionCount.ContainsKey(ep.ClientGUID))
                            {
                                _failedConnectionCount.Add(ep.ClientGUID, 0);
                            }
                            _failedConnectionCount[ep.ClientGUID] += 1;
                            failures = _failedConnectionCount[ep.ClientGUID];
                        }
                        // Logging stops once failures pass the limit: with a limit of 5, failures
                        // 1 to 5 are logged and the sixth and later ones are silent.
                        if (failures <= MaxConnectionFailures)
                        {
                            Debout.Write(LogSeverityLevel.Medium, "RESTHandlerBase.SendBroadcastEvent: {0}, {1}", exc.GetType().ToString(), exc.Message);
                            Debout.WriteException(LogSeverityLevel.Medium, "RESTHandlerBase.SendBroadcastEvent", exc);
                        }
                    }
                }, producer);
            }
            Debout.WriteFunctionEnd(LogSeverityLevel.Medium, "SendBroadcastEvent");
        }

        /// <summary>
        /// Sends only to producers whose ConsumerAddress equals the given address. It uses
        /// String.CompareTo, a culture-sensitive, case-sensitive comparison.
        /// </summary>
        public void SendSubscriberEvent(string subscriberAddress, HttpRequest request)
        {
            Debout.WriteFunctionStart(LogSeverityLevel.Medium, "SendSubscriberEvent", subscriberAddress, request, _eventProducers.Count);

            foreach (var producer in EventProducers)
            {
                if (subscriberAddress.CompareTo(producer.Producer.ConsumerAddress) == 0)
                {
                    _eventPool.QueueWorkItem(delegate(RESTClientEventProducer ep)
                    {
                        try
                        {
                            var restResponse = ep.Producer.SendHttpRequest(request);
                            Debout.Write(LogSeverityLevel.High, "SendSubscriberEvent for {0}{1} returned {2}",
                                ep.Producer.ConsumerAddress, request.RawUrl, restResponse.StatusCode);
                        }
                        catch (Exception exc)
                        {
                            // Unlike a broadcast, a failed subscriber send is only logged: the
                            // producer stays registered and no failure is counted.
                            Debout.WriteException("RESTHandlerBase.SendSubscriberEvent", exc);
                        }
                    }, producer);

                }
            }
            Debout.WriteFunctionEnd(LogSeverityLevel.Medium, "SendSubscriberEvent");
        }

        /// <summary>
        /// Returns MethodConsumer's public key, so it needs RegisterWithRouter to have run.
        /// </summary>
        [RESTHandler(@"^/PublicKey$")]
        public string ServerPublicKey()
        {
            return PublicKey;
        }
    }

    /// <summary>
    /// Carries an HTTP status code and an optional description. The message always reads
    /// "RestException(&lt;code&gt;)".
    /// </summary>
    public class RESTException : Exception
    {
        public HttpStatusCode Code;
        public string Description;

        public RESTException(HttpResponse resp)
            : base(string.Format("RestException({0})", resp.StatusCode))
        {
            Code = resp.StatusCode;
            // The body is decoded with the response's own encoding; without a body, Description
            // stays null.
            if (resp.ContentBody != null)
                Description = resp.ContentEncoding.GetString(resp.ContentBody);
        }

        public RESTException(HttpStatusCode code, string description)
            : base(string.Format("RestException({0})", code))
        {
            Code = code;
            Description = description;
        }

        /// <summary>
        /// Same as the two-argument form with a null Description.
        /// </summary>
        public RESTException(HttpStatusCode code)
            : this(code, null)
        {
        }
    }
}
