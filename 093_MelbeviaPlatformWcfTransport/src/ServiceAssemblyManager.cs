using System;
using System.Collections.Generic;

using Melbevia.Platform.Configuration;
using Melbevia.Platform.Logging;

namespace Melbevia.Platform.WcfTransport
{
	/// <summary>
	/// This class provides facilities to register and track assembly service interface registrations.
	/// </summary>
	public class ServiceAssemblyManager : IConfigurable, IServiceAssemblyManager
	{
		/// <summary>
		/// Filled by ServiceAssemblyManagerConfigurator or by callers through Assemblies; order
		/// here is the order of registration.
		/// </summary>
		private IList<ServiceAssemblyConfig> _assemblies = new List<ServiceAssemblyConfig>();
		private ServiceAssemblyDeploymentLocation _location;

		/// <summary>
		/// The constructor for the ServiceAssemblyManager class.
		/// </summary>
		/// <param name="location">The deployment location of this assembly.</param>
		public ServiceAssemblyManager(ServiceAssemblyDeploymentLocation location)
		{
			_location = location;
		}

		/// <summary>
		/// This method returns the list of assembly configurations.
		/// </summary>
		public IList<ServiceAssemblyConfig> Assemblies { get { return _assemblies; } }

		/// <summary>
		/// This method performs service interface registration with the provided registry object.
		/// </summary>
		/// <param name="registry">The registry object to be used to register the service interface assemblies.</param>
		public void RegisterAssemblies(IRegistry registry)
		{
			if (registry == null)
				throw new NullReferenceException("Registry cannot be null");

			ServiceAssemblyRegistryUsage registryUsage = registry.RegistryUsage;

			try
			{
				foreach (ServiceAssemblyConfig serviceAssembly in _assemblies)
				{
					// An assembly is taken only if its location matches this manager's location or
					// is Both, and its usage matches the registry's usage or is BothRegistries.
					if ((serviceAssembly.Location == _location) || (serviceAssembly.Location == ServiceAssemblyDeploymentLocation.Both))
					{
						if ((serviceAssembly.Usage == registryUsage) || (serviceAssembly.Usage == ServiceAssemblyRegistryUsage.BothRegistries))
						{
							// No filters means register everything; with several filters,
							// interfaces matching more than one may be handed to the registry more
							// than once.
							if ((serviceAssembly.Filters == null) || (serviceAssembly.Filters.Length == 0))
							{
								registry.RegisterAssembly(serviceAssembly.AssemblyName);
							}
							else
							{
								foreach (ServiceRegistryFilter filter in serviceAssembly.Filters)
								{
									registry.RegisterAssembly(serviceAssembly.AssemblyName, filter);
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
	}
}
