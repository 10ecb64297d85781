namespace RequestModels
{
  using CheckContexts;
  using System.Runtime.CompilerServices;
  using Approvals;

  /// <summary>
  /// Carries the check session, approval kind and label for one request.
  /// </summary>
  internal class RequestInfo
  {
    public CheckContext Session { get; set; }

    public ApprovalKind Options { get; set; }

    public string Label { get; set; }
  }
}
