/*
 * Wraps a System.Diagnostics.Process behind the IProcess interface, so callers start, wait on,
 * stop and read output from a child process through one object, with each step logged. The wrapped
 * process is either created fresh or supplied by the caller, and each member forwards to it.
 * StartInfo must be set before Start. The redirection settings in StartInfo decide whether
 * StandardOutput and BeginOutputReadLine can be used.
 */
using System;
using System.Diagnostics;
using System.IO;
using log4net;

namespace Aloha.Automation.Integration.AutomationClientProcess
{
    public class ProcessBoundary : IProcess
    {
        /// <summary>
        /// Defaults to a new, unstarted Process. The second constructor replaces it with the
        /// caller's instance, which may already be running.
        /// </summary>
        private readonly Process m_Process = new Process();

        public ProcessBoundary() {}

        public ProcessBoundary(Process process)
        {
            m_Process = process;
        }

        public int Id { get { return m_Process.Id; } }

        public string ProcessName { get { return m_Process.ProcessName; } }

        public ProcessStartInfo StartInfo
        {
            get { return m_Process.StartInfo; }
            set { m_Process.StartInfo = value; }
        }

        public void Start()
        {
            Log.InfoFormat("Starting process {0} with arguments {1}", StartInfo.FileName, StartInfo.Arguments);
            m_Process.Start();
        }

        public void Stop()
        {
            Log.InfoFormat("Stopping process {0}", StartInfo.FileName);
            // Kill is skipped once the process has exited. HasExited throws
            // InvalidOperationException when no process is associated, for example before Start.
            if (!m_Process.HasExited) Kill();
        }

       
        /// <summary>
        /// Returns true at once if the process has already exited. Otherwise it blocks for up to
        /// waitTime and returns whether the process ended in that time. Any exception while waiting
        /// is logged and reported as false instead of being thrown.
        /// </summary>
        public bool WaitForExit(TimeSpan waitTime, string processName)
        {
            if (HasExited)
            {
                return true;
            }
            try
            {
                // TimeSpan.MaxValue means no limit; its millisecond count does not fit an int, so
                // it maps to int.MaxValue instead of going through Convert.ToInt32, which would
                // throw OverflowException. Example: 30 seconds gives 30000.
                var milliseconds = waitTime == TimeSpan.MaxValue ? int.MaxValue : Convert.ToInt32(waitTime.TotalMilliseconds);
                LogNumberOfProcessesNamed(processName);
                Log.DebugFormat("Waiting for process {0} to exit", StartInfo.FileName);
                var exited = m_Process.WaitForExit(milliseconds);
                LogNumberOfProcessesNamed(processName);
                Log.DebugFormat("Exiting WaitForExit with result '{0}'", exited);
                return exited;
            }
            //	Ensures WaitForExit is not called on invalid state
            catch (System.Exception exception)
            {
                //	P1-46058 - Thrown when the process is already exited
                Log.Error("While waiting for process to exit, process may have already exited. Encountered error" , exception);
                return false;

            }
        }

        private static void LogNumberOfProcessesNamed(string processName)
        {
            // The lookup by name runs only when debug logging is on, so counting matching
            // processes costs nothing otherwise.
            if (Log.IsDebugEnabled)
            {
                Log.DebugFormat("There are currently {0} processes named {1} running.", Process.GetProcessesByName(processName).Length, processName);
            }
        }

        /// <summary>
        /// Waits with no time limit and discards whether the process exited.
        /// </summary>
        public void WaitForExit(string processName)
        {
            WaitForExit (System.TimeSpan.MaxValue, processName );
        }

        public void Kill()
        {
            Log.InfoFormat("Killing process {0}", ProcessName);
            m_Process.Kill();
        }

        public int? ExitCode
        {
            get
            {
                try
                {
                    // ExitCode is read only after exit, so a running process gives null rather
                    // than an exception.
                    return (m_Process.HasExited) ? m_Process.ExitCode : (int?)null;
                }
                catch (InvalidOperationException exception)
                {
                    // HasExited and ExitCode throw InvalidOperationException when no process is
                    // associated; that case is logged at debug level and reported as null.
                    Log.Debug("Could not retrieve exit code from process", exception);
                    return null;
                }
            }
        }

        public bool HasExited { get { return m_Process.HasExited; } }
        
        public DateTime StartTime { get { return m_Process.StartTime; } }
        
        public StreamReader StandardOutput { get { return m_Process.StandardOutput; } }

        public void BeginOutputReadLine()
        {
            m_Process.BeginOutputReadLine();
        }

        public event DataReceivedEventHandler OutputDataReceived
        {
            // Handlers attach directly to the wrapped process's event; lines arrive only after
            // BeginOutputReadLine has been called.
            add { m_Process.OutputDataReceived += value; }
            remove { m_Process.OutputDataReceived -= value; }
        }

        private static readonly ILog Log = LoggerRetriever.GetLogger(typeof(ProcessBoundary));
    }
}
