/*
 * Serves order requests over REST: a POST under this handler's prefix has its JSON body converted
 * to OrderArgs and handed to the order implementation, whose AtgResult is the response.
 */
using AtgConnect.AlohaOrder;

using SyveTix.Http;
using SyveTix.REST;

using Newtonsoft.Json.Linq;

namespace AtgConnect.REST
{
    internal class AlohaOrderServerHandler : AtgConnectServerHandlerBase
    {
        private IAlohaOrder _alohaOrder;

        public AlohaOrderServerHandler(HttpProducerFactoryBase clientFactory, string handlerId, AlohaOrderImpl alohaOrder)
            : base(clientFactory, handlerId, alohaOrder.AlohaEntities)
        {
            _alohaOrder = alohaOrder;
        }

        public override string UriPrefix
        {
            get
            {
                return "ATGConnect/AlohaOrder";
            }
        }

        [RESTHandler("^/Order$", RESTHandlerAttribute.MethodType.POST)]
        public AtgResult Order(JObject parameters)
        {
            // Newtonsoft maps JSON properties onto OrderArgs by name; absent properties keep their
            // default values.
            return _alohaOrder.Order(parameters.ToObject<OrderArgs>());
        }
    }
}
