/*
 * Reads and writes configuration objects as indented XML through XmlSerializer. The file methods
 * build a path from a base name and an optional directory, then pass the stream to LoadFromStream
 * or SaveToStream. The file methods turn any exception into default(T) or false, while the stream
 * methods let exceptions through.
 */
namespace AlroLix.Serialization
{
    using System;
    using System.IO;
    using System.Xml;
    using System.Xml.Serialization;
    using TelteBex;

    public static class ConfigurationHelper
    {
        /// <summary>
        /// Example: name "EvreRio" gives "EvreRioConfig.xml".
        /// </summary>
        private const String LocationFormat = "{0}Config.xml";
        /// <summary>
        /// Used when a caller passes a null path, and computed once, when the class is first
        /// initialized.
        /// </summary>
        private static String DefaultConfigurationLocation = Path.Combine(AtgSettings.Instance.FenviviaDir, "DATA");

        public static T LoadConfiguration<T>(String name, String path = null)
        {
            string filename = GetConfigFileName(name, path);
            try
            {
                using (var configurationStream = new FileStream(filename, FileMode.Open))
                {
                    return ConfigurationHelper.LoadFromStream<T>(configurationStream);
                }
            }
            catch (Exception)
            {
                // A missing file, an unreadable file and XML that doesn't match T all end here, so
                // callers get default(T) and can't tell these cases apart.
                return default(T);
            }
        }

        private static string GetConfigFileName(string name, string path)
        {
            // Only null selects the default directory, while an empty string gives a bare relative
            // file name. Example: name "EvreRio" with a null path gives EvreRioConfig.xml inside
            // the DATA folder.
            var locationPath = object.ReferenceEquals(path, null) ? DefaultConfigurationLocation : path;
            return Path.Combine(locationPath, String.Format(LocationFormat, name));
        }

        public static bool SaveConfiguration<T>(String name, T configuration, String path = null)
        {
            string filename = GetConfigFileName(name, path);
            try
            {
                using (var file = new FileStream(filename, FileMode.Create))
                {
                    ConfigurationHelper.SaveToStream<T>(configuration, file);
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        public static T LoadFromStream<T>(Stream stream)
        {
            var serializer = new XmlSerializer(typeof(T));
            return (T)serializer.Deserialize(stream);
        }

        public static bool SaveToStream<T>(T configuration, Stream stream)
        {
            using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { Indent = true }))
            {
                var serializer = new XmlSerializer(typeof(T));
                serializer.Serialize(writer, configuration);
            }

            // Returns true whenever serialization finishes; failures show up only as exceptions.
            return true;
        }
    }
}
