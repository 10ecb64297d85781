namespace Melbevia.Platform.WpfShell
{
	/// <summary>
	/// Summary description for InactivityTimeoutEvent.
	/// </summary>
	public class InactivityTimeoutEvent : AppEvent
	{
		/// <summary>
		/// Carries no data of its own; the type alone tells handlers that the inactivity timeout
		/// fired.
		/// </summary>
		public InactivityTimeoutEvent()
		{
		}
	}
}
