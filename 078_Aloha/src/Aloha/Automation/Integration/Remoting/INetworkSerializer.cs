/*
 * Sends objects to an ISocket and receives typed values from one.
 */
namespace Aloha.Automation.Integration.Remoting {
	public interface INetworkSerializer {
		void Send(ISocket to, object entry);
		T Receive<T>(ISocket source);
	}
}
