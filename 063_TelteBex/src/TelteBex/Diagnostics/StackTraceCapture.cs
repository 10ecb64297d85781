using System;
using System.Diagnostics;
using System.Threading;

namespace TelteBex.Diagnostics
{
    /// <summary>
    /// The call stack of a worker thread, for the log when that thread hangs.
    /// </summary>
    public static class StackTraceCapture
    {
        /// <summary>The thread's stack as text; null when there is no thread. The thread is held
        /// while its stack is read.</summary>
        public static string GetStackTrace(Thread thread, bool captureFileInfo = true)
        {
            if (thread == null)
            {
                return null;
            }
            if (thread == Thread.CurrentThread)
            {
                return new StackTrace(captureFileInfo).ToString();
            }
#pragma warning disable 618
            thread.Suspend();
            try
            {
                return new StackTrace(thread, captureFileInfo).ToString();
            }
            finally
            {
                thread.Resume();
            }
#pragma warning restore 618
        }
    }
}
