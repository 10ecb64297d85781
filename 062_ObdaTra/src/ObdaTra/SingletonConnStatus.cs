namespace ObdaTra
{
    /// <summary>
    /// Set by the TCP and SSL communication handlers when a connection to the loyalty host fails.
    /// </summary>
    internal static class SingletonConnStatus
    {
        public static bool ConnectionFailed { get; set; }
    }
}
