/*
 * Carries one subscriber's client id, client tag and callback object. CallbackWrapper gets one of
 * these from SubscriptionManager when it looks a client up by tag, then casts CallbackObject to
 * its callback interface.
 */
namespace Melbevia.Platform.WcfTransport.Server
{
    using System;

    /// <summary>
    /// Holds information about a single callback client
    /// </summary>
    public class CallbackInfo
    {
        // Information about the callback object
        public Guid ClientId
        {
            get { return _clientId; }
            set { _clientId = value; }
        }
        /// <summary>
        /// Stays Guid.Empty until a constructor or the setter assigns it.
        /// </summary>
        private Guid _clientId = Guid.Empty;

        public string ClientTag
        {
            get { return _clientTag; }
            set { _clientTag = value; }
        }
        private string _clientTag;

        public object CallbackObject
        {
            get { return _callbackObject; }
            set { _callbackObject = value; }
        }
        private object _callbackObject;

        public CallbackInfo()
        {
        }

        /// <summary>
        /// Stores the three values as given, with no null or type checks.
        /// </summary>
        public CallbackInfo(Guid clientId, string clientTag, object callback)
        {
            this._clientId = clientId;
            this._clientTag = clientTag;
            this._callbackObject = callback;            
        }
   }
}
