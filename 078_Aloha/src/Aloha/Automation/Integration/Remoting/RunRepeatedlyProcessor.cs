/*
 * Calls the action over and over on the caller's thread until Stop is called. ClientProcessor
 * calls Stop from within the action; the current call then finishes and the loop ends before the
 * next one.
 */
using System;

namespace Aloha.Automation.Integration.Remoting
{
    public class RunRepeatedlyProcessor : IRunRepeatedlyProcessor
    {
        public void Start(Action<object> action)
        {
            IsRunning = true;
            while (IsRunning)
            {
                action(new object());
            }
        }

        public void Stop()
        {
            IsRunning = false;
        }

        public bool IsRunning
        {
            get;
            private set;
        }

        public bool IsStopped
        {
            get { return !IsRunning; }
        }
    }
}
