using System;

namespace BraneRen {
  /// <summary>
  /// This class represents a WebTextMessage.
  /// </summary>
	public class WebTextMessage {
    /// <summary>
    /// Get/Set the MessageId.
    /// </summary>
    public Guid MessageId {
      get { return messageId; }
      set { messageId = value; }
    }
    /// <summary>
    /// Get/Set the ApplicationId.
    /// </summary>
    public Guid ApplicationId {
      get { return applicationId; }
      set { applicationId = value; }
    }
    /// <summary>
    /// Get/Set the SubscriberId.
    /// </summary>
    public Guid SubscriberId {
      get { return subscriberId; }
      set { subscriberId = value; }
    }
    /// <summary>
    /// Get/Set the SourceRdfId.
    /// </summary>
    public int SourceRdfId {
      get { return sourceRdfId; }
      set { sourceRdfId = value; }
    }
    /// <summary>
    /// Get/Set the Text.
    /// </summary>
    public string Text {
      get { return text; }
      set { text = value; }
    }
    /// <summary>
    /// Get/Set the DestinationPhoneNumber.
    /// </summary>
    public string DestinationPhoneNumber {
      get { return destinationPhoneNumber; }
      set { destinationPhoneNumber = value; }
    }
    /// <summary>
    /// Get/Set the SourcePhoneNumber.
    /// </summary>
    public string SourcePhoneNumber {
      get { return sourcePhoneNumber; }
      set { sourcePhoneNumber = value; }
    }
    /// <summary>
    /// Get/Set the Outbound.
    /// </summary>
    public bool Outbound {
      // Outbound is false unless set, so a new message counts as inbound by default.
      get { return outbound; }
      set { outbound = value; }
    }
    /// <summary>
    /// Get/Set the TimeSent.
    /// </summary>
    public DateTime TimeSent {
      get { return timeSent; }
      set { timeSent = value; }
    }
    /// <summary>
    /// Get/Set the Status.
    /// </summary>
    public int Status {
      // Status is a bare int with no range check in this class; any integer is accepted.
      get { return status; }
      set { status = value; }
    }
    /// <summary>
    /// Get/Set the LastModified.
    /// </summary>
    public DateTime LastModified {
      get { return lastModified; }
      set { lastModified = value; }
    }
    /// <summary>
    /// Get/Set the VoiceStyle.
    /// </summary>
    public string VoiceStyle {
      get { return voiceStyle; }
      set { voiceStyle = value; }
    }

    /// <summary>
    /// Guid fields start as Guid.Empty, so an unset id reads as all zeros rather than null.
    /// </summary>
    private Guid messageId;
    private Guid applicationId;
    private Guid subscriberId;
    /// <summary>
    /// Value types here default to zero, false or DateTime.MinValue until assigned; a zero
    /// SourceRdfId or Status cannot be told apart from one never set.
    /// </summary>
    private int sourceRdfId;
    /// <summary>
    /// Reference fields default to null; callers must check Text and the phone numbers before use.
    /// </summary>
    private string text;
    private string destinationPhoneNumber;
    private string sourcePhoneNumber;
    private bool outbound;
    /// <summary>
    /// DateTime values are stored as given, with no conversion between local and UTC time.
    /// </summary>
    private DateTime timeSent;
    private int status;
    private DateTime lastModified;
    private string voiceStyle;
  }
}
