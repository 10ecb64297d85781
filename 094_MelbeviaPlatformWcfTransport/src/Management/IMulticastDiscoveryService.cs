using System.ServiceModel;

namespace Melbevia.Platform.WcfTransport.Management
{
	/// <summary>
	/// The discovery contract when the broadcast address is a multicast group (see
	/// DiscoveryService.BroadcastUri); the same one-way operations as IDiscoveryService.
	/// </summary>
	[ServiceContract(Namespace = "http://Melbevia.Platform.WcfTransport.Management", SessionMode = SessionMode.NotAllowed)]
	public interface IMulticastDiscoveryService : IDiscoveryService
	{
	}
}
