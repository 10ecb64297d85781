using System;
using System.Text;
using System.Xml.Serialization;
using TelteBex;

namespace AlviNor.Messages
{
    [System.Runtime.InteropServices.ComVisible(false)]
    [XmlRoot("BalanceInquiry")]
    public class BalanceInquiryMessage : BaseMessage
    {
        /// <summary>
        /// True if the card number was manually entered
        /// </summary>
        public bool ManualEntry { get; set; }
        public double Balance { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public BalanceInquiryMessage()
        {
            ManualEntry = false;
            Balance = 0.0;
        }

        /// <summary>
        /// Convert the object to Xml string format
        /// </summary>
        /// <param name="balanceInquiryObj"></param>
        /// <returns></returns>
        public static string ToRequestXml(BalanceInquiryMessage balanceInquiryObj)
        {
            // This overload returns the serialized text through the out StringBuilder rather than
            // as the return value.
            StringBuilder tempOut;
            tempOut = new StringBuilder(XmlPersist.Serialize(balanceInquiryObj, true));

            // The request body is wrapped in a Request element, as the assign and finalize
            // requests are.
            string retval = "<Request>" + tempOut.ToString() + "</Request>";

            return retval;
        }

        /// <summary>
        /// Converts a Xml response string to the Response object
        /// </summary>
        /// <param name="xmlIn"></param>
        /// <returns></returns>
        public static BalanceInquiryMessage FromResponseXml(string xmlIn, TelteBex.ILogWriter debout)
        {
            // Each wrapper tag is replaced with a space rather than removed, and any other wrapper
            // name is left in place for the deserializer to reject.
            string xmlStr = xmlIn.Replace("<Response>", " ");
            xmlStr = xmlStr.Replace("</Response>", " ");

            BalanceInquiryMessage retval = XmlPersist.XmlDeserialize<BalanceInquiryMessage>(xmlStr, debout);

            return retval;
        }
    }
}
