namespace RequestModels
{
  using CheckContexts;
  using System.Runtime.CompilerServices;
  using M6sB0cGMatXFgQRi4tl;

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
