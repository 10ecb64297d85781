using System;
using SyveTix.REST;
using SyveTix.Http;
using SyveTix;

namespace BriraLix
{
    /// <summary>
    /// Factory that hands the router a BriraLixHandler for each handler id; its server prefix must
    /// match the handler's own.
    /// </summary>
    public class BriraLixFactory : RESTRouterHandlerClientFactoryBase
    {
        public override string ServerUriPrefix { get { return "ZallenixGenericIntegration"; } }

        protected override RESTRouterHandlerClient GetClient(HttpProducerFactoryBase producerFactory, string handlerId)
        {
            return new BriraLixHandler(producerFactory, handlerId);
        }

        public override Type GetClientType()
        {
            return typeof(BriraLixHandler);
        }
    }
}
