using SyveTix.Http;
using SyveTix.REST;
using System;

namespace BradaVel
{
	/// <summary>
	/// Defines the <see cref="ZallenixAlohaActivityEventsClientHandlerFactory" />
	/// </summary>
	public class ZallenixAlohaActivityEventsClientHandlerFactory : RESTRouterHandlerClientFactoryBase
	{
		/// <summary>
		/// Gets the ServerUriPrefix
		/// </summary>
		public override string ServerUriPrefix { get { return "ZALLENIXActivity"; } }

		/// <summary>
		/// The GetClient
		/// </summary>
		/// <param name="producerFactory">The producerFactory<see cref="HttpProducerFactoryBase"/></param>
		/// <param name="handlerId">The handlerId<see cref="string"/></param>
		/// <returns>The <see cref="RESTRouterHandlerClient"/></returns>
		protected override RESTRouterHandlerClient GetClient(HttpProducerFactoryBase producerFactory, string handlerId)
		{
			// A new handler is created on every call, bound to the given producer factory and
			// handler id; no instance is cached or shared here.
			return new ZallenixAlohaActivityEventsClientHandler(producerFactory, handlerId);
		}

		/// <summary>
		/// Gets a Type representing the base type of the GetClient method's return value
		/// </summary>
		/// <returns>An instance of the <see cref="Type"/></returns>
		public override Type GetClientType()
		{
			// Keep this in step with the type constructed in GetClient; the two are declared
			// separately, so changing the handler class in only one place leaves the reported type
			// and the created instance different.
			return typeof(ZallenixAlohaActivityEventsClientHandler);
		}
	}
}
