using System;

namespace TelteBex
{
    /// <summary>
    /// The ILogWriter calls that take a debout level, called with a LogSeverityLevel: its number
    /// is the debout level.
    /// </summary>
    public static class LogWriterLevels
    {
        public static void WriteFunctionStart(this ILogWriter writer, LogSeverityLevel level, String methodName, params Object[] arg)
        {
            writer.WriteFunctionStart((int)level, methodName, arg);
        }

        public static void WriteFunctionEnd(this ILogWriter writer, LogSeverityLevel level, String methodName)
        {
            writer.WriteFunctionEnd((int)level, methodName);
        }

        public static T WriteFunctionReturning<T>(this ILogWriter writer, LogSeverityLevel level, String methodName, T returning)
        {
            return writer.WriteFunctionReturning((int)level, methodName, returning);
        }

        public static void WriteException(this ILogWriter writer, LogSeverityLevel level, String methodName, Exception ex)
        {
            writer.WriteException((int)level, methodName, ex);
        }

        /// <summary>WriteFunctionEnclosed called with the name only: it marks the beginning.</summary>
        public static void WriteFunctionEnclosed(this ILogWriter writer, String name)
        {
            writer.WriteFunctionEnclosed(name, true);
        }
    }
}
