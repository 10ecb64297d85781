/*
 * Carries a finalize exchange, made of a list of actions plus a business date. ToRequestXml
 * serializes an instance and wraps it in Request. FromResponseXml strips the Response wrapper and
 * deserializes the rest back into a FinalizeMessage.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using TelteBex;

namespace RalreTia.Messages
{
    [XmlRoot("Finalize")]
    [ComVisible(false)]
    public class FinalizeMessage: BaseMessage
    {
        private List<Action> actionsField;

        [XmlArray("Actions")]
        [XmlArrayItem("Action")]
        public List<Action> Actions
        {
            get
            {
                return actionsField;
            }
            set
            {
                actionsField = value;
            }
        }

        /// <summary>
        /// The business date travels as text. Reading uses the base class formatting. Writing
        /// parses with DateTime.Parse, which follows the current culture and throws on text it
        /// cannot read.
        /// </summary>
        [XmlElement(ElementName = "BusinessDate")]
        public string XmlBusinessDate
        {
            get
            {
                return GetBusinessDate();
            }
            set
            {
                BusinessDate = DateTime.Parse(value);
            }
        }

        #region Constructor
        public FinalizeMessage()
        {
            // Starts with an empty list so Actions is not null on a new instance.
            Actions = new List<Action>();
        }
        #endregion
        #region Class Methods
        public static string ToRequestXml(FinalizeMessage finalizeMsg)
        {
            // Serialized without the XML declaration, as it goes inside the Request element.
            StringBuilder sb = new StringBuilder(XmlPersist.Serialize(finalizeMsg, true));
            string reqXmlOut = "<Request>" + sb.ToString() + "</Request>";
            return reqXmlOut;
        }
        public static FinalizeMessage FromResponseXml(string xmlIn, ILogWriter debout)
        {
            // Each wrapper tag is replaced by a space rather than removed, wherever it appears in
            // the text.
            string xmlTemp = xmlIn.Replace("<Response>", " ");
            xmlTemp = xmlTemp.Replace("</Response>", " ");
            return XmlPersist.XmlDeserialize<FinalizeMessage>(xmlTemp, debout);
        }
        #endregion
    }
}
