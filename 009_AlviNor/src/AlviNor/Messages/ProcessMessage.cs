/*
 * Process message serialized under the root element "Process". It carries lists of items and
 * actions plus a total, with dates exposed as strings through the base class helpers. The
 * constructor creates empty lists so that the Add and Remove helpers work on a fresh object.
 * ToRequestXml wraps the serialized object in <Request>, and FromResponseXml strips <Response>
 * tags before deserializing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;

namespace AlviNor.Messages
{
    [System.Xml.Serialization.XmlRoot("Process")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ProcessMessage : MiscDetailMessage
    {
        /// <summary>
        /// Serialized as &lt;Items&gt;&lt;Item&gt;…&lt;/Item&gt;&lt;/Items&gt; by XmlSerializer
        /// from Item's public properties, not by Item.ToXml. So CatergoryName is written here and
        /// no DateTime element is.
        /// </summary>
        [System.Xml.Serialization.XmlArray("Items")]
        [System.Xml.Serialization.XmlArrayItem("Item")]
        public List<Item> Items { get; set; }

        
        [System.Xml.Serialization.XmlArray("Actions")]
        [System.Xml.Serialization.XmlArrayItem("Action")]
        public List<Action> Actions { get; set; } 

        public double Total { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "BusinessDate")]
        public string XmlBusinessDate
        {
            get { return GetBusinessDate(); }
            set { BusinessDate = ParseWireDate(value, "yyyyMMdd"); }
        }

        [System.Xml.Serialization.XmlElement(ElementName = "TransactionDateTime")]
        public string XmlTransactionDateTime
        {
            get { return GetTansactionDateTime(); }
            set { TransactionDateTime = ParseWireDate(value, "yyyyMMddHHmmss"); }
        }

        public void AddItem(Item itemToAdd)
        {
            Items.Add(itemToAdd);
        }

        public void AddItems(List<Item> itemList)
        {
            Items.AddRange(itemList);
        }

        /// <summary>
        /// Item does not override Equals, so this removes only the same instance and returns false
        /// for an equal-looking copy.
        /// </summary>
        public bool RemoveItem(Item itemToRemove)
        {
            return Items.Remove(itemToRemove);
        }

        public void AddAction(Action actionToAdd) 
        { 
            Actions.Add(actionToAdd); 
        }

        public bool RemoveAction(Action actionToRemove) 
        { 
            return Actions.Remove(actionToRemove); 
        }

        public ProcessMessage()
        {
            Total = 0;
            Items = new List<Item>();
            Actions = new List<Action>();
        }

        public static string ToRequestXml(ProcessMessage processMsgObj)
        {
            StringBuilder requestXmlBuilder;
            // The StringBuilder only holds the serialized text before it is wrapped in <Request>.
            requestXmlBuilder = new StringBuilder(TelteBex.XmlPersist.Serialize(processMsgObj, true));
            string xml = "<Request>"
                + requestXmlBuilder.ToString()
                + "</Request>";
            return xml;
        }

        public static ProcessMessage FromResponseXml(string xmlIn, TelteBex.ILogWriter debout)
        {
            // Replacing the wrapper tags with spaces leaves <Process> as the root, matching the
            // XmlRoot attribute.
            string xml = xmlIn.Replace("<Response>", " ");
            xml = xml.Replace("</Response>", " ");

            return TelteBex.XmlPersist.XmlDeserialize<ProcessMessage>(xml, debout);
        }
    }
}
