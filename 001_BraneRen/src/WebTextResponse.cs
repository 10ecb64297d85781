namespace BraneRen {
  /// <summary>
  /// This class represents a WebTextResponse.
  /// </summary>
	public class WebTextResponse {
    /// <summary>
    /// Get/Set the ResponseType.
    /// </summary>
    public WebTextResponseType ResponseType {
      get { return responseType; }
      set { responseType = value; }
    }
    /// <summary>
    /// Get/Set the ErrorMessage.
    /// </summary>
    public string ErrorMessage {
      get { return errorMessage; }
      set { errorMessage = value; }
    }
    /// <summary>
    /// Set the ErrorMessage with .NET string formatting.
    /// </summary>
    public void SetErrorMessage(string Format, params object[] Args) {
      // string.Format throws FormatException when a placeholder index exceeds the Args supplied,
      // and ArgumentNullException when Format is null; the previous message is then kept.
      ErrorMessage = string.Format(Format, Args);
    }
    /// <summary>
    /// Get/Set the WarningMessage.
    /// </summary>
    public string WarningMessage {
      get { return warningMessage; }
      set { warningMessage = value; }
    }
    /// <summary>
    /// Set the WarningMessage with .NET string formatting.
    /// </summary>
    public void SetWarningMessage(string Format, params object[] Args) {
      // Same formatting rules as SetErrorMessage; a failed format leaves WarningMessage unchanged.
      WarningMessage = string.Format(Format, Args);
    }
    /// <summary>
    /// Get/Set the OriginalRequestType.
    /// </summary>
    public WebTextRequestType OriginalRequestType {
      get { return originalRequestType; }
      set { originalRequestType = value; }
    }
    /// <summary>
    /// Get/Set the WebTextMessage.
    /// </summary>
    public WebTextMessage Message {
      get { return message; }
      set { message = value; }
    }

    /// <summary>
    /// Both enum fields default to Unknown rather than zero-valued guesswork, so an unfilled
    /// response never reads as Success.
    /// </summary>
    private WebTextRequestType originalRequestType = WebTextRequestType.Unknown;
    private WebTextMessage message;

    private string errorMessage;
    private string warningMessage;

    private WebTextResponseType responseType = WebTextResponseType.Unknown;
  }
}
