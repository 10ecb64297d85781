using System;
using System.ServiceModel;
using Melbevia.Platform.Logging;
using Melbevia.Platform.WcfTransport;
using Melbevia.Platform.WcfTransport.Client;
using Melbevia.Platform.WcfTransport.Management;
using Xunit;

namespace MelbeviaPlatformWcfTransport.Tests
{
	public class ClientRegistryTests
	{
		// A call to a server that is not there: the caller gets the failure, the contract is in
		// doubt and the server is reported by its base address, the key discovery tracks it under.
		[Fact]
		public void FailedCallPutsTheServiceInDoubtAndReportsTheServer()
		{
			LoggingFactory.InitializeLogging("MelbeviaPlatformLogging", "Melbevia.Platform.Logging.DotNetLoggingProvider");
			WcfClientRegistry client = WcfClientRegistry.Instance;
			client.BaseAddress = UriResolver.ResolveUri("net.tcp", "127.0.0.1", 22789);
			client.RegisterService(typeof(IRegistryServices));
			client.RegisterService(typeof(IDiscoveryService));
			Assert.Equal(new Uri("net.tcp://127.0.0.1:22790/" + typeof(IRegistryServices).FullName), client.GetEndpointUriForService(typeof(IRegistryServices)));
			Assert.Equal(new Uri("soap.udp://127.255.255.255:22789/" + typeof(IDiscoveryService).FullName), client.GetEndpointUriForService(typeof(IDiscoveryService)));
			Assert.False(client.AreAnyServicesInDoubt());

			InvokeServiceExceptionEventArgs reported = null;
			client.InvokeServiceExceptionRaised += (s, e) => reported = e;
			Assert.ThrowsAny<CommunicationException>(() => client.GetActivator<IRegistryServices>().Proxy.GetSupportedServices());

			Assert.True(client.GetInDoubtForService(typeof(IRegistryServices)));
			Assert.False(client.GetInDoubtForService(typeof(IDiscoveryService)));
			Assert.Equal(new Uri("net.tcp://127.0.0.1:22789/"), reported.ServerUri);
			Assert.False(client.AreAnyMasterCapableServicesInDoubt());
		}
	}
}
