/*
 * A single shared instance holds header-assembly entries in the order they were added.
 * Configurators append to it, and both properties build a new array from the list on each call.
 */
namespace Melbevia.Platform.Configuration
{
	public class ConfigurationManager : IConfigurable
	{
		private System.Collections.ArrayList m_HeaderAssemblies = new System.Collections.ArrayList();
		
		/// <summary>
		/// The constructor is private, so this is the only instance.
		/// </summary>
		public static readonly ConfigurationManager Instance = new ConfigurationManager();
		private ConfigurationManager() {}
		
		public HeaderAssemblyConfig[] HeaderAssemblies
		{
			get
			{
				// The cast is valid because AddHeaderAssemblyConfig is the only way entries are
				// added.
				return (HeaderAssemblyConfig[])m_HeaderAssemblies.ToArray(typeof(HeaderAssemblyConfig));
			}
		}
		
		public string[] HeaderAssembliesNames
		{
			get
			{
				string[] names = new string[m_HeaderAssemblies.Count];
				int i = 0;
				foreach(HeaderAssemblyConfig config in m_HeaderAssemblies)
				{
					names[i] = config.AssemblyName;
					i++;
				}
				return names;		
			}
		}
		
		/// <summary>
		/// Adding does not check for duplicates, so clear before configuring again to avoid
		/// repeated entries.
		/// </summary>
		public void ClearHeaderAssemblies()
		{
			m_HeaderAssemblies.Clear();
		}
		
		public void AddHeaderAssemblyConfig(HeaderAssemblyConfig config)
		{
			m_HeaderAssemblies.Add(config);
		}
	}
}
