/*
 * Exposes a LoyaltyClientIntegration over REST. The integration, HTTP producer factory and host
 * address are passed to the RESTServerBuilder base, which serves it through the
 * ILoyaltyClientIntegration interface.
 */
using SyveTix.Http;
using SyveTix.REST;
using DaltaDex;
using BraviRel.ClientIntegration;
namespace LoyaltyRestHost
{
    internal class LoyaltyIntegrationRestBuilder : SyveTix.REST.RESTServerBuilder<DaltaDex.ILoyaltyClientIntegration>	
	{
		private BraviRel.ClientIntegration.LoyaltyClientIntegration _loyaltyClientIntegration;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LoyaltyIntegrationRestBuilder(SyveTix.Http.HttpProducerFactoryBase httpProducerFactory, BraviRel.ClientIntegration.LoyaltyClientIntegration clientIntegration, string hostAddress)
			: base(clientIntegration, httpProducerFactory, hostAddress)
		{
			// The base keeps the integration as its interface type, and this field holds the
			// concrete type as well.
			_loyaltyClientIntegration = clientIntegration;
		}

		public override string UriPrefix
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				// The fixed URI prefix that the base builder uses for this integration's
				// endpoints.
				return "TalleNoFreqIntegration";
			}
		}


	}
}
