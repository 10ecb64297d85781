using System;
using System.IO;
using System.Text;
using System.Xml;

namespace TelteBex
{
    /// <summary>Builds an XML fragment (no declaration, no single root required) element by element.</summary>
    public class XmlFragmentWriter
    {
        private readonly StringBuilder text = new StringBuilder();
        private readonly XmlWriter writer;

        public XmlFragmentWriter()
        {
            writer = XmlWriter.Create(text, new XmlWriterSettings { ConformanceLevel = ConformanceLevel.Fragment, OmitXmlDeclaration = true });
        }

        public void StartNode(string name)
        {
            writer.WriteStartElement(name);
        }

        public void EndNode()
        {
            writer.WriteEndElement();
        }

        /// <summary>Text that is already XML (print commands, for one), written as it is.</summary>
        public void WriteRaw(string xml)
        {
            writer.WriteRaw(xml);
        }

        public void AddElementAndData(string name, string data)
        {
            writer.WriteElementString(name, data);
        }

        /// <summary>Closes the nodes still open and gives the fragment.</summary>
        public StringBuilder Done()
        {
            writer.WriteEndDocument();
            writer.Flush();
            return text;
        }
    }

    /// <summary>Looks up elements by name in an XML fragment.</summary>
    public static class XmlFragmentReader
    {
        public static bool IsNodeAvailable(string name, string xml)
        {
            return Find(name, xml) != null;
        }

        /// <summary>The text of the first element of that name; empty when there is none.</summary>
        public static string GetValueFromNode(string name, string xml)
        {
            return Find(name, xml) ?? string.Empty;
        }

        private static string Find(string name, string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return null;
            }
            try
            {
                using (XmlReader reader = XmlReader.Create(new StringReader(xml), new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment }))
                {
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element && reader.Name == name)
                        {
                            return reader.IsEmptyElement ? string.Empty : reader.ReadElementContentAsString();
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
