/*
 * Implements ILogWriter with members that write nothing, so code that was given no writer can
 * still log without null checks. The Provide… methods return this same instance, so any custom,
 * process or prefix writer derived from it also discards everything. The WriteFunctionReturning
 * methods hand back their argument unchanged, so a caller that wraps a return value in one still
 * gets its result. The two properties only store whatever they are given.
 */
using System;

namespace TelteBex
{
    /// <summary>A log writer that writes nothing, for callers that were given no writer.</summary>
    public class NullLogWriter : ILogWriter
    {
        /// <summary>
        /// These are kept so code that assigns or reads them through the interface still works, but
        /// nothing in this class uses them.
        /// </summary>
        public String ProcessName { get; set; }
        public String DeboutFileName { get; set; }

        public void Write(Int32 debLevel, String message) { }
        public void Write(Int32 debLevel, LogSeverityLevel level, String message) { }
        public void Write(Int32 debLevel, String format, params Object[] arg) { }
        public void Write(Int32 debLevel, LogSeverityLevel level, String format, params Object[] arg) { }
        public void WriteCustom(String custom, String message) { }
        public void WriteCustom(String custom, LogSeverityLevel level, String message) { }
        public void WriteCustom(String custom, String format, params Object[] arg) { }
        public void WriteCustom(String custom, LogSeverityLevel level, String format, params Object[] arg) { }
        /// <summary>
        /// This always returns false, so a caller that tests a custom output before building an
        /// expensive message skips that work.
        /// </summary>
        public Boolean IsCustomDeboutOn(string custom) { return false; }
        public void WriteException(Int32 debLevel, String methodName, Exception ex) { }
        public void Write(String message) { }
        public void Write(LogSeverityLevel level, String message) { }
        public void Write(String format, params Object[] arg) { }
        public void Write(LogSeverityLevel level, String format, params Object[] arg) { }
        public void WriteException(String methodName, Exception ex, String member = null, Int32 lineNumber = 0) { }
        public void WriteTiming(String methodName, DateTime startTime) { }
        public void WriteTiming(Int32 deboutLevel, String methodName, DateTime startTime) { }
        public void WriteTiming(Int32 deboutLevel, String methodName, DateTime startTime, float slowThresholdMs) { }
        public void WriteTiming(String methodName, DateTime startTime, float slowThresholdMs) { }
        public void WriteTimingOnlyIfSlow(String methodName, DateTime startTime, float slowThresholdMs) { }
        public void WriteFunctionStart(String methodName, params Object[] arg) { }
        public void WriteFunctionEnd(String methodName) { }
        /// <summary>
        /// The value is returned rather than default(T), because a caller writing return
        /// log.WriteFunctionReturning(name, result) would otherwise lose its result.
        /// </summary>
        public T WriteFunctionReturning<T>(String methodName, T returning) { return returning; }
        public void WriteFunctionStart(Int32 debLevel, String methodName, params Object[] arg) { }
        public void WriteFunctionEnd(Int32 debLevel, String methodName) { }
        public T WriteFunctionReturning<T>(Int32 debLevel, String methodName, T returning) { return returning; }
        public void WriteFunctionStartCustom(String custom, String methodName, params Object[] arg) { }
        public void WriteFunctionEndCustom(String custom, String methodName) { }
        public T WriteFunctionReturningCustom<T>(String custom, String methodName, T returning) { return returning; }
        public void WriteFunctionEnclosed(String name, Boolean begins) { }
        /// <summary>
        /// Nothing is buffered, so there is nothing to flush.
        /// </summary>
        public void Flush() { }
        public void SetCustomDeboutOff(String custom) { }
        /// <summary>
        /// Returning this rather than a new writer means no allocation per request, and the chain
        /// stays silent however deep it goes.
        /// </summary>
        public ILogWriter ProvideCustomWriter(String custom) { return this; }
        public ILogWriter ProvideProcessWriter(String processName) { return this; }
        public ILogWriter ProvidePrefixWriter(String prefix) { return this; }
        public ILogWriter ProvideRootPrefixWriter() { return this; }
        public void WriteObject(String objName, Object o, Int32 lvl = 0) { }
    }
}
