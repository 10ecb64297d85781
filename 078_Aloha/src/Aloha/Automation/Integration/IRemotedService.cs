namespace Aloha.Automation.Integration
{
    /// <summary>
    /// Ping returns nothing, so a call that completes is its only signal.
    /// </summary>
    public interface IRemotedService
    {
        /// <summary>
        /// Checks that the remoted service can be reached.
        /// </summary>
        void Ping();
    }
}
