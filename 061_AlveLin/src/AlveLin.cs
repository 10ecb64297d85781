/*
 * Hosts a COM-visible activity object that, once the host reports this workstation as master, runs
 * a background loop serving redundancy requests through a RedundancyRequestServer. The host passes
 * state in through calls: FileServer stores the current file server name, IAmMaster creates the
 * worker thread, and Shutdown stops it. The worker first builds and starts the request server with
 * two fixed ports and a server name read from AtgSettings at construction. It then copies the
 * latest file server name into the server every 100 ms and lets it process messages, and shuts the
 * server down and releases it when the loop ends for any reason. Static register and unregister
 * functions add and remove an implemented-category key for the class during COM registration, and
 * the remaining event handlers do nothing.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Threading;

using TelteBex;
namespace AlveLin
{
    /// <summary>
    /// The fixed Guid is the COM class id, so the class key handed to RegisterActivity and
    /// UnregisterActivity during registration belongs to this identity; changing it moves the
    /// registration to a different class key.
    /// </summary>
    [Guid("113DC0CE-90AD-488B-A770-AB95D656DE48")]
    public class AlveLin : INTERCEPTACTIVITYLib.IInterceptAlohaActivity10, INTERCEPTACTIVITYLib.IActivityLicense
    {
        /// <summary>
        /// Static, so one writer is shared by every instance of the class; it stays null until the
        /// Debout property is first read.
        /// </summary>
        private static ILogWriter _debout = null;

        /// <summary>
        /// Provides local LogWriter instance to AlveLin class
        /// </summary>
        public static ILogWriter Debout
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // The writer is built only on the first read; every later read returns the stored
                // writer, so all logging in this class, including the writer passed into the
                // request server, goes through one object.
                if (_debout == null)
                    _debout = DeboutWriter.ProvideLogWriter("AlveLin", "DEBOUT.AlveLin");     // the logfile for Debout files
                return _debout;
            }
        }

        // general variables
        private string _currentFileServer;                                  // currently selected file server

        // variables for publisher
        private int _portForRequests;                                       // our port (42990)
        /// <summary>
        /// Both ports are assigned only in the constructor and read only when StartPublisher builds
        /// the RedundancyRequestServer, so a server already running keeps the values it was created
        /// with.
        /// </summary>
        private int _portForPublishing;                                     // port used to publish keys (42991)
        // worker threads
        private TelteBex.RedundancyRequestServer _reqServer = null;        // responds to requests to publisher
        /// <summary>
        /// Created once, by the first IAmMaster call, and never set back to null; Shutdown reaches
        /// the worker only through this reference.
        /// </summary>
        private WorkerThread _publisherThread;                              // the main thread for publishing changes
        /// <summary>
        /// Filled from AtgSettings in the constructor and passed unchanged to each new
        /// RedundancyRequestServer.
        /// </summary>
        private string _bohServerName = null;

        /// <summary>
        /// Object creation
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public AlveLin()
        {
            //Initialize
            _portForRequests = 42990;
            // These two assignments are the only place the ports are set, so every server this
            // object creates uses the same pair.
            _portForPublishing = 42991;

            // The first Debout read in the process creates the shared log writer; for later
            // instances it reuses the existing one.
            Debout.Write(LogSeverityLevel.Info, ".....................................");
            Debout.Write(LogSeverityLevel.Info, "AlveLin is created...");
            Debout.Write(LogSeverityLevel.Info, ".....................................");

            // Read once per object, so a later change in AtgSettings is not seen by this instance
            // or by servers it creates afterwards.
            _bohServerName = AtgSettings.Instance.OriginalBohServerName;
            Debout.Write("Using Original Server {0}", _bohServerName);
        }

        ///
        /// <summary>
        /// This function is called when the aloha core has determined this workstation is the master
        /// This is called once whenever we become the master.
        /// The publishing thread is created here the first time we become the master.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void IAmMaster()
        {
            // The guard keeps one worker per object: any later IAmMaster call only writes the log
            // line below and leaves the existing thread alone.
            if (_publisherThread == null)
            {
                // start our publishing thread
                _publisherThread = new WorkerThread(PublisherThread);
            }

            Debout.Write(LogSeverityLevel.Info, "We have become the MASTER!");
        }

        /// <summary>
        /// This function is called to notify the slave about the name of the file server.
        /// </summary>
        /// <param name="serverName">name of the file server</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void FileServer(string serverName)
        {
            // Written on the host's calling thread and read by PublisherThread on its own thread
            // on every pass, so a new name reaches the request server on the next loop pass,
            // within roughly 100 ms; no lock guards the field.
            _currentFileServer = serverName;
            Debout.Write(LogSeverityLevel.Info, $"File Server is now : {_currentFileServer}");
        }

        /// <summary>
        /// This function starts the publisher and then, until cancelled, passes the current file server
        /// to the request server and lets it process its messages.
        /// </summary>
        /// <param name="cancel">Cancelation token</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void PublisherThread(ThreadCancel cancel)
        {
            // Both catch blocks fall through to the StopPublisher call after them, so the request
            // server is shut down whether the loop ends by cancellation or by any other exception.
            try
            {
                // Errors from building or starting the server are logged inside StartPublisher and
                // not rethrown, so the loop below starts whether or not the server came up.
                StartPublisher();

                // The loop has no normal exit; it ends only when an exception leaves it, either
                // from the cancellation check or from work done on the request server.
                while (true)
                {
                    // Checked at the top of each pass, so a stop request is noticed after at most
                    // one sleep plus whatever time the previous ProcessMessages call took.
                    cancel.ThrowIfCancellationRequested();

                    // The field is null until the host calls FileServer; until then each pass only
                    // logs a warning, about ten times a second, and no messages are processed.
                    if (string.IsNullOrEmpty(_currentFileServer))
                    {
                        Debout.Write(LogSeverityLevel.Warning, "_currentFileServer is null or empty");
                    }
                    else
                    {
                        // The name is copied on every pass, not only when it changes, so the
                        // server always works with the value most recently set through FileServer.
                        _reqServer.FileServer = _currentFileServer;
                        // Runs on this worker thread, so the time one call takes delays the next
                        // cancellation check by the same amount.
                        _reqServer.ProcessMessages();
                    }

                    // The 100 ms sleep paces the loop to at most about ten passes per second, on
                    // the warning path as well as the processing path.
                    Thread.Sleep(100);
                }
            }
            catch (OperationCanceledException)
            {
                // The expected way out when cancellation was requested; it is logged at Info level
                // rather than as an error.
                Debout.Write(LogSeverityLevel.Info, "PublisherThread stopped.");
            }
            catch (Exception ex)
            {
                // Only the exception message is logged and the loop is not restarted; because
                // _publisherThread stays set, IAmMaster will not create another worker for this
                // object afterwards.
                Debout.Write(LogSeverityLevel.Error, "PublisherThread exception thrown : " + ex.Message);
            }
            // per best practice, we will write last will and testament before committing suicide!
            StopPublisher();
        }

        /// <summary>
        /// This function creates a new RedundancyRequestServer object and starts it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void StartPublisher()
        {
            // Shuts down and drops any server left from an earlier start first, so this object
            // references at most one RedundancyRequestServer at a time.
            StopPublisher();

            try
            {
                // _currentFileServer may still be null here when FileServer has not been called
                // yet; the loop assigns the name to the server again on each pass once one is
                // known. The shared Debout writer is handed in so the server logs to the same
                // place.
                _reqServer = new RedundancyRequestServer(_currentFileServer, "AlveLin", _portForRequests, _portForPublishing, _bohServerName, Debout);
                // Start follows construction directly; if either step throws, the catch below logs
                // it and control returns to PublisherThread.
                _reqServer.Start();
            }
            catch (Exception ex)
            {
                // After a failure _reqServer is null when the constructor threw, or holds the new
                // object when Start threw, since the assignment happened before Start.
                Debout.Write(LogSeverityLevel.Error, "StartPublisher exception thrown : " + ex.Message);
            }
        }

        /// <summary>
        /// Stop the publisher
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void StopPublisher()
        {
            // With no server present the method only writes its log line, so calling it before any
            // start, or twice in a row, does no other work.
            if (_reqServer != null)
            {
                // shutdown the server
                _reqServer.Shutdown();
                // Cleared after Shutdown so a repeated StopPublisher call, such as the one at the
                // start of StartPublisher, does not shut down the same server again.
                _reqServer = null;
            }

            // Logged on every call, including when there was no server to stop.
            Debout.Write("AlveLin StopPublisher()");
        }

        //*** COM REGISTRY STUFF ****
        // NOTE: We need to do some extra registration for Activities
        // We must also implement our License interface
        // **** COM REGISTER FUNCTION ****
        // The given class is to be registered as a control category.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [ComRegisterFunction()]
        private static void RegisterActivity(String key)
        {
            // Called during COM registration with the class's registry key name; Substring(18)
            // drops its first 18 characters and the remainder, plus an Implemented Categories
            // subkey named by the fixed category GUID, is used as a path under ClassesRoot. A key
            // name shorter than 18 characters makes Substring throw, and nothing here catches it.
            RegistryKey root = Registry.ClassesRoot;
            //Get fully qualified key name
            String keyname = key.Substring(18) + "\\Implemented Categories\\{9A2AD147-C505-45ec-9383-666A3487A3A0}";

            // CreateSubKey opens the key when it already exists, so registering twice still leaves
            // a single category entry; the returned key is only held in a local.
            RegistryKey ctrlCat = root.CreateSubKey(keyname);
            // Written to the console, not to Debout.
            System.Console.WriteLine("AlveLin - AlveLin Registration called...");
        }

        // **** COM UNREGISTER FUNCTION ****
        // Unregister the given class as a control category.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [ComUnregisterFunction()]
        private static void UnregisterActivity(String key)
        {
            // Any exception is caught and ignored, for example DeleteSubKey failing because the
            // category key was never added, so unregistration carries on.
            try
            {
                RegistryKey root = Registry.ClassesRoot;
                //Get fully qualified key name
                String keyname = key.Substring(18) + "\\Implemented Categories\\{9A2AD147-C505-45ec-9383-666A3487A3A0}";
                // DeleteSubKey refuses a key that still has subkeys and throws for a missing one;
                // either exception is swallowed by the catch below.
                root.DeleteSubKey(keyname);
                // Printed only when the deletion succeeded, since an exception skips past it.
                System.Console.WriteLine("AlveLin - AlveLin UnRegistration called...");
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// Part of the license interface; returns the same fixed string on every call and reads no
        /// state.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetLicInfo()
        {
            return "<LICENSE_INFO>";
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Startup(int hMainWnd)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void MasterDown()
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void EndOfDay(int IsMaster)
        {
        }

        /// <summary>
        /// Stops only the worker thread; the request server is shut down by the StopPublisher call
        /// at the end of PublisherThread once its loop exits.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Shutdown()
        {
            // Does nothing when IAmMaster was never called; the worker reference is kept after
            // Stop, so a later IAmMaster call will not create a new one.
            if (_publisherThread != null)
                _publisherThread.Stop(1000);
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AcceptTable(int EmployeeId, int FromTableId, int ToTableId)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void PostDeletePromo(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DeleteComp(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void LogOut(int EmployeeId, string Name)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CloseCheck(int EmployeeId, int QueueId, int TableId, int CheckId)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void UnlockOrder(int TableId)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetQuickComboLevel(int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId, int nLevel, int nContext)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ApplyPayment(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void OpenCheck(int EmployeeId, int QueueId, int TableId, int CheckId)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void EnrollEmployee(int EmployeeId, int numTries)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ChangeItemSize(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void InitializationComplete()
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void EventNotification(int EmployeeId, int TableId, INTERCEPTACTIVITYLib.ALOHA_ACTIVITY_EVENT_NOTIFICATION_TYPES EventNotification)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void OpenTable(int EmployeeId, int QueueId, int TableId, int TableDefId, string Name)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ApplyComp(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void LogIn(int EmployeeId, string Name)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void PostDeleteItems(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int ReasonId)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void LockOrder(int TableId)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CombineOrder(int EmployeeId, int SrcQueueId, int SrcTableId, int SrcCheckId, int DstQueueId, int DstTableId, int DstCheckId)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Bump(int TableId)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AdjustPayment(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void UpdateItems(int EmployeeId, int QueueId, int TableId, int CheckId)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void OrderScreen_TableCheckSeatChanged(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int SeatNum)
        {
        }


        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void StartAddItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId, int ParentEntryId, int ModCodeId, int ItemId, string ItemName, double ItemPrice)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void PostDeleteComp(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void PreModifyItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
        }

        //**** NOT IMPLEMENTED ****
        #region "OnClockTick"
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void OnClockTick()
        {
        }
        #endregion
        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetMasterTerminal(int TerminalId)
        {
        }


        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Custom(string Name)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AdvanceOrder(int EmployeeId, int QueueId, int TableId)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void OrderItems(int EmployeeId, int QueueId, int TableId, int CheckId, int ModeId)
        {
        }


        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void NameOrder(int EmployeeId, int QueueId, int TableId, string Name)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DeletePayment(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CloseTable(int EmployeeId, int QueueId, int TableId)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CancelAddItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CarryoverId(int Type, int OldId, int NewId)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void FileServerDown()
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ClockOut(int EmployeeId, string EmpName)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void RerouteDisplayBoard(int EmployeeId, int QueueId, int TableId, int CheckId, int DisplayBoardID, int ControllingTerminalID, int DefaultOrderModeOverride, int CurrentOrderOnly)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ApplyPromo(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ClockIn(int EmployeeId, string EmpName, int JobcodeId, string JobName)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void TableToShowOnDispBChanged(int nTermID, int TableId)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ModifyItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DeleteItems(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int ReasonId)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void OpenItem(int EmployeeId, int EntryId, int ItemId, string Description, double Price)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void HoldItems(int EmployeeId, int QueueId, int TableId, int CheckId)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AddItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SaveTab(int EmployeeId, int TableId, string Name)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DeletePromo(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SpecialMessage(int EmployeeId, int MessageId, string Message)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void TransferTable(int FromEmployeeId, int ToEmployeeId, int TableId, string NewName, int IsGetCheck)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AddTab(int EmployeeId, int FromTableId, int ToTableId)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SettleInfoChanged(string settleInfo)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void NameOrder(int EmployeeId, int QueueId, int TableId, string Name, int CheckId)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AssignCashDrawer(int EmployeeId, int DrawerId, int IsPublic)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ReassignCashDrawer(int EmployeeId, int DrawerId)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DeassignCashDrawer(int EmployeeId, int DrawerId, int IsPublic)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ReopenCheck(int EmployeeId, int QueueId, int TableId, int CheckId)
        {
        }

        //**** NOT IMPLEMENTED ****
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void FinalBump(int TableId)
        {
        }

        /// <summary>
        /// An empty handler: the call returns at once, touches none of the fields and has no effect
        /// on the publisher.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SplitCheck(int CheckId, int TableId, int QueueId, int EmployeeNumber, int NumberOfSplits, int SplitType)
        {
        }

        /// <summary>
        /// Also empty; its arguments are not read and the request server is not involved.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AuthorizePayment(int TableId, int CheckId, int PaymentId, int TransactionType, int TransactionResult)
        {
        }

        //interface IInterceptAlohaActivity10
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CurrentCheckChanged(int TermId, int TableId, int CheckId)
        {
        }
    }
}
