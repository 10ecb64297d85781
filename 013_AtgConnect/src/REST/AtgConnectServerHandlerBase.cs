/*
 * Holds the IAlohaEntities instance that derived REST handlers query. It also supplies a helper
 * that turns a list of IOpsBase items into their UUIDs, in list order.
 */
using System.Collections.Generic;

namespace AtgConnect.REST
{
    public abstract class AtgConnectServerHandlerBase : SyveTix.REST.RESTRouterHandlerServer
    {
        protected IAlohaEntities AlohaEnts;

        public AtgConnectServerHandlerBase(SyveTix.Http.HttpProducerFactoryBase clientFactory, string handlerId, IAlohaEntities alohaEntities)
            : base(clientFactory, handlerId)
        {
            AlohaEnts = alohaEntities;
        }

        /// <summary>
        /// An empty list yields an empty result, and duplicate UUIDs are kept.
        /// </summary>
        protected IList<string> GetOpsUUIDList<T>(IList<T> opsList) where T : class, IOpsBase
        {
            var uuidList = new List<string>();
            foreach (var ops in opsList)
            {
                uuidList.Add(ops.UUID);
            }

            return uuidList;
        }

    }
}
