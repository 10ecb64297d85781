/*
 * Request type codes for messaging; Unknown is zero and the others are fixed numeric codes.
 */
using System.Runtime.InteropServices;

namespace Zallenix.Loyalty.Givex.Messaging.Serialization
{
    [ComVisible(false)]
    public enum RequestType
    {
        Unknown = 0,
        Null = 900,
        Redemption = 901,
        Activate = 906,
        Cancel = 907,
        CouponValidate = 961,
    }
}
