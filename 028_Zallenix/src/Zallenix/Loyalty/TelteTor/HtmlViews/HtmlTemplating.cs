/*
 * Renders a typed model to HTML bytes through an XSL template compiled once when the instance is
 * built. Each render serializes the model to XML with XmlSerializer, passes any parameters as XSLT
 * arguments, and writes the result in the caller's encoding to a memory buffer, which it returns
 * as a byte array.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Xsl;

namespace Zallenix.Loyalty.TelteTor.HtmlViews
{
    /// <summary>
    /// This class is a wrapper of the XslCompiledTransform. It encapsulates two tasks 
    /// a) loading XSL template 
    /// b) rendering the XSL and the GenericModel into HTML content
    /// </summary>
    /// <typeparam name="TModel"></typeparam>
    internal class HtmlTemplating<TModel>
    {
        private XslCompiledTransform m_Transform;

        /// <summary>
        /// Compiles the XSL at construction, so a malformed template throws here rather than on the
        /// first render.
        /// </summary>
        public HtmlTemplating(string templateContents)
        {
            this.m_Transform = new XslCompiledTransform();
            this.LoadTemplateFromString(templateContents);
        }

        /// <summary>
        /// With xslParams null, no argument list is passed, and the stylesheet's parameters keep
        /// their declared defaults.
        /// </summary>
        public byte[] RenderHtml(TModel model, Encoding encoding, IDictionary<string, object> xslParams = null)
        {
            string modelXml = this.GetModelXml(model);

            // prepare parameters
            XsltArgumentList xslArgs = null;
            if (xslParams != null)
            {
                xslArgs = new XsltArgumentList();
                foreach (var param in xslParams)
                {
                    // Adds each parameter with an empty namespace URI, so the stylesheet must
                    // declare it as an unqualified xsl:param with the same name.
                    xslArgs.AddParam(param.Key, string.Empty, param.Value);
                }
            }

            // perform the transformation
            using (var input = new XmlTextReader(new StringReader(modelXml)))
            {
                using (var stream = new MemoryStream())
                using (var output = new StreamWriter(stream, encoding))
                {
                    this.m_Transform.Transform(input, xslArgs, output);
                    byte[] arr = stream.ToArray();
                    return arr;
                }
            }
        }

        /// <summary>
        /// Creates an XmlSerializer for TModel on each call, so the model type must be public with
        /// a parameterless constructor and public read/write properties.
        /// </summary>
        private string GetModelXml(TModel model)
        {
            var xmlSerializer = new XmlSerializer(typeof(TModel));

            var sb = new StringBuilder();
            using (var sw = new StringWriter(sb))
            using (var w = new XmlTextWriter(sw))
            {
                xmlSerializer.Serialize(w, model);
            }

            return sb.ToString();
        }

        private void LoadTemplateFromString(string templateContents)
        {
            // Replaces the transform the constructor created with a new one before loading the
            // stylesheet from the string.
            this.m_Transform = new XslCompiledTransform();
            using (var sr = new StringReader(templateContents))
            using (var xr = XmlReader.Create(sr))
            {
                this.m_Transform.Load(xr);
            }
        }
    }
}
