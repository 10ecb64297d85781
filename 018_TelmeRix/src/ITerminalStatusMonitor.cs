namespace TelmeRix
{
    /// <summary>
    ///     A file that monitors system wide idle time in terminals, it can be used to determine
    ///     the active status of the system and to know if a terminal is writing to a file so
    ///     that the system doesn't write to that file at the same time.
    /// </summary>
    public interface ITerminalStatusMonitor
    {
        /// <summary>
        ///     Checks to see if the terminal is online, which if determined by an internal mechanism,
        ///     doesn't just check to see if it is reachable (in fact that isn't checked at all because
        ///     it would be way too slow to check so frequently).
        /// </summary>
        /// <param name="termId">The terminal to check.</param>
        /// <returns></returns>
        bool IsTerminalOnline(int termId);
    }
}
