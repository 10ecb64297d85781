namespace Melbevia.Platform.WpfShell
{
	/// <summary>
	/// Defines the method signature for handling AppletStatusChangeEvents.
	/// </summary>
	public delegate void AppletStatusChangeEventHandler( object sender, AppletStatusChangeEventArgs e );

	/// <summary>
	/// Describes the flavors of AppletStatusChangeEvents.
	/// </summary>
	public enum AppletStatusChangeType
	{
		/// <summary>
		/// Default value, so a zeroed variable reads as no particular status.
		/// </summary>
		Unknown = 0,
		
		/// <summary>
		/// The applet is shown but is not yet visible; customers should add common setup logic here
		/// </summary>
		BeforeAppletShown = 1,	

		/// <summary>
		/// Applet is shown
		/// </summary>
		AppletShown = 2,	
		
		/// <summary>
		/// Applet is being closed and should return false if the it cannot be closed
		/// </summary>
		AppletClose = 3,	
		
		/// <summary>
		/// Applet is hidden
		/// </summary>
		AppletHidden = 4,
	}
}
