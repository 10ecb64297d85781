/*
 * Base class for the reply types. GivexCouponClient treats a Result of 0 as success and throws for
 * any other value, including null.
 */
using System.Runtime.InteropServices;
using Zallenix.Loyalty.Givex.Messaging.Serialization;

namespace Zallenix.Loyalty.Givex.Messaging
{
  [ComVisible(false)]
  public class GivexResponse
  {
    [PropertyIndex(0)]
    public string TransactionCode { get; set; }

    [PropertyIndex(1)]
    public int? Result { get; set; }

    [PropertyIndex(2)]
    public string TransactionReference { get; set; }

    [PropertyIndex(2)]
    public string ErrorMessage { get; set; }
  }
}
