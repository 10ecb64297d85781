namespace TelteBex
{
    /// <summary>The debout levels under the names that the older log calls use (LogLevel.DEBUG, ...).</summary>
    public static class LogLevel
    {
        public const LogSeverityLevel Error = LogSeverityLevel.Error;
        public const LogSeverityLevel INFO = LogSeverityLevel.Info;
        public const LogSeverityLevel DEBUG = LogSeverityLevel.Debug;
        public const LogSeverityLevel Debug3 = LogSeverityLevel.Debug;
        public const LogSeverityLevel DebugLevel2 = LogSeverityLevel.Detail;
        public const LogSeverityLevel Verbose = LogSeverityLevel.Verbose;
    }
}
