/*
 * Server whose Start reports success as a bool and which raises EntryReceived.
 */
using System;

namespace Aloha.Automation.Integration.Remoting {
	public interface IServer {
		bool Start();
		event EventHandler<EntryReceivedEventArgs> EntryReceived;
	}
}
