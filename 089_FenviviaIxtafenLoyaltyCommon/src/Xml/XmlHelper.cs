using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Xsl;

namespace Fenvivia.Ixtafen.Loyalty.Common.Xml {
    public static class XmlHelper {

        #region Appending

        /// <summary>
        /// Only the first node matching parentPath gets the child. Returns null and changes nothing
        /// when the path matches nothing.
        /// </summary>
        public static XmlNode AppendElement(XmlDocument xmlDoc, string parentPath, string elementName, string elementValue) {
            XmlNode parent = xmlDoc.SelectSingleNode(parentPath);
            if (parent != null) {
                return AppendElement(parent, elementName, elementValue);
            } else {
                return null;
            }
        }

        public static XmlNode AppendElement(XmlNode node, string newElementName) {
            return AppendElement(node, newElementName, null);
        }

        public static XmlNode AppendElement(XmlNode node, string newElementName, string innerValue) {

            XmlNode newElement;

            // A document's OwnerDocument is null, so the document serves as its own element
            // factory. Appending to a document that already has a root element throws.
            if (node is XmlDocument)
                newElement = (XmlElement)node.AppendChild(((XmlDocument)node).CreateElement(newElementName));
            else
                newElement = (XmlElement)node.AppendChild(node.OwnerDocument.CreateElement(newElementName));

            // A null value adds no text child. An empty string still adds an empty text node.
            if (innerValue != null)
                newElement.AppendChild(newElement.OwnerDocument.CreateTextNode(innerValue));

            return newElement;
        }

        #endregion

        #region Creating / Cleaning Nodes

        /// <summary>
        /// Returns an XmlDocument object based on the parameter xml string
        /// </summary>
        /// <param name="xml">The xml string to load into the xml document object</param>
        public static XmlDocument CreateDoc(string xml) {
            XmlDocument doc = new XmlDocument();
            // A null resolver means no external DTDs or entities are fetched while loading.
            doc.XmlResolver = null;
            doc.LoadXml(xml);

            return doc;
        }

        public static string FormatXml(string inputXml) {
            XmlStringWriter result = XmlStringWriter.Create();
            XmlDocument xd = new XmlDocument();
            xd.XmlResolver = null;
            // Loading without PreserveWhitespace drops insignificant whitespace, so the output
            // layout comes only from the save.
            xd.LoadXml(inputXml);
            xd.Save(result);
            return result.Xml;
        }

        /// <summary>
        /// Removes the node specified in the given path
        /// </summary>
        public static XmlNode RemoveNode(XmlElement element, string xpath) {
            // The xpath is evaluated relative to element, and only the first match is removed.
            // Returns the detached node, or null if nothing matched.
            XmlNode toBeRemoved = element.SelectSingleNode(xpath);
            if (toBeRemoved != null)
                return toBeRemoved.ParentNode.RemoveChild(toBeRemoved);
            else
                return null;
        }

        /// <summary>
        /// Removes the node specified in the given path
        /// </summary>
        public static XmlNode RemoveNode(XmlDocument doc, string xpath) {
            // Relative paths start at the root element, not at the document node.
            return RemoveNode(doc.DocumentElement, xpath);
        }

        /// <summary>
        /// Removes all nodes specified in the given path
        /// </summary>
        public static void RemoveAllNodes(XmlDocument doc, string xpath) {
            // Re-runs the query after every removal and stops once it matches nothing. Removing n
            // nodes takes n+1 queries.
            while (RemoveNode(doc, xpath) != null)
                ; // .. will remove all nodes on xpath
        }

        /// <summary>
        /// Checks if the node exists in the passed xml string
        /// </summary>
        /// <param name="xml">the xml string where the node path should be checked</param>
        /// <param name="xpath">the path of the node to be check</param>
        /// <returns>returns true is the node exists otherwise false</returns>
        public static bool NodeExists(string xml, string xpath) {
            XmlDocument doc = XmlHelper.CreateDoc(xml);
            return NodeExists(doc, xpath);
        }

        /// <summary>
        /// Checks if the node exists in the given XmlDocument
        /// </summary>
        /// <param name="doc">the XmlDocument where the node path should be checked</param>
        /// <param name="xpath">the path of the node to be check</param>
        /// <returns>returns true is the node exists otherwise false</returns>
        public static bool NodeExists(XmlDocument doc, string xpath) {
            // True as soon as at least one node matches.
            return doc.SelectSingleNode(xpath) == null ? false : true;
        }
        #endregion

        #region Attribute

        /// <summary>
        /// SetAttribute replaces any existing attribute of the same name. attributeValue must be
        /// non-null.
        /// </summary>
        public static void AddAttribute(XmlElement element, string attributeName, string attributeValue) {
            element.SetAttribute(attributeName, attributeValue.ToString());
        }

        public static void AddAttribute(XmlElement element, string attributeName, string attributeValue, bool skipIfEmpty) {
            // Null and empty values are skipped only when skipIfEmpty is true. With false, the
            // value must be non-null.
            if (!skipIfEmpty || (skipIfEmpty && !string.IsNullOrEmpty(attributeValue)))
                element.SetAttribute(attributeName, attributeValue.ToString());
        }

        public static void AddAttribute(XmlElement element, string attributeName, char attributeValue) {
            element.SetAttribute(attributeName, attributeValue.ToString());
        }

        public static void AddAttribute(XmlElement element, string attributeName, DateTime attributeValue) {
            // The time of day is dropped and only the date is written.
            element.SetAttribute(attributeName, attributeValue.ToString("yyyy-MM-dd"));
        }

        public static void AddAttribute(XmlElement element, string attributeName, bool attributeValue) {
            // True is written as "1" and false as "0".
            element.SetAttribute(attributeName, Math.Abs(Convert.ToInt32(attributeValue)).ToString());
        }

        /// <summary>
        /// The short numeric overloads treat zero as absent, so no attribute is written. Pass false
        /// for treatZeroLikeNull to write "0".
        /// </summary>
        public static void AddAttribute(XmlElement element, string attributeName, decimal attributeValue) {
            AddAttribute(element, attributeName, attributeValue, true);
        }

        public static void AddAttribute(XmlElement element, string attributeName, decimal attributeValue, bool treatZeroLikeNull) {
            if (attributeValue != 0 || !treatZeroLikeNull) {
                // ToString uses the current culture, so 1.5 becomes "1,5" under a culture with a
                // decimal comma. The same holds for the double and float overloads.
                element.SetAttribute(attributeName, attributeValue.ToString());
            }
        }

        public static void AddAttribute(XmlElement element, string attributeName, double attributeValue) {
            AddAttribute(element, attributeName, attributeValue, true);
        }

        public static void AddAttribute(XmlElement element, string attributeName, double attributeValue, bool treatZeroLikeNull) {
            if (attributeValue != 0 || !treatZeroLikeNull) {
                element.SetAttribute(attributeName, attributeValue.ToString());
            }
        }

        public static void AddAttribute(XmlElement element, string attributeName, int attributeValue) {
            AddAttribute(element, attributeName, attributeValue, true);
        }

        public static void AddAttribute(XmlElement element, string attributeName, int attributeValue, bool treatZeroLikeNull) {
            if (attributeValue != 0 || !treatZeroLikeNull) {
                element.SetAttribute(attributeName, attributeValue.ToString());
            }
        }

        public static void AddAttribute(XmlElement element, string attributeName, long attributeValue) {
            AddAttribute(element, attributeName, attributeValue, true);
        }

        public static void AddAttribute(XmlElement element, string attributeName, long attributeValue, bool treatZeroLikeNull) {
            if (attributeValue != 0 || !treatZeroLikeNull) {
                element.SetAttribute(attributeName, attributeValue.ToString());
            }
        }

        public static void AddAttribute(XmlElement element, string attributeName, short attributeValue) {
            AddAttribute(element, attributeName, attributeValue, true);
        }

        public static void AddAttribute(XmlElement newElement, string attributeName, short attributeValue, bool treatZeroLikeNull) {
            if (attributeValue != 0 || !treatZeroLikeNull) {
                newElement.SetAttribute(attributeName, attributeValue.ToString());
            }
        }

        public static void AddAttribute(XmlElement element, string attributeName, float attributeValue) {
            AddAttribute(element, attributeName, attributeValue, true);
        }

        public static void AddAttribute(XmlElement element, string attributeName, float attributeValue, bool treatZeroLikeNull) {
            if (attributeValue != 0 || !treatZeroLikeNull) {
                element.SetAttribute(attributeName, attributeValue.ToString());
            }
        }

        public static void AddAttribute(XmlElement element, string attributeName, object attributeValue) {
            AddAttribute(element, attributeName, attributeValue, true);
        }

        public static void AddAttribute(XmlElement element, string attributeName, object attributeValue, bool treatZeroLikeNull) {
            // Dispatches on the runtime type name. Types not listed here write nothing at all.
            // attributeValue must be non-null.
            switch (attributeValue.GetType().Name.ToLower()) {
                case "string":
                case "char":
                    // Strings and chars ignore treatZeroLikeNull, and an empty string is written
                    // as an empty attribute.
                    AddAttribute(element, attributeName, attributeValue.ToString());
                    break;
                case "datetime":
                    // Dates and booleans also ignore treatZeroLikeNull, so false is still written
                    // as "0".
                    AddAttribute(element, attributeName, Convert.ToDateTime(attributeValue));
                    break;
                case "boolean":
                    AddAttribute(element, attributeName, Convert.ToBoolean(attributeValue));
                    break;
                case "decimal":
                    AddAttribute(element, attributeName, Convert.ToDecimal(attributeValue), treatZeroLikeNull);
                    break;
                case "double":
                    AddAttribute(element, attributeName, Convert.ToDouble(attributeValue), treatZeroLikeNull);
                    break;
                case "int32":
                    AddAttribute(element, attributeName, Convert.ToInt32(attributeValue), treatZeroLikeNull);
                    break;
                case "int64":
                    AddAttribute(element, attributeName, Convert.ToInt64(attributeValue), treatZeroLikeNull);
                    break;
                case "single":
                    AddAttribute(element, attributeName, Convert.ToSingle(attributeValue), treatZeroLikeNull);
                    break;
            }
        }

        /// <summary>
        /// Checks if attribute exists in the given xml element
        /// </summary>
        /// <param name="element">the xml element where to check for the attribute</param>
        /// <param name="attributeName">the name of the attribute to be checked</param>
        public static bool AttributeExists(XmlElement element, string attributeName) {
            try {
                // Compares the qualified name, so a prefixed attribute must be asked for with its
                // prefix. A null element throws inside the try and yields false.
                foreach (XmlAttribute attr in element.Attributes) {
                    if (attr.Name == attributeName) {
                        return true;
                    }
                }

                return false;
            } catch (Exception) {
                return false;
            }
        }

        /// <summary>
        /// Checks if attribute exists in the given xml namespace node based on the xpath specified
        /// </summary>
        /// <param name="doc">the XmlDocument where to check for the attribute</param>
        /// <param name="xpath">the xpath of the xml node to be check for attribute value</param>
        /// <param name="attributeName">the name of the attribute to be checked</param>
        public static bool AttributeExists(XmlDocument doc, string xpath, string attributeName) {
            // If xpath matches nothing, or matches a non-element such as an attribute, the cast
            // gives null and the result is false.
            return AttributeExists(doc.SelectSingleNode(xpath) as XmlElement, attributeName);
        }

        /// <summary>
        /// Checks if attribute exists in the given xml string based on the xpath
        /// </summary>
        /// <param name="xml">the xml string where to check for attribute value</param>
        /// <param name="xpath">the xpath of the xml node to be check for attribute value</param>
        /// <param name="attributeName">the name of the attribute to be checked</param>
        public static bool AttributeExists(string xml, string xpath, string attributeName) {
            XmlDocument doc = CreateDoc(xml);

            return AttributeExists(doc.SelectSingleNode(xpath) as XmlElement, attributeName);
        }

        /// <summary>
        /// Checks if attribute exists and will try to convert its value to the given type T and output the value to the out parameter
        /// </summary>
        /// <typeparam name="T">The type of the attribute's value</typeparam>
        /// <param name="element">the xml element where the attribute value will be retrieved</param>
        /// <param name="attributeName">the name of the attribute where its value will be retrieved</param>
        /// <param name="result">the value of the attribute will be set to out param</param>
        /// <returns>true if successfully parsed, otherwise false</returns>
        public static bool AttributeTryParse<T>(XmlElement element, string attributeName, out T result) {
            try {
                // GetAttribute returns an empty string for a missing attribute. For string T a
                // missing attribute therefore succeeds with "", while numeric T fails. Conversion
                // uses the current culture.
                string strVal = element.GetAttribute(attributeName);
                result = (T)Convert.ChangeType(strVal, typeof(T));
                return true;
            } catch {
                // Supress the exceptions, as we communicate failures via the result
                result = default(T);
                return false;
            }
        }

        /// <summary>
        /// Checks if attribute exists and will try to convert its value to the given type T and output the value to the out parameter
        /// </summary>
        /// <typeparam name="T">The type of the attribute's value</typeparam>
        /// <param name="doc">the XmlDocument where the attribute value will be retrieved</param>
        /// <param name="xpath">the xpath of the xml node to be check for attribute value</param>
        /// <param name="attributeName">the name of the attribute where its value will be retrieved</param>
        /// <param name="result">the value of the attribute will be set to out param</param>
        /// <returns>true if successfully parsed, otherwise false</returns>
        public static bool AttributeTryParse<T>(XmlDocument doc, string xpath, string attributeName, out T result) {
            return AttributeTryParse(doc.SelectSingleNode(xpath) as XmlElement, attributeName, out result);
        }

        /// <summary>
        /// Checks if attribute exists and will try to convert its value to the given type T and output the value to the out parameter
        /// </summary>
        /// <typeparam name="T">The type of the attribute's value</typeparam>
        /// <param name="xml">the xml string where the attribute value will be retrieved</param>
        /// <param name="xpath">the xpath of the xml node to be check for attribute value</param>
        /// <param name="attributeName">the name of the attribute where its value will be retrieved</param>
        /// <param name="result">the value of the attribute will be set to out param</param>
        /// <returns>true if successfully parsed, otherwise false</returns>
        public static bool AttributeTryParse<T>(string xml, string xpath, string attributeName, out T result) {
            XmlDocument doc = CreateDoc(xml);
            return AttributeTryParse(doc.SelectSingleNode(xpath) as XmlElement, attributeName, out result);
        }

        /// <summary>
        /// Will try to convert attribute's value to type T, if fails, returns the defaultValue instead
        /// </summary>
        /// <typeparam name="T">The type of the attribute's value</typeparam>
        /// <param name="element">the xml element where the attribute value will be retrieved</param>
        /// <param name="attributeName">the name of the attribute where its value will be retrieved</param>
        /// <param name="defaultValue">the value to be returned when failed to parse the attribute value</param>
        /// <returns>the attribute value if successfully parsed, otherwise returne the defaultValue</returns>
        public static T GetAttributeValue<T>(XmlElement element, string attributeName, T defaultValue) {
            T val;
            // For string T a missing attribute returns "" rather than defaultValue, because the
            // parse succeeds.
            if (AttributeTryParse<T>(element, attributeName, out val))
                return val;

            return defaultValue;
        }

        /// <summary>
        /// Will try to convert attribute's value to type T, if fails, returns the defaultValue instead
        /// </summary>
        /// <typeparam name="T">The type of the attribute's value</typeparam>
        /// <param name="doc">the XmlDocument where the attribute value will be retrieved</param>
        /// <param name="xpath">the xpath of the xml node to be check for attribute value</param>
        /// <param name="attributeName">the name of the attribute where its value will be retrieved</param>
        /// <param name="defaultValue">the value to be returned when failed to parse the attribute value</param>
        /// <returns>the attribute value if successfully parsed, otherwise returne the defaultValue</returns>
        public static T GetAttributeValue<T>(XmlDocument doc, string xpath, string attributeName, T defaultValue) {
            return GetAttributeValue(doc.SelectSingleNode(xpath) as XmlElement, attributeName, defaultValue);
        }

        /// <summary>
        /// Will try to convert attribute's value to type T, if fails, returns the defaultValue instead
        /// </summary>
        /// <typeparam name="T">The type of the attribute's value</typeparam>
        /// <param name="xml">the xml string where the attribute value will be retrieved</param>
        /// <param name="xpath">the xpath of the xml node to be check for attribute value</param>
        /// <param name="attributeName">the name of the attribute where its value will be retrieved</param>
        /// <param name="defaultValue">the value to be returned when failed to parse the attribute value</param>
        /// <returns>the attribute value if successfully parsed, otherwise returne the defaultValue</returns>
        public static T GetAttributeValue<T>(string xml, string xpath, string attributeName, T defaultValue) {
            return GetAttributeValue(CreateDoc(xml).SelectSingleNode(xpath) as XmlElement, attributeName, defaultValue);
        }

        /// <summary>
        /// Will try to retrive the attribute value of the node from the xml 
        /// </summary>
        /// <param name="xml">The xml</param>
        /// <param name="xpath">The xpath of the node where the attribute is to be retrieved</param>
        /// <param name="defaultValue">The default value that will be returned if the node is not found</param>
        /// <returns>Will return the value of the attribute if node is found, otherwise default value</returns>
        [Obsolete("Use GetAttributeValue()", false)]
        public static string AttributeValue(string xml, string xpath, string defaultValue) {
            // xpath must select the attribute itself, such as "//item/@id". Selecting an element
            // makes this cast throw.
            XmlAttribute attr = (XmlAttribute)CreateDoc(xml).SelectSingleNode(xpath);

            if (attr == null)
                return defaultValue;

            return attr.Value;
        }

        /// <summary>
        /// Will try to retrive the attribute value of the node
        /// </summary>
        /// <param name="node">The xml node</param>
        /// <param name="attributeName">The name of the attribute to be retrieved</param>
        /// <param name="defaultValue">The default value that will be returned if the attribute is not found</param>
        /// <returns>Will return the value of the attribute if the attribute is found, otherwise default value</returns>
        [Obsolete("Use GetAttributeValue()", false)]
        public static string AttributeValue(XmlElement node, string attributeName, string defaultValue) {
            string attributeValue = node.GetAttribute(attributeName);
            // An empty attribute is treated the same as a missing one.
            if (string.IsNullOrEmpty(attributeValue)) {
                return defaultValue;
            } else {
                return attributeValue;
            }
        }

        /// <summary>
        /// Will try to retrive the attribute value of the node
        /// </summary>
        /// <param name="node">The xml node</param>
        /// <param name="attributeName">The name of the attribute to be retrieved</param>
        /// <param name="defaultValue">The default value that will be returned if the attribute is not found</param>
        /// <returns>Will return the value of the attribute if the attribute is found, otherwise default value</returns>
        [Obsolete("Use GetAttributeValue()", false)]
        public static int AttributeValue(XmlElement node, string attributeName, int defaultValue) {
            string attributeValue = node.GetAttribute(attributeName);
            if (string.IsNullOrEmpty(attributeValue)) {
                return defaultValue;
            } else {
                // Unlike GetAttributeValue, non-numeric text throws here instead of falling back
                // to defaultValue.
                return Convert.ToInt32(attributeValue);
            }
        }

        /// <summary>
        /// Will try to retrive the attribute value of the node
        /// </summary>
        /// <param name="node">The xml node</param>
        /// <param name="attributeName">The name of the attribute to be retrieved</param>
        /// <param name="defaultValue">The default value that will be returned if the attribute is not found</param>
        /// <returns>Will return the value of the attribute if the attribute is found, otherwise default value</returns>
        [Obsolete("Use GetAttributeValue()", false)]
        public static bool AttributeValue(XmlElement node, string attributeName, bool defaultValue) {
            string attributeValue = node.GetAttribute(attributeName);
            if (string.IsNullOrEmpty(attributeValue)) {
                return defaultValue;
            } else {
                // Convert.ToBoolean accepts only "true" or "false" in any case, so "1" throws.
                return Convert.ToBoolean(attributeValue);
            }
        }

        /// <summary>
        /// Will try to retrive the attribute value of the node
        /// </summary>
        /// <param name="node">The xml node</param>
        /// <param name="attributeName">The name of the attribute to be retrieved</param>
        /// <param name="defaultValue">The default value that will be returned if the attribute is not found</param>
        /// <returns>Will return the value of the attribute if the attribute is found, otherwise default value</returns>
        [Obsolete("Use GetAttributeValue()", false)]
        public static DateTime AttributeValue(XmlElement node, string attributeName, DateTime defaultValue) {
            string attributeValue = node.GetAttribute(attributeName);
            if (string.IsNullOrEmpty(attributeValue)) {
                return defaultValue;
            } else {
                // Parsed with the current culture, so the same text can give different dates on
                // different machines.
                return Convert.ToDateTime(attributeValue);
            }
        }
        #endregion

        #region Transferring

        /// <summary>
        /// Transforms the xml based on the the xslt
        /// </summary>
        /// <param name="sourceXml">The xml to transform</param>
        /// <param name="xsl">the xsl filename path</param>
        public static string Transform(string sourceXml, string xsl) {
            XslCompiledTransform trans = new XslCompiledTransform();
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            StringWriter result = new StringWriter(CultureInfo.InvariantCulture);
            doc.LoadXml(sourceXml);
            // xsl is a file path or URI here; TransformString takes the stylesheet text instead.
            trans.Load(xsl);

            var writer = new XmlTextWriter(result);
            trans.Transform(doc.CreateNavigator(), writer);
            // The writer must be flushed before reading the StringWriter, or buffered output is
            // missing.
            writer.Flush();

            return result.ToString();
        }

        public static string TransformString(string sourceXml, string xsl) {
            XslCompiledTransform trans = new XslCompiledTransform();
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            StringWriter result = new StringWriter(CultureInfo.InvariantCulture);
            doc.LoadXml(sourceXml);
            // xsl holds the stylesheet markup itself, not a path.
            trans.Load(XmlReader.Create(new StringReader(xsl)));

            var writer = new XmlTextWriter(result);
            trans.Transform(doc.CreateNavigator(), writer);
            writer.Flush();

            return result.ToString();
        }

        #endregion

        #region Object->XML <-> XML->Object

        /// <summary>
        /// Every failure, including a null obj, is swallowed. An empty string is the only sign of
        /// an error.
        /// </summary>
        public static string SerializeObject<T>(T obj) {
            try {
                return SerializeObject(obj, false);
            } catch (Exception) {
                return string.Empty;
            }
        }

        /// <summary>
        /// obj must be non-null, because its type drives the serializer. The StringBuilder-backed
        /// writer declares encoding "utf-16" when the declaration is kept.
        /// </summary>
        public static string SerializeObject(object obj, bool omitXmlDeclaration) {
            StringBuilder sb = new StringBuilder();
            // Uses the runtime type, so a derived object serializes as itself, not as the declared
            // type.
            XmlSerializer serializer = new XmlSerializer(obj.GetType());
            XmlWriterSettings writerSettings = new XmlWriterSettings();
            writerSettings.Indent = true;
            writerSettings.OmitXmlDeclaration = omitXmlDeclaration;
            writerSettings.CloseOutput = true;
            XmlWriter writer = XmlWriter.Create(sb, writerSettings);
            serializer.Serialize(writer, obj);
            return sb.ToString();
        }

        public static T DeserializeObject<T>(string xml) {
            return (T)DeserializeObject(typeof(T), xml);
        }

        /// <summary>
        /// The root element must match what XmlSerializer expects for t, or Deserialize throws. The
        /// catch rethrows the original exception unchanged.
        /// </summary>
        public static object DeserializeObject(Type t, string xml) {
            XmlSerializer serializer = new XmlSerializer(t);

            try {
                return serializer.Deserialize(new StringReader(xml));
            } catch (Exception) {
                throw;
            }
        }
        #endregion

    }// end class
} // end namespace
