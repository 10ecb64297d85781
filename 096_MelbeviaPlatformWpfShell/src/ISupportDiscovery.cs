using Melbevia.Platform.Configuration;
using Melbevia.Platform.Localization;
using Melbevia.Platform.Logging;
using Melbevia.Platform.Runtime;
using Melbevia.Platform.Xml;

namespace Melbevia.Platform.WpfShell
{
	/// <summary>
	/// ISupportDiscovery defines methods to retrive objects required for use by the caller.
	/// </summary>
	public interface ISupportDiscovery
	{
		/// <summary>
		/// Accepts a discovery broker and invokes the discovery broker's methods to retrieve customizable dependencies.
		/// </summary>
		/// <param name="discoveryBroker">The wrapper of implementations for interfaces like IWpfShell, etc.</param>
		void RegisterInterfaces( IDiscoveryBroker discoveryBroker );
	}
}
