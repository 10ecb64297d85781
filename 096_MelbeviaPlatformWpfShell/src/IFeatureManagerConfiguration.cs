using Melbevia.Platform.Collections;
using Melbevia.Platform.DataAccess;

namespace Melbevia.Platform.WpfShell
{
	/// <summary>
	/// IFeatureManagerConfiguration defines abilities to provide a list of AppFeature
	/// instances to build an UI menu with.
	/// </summary>
	public interface IFeatureManagerConfiguration : ILoadableConfiguration
	{
		/// <summary>
		/// Returns an array of features.
		/// </summary>
		/// <returns></returns>
		AppFeature[] GetFeatures();
	}
}
