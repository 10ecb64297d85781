using System;
using SyveTix.Http;
using SyveTix.REST;

namespace SolvaVo
{
    /// <summary>
    /// Helper class defines basic class settings and provides convenient functions for general client access.
    /// </summary>
    public class SolvaVoFactory : RESTRouterHandlerClientFactoryBase
    {
        #region Public members...

        /// <summary>
        /// Gets server URI prefix for the client object.
        /// </summary>
        /// <value>
        /// Server URI prefix for the client object.
        /// </value>
        public override string ServerUriPrefix
        {
            // This value must match the prefix the handler uses in BuildUri, or requests from
            // clients created here go to a different path.
            get { return @"EvreRioIntegration"; }
        }

        /// <summary>
        /// Gets the type of the client.
        /// </summary>
        /// <returns>
        /// Type of the client.
        /// </returns>
        public override Type GetClientType()
        {
            return typeof (SolvaVoHandler);
        }

        #endregion

        #region Protected members...

        /// <summary>
        /// Gets the client.
        /// </summary>
        /// <param name="producerFactory">The producer factory.</param>
        /// <param name="handlerId">The handler identifier.</param>
        /// <returns>
        /// Instance of a complete SolvaVoHandler ready for use.
        /// </returns>
        protected override RESTRouterHandlerClient
            GetClient(HttpProducerFactoryBase producerFactory, string handlerId)
        {
            // Each call returns a new handler bound to the given handler identifier; no instance
            // is cached here.
            return new SolvaVoHandler(producerFactory, handlerId);
        }

        #endregion
    }
}
