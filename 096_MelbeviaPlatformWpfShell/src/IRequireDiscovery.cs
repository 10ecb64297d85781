namespace Melbevia.Platform.WpfShell
{
	/// <summary>
	/// IRequireDiscovery defines methods to retrive objects required for use by the caller.
	/// </summary>
	public interface IRequireDiscovery
	{
		/// <summary>
		/// Accepts a discovery broker and invokes the discovery broker's methods to retrieve customizable dependencies.
		/// </summary>
		/// <param name="discoveryBroker">The wrapper of implementations for interfaces like IWpfShell, etc.</param>
		void RetrieveObjects( IDiscoveryBroker discoveryBroker );
	}
}
