namespace BraneRen {
  /// <summary>
  /// This class represents a WebTextRequest.
  /// </summary>
	public class WebTextRequest {
    /// <summary>
    /// Get/Set the RequestType.
    /// </summary>
    public WebTextRequestType RequestType {
      get { return requestType; }
      set { requestType = value; }
    }
    /// <summary>
    /// Get/Set the WebTextMessage.
    /// </summary>
    public WebTextMessage Message {
      get { return message; }
      set { message = value; }
    }

    /// <summary>
    /// Defaults to Unknown, so a request whose type was never set is distinguishable from a send or
    /// call.
    /// </summary>
    private WebTextRequestType requestType = WebTextRequestType.Unknown;
    /// <summary>
    /// Null until assigned.
    /// </summary>
    private WebTextMessage message;
  }
}
