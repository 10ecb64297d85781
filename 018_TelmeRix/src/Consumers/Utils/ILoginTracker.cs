namespace TelmeRix.Consumers.Utils
{
    /// <summary>
    ///     An event for receiving a notification when a user logs in to the POS system.
    /// </summary>
    /// <param name="termId">The terminal.</param>
    public delegate void LoginEventDelegate(int termId);

    /// <summary>
    ///     An event for receiving a notification when a user logs out of the POS system.
    /// </summary>
    /// <param name="termId">The terminal.</param>
    public delegate void LogoutEventDelegate(int termId);

    /// <summary>
    ///     This interface forwards events from login tracking in ISayOutput.
    /// </summary>
    public interface ILoginTracker
    {
        /// <summary>
        ///     An event for receiving a notification when a user logs in to the POS system.
        /// </summary>
        event LoginEventDelegate Login;

        /// <summary>
        ///     An event for receiving a notification when a user logs out of the POS system.
        /// </summary>
        event LogoutEventDelegate Logout;
    }
}
