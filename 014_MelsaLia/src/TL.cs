namespace MelsaLia
{
    /// <summary>
    /// Debout levels of the MelsaLia handler's function tracing: SUMMARY traces the server
    /// callbacks and calls once the debout level is raised to it.
    /// </summary>
    internal static class TL
    {
        public const int SUMMARY = 2;
    }
}
