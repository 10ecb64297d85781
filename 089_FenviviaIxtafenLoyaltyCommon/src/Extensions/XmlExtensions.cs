using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Fenvivia.Ixtafen.Loyalty.Common.Extensions
{
    public static class XmlExtensions
    {
        /// <summary>
        /// Adds an attribute to an XmlElement.
        /// </summary>
        public static XmlElement AddAttribute(this XmlElement source, string attributeName, string attributeValue)
        {
            // A null attributeValue throws NullReferenceException on ToString.
            source.SetAttribute(attributeName, attributeValue.ToString());
            return source;
        }

        /// <summary>
        /// Select a single XmlElement from within an XmlElement.
        /// </summary>
        public static XmlElement SelectSingleElement(this XmlElement source, string xpath)
        {
            // The cast throws InvalidCastException if the XPath matches a non-element node, such
            // as an attribute. No match returns null.
            return (XmlElement)source.SelectSingleNode(xpath);
        }

        /// <summary>
        /// Select a single XmlElement from within an XmlDocument.
        /// </summary>
        public static XmlElement SelectSingleElement(this XmlDocument source, string xpath)
        {
            return (XmlElement)source.SelectSingleNode(xpath);
        }

        /// <summary>
        /// Select matching XmlElement(s) from within an XmlDocument.
        /// </summary>
        public static List<XmlElement> SelectElements(this XmlDocument source, string xpath)
        {
            List<XmlElement> elementList = new List<XmlElement>();
            // Non-element matches such as text or attribute nodes are skipped instead of failing
            // the cast.
            source.SelectNodes(xpath).xForEach<XmlNode>(node => elementList.Add((XmlElement)node), node => node.GetType() == typeof(XmlElement));
            return elementList;
        }

        /// <summary>
        /// Check to see if an XmlDocument contains at least one instance of an XmlElement matching the xpath.
        /// </summary>
        public static bool Contains(this XmlDocument source, string xpath)
        {
            // A document with no root element passes null on, and the null call is caught below,
            // giving false.
            return Contains(source.DocumentElement,xpath);
        }

        /// <summary>
        /// Check to see if an XmlElement contains at least one instance of an XmlElement matching the xpath.
        /// </summary>
        public static bool Contains(this XmlNode source, string xpath)
        {
            try{
                // Bad XPath syntax or a null source is swallowed and reported as false, so "not
                // found" and "invalid" look the same.
                return source.SelectSingleNode(xpath) == null ? false : true;
            }catch{
                return false;
            }
        }

        /// <summary>
        /// Adds a child element to an XmlElement with the specified name.
        /// </summary>
        public static XmlElement CreateChildElement(this XmlElement source, string elementName)
        {
            return CreateChildElement(source, elementName, "");
        }

        /// <summary>
        /// Adds a child element to an XmlElement with the specified name and inner text.
        /// </summary>
        public static XmlElement CreateChildElement(this XmlElement source, string elementName, string innerText)
        {
            XmlElement element = source.OwnerDocument.CreateElement(elementName);
            // An empty string leaves the element with no text rather than an empty text node, so
            // both overloads give the same result for "".
            if (innerText.IsNotNullOrEmpty())
                element.InnerText = innerText;
            source.AppendChild(element);
            return element;
        }
    }
}
