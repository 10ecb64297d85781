namespace Aloha.Platform
{
	/// <summary>
	/// Handlers receive the logging source and the logged message details.
	/// </summary>
	public delegate void MessageLoggedEventHandler(object sender, MessageLoggedEventArgs e);
}
