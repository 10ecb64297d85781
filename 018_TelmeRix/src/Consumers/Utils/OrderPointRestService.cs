/*
 * Serves an order point terminal over REST and pushes order events to the clients of that
 * terminal. Methods marked with RESTHandler answer GET queries for the terminal id, login state
 * and a public key, and pass ping and event-registration POSTs to the base router. The Raise
 * methods turn login, logout and order start, update, end and cancel into POST requests sent as
 * broadcast events. Order payloads are DisplayUpdateData serialized to JSON.
 */
using System.Globalization;
using System.Net;
using System.Security.Cryptography;
using SyveTix.Http;
using SyveTix.REST;
using SybeDorDisplayBoard;
using Newtonsoft.Json.Linq;

namespace TelmeRix.Consumers.Utils
{
    internal class OrderPointRestService : RESTRouterHandlerServer
    {
        private readonly ContentSerializer _defaultSerializer;
        private readonly int _termId;
        private bool _isLoggedIn;


        /// <summary>
        /// The terminal id, formatted with the invariant culture, is handed to the base class and
        /// is also kept for the TerminalId route.
        /// </summary>
        public OrderPointRestService(HttpProducerFactoryBase clientFactory, int termId)
            : base(clientFactory, termId.ToString(CultureInfo.InvariantCulture))
        {
            _termId = termId;
        }

        public override string UriPrefix
        {
            get { return "ZALLENIXOrderPoint"; }
        }

        public string ClientUriPrefix
        {
            get { return "ZALLENIXOrderPointClient"; }
        }

        protected ContentSerializer DefaultSerializer
        {
            get { return _defaultSerializer; }
        }

        [RESTHandler("^/TerminalId$", RESTHandlerAttribute.MethodType.GET, false)]
        public int TerminalId()
        {
            return _termId;
        }

        [RESTHandler("^/DrivesDisplayBoard$", RESTHandlerAttribute.MethodType.GET, false)]
        public bool DrivesDisplayBoard()
        {
            return true;
        }

        [RESTHandler("^/IsLoggedIn$", RESTHandlerAttribute.MethodType.GET, false)]
        public bool IsLoggedIn()
        {
            return _isLoggedIn;
        }

        public void RaiseLogInEvent(int terminalId)
        {
            // The flag is set before the event goes out, so an IsLoggedIn query made in response
            // already sees true.
            _isLoggedIn = true;
            AddEvent("LogInEvent", "LogIn", terminalId);
        }

        public void RaiseLogOutEvent(int terminalId)
        {
            _isLoggedIn = false;
            AddEvent("LogOutEvent", "LogOut", terminalId);
        }

        public void RaiseStartOrderEvent(DisplayUpdateData data)
        {
            // JObject.FromObject serializes the data at call time, so later changes to the object
            // are not in the event.
            JObject jObj = JObject.FromObject(data);
            AddEvent("StartOrderEvent", "StartOrder", jObj);
        }

        public void RaiseEndOrderEvent(DisplayUpdateData data)
        {
            JObject jObj = JObject.FromObject(data);
            AddEvent("EndOrderEvent", "EndOrder", jObj);
        }

        public void RaiseUpdateOrderEvent(DisplayUpdateData data)
        {
            JObject jObj = JObject.FromObject(data);
            AddEvent("UpdateOrderEvent", "UpdateOrder", jObj);
        }

        public void RaiseCancelOrderEvent(int terminalId, int checkId)
        {
            // A cancel carries only the two ids, not the check contents.
            var data = new JObject();
            data.Add("terminalId", terminalId);
            data.Add("checkId", checkId);

            AddEvent("CancelOrderEvent", "CancelOrder", data);
        }

        [RESTHandler("^/PublicKey$", RESTHandlerAttribute.MethodType.GET, false)]
        public string ServerPublicKey()
        {
            // A new 1024-bit key pair is created on each request. ToXmlString(false) returns only
            // its public parameters.
            var rsa = new RSACryptoServiceProvider(1024);
            string publicKey = rsa.ToXmlString(false);
            return publicKey;
        }

        [RESTHandler("^/Ping$", RESTHandlerAttribute.MethodType.GET, false)]
        public new string PingRest()
        {
            return base.PingRest();
        }

        [RESTHandler("^/RegisterEvent$", RESTHandlerAttribute.MethodType.POST, false)]
        public new HttpStatusCode RegisterEvent(HttpRequest request)
        {
            return base.RegisterEvent(request);
        }

        [RESTHandler("^/CheckEventRegistration$", RESTHandlerAttribute.MethodType.POST, false)]
        public new bool CheckEventRegistration(HttpRequest request)
        {
            return base.CheckEventRegistration(request);
        }

        [RESTHandler("^/AddProducerKey$", RESTHandlerAttribute.MethodType.POST, false)]
        public HttpStatusCode AddProducerKey(HttpRequest request)
        {
            // Returns 204 No Content without reading the request.
            return HttpStatusCode.NoContent;
        }

        private void AddEvent(string evtName, string name, object data)
        {
            // Events are posted to "/ZALLENIXOrderPointClient/{HandlerId}/{name}", e.g.
            // "/ZALLENIXOrderPointClient/7/LogIn" for terminal 7, the route the order point client serves.
            var url = string.Format("/{0}/{1}/{2}", ClientUriPrefix, HandlerId, name);
            var eventRequest = new HttpRequest("POST", url, data, false);
            SendBroadcastEvent(eventRequest);
        }
    }
}
