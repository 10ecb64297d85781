using System.IO;

namespace Aloha.Platform.NetworkFileSystem
{
    public class FileSynchronizer
    {
        public FileSynchronizer(FileSynchronizerSettings settings)
        {
            Settings = settings;
        }

        //
        // Synchronizes client machine with their server over the fileserver.
        //
        // This return true if it had to update the bin folder.
        //
        public bool SynchronizeLocalFilesWithServer(RemoteFileClient fileserver)
        {
            if (Settings.DisableFileSynchronization)
            {
                TraceLogger.Info("File synchronization with server is disabled");
                return false;
            }
            if (fileserver == null)
            {
                TraceLogger.Error("File synchronization server not specified");
                return false;
            }
            bool binFolderSynced = false;

            if (Settings.BinFolder != null && Settings.NewBinFolder != null)
            {
                // Synchronize binary folder.
                // This is the one exception of the "copy to a new folder/move to the real folder" rule,
                // Because we can use 'OK' file to guarantee safety for binary folder, unlike the resource files.
                TraceLogger.Info("Synchronizing Bin folder with server...");

                string serverBinFolder = Settings.BinFolder;
                string localBinFolder = Path.Combine(LocalRootFolder, Settings.BinFolder);
                string localNewBinFolder = Path.Combine(LocalRootFolder, Settings.NewBinFolder);

                string doneFile = Path.Combine(localNewBinFolder, "OK");
                if (File.Exists(doneFile))
                {
                    File.Delete(doneFile);
                }
                if (fileserver.SynchronizeFolderToNewFolder(serverBinFolder, localBinFolder, localNewBinFolder, Settings.IgnoreFiles))
                {
                    binFolderSynced = true;
                    StreamWriter sw = File.CreateText(doneFile);
                    sw.Close();
                }
                // Now that it's safe to do, switching to the new bin folder will happen in the caller.
                // Without restart.
            }

            foreach (FileSynchronizationStep step in Settings.FileSynchronizationSteps)
            {
                TraceLogger.Info("Synchronizing {0} with server...", Path.Combine(step.DestinationFolder, step.Filename));
                string destFolder = Path.Combine(Settings.LocalRootFolder, step.DestinationFolder);
                fileserver.SynchronizeFiles(step.Filename, step.SourceFolder, destFolder, step.DeleteLocal);
            }

            return binFolderSynced;
        }

        FileSynchronizerSettings Settings { get; set; }

        string LocalRootFolder { get { return Settings.LocalRootFolder; } }
    }
}
