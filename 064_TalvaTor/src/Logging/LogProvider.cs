/*
 * Exposes one log writer, created once and shared by every caller.
 */
using TelteBex;

namespace Logging
{
	internal class LogProvider
	{
		private static ILogWriter _logWriter =
			DeboutWriter.ProvideLogWriter("TalvaTor", "DEBOUT.TalvaTor");

		public static ILogWriter GetLogWriter()
		{
			return _logWriter;
		}
	}
}
