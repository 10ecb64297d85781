/*
 * Event data naming a client by id and tag, together with the callback interface type of a new
 * subscription.
 */
namespace Melbevia.Platform.WcfTransport.Server
{
    using System;

    /// <summary>
    /// Event arguments to pass the clientId and callback interface for the new subscription
    /// </summary>
    public class SubscriptionEventArgs : EventArgs
    {
        /// <summary>
        /// Stores the arguments as given, with no validation.
        /// </summary>
        public SubscriptionEventArgs(Guid clientId, string clientTag, Type callbackInterface)
        {
            this._clientId = clientId;
            this._clientTag = clientTag;
            this._callbackInterface = callbackInterface;
        }

        /// <summary>
        /// All three properties have public setters, so a handler can change values that later
        /// handlers of the same event will see.
        /// </summary>
        public Guid ClientId
        {
            get { return _clientId; }
            set { _clientId = value; }
        }
        private Guid _clientId;

        public string ClientTag
        {
            get { return _clientTag; }
            set { _clientTag = value; }
        }
        private string _clientTag;

        public Type CallbackInterface
        {
            get { return _callbackInterface; }
            set { _callbackInterface = value; }
        }
        private Type _callbackInterface;
    }
}
