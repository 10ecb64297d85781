using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Text;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

 
 
 
 



using TelteBex;


namespace RalreTia.Messages
{
    /// <summary>
    /// Root object for the Process message sent to the loyalty server.
    /// </summary>
    [XmlRoot("Process")]
    [ComVisible(false)]
    public class ProcessMessage : MiscDetailMessage
    {
        private List<LoyaltyItem> items;
        private List<Action> actions;
        private double m_total;

        /// <summary>
        /// Property for the list of items in the transaction.
        /// </summary>
        [XmlArray("Items")]
        [XmlArrayItem("Item")]
        public List<LoyaltyItem> Items
        {
            get
            {
                return items;
            }
            set
            {
                items = value;
            }
        }

        /// <summary>
        /// Property for the list of actions to apply to the items.
        /// </summary>
        [XmlArray("Actions")]
        [XmlArrayItem("Action")]
        public List<Action> Actions
        {
            get
            {
                return actions;
            }
            set
            {
                actions = value;
            }
        }

        /// <summary>
        /// Property for the total amount.
        /// </summary>
        public double Total
        {
            get
            {
                return m_total;
            }
            set
            {
                m_total = value;
            }
        }

        /// <summary>
        /// For serializing
        /// </summary>
        [XmlElement(ElementName = "BusinessDate")]
        public string XmlBusinessDate
        {
            // Both date properties are serialized as strings through these wrappers, so the
            // element text comes from the base class formatters on write and from DateTime.Parse
            // on read.
            get { return this.GetBusinessDate(); }
            // DateTime.Parse follows the current thread culture and throws FormatException on
            // unparsable text or ArgumentNullException on null.
            set { this.BusinessDate = DateTime.Parse(value); }
        }
        [XmlElement(ElementName = "TransactionDateTime")]
        public string XmlTransactionDateTime
        {
            get { return this.GetTansactionDateTime(); }
            set { this.TransactionDateTime = DateTime.Parse(value); }
        }

        /// <summary>
        /// Adds an item to the request.
        /// </summary>
        /// <param name="itemToAdd"> The item to add.</param>
        public void AddItem(LoyaltyItem itemToAdd)
        {
            // Duplicates are allowed. This throws NullReferenceException if Items was set to null
            // through its public setter.
            Items.Add(itemToAdd);
        }

        /// <summary>
        /// Appends a list of items to the request.
        /// </summary>
        /// <param name="itemList">The items to add.</param>
        public void AddItems(List<LoyaltyItem> itemList)
        {
            // Appends in list order. A null list makes AddRange throw ArgumentNullException.
            Items.AddRange(itemList);
        }

        /// <summary>
        /// Removes an item from the request.
        /// </summary>
        /// <param name="itemToRemove">The item to remove.</param>
        /// <returns>True if found and removed.</returns>
        public bool RemoveItem(LoyaltyItem itemToRemove)
        {
            // List.Remove uses the element's Equals and removes only the first match, so one
            // duplicate stays.
            return Items.Remove(itemToRemove);
        }

        /// <summary>
        /// Adds an action to the request.
        /// </summary>
        /// <param name="actionToAdd">The action to add.</param>
        public void AddAction(Action actionToAdd)
        {
            Actions.Add(actionToAdd);
        }

        /// <summary>
        /// Removes an action from the request.
        /// </summary>
        /// <param name="actionToRemove">The action to remove.</param>
        /// <returns>True if found and removed.</returns>
        public bool RemoveAction(Action actionToRemove)
        {
            // Only the first matching action is removed, and false is returned when none matches.
            return Actions.Remove(actionToRemove);
        }

        /// <summary>
        /// Constructor. Initializes the items and actions list
        /// </summary>
        public ProcessMessage()
        {
            // The lists are created here so the Add and Remove methods work on a fresh message and
            // an empty check serializes as empty Items and Actions elements.
            Total = 0.0;
            Items = new List<LoyaltyItem>();
            Actions = new List<Action>();
        }

        /// <summary>
        /// Creates the XML for an Process request.
        /// </summary>
        /// <param name="processMsgObj">The object to convert.</param>
        /// <returns>String representing the request.</returns>
        public static string ToRequestXml(ProcessMessage processMsgObj)
        {
            // Serialized without the XML declaration, as it goes inside the Request element.
            StringBuilder requestBuilder = new StringBuilder(XmlPersist.Serialize(processMsgObj, true));

            // The serialized Process element is wrapped in a Request element, giving
            // "<Request><Process>...</Process></Request>".
            string fullRequest = "<Request>" + requestBuilder.ToString() + "</Request>";

            return fullRequest;
        }

        /// <summary>
        /// Converts the response SOAP message to the response.
        /// </summary>
        /// <param name="xmlIn">The SOAP response.</param>
        /// <param name="debout">Debug log.</param>
        /// <returns>The response object.</returns>
        public static ProcessMessage FromResponseXml(string xmlIn, ILogWriter debout)
        {
            // The Response wrapper tags are replaced so that Process becomes the root the
            // deserializer expects. A null xmlIn throws NullReferenceException here.
            string strRespMessage = xmlIn.Replace("<Response>", " ");
            strRespMessage = strRespMessage.Replace("</Response>", " ");

            // XmlRoot("Process") on this class means only a Process root element maps to this
            // type.
            return (TelteBex.XmlPersist.XmlDeserialize<ProcessMessage>(strRespMessage, debout));
        }
    }
}
