/*
 * UI host contract: a synchronization context, message display, wait-screen start and end, and a
 * forced logout.
 */
using System.Threading;

namespace LogoutHost
{
    internal interface ILogoutHost
    {
        SynchronizationContext SynchronizationContext { get; }
        void ShowMessage(string message);
        void ShowMessage(string[] messageLines);
        void WaitScreenEnd();
        void WaitScreenStart();
        void ForceLogout();
    }
}
