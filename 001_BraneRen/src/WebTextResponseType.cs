namespace BraneRen {
  /// <summary>
  /// This class represents a WebTextResponseType.
  /// </summary>
  public enum WebTextResponseType
  {
    /// <summary>
    /// Zero is the default, so a response never explicitly marked reads as Unknown.
    /// </summary>
    Unknown = 0,
    Success = 1,
    Fail = 2
  }
}
