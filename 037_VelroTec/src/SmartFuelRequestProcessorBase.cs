/*
 * Authorizes accumulation requests through a server proxy and falls back to queuing files when the
 * server cannot answer. Authorize runs on the caller's thread in order: checksum check, a server
 * call limited to 15 seconds, then the subclass receipt and transaction-file hooks. Any exception
 * sends the request to the offline path, which writes a queued receipt, marks the processor
 * disconnected and persists the request as a .req file. A thread started in the constructor
 * retries the connection every 60 seconds while disconnected. Otherwise it replays queued .req
 * files that have a matching .xml receipt, and it blocks on a wait handle when none are found.
 */
using System;
using System.IO;
using System.Threading;
using TelteBex;

namespace VelroTec
{
    public abstract class SmartFuelRequestProcessorBase : MarshalByRefObject, IDisposable 
    {
        // Amount of rest between retries of server connection when server is not available.
        private static readonly int ConnectionRetryPauseMillisec = 60 * 1000;
        // Time to wait for authorizing transaction from server to avoid too long 
        // GUI responsiveness.
        private static readonly int AuthorizationTimeoutMillisec = 15 * 1000;

        /// <summary>
        /// Both paths stay empty unless the SmartFuel settings give a non-empty BohAlohaRoot.
        /// </summary>
        protected string m_pathToBohDataReceiptDir = string.Empty;
        protected string m_pathToBohQueuedDir = string.Empty;

        private ISmartFuelServerProxy m_server;
        protected ILogWriter m_debout;
        /// <summary>
        /// Starts true, so the first request tries the server at once. The offline path sets it
        /// false, and only TryToConnectToServer on the background thread sets it back.
        /// </summary>
        private bool m_connected = true;
        private Thread m_reconnectThread = null;
        /// <summary>
        /// Starts signaled and is manual-reset. MainLoop resets it just before each wait, and
        /// HandleOfflineRequest sets it after persisting a new request.
        /// </summary>
        private EventWaitHandle m_threadWaitHandle = new EventWaitHandle(true, EventResetMode.ManualReset);

        public SmartFuelRequestProcessorBase(ISmartFuelServerProxy server, ILogWriter debout)
        {
            m_server = server;
            m_debout = debout;
            // The thread starts before InitBohPaths runs, so its first loop can run while the BOH
            // paths are still empty. It is a foreground thread, so Dispose must abort it for the
            // process to exit.
            m_reconnectThread = new Thread (new ThreadStart(ThreadProc));
            m_reconnectThread.Start();

            InitBohPaths();
        }

        private void InitBohPaths()
        {
            try
            {
                AtgSetting smartFuelSection =
                    AtgSettings.Instance.GetClientServiceProvider("SmartFuel");

                // An empty value skips all directory setup.
                string bohRoot = smartFuelSection.GetStringValue(SmartFuelConstants.BohAlohaRootKey, string.Empty);

                if (!string.IsNullOrEmpty(bohRoot))
                {
                    m_pathToBohQueuedDir = Path.Combine(bohRoot, SmartFuelConstants.BohQueuedTransactionDir);
                    m_pathToBohDataReceiptDir = Path.Combine(bohRoot, SmartFuelConstants.BohDataReceiptDir);

                    // Create directories directly since all CDL's that want to work with the path have to create it.
                    Directory.CreateDirectory(m_pathToBohQueuedDir);
                    Directory.CreateDirectory(m_pathToBohDataReceiptDir);
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, and construction continues. The paths end up set or
                // empty depending on which step failed.
                m_debout.WriteException("InitBohPaths", ex);
            }
        }

        public void Dispose()
        {
            // The abort surfaces as the ThreadAbortException that ThreadProc catches. Any
            // exception from closing the server connection afterwards is swallowed.
            m_reconnectThread.Abort();
            m_threadWaitHandle.Close();

            try
            {
                m_server.CloseConnection();
            }
            catch (Exception)
            {
            }
       }

        private void ThreadProc()
        {
            try
            {
                // MainLoop does one step per call; only an abort ends this loop.
                while (true)
                {
                    MainLoop();
                }
            }
            catch (ThreadAbortException)
            {
                m_debout.Write("Offline processor thread aborted.");
            }
        }

        private void TryToConnectToServer()
        {
            try
            {
                // An exception from Connect leaves m_connected false, so the next retry happens
                // after the pause.
                m_connected = m_server.Connect();
            }
            catch (Exception)
            {
                m_debout.Write("SmartFuelReqeustProcessorBase::TryToConnectToServer: server not available");
            }
        }

        private void MainLoop()
        {
            if ( !m_connected ) {
                TryToConnectToServer();
                // The 60-second pause follows every attempt, including a successful one, before
                // queued files are looked at.
                Thread.Sleep(ConnectionRetryPauseMillisec);
                return;
            }

            // Null means an empty queue or an error while scanning it.
            SmartFuelAccumulationRequest request = GetPendingRequest();

            /**
             * If there's a request waiting to be processed, handle it.
             * Otherwise sit and wait.
             * Remaining requests will be processed when this one succeeds after retrieving from queue.
             */
            if (request != null)
            {
                // Passing true marks the request as already on disk, so the offline path will not
                // write it again. If the subclass hooks leave its .req file in place, it can be
                // picked up again on the next pass.
                HandleRequest(request, true);
            }
            else
            {
                // Blocks until HandleOfflineRequest signals that a request has been queued.
                m_threadWaitHandle.Reset();
                m_threadWaitHandle.WaitOne();
            }
        }

        /**
         * Encapsulated in thread to guarantee timeout, regardless the remote object being local or remote
         */
        private SmartFuelAccumulationResponse AuthorizeRequest(SmartFuelAccumulationRequest request)
        {
            SmartFuelAccumulationResponse result = null;
            Exception authorizingException = null;

            // When disconnected, this fails at once, so HandleRequest queues the request without
            // waiting on the server.
            if (!m_connected)
            {
                throw new Exception();
            }

            // Locking on m_server stops caller requests and background replays from using the
            // proxy at the same time.
            Thread authorizingThread = new Thread(delegate()
            {
                lock (m_server)
                {
                    try
                    {
                        result = m_server.HandleRequest(request);
                    }
                    catch (Exception exception)
                    {
                        authorizingException = exception;
                    }
                }
            });

            authorizingThread.Start();

            // Join returns false after 15 seconds; the helper is then aborted and an exception is
            // thrown. An exception from the proxy is rethrown here, and HandleRequest treats it
            // the same as a timeout.
            if (authorizingThread.Join(AuthorizationTimeoutMillisec))
            {
                if (authorizingException != null)
                {
                    throw authorizingException;
                }
                // A null returned by the proxy is passed on to the hooks unchanged.
                return result;
            }

            authorizingThread.Abort();

            throw new Exception();
        }

        private SmartFuelAccumulationResponse HandleRequest(SmartFuelAccumulationRequest request, bool isPersisted)
        {
            SmartFuelAccumulationResponse result = null;

            try
            {
                // A checksum failure skips the server entirely and goes straight to the offline
                // path.
                VerifyChecksum(request);

                result = AuthorizeRequest(request);

                // An exception in either hook also sends the request offline, even though the
                // server has already answered.
                HandleXmlReceiptFile(request, result, isPersisted);

                HandleTransactionDataFile(request, result, isPersisted);
            }
            catch (Exception)
            {
                // The exception itself is discarded; every failure gets the same offline response.
                result = HandleOfflineRequest(request, isPersisted);
            }

            return result;
        }

        private SmartFuelAccumulationResponse HandleOfflineRequest(SmartFuelAccumulationRequest request, bool isPersisted)
        {
            m_debout.Write("HandleRequest: request not handled by server, it will be authorized later");

            SmartFuelAccumulationResponse response = new SmartFuelAccumulationResponse();
            response.ReceiptMessage = SmartFuelConstants.OfflineStatusMessage;
            response.Result = LocalQueuedStatus;
            
            HandleXmlReceiptFile(request, response, isPersisted);

            // Puts the background thread into reconnect mode.
            m_connected = false;

            // New requests from Authorize are written to the queue and the background thread is
            // woken. Replayed requests already have a file.
            if (!isPersisted)
            {
                PersistRequest(request);
                m_threadWaitHandle.Set();
            }
            else if (LocalQueuedStatus == SmartFuelTxnResult.QueuedBoh)
            {
                // Under QueuedBoh only, a replayed request that fails its checksum has its .req
                // file renamed to .bad, which takes it out of the *.req search. Replayed requests
                // failing for other reasons stay queued.
                RenameReqFileIfChecksumDoesNotMatch(request);
            }

            return response;
        }

        private void RenameReqFileIfChecksumDoesNotMatch(SmartFuelAccumulationRequest request)
        {
            try
            {
                VerifyChecksum(request);
            }
            catch (Exception)
            {
                RenameReqFile(request);
            }
        }

        private void RenameReqFile(SmartFuelAccumulationRequest request)
        {
            try
            {
                string dir = GetPathToQueuedTransactionsDir();
                string reqFilePath = Path.Combine(dir, string.Format("{0}.{1}", request.SfTransactionId, SmartFuelConstants.RequestFileSuffix));
                string badReqFilePath = Path.Combine(dir, string.Format("{0}.{1}", request.SfTransactionId, SmartFuelConstants.BadChecksumRequestFileSuffix));
                // Move errors, such as a missing .req or an existing .bad file, are swallowed.
                File.Move(reqFilePath, badReqFilePath);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Called on both the success path and the offline path, with isPersisted passed through.
        /// </summary>
        protected abstract void HandleXmlReceiptFile(SmartFuelAccumulationRequest request, SmartFuelAccumulationResponse result, bool isPersisted);

        protected abstract void HandleTransactionDataFile(SmartFuelAccumulationRequest request, SmartFuelAccumulationResponse result, bool isPersisted);

        /// <summary>
        /// Must throw to report a mismatch; returning normally counts as a match.
        /// </summary>
        protected abstract void VerifyChecksum(SmartFuelAccumulationRequest request);

        /// <summary>
        /// Set on offline responses and compared with QueuedBoh to decide on renaming.
        /// </summary>
        protected abstract SmartFuelTxnResult LocalQueuedStatus { get; }

        private string GetCorrespondingReceiptFile(string pathToReqFile)
        {
            // Replaces every ".req" in the path, so "q/a.req" becomes "q/a.xml".
            return pathToReqFile.Replace("." + SmartFuelConstants.RequestFileSuffix, "." + SmartFuelConstants.ReceiptFileSuffix);
        }

        private bool CorrespondingReceiptFileExists(string pathToReqFile)
        {
            string correspondingReceiptFile = GetCorrespondingReceiptFile(pathToReqFile);
            return File.Exists(correspondingReceiptFile);
        }

        private SmartFuelAccumulationRequest GetPendingRequest()
        {
            string[] regFiles = null;
            string regFilesSearchPattern = string.Format("*.{0}", SmartFuelConstants.RequestFileSuffix);
            try 
            {
                // Directories whose names match the pattern are returned as well. The first match
                // that has a receipt is taken, in file-system order.
                regFiles = Directory.GetFileSystemEntries(GetPathToQueuedTransactionsDir(), regFilesSearchPattern);

                foreach (string pathToRegFile in regFiles)
                {
                    // Only requests whose .xml receipt already exists are replayed.
                    if (!CorrespondingReceiptFileExists(pathToRegFile)) continue;
                    return SmartFuelAccumulationRequest.Deserialize(pathToRegFile, m_debout);
                }
            }
            catch (Exception ex)
            {
                m_debout.WriteException("GetPendingRequest", ex);
                // Calls GetPathToQueuedTransactionsDir again to log where the scan looked.
                m_debout.Write("GetPathToQueuedTransactionsDir() = " + GetPathToQueuedTransactionsDir());
            }

            return null;
        }

        protected abstract string GetPathToQueuedTransactionsDir();

        protected void PersistRequest(SmartFuelAccumulationRequest request)
        {
            m_debout.Write(string.Format("SmartFuel - serializing request {0}.", request.SfTransactionId));

            try
            {
                // Creating an existing directory does nothing. The file is named after
                // SfTransactionId, so a repeated id overwrites the earlier file. Errors are only
                // logged.
                Directory.CreateDirectory(GetPathToQueuedTransactionsDir());
                string fileName = string.Format("{0}.{1}", request.SfTransactionId, SmartFuelConstants.RequestFileSuffix);
                SmartFuelAccumulationRequest.Serialize(Path.Combine(GetPathToQueuedTransactionsDir(), fileName), request);
            }
            catch (Exception ex)
            {
                m_debout.WriteException("PersistRequest", ex);
            }
        }

        /// <summary>
        /// Public entry point; the request is treated as not yet persisted.
        /// </summary>
        public SmartFuelAccumulationResponse Authorize(SmartFuelAccumulationRequest request)
        {
            return HandleRequest(request, false);
        }
    }
}
