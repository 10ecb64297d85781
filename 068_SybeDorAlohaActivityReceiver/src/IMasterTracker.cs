namespace SybeDorAlohaActivityReceiver
{
	/// <summary>
	/// Tracks the current master term and file server
	/// </summary>
	public interface IMasterTracker
	{
		/// <summary>
		/// The identifier of the master terminal as this tracker currently knows it.
		/// </summary>
		int MasterTermId { get; }
		/// <summary>
		/// The name of the file server as this tracker currently knows it.
		/// </summary>
		string FileServer { get; }
	}
}
