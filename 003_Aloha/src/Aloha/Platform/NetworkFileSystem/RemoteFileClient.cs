/*
 * Talks to a remote file server over one TCP connection using length-prefixed request and reply
 * messages, and builds a remote file API and a one-way folder synchronizer on top of it. Every
 * operation fills in a request message and goes through SendMessage, which connects lazily, writes
 * the request, reads exactly one reply and checks its type, so replies pair with requests only by
 * order. Connection state lives in Client and m_IsConnected. A communication failure closes the
 * socket and puts in a fresh TcpClient, so the next call reconnects. OpenFile wraps a server-side
 * file id in a buffered stream, and the copy helpers move whole files through such streams.
 * InternalSynchronize compares a local and a remote listing, copies remote files that are absent
 * locally or differ, optionally deletes local extras, and on failure empties the staging folder.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Aloha.Platform.NetworkFileSystem
{
    /// <summary>
    /// The client will connect to the server over a single socket.  The
    /// server allows only one connection at a time.  This means that there
    /// is no need to manage the stream being singly occupied on the client.
    /// </summary>
    public class RemoteFileClient
    {
        /// <summary>
        /// No connection is made here; the first SendMessage connects. IsDebugging is static, so
        /// building any instance while DEBUGNFS is reported turns tracing on for every instance,
        /// and nothing here turns it off again.
        /// </summary>
        public RemoteFileClient(string server, int port)
        {
            FenvivanSerializer = new Serialization.AlohaSerializer(false);
            FenvivanSerializer.SupportReferences = false;
            ServerName = server;
            Port = port;
            Client = new TcpClient();
            if (FenvivanEnvironment.GetEnvironmentVariable("DEBUGNFS") != null)
            {
                IsDebugging = true;
            }
        }

        /// <summary>
        /// One serializer instance handles every request and reply on this client, writing and
        /// reading RemoteFileMessage values with a length prefix so each message boundary on the
        /// stream is known.
        /// </summary>
        Serialization.AlohaSerializer FenvivanSerializer { get; set; }

        //
        // Connect to the remote server.
        //
        private void Connect()
        {
            // Returning early avoids connecting a live socket twice. Reading IsConnected may also
            // replace a dropped TcpClient as a side effect.
            if (IsConnected)
            {
                return;
            }
            try
            {
                TraceLogger.Info("Connecting to {0}:{1}...", ServerName, Port);
                Client.Connect(ServerName, Port);
                // Disabling Nagle's algorithm sends each small request immediately instead of
                // holding it back, which matters because every call blocks waiting for its reply.
                Client.NoDelay = true;
                // The flag is set only after Connect succeeds, so a failed attempt leaves the
                // client marked disconnected and the next call tries again.
                m_IsConnected = true;
            }
            catch (Exception e)
            {
                // Whatever RethrowIfCritical lets through is wrapped in a RemoteFileException that
                // names the host, port and original message, with the original kept as the inner
                // exception.
                ExceptionHandler.RethrowIfCritical(e);
                // Let the caller handle this error.
                throw new RemoteFileException(String.Format("RemoteFileClient: Failed to connect to {0}:{1}.  {2}",
                    ServerName, Port, e.Message), e);
            }
        }

        /// <summary>
        /// Disconnect leaves Client null, so a fresh TcpClient is created here. The new port is
        /// only used when the next SendMessage connects lazily.
        /// </summary>
        public void ChangePort(int port)
        {
            Port = port;
            Disconnect();
            Client = new TcpClient();
        }

        //
        // Disconnect from the fileserver.  This doesn't tell the server to
        // shutdown, just to close the client socket.
        //
        private void Disconnect()
        {
            if (Client != null)
            {
                try
                {
                    // Both the underlying Socket and the TcpClient wrapper are closed.
                    Client.Client.Close();
                    Client.Close();
                }
                catch (Exception ex)
                {
                    // A close error is logged and handed to ExceptionHandler; when that handler
                    // returns, execution continues, so Client is cleared and the flag reset even
                    // though closing failed.
                    TraceLogger.Error("RemoteFileClient: Disconnect: {0}", ex.Message);
                    ExceptionHandler.RethrowIfCritical(ex);
                }
                // A null Client is what makes IsConnected report false. Code that wants to talk
                // again must assign a new TcpClient, as ChangePort, SendMessage and IsConnected
                // do.
                Client = null;
            }
            m_IsConnected = false;
        }

        //
        // Tell the remote fileserver to shutdown.  The protocol doesn't know
        // how to do this so we just tell each one connected, to disconnect.
        // There should be only one at any time.
        //
        public void Shutdown()
        {
            // With Client already null there is nothing to close and no log line is written.
            if (Client != null)
            {
                TraceLogger.Info("Shutting down connection to {0}:{1}...", ServerName, Port);
                Disconnect();
            }
        }

        //
        // Shortcut for writing request/response pairs.
        //
        RemoteFileMessage SendMessage(string methodName, RemoteFileMessage request, Type expectedResponseType)
        {
            _debug = false;
            if (_debug)
            {
                TraceLogger.Info("SendMessage: {0} {1} {2}", methodName, request.GetType().Name, expectedResponseType.Name);
            }
            // The connection opens lazily on the first message, and again after a failure has
            // replaced the socket.
            if (!IsConnected)
            {
                Connect();
            }

            try
            {
                NetworkStream stream = Client.GetStream();
                if (_debug)
                {
                    TraceLogger.Info("SendMessage: 2");
                }
                // Request and reply share one NetworkStream. The request is written in full, then
                // this call blocks until the server's length-prefixed reply has been read. Because
                // pairing depends only on order, two overlapping calls on one instance would read
                // each other's replies.
                FenvivanSerializer.SerializeWithLengthPrefix<RemoteFileMessage>(stream, request);
                if (_debug)
                {
                    TraceLogger.Info("SendMessage: 3");
                }
                RemoteFileMessage response = FenvivanSerializer.DeserializeWithLengthPrefix<RemoteFileMessage>(stream);
                if (_debug)
                {
                    TraceLogger.Info("SendMessage: 4");
                }

                // A reply of the wrong type raises a plain Exception, which falls to the general
                // catch below and resets the connection. An ErrorMessage reply raises
                // RemoteFileException instead, which leaves the connection open.
                CheckForExpectedResponse(methodName, response, expectedResponseType);
                if (_debug)
                {
                    TraceLogger.Info("SendMessage: 5");
                }
                return response;
            }
            catch (RemoteFileException)
            {
                // Not something wrong with communication.  Just a remote exception.
                // So just rethrow.
                throw;
            }
            catch (Exception)
            {
                // For now, seems to be the best way to fail.
                Disconnect();
                // Disconnect leaves Client null, so a new TcpClient is made here. The next call
                // then reconnects through Connect before it sends.
                Client = new TcpClient();
                throw;
            }
        }

        /// <summary>
        /// IsInstanceOfType accepts the expected type or any subclass of it.
        /// </summary>
        static void CheckForExpectedResponse(string methodName, RemoteFileMessage response, Type expectedType)
        {
            if (expectedType.IsInstanceOfType(response))
            {
                return;
            }
            // The server's error text is put into the RemoteFileException message together with
            // the calling method name.
            if (response is ErrorMessage)
            {
                ErrorMessage error = response as ErrorMessage;
                throw new RemoteFileException(String.Format("RemoteFileClient: {0}: Server returned error '{1}'",
                    methodName, error.Message));
            }

            throw new Exception(String.Format("RemoteFileClient: {0}: Unexpected response type {1}",
                methodName, response.GetType()));
        }

        //
        // Request the remote server to give info on the remote directory files.
        //
        public RemoteFileInfo[] GetFiles(string folder)
        {
            // InternalSynchronize passes either a folder or a folder joined with a file name or
            // pattern here.
            GetFilesRequest request = new GetFilesRequest();
            request.Folder = folder;
            if (IsDebugging)
            {
                TraceLogger.Info("GetFiles({0}):", folder);
            }

            // The profiler timer covers only the network round trip, not building the request or
            // reading the result.
            FenvivanProfiler.Instance.StartTimer("RemoteFileClient.SendMessage");
            RemoteFileMessage response = SendMessage("GetFiles", request, typeof(GetFilesResponse));
            FenvivanProfiler.Instance.StopTimer("RemoteFileClient.SendMessage");

            GetFilesResponse realResponse = response as GetFilesResponse;
            if (IsDebugging)
            {
                // Files can come back null; the trace prints NULL for that case, and the method
                // returns it unchanged.
                if (realResponse.Files == null)
                {
                    TraceLogger.Info("  NULL");
                }
                else if(realResponse.Files.Length == 0)
                {
                    TraceLogger.Info("  EMPTY");
                }
                else
                {
                    foreach (RemoteFileInfo rfi in realResponse.Files)
                    {
                        TraceLogger.Info("  {0}\t{1}", rfi.Name, rfi.Length);
                    }
                }
            }
            // The array is returned as received, null included. CreateRemoteFileDictionary later
            // treats null as an empty listing.
            return realResponse.Files;
        }

        /// <summary>
        /// Public form that drops the file info the private overload fills in.
        /// </summary>
        public Stream OpenFile(string relativePath, FileMode mode, FileAccess access, FileShare share)
        {
            RemoteFileInfo fileInfo;
            return OpenFile(relativePath, mode, access, share, out fileInfo);
        }
        
        //
        // Opens the file remotely and returns a Stream to the file.  This stream
        // can then be used to read and write to this file.  This always opens with sharing
        // enabled for reading and writing with other processes.  This means that a server
        // has to resync a file state before any action.
        //
        Stream OpenFile(string relativePath, FileMode mode, FileAccess access, FileShare share, out RemoteFileInfo fileInfo)
        {
            if (IsDebugging)
            {
                TraceLogger.Info("RemoteFileClient: Open {0}", relativePath);
            }
            // Each argument replaces the corresponding OpenFileRequest default.
            OpenFileRequest request = new OpenFileRequest();
            request.Filename = relativePath;
            request.Mode = mode;
            request.Access = access;
            request.Share = share;
            FenvivanProfiler.Instance.StartTimer("RemoteFileClient.SendMessage");
            RemoteFileMessage response = SendMessage("OpenFile", request, typeof(OpenFileResponse));
            FenvivanProfiler.Instance.StopTimer("RemoteFileClient.SendMessage");

            OpenFileResponse openResponse = response as OpenFileResponse;
            // Access is split into two flags for the stream: FileAccess.Write gives canRead false
            // and canWrite true, and ReadWrite sets both to true.
            bool canRead = access == FileAccess.Read || access == FileAccess.ReadWrite;
            bool canWrite = access == FileAccess.Write || access == FileAccess.ReadWrite;
            // The stream is built from this client, the server's file id and the length the server
            // reported at open time.
            RemoteFileStream stream = new RemoteFileStream(this, openResponse.FileId,
                openResponse.Length, canRead, canWrite);
            // fileInfo is taken from the open reply rather than from a directory listing, so it
            // describes the file as it was when opened.
            fileInfo = new RemoteFileInfo();
            fileInfo.Name = relativePath;
            fileInfo.Length = openResponse.Length;
            fileInfo.Attributes = openResponse.Attributes;
            fileInfo.LastWriteTimeUtc = openResponse.LastWriteTimeUtc;
            // A 200000-byte BufferedStream sits in front of the remote stream, so many small reads
            // or writes by the caller become fewer, larger calls on the underlying stream.
            return new BufferedStream(stream, BufferSize);
        }

        /// <summary>
        /// data is the reply's array as received, so its length is whatever the server sent.
        /// </summary>
        internal void ReadFile(int fileId, long position, int count, out byte[] data)
        {
            if (IsDebugging)
            {
                TraceLogger.Info("RemoteFileClient: Read {0} bytes from file {1} at {2}", count, fileId, position);
            }
            ReadFileRequest request = new ReadFileRequest();
            request.FileId = fileId;
            request.Position = position;
            request.Count = count;
            FenvivanProfiler.Instance.StartTimer("RemoteFileClient.SendMessage");
            RemoteFileMessage response = SendMessage("ReadFile", request, typeof(ReadFileResponse));
            FenvivanProfiler.Instance.StopTimer("RemoteFileClient.SendMessage");

            ReadFileResponse realResponse = response as ReadFileResponse;
            data = realResponse.Data;
        }

        //
        // Opens a file and then reads all data from it.
        //
        internal byte[] BulkFileRead(string filename, FileMode mode, FileAccess access, FileShare share, int position, int count)
        {
            if (IsDebugging)
            {
                TraceLogger.Info("RemoteFileClient: BulkReadFileToTheEnd from file {0} at {1}", filename, position);
            }
            // This needs no file id from an earlier open. Name, open options, start position and
            // count all travel in one request, so the open and the read take a single round trip.
            BulkFileReadRequest request = new BulkFileReadRequest();
            request.Filename = filename;
            request.Mode = mode;
            request.Access = access;
            request.Share = share;
            request.Position = position;
            request.Count = count;
            FenvivanProfiler.Instance.StartTimer("RemoteFileClient.SendMessage");
            // The string "BulkReadFileToTheEnd" is used only as the label in debug traces and
            // error messages.
            RemoteFileMessage response = SendMessage("BulkReadFileToTheEnd", request, typeof(BulkFileReadResponse));
            FenvivanProfiler.Instance.StopTimer("RemoteFileClient.SendMessage");

            BulkFileReadResponse realResponse = response as BulkFileReadResponse;
            return realResponse.Data;
        }

        internal void WriteFile(int fileId, long position, byte[] buffer, int offset, int count)
        {
            if (IsDebugging)
            {
                TraceLogger.Info("RemoteFileClient: Write {0} bytes to file {1} at {2}", count, fileId, position);
            }
            WriteFileRequest request = new WriteFileRequest();
            request.FileId = fileId;
            request.Position = position;
            // When the whole buffer is being written, it is sent as is with no copy. Otherwise
            // only the slice is copied: offset 10 and count 5 in a 100-byte buffer sends a new
            // 5-byte array holding bytes 10 to 14.
            if (offset == 0 && count == buffer.Length)
            {
                request.Data = buffer;
            }
            else
            {
                request.Data = new byte[count];
                Buffer.BlockCopy(buffer, offset, request.Data, 0, count);
            }
            FenvivanProfiler.Instance.StartTimer("RemoteFileClient.SendMessage");
            // The only reply accepted is a SuccessMessage; any other reply throws, so returning
            // normally means the server answered with success.
            SendMessage("WriteFile", request, typeof(SuccessMessage));
            FenvivanProfiler.Instance.StopTimer("RemoteFileClient.SendMessage");
        }

        internal void CloseFile(int fileId)
        {
            if (IsDebugging)
            {
                TraceLogger.Info("RemoteFileClient: Close {0}", fileId);
            }
            CloseFileRequest request = new CloseFileRequest();
            request.FileId = fileId;
            FenvivanProfiler.Instance.StartTimer("RemoteFileClient.SendMessage");
            // As with the other void requests here, the only check is that the reply is a
            // SuccessMessage.
            SendMessage("CloseFile", request, typeof(SuccessMessage));
            FenvivanProfiler.Instance.StopTimer("RemoteFileClient.SendMessage");
        }

        internal void FlushFile(int fileId)
        {
            if (IsDebugging)
            {
                TraceLogger.Info("RemoteFileClient: Flush {0}", fileId);
            }
            FlushFileRequest request = new FlushFileRequest();
            request.FileId = fileId;
            FenvivanProfiler.Instance.StartTimer("RemoteFileClient.SendMessage");
            SendMessage("FlushFile", request, typeof(SuccessMessage));
            FenvivanProfiler.Instance.StopTimer("RemoteFileClient.SendMessage");
        }

        public void DeleteFile(string relativePath)
        {
            if (IsDebugging)
            {
                TraceLogger.Info("RemoteFileClient: Delete {0}", relativePath);
            }
            DeleteFileRequest request = new DeleteFileRequest();
            request.Filename = relativePath;
            FenvivanProfiler.Instance.StartTimer("RemoteFileClient.SendMessage");
            SendMessage("DeleteFile", request, typeof(SuccessMessage));
            FenvivanProfiler.Instance.StopTimer("RemoteFileClient.SendMessage");
        }

        public bool FileExists(string relativePath)
        {
            if (IsDebugging)
            {
                TraceLogger.Info("RemoteFileClient: FileExists {0}", relativePath);
            }
            FileExistsRequest request = new FileExistsRequest();
            request.Filename = relativePath;
            FenvivanProfiler.Instance.StartTimer("RemoteFileClient.SendMessage");
            RemoteFileMessage response = SendMessage("FileExists", request, typeof(FileExistsResponse));
            FenvivanProfiler.Instance.StopTimer("RemoteFileClient.SendMessage");

            FileExistsResponse realResponse = response as FileExistsResponse;
            return realResponse.Exists;
        }

        /// <summary>
        /// Unlike the other operations, Rename writes no debug trace even when IsDebugging is set.
        /// </summary>
        public void Rename(string fromFilename, string toFilename)
        {
            RenameFileRequest request = new RenameFileRequest();
            request.FromFilename = fromFilename;
            request.ToFilename = toFilename;
            FenvivanProfiler.Instance.StartTimer("RemoteFileClient.SendMessage");
            SendMessage("RenameFile", request, typeof(SuccessMessage));
            FenvivanProfiler.Instance.StopTimer("RemoteFileClient.SendMessage");
        }

        internal void SetFileLength(int fileId, long length)
        {
            if (IsDebugging)
            {
                TraceLogger.Info("RemoteFileClient: SetFileLength {0} to {1}", fileId, length);
            }
            SetFileLengthRequest request = new SetFileLengthRequest();
            request.FileId = fileId;
            request.Length = length;
            FenvivanProfiler.Instance.StartTimer("RemoteFileClient.SendMessage");
            SendMessage("SetFileLength", request, typeof(SuccessMessage));
            FenvivanProfiler.Instance.StopTimer("RemoteFileClient.SendMessage");
        }

        public long CopyFromRemoteFile(string remoteFilename, string localFilename)
        {
            RemoteFileInfo fileInfo;
            
            // Restore local file in case it is system or read-only
            if (File.Exists(localFilename))
            {
                FileInfo localFileInfo = new FileInfo(localFilename);
                // A local file marked System is left untouched and 0 is returned without
                // contacting the server, so synchronization never overwrites it.
                if (((localFileInfo.Attributes & FileAttributes.System) != 0))
                {
                    return 0;
                }
                // Clearing ReadOnly lets the File.Open with FileMode.Create below overwrite the
                // file. XOR clears the bit here because it was just seen to be set.
                if ((localFileInfo.Attributes & FileAttributes.ReadOnly) != 0)
                {
                    // restore local
                    localFileInfo.Attributes ^= FileAttributes.ReadOnly;
                }
            }

            // Perform a stream copy now.
            using (Stream localStream = OpenFile(remoteFilename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, out fileInfo))
            {
                // FileMode.Create truncates an existing file, so the local file ends up holding
                // exactly the bytes read from the server.
                using (Stream remoteStream = File.Open(localFilename, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    // Since most data files are small this is actually fast.
                    byte[] byteArray = new byte[DefaultCopyBufferSize];
                    while (localStream.Position < localStream.Length) // because we can't trust localStream.read to keep getting bytes.
                    {
                        // Each chunk is at most 8192 bytes and never runs past the reported
                        // length. A 20000-byte file is read as 8192, 8192 and 3616. Only the count
                        // that Read actually returned is written.
                        int readSize = (int)Math.Min(byteArray.Length, localStream.Length - localStream.Position);
                        int read = localStream.Read(byteArray, 0, readSize);
                        remoteStream.Write(byteArray, 0, read);
                    }
                }
            }
            // The remote UTC write time from the open reply is converted to local time and set on
            // the copy. This gives the local file the server's timestamp, which the exact time
            // match described above depends on.
            FileHelper.SetFileLastWriteTime(localFilename, fileInfo.LastWriteTimeUtc.ToLocalTime());
            {
                FileInfo localInfo = new FileInfo(localFilename);
                // Attributes are applied only after the content has been written, so a ReadOnly
                // attribute coming from the server cannot block the write.
                localInfo.Attributes = fileInfo.Attributes;
                // The value returned is the size the server reported at open time, not a count of
                // bytes copied.
                return fileInfo.Length;
            }
        }

        public void CopyToRemoteFile(string localFilename, string remoteFilename)
        {
            Stream remoteStream = null;
            Stream localStream = null;
            
            try
            {
                localStream = File.Open(localFilename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                // The remote file is created or truncated with FileMode.Create and no sharing
                // requested. The local file stays open to others for read and write.
                remoteStream = OpenFile(remoteFilename, FileMode.Create, FileAccess.Write, FileShare.None);

                // Since most data files are small this is actually fast.
                byte[] byteArray = new byte[DefaultCopyBufferSize];
                while (localStream.Position < localStream.Length) // because we can't trust localStream.read to keep getting bytes.
                {
                    int readSize = (int) Math.Min(byteArray.Length, localStream.Length - localStream.Position);
                    localStream.Read(byteArray, 0, readSize);
                    remoteStream.Write(byteArray, 0, readSize);
                }
                localStream.Close();
                // Closing the remote BufferedStream writes out any bytes still in its buffer, so
                // an error in that last write still reaches the catch below.
                remoteStream.Close();
            }
            catch (Exception)
            {
                // Cleanup.
                if (localStream != null)
                {
                    localStream.Close();
                }
                if (remoteStream != null)
                {
                    remoteStream.Close();
                }
                // On failure, whichever streams were opened are closed, then the original
                // exception is rethrown unchanged.
                throw;
            }
        }

        /// <summary>
        /// Syncs only the files matching filename between remoteFolder and localFolder, in place.
        /// deleteLocal decides whether matching local files the server lacks are removed.
        /// </summary>
        public bool SynchronizeFiles(string filename, string remoteFolder, string localFolder, bool deleteLocal)
        {
            return InternalSynchronize(remoteFolder, localFolder, null, filename, deleteLocal, null);
        }

        /// <summary>
        /// Whole-folder sync in place, always deleting local files the server does not list.
        /// </summary>
        public bool SynchronizeFolder(string remoteFolder, string localFolder)
        {
            return InternalSynchronize(remoteFolder, localFolder, null, null, true, null);
        }

        /// <summary>
        /// Compares against localFolder but writes changed files into localNewFolder. Deleting
        /// local extras is on.
        /// </summary>
        public bool SynchronizeFolderToNewFolder(string remoteFolder, string localFolder, string localNewFolder)
        {
            return InternalSynchronize(remoteFolder, localFolder, localNewFolder, null, true, null);
        }

        /// <summary>
        /// Same as the three-argument form, but names matching filesToIgnore are skipped in both
        /// the copy pass and the delete pass.
        /// </summary>
        public bool SynchronizeFolderToNewFolder(string remoteFolder, string localFolder, string localNewFolder, ICollection<string> filesToIgnore)
        {
            return InternalSynchronize(remoteFolder, localFolder, localNewFolder, null, true, filesToIgnore);
        }

        /// <summary>
        /// Like the ignore-list overload, but the caller chooses whether local extras are deleted.
        /// </summary>
        public bool SynchronizeFolderToNewFolder(string remoteFolder, string localFolder, string localNewFolder, bool deleteLocalFiles, ICollection<string> filesToIgnore)
        {
            return InternalSynchronize(remoteFolder, localFolder, localNewFolder, null, deleteLocalFiles, filesToIgnore);
        }

        /// <summary>
        /// Copies from a remote file system to the local file system.  If files are missing
        /// from the local file system, they are copied.  Files are copied over if they don't
        /// match size, time and modified date.  It does not yet synchonize CRC.  The file times
        /// must be exactly equal as we copy the file time to the client.
        /// 
        /// Files that don't exist on the remote folder are deleted locally, unless deleteLocal is
        /// set to false.
        /// 
        /// NOTE: This is network heavy as a folder of 10000 would send 10,000 file names, and
        /// 10,000 file info requests.  A future update could have the server enumerate a folder
        /// and all files sub folders into a single message, but then we could not use the
        /// file stream abstraction.  I plan more thought to deal with this.
        /// </summary>
        /// <param name="remoteFolder"></param>
        /// <param name="localFolder"></param>
        private bool InternalSynchronize(string remoteFolder, string localFolder, 
            string localNewFolder, string filename, bool deleteLocal, ICollection<string> ignoreFileSpecs)
        {
            if (IsDebugging)
            {
                TraceLogger.Info("InternalSynchronize: RemoteFolder:{0} LocalFolder:{1} LocalNewFolder:{2} Filename:{3} DeleteLocal:{4}",
                    remoteFolder, localFolder, localNewFolder, filename, deleteLocal);
            }
            // Both folders are created up front so the listing and the copies below have a place
            // to work.
            if (localFolder != null && !Directory.Exists(localFolder))
            {
                TraceLogger.Info("Creating {0}...", localFolder);
                Directory.CreateDirectory(localFolder);
            }
            if (localNewFolder != null && !Directory.Exists(localNewFolder))
            {
                TraceLogger.Info("Creating {0}...", localNewFolder);
                Directory.CreateDirectory(localNewFolder);
            }
            bool updatedAnyFile = false;
            bool fail = false;
            try
            {
                // First get list of all local files.
                DirectoryInfo localDirectory = new DirectoryInfo(localFolder);
                FileInfo[] localFiles;
                if (filename != null)
                {
                    // filename is used as a DirectoryInfo search pattern, so *.xml selects several
                    // files. Only the top level of the folder is listed.
                    localFiles = localDirectory.GetFiles(filename);
                }
                else
                {
                    localFiles = localDirectory.GetFiles();
                }
                Dictionary<string, FileInfo> localFilesDictionary = CreateFileDictionary(localFiles);

                // Now get the actual data from the remote server.
                string path = remoteFolder;
                if (filename != null)
                {
                    path = Path.Combine(remoteFolder, filename);
                }
                // The same remoteFolder or remoteFolder\filename string is sent to the server to
                // get the remote listing.
                RemoteFileInfo[] remoteFiles = GetFiles(path);

                Dictionary<string, RemoteFileInfo> remoteFilesDictionary = CreateRemoteFileDictionary(remoteFiles);

                // Now compare the two arrays.  For each remote file, keep it if it needs
                // to be synchronized.

                // Do synchronization.
                foreach (RemoteFileInfo remoteFileInfo in remoteFilesDictionary.Values)
                {
                    FileInfo localFileInfo;
                    // Looking up by lower-cased name makes the pairing case-insensitive, so a
                    // local Data.XML pairs with a remote data.xml. When there is no match,
                    // localFileInfo stays null.
                    localFilesDictionary.TryGetValue(remoteFileInfo.Name.ToLower(), out localFileInfo);

                    // Ignored names are skipped before any comparison, so they are never copied,
                    // and the delete pass below skips them too.
                    if (IgnoreFile(remoteFileInfo.Name, ignoreFileSpecs))
                        continue;

                    // A file is copied when localFolder has no file of that name or Matches
                    // reports a difference.
                    if (localFileInfo == null || !remoteFileInfo.Matches(localFileInfo))
                    {
                        // Need to copy this remote file local.
                        string remoteFilename = Path.Combine(remoteFolder, remoteFileInfo.Name);
                        // With a staging folder, comparison still uses localFolder but the copy
                        // goes into localNewFolder. As a result, the staging folder receives only
                        // files that changed.
                        string targetFolder = localNewFolder != null ? localNewFolder : localFolder;
                        string localFilename = Path.Combine(targetFolder, remoteFileInfo.Name);
                        // Server names that resolve outside the target are logged and skipped. For
                        // example, with target C:\app\bin, the name ..\x.dll resolves to
                        // C:\app\x.dll.
                        if (!IsInsideFolder(targetFolder, localFilename))
                        {
                            TraceLogger.Error("Synchronizer: Skipping {0}, it does not resolve inside {1}.", remoteFileInfo.Name, targetFolder);
                            continue;
                        }
                        TraceLogger.Info("Synchronizer: Copying {0} to {1}...", remoteFilename, localFilename);
                        CopyFromRemoteFile(remoteFilename, localFilename);
                        // Set only when a copy succeeds; deletions never set it.
                        updatedAnyFile = true;
                    }
                }
                // Delete files that don't exist remotely.
                if (deleteLocal)
                {
                    // The delete pass walks the files listed from localFolder, not localNewFolder,
                    // and removes each one with no remote entry of the same lower-cased name.
                    foreach (FileInfo localFileInfo in localFilesDictionary.Values)
                    {
                        // Check if it matches a file in the remote folder.
                        RemoteFileInfo remoteFileInfo;
                        if (IgnoreFile(localFileInfo.Name, ignoreFileSpecs))
                            continue;

                        remoteFilesDictionary.TryGetValue(localFileInfo.Name.ToLower(), out remoteFileInfo);
                        if (remoteFileInfo == null)
                        {
                            // No remote file.  A shame.
                            TraceLogger.Info("Synchronizer: Deleting {0}...", localFileInfo.FullName);
                            // Only UnauthorizedAccessException is tolerated per file: it is logged
                            // and the loop moves on. Any other delete error aborts the whole sync
                            // through the outer catch.
                            try
                            {
                                ForceDeleteFile(localFileInfo.FullName);
                            }
                            catch (UnauthorizedAccessException e)
                            {
                                TraceLogger.Error("Synchronizer: Unable to delete {0}: {1}", localFileInfo.FullName, e.Message);
                                TraceLogger.Error("This is likely because I still use the file.  It should be cleared on next startup.");
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                TraceLogger.Error("Error synchronizing files: {0} ({1})", e.Message, e);
                fail = true;
                // Rethrow so the server knows we had an error.
                throw;
            }
            finally
            {
                // fail is set only in the catch, so this cleanup runs only while an exception is
                // propagating. The exception keeps going afterwards, so the return below is not
                // reached on failure.
                if (fail)
                {
                    TraceLogger.Error("Undoing last partial syncronize files.");
                    // Only a staging folder is cleared. When syncing in place, files already
                    // copied into localFolder stay.
                    if (localNewFolder != null)
                    {
                        // Do simple delete all in the new folder.
                        DeleteLocalFiles(localNewFolder);
                        updatedAnyFile = false;
                    }
                }
            }
            // True only if at least one file was copied; deletions alone leave it false.
            return updatedAnyFile;
        }

        private static bool IsInsideFolder(string folder, string path)
        {
            // Trailing separators are trimmed and exactly one is added back, so the prefix test
            // needs a full path segment: with folder C:\bin, C:\bin\a.dll passes but C:\bin2\a.dll
            // does not. Case is ignored.
            string folderFull = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                + Path.DirectorySeparatorChar;
            string pathFull = Path.GetFullPath(path);
            return pathFull.StartsWith(folderFull, StringComparison.OrdinalIgnoreCase);
        }

        private static bool IgnoreFile(string name, ICollection<string> specs)
        {
            // A null or empty name, null specs or an empty spec list all mean nothing is ignored.
            if (String.IsNullOrEmpty(name))
                return false;
            if (specs == null)
                return false;
            if (specs.Count == 0)
                return false;

            foreach (string spec in specs)
            {
                // Each spec becomes an anchored, case-insensitive regular expression: surrounding
                // spaces are trimmed, dots are escaped, * becomes .* and ? becomes .?. So *.pdb
                // gives ^.*\.pdb$, and a?.txt matches both a.txt and ab.txt.
                string pattern = spec.Trim().Replace(".", @"\.").Replace("*", ".*").Replace("?", ".?");
                Regex r = new Regex("^" + pattern + "$", RegexOptions.IgnoreCase);
                if(r.IsMatch(name))
                {
                    return true;
                }
            }
            return false;
        }

        private static void DeleteLocalFiles(string localPath)
        {
            // Clears only the top-level files of the folder; subfolders and the folder itself
            // remain, and System files stay behind because ForceDeleteFile skips them.
            DirectoryInfo localDirectory = new DirectoryInfo(localPath);
            foreach (FileInfo info in localDirectory.GetFiles())
            {
                TraceLogger.Info("Deleting {0}...", info.FullName);
                ForceDeleteFile(info.FullName);
            }
        }

        /// <summary>
        /// Delete file element.
        /// </summary>
        /// <param name="localFilename">File name element.</param>
        private static void ForceDeleteFile(string localFilename)
        {
            // A file that does not exist is not an error; nothing happens.
            if (File.Exists(localFilename))
            {
                FileInfo info = new FileInfo(localFilename);
                // System files are kept without any message.
                if (((info.Attributes & System.IO.FileAttributes.System) != 0))
                {
                    return;
                }
                // File.Delete fails on read-only files, so the ReadOnly bit is cleared first.
                if ((info.Attributes & System.IO.FileAttributes.ReadOnly) != 0)
                {
                    // Restore.
                    info.Attributes ^= System.IO.FileAttributes.ReadOnly;
                }
                File.Delete(localFilename);
            }
        }

        /// <summary>
        /// Keys are lower-cased file names, and null input gives an empty dictionary. Two names
        /// that differ only by case would make Add throw ArgumentException.
        /// </summary>
        private static Dictionary<string, FileInfo> CreateFileDictionary(ICollection<FileInfo> fileInfo)
        {
            if (fileInfo == null)
            {
                return new Dictionary<string, FileInfo>();
            }
            Dictionary<string, FileInfo> localFilesDictionary = new Dictionary<string, FileInfo>(fileInfo.Count);
            foreach (FileInfo f in fileInfo)
            {
                localFilesDictionary.Add(f.Name.ToLower(), f);
            }
            return localFilesDictionary;
        }

        /// <summary>
        /// A null listing from the server gives an empty dictionary; with deleteLocal on, every
        /// non-ignored local file in scope then becomes a deletion candidate. Remote names that
        /// differ only by case make Add throw, which fails the sync.
        /// </summary>
        private static Dictionary<string, RemoteFileInfo> CreateRemoteFileDictionary(ICollection<RemoteFileInfo> fileInfo)
        {
            if (fileInfo == null)
            {
                return new Dictionary<string, RemoteFileInfo>();
            }
            Dictionary<string, RemoteFileInfo> localFilesDictionary = new Dictionary<string, RemoteFileInfo>(fileInfo.Count);
            foreach (RemoteFileInfo f in fileInfo)
            {
                localFilesDictionary.Add(f.Name.ToLower(), f);
            }
            return localFilesDictionary;
        }

        /// <summary>
        /// If this client appears to be connected, but the actual server
        /// has disconnected due to some other client connecting, this detects
        /// and returns appropriate value.
        /// </summary>
        /// <returns>True if we think we are connected.</returns>
        private bool IsConnected
        {
            // Reading this property can replace Client. If the socket reports not connected after
            // an earlier successful connect, the old client is closed and a fresh TcpClient made,
            // so the caller's next Connect starts clean.
            get
            {
                if (Client == null)
                {
                    return false;
                }
                // A connected socket also sets the cached flag, even when it was connected outside
                // Connect.
                if (Client.Client.Connected)
                {
                    m_IsConnected = true;
                }
                else if (m_IsConnected)
                {
                    // We were disconnected.  Close our socket and create a new one.
                    Disconnect();
                    Client = new TcpClient();
                    m_IsConnected = false;
                }
                return m_IsConnected;
            }
        }

        string ServerName { get; set; }

        /// <summary>
        /// Changed only through ChangePort, which also resets the connection.
        /// </summary>
        public int Port { get; private set; }

        /// <summary>
        /// Replaced with a new TcpClient after each disconnect rather than reused. It is null only
        /// after Disconnect or Shutdown, until one of those replacements runs.
        /// </summary>
        TcpClient Client { get; set; }

        /// <summary>
        /// Cached connection flag: set by Connect and IsConnected, cleared by Disconnect.
        /// </summary>
        bool m_IsConnected;

        /// <summary>
        /// Size of the BufferedStream wrapped around each remote file opened by OpenFile.
        /// </summary>
        static int BufferSize { get { return 200000; } }

        /// <summary>
        /// Chunk size used by the copy loops in CopyFromRemoteFile and CopyToRemoteFile.
        /// </summary>
        private const int DefaultCopyBufferSize = 8192;

        /// <summary>
        /// Controls debugging this class.
        /// </summary>
        public static bool IsDebugging { get; set; }

        static bool _debug;
    }
}
