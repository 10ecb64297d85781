/*
 * Wraps one XslCompiledTransform loaded at construction, either from an embedded assembly resource
 * or from a file. It runs that stylesheet over a file path or an XmlReader and returns text or a
 * stream. Every Transform call reuses the same compiled stylesheet.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;

namespace Zallenix.Loyalty.Common.IntermediateXml.Xslt
{
    public class XslTransformer
    {
        private XslCompiledTransform xslt;

        public XslTransformer(Type type, string resourceName)
        {
            LoadXslFromResources(type, resourceName);
        }

        public XslTransformer(string fileName)
        {
            LoadXslFromFile(fileName);
        }

        public string TransformToString(string sourceFile)
        {
            return TransformToString(sourceFile, null);
        }

        public string TransformToString(string sourceFile, XsltArgumentList xsltArgs)
        {
            string result;
            using (StringWriter sw = new StringWriter())
            {
                // sourceFile is a URI or path that the transform loads and reads itself.
                xslt.Transform(sourceFile, xsltArgs, sw);
                result = sw.ToString();
            }
            return result;
        }

        public string TransformReaderToString(XmlReader sourceXml)
        {
            return TransformReaderToString(sourceXml, null);
        }

        public string TransformReaderToString(XmlReader sourceXml, XsltArgumentList xsltArgs)
        {
            string result;
            using (StringWriter sw = new StringWriter())
            {
                // Clone copies the stylesheet's xsl:output settings, so the newline change below
                // leaves the compiled transform's own settings untouched.
                XmlWriterSettings writerSettings = xslt.OutputSettings.Clone();
                // None writes newlines exactly as produced rather than normalizing them.
                writerSettings.NewLineHandling = NewLineHandling.None;
                XmlWriter writer = XmlWriter.Create(sw, writerSettings);
                xslt.Transform(sourceXml, xsltArgs, writer);
                result = sw.ToString();
            }
            return result;
        }

        public MemoryStream TransformToMemoryStream(string sourceFile, System.Text.Encoding encoding, XsltArgumentList xsltArgs)
        {
            MemoryStream result = new MemoryStream();
            TextWriter sw = new StreamWriter(result, encoding);
            xslt.Transform(sourceFile, xsltArgs, sw);
            return result;
        }

        private XslCompiledTransform LoadXslFromResources(Type type, string resourceName)
        {
            // The resource is looked up by its full manifest name in the assembly that defines the
            // given type; a wrong name gives null, which is reported as an ArgumentException.
            using (Stream strm = type.Assembly.GetManifestResourceStream(resourceName))
            {
                if (strm == null)
                {
                    throw new ArgumentException("Resource '" + resourceName + "' not found.");
                }

                using (XmlReader reader = XmlReader.Create(strm))
                {
                    xslt = new XslCompiledTransform();
                    // XsltSettings(false, true) disables the document() function and enables
                    // embedded script blocks; XmlUrlResolver resolves xsl:include and xsl:import
                    // references.
                    xslt.Load(reader, new XsltSettings(false, true), new XmlUrlResolver());
                    return xslt;
                }
            }
        }

        private XslCompiledTransform LoadXslFromFile(string fileName)
        {
            xslt = new XslCompiledTransform();
            // Uses the same settings as the resource path; fileName is resolved as a URI or path.
            xslt.Load(fileName, new XsltSettings(false, true), new XmlUrlResolver());
            return xslt;
        }
    }
}
