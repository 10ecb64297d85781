using TelteBex;
using StaticLogging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.ServiceProcess;

namespace AlohaUpdate
{
    /// <summary>
    /// Applies a delivered update in place. It stops the gateway, moves files out of NewUpdates,
    /// extends the POS sync list, then restarts the service.
    /// </summary>
    internal class Updater
    {
        private string rootDirectory;
        private string alohaFolder;
        private Dictionary<string, string> updateFolders;

        public Updater(string o)
        {
            rootDirectory = o;
            SetAlohaFolder();
        }

        private void SetAlohaFolder()
        {
            // Lookup order: IBERROOT is used whole. IBERDIR and then LOCALDIR supply only their
            // last path segment. If none is set, "Aloha" is used.
            string value = Environment.GetEnvironmentVariable("IBERROOT");
            if (!string.IsNullOrEmpty(value))
            {
                alohaFolder = value;
                LogContext.LogWriter().Write("Set Aloha Folder to {0} from {1}", new object[2] { (object)alohaFolder, (object)"IBERROOT" });
                return;
            }
            value = Environment.GetEnvironmentVariable("IBERDIR");
            if (!string.IsNullOrEmpty(value))
            {
                // Only the last segment is kept, so "C:\Pos\Aloha" gives "Aloha". A value ending
                // in a separator leaves an empty folder name.
                string[] parts = value.Split(new char[1] { Path.DirectorySeparatorChar });
                if (parts.Length > 0)
                {
                    alohaFolder = parts[parts.Length - 1];
                    LogContext.LogWriter().Write("Set Aloha Folder to {0} from {1}", new object[2] { (object)alohaFolder, (object)"IBERDIR" });
                    return;
                }
            }
            value = Environment.GetEnvironmentVariable("LOCALDIR");
            if (!string.IsNullOrEmpty(value))
            {
                string[] parts = value.Split(new char[1] { Path.DirectorySeparatorChar });
                if (parts.Length > 0)
                {
                    alohaFolder = parts[parts.Length - 1];
                    LogContext.LogWriter().Write("Set Aloha Folder to {0} from {1}", new object[2] { (object)alohaFolder, (object)"LOCALDIR" });
                    return;
                }
            }
            alohaFolder = "Aloha";
            LogContext.LogWriter().Write(LogSeverityLevel.Warning, "Set Aloha Folder to Default Aloha");
        }

        /// <summary>
        /// Files are moved only after the service and its processes are stopped, and the service is
        /// started last. Any exception is logged and skips every remaining step, including the
        /// restart.
        /// </summary>
        public void DoUpdate()
        {
            try
            {
                LogContext.LogWriter().Write(LogSeverityLevel.Info, "DoUpdate Started");
                InitializeFolders();
                StopService();
                MoveUpdatedFiles();
                UpdateSyncList();
                StartService();
            }
            catch (Exception ex)
            {
                LogContext.LogWriter().WriteException("UpdateAtg.DoUpdate", ex, (string)null, 0);
            }
        }

        private void InitializeFolders()
        {
            // Each key names a source folder under NewUpdates. Each value is a destination pattern
            // where {0} is the root and {1} the Aloha folder. With root "D:\Pos" and folder
            // "Aloha", "AlohaBin" maps to "D:\Pos\Aloha\Bin".
            updateFolders = new Dictionary<string, string>();
            updateFolders.Add("AlohaBin", "{0}\\{1}\\Bin");
            updateFolders.Add("ExtDataRser", "{0}\\{1}\\ExtData\\Rser");
            updateFolders.Add("Bin", "{0}\\Atg\\Bin");
            updateFolders.Add("PlugIns", "{0}\\Atg\\Bin\\PlugIns");
            updateFolders.Add("Update", "{0}\\Atg\\Update");
        }

        private void StopService()
        {
            ServiceController serviceController = new ServiceController("ATGService");
            // If the service is already stopped, the method returns here, and the leftover-process
            // cleanup below does not run.
            if (serviceController.Status != ServiceControllerStatus.Stopped)
            {
                LogContext.LogWriter().Write("Stopping {0}", new object[1] { (object)"ATGService" });
                serviceController.Stop();
            }
            else
            {
                LogContext.LogWriter().Write("Service {0} was status {1}", new object[2] { (object)"ATGService", (object)serviceController.Status });
                return;
            }
            TimeSpan timeout = TimeSpan.FromSeconds(60.0);
            // WaitForStatus throws when the 60 seconds pass without a stop. That exception ends
            // DoUpdate before any file is moved.
            serviceController.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
            if (serviceController.Status == ServiceControllerStatus.Stopped)
                LogContext.LogWriter().Write("Stopped");
            else
                LogContext.LogWriter().Write(LogSeverityLevel.Warning, "Timeout of {0} seconds exceeded", new object[1] { 60 });
            // Gateway processes still running after the stop are killed so the files they hold can
            // be replaced.
            Process[] processesByName = Process.GetProcessesByName("AlohaTransactionGateway");
            if (processesByName.Length > 0)
            {
                LogContext.LogWriter().Write("Found {0} processes for AlohaTransactionGateway", new object[1]
        {
          processesByName.Length
        });
                foreach (Process process in processesByName)
                {
                    if (!process.HasExited)
                    {
                        try
                        {
                            // Kill throws Win32Exception on a process that is already terminating.
                            // That case is only logged, and the wait below still runs.
                            process.Kill();
                        }
                        catch (Win32Exception ex)
                        {
                            LogContext.LogWriter().Write("Kill Process called on terminating process");
                        }
                        // Waits up to 10 seconds per process. A process that survives is logged,
                        // not killed again.
                        process.WaitForExit(10000);
                        if (!process.HasExited)
                            LogContext.LogWriter().Write(LogSeverityLevel.Warning, "Process Kill Timeout reached!");
                    }
                }
            }
            else
                LogContext.LogWriter().Write("No AlohaTransactionGateway processes found");
        }

        private void MoveUpdatedFiles()
        {
            int num = 0;
            LogContext.LogWriter().Write("Moving updated files");
            foreach (string key in updateFolders.Keys)
            {
                // Source folder is root\Atg\NewUpdates\<key>, for example
                // "D:\Pos\Atg\NewUpdates\PlugIns".
                string str1 = string.Format("{0}\\Atg\\NewUpdates\\{1}", (object)rootDirectory, (object)key);
                LogContext.LogWriter().Write("sourceDir == {0}", new object[1] { (object)str1 });
                string str2 = string.Format(updateFolders[key], (object)rootDirectory, (object)alohaFolder);
                LogContext.LogWriter().Write("destDir == {0}", new object[1] { (object)str2 });
                // Destination folders are created even when no matching source folder exists.
                if (!Directory.Exists(str2))
                {
                    LogContext.LogWriter().Write("Creating Destination Directory");
                    Directory.CreateDirectory(str2);
                }
                DirectoryInfo directoryInfo1 = new DirectoryInfo(str1);
                if (directoryInfo1.Exists)
                {
                    LogContext.LogWriter().Write("Update Directory found, processing");
                    foreach (FileInfo file in directoryInfo1.GetFiles())
                    {
                        string str3 = Path.Combine(str2, file.Name);
                        LogContext.LogWriter().Write("destName == {0}", new object[1] { (object)str3 });
                        FileInfo fileInfo = new FileInfo(str3);
                        // The licence replaces the installed one only when the new file is larger.
                        // An equal or smaller copy stays in NewUpdates.
                        if (file.Name == "radacctl.lic")
                        {
                            if (fileInfo.Exists)
                            {
                                if (fileInfo.Length < file.Length)
                                {
                                    fileInfo.Delete();
                                    file.MoveTo(str3);
                                }
                            }
                            else
                                file.MoveTo(str3);
                        }
                        else if (file.Name == "FOHAdmBatch.dat")
                        {
                            if (fileInfo.Exists)
                            {
                                LogContext.LogWriter().Write("Deleting existing file");
                                fileInfo.Delete();
                            }
                            file.MoveTo(str3);
                            // After MoveTo this FileInfo refers to the destination, so the moved
                            // file gets the current time as its last write time.
                            file.LastWriteTime = DateTime.Now;
                        }
                        else
                        {
                            // MoveTo throws if the target already exists, so any installed copy is
                            // deleted first.
                            if (fileInfo.Exists)
                            {
                                LogContext.LogWriter().Write("Deleting existing file");
                                fileInfo.Delete();
                            }
                            file.MoveTo(str3);
                        }
                        // Counts every file examined, including a licence file left in place.
                        ++num;
                    }
                }
            }
            LogContext.LogWriter().Write("Moved {0} files", new object[1] { (object)num });
        }

        private void StartService()
        {
            // Start returns without waiting, so nothing here confirms the service reached Running.
            LogContext.LogWriter().Write("Starting {0}", new object[1] { (object)"ATGService" });
            new ServiceController("ATGService").Start();
        }

        /// <summary>
        /// Finds the service's process through WMI and kills it. Backslashes and single quotes in
        /// the name are escaped so the name stays inside the quoted WQL string.
        /// </summary>
        private static void KillService(string o)
        {
            LogContext.LogWriter().Write("Entered KillService");
            string serviceName = (o ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
            string str = string.Format("SELECT ProcessId FROM Win32_Service WHERE Name='{0}'", (object)serviceName);
            foreach (ManagementObject managementObject in new ManagementObjectSearcher(str).Get())
            {
                uint uint32 = (uint)managementObject["ProcessId"];
                LogContext.LogWriter().Write("Service Process Id: {0}", new object[1] { (object)uint32 });
                Process process = (Process)null;
                try
                {
                    // ArgumentException means no such process exists. The process then stays null
                    // and the kill is skipped.
                    process = Process.GetProcessById((int)uint32);
                    LogContext.LogWriter().Write("GetProcessById passed");
                }
                catch (ArgumentException ex)
                {
                }
                try
                {
                    if (process != null)
                    {
                        LogContext.LogWriter().Write("process is not null, try to kill");
                        process.Kill();
                        LogContext.LogWriter().Write("process kill passed");
                    }
                }
                catch (Win32Exception ex)
                {
                    LogContext.LogWriter().Write("Process could not be terminated");
                }
                catch (InvalidOperationException ex)
                {
                    // Kill throws InvalidOperationException when the process has already exited.
                    LogContext.LogWriter().Write("Process was already terminated");
                }
                catch (Exception ex)
                {
                    LogContext.LogWriter().WriteException("UpdateAtg.KillService", ex, (string)null, 0);
                }
            }
        }

        /// <summary>
        /// Appends to the POS sync list the lines from AtgSyncInclude.txt that it lacks. If either
        /// file is missing, nothing changes.
        /// </summary>
        private void UpdateSyncList()
        {
            string path1 = string.Format("{0}\\Atg\\Bin\\AtgSyncInclude.txt", (object)rootDirectory);
            string path2 = string.Format("{0}\\{1}\\Bin\\syncinclusionlist.cfg", (object)rootDirectory, (object)alohaFolder);
            if (!File.Exists(path2))
            {
                LogContext.LogWriter().Write("{0} not found, skipping", new object[1] { (object)path2 });
                return;
            }
            if (!File.Exists(path1))
            {
                LogContext.LogWriter().Write("{0} not found, skipping", new object[1] { (object)path1 });
                return;
            }
            LogContext.LogWriter().Write("Updating Sync List {0} with {1}", new object[2]
      {
         (object) path2,
         (object) path1
      });
            List<string> stringList1 = new List<string>();
            LogContext.LogWriter().Write("Reading existing sync list");
            // Existing entries are read first so the new file can be filtered against them.
            StreamReader streamReader1 = new StreamReader(path2);
            try
            {
                string str;
                while ((str = streamReader1.ReadLine()) != null)
                {
                    string item = str.Trim();
                    // Blank lines and lines starting with ';' are ignored. Entries are compared
                    // trimmed and case-sensitive.
                    if (!string.IsNullOrEmpty(item) && !item.StartsWith(";"))
                    {
                        LogContext.LogWriter().Write("line == {0}", new object[1] { (object)item });
                        stringList1.Add(item);
                    }
                }
            }
            finally
            {
                if (streamReader1 != null)
                    streamReader1.Dispose();
            }
            LogContext.LogWriter().Write("Found {0} items in existing list", new object[1] { (object)stringList1.Count });
            List<string> stringList2 = new List<string>();
            LogContext.LogWriter().Write("Reading new sync list");
            StreamReader streamReader2 = new StreamReader(path1);
            try
            {
                string str;
                while ((str = streamReader2.ReadLine()) != null)
                {
                    string item = str.Trim();
                    // Only the existing list is checked. A line repeated in the new file and
                    // absent from the existing list is appended once for each time it appears.
                    if (!string.IsNullOrEmpty(item) && !item.StartsWith(";") && !stringList1.Contains(item))
                    {
                        LogContext.LogWriter().Write("line == {0}", new object[1] { (object)item });
                        stringList2.Add(item);
                    }
                }
            }
            finally
            {
                if (streamReader2 != null)
                    streamReader2.Dispose();
            }
            LogContext.LogWriter().Write("Number of new items found: {0}", new object[1] { (object)stringList2.Count });
            if (stringList2.Count == 0)
                return;
            LogContext.LogWriter().Write("Adding new items to the sync file");
            // The file is opened in append mode, so existing entries and comment lines are kept as
            // they are.
            StreamWriter streamWriter = new StreamWriter(path2, true);
            try
            {
                foreach (string str in stringList2)
                    streamWriter.WriteLine(str);
            }
            finally
            {
                if (streamWriter != null)
                    streamWriter.Dispose();
            }
            LogContext.LogWriter().Write("Items added");
        }
    }
}
