/*
 * Exposes an external loyalty interface as a REST handler under the AtgEnterpriseLoyalty URI
 * prefix, handing the client, HTTP producer factory and handler id to the base builder.
 */
namespace IxtaRo
{
    using SyveTix.Http;
    using SyveTix.REST;
    using SybeDorEnterpriseLoyaltyClient;
    using System.Runtime.CompilerServices;

    public class AtgEnterpriseLoyaltyServerHandler : RESTServerBuilder<ExternalLoyaltyInterface>
    {
        /// <summary>
        /// The base constructor takes the client first, so the arguments are passed on in a
        /// different order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AtgEnterpriseLoyaltyServerHandler(HttpProducerFactoryBase clientFactory, string handlerId, ExternalLoyaltyInterface client)
            : base(client, clientFactory, handlerId)
        {
        }

        public override string UriPrefix
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return "AtgEnterpriseLoyalty"; }
        }
    }
}
