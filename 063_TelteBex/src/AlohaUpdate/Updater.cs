/*
 * Applies a staged update: files waiting under rootDirectory\Atg\NewUpdates are moved into their
 * install folders while the ATGService service is stopped, sync-list entries are merged, and the
 * service is started again. The constructor resolves alohaFolder from environment variables.
 * DoUpdate then calls InitializeFolders, StopService, MoveUpdatedFiles, UpdateSyncList and
 * StartService in that order. InitializeFolders must come before MoveUpdatedFiles because it
 * builds the updateFolders map that the move reads. Every path the class builds shares
 * rootDirectory and alohaFolder, and all progress goes to the static LogContext writer.
 */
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
    internal class Updater
    {
        /// <summary>
        /// Base folder for every source and destination path; LogContext.Main passes
        /// Environment.CurrentDirectory.
        /// </summary>
        private string rootDirectory;
        /// <summary>
        /// Substituted as {1} in path formats; IBERROOT supplies it whole, while IBERDIR and
        /// LOCALDIR supply only their last path segment.
        /// </summary>
        private string alohaFolder;
        /// <summary>
        /// Key to destination path format; the key also names the staged subfolder under
        /// Atg\NewUpdates. {0} is rootDirectory and {1} alohaFolder; formats without {1} ignore it.
        /// </summary>
        private Dictionary<string, string> updateFolders;

        public Updater(string rootDirectory)
        {
            this.rootDirectory = rootDirectory;
            SetAlohaFolder();
        }

        /// <summary>
        /// Precedence is IBERROOT, then IBERDIR, then LOCALDIR, then the literal default; the first
        /// variable that is set and non-empty wins and later ones are not read. For example, with
        /// IBERROOT unset and IBERDIR = "D:\Pos\Main", the result is "Main".
        /// </summary>
        private void SetAlohaFolder()
        {
            string value = Environment.GetEnvironmentVariable("IBERROOT");
            if (!string.IsNullOrEmpty(value))
            {
                alohaFolder = value;
                LogContext.LogWriter().Write("Set Aloha Folder to {0} from {1}", new object[2] { alohaFolder, "IBERROOT" });
                return;
            }
            value = Environment.GetEnvironmentVariable("IBERDIR");
            if (!string.IsNullOrEmpty(value))
            {
                // Splits on the platform separator ('\' on Windows) and keeps the last element, so
                // only the final folder name is used.
                string[] parts = value.Split(new char[1] { Path.DirectorySeparatorChar });
                if (parts.Length > 0)
                {
                    alohaFolder = parts[parts.Length - 1];
                    LogContext.LogWriter().Write("Set Aloha Folder to {0} from {1}", new object[2] { alohaFolder, "IBERDIR" });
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
                    LogContext.LogWriter().Write("Set Aloha Folder to {0} from {1}", new object[2] { alohaFolder, "LOCALDIR" });
                    return;
                }
            }
            // Reached only when none of the three variables is set; this is logged as a warning,
            // not raised.
            alohaFolder = "Aloha";
            LogContext.LogWriter().Write(LogSeverityLevel.Warning, "Set Aloha Folder to Default Aloha");
        }

        /// <summary>
        /// The service and its gateway processes are stopped before any file is replaced and
        /// started only afterwards. An exception from any step is caught and logged here, and the
        /// remaining steps, StartService included, are skipped.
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
                LogContext.LogWriter().WriteException("UpdateAtg.DoUpdate", ex, null, 0);
            }
        }

        private void InitializeFolders()
        {
            // Rebuilt on every call. With rootDirectory "C:\Pos" and alohaFolder "Main", key
            // AlohaBin maps C:\Pos\Atg\NewUpdates\AlohaBin to C:\Pos\Main\Bin.
            updateFolders = new Dictionary<string, string>();
            updateFolders.Add("AlohaBin", "{0}\\{1}\\Bin");
            updateFolders.Add("ExtDataRser", "{0}\\{1}\\ExtData\\Rser");
            updateFolders.Add("Bin", "{0}\\Atg\\Bin");
            updateFolders.Add("PlugIns", "{0}\\Atg\\Bin\\PlugIns");
            updateFolders.Add("Update", "{0}\\Atg\\Update");
        }

        /// <summary>
        /// Requests the stop, waits up to 60 seconds for Stopped, then kills leftover
        /// AlohaTransactionGateway processes. If the service is already Stopped, the method returns
        /// at once, so the process sweep runs only after a stop request.
        /// </summary>
        private void StopService()
        {
            ServiceController serviceController = new ServiceController("ATGService");
            if (serviceController.Status != ServiceControllerStatus.Stopped)
            {
                LogContext.LogWriter().Write("Stopping {0}", new object[1] { "ATGService" });
                serviceController.Stop();
            }
            else
            {
                LogContext.LogWriter().Write("Service {0} was status {1}", new object[2] { "ATGService", serviceController.Status });
                return;
            }
            TimeSpan timeout = TimeSpan.FromSeconds(60.0);
            serviceController.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
            if (serviceController.Status == ServiceControllerStatus.Stopped)
                LogContext.LogWriter().Write("Stopped");
            else
                LogContext.LogWriter().Write(LogSeverityLevel.Warning, "Timeout of {0} seconds exceeded", new object[1] { 60 });
            // Each process of that name still alive after the service stop is killed in turn; when
            // none exist, only a log line is written.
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
                        // Kill throws Win32Exception when the process cannot be terminated, for
                        // example while it is already terminating; this is logged and the wait
                        // below still runs.
                        try
                        {
                            process.Kill();
                        }
                        catch (Win32Exception ex)
                        {
                            LogContext.LogWriter().Write("Kill Process called on terminating process");
                        }
                        // Waits at most 10000 ms per process; one that outlives this is only
                        // logged and the update goes on.
                        process.WaitForExit(10000);
                        if (!process.HasExited)
                            LogContext.LogWriter().Write(LogSeverityLevel.Warning, "Process Kill Timeout reached!");
                    }
                }
            }
            else
                LogContext.LogWriter().Write("No AlohaTransactionGateway processes found");
        }

        /// <summary>
        /// Moves, not copies, the top-level files of each staged folder into their destination, so
        /// the handled files leave NewUpdates. GetFiles lists direct files only, so staged
        /// subfolders are not visited.
        /// </summary>
        private void MoveUpdatedFiles()
        {
            int fileCount = 0;
            LogContext.LogWriter().Write("Moving updated files");
            foreach (string key in updateFolders.Keys)
            {
                string sourceDir = string.Format("{0}\\Atg\\NewUpdates\\{1}", rootDirectory, key);
                LogContext.LogWriter().Write("sourceDir == {0}", new object[1] { sourceDir });
                string destDir = string.Format(updateFolders[key], rootDirectory, alohaFolder);
                LogContext.LogWriter().Write("destDir == {0}", new object[1] { destDir });
                // Created even when no staged folder exists, so every mapped destination exists
                // after this step.
                if (!Directory.Exists(destDir))
                {
                    LogContext.LogWriter().Write("Creating Destination Directory");
                    Directory.CreateDirectory(destDir);
                }
                DirectoryInfo sourceDirInfo = new DirectoryInfo(sourceDir);
                if (sourceDirInfo.Exists)
                {
                    LogContext.LogWriter().Write("Update Directory found, processing");
                    foreach (FileInfo file in sourceDirInfo.GetFiles())
                    {
                        string destName = Path.Combine(destDir, file.Name);
                        LogContext.LogWriter().Write("destName == {0}", new object[1] { destName });
                        FileInfo destFile = new FileInfo(destName);
                        // radacctl.lic replaces the installed copy only when the staged copy is
                        // longer. For example, an installed file of 2048 bytes and a staged file
                        // of 1024 bytes leaves both in place. With no installed copy, the staged
                        // file is moved in.
                        if (file.Name == "radacctl.lic")
                        {
                            if (destFile.Exists)
                            {
                                if (destFile.Length < file.Length)
                                {
                                    destFile.Delete();
                                    file.MoveTo(destName);
                                }
                            }
                            else
                                file.MoveTo(destName);
                        }
                        else if (file.Name == "FOHAdmBatch.dat")
                        {
                            // FOHAdmBatch.dat always replaces the installed copy and then gets the
                            // current time as its last-write time.
                            if (destFile.Exists)
                            {
                                LogContext.LogWriter().Write("Deleting existing file");
                                destFile.Delete();
                            }
                            file.MoveTo(destName);
                            // MoveTo repoints this FileInfo to destName, so the installed file
                            // gets the timestamp.
                            file.LastWriteTime = DateTime.Now;
                        }
                        else
                        {
                            // The existing target is deleted first because FileInfo.MoveTo throws
                            // IOException when the target exists.
                            if (destFile.Exists)
                            {
                                LogContext.LogWriter().Write("Deleting existing file");
                                destFile.Delete();
                            }
                            file.MoveTo(destName);
                        }
                        // Counts every file examined, including a license file left unmoved.
                        ++fileCount;
                    }
                }
            }
            LogContext.LogWriter().Write("Moved {0} files", new object[1] { fileCount });
        }

        /// <summary>
        /// Issues the start request and returns without waiting for the Running status.
        /// </summary>
        private void StartService()
        {
            LogContext.LogWriter().Write("Starting {0}", new object[1] { "ATGService" });
            new ServiceController("ATGService").Start();
        }

        /// <summary>
        /// Finds the process hosting the named service through WMI, where the ProcessId of the
        /// Win32_Service row with that Name is passed to Process.GetProcessById, and kills it.
        /// Lookup-by-id and Kill failures are caught and logged per matching service.
        /// </summary>
        private static void KillService(string name)
        {
            LogContext.LogWriter().Write("Entered KillService");
            // Escapes backslashes and single quotes for the WQL string literal and treats null as
            // empty; for example, a'b becomes a\'b inside Name='...'.
            string serviceName = (name ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
            string query = string.Format("SELECT ProcessId FROM Win32_Service WHERE Name='{0}'", serviceName);
            foreach (ManagementObject managementObject in new ManagementObjectSearcher(query).Get())
            {
                uint processId = (uint)managementObject["ProcessId"];
                LogContext.LogWriter().Write("Service Process Id: {0}", new object[1] { processId });
                Process process = null;
                try
                {
                    // ArgumentException means no process has that id; process then stays null and
                    // the kill block does nothing.
                    process = Process.GetProcessById((int)processId);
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
                    LogContext.LogWriter().Write("Process was already terminated");
                }
                catch (Exception ex)
                {
                    LogContext.LogWriter().WriteException("UpdateAtg.KillService", ex, null, 0);
                }
            }
        }

        /// <summary>
        /// Appends to &lt;alohaFolder&gt;\Bin\syncinclusionlist.cfg the lines from
        /// Atg\Bin\AtgSyncInclude.txt that it lacks. In both files, lines are trimmed and blank or
        /// ';' lines are skipped, and matching is exact and case-sensitive. For example, a target
        /// holding A and an include file holding A and B causes only B to be appended.
        /// </summary>
        private void UpdateSyncList()
        {
            string includeListPath = string.Format("{0}\\Atg\\Bin\\AtgSyncInclude.txt", rootDirectory);
            string syncListPath = string.Format("{0}\\{1}\\Bin\\syncinclusionlist.cfg", rootDirectory, alohaFolder);
            // A missing file is not an error: the step logs and returns, leaving the list
            // untouched.
            if (!File.Exists(syncListPath))
            {
                LogContext.LogWriter().Write("{0} not found, skipping", new object[1] { syncListPath });
                return;
            }
            if (!File.Exists(includeListPath))
            {
                LogContext.LogWriter().Write("{0} not found, skipping", new object[1] { includeListPath });
                return;
            }
            LogContext.LogWriter().Write("Updating Sync List {0} with {1}", new object[2]
      {
          syncListPath,
          includeListPath
      });
            List<string> existingItems = new List<string>();
            LogContext.LogWriter().Write("Reading existing sync list");
            // The existing list is read fully and its reader disposed before the writer opens the
            // same file.
            StreamReader existingReader = new StreamReader(syncListPath);
            try
            {
                string line;
                while ((line = existingReader.ReadLine()) != null)
                {
                    string item = line.Trim();
                    if (!string.IsNullOrEmpty(item) && !item.StartsWith(";"))
                    {
                        LogContext.LogWriter().Write("line == {0}", new object[1] { item });
                        existingItems.Add(item);
                    }
                }
            }
            finally
            {
                if (existingReader != null)
                    existingReader.Dispose();
            }
            LogContext.LogWriter().Write("Found {0} items in existing list", new object[1] { existingItems.Count });
            List<string> newItems = new List<string>();
            LogContext.LogWriter().Write("Reading new sync list");
            StreamReader newReader = new StreamReader(includeListPath);
            try
            {
                string line;
                while ((line = newReader.ReadLine()) != null)
                {
                    string item = line.Trim();
                    // Duplicates are checked only against the existing list, so a line repeated in
                    // the include file is appended once per occurrence.
                    if (!string.IsNullOrEmpty(item) && !item.StartsWith(";") && !existingItems.Contains(item))
                    {
                        LogContext.LogWriter().Write("line == {0}", new object[1] { item });
                        newItems.Add(item);
                    }
                }
            }
            finally
            {
                if (newReader != null)
                    newReader.Dispose();
            }
            LogContext.LogWriter().Write("Number of new items found: {0}", new object[1] { newItems.Count });
            if (newItems.Count == 0)
                return;
            LogContext.LogWriter().Write("Adding new items to the sync file");
            // Append mode keeps the existing content, comments included, and adds the entries at
            // the end.
            StreamWriter streamWriter = new StreamWriter(syncListPath, true);
            try
            {
                foreach (string line in newItems)
                    streamWriter.WriteLine(line);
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
