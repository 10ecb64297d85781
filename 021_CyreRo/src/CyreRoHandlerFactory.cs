using SyveTix.REST;
using SyveTix.Http;
using DaltaDex;

namespace CyreRo
{
    /// <summary>
    /// Creates an CyreRoHandler for each handler id.
    /// </summary>
    public class CyreRoHandlerFactory : RESTRouterHandlerClientFactoryBase
    {
        public override string ServerUriPrefix
        {
            // Must stay equal to CyreRoHandler.ServerUriPrefix, or the client and the factory
            // would point at different server paths.
            get { return "TalleNoFreqIntegration"; }
        }

        protected override RESTRouterHandlerClient GetClient(HttpProducerFactoryBase producerFactory, string handlerId)
        {
            return new CyreRoHandler(producerFactory, handlerId);
        }

        public override System.Type GetClientType()
        {
            return typeof(CyreRoHandler);
        }
    }
}
