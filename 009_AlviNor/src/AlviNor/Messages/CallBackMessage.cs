/*
 * Defines the XML messages for the callback exchange and the Finalize request. A callback request
 * arrives wrapped in a Request element and is unwrapped and deserialized. A
 * CallbackResponseMessage is then built from that request, copying its identifiers and adding the
 * approval result, and is serialized inside a Response element. FinalizeMessage follows the same
 * Request/Response wrapping, carries a list of Action items, and sends BusinessDate as a yyyyMMdd
 * string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using TelteBex;
using RalreTia.Messages;

namespace AlviNor.Messages
{
    public class CallbackBaseMessage
    {
        public string TransactionID { get; set; }
        public string HostTransactionID { get; set; }          
        public string CardNumber { get; set; }
    }
    /// <summary>
    /// Class implementing the callback request message
    /// </summary>    
    [XmlRoot("Callback")]
    public class CallbackRequestMessage : CallbackBaseMessage
    {
        public string CallbackType { get; set; }
        public string TerminalID { get; set; }
        public string POSStationID { get; set; }
        public string POSTransactionID { get; set; }
        
        [XmlElement("Header")]
        public string HeaderText { get; set; }

        [XmlElement("Body")]
        public string BodyText { get; set; }
        public int ResponseMaxLength { get; set; }
        public int ResponseMinLength { get; set; }

        public static CallbackRequestMessage FromRequestXml(string xmlIn, TelteBex.ILogWriter debout)
        {
            // The wrapper tags are replaced with spaces so that Callback becomes the root element
            // for deserialization. Input without the tags passes through unchanged.
            string xmlStr = xmlIn.Replace("<Request>", " ");
            xmlStr = xmlStr.Replace("</Request>", " ");

            CallbackRequestMessage retval = XmlPersist.XmlDeserialize<CallbackRequestMessage>(xmlStr, debout);

            return retval;
        }
    }
    /// <summary>
    /// Class implementing the callback response message
    /// </summary>
    [XmlRoot("Callback")]
    public class CallbackResponseMessage : CallbackBaseMessage
    {

        public CallbackResponseMessage()
        {
        }
        /// <summary>
        /// Echoes TransactionID, HostTransactionID and CardNumber from the request, so the response
        /// carries the same identifiers as the request it answers.
        /// </summary>
        public CallbackResponseMessage(CallbackRequestMessage cbRequest, Boolean approvalStat, string responseText)
        {
            TransactionID = cbRequest.TransactionID;
            HostTransactionID = cbRequest.HostTransactionID;
            CardNumber = cbRequest.CardNumber;
            ApprovalStatus = approvalStat;
            ResponseText = responseText;
        }
        public bool ApprovalStatus { get; set; }
        public string ResponseText { get; set; }

        /// <summary>
        /// Convert the object to Xml string format
        /// </summary>
        /// <param name="callbackObj"></param>
        /// <returns></returns>
        public static string ToResponseXml(CallbackResponseMessage callbackObj)
        {
            // The serialized Callback element is wrapped in Response, the mirror of the Request
            // wrapper stripped in FromRequestXml.
            string retval = "<Response>" + XmlPersist.Serialize(callbackObj, true) + "</Response>";

            return retval;
        }
    }

    [XmlRoot("Finalize")]
    public class FinalizeMessage : BaseMessage
    {
        /// <summary>
        /// List of Action objects that represents items returned
        /// </summary>
        [XmlArray("Actions")]
        [XmlArrayItem("Action")]
        public List<Action> Actions { get; set; }

        /// <summary>
        /// BaseMessage marks BusinessDate as XmlIgnore, so this string property is what carries the
        /// date in the XML, as eight digits of year, month and day.
        /// </summary>
        [XmlElement(ElementName = "BusinessDate")]
        public string XmlBusinessDate
        {
            get { return GetBusinessDate(); }
            set
            {
                DateTime parsed;
                // The exact yyyyMMdd form is tried first with the invariant culture. Any other
                // text falls back to DateTime.Parse, which uses the current culture and throws
                // FormatException on unreadable input.
                if (DateTime.TryParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed))
                    BusinessDate = parsed;
                else
                    BusinessDate = DateTime.Parse(value);
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public FinalizeMessage()
        {
            // Starting with an empty list lets callers add actions without a null check.
            Actions = new List<Action>();
        }

        /// <summary>
        /// Convert the object to Xml string format
        /// </summary>
        /// <param name="finalizeMsg"></param>
        /// <returns></returns>
        public static string ToRequestXml(FinalizeMessage finalizeMsg)
        {
            StringBuilder tempOut;
            tempOut = new StringBuilder(XmlPersist.Serialize(finalizeMsg, true));

            // Wrapped in Request, like the assign and balance inquiry requests.
            string retval = "<Request>" + tempOut.ToString() + "</Request>";

            return retval;
        }

        /// <summary>
        /// Converts a Xml response string to the Response object
        /// </summary>
        /// <param name="xmlIn"></param>
        /// <returns></returns>
        public static FinalizeMessage FromResponseXml(string xmlIn, TelteBex.ILogWriter debout)
        {
            // The Response tags are replaced with spaces so that Finalize becomes the root element
            // passed to XmlDeserialize.
            string xmlStr = xmlIn.Replace("<Response>", " ");
            xmlStr = xmlStr.Replace("</Response>", " ");

            FinalizeMessage retval = XmlPersist.XmlDeserialize<FinalizeMessage>(xmlStr, debout);

            return retval;
        }
    }
}
