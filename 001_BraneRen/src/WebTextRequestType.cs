namespace BraneRen {
  /// <summary>
  /// This class represents a WebTextRequestType.
  /// </summary>
  public enum WebTextRequestType
  {
    /// <summary>
    /// Zero is the default for an unassigned field, so it is reserved for Unknown.
    /// </summary>
    Unknown = 0,
    SendMessage = 1,
    VoiceCall = 2
  }
}
