namespace Melbevia.Platform.WpfShell
{
	/// <summary>
	/// Defines the method signature for handling ShowAppletEvents.
	/// </summary>
	public delegate void ShowAppletEventHandler( object sender, ShowAppletEventArgs e );
}
