namespace DraneLor
{
    /// <summary>
    /// Debout levels of the order point client's tracing: its function starts and returns are
    /// written once the debout level is raised to Docu.
    /// </summary>
    internal static class DbgLevel
    {
        public const int Docu = 2;
    }
}
