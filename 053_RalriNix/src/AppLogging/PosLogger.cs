/*
 * Holds one log writer shared by the whole process and writes exception details through it. The
 * writer is created once in the static constructor, and callers get it from GetLogWriter.
 * LogException writes the message, then any non-empty inner message, then any non-empty stack
 * trace, each as its own entry.
 */
using System;
using TelteBex;
using RalreTia;
using AtgConnect;
using System.Runtime.CompilerServices;

namespace AppLogging
{
	internal class PosLogger
	{
		private static ILogWriter logWriter;

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public static ILogWriter GetLogWriter()
		{
			return PosLogger.logWriter;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		private static void SetLogWriter(ILogWriter writer)
		{
			PosLogger.logWriter = writer;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static PosLogger()
		{
			PosLogger.SetLogWriter(DeboutWriter.ProvideLogWriter("RalriNix", "DEBOUT.RalriNix"));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void LogException(string source, Exception ex)
		{
			// When feature flag 144 is on, nothing is written for the exception.
			if (!FeatureFlags.FeatureFlags.IsEnabled(144))
			{
				PosLogger.GetLogWriter().Write(LogSeverityLevel.Error, "{0} Threw Exception : {1}", new object[]
				{
					source,
					ex.Message
				});
				if (ex.InnerException != null && !string.IsNullOrEmpty(ex.InnerException.Message))
				{
					PosLogger.GetLogWriter().Write(LogSeverityLevel.Error, "Inner Exception : {0}", new object[]
					{
						ex.InnerException.Message
					});
				}
				if (!string.IsNullOrEmpty(ex.StackTrace))
				{
					// Uses the overload without a severity level, unlike the two entries above.
					PosLogger.GetLogWriter().Write("Stack Trace : {0}", new object[]
					{
						ex.StackTrace
					});
				}
			}
		}
	}
}
