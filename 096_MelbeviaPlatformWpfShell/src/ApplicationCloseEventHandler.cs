namespace Melbevia.Platform.WpfShell
{
	/// <summary>
	/// Summary description for ApplicationCloseEventHandler.
	/// </summary>
	public delegate void ApplicationCloseEventHandler( object sender, ApplicationCloseEventArgs e );
}
