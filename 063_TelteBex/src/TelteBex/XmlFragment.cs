using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Text;
using System.Xml;

namespace TelteBex
{
    /// <summary>
    /// Builds an XML fragment (no declaration, no single root needed): nodes opened with StartNode
    /// are closed by EndNode in reverse order, and Done closes any still open.
    /// </summary>
    public class XmlFragmentWriter
    {
        private readonly StringBuilder _text = new StringBuilder();
        private readonly Stack<string> _open = new Stack<string>();

        public void StartNode(string name)
        {
            _text.Append('<').Append(name).Append('>');
            _open.Push(name);
        }

        public void EndNode()
        {
            _text.Append("</").Append(_open.Pop()).Append('>');
        }

        /// <summary>One element holding data as text (escaped).</summary>
        public void AddElementAndData(string name, string data)
        {
            _text.Append('<').Append(name).Append('>').Append(SecurityElement.Escape(data ?? string.Empty)).Append("</").Append(name).Append('>');
        }

        /// <summary>Markup written as it is.</summary>
        public void WriteRaw(string xml)
        {
            _text.Append(xml);
        }

        public StringBuilder Done()
        {
            while (_open.Count > 0)
            {
                EndNode();
            }
            return _text;
        }
    }

    /// <summary>
    /// Looks up elements by name anywhere in an XML text or fragment. Text that is not well formed
    /// counts as not holding the element.
    /// </summary>
    public static class XmlFragmentReader
    {
        public static bool IsNodeAvailable(string nodeName, string xml)
        {
            return FindNode(nodeName, xml, false) != null;
        }

        /// <summary>The text of the first element named nodeName, or null when there is none.</summary>
        public static string GetValueFromNode(string nodeName, string xml)
        {
            return FindNode(nodeName, xml, true);
        }

        private static string FindNode(string nodeName, string xml, bool readValue)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return null;
            }
            try
            {
                XmlReaderSettings settings = new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment };
                using (XmlReader reader = XmlReader.Create(new StringReader(xml), settings))
                {
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element && reader.Name == nodeName)
                        {
                            return readValue ? reader.ReadString() : string.Empty;
                        }
                    }
                }
            }
            catch (XmlException)
            {
            }
            return null;
        }
    }
}
