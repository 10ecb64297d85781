using System.Windows.Controls;

namespace Melbevia.Platform.WpfShell
{
	/// <summary>
	/// Summary description for IAppletContainer.
	/// </summary>
	public interface IAppletContainer
	{
		/// <summary>
		/// The panel into which applets are placed.
		/// </summary>
		Panel AppletContainer{ get; }
	}
}
