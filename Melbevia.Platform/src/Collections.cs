using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Xml;

namespace Melbevia.Platform.Collections
{
    /// <summary>
    /// Named parameters in the order they were added. In configuration XML they are the child
    /// elements of a Parameters element: the element name is the key, its text the value.
    /// </summary>
    public class ParameterList : OrderedDictionary
    {
        /// <summary>Adds the parameters of xml (a Parameters element, or an element holding one); returns how many the list then holds.</summary>
        public static int ParseXml(string xml, ParameterList parameters)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            return ParseXml(doc.DocumentElement, parameters);
        }

        public static int ParseXml(XmlNode node, ParameterList parameters)
        {
            XmlNode list = node.Name == "Parameters" ? node : node.SelectSingleNode("Parameters");
            if (list != null)
            {
                foreach (XmlElement parameter in list.ChildNodes.OfType<XmlElement>())
                {
                    parameters[parameter.Name] = parameter.InnerText;
                }
            }
            return parameters.Count;
        }
    }

    /// <summary>A list of strings (feature ids and the like).</summary>
    public class ArrayListString : List<string>
    {
    }
}
