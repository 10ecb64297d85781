using SybeDorAlohaActivityReceiver;

namespace TelmeRix.Consumers.Utils
{
    /// <summary>
    /// Passes the host's employee log-in and log-out events on with their terminal.
    /// </summary>
    public class LoginTracker : ILoginTracker
    {
        public LoginTracker(SybeDorAlohaActivityEvents events)
        {
            events.LogInEvent += (termId, employeeId, name) => Login(termId);
            events.LogOutEvent += (termId, employeeId, name) => Logout(termId);
        }

        public event LoginEventDelegate Login = delegate { };

        public event LogoutEventDelegate Logout = delegate { };
    }
}
