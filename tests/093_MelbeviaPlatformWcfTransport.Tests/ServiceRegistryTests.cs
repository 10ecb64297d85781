/*
 * Tests how service contracts are picked for registration and how endpoint URIs and faults are
 * formed. Contracts are interfaces marked with ServiceInterface, and BothService and
 * ExplicitService implement them; the unmarked IPlainInterface is absent from every expected
 * registration. TestAssemblies lists this assembly three times with different location, registry
 * usage and filter. RecordingRegistry captures each registration as "class:interface", so the
 * tests can compare exactly what the registry code chose and in what order.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Melbevia.Platform.Logging;
using Melbevia.Platform.WcfTransport;
using Xunit;

namespace MelbeviaPlatformWcfTransport.Tests
{
	[ServiceInterface(BindingType = typeof(NetTcpBinding))]
	public interface ITcpContract { }

	[ServiceInterface(BindingType = typeof(NetTcpBinding), IsBroadcast = true)]
	public interface IBroadcastContract { }

	public interface IPlainInterface { }

	public class BothService : ITcpContract, IBroadcastContract, IPlainInterface { }

	/// <summary>
	/// RequireExplicitRegistration keeps this contract out of a whole-assembly scan; it is
	/// registered only when its implementing class is named, as the second test shows.
	/// </summary>
	[ServiceInterface(BindingType = typeof(NetTcpBinding), RequireExplicitRegistration = true)]
	public interface IExplicitContract { }

	public class ExplicitService : ITcpContract, IExplicitContract { }

	// Found by ServiceAssemblyManagerConfigurator in this assembly.
	public class TestAssemblies : IServiceAssemblyConfiguration
	{
		/// <summary>
		/// Each entry names this assembly by full name; the second is for a client location and the
		/// third for a client registry, so neither fits the server manager and server registry the
		/// first test builds.
		/// </summary>
		public IEnumerable<ServiceAssemblyConfig> GetAssemblies()
		{
			string name = typeof(TestAssemblies).Assembly.FullName;
			return new[]
			{
				new ServiceAssemblyConfig(name, ServiceAssemblyDeploymentLocation.Server, ServiceAssemblyRegistryUsage.BothRegistries, ServiceRegistryFilter.BroadcastOnly),
				new ServiceAssemblyConfig(name, ServiceAssemblyDeploymentLocation.Client, ServiceAssemblyRegistryUsage.BothRegistries),
				new ServiceAssemblyConfig(name, ServiceAssemblyDeploymentLocation.Both, ServiceAssemblyRegistryUsage.Client),
			};
		}
	}

	public class ServiceRegistryTests
	{
		private class RecordingRegistry : ServiceRegistry
		{
			public readonly List<string> Registered = new List<string>();
			/// <summary>
			/// Declaring Server usage is what the manager matches against each entry's registry
			/// usage: BothRegistries includes it, Client does not.
			/// </summary>
			public override ServiceAssemblyRegistryUsage RegistryUsage { get { return ServiceAssemblyRegistryUsage.Server; } }
			public override void PerformServiceRegistration(Type serviceClass, Type serviceInterface)
			{
				// A null class marks a contract registered on its own as an interface, recorded as
				// "-"; the array asserted in the first test depends on this exact format.
				Registered.Add((serviceClass == null ? "-" : serviceClass.Name) + ":" + serviceInterface.Name);
			}
		}

		// Configured assemblies are taken by location and registry usage, then filtered.
		[Fact]
		public void ConfiguredAssembliesRegisterMatchingContracts()
		{
			LoggingFactory.InitializeLogging("MelbeviaPlatformLogging", "Melbevia.Platform.Logging.DotNetLoggingProvider");
			// The manager is created for the Server location; Configure finds the configuration
			// class in the assembly named by full name and adds its three entries.
			ServiceAssemblyManager manager = new ServiceAssemblyManager(ServiceAssemblyDeploymentLocation.Server);
			new ServiceAssemblyManagerConfigurator(typeof(TestAssemblies).Assembly.FullName).Configure(manager);
			Assert.Equal(3, manager.Assemblies.Count);

			RecordingRegistry registry = new RecordingRegistry();
			manager.RegisterAssemblies(registry);

			// only the first entry fits a server registry at a server location; BroadcastOnly keeps
			// the broadcast contract, both as an interface and as implemented by the class
			Assert.Equal(new[] { "-:IBroadcastContract", "BothService:IBroadcastContract" }, registry.Registered.ToArray());
		}

		// An assembly scan leaves out a contract that requires explicit registration, also where a
		// class of the assembly implements it; naming the class registers it.
		[Fact]
		public void AssemblyScanSkipsExplicitContracts()
		{
			LoggingFactory.InitializeLogging("MelbeviaPlatformLogging", "Melbevia.Platform.Logging.DotNetLoggingProvider");
			RecordingRegistry registry = new RecordingRegistry();
			registry.RegisterAssembly(typeof(ExplicitService).Assembly);
			Assert.Contains("ExplicitService:ITcpContract", registry.Registered);
			Assert.DoesNotContain(registry.Registered, r => r.EndsWith(":IExplicitContract"));

			registry.RegisterService(typeof(ExplicitService));
			Assert.Contains("ExplicitService:IExplicitContract", registry.Registered);
		}

		[Fact]
		public void UriResolverPlacesSchemesAndBroadcasts()
		{
			// A net.tcp endpoint sits one port above the base (22769 becomes 22770), while
			// soap.udp keeps the base port.
			Assert.Equal(22770, UriResolver.GetAdjustedPortForScheme("net.tcp", 22769));
			Assert.Equal(22769, UriResolver.GetAdjustedPortForScheme("soap.udp", 22769));
			// ResolveUri builds the base URI on the given port, and AdjustUriForScheme applies the
			// same per-scheme shift to it, giving port 22770.
			Assert.Equal(new Uri("net.tcp://127.0.0.1:22770/"), UriResolver.AdjustUriForScheme(UriResolver.ResolveUri("net.tcp", "127.0.0.1", 22769)));
			// a unicast host becomes its subnet's broadcast address, a multicast group stays
			Assert.Equal(new Uri("soap.udp://127.255.255.255:22769/"), UriResolver.ResolveBroadcastUri("soap.udp", "127.0.0.1", 22769));
			Assert.Equal(new Uri("soap.udp://239.1.2.3:22769/"), UriResolver.ResolveBroadcastUri("soap.udp", "239.1.2.3", 22769));
		}

		[Fact]
		public void ServiceFaultCarriesTheExceptionChain()
		{
			LoggingFactory.InitializeLogging("MelbeviaPlatformLogging", "Melbevia.Platform.Logging.DotNetLoggingProvider");
			FaultException<InvalidOperationException> fault = Assert.Throws<FaultException<InvalidOperationException>>(
				() => FaultHelper.ThrowServiceFault("Failed.", new InvalidOperationException("A", new Exception("B"))));
			// The reason joins the message with each message in the exception chain: "Failed." + "
			// Exception:A" + " InnerException:B"; the fault's detail type is the outer exception's
			// type.
			Assert.Equal("Failed. Exception:A InnerException:B", fault.Reason.ToString());
		}
	}
}
