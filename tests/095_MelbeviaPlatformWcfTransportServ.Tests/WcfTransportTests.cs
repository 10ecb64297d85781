using System;
using System.Collections.Generic;
using System.Threading;
using Melbevia.Platform.Logging;
using Melbevia.Platform.WcfTransport;
using Melbevia.Platform.WcfTransport.Client;
using Melbevia.Platform.WcfTransport.Management;
using Melbevia.Platform.WcfTransport.Server;
using Xunit;

namespace MelbeviaPlatformWcfTransportServ.Tests
{
	public class WcfTransportTests
	{
		// The server hosts the discovery assembly on 127.0.0.1; the client registry of the same
		// process calls it over net.tcp and soap.udp, as the guest manager handler does.
		[Fact]
		public void HostedDiscoveryAnswersOverTcpAndUdpAndSwitchesInDoubtServices()
		{
			LoggingFactory.InitializeLogging("MelbeviaPlatformLogging", "Melbevia.Platform.Logging.DotNetLoggingProvider");
			const int basePort = 22769;
			// The server stays open until the test process ends: under Mono, closing a net.tcp listener races its
			// pending accept, whose callback then throws on the thread pool ("Not listening") and ends the process.
			WcfServiceRegistry server = new WcfServiceRegistry("net.tcp", "127.0.0.1", basePort);
			{
				server.RegisterAssembly(typeof(DiscoveryService).Assembly, ServiceRegistryFilter.FilterNone);
				DiscoveryService discovery = (DiscoveryService)server.GetSingletonService(typeof(DiscoveryService));
				discovery.ServiceRegistry = server;

				WcfClientRegistry client = WcfClientRegistry.Instance;
				client.BaseAddress = UriResolver.ResolveUri("net.tcp", "127.0.0.1", basePort);
				client.RegisterService(typeof(IRegistryServices));
				client.RegisterService(typeof(IDiscoveryService));

				// request-reply over net.tcp
				IList<SupportedService> services = client.GetActivator<IRegistryServices>().Proxy.GetSupportedServices();
				Assert.Contains(services, s => s.ServiceName == typeof(IRegistryServices).FullName
					&& s.EndpointUri == new Uri("net.tcp://127.0.0.1:22770/" + typeof(IRegistryServices).FullName));
				Assert.Contains(services, s => s.EndpointUri.Scheme == "soap.udp");

				// one-way broadcast over soap.udp: a server announcing itself makes discovery ask it
				// for its services and point the in-doubt ones at it
				ManualResetEvent switched = new ManualResetEvent(false);
				discovery.ServiceStatusChanged += (s, e) => { if (e.ServiceName == typeof(IRegistryServices).FullName) switched.Set(); };
				discovery.StartUriManagement();
				Assert.True(client.AreAnyServicesInDoubt());

				Uri otherServer = new Uri("net.tcp://127.0.0.1:" + basePort);
				client.GetActivator<IDiscoveryService>().Proxy.OnServerAvailable(new ServerAvailableEventArgs(otherServer, ServerRole.Primary, Guid.NewGuid()));

				Assert.True(switched.WaitOne(10000));
				Assert.False(client.GetInDoubtForService(typeof(IRegistryServices)));
				Assert.True(discovery.AvailableServers.ContainsKey(otherServer));
				discovery.StopUriManagement();
			}
		}
	}
}
