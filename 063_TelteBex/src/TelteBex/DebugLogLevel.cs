namespace TelteBex
{
    /// <summary>Debout levels for the Write(int debLevel, ...) calls; DEBUG_LOG_ENABLE is on without a level configured.</summary>
    public static class DebugLogLevel
    {
        public const int DEBUG_LOG_ENABLE = 1;
    }
}
