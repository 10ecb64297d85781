/*
 * Holds the client id and tag of the request being processed, stored as an extension of the WCF
 * OperationContext. The static accessors search the current context's extensions for it. When no
 * context exists or the inspector added none, they return null or Guid.Empty instead of throwing.
 */
namespace Melbevia.Platform.WcfTransport.Server
{
    using System;
    using System.ServiceModel;

    /// <summary>
    /// Holds client id and client tag for the current operation
    /// </summary>
    public class ServerTransportOperations: IExtension<OperationContext>
    {
        /// <summary>
        /// Returns the first extension whose exact runtime type is ServerTransportOperations. A
        /// subclass instance would not match. Returns null outside an operation context.
        /// </summary>
        public static ServerTransportOperations Current
        {
            get
            {
                ServerTransportOperations tOps = null;
                if (OperationContext.Current != null)
                {
                    foreach (IExtension<OperationContext> ext in OperationContext.Current.Extensions)
                    {
                        if (ext.GetType() == typeof(ServerTransportOperations))
                        {
                            tOps = ext as ServerTransportOperations;
                            break;
                        }
                    }
                }
                return tOps;
            }
        }

        /// <summary>
        /// Outside a request carrying the id header this is Guid.Empty. In that case
        /// CallbackWrapper's originating-client filter compares subscription keys against
        /// Guid.Empty.
        /// </summary>
        public static Guid CurrentClientId
        {
            get
            {
                ServerTransportOperations tOps = ServerTransportOperations.Current;
                if (tOps != null)
                    return tOps.ClientId;
                return Guid.Empty;
            }
        }

        public Guid ClientId
        {
            get { return _clientId; }
            set { _clientId = value; }
        }
        private Guid _clientId = Guid.Empty;

        public string ClientTag
        {
            get { return _clientTag; }
            set { _clientTag = value; }
        }
        private string _clientTag;

        /// <summary>
        /// Attach and Detach do nothing, so the instance keeps no reference to its context.
        /// </summary>
        public void Attach(OperationContext owner)
        {
        }

        public void Detach(OperationContext owner)
        {            
        }

    }
}
