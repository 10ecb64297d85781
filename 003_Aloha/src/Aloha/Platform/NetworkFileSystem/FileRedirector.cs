/*
 * Routes file operations either to a folder on local disk or to a RemoteFileClient, depending on
 * which constructor built the instance. Each method tries LocalRootFolder first, then Fileserver.
 * When neither is set, as after Shutdown on a remote-backed instance, methods return null or false
 * or do nothing. Local names go through GetLocalFilename, which resolves them against the root
 * folder and refuses any that land outside it.
 */
using System;
using System.IO;

namespace Aloha.Platform.NetworkFileSystem
{
    public class FileRedirector
    {
        public FileRedirector(string localRootFolder)
        {
            LocalRootFolder = localRootFolder;
        }

        public FileRedirector(RemoteFileClient fileserver)
        {
            Fileserver = fileserver;
        }

        /// <summary>
        /// Shuts down the remote client once and clears it, so repeat calls return early. Instances
        /// built on a local folder are unaffected.
        /// </summary>
        public void Shutdown()
        {
            if (Fileserver == null)
            {
                return;
            }
            Fileserver.Shutdown();
            Fileserver = null;
        }

        /// <summary>
        /// The caller owns the returned stream and must dispose it. Null comes back only when
        /// neither backend is set.
        /// </summary>
        public Stream OpenFile(string filename, FileMode mode, FileAccess access, FileShare share)
        {
            if (LocalRootFolder != null)
            {
                string localFilename = GetLocalFilename(filename);
                const int bufferSize = 8192;    // Default buffer size for .NET FileStream is 4096.
                return new FileStream(localFilename, mode, access, share, bufferSize);
            }
            else if (Fileserver != null)
            {
                return Fileserver.OpenFile(filename, mode, access, share);
            }
            return null;
        }

        /// <summary>
        /// Locally, a missing file yields null instead of an exception. The result is always count
        /// bytes long, and any bytes a read near the end of file does not fill stay zero.
        /// </summary>
        public byte[] BulkFileRead(string filename, FileMode mode, FileAccess access, FileShare share, int position, int count)
        {
            if (LocalRootFolder != null)
            {
                if (!FileExists(filename))
                {
                    return null;
                }

                using (Stream fileStream = OpenFile(filename, mode, access, share))
                {
                    if (fileStream == null)
                    {
                        return null;
                    }

                    byte[] data = new byte[count];
                    fileStream.Seek(position, SeekOrigin.Begin);
                    fileStream.Read(data, 0, count);
                    fileStream.Close();
                    return data;
                }
            }
            else if (Fileserver != null)
            {
                return Fileserver.BulkFileRead(filename, mode, access, share, position, count);
            }
            return null;
        }

        public bool FileExists(string filename)
        {
            if (LocalRootFolder != null)
            {
                string localFilename = GetLocalFilename(filename);
                return File.Exists(localFilename);
            }
            else
            {
                // With no file server left, for example after Shutdown, this reports false instead
                // of throwing.
                return Fileserver != null && Fileserver.FileExists(filename);
            }
        }

        public void DeleteFile(string filename)
        {
            if (LocalRootFolder != null)
            {
                string localFilename = GetLocalFilename(filename);
                File.Delete(localFilename);
            }
            else if (Fileserver != null)
            {
                Fileserver.DeleteFile(filename);
            }
        }

        public void Rename(string oldFilename, string newFilename)
        {
            if (LocalRootFolder != null)
            {
                string oldLocalFilename = GetLocalFilename(oldFilename);
                string newLocalFilename = GetLocalFilename(newFilename);
                File.Move(oldLocalFilename, newLocalFilename);
            }
            else if (Fileserver != null)
            {
                Fileserver.Rename(oldFilename, newFilename);
            }
        }

        /// <summary>
        /// Locally, a missing file gives null. Remotely, the name must match exactly one entry;
        /// zero or several matches give null.
        /// </summary>
        public RemoteFileInfo GetFileInfo(string filename)
        {
            if (LocalRootFolder != null)
            {
                string localFilename = GetLocalFilename(filename);
                FileInfo fileInfo = new FileInfo(localFilename);
                if (fileInfo.Exists)
                {
                    return new RemoteFileInfo(fileInfo);
                }
                return null;
            }
            else if (Fileserver != null)
            {
                RemoteFileInfo[] fileInfos = Fileserver.GetFiles(filename);
                if (fileInfos != null && fileInfos.Length == 1)
                {
                    return fileInfos[0];
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// Resolves filename against the root folder, with an empty root meaning the current
        /// directory, and throws UnauthorizedAccessException if the result escapes it. For example,
        /// with root /srv/data, "../etc/x" resolves to /srv/etc/x and throws. A rooted filename
        /// replaces the root in Path.Combine and is then checked the same way.
        /// </summary>
        private string GetLocalFilename(string filename)
        {
            string rootFolder = Path.GetFullPath(string.IsNullOrEmpty(LocalRootFolder) ? "." : LocalRootFolder);
            string localFilename = Path.GetFullPath(Path.Combine(rootFolder, filename));
            // Adding the trailing separator stops a sibling such as /srv/data2/f from passing as
            // being under /srv/data. The comparison ignores case.
            string rootPrefix = rootFolder.EndsWith(Path.DirectorySeparatorChar.ToString()) ? rootFolder : rootFolder + Path.DirectorySeparatorChar;
            if (!localFilename.StartsWith(rootPrefix, StringComparison.OrdinalIgnoreCase))
            {
                throw new UnauthorizedAccessException(string.Format("File '{0}' is outside the root folder.", filename));
            }
            return localFilename;
        }

        private string LocalRootFolder { get; set; }

        private RemoteFileClient Fileserver { get; set; }
    }
}
