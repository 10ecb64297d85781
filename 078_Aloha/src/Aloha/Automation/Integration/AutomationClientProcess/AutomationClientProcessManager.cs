/*
 * Checks whether processes with a given name are running on the local machine, wrapping each
 * System.Diagnostics.Process in a ProcessBoundary so callers work through IProcess.
 * IsProcessRunning normalises the name, delegates to GetProcessesByName and logs every match. A
 * lazily created shared instance is available through Instance, though the public constructor also
 * allows separate instances.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using log4net;

namespace Aloha.Automation.Integration.AutomationClientProcess
{
	public class AutomationClientProcessManager : IAutomationClientProcessManager
	{
        static readonly ILog Log = LogManager.GetLogger(typeof(AutomationClientProcessManager));
        static IAutomationClientProcessManager s_Instance;
        static readonly Object m_InstanceLocker = new Object();

        public AutomationClientProcessManager() { }

        public static IAutomationClientProcessManager Instance
        {
            get
            {
                // Every read takes the lock, so concurrent first calls cannot create two shared
                // instances.
                lock (m_InstanceLocker)
                {
                    if (s_Instance == null)
                    {
                        s_Instance = new AutomationClientProcessManager();
                    }
                    return s_Instance;
                }
            }
        }

		public bool IsProcessRunning(string processName)
		{
			Log.DebugFormat("Checking to see if {0} is running", processName);
			if (processName.Contains(".exe"))
			{
				// Process names exclude the extension, so "App.exe" becomes "App"; LastIndexOf
				// trims only at the final ".exe".
				processName = processName.Substring(0, processName.LastIndexOf(".exe", StringComparison.OrdinalIgnoreCase));
			}
			List<IProcess> processes = GetProcessesByName(processName);
			if (processes != null && processes.Count > 0)
			{
				Log.DebugFormat("Process is running because number of processes named {0} is {1}", processName, processes.Count);
				foreach (var process in processes)
				{
					Log.DebugFormat("Process {0} with id {1} started at {2} was running", process.ProcessName, process.Id, process.StartTime);
				}
				return true;
			}
			Log.DebugFormat("{0} was not running", processName);
			return false;
		}

		public List<IProcess> GetProcessesByName(string processName)
        {
            Process[] processes = Process.GetProcessesByName(processName);
            List<IProcess> localRegistered = new List<IProcess>();
            foreach (Process process in processes)
            {
                // Re-filters the platform's results with a case-insensitive, current-culture
                // comparison, and always returns a list, empty when nothing matches.
                if (string.Equals(process.ProcessName, processName, StringComparison.CurrentCultureIgnoreCase))
                {
                    localRegistered.Add(new ProcessBoundary(process));
                }
            }
            return localRegistered;
        }
	}
}
