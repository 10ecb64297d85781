/*
 * Section handler that returns the raw section node unchanged, leaving all parsing to the caller.
 */
using System.Configuration;
using System.Xml;

namespace Melbevia.Platform.Configuration
{
	/// <summary>
	/// Summary description for XmlNodeSectionHandler.
	/// </summary>
	public class XmlNodeSectionHandler : IConfigurationSectionHandler
	{
		public object Create(object parent, object configContext, XmlNode section)
		{
			return section;
		}
	}
}
