using System.Reflection;

using Melbevia.Platform.Configuration;

namespace Melbevia.Platform.WcfTransport
{
	/// <summary>
	/// This class represents a service assembly that can be added to the containing class instance.
	/// </summary>
	public class ServiceAssemblyConfig
	{
		private string _assemblyName;
		private ServiceAssemblyDeploymentLocation _location;
		private ServiceAssemblyRegistryUsage _usage;
		/// <summary>
		/// Null or empty filters mean the whole assembly is registered once without filtering;
		/// otherwise it is registered once per filter.
		/// </summary>
		private ServiceRegistryFilter[] _filters;

		/// <summary>
		/// Construct a ServiceAssemblyConfig instance.
		/// </summary>
		public ServiceAssemblyConfig() { }
		/// <summary>
		/// Construct a ServiceAssemblyConfig instance.
		/// </summary>
		/// <param name="assemblyName">Name of the assembly that the service interfaces are contained within.</param>
		/// <param name="location">The location that this assembly's service interfaces will may be deployed to.</param>
		/// <param name="usage">The usage where this assembly's service interfaces can be registered into.</param>
		/// <param name="filters">Filter for what interfaces to register from the assembly.</param>
		/// <returns>An instance of the current class.</returns>
		public ServiceAssemblyConfig(string assemblyName, ServiceAssemblyDeploymentLocation location, ServiceAssemblyRegistryUsage usage, params ServiceRegistryFilter[] filters)
		{
			_assemblyName = assemblyName;
			_location = location;
			_usage = usage;
			// The params array is stored as given, so later changes to the caller's array are seen
			// here.
			_filters = filters;
		}

		/// <summary>
		/// Get or set the name of the service interfaces assembly.
		/// </summary>
		public string AssemblyName { get { return _assemblyName; } set { _assemblyName = value; } }
		/// <summary>
		/// Get or set the deployment location for the service interfaces assembly.
		/// </summary>
		public ServiceAssemblyDeploymentLocation Location { get { return _location; } set { _location = value; } }
		/// <summary>
		/// Get or set the valid registry usage for the service interfaces assembly.
		/// </summary>
		public ServiceAssemblyRegistryUsage Usage { get { return _usage; } set { _usage = value; } }
		/// <summary>
		/// Get or set the filter for the assembly's service interfaces.
		/// </summary>
		public ServiceRegistryFilter[] Filters { get { return _filters; } set { _filters = value; } }

	}
}
