using System.ServiceModel;

namespace Melbevia.Platform.WcfTransport.Channels
{
	/// <summary>
	/// The net.tcp binding of the transport's request-reply contracts (IRegistryServices). The
	/// servers of one site call each other by address on the local network, so no transport
	/// security is set.
	/// </summary>
	public class RadNetTcpBinding : NetTcpBinding
	{
		public RadNetTcpBinding() : base(SecurityMode.None) { }

		public RadNetTcpBinding(string configurationName) : base(configurationName) { }
	}
}
