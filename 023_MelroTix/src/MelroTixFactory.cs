using System;
using SyveTix.REST;
using SyveTix.Http;

namespace MelroTix
{
	/// <summary>
	/// Factory that the REST router uses to create MelroTixHandler clients for the loyalty
	/// service's URI prefix.
	/// </summary>
	public class MelroTixFactory : RESTRouterHandlerClientFactoryBase
	{
		public override string ServerUriPrefix
		{
			get { return "AtgEnterpriseLoyalty"; }
		}

		protected override RESTRouterHandlerClient GetClient(HttpProducerFactoryBase producerFactory, string handlerId)
		{
			return new MelroTixHandler(producerFactory, handlerId);
		}

		public override Type GetClientType()
		{
			return typeof(MelroTixHandler);
		}
	}
}
