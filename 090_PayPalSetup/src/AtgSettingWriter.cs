/*
 * Sets a value for a dotted key in XML settings files rooted at AtgSettings, where each nested
 * AtgSetting element holds one key segment in its key attribute. WriteValue goes through the files
 * GetFiles yields, and WriteValueInFile walks the key path in each, creating any missing part,
 * then stores the value. ContainsKey is the read-only walk that GetFiles uses as its filter.
 * Exceptions are logged, never rethrown.
 */
using TelteBex;
using PayPalSetup.Panels;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Xml.Linq;

namespace PayPalSetup
{
    class AtgSettingWriter
    {
        ILogWriter debout;
        public AtgSettingWriter(ILogWriter log)
        {
            debout = log;
        }

        /// <summary>
        /// GetFiles is an iterator, so each file is checked just before it is written. Any
        /// exception it throws surfaces in this try and is logged, for example from Substring when
        /// the key has no dot. Files already written keep their change.
        /// </summary>
        public void WriteValue(string key, string value)
        {
            debout.WriteFunctionStart("WriteValue", new object[] { key, value });
            try
            {
                foreach (string filename in GetFiles(key))
                {
                    WriteValueInFile(filename, key, value);
                }
            }
            catch (Exception ex)
            {
                debout.WriteException("WriteValue", ex, "WriteValue", 32);
            }
            finally
            {
                debout.WriteFunctionEnd("WriteValue");
            }
        }

        public void WriteValueInFile(string filename, string key, string value)
        {
            debout.WriteFunctionStart("WriteValueInFile", new object[] { filename, key, value });
            try
            {
                XDocument file = XDocument.Load(filename);
                // Example: key "Payment.PayPal.Token" gives the path Payment, PayPal, Token, each
                // matched against the key attribute of an AtgSetting child of the previous node.
                string[] path = key.Split('.');
                XElement node = file.Element("AtgSettings");

                var partIndex = 0;
                foreach (var part in path)
                {
                    debout.Write("Looking for {0} in {1}/{2}", part, node.Name, node.Attribute("key"));
                    XElement cand = node.Elements("AtgSetting")
                        .Where(y => y.Attribute("key").Value == part)
                        .FirstOrDefault();

                    // At the first missing segment, that segment and every later one are created
                    // as a chain of new nested elements. partIndex counts the matched segments, so
                    // if only Payment exists, PayPal and then Token are added beneath it.
                    if (cand == null)
                    {
                        for (; partIndex < path.Length; partIndex++)
                        {
                            XElement newnode = new XElement("AtgSetting");
                            newnode.SetAttributeValue("key", path[partIndex]);
                            node.Add(newnode);
                            node = newnode;
                        }

                        break;
                    }

                    node = cand;
                    partIndex++;
                }

                // node now holds the element for the last segment, found or created, so the value
                // goes on it and the whole document is saved back to the same file.
                node.SetAttributeValue("value", value);
                file.Save(filename);
            }
            catch (Exception ex)
            {
                debout.WriteException("WriteValueInFile", ex, "WriteValueInFile", 76);
            }
            finally
            {
                debout.WriteFunctionEnd("WriteValueInFile");
            }
        }

        /// <summary>
        /// Reports whether the full dotted path exists in the file; a load or lookup failure is
        /// logged and gives false.
        /// </summary>
        bool ContainsKey(string filename, string key)
        {
            debout.WriteFunctionStart("ContainsKey", new object[] { filename, key });

            try
            {
                XDocument file = XDocument.Load(filename);
                string[] path = key.Split('.');
                XElement node = file.Element("AtgSettings");

                foreach (var part in path)
                {
                    debout.Write("Looking for {0} in {1}/{2}", part, node.Name, node.Attribute("key"));
                    if (node == null) return debout.WriteFunctionReturning<bool>("ContainsKey", false);
                    // A missing segment leaves node null, and the result is then false.
                    node = node.Elements("AtgSetting")
                        .Where(x => x.Attribute("key").Value == part)
                        .FirstOrDefault();
                }

                return debout.WriteFunctionReturning<bool>("ContainsKey", node != null);
            }
            catch (Exception ex)
            {
                debout.WriteException("ContainsKey", ex, "ContainsKey", 104);
            }

            return debout.WriteFunctionReturning<bool>("ContainsKey", false);
        }

        /// <summary>
        /// Yields, in a fixed order, each existing file that contains the key's parent path. It
        /// tries the default name first, then a name built from the key's first segment. Each name
        /// is tried under Data, NewData, the directory itself and vbo\fq, all within the directory
        /// named by the IBERDIR environment variable.
        /// </summary>
        IEnumerable<string> GetFiles(string key)
        {
            debout.WriteFunctionStart("GetFiles", new object[] { key });

            string FenviviaDir = System.Environment.GetEnvironmentVariable("IBERDIR");
            string defaultFile = "AlohaTransactionGateway.cfg";
            // For key "Payment.PayPal.Token" this is AlohaTransactionGateway.Payment.cfg.
            string altFile = string.Format("AlohaTransactionGateway.{0}.cfg", key.Split('.')[0]);
            // Only the parent path must already exist, so "Payment.PayPal.Token" is tested as
            // "Payment.PayPal"; the final segment may be new because WriteValueInFile creates it.
            key = key.Substring(0, key.LastIndexOf('.'));

            string fullFilePath = FenviviaDir + @"\Data\" + defaultFile;
            // Each candidate is tested on its own, so a key found in several files is written to
            // all of them.
            if (File.Exists(fullFilePath) && ContainsKey(fullFilePath, key))
            {
                debout.Write("Yielding {0}", fullFilePath);
                yield return fullFilePath;
            }

            fullFilePath = FenviviaDir + @"\NewData\" + defaultFile;
            if (File.Exists(fullFilePath) && ContainsKey(fullFilePath, key))
            {
                debout.Write("Yielding {0}", fullFilePath);
                yield return fullFilePath;
            }

            fullFilePath = FenviviaDir + @"\" + defaultFile;
            if (File.Exists(fullFilePath) && ContainsKey(fullFilePath, key))
            {
                debout.Write("Yielding {0}", fullFilePath);
                yield return fullFilePath;
            }

            fullFilePath = FenviviaDir + @"\vbo\fq\" + defaultFile;
            if (File.Exists(fullFilePath) && ContainsKey(fullFilePath, key))
            {
                debout.Write("Yielding {0}", fullFilePath);
                yield return fullFilePath;
            }

            fullFilePath = FenviviaDir + @"\Data\" + altFile;
            if (File.Exists(fullFilePath) && ContainsKey(fullFilePath, key))
            {
                debout.Write("Yielding {0}", fullFilePath);
                yield return fullFilePath;
            }

            fullFilePath = FenviviaDir + @"\NewData\" + altFile;
            if (File.Exists(fullFilePath) && ContainsKey(fullFilePath, key))
            {
                debout.Write("Yielding {0}", fullFilePath);
                yield return fullFilePath;
            }

            fullFilePath = FenviviaDir + @"\" + altFile;
            if (File.Exists(fullFilePath) && ContainsKey(fullFilePath, key))
            {
                debout.Write("Yielding {0}", fullFilePath);
                yield return fullFilePath;
            }

            fullFilePath = FenviviaDir + @"\vbo\fq\" + altFile;
            if (File.Exists(fullFilePath) && ContainsKey(fullFilePath, key))
            {
                debout.Write("Yielding {0}", fullFilePath);
                yield return fullFilePath;
            }

            debout.WriteFunctionEnd("GetFiles");
        }
    }
}
