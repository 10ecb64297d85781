/*
 * Describes the cancel message as seven settable properties tagged PropertyIndex 0 to 6, with no
 * gaps. The class attribute ties it to RequestType.Cancel, and ComVisible(false) hides it from COM
 * callers.
 */
using Zallenix.Loyalty.Givex.Messaging.Serialization;

namespace Zallenix.Loyalty.Givex.Messaging
{
    [RequestOrResponse(RequestType.Cancel)]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CancelRequest
    {

        [PropertyIndex(0)]
        public string LanguagCode { get; set; }

        [PropertyIndex(1)]
        public ulong CheckNumber { get; set; }

        [PropertyIndex(2)]
        public string UserID { get; set; }

        [PropertyIndex(3)]
        public string Password { get; set; }

        [PropertyIndex(4)]
        public string GivexNumber { get; set; }

        [PropertyIndex(5)]
        public decimal Amount { get; set; }

        [PropertyIndex(6)]
        public string GivexAuthCode { get; set; }
    }
}
