/*
 * Builds the reply sent back for a callback request. The three-argument constructor copies
 * TransactionID, HostTransactionID and CardNumber from the request and adds the approval flag and
 * text. ToResponseXml then serializes the object through XmlPersist and wraps the result in a
 * Response element.
 */
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using TelteBex;

namespace RalreTia.Messages
{
    [XmlRoot("Callback")]
    [ComVisible(false)]
    public class CallbackResponseMessage : CallbackBaseMessage
    {
        #region Properties

        /// <summary>
        /// Approved Status of the callback
        /// </summary>
        public bool ApprovalStatus { get; set; }
        public string ResponseText { get; set; }
        #endregion
        #region Constructor

        public CallbackResponseMessage()
        {
        }

        public CallbackResponseMessage(CallbackRequestMessage cbRequest, bool approvalStat, string responseText)
        {
            // Copying the identifiers ties the reply to the request it answers; a null request
            // throws here.
            TransactionID = cbRequest.TransactionID;
            HostTransactionID = cbRequest.HostTransactionID;
            CardNumber = cbRequest.CardNumber;
            ApprovalStatus = approvalStat;
            ResponseText = responseText;
        }
        #endregion
        #region Class Methods
        public static string ToResponseXml(CallbackResponseMessage callbackObj)
        {
            string cbXmlOut = "<Response>" + XmlPersist.Serialize(callbackObj) + "</Response>";
            return cbXmlOut;
        }
        #endregion
    }
}
