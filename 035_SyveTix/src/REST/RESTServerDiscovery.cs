/*
 * A multicast package that announces a REST server. It adds port, GUID, URI prefix and handler id
 * to the inherited address, all of which ToString prints.
 */
namespace SyveTix.REST {
	using System;

	using Multicast;

	public class RESTServerDiscovery : MulticastDataPackage {
		public int Port { get; set; }
		public string GUID { get; set; }
		public string UriPrefix { get; set; }
		public string HandlerId { get; set; }
		public override string ToString() {
			return String.Format("RESTServerDiscovery Address={0}, Port={1}, GUID={2}, UriPrefix={3}, HandlerId={4}", this.Address, this.Port, this.GUID, this.UriPrefix, this.HandlerId);
		}
	}
}
