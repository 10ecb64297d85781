using System;

using Melbevia.Platform.Configuration;

namespace Melbevia.Platform.WcfTransport
{	
	/// <summary>
	/// The ServiceAssemblyManagerConfigurator class is a configurator for the ServiceAssemblyManager class.
	/// It enables adding assemblies to the manager via xml configuration.
	/// 
	/// An assembly class must have an IServiceAssemblyConfiguration interface to use this configurator.
	/// 
	/// An assembly will be accepted by the configurator if the filter is an empty array, unless the configuration 
	/// is invoked by the AssemblyConfigurator.ConfigureFromFilters method and there is a filter match on the 
	/// assembly name.
	/// </summary>
	public class ServiceAssemblyManagerConfigurator : AssemblyConfigurator
	{
		/// <summary>
		/// Construct a new instance of the ServiceAssemblyManagerConfigurator class with a filter to
		/// determine if one of the assemblies in the AppDomain should be pulled in as an configuration
		/// assembly.
		/// </summary>
		/// <param name="assemblyNames">The (optional) list of assembly names (sans the extension) which will be used to filter which
		/// assemblies in the AppDomain will be used to configure the instance.</param>
		/// <returns>A new instance of the ServiceAssemblyManagerConfigurator.</returns>
		public ServiceAssemblyManagerConfigurator(params string[] assemblyNames)
			: base(typeof(IServiceAssemblyConfiguration), assemblyNames)
		{}

		/// <summary>
		/// This method configures an AssemblyConfigurator object instance with service interface assemblies.
		/// </summary>
		/// <param name="configurable">The ServiceAssemblyManager instance to configure.</param>
		public override void Configure(IConfigurable configurable)
		{
			ServiceAssemblyManager assemblyManager = configurable as ServiceAssemblyManager;
			// Rejects any configurable that is not a ServiceAssemblyManager before the base class
			// scans assemblies.
			if (assemblyManager == null) throw new ConfigurationException("Expected {0}, got {1}", typeof(ServiceAssemblyManager), configurable.GetType());

			base.Configure(configurable);
		}

		/// <summary>
		/// This method configures an ServiceAssemblyManager object instance with service interface assemblies
		/// from a type of class that implements IServiceAssemblyConfiguration interface.
		/// </summary>
		/// <param name="configurable">The ServiceAssemblyManager object instance.</param>
		/// <param name="obj">An instance of an IServiceAssemblyConfiguration implementing class.</param>
		protected override void ConfigureFromObject(IConfigurable configurable, object obj)
		{
			// Objects that do not implement IServiceAssemblyConfiguration are skipped silently,
			// and each returned config is appended to the manager.
			ServiceAssemblyManager assemblyManager = configurable as ServiceAssemblyManager;
			if (assemblyManager != null)
			{
				IServiceAssemblyConfiguration assemblyConfiguration = obj as IServiceAssemblyConfiguration;
				if (assemblyConfiguration != null)
				{
					foreach (ServiceAssemblyConfig serviceAssembly in assemblyConfiguration.GetAssemblies())
					{
						assemblyManager.Assemblies.Add(serviceAssembly);
					}
				}
			}
		}
	}
}
