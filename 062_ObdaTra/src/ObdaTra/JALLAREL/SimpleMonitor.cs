using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using TelteBex;
using TelteBex.Diagnostics;

namespace ObdaTra.JALLAREL
{
    /// <summary>
    ///     Represent a service remote connection state monitor in an offline/online state.
    ///     If monitored service is online, its state is tracked with set interval. If service is offline, will use another
    ///     ping interval. Online and offline interval can be set from constructor.
    /// </summary>
    internal class SimpleMonitor
    {
        private readonly object __syncRoot = new object();

        private readonly Func<bool> __sendPingFunction;
        private readonly ILogWriter __logWriter;
        private readonly string __monitorName;
        private readonly int __onlineInterval;
        private readonly int __offlineInterval;

        private Thread __pingThread;
        private bool __isOnline;
        private AutoResetEvent __pingWaitHandle;

        public bool IsOnline
        {
            get { return __isOnline; }
            private set { __isOnline = value; }
        }

        /// <summary>
        ///     Sets monitoring connection state.
        /// </summary>
        /// <param name="pingFunction">Function that check connection (for example is a webservice is online).</param>
        /// <param name="monitorName">Name of service remote connection and logger Tag. Appended to each log entry.</param>
        /// <param name="logWriter">Log file where all log entry to be written to. Cannot be null.</param>
        /// <param name="onlineInterval">
        ///     Service ping interval in milliseconds, if monitored service is UP. Negative values are treated as 0.
        /// </param>
        /// <param name="offlineInterval">
        ///     Service ping interval in milliseconds, if monitored service is DOWN. Negative values are treated as 0.
        /// </param>
        public SimpleMonitor(Func<bool> pingFunction, ILogWriter logWriter, string monitorName, int onlineInterval, int offlineInterval)
        {
            if (pingFunction == null)
            {
                throw new ArgumentNullException("pingFunction");
            }

            if (logWriter == null)
            {
                throw new ArgumentNullException("logWriter");
            }

            // Reported offline until the first ping completes.
            IsOnline = false;
            __logWriter = logWriter;
            __sendPingFunction = pingFunction;
            __monitorName = monitorName != null ? monitorName : string.Empty;
            // Clamping keeps -1 (Infinite) out of WaitOne. A 0 interval means the loop pings again
            // immediately.
            __onlineInterval = Math.Max(0, onlineInterval);
            __offlineInterval = Math.Max(0, offlineInterval);
        }

        /// <summary>
        ///     Indicates whether this pinger is running or not.
        /// </summary>
        public bool IsRunning
        {
            get
            {
                lock (__syncRoot)
                {
                    return __pingThread != null && __pingThread.IsAlive;
                }
            }
        }

        public void StartMonitoring()
        {
            StartMonitoring(false);
        }

        public void StartMonitoring(bool initialState)
        {
            __logWriter.Write(LogSeverityLevel.Info, ">> StartMonitoring - " + __monitorName);
            lock (__syncRoot)
            {
                // A second start while running is a no-op, and initialState is then ignored.
                if (__pingThread != null && __pingThread.IsAlive)
                {
                    return;
                }

                IsOnline = initialState;
                // Each run gets its own handle. The loop keeps its copy and closes only that one,
                // so a later restart's handle is not affected.
                __pingWaitHandle = new AutoResetEvent(false);
                __pingThread = new Thread(MonitoringLoop);
                // Background, so the ping thread never keeps the process alive.
                __pingThread.IsBackground = true;
                __pingThread.Start();
            }
        }

        public void StopMonitoring()
        {
            lock (__syncRoot)
            {
                if (__pingThread != null && __pingThread.IsAlive)
                {
                    // The abort surfaces as ThreadAbortException in MonitoringLoop, whose finally
                    // logs and closes the handle. Nulling the fields lets StartMonitoring create a
                    // new thread.
                    __pingThread.Abort();
                    __pingThread = null;
                    __pingWaitHandle = null;
                }

                IsOnline = false;
            }

			__logWriter.Write(LogSeverityLevel.Info, "<< StopMonitoring - " + __monitorName);
		}

        /// <summary>
        ///     Schedule a new ping with regard to current offline/online status
        /// </summary>
        public void ForcePing()
        {
            // Requires a running monitor: before start or after stop the handle is null and Set
            // throws. Repeated sets before the loop waits collapse into one early ping.
            lock (__syncRoot)
            {
                // Will be triggered by waitOne in loop method
                __pingWaitHandle.Set();
            }
        }

        public string GetStackTrace(bool captureFileInfo = true)
        {
            return StackTraceCapture.GetStackTrace(__pingThread);
        }

        [SuppressMessage("ReSharper", "FunctionNeverReturns")]
        private void MonitoringLoop()
        {
            global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Info, __monitorName + " monitoring started.");
            AutoResetEvent this_handle = __pingWaitHandle;
            try
            {
                while (true)
                {
                    bool isPingAvailable = false;
                    try
                    {
                        // A throwing ping function counts as offline.
                        isPingAvailable = __sendPingFunction();
                    }
                    catch (Exception ex)
                    {
                        __logWriter.WriteException(__monitorName + " Ping", ex);
                        isPingAvailable = false;
                    }

                    lock (__pingThread)
                    {
                        IsOnline = isPingAvailable;
                    }

                    // The wait interval follows the latest result. ForcePing ends the wait early.
                    int delay = IsOnline ? __onlineInterval : __offlineInterval;
                    this_handle.WaitOne(delay);
                }
            }
            catch (ThreadAbortException)
            {
                __logWriter.Write(LogSeverityLevel.Info, __monitorName + " monitoring aborted.");
            }
            catch (Exception ex)
            {
                __logWriter.WriteException("MonitoringLoop", ex);
            }
            finally
            {
                // executed in case of exception or thread abort
                __logWriter.Write(LogSeverityLevel.Info, __monitorName + " monitoring exited.");
                // Closes only the handle this run started with.
                this_handle.Close();
            }
        }
    }
}
