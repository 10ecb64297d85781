/*
 * Wraps an XML request and reads or writes fields by element name with a //name XPath search, so
 * when a name repeats the first match in document order wins. Setters create a missing element as
 * the last child of the root and tag it with a DATATYPE attribute. Getters return an empty string
 * or zero when the element is missing or cannot be parsed, and write the error text to the
 * console. The handler base class keeps the message and a processor index that defaults to 1, and
 * runs asynchronous requests on the synchronous path unless a subclass overrides it.
 */
using System;
using System.Xml;

namespace PrivoZo.Core
{
    public class UpiMessage
    {
        private XmlDocument doc = null;

        public UpiMessage(string request)
        {
            doc = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities.
            doc.XmlResolver = null;
            // Malformed XML throws XmlException, which propagates out of the constructor.
            doc.LoadXml(request);
        }

        public string GetXml()
        {
            return doc.OuterXml;
        }

        public string GetMessageType()
        {
            // Needs an MSG element somewhere in the document; without one SelectSingleNode returns
            // null and this line throws NullReferenceException.
            return doc.SelectSingleNode("//" + UpiField.MessageType).InnerText;
        }

        public void SetMessageType(string type)
        {
            doc.SelectSingleNode("//" + UpiField.MessageType).InnerText = type;
        }

        public void SetErrorMessage(string message)
        {
            // The message type becomes ERROR first, then the ERR element is created or overwritten
            // with the text.
            SetMessageType(UpiMsgType.Error);
            XmlElement err = getElement(UpiField.Error);
            err.InnerText = message;
        }

        public void SetValue(string name, string val)
        {
            XmlElement element = getElement(name);
            element.InnerText = val;
            // The three-argument overload with an empty namespace adds a plain, unprefixed
            // DATATYPE attribute.
            element.SetAttribute("DATATYPE", "", "STRINGVAL");
        }

        public void SetValue(string name, int val)
        {
            XmlElement element = getElement(name);
            element.SetAttribute("DATATYPE", "", "INTVAL");
            element.InnerText = val.ToString();
        }

        public void SetValue(string name, double val, int precision)
        {
            XmlElement element = getElement(name);
            element.SetAttribute("PRECISION", "", precision.ToString());
            element.SetAttribute("DATATYPE", "", "DBLVAL");
            // The text comes from val.ToString() in the current culture and is not rounded: 12.5
            // with precision 2 writes "12.5". PRECISION only records the digit count.
            element.InnerText = val.ToString();
        }

        public void SetValue(string name, double val)
        {
            // Precision defaults to 2 digits.
            SetValue(name, val, 2);
        }

        /// <summary>
        /// This function evaluates based on Xml Elements that exist with a valid value
        /// </summary>
        /// <param name="Name">xml element name</param>
        /// <returns>true is element is there and ahs a value, false if not</returns>
        public bool NodeExist(string Name)
        {
            try
            {
                // The name goes straight into the XPath, so a name that is not a valid step
                // throws, and the catch turns that into false.
                XmlNode node = doc.SelectSingleNode("//" + Name);
                if (node == null)
                    return false;

                // An element that is present but empty reports false. Whitespace-only text counts
                // as a value.
                return !string.IsNullOrEmpty(node.InnerText);
            }
            catch (Exception)
            {
                return false;
            }
        }

        public string GetNodeString(string name)
        {
            try
            {
                XmlNode node = doc.SelectSingleNode("//" + name);
                if (node == null)
                    return "";
                // InnerText joins the text of all descendants.
                return node.InnerText;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return "";
            }
        }

        public int GetInt(string name)
        {
            try
            {
                XmlNode node = doc.SelectSingleNode("//" + name);
                if (node == null)
                    return 0;
                // A missing element gives 0, and so does text like "12.5", because int.Parse
                // throws on it and the catch returns 0; a real zero looks the same.
                return int.Parse(node.InnerText);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return 0;
            }
        }

        public double GetDouble(string name)
        {
            try
            {
                XmlNode node = doc.SelectSingleNode("//" + name);
                if (node == null)
                    return 0;
                // Parses in the current culture, so under en-US "1,234.5" gives 1234.5; a missing
                // element or bad text gives 0.
                return Double.Parse(node.InnerText);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return 0;
            }
        }

        public decimal GetDecimal(string name)
        {
            try
            {
                XmlNode node = doc.SelectSingleNode("//" + name);
                if (node == null)
                    return 0.0M;
                // decimal.Parse keeps the scale, so "12.50" gives 12.50M.
                return decimal.Parse(node.InnerText);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return 0.0M;
            }
        }

        public int DataFieldCount
        {
            get
            {
                // Counts every child node of the root, including text and comment nodes, not just
                // elements.
                return doc.DocumentElement.ChildNodes.Count;
            }
        }

        private XmlElement getElement(string name)
        {
            XmlElement ret = (XmlElement)doc.SelectSingleNode("//" + name);
            if (ret == null)
            {
                // Appending to the root lets the next //name lookup find this element, so repeated
                // sets update one element instead of adding copies.
                ret = doc.CreateElement(name);
                doc.DocumentElement.AppendChild(ret);
            }
            return ret;
        }
    }



    public abstract class AbstractUpiMessageHandler : IUPIMessageHandler
    {
        private UpiMessage upiMsg;

        public UpiMessage UpiMsg
        {
            get { return upiMsg; }
            set { upiMsg = value; }
        }

        /// <summary>
        /// Overwritten in the constructor; 1 is also the lower bound there.
        /// </summary>
        protected int processorIndex = 1;

        protected AbstractUpiMessageHandler(UpiMessage msg)
        {
            upiMsg = msg;
            // GetInt returns 0 when IDX is missing or not an integer. That value and any negative
            // become 1, while "3" stays 3.
            int idx = msg.GetInt(UpiField.ProcIndex);
            if (idx < 1)
            {
                idx = 1;
            }
            processorIndex = idx;
        }

        public abstract UpiMessage ProcessRequestSync();

        /// <summary>
        /// By default the asynchronous path runs the synchronous one on the caller's thread and
        /// returns its result.
        /// </summary>
        public virtual UpiMessage ProcessRequestAsync()
        {
            return ProcessRequestSync();
        }

    }
}
