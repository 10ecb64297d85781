/*
 * Saves a string-keyed dictionary as XML and rebuilds it. ToXml serializes each value separately
 * and nests its root element under an Item that carries the key. FromXml reads each Item's first
 * element back through the same serializer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace TelteBex.ZallenixLoyalty
{
    /// <summary>
    /// A string-keyed table whose entries are saved to and read back from XML
    /// (an &lt;Items&gt; list of &lt;Item Key="..."&gt; elements holding the value).
    /// </summary>
    public class SerializableHashtable<T> : Dictionary<string, T>
    {
        public string ToXml()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("Items");
            doc.AppendChild(root);
            foreach (KeyValuePair<string, T> entry in this)
            {
                XmlElement item = doc.CreateElement("Item");
                item.SetAttribute("Key", entry.Key);
                StringWriter writer = new StringWriter();
                serializer.Serialize(writer, entry.Value);
                // The value is parsed into its own document, and ImportNode copies its root into
                // doc, because a node from one XmlDocument cannot be appended to another.
                XmlDocument valueDoc = new XmlDocument();
                valueDoc.LoadXml(writer.ToString());
                item.AppendChild(doc.ImportNode(valueDoc.DocumentElement, true));
                root.AppendChild(item);
            }
            return doc.OuterXml;
        }

        public static SerializableHashtable<T> FromXml(string xml)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            SerializableHashtable<T> table = new SerializableHashtable<T>();
            // Only direct Item children of the root are read; any other elements are ignored.
            foreach (XmlElement item in doc.DocumentElement.SelectNodes("Item"))
            {
                XmlElement value = item.FirstChild as XmlElement;
                // An Item whose first child is not an element, or that has no child, gets
                // default(T).
                T entry = value == null ? default(T) : (T)serializer.Deserialize(new XmlNodeReader(value));
                // The indexer lets a repeated Key keep the last Item's value, where Add would
                // throw.
                table[item.GetAttribute("Key")] = entry;
            }
            return table;
        }
    }
}
