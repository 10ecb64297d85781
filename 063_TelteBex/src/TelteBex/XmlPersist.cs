using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace TelteBex
{
    /// <summary>Turns objects into XML text and back with XmlSerializer.</summary>
    public static class XmlPersist
    {
        public static string Serialize(object o)
        {
            XmlSerializer serializer = new XmlSerializer(o.GetType());
            using (StringWriter writer = new StringWriter())
            {
                serializer.Serialize(writer, o);
                return writer.ToString();
            }
        }

        /// <summary>The XML of o; without the XML declaration when omitXmlDeclaration, so that it can stand inside
        /// another element. extraTypes are the types that o's members may hold beside their declared ones.</summary>
        public static string Serialize(object o, bool omitXmlDeclaration, params Type[] extraTypes)
        {
            XmlSerializer serializer = new XmlSerializer(o.GetType(), extraTypes);
            using (StringWriter writer = new StringWriter())
            {
                using (XmlWriter xmlWriter = XmlWriter.Create(writer, new XmlWriterSettings { OmitXmlDeclaration = omitXmlDeclaration, Indent = true }))
                {
                    serializer.Serialize(xmlWriter, o);
                }
                return writer.ToString();
            }
        }

        /// <summary>The object that the XML holds; default(T) when it does not read, after logging why.</summary>
        public static T XmlDeserialize<T>(string xml, ILogWriter log, params Type[] extraTypes)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T), extraTypes);
                using (StringReader reader = new StringReader(xml))
                {
                    return (T)serializer.Deserialize(reader);
                }
            }
            catch (Exception ex)
            {
                if (log != null)
                {
                    log.WriteException("XmlPersist.XmlDeserialize", ex);
                }
                return default(T);
            }
        }
    }
}
