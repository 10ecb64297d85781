/*
 * Adds four string fields, PropertyIndex 3 to 6, to its base response type; positions below 3 are
 * not declared here. It is tagged RequestType.Cancel, like CancelRequest.
 */
using Zallenix.Loyalty.Givex.Messaging.Serialization;

namespace Zallenix.Loyalty.Givex.Messaging
{
    [RequestOrResponse(RequestType.Cancel)]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CancelResponse : GivexResponse
    {

        [PropertyIndex(3)]
        public string CertificateBalance { get; set; }


        [PropertyIndex(4)]
        public string CertificateExpirationDate { get; set; }


        [PropertyIndex(5)]
        public string ReceiptMessage { get; set; }


        [PropertyIndex(6)]
        public string IsoSerial { get; set; }
    }
}
