/*
 * Minimal UI contract: a synchronization context, message display, and starting and ending the
 * wait screen.
 */
using System.Threading;

namespace UserInterface
{
    internal interface IUserInterface
    {
        SynchronizationContext SynchronizationContext { get; }
        void ShowMessage(string message);
        void ShowMessage(string[] messageLines);
        void WaitScreenStart();
        void WaitScreenEnd();
    }
}
