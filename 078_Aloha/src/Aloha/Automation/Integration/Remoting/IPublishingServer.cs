/*
 * Server that starts, checks whether a product can take messages, and sends them.
 */
namespace Aloha.Automation.Integration.Remoting {
	public interface IPublishingServer {
		void Start();
		bool CanSendMessageTo(Module product);
		void SendMessage(Module product, object message);
	}
}
