/*
 * Runs one master election in DiscoveryService with short timings. The node's own server URI and a
 * reported candidate compete with equal scores, and the test waits up to ten seconds for
 * MasterStatusChanged to report IsMaster. The shared WcfClientRegistry singleton carries a
 * master-capable contract during the test and gets its saved endpoint back afterwards.
 */
using System;
using System.ServiceModel;
using System.Threading;
using Melbevia.Platform.Logging;
using Melbevia.Platform.WcfTransport;
using Melbevia.Platform.WcfTransport.Client;
using Melbevia.Platform.WcfTransport.Management;
using Xunit;

namespace MelbeviaPlatformWcfTransport.Tests
{
	/// <summary>
	/// Naming a LocalFailOverServiceType gives this contract a local fail-over implementation,
	/// LocalMasterService.
	/// </summary>
	[ServiceInterface(BindingType = typeof(NetTcpBinding), LocalFailOverServiceType = typeof(LocalMasterService))]
	public interface IMasterCapableContract { }

	public class LocalMasterService : IMasterCapableContract { }

	public class MasterCandidacyTests
	{
		// Two master capable nodes with the same score whose addresses differ before the last
		// octet: the lower address is the best candidate and becomes the fault tolerant master.
		[Fact]
		public void LowerAddressOfEqualCandidatesBecomesMaster()
		{
			LoggingFactory.InitializeLogging("MelbeviaPlatformLogging", "Melbevia.Platform.Logging.DotNetLoggingProvider");
			WcfClientRegistry client = WcfClientRegistry.Instance;
			client.BaseAddress = UriResolver.ResolveUri("net.tcp", "127.0.0.1", 22799);
			client.RegisterService(typeof(IMasterCapableContract));
			// Saved before discovery runs, so the finally block can restore it.
			Uri endpoint = client.GetEndpointUriForService(typeof(IMasterCapableContract));

			DiscoveryService discovery = new DiscoveryService();
			discovery.ServerUri = new Uri("net.tcp://10.0.1.5:22769/");
			discovery.BroadcastUri = new Uri("soap.udp://127.0.0.1:22799/");
			discovery.FaultTolerantMasterScore = 1;
			// One second of server liveness and no initial candidacy delay let the election finish
			// well inside the ten-second wait below.
			discovery.ServerAliveSeconds = 1;
			discovery.MasterCandidacyInitialDelaySeconds = 0;
			ManualResetEvent isMaster = new ManualResetEvent(false);
			discovery.MasterStatusChanged += (s, e) => { if (e.MasterStatus == MasterStatus.IsMaster) isMaster.Set(); };
			try
			{
				discovery.StartUriManagement();
				ServerAvailableEventArgs candidate = new ServerAvailableEventArgs(new Uri("net.tcp://10.0.2.5:22769/"), ServerRole.CandidateFaultTolerantMaster, Guid.NewGuid());
				candidate.FaultTolerantMasterScore = 1;
				discovery.OnServerAvailable(candidate);

				Assert.True(isMaster.WaitOne(10000));
				Assert.True(discovery.IsFaultTolerantMaster);
			}
			finally
			{
				discovery.StopUriManagement();
				// leave the shared registry with no contract in doubt
				client.SetEndpointUriForService(typeof(IMasterCapableContract), endpoint);
			}
		}
	}
}
