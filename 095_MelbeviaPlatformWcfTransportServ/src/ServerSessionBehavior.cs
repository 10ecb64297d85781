/*
 * Adds a ServerSessionMessageInspector to each endpoint of a WCF service host so that every
 * incoming request is inspected. The other two IServiceBehavior members do nothing.
 */
namespace Melbevia.Platform.WcfTransport.Server
{
    using System.Collections.ObjectModel;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Configuration;
    using System.ServiceModel.Description;
    using System.ServiceModel.Dispatcher;
    
    /// <summary>
    /// Adds the server session message inspector to every endpoint of the service
    /// </summary>
    public class ServerSessionBehavior: IServiceBehavior
    {
        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            // This runs after the host has built its dispatchers, so the endpoints found here are
            // the ones that will receive messages.
            foreach(ChannelDispatcherBase cdBase in serviceHostBase.ChannelDispatchers)
            {
                // Dispatchers that are not a ChannelDispatcher have no endpoint list, so the
                // as-cast lets them be skipped.
                ChannelDispatcher cd = cdBase as ChannelDispatcher;
                if (cd != null)
                {
                    foreach (EndpointDispatcher ed in cd.Endpoints)
                    {
                        // Each endpoint gets its own inspector instance.
                        ed.DispatchRuntime.MessageInspectors.Add(new ServerSessionMessageInspector());
                    }
                }
            }
        }

        /// <summary>
        /// Adds no binding parameters.
        /// </summary>
        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
            return;
        }

        /// <summary>
        /// Performs no validation, so the host is never rejected here.
        /// </summary>
        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            return;
        }
    }
}
