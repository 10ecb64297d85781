/*
 * Reads a log entry's value as a bool, giving false for a null entry or any non-bool value,
 * including a string such as "true".
 */
using Aloha.Automation.Integration.Serialization.TypeSpecific;

namespace Aloha.Automation.Integration
{
	public sealed class ClientAdapterHelper // NO_COV
	{
		public static bool ConvertLogEntryValueToBool(LogEntry logEntry)
		{
			if (logEntry == null || !(logEntry.Value is bool))
			{
				return false;
			}
			return ((bool) logEntry.Value);
		}
	}
}
