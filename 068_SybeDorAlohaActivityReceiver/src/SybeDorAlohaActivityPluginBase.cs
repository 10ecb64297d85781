namespace SybeDorAlohaActivityReceiver
{
	/// <summary>
	/// Defines the base service for the activity plugins, which initializes and terminates the activity.
	/// </summary>
	public interface SybeDorAlohaActivityPluginBase
	{
		/// <summary>
		/// The host passed here is also handed back to Shutdown, so a plugin can unsubscribe from
		/// the same host it subscribed to.
		/// </summary>
		void Initialize(SybeDorAlohaActivityPluginHost activity);
		/// <summary>
		/// Startup receives the window handle as an int, not an IntPtr.
		/// </summary>
		void Startup(int sourceTermId, int mainWindowHandle);
		void Shutdown(SybeDorAlohaActivityPluginHost activity);
	}
}
