/*
 * Parses the constructor's XML and, on Configure, adds one HeaderAssemblyConfig to the
 * ConfigurationManager for each HeaderAssembly element that has a Name child. It also keeps a
 * hashtable of configurators keyed by type, exposed through the indexer.
 */
using System.Xml;
using System;
using System.Collections;

namespace Melbevia.Platform.Configuration
{
	/// <summary>
	/// Summary description for ConfigurationManagerConfigurator.
	/// </summary>
	public class ConfigurationManagerConfigurator : XmlConfigurator
	{
		private Hashtable m_Configurators = new Hashtable();
		
		public ConfigurationManagerConfigurator(string xml) : base(xml) 
		{
			// Registers itself as the configurator for ConfigurationManager.
			m_Configurators[typeof(global::Melbevia.Platform.Configuration.ConfigurationManager)] = this;
		}
		
		public override void Configure(IConfigurable configurable)
		{
			ConfigurationManager conf = configurable as ConfigurationManager;
			if (conf == null) { throw new ConfigurationException("Expected {0}, got {1}", typeof(ConfigurationManager), configurable.GetType()); }
			base.Configure(configurable);
			
			// The leading // finds HeaderAssemblies elements at any depth in the document.
			XmlNodeList headerConfigs = Xml.SelectNodes("//HeaderAssemblies/HeaderAssembly");
			if(headerConfigs.Count > 0)
			{
				foreach(XmlNode headerNode in headerConfigs)
				{
					XmlNode assemblyNode = headerNode.SelectSingleNode("Name");
					// A HeaderAssembly element without a Name child is skipped silently. Existing
					// entries are not cleared, so calling Configure twice adds them again.
					if(assemblyNode != null)
					{
						HeaderAssemblyConfig config = new HeaderAssemblyConfig(assemblyNode.InnerText.Trim());
						conf.AddHeaderAssemblyConfig(config);
					}
				}
			}
		}
		
		public object this[object key] 
		{
			// The Hashtable returns null for a key that is not registered.
			get {	return m_Configurators[key]; }
			set { m_Configurators[key] = value; }				
		}
	}
}
