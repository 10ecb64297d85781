namespace Melbevia.Platform.WpfShell
{
	/// <summary>
	/// Summary description for IModalAppletContainer.
	/// </summary>
	public interface IModalAppletContainer : IAppletContainer
	{
		/// <summary>
		/// Gives the modal container the shell before applets are placed in it.
		/// </summary>
		void Startup( IShell shell );
	}
}
