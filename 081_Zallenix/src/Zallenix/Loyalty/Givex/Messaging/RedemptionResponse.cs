/*
 * Adds two string fields to its base response type at PropertyIndex 5 and 9, leaving 6 to 8
 * undeclared; tagged RequestType.Redemption.
 */
using Zallenix.Loyalty.Givex.Messaging.Serialization;

namespace Zallenix.Loyalty.Givex.Messaging
{
    [RequestOrResponse(RequestType.Redemption)]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class RedemptionResponse : GivexResponse
    {

        [PropertyIndex(5)]
        public string ReceiptMessage { get; set; }


        [PropertyIndex(9)]
        public string IsoSerial { get; set; }
    }
}
