namespace MelsaLia
{
    using System;
    using TelteBex;
    using SyveTix.REST;
    using SyveTix.Http;
    using SyveTix;

    /// <summary>
    /// Factory for creating MelsaLiaHandler class instances.
    /// </summary>
    public class MelsaLiaHandlerFactory : RESTRouterHandlerClientFactoryBase
    {
        /// <summary>
        /// Path prefix under which the handler's requests are routed on the adapter service.
        /// </summary>
        public override string ServerUriPrefix
        {
            get
            {
                return "ATGConnect/AlohaEntities";
            }
        }

        /// <summary>
        /// Each call builds a new MelsaLiaHandler bound to the given producer factory and handler
        /// id.
        /// </summary>
        protected override RESTRouterHandlerClient GetClient(HttpProducerFactoryBase producerFactory, string handlerId)
        {
            return new MelsaLiaHandler(producerFactory, handlerId);
        }

        /// <summary>
        /// Must match the type GetClient builds.
        /// </summary>
        public override Type GetClientType()
        {
            return typeof(MelsaLiaHandler);
        }

    }
}
