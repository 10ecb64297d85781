namespace RequestModels
{
  using CheckContexts;
  using System.Runtime.CompilerServices;
  using Approvals;

  /// <summary>
  /// Carries the check context, approval kind and coupon code for one request.
  /// </summary>
  internal class RequestInfo
  {
    public CheckContext Context { get; set; }

    public ApprovalKind Kind { get; set; }

    public string CouponCode { get; set; }
  }
}
