using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Fenvivia.Ixtafen.Loyalty.Common.Configuration.Custom
{
    public static class CustomPropertyHelper
    {
        /// <summary>
        /// Replaces the dictionary's contents with the file's pairs. The dictionary is cleared
        /// before the file is read, so a read failure leaves it empty.
        /// </summary>
        public static void ReadProperties(this Dictionary<string, string> source, string fileName)
        {
            if (source == null)
                throw new ArgumentNullException("source", "The source for this extension method cannot be null");

            source.Clear();
            foreach (KeyValuePair<string, string> kvp in CustomPropertyHelper.ReadProperties(fileName))
                source.Add(kvp.Key, kvp.Value);

        }

        public static void WriteProperties(this Dictionary<string, string> source, string fileName)
        {
            if (source == null)
                throw new ArgumentNullException("source", "The source for this extension method cannot be null");
            CustomPropertyHelper.WriteProperties(fileName, source);
        }


        public static Dictionary<string, string> ReadProperties(string fileName)
        {
            Dictionary<string, string> properties = new Dictionary<string, string>();
            string[] values;
            string[] lines = File.ReadAllLines(fileName);

            foreach (string line in lines)
            {
                // A line is kept only if it holds at least one '='. Lines with no '=' are skipped
                // silently; the key ends at the first '=' and the value keeps any later ones.
                values = line.Split("=".ToCharArray(), 2);
                if (values.Length != 2)
                    continue;

                // Add throws on a repeated key, so a file that defines the same key twice fails to
                // load.
                properties.Add(values[0], values[1]);
            }


            return properties;
        }

        public static void WriteProperties(string fileName, Dictionary<string, string> properties)
        {
            // Writes one key=value line per entry and overwrites the file. A key containing '='
            // cannot be read back by ReadProperties.
            File.WriteAllLines(
                fileName,
                properties.Select(kvp => string.Format("{0}={1}", kvp.Key, kvp.Value)).ToArray()
                );


        }


    }
}
