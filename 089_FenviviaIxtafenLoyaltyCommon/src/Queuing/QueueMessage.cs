using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
namespace Fenvivia.Ixtafen.Loyalty.Common.Queuing
{
    /// <summary>
    /// Represents a message retrieved from a queue system.
    /// When exposed to a payload publisher, the message can be updated with additional static properties.
    /// When processed within an InterfaceAdapter, these static properties can affect message routing.
    /// </summary>
    public class QueueMessage
    {
        private const string _xmlTemplate = "<queueMessage>\r\n" +
            "    <receivedTimestamp>@receivedTimestamp</receivedTimestamp>\r\n" +
            "    <sourceHost>@sourceHost</sourceHost>\r\n" +
            "    <sourceType>@sourceType</sourceType>\r\n" +
            "    <sourceQueue>@sourceQueue</sourceQueue>\r\n" +
            "    <queueMessageId>@queueMessageId</queueMessageId>\r\n" +
            "    <payload>@payload</payload>\r\n" +
            "    <properties>\r\n" +
            "        @properties\r\n" +
            "    </properties>\r\n" +
            "</queueMessage>";

        /// <summary>
        /// The time at which the message was passed along to the app server (i.e. the time at which it was read from a queue.)
        /// </summary>

        public DateTime ReceivedTimeStamp { get; set; }

        /// <summary>
        /// The payload of the message.
        /// </summary>
        
        public string Payload { get; set; }

        /// <summary>
        /// The host of the queue system from which the message was retrieved.
        /// </summary>
        
        public string SourceHost { get; set; }

        /// <summary>
        /// The type of the queue system from which the message was retrieved (e.g. MSMQ)
        /// </summary>
        
        public string SourceType { get; set; }

        /// <summary>
        /// The queue name from which the message was retrieved.
        /// </summary>
        
        public string SourceQueue { get; set; }

        /// <summary>
        /// The queuing system's ID for this message.
        /// </summary>
        public string MessageId { get; set; }

        /// <summary>
        /// The name-value pairs to the message
        /// </summary>
        public Dictionary<string, string> Properties { get; private set; }

        /// <summary>
        /// Creates a QueueMessage with no Payload or additional properties.
        /// </summary>
        ///
        public QueueMessage()
        {
            Properties = new Dictionary<string, string>();
        }

        /// <summary>
        /// Creates a QueueMessage from XML
        /// </summary>
        ///
        public static QueueMessage Create(string message)
        {
            return CreateQueuedMessage(message);
        }
        
        /// <summary>
        /// Serializes the QueueMessage into an XML string simmilar to the follwing:
        /// 
        /// &lt;queueMessage&gt;
        ///     &lt;receivedTimestamp&gt;@receivedTimestamp&lt;/receivedTimestamp&gt;
        ///     &lt;sourceHost&gt;@sourceHost&lt;/sourceHost&gt;
        ///     &lt;sourceType&gt;@sourceType&lt;/sourceType&gt;
        ///     &lt;sourceQueue&gt;@sourceQueue&lt;/sourceQueue&gt;
        ///     &lt;queueMessageId&gt;@queueMessageId&lt;/queueMessageId&gt;
        ///     &lt;payload&gt;@payload&lt;/payload&gt;
        ///     &lt;properties&gt;
        ///         @properties
        ///     &lt;/properties&gt;
        /// &lt;/queueMessage&gt;
        /// 
        /// </summary>
        public string ToXml()
        {
            StringBuilder sb = new StringBuilder(_xmlTemplate);

            // An unset timestamp is stamped with the current local time at serialization, so two
            // calls can give different values. "O" is the round-trip format.
            sb.Replace("@receivedTimestamp", ReceivedTimeStamp != default(DateTime) ? ReceivedTimeStamp.ToString("O") : DateTime.Now.ToString("O"));
            // These text values go into the XML unescaped; only the payload is Base64-encoded and
            // properties are escaped.
            sb.Replace("@sourceHost", SourceHost == null ? "" : SourceHost);
            sb.Replace("@sourceType", SourceType == null ? "" : SourceType);
            sb.Replace("@sourceQueue", SourceQueue == null ? "" : SourceQueue);
            sb.Replace("@queueMessageId", MessageId == null ? "" : MessageId);
            // Payload is UTF-8 then Base64 so any text survives inside the element. A null payload
            // writes an empty element, which reads back as "".
            sb.Replace("@payload", Payload == null ? "" : TextToBase64(Payload));
            sb.Replace("@properties", CreatePropertyList());

            return sb.ToString();
        }

        private static QueueMessage CreateQueuedMessage(string message)
        {
            QueueMessage m = new QueueMessage();
            XmlDocument doc = new XmlDocument();
            // A null resolver stops LoadXml from fetching external DTDs or entities.
            doc.XmlResolver = null;
            doc.LoadXml(message);

            // A missing element yields "", which Convert.ToDateTime rejects with a
            // FormatException.
            m.ReceivedTimeStamp = System.Convert.ToDateTime(ElementValue(doc, "/queueMessage/receivedTimestamp"));
            m.SourceHost = ElementValue(doc, "/queueMessage/sourceHost");
            m.SourceType = ElementValue(doc, "/queueMessage/sourceType");
            m.SourceQueue = ElementValue(doc, "/queueMessage/sourceQueue");
            m.MessageId = ElementValue(doc, "/queueMessage/queueMessageId");
            // An empty payload decodes to zero bytes, so it round-trips as "" rather than null.
            m.Payload = Base64ToText(ElementValue(doc, "/queueMessage/payload"));

            GetProperties(m, doc);
            
            return m;
        }

        private static void GetProperties(QueueMessage msg, XmlDocument doc)
        {
            XmlNodeList propList = doc.SelectNodes("/queueMessage/properties/property");

            // This early return has no effect, since the loop below would not run on an empty
            // list.
            if (propList.Count == 0) return;

            foreach (XmlElement prop in propList)
            {
                // A property without a name or value attribute throws NullReferenceException, and
                // a repeated name throws from Dictionary.Add.
                msg.Properties.Add(prop.Attributes["name"].Value, prop.Attributes["value"].Value);
            }
        }


        private static string ElementValue(XmlDocument doc, string xPath)
        {
            XmlElement elem = doc.SelectSingleNode(xPath) as XmlElement;

            if (elem == null)
            {
                return "";
            }
            else
            {
                return elem.InnerText;
            }
        }

        private string CreatePropertyList()
        {
            string propString = "";
            foreach (KeyValuePair<string, string> pair in Properties)
            {
                // SecurityElement.Escape handles quotes and angle brackets so values stay inside
                // the attribute. A null value escapes to null and is written as an empty
                // attribute.
                propString += string.Format("<property name=\"{0}\" value=\"{1}\"/>", System.Security.SecurityElement.Escape(pair.Key), System.Security.SecurityElement.Escape(pair.Value));
            }
            return propString;
        }

        private static string TextToBase64(string input)
        {
            System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
            byte[] bytes = encoding.GetBytes(input);

            return System.Convert.ToBase64String(bytes, 0, bytes.Length);
        }

        private static string Base64ToText(string input)
        {
            byte[] bytes = System.Convert.FromBase64String(input);
            System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
            return encoding.GetString(bytes, 0, bytes.Length);
        }
    }
}
