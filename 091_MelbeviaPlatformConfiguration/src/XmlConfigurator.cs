/*
 * Base for configurators that work from an XML string, which is parsed once in the constructor.
 */
using System.Xml;

namespace Melbevia.Platform.Configuration
{
	/// <summary>
	/// Summary description for XmlConfigurator.
	/// </summary>
	public abstract class XmlConfigurator : Configurator
	
	{		
		protected XmlDocument Xml;
		
		public XmlConfigurator(string xml) {
			Xml = new XmlDocument();
			// External DTDs or entities are not resolved while loading.
			Xml.XmlResolver = null;
			Xml.LoadXml(xml);
		}
	}
}
