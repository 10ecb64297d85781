using System.Collections.Generic;

namespace Melbevia.Platform.WcfTransport
{
	/// <summary>
	/// Which of an assembly's service interfaces a registry takes: all of them, or only those
	/// marked broadcast or multicast. FilterNone applies no filter, so everything is taken as with All.
	/// </summary>
	public enum ServiceRegistryFilter
	{
		FilterNone,
		All,
		BroadcastOnly,
		MulticastOnly
	}

	/// <summary>
	/// Where a service assembly's interfaces are deployed: on the client side, the server side or both.
	/// </summary>
	public enum ServiceAssemblyDeploymentLocation
	{
		Client,
		Server,
		Both
	}

	/// <summary>
	/// Which registry a service assembly's interfaces go into: the client's, the server's or both.
	/// </summary>
	public enum ServiceAssemblyRegistryUsage
	{
		Client,
		Server,
		BothRegistries
	}

	/// <summary>
	/// A registry that service assemblies are registered into by name.
	/// </summary>
	public interface IRegistry
	{
		ServiceAssemblyRegistryUsage RegistryUsage { get; }
		void RegisterAssembly(string assemblyName);
		void RegisterAssembly(string assemblyName, ServiceRegistryFilter filter);
	}

	/// <summary>
	/// Keeps the service assembly configurations and registers them with a registry.
	/// </summary>
	public interface IServiceAssemblyManager
	{
		IList<ServiceAssemblyConfig> Assemblies { get; }
		void RegisterAssemblies(IRegistry registry);
	}

	/// <summary>
	/// A class in a service assembly that lists the service assemblies to register
	/// (found by ServiceAssemblyManagerConfigurator).
	/// </summary>
	public interface IServiceAssemblyConfiguration
	{
		IEnumerable<ServiceAssemblyConfig> GetAssemblies();
	}

	/// <summary>
	/// A registry that hosts services and answers which of them it supports.
	/// </summary>
	public interface IServiceRegistry
	{
		SupportedService GetSupportedService(string fullServiceName);
		IList<SupportedService> GetSupportedServices();
	}
}
