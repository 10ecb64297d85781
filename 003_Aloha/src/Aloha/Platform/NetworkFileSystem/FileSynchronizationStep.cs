/*
 * Describes one file-copy job for the synchronizer: a file name or search pattern, the server
 * folder it comes from, the local folder it goes to, and whether local files the server no longer
 * lists are removed. Both folders must be relative, since the synchronizer joins the destination
 * onto its local root.
 */
using System;
using System.IO;

namespace Aloha.Platform.NetworkFileSystem
{
    class FileSynchronizationStep
    {
        /// <summary>
        /// Uses the same relative folder on the server and locally, for example "Data" on both
        /// sides.
        /// </summary>
        public FileSynchronizationStep(string filename, string folder) : this(filename, folder, folder)
        {
        }

        public FileSynchronizationStep(string filename, string sourceFolder, string destinationFolder)
        {
            // A leading separator marks a rooted path and is rejected, for example "\Data" is
            // refused while "Data\Sub" is accepted. An empty string fails on the index with
            // IndexOutOfRangeException, and null fails with NullReferenceException, before any
            // check runs.
            if (sourceFolder[0] == Path.DirectorySeparatorChar)
            {
                throw new ApplicationException(string.Format("FileSynchronizationStep: Invalid relative path {0}", sourceFolder));
            }
            if (destinationFolder[0] == Path.DirectorySeparatorChar)
            {
                throw new ApplicationException(string.Format("FileSynchronizationStep: Invalid relative path {0}", destinationFolder));
            }
            Filename = filename;
            SourceFolder = sourceFolder;
            DestinationFolder = destinationFolder;
        }

        public string Filename { get; private set; }

        public string SourceFolder { get; private set; }

        public string DestinationFolder { get; private set; }

        /// <summary>
        /// Passed to RemoteFileClient.SynchronizeFiles as deleteLocal; it stays false unless set,
        /// as AddFileSynchronizationWithDelete does.
        /// </summary>
        public bool DeleteLocal { get; set; }
    }
}
