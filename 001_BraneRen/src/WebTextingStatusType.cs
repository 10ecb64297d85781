namespace BraneRen {
  /// <summary>
  /// The status codes a WebTextMessage carries in its int Status. Zero, the value of a status
  /// never set, is the unknown error, as Unknown is zero in the request and response types.
  /// </summary>
  public static class WebTextingStatusType
  {
    public const int UnknownError = 0;
  }
}
