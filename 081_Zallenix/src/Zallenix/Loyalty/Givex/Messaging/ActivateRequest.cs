/*
 * Defines the activate request and its response. Both classes are tagged with
 * RequestType.Activate, so RequestOrResponseAttribute.GetRequestType maps either one to that type.
 * Each PropertyIndex gives a property's position offset in the message.
 */
using System.Runtime.InteropServices;
using Zallenix.Loyalty.Givex.Messaging.Serialization;

namespace Zallenix.Loyalty.Givex.Messaging
{
  [ComVisible(false)]
  [RequestOrResponse(RequestType.Activate)]
  public class ActivateRequest
  {
    [PropertyIndex(0)]
    public string LanguageCode { get; set; }

    [PropertyIndex(1)]
    public ulong CheckNumber { get; set; }

    [PropertyIndex(2)]
    public string UserId { get; set; }

    [PropertyIndex(3)]
    public string Password { get; set; }

    [PropertyIndex(4)]
    public string GivexNumber { get; set; }

    [PropertyIndex(5)]
    public string Amount { get; set; }

    [PropertyIndex(6)]
    public decimal? TotalCheckAmount { get; set; }

    [PropertyIndex(7)]
    public string GovernmentId { get; set; }
  }

  [ComVisible(false)]
  [RequestOrResponse(RequestType.Activate)]
  public class ActivateResponse : GivexResponse
  {
    /// <summary>
    /// The offsets start at 3 because GivexResponse already uses positions 0 through 2.
    /// </summary>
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
