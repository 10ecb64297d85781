/*
 * Sends a log entry to the server and returns a LogEntry; retry defaults to true.
 */
using Aloha.Automation.Integration.Serialization.TypeSpecific;

namespace Aloha.Automation.Integration.Remoting {
	public interface IClient {
		LogEntry SendToServer(LogEntry entry, bool retry = true);
	}
}
