using System.Xml;

namespace Melbevia.Platform.Xml
{
    public static class XmlHelper
    {
        /// <summary>The text of node's child element name; string.Empty when there is none.</summary>
        public static string FindNodeValue(XmlNode node, string name)
        {
            return FindNodeValue(node, name, string.Empty);
        }

        public static string FindNodeValue(XmlNode node, string name, string defaultValue)
        {
            XmlNode child = node.SelectSingleNode(name);
            return child == null ? defaultValue : child.InnerText;
        }
    }
}
