using System;

namespace Aloha.Platform
{
	/// <summary>
	/// Handlers receive the logging source and the logged message details.
	/// </summary>
	public delegate void MessageLoggedEventHandler(object sender, MessageLoggedEventArgs e);

	/// <summary>
	/// The details of one message written through TraceLogger, as passed to TraceLogger.MessageLogged.
	/// </summary>
	public class MessageLoggedEventArgs : EventArgs
	{
		public MessageLoggedEventArgs(string fullMessage, string moduleName, string debugSwitch, DateTime time, LogLevel level, int threadNumber, string message)
		{
			FullMessage = fullMessage;
			ModuleName = moduleName;
			DebugSwitch = debugSwitch;
			Time = time;
			Level = level;
			ThreadNumber = threadNumber;
			Message = message;
		}

		/// <summary>
		/// The line as written to the log file, with its time, level and thread prefix.
		/// </summary>
		public string FullMessage { get; private set; }
		public string ModuleName { get; private set; }
		public string DebugSwitch { get; private set; }
		public DateTime Time { get; private set; }
		public LogLevel Level { get; private set; }
		public int ThreadNumber { get; private set; }
		public string Message { get; private set; }
	}
}
