namespace RalreTia
{
    /// <summary>
    /// Debug levels for ILogWriter.Write: a message is written when the log's level is at least
    /// this high (1 errors and milestones, 2 normal tracing, 3 detail).
    /// </summary>
    public static class DebugLevel
    {
        public const int Detailed = 3;
    }

    /// <summary>
    /// Debug levels for tracing function starts and ends.
    /// </summary>
    public static class StringTableDebugLogging
    {
        /// <summary>
        /// UI event handlers fire often (every keystroke), so they are traced at detail level.
        /// </summary>
        public const int EventHandler = 3;
    }
}
