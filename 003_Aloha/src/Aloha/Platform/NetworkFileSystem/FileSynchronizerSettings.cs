/*
 * Holds the options FileSynchronizer reads: a master off switch, the local root, the bin and
 * new-bin folder pair, an ordered list of copy steps and a list of file patterns to skip. The Add
 * methods build each step through the FileSynchronizationStep constructor, so a rooted folder is
 * rejected with an exception at configuration time.
 */
using System.Collections.Generic;

namespace Aloha.Platform.NetworkFileSystem
{
    public class FileSynchronizerSettings
    {
        public FileSynchronizerSettings()
        {
            // Both lists start empty rather than null, so the synchronizer can iterate them with
            // no null checks.
            FileSynchronizationSteps = new List<FileSynchronizationStep>();
            IgnoreFiles = new List<string>();
        }

        public void AddFileSynchronization(string filename, string folder)
        {
            AddFileSynchronization(filename, folder, folder);
        }

        public void AddFileSynchronization(string filename, string sourceFolder, string destinationFolder)
        {
            FileSynchronizationStep step = new FileSynchronizationStep(filename, sourceFolder, destinationFolder);
            FileSynchronizationSteps.Add(step);
        }

        /// <summary>
        /// Same folder on both sides, with DeleteLocal on, so local files matching the pattern that
        /// the server lacks are removed.
        /// </summary>
        public void AddFileSynchronizationWithDelete(string filename, string folder)
        {
            FileSynchronizationStep step = new FileSynchronizationStep(filename, folder);
            step.DeleteLocal = true;
            FileSynchronizationSteps.Add(step);
        }

        /// <summary>
        /// Patterns use * and ? wildcards and are matched case-insensitively against bare file
        /// names by RemoteFileClient.IgnoreFile.
        /// </summary>
        public void AddIgnoreFile(string fileSpec)
        {
            IgnoreFiles.Add(fileSpec);
        }
        
        public bool DisableFileSynchronization { get; set; }

        public string LocalRootFolder { get; set; }

        public string BinFolder { get; set; }

        /// <summary>
        /// Bin folder syncing runs only when both BinFolder and NewBinFolder are set; changed files
        /// land here while BinFolder is used for comparison.
        /// </summary>
        public string NewBinFolder { get; set; }

        internal List<FileSynchronizationStep> FileSynchronizationSteps { get; private set; }

        internal List<string> IgnoreFiles { get; private set; }
    }
}
