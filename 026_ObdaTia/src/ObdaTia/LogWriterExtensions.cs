using System;
using System.Runtime.CompilerServices;
using TelteBex;

namespace ObdaTia
{
    /// <summary>
    /// Function start/end and exception log lines named after the calling member, for the calls
    /// that give no method name: var _ = LogHandler.Debout.WriteFunctionStart(); ...
    /// LogHandler.Debout.WriteFunctionEnd();
    /// </summary>
    public static class LogWriterExtensions
    {
        /// <summary>Writes the start line and returns the caller's name.</summary>
        public static string WriteFunctionStart(this ILogWriter log, [CallerMemberName] string methodName = "")
        {
            log.WriteFunctionStart(methodName);
            return methodName;
        }

        public static void WriteFunctionEnd(this ILogWriter log, [CallerMemberName] string methodName = "")
        {
            log.WriteFunctionEnd(methodName);
        }

        public static void WriteException(this ILogWriter log, Exception ex, [CallerMemberName] string methodName = "")
        {
            log.WriteException(methodName, ex);
        }
    }
}
