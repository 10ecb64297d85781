using Melbevia.Platform.Collections;
using Melbevia.Platform.DataAccess;
using Melbevia.Platform.Localization;
using Melbevia.Platform.Runtime;

namespace Melbevia.Platform.WpfShell
{
	/// <summary>
	/// IAppletManagerConfiguration represent a gathering of configured AppletConfig.
	/// </summary>
	public interface IAppletManagerConfiguration
	{
		/// <summary>
		/// Each call lists the applets this configuration supplies.
		/// </summary>
		AppletConfig[] GetApplets();
	}
}
