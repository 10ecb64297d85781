using TelteBex;
using SyveTix.Http;
using System;

namespace SyveTix.REST
{

	// this is a factory pattern.
	// when a discovery event occurs, the uri prefix is checked.
	// If it matches, a new client is created and initialized with the server's address,
	// otherwise it is simply ignored.
	public abstract class RESTRouterHandlerClientFactoryBase
	{
		protected abstract RESTRouterHandlerClient GetClient(HttpProducerFactoryBase producerFactory, string handlerId);
		public abstract System.Type GetClientType();

		public RESTRouterHandlerClient TryCreateClient(IHttpConsumer clientConsumer, HttpProducerFactoryBase producerFactory, string address, int port, string serverConsumerGUID, string uriPrefix, string handlerId, ILogWriter debout)
		{
			debout.WriteFunctionStart(LogSeverityLevel.Debug, "TryCreateClient", clientConsumer, producerFactory, address, port, serverConsumerGUID, uriPrefix, handlerId);

			RESTRouterHandlerClient client = null;
			// if I am a client for this type of registration (id type)
			// create..
			if (uriPrefix == ServerUriPrefix)
			{
				client = GetClient(producerFactory, handlerId);
				// A client that fails to initialize is dropped, so callers get null instead of a
				// half-set-up client.
				if (!client.InitializeClient(address, port, serverConsumerGUID))
				{
					client = null;
				}
			}
			else
			{
				debout.Write("Failed to create client, uriPrefix({0}) != ServerUriPrefix({1})", uriPrefix, ServerUriPrefix);
			}

			return debout.WriteFunctionReturning(LogSeverityLevel.Debug, "TryCreateClient", client);
		}

		public abstract string ServerUriPrefix { get; }

		public override string ToString()
		{
			return String.Format("RESTRouterHandlerClientFactoryBase for {0}", ServerUriPrefix);
		}
	}
}
