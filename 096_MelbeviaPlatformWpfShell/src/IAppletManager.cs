using System.Collections;

namespace Melbevia.Platform.WpfShell
{
	/// <summary>
	/// Summary description for IAppletManager.
	/// </summary>
	public interface IAppletManager
	{
		/// <summary>
		/// Keyed by applet alias name, valued by applet config.
		/// </summary>
		IDictionary Applets { get; } // applet name alias, applet config
	}
}
