/*
 * Reads the client id header, and the client tag header if present, from each incoming request
 * into a ServerTransportOperations object. It then attaches that object to the current
 * OperationContext. ServerTransportOperations.Current finds it there later, and CallbackWrapper
 * uses the id to tell the originating client from the others.
 */
namespace Melbevia.Platform.WcfTransport.Server
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Dispatcher;
    
    /// <summary>
    /// Reads the client id and client tag from each received message
    /// and stores them in the current operation context
    /// </summary>
    public class ServerSessionMessageInspector: IDispatchMessageInspector
    {
        public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
        {
            try
            {
                // A request without the client id header gets no extension, so CurrentClientId
                // returns Guid.Empty for it.
                int headerIndex = request.Headers.FindHeader("TransportClientId", "http://Melbevia.Platform.WcfTransport");
                if (headerIndex >= 0)
                {
                    ServerTransportOperations tSession = new ServerTransportOperations();
                    tSession.ClientId = OperationContext.Current.IncomingMessageHeaders.GetHeader<Guid>(headerIndex);
                    // The tag is read only after an id was found. A missing tag header leaves
                    // ClientTag null.
                    headerIndex = request.Headers.FindHeader("TransportClientTag", "http://Melbevia.Platform.WcfTransport");
                    if (headerIndex >= 0)
                    {
                        tSession.ClientTag = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(headerIndex);
                    }
                    // The extension lives only as long as this operation's context.
                    OperationContext.Current.Extensions.Add(tSession);
                }
            }
            catch (Exception)
            {
                throw;
            }
            // Returns no correlation state, and BeforeSendReply does nothing with it.
            return null;
        }

        public void BeforeSendReply(ref Message reply, object correlationState)
        {
        }

    }
}
