/*
 * Client whose Connect reports success as a bool and which raises EntryReceived.
 */
using System;

namespace Aloha.Automation.Integration.Remoting {
	public interface ISubscribingClient {
		bool Connect();
		event EventHandler<EntryReceivedEventArgs> EntryReceived;
	}
}
