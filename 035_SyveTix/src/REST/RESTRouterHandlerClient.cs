using System;
using System.Collections.Generic;
using System.Net;
using System.Collections.Specialized;
using System.Text;
using TelteBex;
using SyveTix.Http;
using Newtonsoft.Json.Linq;

namespace SyveTix.REST
{
    /// <summary>
    /// This router handler derivation is to be used by  clients of a particular 
    /// type of server (e.g. an sts receptionist client or an http client for a given 
    /// type)
    /// </summary>
    public abstract class RESTRouterHandlerClient : RESTRouterHandlerServer
    {
        public Dictionary<string, RESTRouterChildClient> Children = new Dictionary<string, RESTRouterChildClient>();
        /// <summary>
        /// Returns the URL prefix that the server is registered to listen for
        /// Overriders of this class must provide this value 
        /// </summary>
        public abstract string ServerUriPrefix { get; }
        public IHttpProducer Producer { get; private set; }
        public string[] ConsumerAddresses { get { return MethodConsumer.Addresses; } }
        public int ConsumerPort { get { return MethodConsumer.Port; } }
        /// <summary>
        /// Tells us what the specific handler id for the registered server is.
        /// For receptionist handlers, this is the id of the TPE
        /// </summary>
        public string ServerHandlerId
        {
            // Never returns null: a null assignment is stored as an empty string, so GetServerUrl
            // and GetFullUriPrefix only need to test for empty.
            get { return _serverHandlerId; }
            set
            {
                _serverHandlerId = value;
                if (_serverHandlerId == null)
                {
                    _serverHandlerId = String.Empty;
                }
            }
        }
        private string _serverHandlerId = string.Empty;
        /// <summary>
        /// Used to discriminate between different instances of a server type
        /// </summary>
        private string ServerGuid { get; set; }
        /// <summary>
        /// used to create a handler instance on the client side that interfaces
        /// with a particular server handler
        /// </summary>
        /// <param name="producerFactory"></param>
        /// <param name="serverHandlerId"></param>
        protected RESTRouterHandlerClient(HttpProducerFactoryBase producerFactory, string serverHandlerId)
            : base(producerFactory, serverHandlerId)
        {
            ServerHandlerId = serverHandlerId;
        }
        /// <summary>
        /// Builds the server url for a method with the given query parameters
        /// </summary>
        /// <param name="methodUrl"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public string GetServerUrl(string methodUrl, NameValueCollection parameters)
        {
            // Appends the query string to the path built by the other overload. Keys and values
            // are escaped, and the server's query parsing unescapes them. For example, parameters
            // {a=1, b=x y} on "/Get" with ServerUriPrefix "Svc" and no handler id give
            // "/Svc/Get?a=1&b=x+y". An empty collection still leaves a trailing "?".
            StringBuilder sb = new StringBuilder();
            sb.Append(GetServerUrl(methodUrl));
            sb.Append("?");
            for (int i = 0, len = parameters.Count; i < len; i++)
            {
                sb.Append(System.Web.HttpUtility.UrlEncode(parameters.Keys[i]));
                sb.Append("=");
                sb.Append(System.Web.HttpUtility.UrlEncode(parameters[i]));
                // Adds a separator between pairs only, so there is never a trailing '&'.
                if (i + 1 < len)
                    sb.Append("&");
            }
            return sb.ToString();
        }
        public string GetServerUrl(string methodUrl)
        {
            // With no handler id the URL is "/{prefix}{method}", for example "/Svc/Ping". With id
            // "7" it becomes "/Svc/7/Ping". methodUrl is expected to begin with '/'.
            if (String.IsNullOrEmpty(ServerHandlerId))
            {
                return String.Format("/{0}{1}", ServerUriPrefix, methodUrl);
            }
            else
            {
                return String.Format("/{0}/{1}{2}", ServerUriPrefix, ServerHandlerId, methodUrl);
            }
        }
        /// <summary>
        /// Establishes an HTTP consumer on the client side to assist in communication with 
        /// the server
        /// </summary>
        /// <param name="serverAddress"></param>
        /// <param name="serverPort"></param>
        /// <param name="serverConsumerGUID"></param>
        /// <returns></returns>
        public bool InitializeClient(string serverAddress, int serverPort, string serverConsumerGUID)
        {
            Debout.WriteFunctionStart("RESTRouterHandlerClient.InitializeClient", serverAddress, serverPort, serverConsumerGUID);
            bool result = true;
            try
            {
                // On failure Producer is set back to null, and the later calls that use Producer
                // all run inside try blocks.
                Producer = _clientFactory.CreateProducer(serverAddress, serverPort, serverConsumerGUID);
                _serverConsumerGUID = serverConsumerGUID;
            }
            catch (Exception excep)
            {
                Producer = null;
                result = false;
                Debout.WriteException("RESTRouterHandlerClient.InitializeClient", excep, "InitializeClient", 117);
            }
            finally
            {
                Debout.WriteFunctionReturning("RESTRouterHandlerClient.InitializeClient", result);
            }
            return result;
        }
        private string _serverConsumerGUID;
        private bool _isRegisterComplete;
        /// <summary>
        /// This method should be called by client handler derivations when they have 
        /// achieved a state where registration is allowed (e.g. the update client should
        /// call this only when it is done with any files it needs to download, etc.)
        /// </summary>
        /// <param name="methodConsumer"></param>
        /// <param name="emitter"></param>
        /// <returns></returns>
        public override bool RegisterWithRouter(IHttpConsumer methodConsumer, AtgTimer emitter)
        {
            Debout.WriteFunctionStart("RESTRouterHandlerClient.RegisterWithRouter", methodConsumer, emitter);
            try
            {
                if (!base.RegisterWithRouter(methodConsumer, emitter))
                {
                    Debout.Write("base.RegisterWithRouter failed, cannot register");
                    return false;
                }
                
                // Cleared before the key exchange so that VerifyAttachedServer skips its checks
                // while registration is in progress. The finally block sets it to true whatever
                // the outcome, including after an early false return.
                _isRegisterComplete = false;
                // The server public key must be in place before the producer key is posted,
                // because that post sends the producer key encrypted.
                if (!GetPublicKey())
                {
                    Debout.Write(LogSeverityLevel.Error,
                        "Unable to get server public key for {0}", ServerUriPrefix);
                    return false;
                }
                if (!String.IsNullOrEmpty(ServerUriPrefix))
                {
                    HttpRequest httpRequestName = new HttpRequest("POST", GetServerUrl("/AddProducerKey"));
                    httpRequestName.AddHeader("FENVIVIAProducerGUID", Producer.ProducerGUID);
                    httpRequestName.ContentBody = Producer.GetProducerKeyEncrypted();
                    HttpResponse httpResponse = Producer.SendHttpRequest(httpRequestName);
                    // The server has to answer 204 No Content. Any other status stops registration
                    // before events are registered.
                    if (httpResponse.StatusCode != HttpStatusCode.NoContent)
                    {
                        Debout.Write(LogSeverityLevel.Error, 
                            "Unable to post producer key for {0}", ServerUriPrefix);
                        return false;
                    }
                }
                if (!String.IsNullOrEmpty(ServerUriPrefix))
                {
                    bool didPost = false;
                    // Each consumer address is tried in order until one gets 204. The addresses
                    // after that are only logged and skipped, so the server holds one event
                    // registration for this client.
                    foreach (string address in ConsumerAddresses)
                    {
                        if (!didPost)
                        {
                            JObject jData = new JObject();
                            jData["address"] = address;
                            jData["port"] = ConsumerPort;
                            jData["serverConsumerGUID"] = _serverConsumerGUID;
                            jData["clientUrlPrefix"] = GetFullUriPrefix();
                            // The client sends its own ping result so the server can later check
                            // that this client is still the same instance.
                            jData["clientPing"] = PingRest();
                            jData["clientPublicKey"] = MethodConsumer.PublicKey;
                            Debout.Write("Registering for events on {0} at address {1}", ServerUriPrefix, address);
                            HttpRequest httpRequest = new HttpRequest("POST", GetServerUrl("/RegisterEvent"), jData);
                            HttpResponse httpResponse = Producer.SendHttpRequest(httpRequest);
                            Debout.Write("Consumer at {0} returned {1}", address, httpResponse.StatusCode);

                            if (httpResponse.StatusCode == HttpStatusCode.NoContent)
                            {
                                didPost = true;
                            }
                        }
                        else
                        {
                            Debout.Write("Duplicate event registration skipped for {0}", address);
                        }
                    }
                }
                // Returns true even when no address got 204. The event registration is then caught
                // by the later CheckEventRegistration ping.
                return true;
            }
            catch (System.Exception excep)
            {
                Debout.WriteException("RESTRouterHandlerClient.RegisterWithRouter", excep, "RegisterWithRouter", 203);
                return false;
            }
            finally
            {
                _isRegisterComplete = true;
                Debout.WriteFunctionEnd("RESTRouterHandlerClient.RegisterWithRouter");
            }
        }

        private string GetFullUriPrefix()
        {
            if (String.IsNullOrEmpty(HandlerId))
            {
                return UriPrefix;
            }
            else
            {
                return String.Format("{0}/{1}", UriPrefix, HandlerId);
            }
        }
        private int _failedPingCount;
        /// <summary>
        /// Sends an "Imalive" event to the server handler, and the server handler should
        /// respond with its GUID so that we can make sure we've got a continuity of server instances
        /// </summary>
        /// <returns></returns>
        public bool VerifyAttachedServer()
        {
            Debout.WriteFunctionStartCustom("AtgRestPing", "VerifyAttachedServer");
            try
            {
                // Reports success until registration has finished, so callers do not close a
                // client that is still registering.
                if (!_isRegisterComplete)
                {
                    return true;
                }
                HttpRequest httpRequest = new HttpRequest(GetServerUrl("/Ping"));
                HttpResponse httpResponse = Producer.SendHttpRequest(httpRequest);
                if (httpResponse.StatusCode == HttpStatusCode.OK)
                {
                    // Any 200 response resets the failure streak.
                    _failedPingCount = 0;
                    string serverResponseGuid = httpResponse.GetStringValue();
                    Debout.WriteCustom("AtgRestPing", "Comparing ServerGuid=={0} and guid=={1}", ServerGuid, serverResponseGuid);
                    // The first GUID seen becomes the baseline. Any later GUID that differs,
                    // ignoring case, means the server instance was replaced.
                    if (String.IsNullOrEmpty(ServerGuid))
                        ServerGuid = serverResponseGuid;
                    if (String.Compare(ServerGuid, serverResponseGuid, StringComparison.InvariantCultureIgnoreCase) != 0)
                    {
                        Debout.Write("Server GUID changed, closing client");
                        return false;
                    }
                }
                else
                {
                    // A non-200 ping is thrown so that it is counted in _failedPingCount, just
                    // like a transport error.
                    throw new System.Exception(string.Format("{0} returned invalid response {1}",
                        GetServerUrl("/Ping"), httpResponse));
                }

                // we'll periodically check to make sure events have not been unregistered.
                // just fire and forget. Note that consumerGuid below is the handler id
                // hack to just send up text as there is no server side method expecting a type yet
                httpRequest = new HttpRequest("POST", GetServerUrl("/CheckEventRegistration"), Producer.ConsumerGUID);
                httpResponse = Producer.SendHttpRequest(httpRequest);


                // A GUID change or a missing event registration fails right away without touching
                // the counter. Only exceptions increase it.
                if (httpResponse.StatusCode == HttpStatusCode.OK)
                {
                    if (!httpResponse.GetValue<bool>())
                    {
                        Debout.Write("Events not registered");
                        return false;
                    }
                }
                else
                {
                    Debout.Write("Got {0} from CheckEventRegistration, assuming events not registered", httpResponse.StatusCode);
                    return false;
                }
            }
            catch (System.Exception excep)
            {
                if (Debout.IsCustomDeboutOn("AtgRestPing"))
                {
                    Debout.WriteException("VerifyAttachedServer", excep, "VerifyAttachedServer", 294);
                }
                else
                {
                    Debout.Write("VerifyAttachedServer could not call {0}", GetServerUrl("/Ping"));
                }
                // Four failures in a row, each below the threshold, make this method return false.
                // A success in between resets the count.
                _failedPingCount++;
            }
            finally
            {
                Debout.WriteFunctionReturningCustom("AtgRestPing", "VerifyAttachedServer", (_failedPingCount < 4));
                if (_failedPingCount >= 4)
                {
                    Debout.Write("Server not responding, closing client for {0}, failed ping count {1}", 
                            GetServerUrl(""), _failedPingCount);
                }
            }
            return (_failedPingCount < 4);
        }
        /// <summary>
        /// Sends a URL to the server handler requesting the serverpublickey, which we 
        /// then set in the consumer for the producer to use in other future http calls
        /// </summary>
        /// <returns></returns>
        public bool GetPublicKey()
        {
            Debout.WriteFunctionStart("GetPublicKey");
            try
            {
                HttpRequest httpRequest = new HttpRequest(GetServerUrl("/PublicKey"));
                HttpResponse httpResponse = Producer.SendHttpRequest(httpRequest);
                if (httpResponse.StatusCode == HttpStatusCode.OK)
                {
                    Producer.ConsumerPublicKey = httpResponse.GetStringValue();
                    Debout.Write("GetPublicKey successful");
                }
                else
                {
                    Debout.Write("Server not responding, closing client");
                    return false;
                }
            }
            catch (System.Exception excep)
            {
                // Exceptions are logged and return false, like a non-200 status.
                Debout.WriteException("GetPublicKey", excep, "GetPublicKey", 338);
                return false;
            }
            finally
            {
                Debout.WriteFunctionEnd("GetPublicKey");
            }
            return true;

        }
        #region GetJObjectValue
        /// <summary>
        /// Helper method for returning a typed value from a JObject
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="p"></param>
        /// <param name="paramName"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static T GetJObjectValue<T>(JObject p, string paramName, T defaultValue)
        {
            // The default is returned when the key is absent or when conversion to T throws.
            T value = defaultValue;
            try
            {
                JToken v;
                // Throws NullReferenceException if p is null, which the catch swallows, so the
                // default is returned.
                if (p.TryGetValue(paramName, out v))
                {
                    value = v.ToObject<T>();
                }
            }
            catch
            {
            }
            return value;
        }
        #endregion
        #region GetFromServer
        /// <summary>
        /// Helper method for returning server state -- e.g. GetFileVersion()
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="getURI"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        protected T GetFromServer<T>(string getURI, T defaultValue)
        {
            string url = "<unknown>";
            try
            {
                url = GetServerUrl(getURI);
                HttpRequest request = new HttpRequest(url);
                HttpResponse response = Producer.SendHttpRequest(request);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    // Non-200 responses and any exception both give defaultValue, so a caller
                    // cannot tell a failure from a real value equal to the default.
                    return response.GetValue<T>();
                }
            }
            catch (Exception excep)
            {
                Debout.Write(LogSeverityLevel.Warning, "Error processing uri {0}", url);
                Debout.WriteException("GetFromServer", excep, "GetFromServer", 385);
            }
            return defaultValue;
        }
        protected T GetFromServer<T>(string getURI, NameValueCollection parameters, T defaultValue)
        {
            string url = "<unknown>";
            try
            {
                url = GetServerUrl(getURI, parameters);
                HttpRequest request = new HttpRequest(url);
                HttpResponse response = Producer.SendHttpRequest(request);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    return response.GetValue<T>();
                }
            }
            catch (Exception excep)
            {
                Debout.Write(LogSeverityLevel.Warning, "Error processing uri {0}", url);
                Debout.WriteException("GetFromServer", excep, "GetFromServer", 406);
            }
            return defaultValue;
        }
        #endregion
    }
}
