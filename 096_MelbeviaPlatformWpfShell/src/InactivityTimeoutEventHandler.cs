namespace Melbevia.Platform.WpfShell
{
	/// <summary>
	/// Summary description for InactivityTimeoutEventHandler.
	/// </summary>
	public delegate void InactivityTimeoutEventHandler( object sender, InactivityTimeoutEventArgs e );
}
