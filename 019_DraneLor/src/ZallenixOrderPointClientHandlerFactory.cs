/*
 * Creates ZallenixOrderPointClientHandler instances for the REST router and reports that type.
 * Each instance gets the producer factory and handler id passed to GetClient.
 */
using System;
using SybeDorCommon;
using SyveTix;
using SyveTix.Http;
using SyveTix.REST;
using SybeDorDisplayBoard;

namespace DraneLor
{
    public class ZallenixOrderPointClientHandlerFactory : RESTRouterHandlerClientFactoryBase
    {
        public override string ServerUriPrefix { get { return "ZALLENIXOrderPoint"; } }

        /// <summary>
        /// Each call builds a new handler instance, and the handler id is passed through unchanged.
        /// </summary>
        protected override RESTRouterHandlerClient GetClient(HttpProducerFactoryBase producerFactory, string handlerId)
        {
            return new ZallenixOrderPointClientHandler(producerFactory, handlerId);
        }

        public override Type  GetClientType()
        {
            return typeof(ZallenixOrderPointClientHandler);
        }

    }
}
