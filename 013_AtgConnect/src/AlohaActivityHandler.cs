using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using Aloha.Automation.Integration;
using TelteBex;
using AtgConnect.AlohaOrder;
using SyveTix.REST;
using AtgConnect.REST;
using INTERCEPTACTIVITYLib;
using System.Threading;
using SyveTix.Http;
using SybeDorAlohaActivityReceiver;
using Environment = System.Environment;
using NameValuePair = TelteBex.NameValuePair;

namespace AtgConnect
{
    /// <summary>
    /// COM-visible interceptor that the point-of-sale host loads and calls for terminal activity.
    /// It implements every versioned intercept interface so that hosts of any listed version can
    /// bind to it. Most handlers are empty. The ones with bodies either forward UI events, update
    /// shared entity state, or queue connection changes for the receiver service.
    /// </summary>
    [ComVisible(true), Guid("AA632D3A-6AAC-46F0-84F5-AA19DF24D924")]
    public class AlohaActivityHandler : IActivityLicense, IInterceptAlohaActivityVer2_13, IInterceptAlohaActivityVer2_12,
        IInterceptAlohaActivityVer2_11, IInterceptAlohaActivityVer2_10, IInterceptAlohaActivityVer2_9,
        IInterceptAlohaActivityVer2_8, IInterceptAlohaActivityVer2_7, IInterceptAlohaActivityVer2_6,
        IInterceptAlohaActivityVer2_5, IInterceptAlohaActivityVer2_4, IInterceptAlohaActivityVer2_3,
        IInterceptAlohaActivityVer2_2, IInterceptAlohaActivityVer2
    {
        /// <summary>
        /// Shared by every instance and by the static queue processor. Each constructor call
        /// replaces it, so all instances log through the most recently created writer.
        /// </summary>
        internal static ILogWriter _deboutObj = null;

        #region Registration

        /// <summary>
        /// COM Registration function -- Called during component registration.
        /// Warning:  If you modify this function, please keep in synch with unregister.
        /// See HOW TO: Register and Unregister a .NET Component for Use from COM: http://msdn.microsoft.com/en-us/library/zsttec72(v=vs.90).aspx)
        /// Assembly must explicitly be registered as shown in this article.Registration is what triggers 
        //    Aloha Quick Service to start listening for activity on the class!  This lets FENVIVIA know how to notify AtgFOHConnect what activity is happening.
        /// </summary>
        [ComRegisterFunction]
        private static void Reg(string regKey)
        {
            // COM passes regKey as a full path such as "HKEY_CLASSES_ROOT\CLSID\{AA632D3A-...}".
            // Substring(18) removes the 18-character "HKEY_CLASSES_ROOT\" prefix so the path can
            // be used relative to ClassesRoot, leaving "CLSID\{AA632D3A-...}". Without this
            // category key the host does not start sending activity to the class.
            RegistryKey rk = Registry.ClassesRoot.CreateSubKey(regKey.Substring(18) + @"\Implemented Categories\{9A2AD147-C505-45ec-9383-666A3487A3A0}");
            Console.WriteLine("AtgFOHConnect - AlohaActivityHandler - Registration called...");           
        }

        /// <summary>
        /// COM Unregister function - Called during component unregister.
        /// Warning:  If you modify this function, please keep in synch with register.
        /// See HOW TO: Register and Unregister a .NET Component for Use from COM: http://msdn.microsoft.com/en-us/library/zsttec72(v=vs.90).aspx)
       /// Assembly must explicitly be un-registered as shown in this article.
        /// </summary>
        [ComUnregisterFunction]
        private static void Unreg(string regKey)
        {
            // Any failure here, including the key already being gone, is swallowed so that
            // unregistering the assembly never fails because of this step.
            try
            {
                // Must remove exactly the key path that Reg creates, including the same
                // Substring(18) trim and the same category GUID, or a stale category entry is left
                // behind after unregistration.
                Registry.ClassesRoot.DeleteSubKey(regKey.Substring(18) + @"\Implemented Categories\{9A2AD147-C505-45ec-9383-666A3487A3A0}");
                Console.WriteLine("AtgFOHConnect - AlohaActivityHandler - UnRegistration called...");
            }
            catch (Exception)
            {

            }
        }

        #endregion

        /// <summary>
        /// Gets the LIC info.
        /// </summary>
        /// <returns>
        /// A string used for authentication.
        /// </returns>
        public string GetLicInfo()
        {
            // The host reads this fixed string for authentication; it is returned unchanged on
            // every call.
            return "<LICENSE_INFO>";
        }

        /// <summary>
        /// Terminal ID number of this terminal/server, used for event codes.
        /// </summary>
        private int LocalTermId { get; set; }

        /// <summary>
        /// Static, so one remoting connection to the receiver service is shared across all handler
        /// instances. It is created only once, in the first constructor call.
        /// </summary>
        public static TelteBex.RemotingConnection<SybeDorAlohaActivityReceiver.SybeDorAlohaActivityReceiver> ActivityConnection = null;
        private static SyveTix.REST.AtgRestServer _restServer = null;
        private static SyveTix.REST.RESTClientDiscovery _restDiscovery = null;

        internal static AlohaEntitiesServerHandler AlohaEntitiesRestHandler;
        internal static CheckOpsServerHandler CheckOpsServerRestHandler;
        internal static EmployeeOpsServerHandler EmployeeOpsServerRestHandler;
        internal static ShiftOpsServerHandler ShiftOpsServerRestHandler;
        internal static TableOpsServerHandler TableOpsServerRestHandler;
        internal static TerminalOpsServerHandler TerminalOpsServerRestHandler;
        internal static QueueOpsServerHandler QueueOpsServerRestHandler;
        internal static AlohaOrderServerHandler AlohaOrderServerHandler;

        private TelteBex.NetworkMonitor _networkMonitor;

        /// <summary>
        /// Static and overwritten on every balance callback, so when balances overlap only the most
        /// recent card's details are kept.
        /// </summary>
        internal static string GiftCardDetails;
        /// <summary>
        /// Manual-reset event that GiftCardBalance sets once GiftCardDetails is written. This class
        /// never resets it, so after the first balance it stays signalled until some other code
        /// calls Reset.
        /// </summary>
        internal static readonly ManualResetEvent GiftCardBalanceResetEvent = new ManualResetEvent(false);
        /// <summary>
        /// Per instance, and false until the host calls InitializationComplete. While it is false,
        /// LiveRefreshComplete, MasterDown and SetMasterTerminal ignore their events.
        /// </summary>
        private bool _initializationComplete = false;

        /// <summary>
        /// The activation flag that was dequeued most recently. A network recovery re-queues
        /// activation only when this is true, so a connection deliberately deactivated is not
        /// brought back just because the network returned.
        /// </summary>
        private static bool LastConnectionState = false;

        /// <summary>
        /// Pending activate (true) or deactivate (false) requests, processed in FIFO order. Event
        /// handlers only enqueue. The actual connect and disconnect work happens when
        /// ProcessConnectionQueueStatic dequeues, one request per call.
        /// </summary>
        private static Queue<bool> ConnectionActivationQueue = new Queue<bool>();

        /// <summary>
        /// Initializes a new instance of the <see cref="AlohaActivityHandler"/> class.
        /// </summary>
        public AlohaActivityHandler()
        {
            try
            {
                var version = Assembly.GetExecutingAssembly().GetName().Version.ToString();

                _deboutObj = DeboutWriter.ProvideLogWriter("AtgFOHConnect", @"DEBOUT.AtgFOHConnect");
                _deboutObj.Write(LogSeverityLevel.Info,"....................................................");
                _deboutObj.Write(LogSeverityLevel.Info,"AtgFOHConnect AlohaActivityHandler DLL version {0}", version);
                _deboutObj.Write(LogSeverityLevel.Info,"");

                IAutomationClient instance = AutomationClient.Instance;
                instance.PerformActionOnRecorder(recorder => _deboutObj.Write(LogSeverityLevel.Info, "Automation recorder initialized"));
                
                // The events are wired only when the connection is first created, so later
                // instances do not attach duplicate WentOffline/BackOnline handlers to the shared
                // connection.
                if (ActivityConnection == null)
                {
                    // Remoting object name and port of the receiver service; both must match what
                    // that service publishes.
                    ActivityConnection = new RemotingConnection<SybeDorAlohaActivityReceiver.SybeDorAlohaActivityReceiver>(
                        @"BelriLio.rem", 8899, _deboutObj);
                    ActivityConnection.WentOffline += _activityConnection_WentOffline;
                    ActivityConnection.BackOnline += _activityConnection_BackOnline;
                }

                    // Unlike the connection, a network monitor is created and subscribed for every
                    // instance.
                    _networkMonitor = new NetworkMonitor(_deboutObj);
                    _networkMonitor.NetworkStateChanged += _networkMonitor_NetworkStateChanged;

                // Instantiate connection to Aloha
                AlohaEntities.CreateInstance();

                //Start the REST server
                if (_restServer == null)
                {
                    // Runs only for the first instance, because _restServer is static. Every
                    // handler must be registered before Start is called.
                    _deboutObj.Write(@"Starting REST Server for ATGConnect");
                    _restServer = AtgRestServer.Initialize(ZallenixRestServerLocation.LocalInstallationOnly);
                    var hfp = new HttpProducerFactory(_deboutObj);
                    // Every handler gets this terminal's number as a string and the same
                    // AlohaEntities instance, which is why CreateInstance must run before this
                    // block.
                    AlohaEntitiesRestHandler = new AlohaEntitiesServerHandler(hfp, AtgSettings.Instance.TermNum.ToString(), AlohaEntities.Instance);
                    _restServer.RegisterHandler(AlohaEntitiesRestHandler);
                    CheckOpsServerRestHandler = new CheckOpsServerHandler(hfp, AtgSettings.Instance.TermNum.ToString(), AlohaEntities.Instance);
                    _restServer.RegisterHandler(CheckOpsServerRestHandler);
                    EmployeeOpsServerRestHandler = new EmployeeOpsServerHandler(hfp, AtgSettings.Instance.TermNum.ToString(), AlohaEntities.Instance);
                    _restServer.RegisterHandler(EmployeeOpsServerRestHandler);
                    ShiftOpsServerRestHandler = new ShiftOpsServerHandler(hfp, AtgSettings.Instance.TermNum.ToString(), AlohaEntities.Instance);
                    _restServer.RegisterHandler(ShiftOpsServerRestHandler);
                    TableOpsServerRestHandler = new TableOpsServerHandler(hfp, AtgSettings.Instance.TermNum.ToString(), AlohaEntities.Instance);
                    _restServer.RegisterHandler(TableOpsServerRestHandler);
                    TerminalOpsServerRestHandler = new TerminalOpsServerHandler(hfp, AtgSettings.Instance.TermNum.ToString(), AlohaEntities.Instance);
                    _restServer.RegisterHandler(TerminalOpsServerRestHandler);
                    QueueOpsServerRestHandler = new QueueOpsServerHandler(hfp, AtgSettings.Instance.TermNum.ToString(), AlohaEntities.Instance);
                    _restServer.RegisterHandler(QueueOpsServerRestHandler);

                    AlohaOrderImpl alohaOrderImpl = null;

                    // The order endpoint is registered only when an "AlohaOrder" key exists under
                    // the "AtgConnect" settings section; its value is not read.
                    if (SettingExists("AlohaOrder"))
                    {
                        alohaOrderImpl = new AlohaOrderImpl(AlohaEntities.Instance, _deboutObj);
                        AlohaOrderServerHandler = new AlohaOrderServerHandler(hfp, AtgSettings.Instance.TermNum.ToString(), alohaOrderImpl);
                        _restServer.RegisterHandler(AlohaOrderServerHandler);
                    }

                    _restServer.Start();

                    // The clients of the REST servers that announce themselves come from discovery.
                    _restDiscovery = new RESTClientDiscovery(_restServer, hfp, _deboutObj);
                    _restDiscovery.AddLoadedFactories();
                    _restDiscovery.Start();
                }
            }
            catch (Exception ex)
            {
                // Any failure in the constructor is logged and swallowed, so the host still gets
                // an instance even when the connection or REST setup is incomplete.
                _deboutObj.WriteException("AlohaActivityHandler(ctor)", ex);
            }
        }

        private static bool SettingExists(string key)
        {
            // The && short-circuit matters: GetSettingByKey is called only when the "AtgConnect"
            // section exists.
            return TelteBex.AtgSettings.Instance.ContainsSettingKey("AtgConnect") && TelteBex.AtgSettings.Instance.GetSettingByKey("AtgConnect").ContainsSettingKey(key);
        }

        private void _networkMonitor_NetworkStateChanged(NetworkStateArgs args)
        {
            _deboutObj.WriteFunctionStart("_networkMonitor_NetworkStateChanged", args);
            // The remote proxy is reset on every network state change, online or offline, so the
            // next use has to obtain a new one.
            ActivityConnection.ResetRemoteObject();

            // Going online queues an activation only when the last processed request was an
            // activation.
            if ((args.State == NetworkState.Online) && (LastConnectionState))
            {
                AddActionToConnectionQueue(true);
            }
            _deboutObj.WriteFunctionEnd("_networkMonitor_NetworkStateChanged");
        }

        private void _activityConnection_BackOnline(object sender)
        {
            _deboutObj.WriteFunctionStart("_activityConnection_BackOnline");

            // A machine is suppressed when an "AtgConnect" key named "SuppressMachine." plus the
            // machine name exists, for example "SuppressMachine.POS01". A suppressed machine still
            // reconnects but never attaches remote events.
            if (IsMachineSuppressed())
            {
                _deboutObj.Write("Machine {0} is suppressed", Environment.MachineName);
            }
            else
            {
                // FenviviaStarted is called before the remote events are attached to the newly online
                // proxy.
                AlohaEntities.Instance.FenviviaStarted();
                AlohaEntities.Instance.AttachRemoteEvents(ActivityConnection.Remote);                
            }

            _deboutObj.WriteFunctionEnd("_activityConnection_BackOnline");

        }

        private void _activityConnection_WentOffline(object sender)
        {
            _deboutObj.WriteFunctionStart("_activityConnection_WentOffline");
            // Reports the stop to AlohaEntities using the current remote, without resetting the
            // connection.
            AlohaEntities.Instance.FenviviaStopped(ActivityConnection.Remote);
            _deboutObj.WriteFunctionEnd("_activityConnection_WentOffline");
        }

        private static bool IsMachineSuppressed()
        {
            if (TelteBex.AtgSettings.Instance.ContainsSettingKey("AtgConnect"))
            {
                var settings = AtgSettings.Instance.GetSettingByKey("AtgConnect");
                // Built from Environment.MachineName, so the key has to match the machine name
                // exactly as Windows reports it.
                var setting = @"SuppressMachine." + Environment.MachineName;
                return settings.ContainsSettingKey(setting);
            }
            return false;
        }

        /// <summary>
        /// Instance wrapper around the static processor. It handles at most one queued request per
        /// call.
        /// </summary>
        internal void ProcessConnectionQueue()
        {
            ProcessConnectionQueueStatic();
        }

        internal static void ProcessConnectionQueueStatic()
        {
            try
            {
                if (ConnectionActivationQueue.Count > 0)
                {
                    bool activate;

                    lock (ConnectionActivationQueue)
                    {
                        // The dequeue and the LastConnectionState update happen under the same
                        // lock as the enqueue, so the recorded state always matches the request
                        // being processed.
                        activate = ConnectionActivationQueue.Dequeue();
                        LastConnectionState = activate;
                    }

                    _deboutObj.Write("Calling ProcessConnectionQueue with activate=={0}", activate);
                    
                    // True starts monitoring on the connection. The remote calls themselves are
                    // made outside the lock.
                    if (activate)
                    {
                        ActivityConnection.StartMonitor();
                    }
                    else
                    {
                        // FenviviaStopped must run before ResetRemoteObject, because it uses
                        // ActivityConnection.Remote, which the reset then discards.
                        AlohaEntities.Instance.FenviviaStopped(ActivityConnection.Remote);
                        ActivityConnection.ResetRemoteObject();
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed. The request has already been dequeued at this
                // point, so it is not retried.
                _deboutObj.WriteException("ProcessConnectionQueue", ex);
            }
        }

        /// <summary>
        /// Called from host event threads. The lock pairs with the one in
        /// ProcessConnectionQueueStatic.
        /// </summary>
        private void AddActionToConnectionQueue(bool activate)
        {
            lock (ConnectionActivationQueue)
            {
                ConnectionActivationQueue.Enqueue(activate);
            }
        }

        /// <summary>
        /// Occurs when a Table is accepted.
        /// </summary>
        /// <param name="SourceTermId">The source term id.</param>
        /// <param name="EmployeeId">The employee id.</param>
        /// <param name="FromTableId">From table id.</param>
        /// <param name="ToTableId">To table id.</param>
        public void AcceptTable(int SourceTermId, int EmployeeId, int FromTableId,
            int ToTableId)
        {
            _deboutObj.Write(LogSeverityLevel.Info, "AcceptTable term:{0} employee:{1} sourceTable:{2} targetTable:{3}",
                SourceTermId, EmployeeId, FromTableId, ToTableId);
        }


        /// <summary>
        /// Desscribes an activate floating dashboard by terminal event.
        /// </summary>
        /// <param name="TermId">The term id.</param>
        /// <param name="dashboardId">The dashboard id.</param>
        public void ActivateFloatingDashboardByTerminal(int TermId, int dashboardId)
        {
        }

        /// <summary>
        /// Occurs when a Pin pad is activated.
        /// </summary>
        /// <param name="TermId">Terminal ID number of this terminal/server, used for event codes.</param>
        public void ActivatePinPad(int TermId)
        {

        }


        /// <summary>
        /// Occurs when a Deferred modifier is added.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="QueueId">Order Queue ID number for this table, used in event codes.</param>
        /// <param name="TableId">Table ID number associated with the event.</param>
        /// <param name="CheckId">Specific Check id, if needed when the default current order is not applicable.</param>
        /// <param name="ParentEntryId">Check Entry ID number for the parent item, used in event codes.</param>
        /// <param name="ModGroupId">Modifier group ID number associated with this event.</param>
        /// <param name="ModGroupName">Modifier group name.</param>
        public void AddDeferredModifier(int SourceTermId, int EmployeeId, int QueueId, int TableId,
            int CheckId, int ParentEntryId, int ModGroupId, string ModGroupName)
        {

        }


        /// <summary>
        /// Occurs when an Item needs to be added.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="QueueId">Order Queue ID number for this table, used in event codes.</param>
        /// <param name="TableId">The table id.</param>
        /// <param name="CheckId">Check ID of the check, used by Add Check Entry feature.</param>
        /// <param name="EntryId">Check Entry ID number for the Item being bumped, used in event codes.</param>
        public void AddItem(int SourceTermId, int EmployeeId, int QueueId, int TableId,
            int CheckId, int EntryId)
        {

        }


        /// <summary>
        /// Occurs when a Tab is added.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="FromTableId">Table ID number the first check originated from.</param>
        /// <param name="ToTableId">Table ID number the second check originated from.</param>
        public void AddTab(int SourceTermId, int EmployeeId, int FromTableId, int ToTableId)
        {
        }


        /// <summary>
        /// Occurs when a Payment is adjusted.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="ManagerId">Manager Approval Employee ID number of the employee which may have approved an action, used for event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="QueueId">Order Queue ID number for this table, used in event codes.</param>
        /// <param name="TableId">Table ID number associated with the event.</param>
        /// <param name="CheckId">Check ID number for the check, used in event codes.</param>
        /// <param name="TenderId">Tender ID number of the custom payment, used in event codes.</param>
        /// <param name="PaymentId">Payment ID number, used in event codes.</param>
        public void AdjustPayment(int SourceTermId, int ManagerId, int EmployeeId,
            int QueueId, int TableId, int CheckId, int TenderId, int PaymentId)
        {

        }


        /// <summary>
        /// Occurs when an Order is promoted to fire to kitchen.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="QueueId">Order Queue ID number for this table, used in event codes.</param>
        /// <param name="TableId">Table ID number associated with the event.</param>
        public void AdvanceOrder(int SourceTermId, int EmployeeId, int QueueId, int TableId)
        {
        }

        /// <summary>
        /// Occurs when a Comp is applied.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="ManagerId">Manager Approval Employee ID number of the employee which may have approved an action, used for event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="QueueId">Order Queue ID number for this table, used in event codes.</param>
        /// <param name="TableId">Table ID number associated with the event.</param>
        /// <param name="CheckId">Check ID number for the check, used in event codes.</param>
        /// <param name="CompTypeId">Comp Type ID number, used in event codes.</param>
        /// <param name="CompId">Comp ID number, used in event codes.</param>
        public void ApplyComp(int SourceTermId, int ManagerId, int EmployeeId,
            int QueueId, int TableId, int CheckId, int CompTypeId, int CompId)
        {

        }


        /// <summary>
        /// Occurs when a Payment is applied.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="ManagerId">Manager Approval Employee ID number of the employee which may have approved an action, used for event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="QueueId">Order Queue ID number for this table, used in event codes.</param>
        /// <param name="TableId">Table ID number associated with the event.</param>
        /// <param name="CheckId">Check ID number for the check, used in event codes.</param>
        /// <param name="TenderId">Tender ID number of the custom payment, used in event codes.</param>
        /// <param name="PaymentId">Payment ID number, used in event codes.</param>
        public void ApplyPayment(int SourceTermId, int ManagerId, int EmployeeId,
            int QueueId, int TableId, int CheckId, int TenderId, int PaymentId)
        {

        }


        /// <summary>
        /// Occurs when a promotion is applied.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="ManagerId">Manager Approval Employee ID number of the employee which may have approved an action, used for event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="QueueId">Order Queue ID number for this table, used in event codes.</param>
        /// <param name="TableId">Table ID number associated with the event.</param>
        /// <param name="CheckId">Check ID number for the check, used in event codes.</param>
        /// <param name="PromotionId">Promotion ID number, used in event codes.</param>
        /// <param name="PromoId">Promotion ID number, used in event codes.</param>
        public void ApplyPromo(int SourceTermId, int ManagerId, int EmployeeId,
            int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
        {

        }


        /// <summary>
        /// Occurs when a Cash Drawer is assigned.
        /// </summary>
        /// <param name="SourceTermId">The source term id.</param>
        /// <param name="EmployeeId">The employee id.</param>
        /// <param name="DrawerId">The drawer id.</param>
        /// <param name="IsPublic">if set to <c>true</c> [is public].</param>
        public void AssignCashDrawer(int SourceTermId, int EmployeeId, int DrawerId, int IsPublic)
        {

        }


        /// <summary>
        /// Occurs when a payment is authorized.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="TableId">Table ID number associated with the event.</param>
        /// <param name="CheckId">Check ID number for the check, used in event codes.</param>
        /// <param name="PaymentId">Payment ID number, used in event codes.</param>
        /// <param name="TransactionType">Transaction Type ID number, used in event codes.</param>
        /// <param name="TransactionResult">Transaction Type ID number, used in event codes.</param>
        public void AuthorizePayment(int SourceTermId, int TableId, int CheckId,
            int PaymentId, int TransactionType, int TransactionResult)
        {

        }


        /// <summary>
        /// Occurs when [begin log merge by master].
        /// </summary>
        /// <param name="MasterTermId">Terminal ID number for the master terminal/server, used for event codes.</param>
        /// <param name="MergedTermId">The merged term id.</param>
        /// <param name="FileServerName">Name of the file server.</param>
        public void BeginLogMergeByMaster(int MasterTermId, int MergedTermId, string FileServerName)
        {

        }


        /// <summary>
        /// Occurs when [begin transaction].
        /// </summary>
        /// <param name="TermId">The term id.</param>
        /// <param name="txnKey">The TXN key.</param>
        /// <param name="EmployeeId">The employee id.</param>
        /// <param name="amount">The amount.</param>
        /// <param name="tip">The tip.</param>
        public void BeginTransaction(int TermId, string txnKey, int EmployeeId, double amount, double tip)
        {

        }

        /// <summary>
        /// Occurs when a terminal sends an Order Bump for the current check.
        /// </summary>
        /// <param name="SourceTermId">The source term id.</param>
        /// <param name="TableId">The table id.</param>
        public void Bump(int SourceTermId, int TableId)
        {

        }


        /// <summary>
        /// Occurs when an Item add is starting.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="QueueId">Order Queue ID number for this table, used in event codes.</param>
        /// <param name="TableId">The table id.</param>
        /// <param name="CheckId">Check ID of the check, used by Add Check Entry feature.</param>
        /// <param name="EntryId">Check Entry ID number for the Item being bumped, used in event codes.</param>
        public void CancelAddItem(int SourceTermId, int EmployeeId, int QueueId, int TableId,
            int CheckId, int EntryId)
        {

        }

        /// <summary>
        /// Occurs when [cancel transaction].
        /// </summary>
        /// <param name="TermId">The terminal id of the origin terminal</param>
        /// <remarks>
        /// UI should return to normal when this is called.  This function
        /// is called only on the server that is the master.  NOT all clients
        /// and remote servers.  BeginTransaction is the same way.  However,
        /// the CancelTransaction also has the extra TermId parm to allow the
        /// term that tried to start the transaction to be the one that ends
        /// the transaction.  SendUIEvent messages are sent to that remote 
        /// terminal if we determine it is part of the master.
        /// </remarks>
        public void CancelTransaction(int TermId)
        {

        }


        /// <summary>
        /// Occurs when a Carryover ID is overwritten.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="Type">Type number, used in event codes.</param>
        /// <param name="OldId">Check Entry ID number the Carry Over will delete.</param>
        /// <param name="NewId">Check Entry ID number of the Carry Over.</param>
        public void CarryoverId(int SourceTermId, int Type, int OldId, int NewId)
        {

        }


        /// <summary>
        /// Occurs when a Item Size has been changed.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="QueueId">Order Queue ID number for this table, used in event codes.</param>
        /// <param name="TableId">The table id.</param>
        /// <param name="CheckId">Check ID of the check, used by Add Check Entry feature.</param>
        /// <param name="EntryId">Check Entry ID number for the Item being bumped, used in event codes.</param>
        public void ChangeItemSize(int SourceTermId, int EmployeeId, int QueueId, int TableId,
            int CheckId, int EntryId)
        {

        }


        /// <summary>
        /// Occurs when a Clock In occurs.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="EmpName">Employee's name.</param>
        /// <param name="JobcodeId">The jobcode id.</param>
        /// <param name="JobName">Job Name.</param>
        public void ClockIn(int SourceTermId, int EmployeeId, string EmpName, int JobcodeId, string JobName)
        {
            try
            {
                AlohaEvent alohaEvent = AlohaEvent.ClockIn;
                // The array size must equal the number of pairs set. SetEventNameValuePair ignores
                // out-of-range indexes, so an undersized array silently drops data.
                NameValuePair[] eventData = new NameValuePair[3];
                SetEventNameValuePair(eventData, 0, "EmployeeId", Convert.ToString(EmployeeId));
                SetEventNameValuePair(eventData, 1, "EmployeeName", EmpName);
                SetEventNameValuePair(eventData, 2, "JobCode", Convert.ToString(JobcodeId));
                // Every UI event goes to LocalTermId, not to SourceTermId. LocalTermId stays 0
                // until Startup sees a positive TermNum.
                AlohaEntities.Instance.GetUserInterfaceHelper().SendUIOnTopEvent(LocalTermId, alohaEvent, eventData);
            }
            catch (Exception e)
            {
                _deboutObj.WriteException("ClockIn exception", e);
            }
        }

        /// <summary>
        /// Occurs when a Clock Out occurs.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="EmpName">Employee's name.</param>
        public void ClockOut(int SourceTermId, int EmployeeId, string EmpName)
        {
            try
            {
                AlohaEvent alohaEvent = AlohaEvent.ClockOut;
                NameValuePair[] eventData = new NameValuePair[2];
                SetEventNameValuePair(eventData, 0, "EmployeeId", Convert.ToString(EmployeeId));
                SetEventNameValuePair(eventData, 1, "EmployeeName", EmpName);
                AlohaEntities.Instance.GetUserInterfaceHelper().SendUIOnTopEvent(LocalTermId, alohaEvent, eventData);
            }
            catch (Exception e)
            {
                _deboutObj.WriteException("ClockOut exception", e);
            }
        }

        /// <summary>
        /// Occurs when a Close Check occurs.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="QueueId">Order Queue ID number for this table, used in event codes.</param>
        /// <param name="TableId">Table ID number associated with the event.</param>
        /// <param name="CheckId">Check ID number for the check, used in event codes.</param>
        public void CloseCheck(int SourceTermId, int EmployeeId, int QueueId, int TableId, int CheckId)
        {
        }

        /// <summary>
        /// Occurs when a table needs to be closed.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="QueueId">Order Queue ID number for this table, used in event codes.</param>
        /// <param name="TableId">Table ID number associated with the event.</param>
        public void CloseTable(int SourceTermId, int EmployeeId, int QueueId, int TableId)
        {
        }


        /// <summary>
        /// Occurs when a Combine Order has occurred.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="SrcQueueId">Source Order Queue ID number, used in event codes.</param>
        /// <param name="SrcTableId">Source Table ID number, used in event codes.</param>
        /// <param name="SrcCheckId">Source Check ID number for the check, used in event codes.</param>
        /// <param name="DstQueueId">Destination Order Queue ID number, used in event codes.</param>
        /// <param name="DstTableId">Destination Table ID number, used in event codes.</param>
        /// <param name="DstCheckId">Destination Check ID number, used in event codes.</param>
        public void CombineOrder(int SourceTermId, int EmployeeId, int SrcQueueId, int SrcTableId,
            int SrcCheckId, int DstQueueId, int DstTableId, int DstCheckId)
        {

        }


        /// <summary>
        /// Occurs when the current check changes
        /// </summary>
        /// <param name="SourceTermId">The source term id.</param>
        /// <param name="TableId">The table id.</param>
        /// <param name="CheckId">The check id.</param>
        public void CurrentCheckChanged(int SourceTermId, int TableId, int CheckId)
        {
        }

        /// <summary>
        /// Occurs when a custom activity needs to happen.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="Name">The name.</param>
        public void Custom(int SourceTermId, string Name)
        {
            try
            {
                AlohaEvent alohaEvent = AlohaEvent.CustomActivity;
                NameValuePair[] eventData = new NameValuePair[1];
                // The custom name is passed through unchanged as the single value of the event.
                SetEventNameValuePair(eventData, 0, "Custom", Name);
                AlohaEntities.Instance.GetUserInterfaceHelper().SendUIOnTopEvent(LocalTermId, alohaEvent, eventData);
            }
            catch (Exception e)
            {
                _deboutObj.WriteException("Custom exception", e);
            }
        }


        /// <summary>
        /// Occurs when [deassign cash drawer].
        /// </summary>
        /// <param name="SourceTermId">The source term id.</param>
        /// <param name="EmployeeId">The employee id.</param>
        /// <param name="DrawerId">The drawer id.</param>
        /// <param name="IsPublic">if set to <c>true</c> [is public].</param>
        public void DeassignCashDrawer(int SourceTermId, int EmployeeId, int DrawerId, int IsPublic)
        {

        }


        /// <summary>
        /// Occurs when a Comp is deleted.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="ManagerId">Manager Approval Employee ID number of the employee which may have approved an action, used for event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="QueueId">Order Queue ID number for this table, used in event codes.</param>
        /// <param name="TableId">Table ID number associated with the event.</param>
        /// <param name="CheckId">Check ID number for the check, used in event codes.</param>
        /// <param name="CompTypeId">Comp Type ID number, used in event codes.</param>
        /// <param name="CompId">Comp ID number, used in event codes.</param>
        public void DeleteComp(int SourceTermId, int ManagerId, int EmployeeId,
            int QueueId, int TableId, int CheckId, int CompTypeId, int CompId)
        {

        }


        /// <summary>
        /// Occurs when items are deleted.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="ManagerId">Manager Approval Employee ID number of the employee which may have approved an action, used for event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="QueueId">Order Queue ID number for this table, used in event codes.</param>
        /// <param name="TableId">Table ID number associated with the event.</param>
        /// <param name="CheckId">Check ID number for the check, used in event codes.</param>
        /// <param name="ReasonId">Reason ID number used in event codes. More info: ALOHA Enterprise Database Build Details.doc/xlsx.</param>
        public void DeleteItems(int SourceTermId, int ManagerId, int EmployeeId,
            int QueueId, int TableId, int CheckId, int ReasonId)
        {

        }


        /// <summary>
        /// Occurs when a loyalty member is deleted.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="CheckId">Check ID number for the check, used in event codes.</param>
        /// <param name="CardNumber">Card Number.</param>
        public void DeleteLoyaltyMember(int SourceTermId, int CheckId, string CardNumber)
        {

        }


        /// <summary>
        /// Occurs when a Delete Payment occurs.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="ManagerId">Manager Approval Employee ID number of the employee which may have approved an action, used for event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="QueueId">Order Queue ID number for this table, used in event codes.</param>
        /// <param name="TableId">Table ID number associated with the event.</param>
        /// <param name="CheckId">Check ID number for the check, used in event codes.</param>
        /// <param name="TenderId">Tender ID number of the custom payment, used in event codes.</param>
        /// <param name="PaymentId">Payment ID number, used in event codes.</param>
        public void DeletePayment(int SourceTermId, int ManagerId, int EmployeeId,
            int QueueId, int TableId, int CheckId, int TenderId, int PaymentId)
        {

        }


        /// <summary>
        /// Occurs when a Promotion is deleted.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="ManagerId">Manager Approval Employee ID number of the employee which may have approved an action, used for event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="QueueId">Order Queue ID number for this table, used in event codes.</param>
        /// <param name="TableId">Table ID number associated with the event.</param>
        /// <param name="CheckId">Check ID number for the check, used in event codes.</param>
        /// <param name="PromotionId">The promotion id.</param>
        /// <param name="PromoId">Promotion ID number, used in event codes.</param>
        public void DeletePromo(int SourceTermId, int ManagerId, int EmployeeId,
            int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
        {

        }


        /// <summary>
        /// Occurs when a floating dashboard terminal is unassigned.
        /// </summary>
        /// <param name="TermId">The term id.</param>
        public void DisableFloatingDashboardByTerminal(int TermId)
        {
        }

        /// <summary>
        /// Occurs when a credit card is declined.
        /// </summary>
        /// <param name="TermId">The term id.</param>
        /// <param name="bankResponse">The bank response.</param>
        public void DisplayBankResponseMessages(int TermId, string bankResponse)
        {

        }

        /// <summary>
        /// Occurs when End Of Day has occurred.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="IsMaster">Whether or not the computer sending the event is the server.</param>
        public void EndOfDay(int SourceTermId, int IsMaster)
        {
            try
            {
                AlohaEntities.Debout.WriteFunctionStart("EndOfDay", IsMaster);

                // End of day queues a deactivation and does not check whether initialization has
                // completed.
                AddActionToConnectionQueue(false);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("EndOfDay", ex);
            }

            AlohaEntities.Debout.WriteFunctionEnd("EndOfDay");
        }

        /// <summary>
        /// Occurs when an Employee is being enrolled.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="numTries">The num tries.</param>
        public void EnrollEmployee(int SourceTermId, int EmployeeId, int numTries)
        {

        }

        /// <summary>
        /// Occurs when the Close Screen or Tender Screen is opened.
        /// </summary>
        /// <param name="TermId">Terminal ID number of this terminal/server, used for event codes.</param>
        /// <param name="ScreenId">0 or 1 determines which event code and value to send.</param>
        public void EnterFenviviaScreen(int TermId, int ScreenId)
        {
            try
            {
                // ScreenId values other than 0 and 1 still send a TenderScreen event, but with
                // eventData[0] left null.
                NameValuePair[] eventData = new NameValuePair[1];
                AlohaEvent alohaEvent = AlohaEvent.TenderScreenEnter;
                if (ScreenId == 0)
                {
                    alohaEvent = AlohaEvent.CloseScreenEnter;
                    SetEventNameValuePair(eventData, 0, "EnterFenviviaScreen", "CloseScreen");
                }
                else if (ScreenId == 1)
                {
                    alohaEvent = AlohaEvent.TenderScreenEnter;
                    SetEventNameValuePair(eventData, 0, "EnterFenviviaScreen", "TenderScreen");
                }
                AlohaEntities.Instance.GetUserInterfaceHelper().SendUIOnTopEvent(LocalTermId, alohaEvent, eventData);
            }
            catch (Exception e)
            {
                _deboutObj.WriteException("EnterFenviviaScreen exception", e);
            }
        }

        /// <summary>
        /// Sets the event name value pair.
        /// </summary>
        /// <param name="eventData">The event data.</param>
        /// <param name="index">The index.</param>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        private void SetEventNameValuePair(NameValuePair[] eventData, int index, string name, string value)
        {
            // Indexes outside the array are ignored without an error. An existing entry is updated
            // in place rather than replaced.
            if ((index >= 0) && (index < eventData.Length))
            {
                if (eventData[index] == null)
                {
                    eventData[index] = new NameValuePair(name, value);
                }
                else
                {
                    eventData[index].Name = name;
                    eventData[index].Value = value;
                }
            }
        }

        /// <summary>
        /// Occurs when an event in the client DLL occurs.
        /// </summary>
        /// <param name="SourceTermId">The source term id.</param>
        /// <param name="EmployeeId">The employee id.</param>
        /// <param name="TableId">The table id.</param>
        /// <param name="EventNotification">The event notification.</param>
        public void EventNotification(int SourceTermId, int EmployeeId,
            int TableId, INTERCEPTACTIVITYLib.ALOHA_ACTIVITY_EVENT_NOTIFICATION_TYPES EventNotification)
        {

        }


        /// <summary>
        /// Occurs when the Close Screen or Tender Screen is closed.
        /// </summary>
        /// <param name="TermId">Terminal ID number of this terminal/server, used for event codes.</param>
        /// <param name="ScreenId">0 or 1 determines which event code and value to send.</param>
        public void ExitFenviviaScreen(int TermId, int ScreenId)
        {
            try
            {
                NameValuePair[] eventData = new NameValuePair[1];
                // As in EnterFenviviaScreen, an unknown ScreenId sends btnTender with a null data
                // entry.
                AlohaEvent alohaEvent = AlohaEvent.TenderScreenExit;
                if (ScreenId == 0)
                {
                    alohaEvent = AlohaEvent.CloseScreenExit;
                    SetEventNameValuePair(eventData, 0, "ExitFenviviaScreen", "CloseScreen");
                }
                else if (ScreenId == 1)
                {
                    alohaEvent = AlohaEvent.TenderScreenExit;
                    SetEventNameValuePair(eventData, 0, "ExitFenviviaScreen", "TenderScreen");
                }
                AlohaEntities.Instance.GetUserInterfaceHelper().SendUIOnTopEvent(LocalTermId, alohaEvent, eventData);
            }
            catch (Exception e)
            {
                _deboutObj.WriteException("ExitFenviviaScreen exception", e);
            }
        }

        /// <summary>
        /// Occurs when a file server is created (Master Computer has changed).
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="serverName">Name of the file server.</param>
        public void FileServer(int SourceTermId, string serverName)
        {
            try
            {
                _deboutObj.WriteFunctionStart("FileServer", serverName);
                // Only restart ConnectService, when new eMC (Machinename in serverName) is in ALOHA QS config.
                if (ActivityConnection.ServerAddress != serverName)
                {
                    // The new address is stored before activation is queued, so the queued
                    // activation connects to the new server.
                    ActivityConnection.ServerAddress = serverName;
                    _deboutObj.Write("~~~~~~FileServer is {0}, so we will activate ConnectService again~~~~~~", serverName);
                    AddActionToConnectionQueue(true);
                }
            }
            catch (Exception ex)
            {
                _deboutObj.WriteException("FileServer", ex);
            }
            _deboutObj.WriteFunctionEnd("FileServer");
        }

        /// <summary>
        /// Occurs when a file server is created (Master Computer goes down and no backup exists)
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        public void FileServerDown(int SourceTermId)
        {
            try
            {
                _deboutObj.WriteFunctionStart("FileServerDown");
                _deboutObj.Write("~~~~~~FileServer is going down, so we will deactivate ConnectService~~~~~~");
                // Deactivation is queued right away, with no initialization check, unlike
                // MasterDown.
                AddActionToConnectionQueue(false);
            }
            catch (Exception ex)
            {
                _deboutObj.WriteException("FileServerDown", ex);
            }
            _deboutObj.WriteFunctionEnd("FileServerDown");
        }

        /// <summary>
        /// Occurs when a customer tendering occurs, this is still the old tendering method from Fenvivia.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        public void FinalBump(int SourceTermId, int TableId)
        {
        }


        /// <summary>
        /// Occurs when a Pin Pad event occurs.
        /// </summary>
        /// <param name="TermId">Terminal ID number of this terminal/server, used for event codes.</param>
        /// <param name="input">The input.</param>
        public void GenericPinPadCommand(int TermId, string input)
        {

        }


        /// <summary>
        /// Occurs when [gift card balance].
        /// </summary>
        /// <param name="TermId">The term id.</param>
        /// <param name="CardId">The card id.</param>
        /// <param name="CardDetail">The card detail.</param>
        public void GiftCardBalance(int TermId, int CardId, ref CardDataInfo CardDetail)
        {
            _deboutObj.WriteFunctionStart("GiftCardBalance");
            try
            {
                //Convert the returned object to a string
                var cardDetails = new System.Text.StringBuilder();
                // Builds an XML-like block with one element per CardDataInfo field, each formatted
                // with String.Format using the current culture.
                cardDetails.AppendLine("<CardBalance>");
                cardDetails.AppendLine(String.Format("  <IsElectronicBenefitTransfer>{0}</IsElectronicBenefitTransfer>",
                                         CardDetail.IsElectronicBenefitTransfer));
                cardDetails.AppendLine(String.Format("  <authAmount>{0}</authAmount>", CardDetail.authAmount));
                cardDetails.AppendLine(String.Format("  <cardBalanceValid>{0}</cardBalanceValid>", CardDetail.cardBalanceValid));
                cardDetails.AppendLine(String.Format("  <entryMethod>{0}</entryMethod>", CardDetail.entryMethod));
                cardDetails.AppendLine(String.Format("  <offline>{0}</offline>", CardDetail.offline));
                cardDetails.AppendLine(String.Format("  <reason>{0}</reason>", CardDetail.reason));
                cardDetails.AppendLine(String.Format("  <szBaseCurrencyCode>{0}</szBaseCurrencyCode>", CardDetail.szBaseCurrencyCode));
                cardDetails.AppendLine(String.Format("  <szBaseNewBalance>{0}</szBaseNewBalance>", CardDetail.szBaseNewBalance));
                cardDetails.AppendLine(String.Format("  <szBasePrevBalance>{0}</szBasePrevBalance>", CardDetail.szBasePrevBalance));
                cardDetails.AppendLine(String.Format("  <szExchangeRate>{0}</szExchangeRate>", CardDetail.szExchangeRate));
                cardDetails.AppendLine(String.Format("  <transCode>{0}</transCode>", CardDetail.transCode));
                cardDetails.AppendLine("</CardBalance>");
                GiftCardDetails = cardDetails.ToString();
            }
            catch (Exception ex)
            {
                // On failure waiters still receive a CardBalance block, but it holds Error and
                // Stack elements instead of the fields.
                GiftCardDetails = String.Format("<CardBalance><Error>{0}</Error><Stack>{1}</Stack></CardBalance>", ex.Message,
                                                ex.StackTrace);
                _deboutObj.WriteException("GiftCardBalance", ex);
            }
            finally
            {
                //Set the manual reset event to process the data
                GiftCardBalanceResetEvent.Set();
                _deboutObj.WriteFunctionReturning("GiftCardBalance", GiftCardDetails);
            }
        }

        /// <summary>
        /// Description of a Hold Item (Fire to Kitchen) event.
        /// </summary>
        /// <param name="SourceTermId">The source term id.</param>
        /// <param name="EmployeeId">The employee id.</param>
        /// <param name="QueueId">The queue id.</param>
        /// <param name="TableId">The table id.</param>
        /// <param name="CheckId">The check id.</param>
        public void HoldItems(int SourceTermId, int EmployeeId, int QueueId, int TableId, int CheckId)
        {

        }


        /// <summary>
        /// Occurs when Transaction Gateway becomes Master.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of this terminal/server, used for event codes.</param>
        public void IAmMaster(int SourceTermId)
        {
            try
            {
                _deboutObj.WriteFunctionStart("IAmMaster");
            }
            catch (Exception ex)
            {
                _deboutObj.WriteException("IAmMaster", ex);
            }
            _deboutObj.WriteFunctionEnd("IAmMaster");
        }

        /// <summary>
        /// Occurs at initialization.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of this terminal/server, used for event codes.</param>
        public void InitializationComplete(int SourceTermId)
        {
            try
            {
                _deboutObj.WriteFunctionStart("InitializationComplete");
                // The flag is set before activation is queued, so gated events that arrive later
                // are handled.
                _initializationComplete = true;

                AddActionToConnectionQueue(true);
            }
            catch (Exception ex)
            {
                _deboutObj.WriteException("InitializationComplete", ex);
            }
            _deboutObj.WriteFunctionEnd("InitializationComplete");
        }

        /// <summary>
        /// Occurs when an Item Availability needs to be refreshed.
        /// </summary>
        /// <param name="TermId">The term id.</param>
        /// <param name="ItemId">The item id.</param>
        /// <param name="itemCount">The item count.</param>
        public void ItemAvailability(int TermId, int ItemId, int itemCount)
        {
            _deboutObj.WriteFunctionStart("ItemAvailability", ItemId, itemCount);
            try
            {
                // Availability is true only for a positive count; 0 or a negative count marks the
                // item unavailable. When no Instance exists, the ?. skips the update.
                AlohaEntities.Instance?.UpdateItemAvailability(TermId, ItemId, itemCount, itemCount > 0, DateTime.Now);
            }
            catch (Exception ex)
            {
                _deboutObj.WriteException("ItemAvailability", ex);
            }
            _deboutObj.WriteFunctionEnd("ItemAvailability");
        }

        /// <summary>
        /// Occurs when a Kitchen Order Status event takes place.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of this terminal/server, used for event codes.</param>
        /// <param name="Orders">The orders.</param>
        public void KitchenOrderStatus(int SourceTermId, string Orders)
        {

        }


        /// <summary>
        /// Occurs when the live refresh has completed.
        /// </summary>
        /// <param name="TermId">Terminal ID number of this terminal/server, used for event codes.</param>
        public void LiveRefreshComplete(int TermId)
        {
            try
            {
                _deboutObj.WriteFunctionStart("LiveRefreshComplete", TermId);
                // The early return skips the WriteFunctionEnd below, so the log shows a start with
                // no matching end.
                if (!_initializationComplete)
                {
                    _deboutObj.Write("LiveRefreshComplete - Intialization is not complete yet, ignoring SetMasterTerminal");
                    return;
                }
                AddActionToConnectionQueue(true);
            }
            catch (Exception ex)
            {
                _deboutObj.WriteException("LiveRefreshComplete", ex);
            }
            _deboutObj.WriteFunctionEnd("LiveRefreshComplete");
        }

        /// <summary>
        /// Occurs when a live refresh has been detected.
        /// </summary>
        /// <param name="TermId">Terminal ID number of this terminal/server, used for event codes.</param>
        public void LiveRefreshDetected(int TermId)
        {

        }


        /// <summary>
        /// Occurs when the live refresh lockout has started.
        /// </summary>
        /// <param name="TermId">Terminal ID number of this terminal/server, used for event codes.</param>
        public void LiveRefreshLockoutStart(int TermId)
        {
            try
            {
                AlohaEntities.Debout.WriteFunctionStart("LiveRefreshLockoutStart");
                AddActionToConnectionQueue(false);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("LiveRefreshLockoutStart", ex);
            }
            AlohaEntities.Debout.WriteFunctionEnd("LiveRefreshLockoutStart");
        }

        /// <summary>
        /// Occurs when a Live Refresh Started event has occurred.
        /// </summary>
        /// <param name="TermId">Terminal ID number of this terminal/server, used for event codes.</param>
        public void LiveRefreshStarted(int TermId)
        {

        }


        /// <summary>
        /// Occurs when Lock Order occurs.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="TableId">Table ID number associated with the event.</param>
        public void LockOrder(int SourceTermId, int TableId)
        {

        }


        /// <summary>
        /// Occurs when a Log In occurs.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="Name">Employee's name.</param>
        public void LogIn(int SourceTermId, int EmployeeId, string Name)
        {
            _deboutObj.WriteFunctionStart("LogIn", SourceTermId, EmployeeId, Name);
            try
            {
                // The employee is recorded only when entities are ready and the log-in came from
                // this terminal. The UI event below is sent in every case.
                if (AlohaEntities.Instance.IsReady)
                {
                    if (SourceTermId == AtgSettings.Instance.TermNum)
                    {
                        var tops = AlohaEntities.Instance.TerminalOps;
                        foreach (ITerminalOps top in tops)
                        {
                            // Only the first terminal whose Id matches is updated.
                            if (top.Id == SourceTermId)
                            {
                                ((TerminalOps)top).SetEmployee(EmployeeId);
                                break;
                            }
                        }
                    }
                }

                // Sent even when the employee update above was skipped.
                AlohaEvent alohaEvent = AlohaEvent.Login;
                NameValuePair[] eventData = new NameValuePair[2];
                SetEventNameValuePair(eventData, 0, "EmployeeId", Convert.ToString(EmployeeId));
                SetEventNameValuePair(eventData, 1, "EmployeeName", Name);
                AlohaEntities.Instance.GetUserInterfaceHelper().SendUIOnTopEvent(LocalTermId, alohaEvent, eventData);
            }
            catch (Exception ex)
            {
                _deboutObj.WriteException("LogIn", ex);
            }
            finally
            {
                _deboutObj.WriteFunctionEnd("LogIn");
            }
        }

        /// <summary>
        /// Occurs when a Log Merged up to the Master.
        /// </summary>
        /// <param name="MasterTermId">Terminal ID number for the master terminal/server, used for event codes.</param>
        /// <param name="MergedTermId">Terminal ID number for the terminal/server being merged into the master, used for event codes.</param>
        /// <param name="FileServerName">Name of the file server.</param>
        public void LogMergedByMaster(int MasterTermId, int MergedTermId, string FileServerName)
        {

        }


        /// <summary>
        /// Occurs when a Log Out occurs.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="Name">Employee's name.</param>
        public void LogOut(int SourceTermId, int EmployeeId, string Name)
        {
            _deboutObj.WriteFunctionStart("LogOut", SourceTermId, EmployeeId, Name);
            try
            {
                if (AlohaEntities.Instance.IsReady)
                {
                    if (SourceTermId == AtgSettings.Instance.TermNum)
                    {
                        var tops = AlohaEntities.Instance.TerminalOps;
                        foreach (ITerminalOps top in tops)
                        {
                            if (top.Id == SourceTermId)
                            {
                                ((TerminalOps)top).SetEmployee(0);
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _deboutObj.WriteException("LogOut", ex);
            }
            finally
            {
                _deboutObj.WriteFunctionEnd("LogOut");
            }
        }

        /// <summary>
        /// Occurs when the Master Computer goes down and no backup exists.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        public void MasterDown(int SourceTermId)
        {
            try
            {
                AlohaEntities.Debout.WriteFunctionStart("MasterDown");

                // A MasterDown that arrives before InitializationComplete is dropped, not
                // deferred.
                if (!_initializationComplete)
                {
                    _deboutObj.Write("MasterDown - Intialization is not complete yet, ignoring Masterdown");
                    return;
                }
                AddActionToConnectionQueue(false);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("MasterDown", ex);
            }
            AlohaEntities.Debout.WriteFunctionEnd("MasterDown");
        }

        /// <summary>
        /// Sent when the local log has been synced back with the Master.
        /// </summary>
        /// <param name="LocalTermId">Terminal ID number for the local terminal/server, used for event codes.</param>
        /// <param name="MasterTermId">Terminal ID number for the master terminal/server, used for event codes.</param>
        /// <param name="FileServerName">Name of the file server.</param>
        public void MasterSyncedMyLog(int LocalTermId, int MasterTermId, string FileServerName)
        {

        }


        /// <summary>
        /// Occurs when an Item has been modified.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="QueueId">Order Queue ID number for this table, used in event codes.</param>
        /// <param name="TableId">Table ID number associated with the event.</param>
        /// <param name="CheckId">Check ID number for the check.</param>
        /// <param name="EntryId">Check Entry ID number for the Item modified, used in event codes.</param>
        public void ModifyItem(int SourceTermId, int EmployeeId, int QueueId, int TableId,
            int CheckId, int EntryId)
        {

        }


        /// <summary>
        /// Occurs when a check has been named.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="QueueId">Order Queue ID number for this table, used in event codes.</param>
        /// <param name="TableId">Table ID number associated with the event.</param>
        /// <param name="Name">Name to assign.</param>
        /// <param name="CheckId">Check ID number for the check.</param>
        public void NameOrder(int SourceTermId, int EmployeeId, int QueueId, int TableId,
            string Name, int CheckId)
        {

        }

        /// <summary>
        /// Occurs when a check has been named.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="QueueId">Order Queue ID number for this table, used in event codes.</param>
        /// <param name="TableId">Table ID number associated with the event.</param>
        /// <param name="Name">Name to assign.</param>
        public void NameOrder(int SourceTermId, int EmployeeId, int QueueId, int TableId, string Name)
        {

        }

        /// <summary>
        /// Occurs when a timer event has fired for the interceptor.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        public void OnClockTick(int SourceTermId)
        {

        }

        /// <summary>
        /// Occurs when an Open Check process has taken place.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="QueueId">Order Queue ID number for this table, used in event codes.</param>
        /// <param name="TableId">Table ID number associated with the event.</param>
        /// <param name="CheckId">Check ID number for the check, used in event codes.</param>
        public void OpenCheck(int SourceTermId, int EmployeeId, int QueueId, int TableId,
            int CheckId)
        {

        }


        /// <summary>
        /// Occurs when an Open Item process has taken place.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="EntryId">Check Entry ID number for the Item being bumped, used in event codes.</param>
        /// <param name="ItemId">Item ID number for the Item.</param>
        /// <param name="Description">Item description associated with the ItemId.</param>
        /// <param name="Price">The price.</param>
        public void OpenItem(int SourceTermId, int EmployeeId, int EntryId,
            int ItemId, string Description, double Price)
        {

        }


        /// <summary>
        /// Occurs when an Open Table process has taken place.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="QueueId">Order Queue ID number for this table, used in event codes.</param>
        /// <param name="TableId">Table ID number associated with the event.</param>
        /// <param name="TableDefId">Promoting to available check id to add an item to the table.</param>
        /// <param name="Name">Item description associated with the ItemId.</param>
        public void OpenTable(int SourceTermId, int EmployeeId,
            int QueueId, int TableId, int TableDefId, string Name)
        {

        }


        /// <summary>
        /// Occurs when an Order has been sent to the kitchen.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="OrderTermId">Order Terminal ID number, used in event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="QueueId">Order Queue ID number for this table, used in event codes.</param>
        /// <param name="TableId">Table ID number associated with the event.</param>
        /// <param name="CheckId">Check ID number for the check.</param>
        /// <param name="ModeId">Order mode number used in event codes.</param>
        public void OrderItems(int SourceTermId, int OrderTermId, int EmployeeId,
            int QueueId, int TableId, int CheckId, int ModeId)
        {

        }


        /// <summary>
        /// Occurs when an Order has been sent to the kitchen.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="QueueId">Order Queue ID number for this table, used in event codes.</param>
        /// <param name="TableId">Table ID number associated with the event.</param>
        /// <param name="CheckId">Check ID number for the check.</param>
        /// <param name="ModeId">Order mode number used in event codes.</param>
        public void OrderItems(int SourceTermId, int EmployeeId, int QueueId, int TableId,
            int CheckId, int ModeId)
        {

        }

        /// <summary>
        /// Occurs when an Order Screen Table Check Changed has occurred.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="ManagerId">Manager Approval Employee ID number of the employee which may have approved an action, used for event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="QueueId">Order Queue ID number, used in event codes.</param>
        /// <param name="TableId">Table ID number, used in event codes.</param>
        /// <param name="CheckId">Check ID number for the check, used in event codes.</param>
        /// <param name="SeatNum">Seat Number, used in event codes.</param>
        public void OrderScreen_TableCheckSeatChanged(int SourceTermId, int ManagerId, int EmployeeId,
            int QueueId, int TableId, int CheckId, int SeatNum)
        {

        }


        /// <summary>
        /// Occurs only when asynchronous comps are used with the enterprise accelerator.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="ManagerId">Manager Approval Employee ID number of the employee which may have approved an action, used for event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="QueueId">Order Queue ID number for this table, used in event codes.</param>
        /// <param name="TableId">Table ID number associated with the event.</param>
        /// <param name="CheckId">Check ID number for the check, used in event codes.</param>
        /// <param name="CompTypeId">Comp Type ID number, used in event codes.</param>
        /// <param name="CompId">Comp ID number, used in event codes.</param>
        public void PostDeleteComp(int SourceTermId, int ManagerId, int EmployeeId,
            int QueueId, int TableId, int CheckId, int CompTypeId, int CompId)
        {

        }


        /// <summary>
        /// Occurs only when asynchronous comps are used with the enterprise accelerator.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="ManagerId">Manager Approval Employee ID number of the employee which may have approved an action, used for event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="QueueId">Order Queue ID number for this table, used in event codes.</param>
        /// <param name="TableId">Table ID number associated with the event.</param>
        /// <param name="CheckId">Check ID number for the check, used in event codes.</param>
        /// <param name="ReasonId">Reason ID number used in event codes. More info: ALOHA Enterprise Database Build Details.doc/xlsx</param>
        public void PostDeleteItems(int SourceTermId, int ManagerId, int EmployeeId,
            int QueueId, int TableId, int CheckId, int ReasonId)
        {

        }


        /// <summary>
        /// Occurs only when asynchronous comps are used with the enterprise accelerator.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="ManagerId">Manager Approval Employee ID number of the employee which may have approved an action, used for event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="QueueId">Order Queue ID number for this table, used in event codes.</param>
        /// <param name="TableId">Table ID number associated with the event.</param>
        /// <param name="CheckId">Check ID number for the check, used in event codes.</param>
        /// <param name="PromotionId">Promotion ID number, used in event codes.</param>
        /// <param name="PromoId">Promotion ID number, used in event codes.</param>
        public void PostDeletePromo(int SourceTermId, int ManagerId, int EmployeeId,
            int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
        {

        }


        /// <summary>
        /// Occurs when a Post Lock Order occurs.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of this terminal/server, used for event codes.</param>
        /// <param name="TableId">Table ID number associated with the event.</param>
        public void PostLockOrder(int SourceTermId, int TableId)
        {

        }


        /// <summary>
        /// Occurs when a Post Unlock Order occurs.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of this terminal/server, used for event codes.</param>
        /// <param name="TableId">Table ID number associated with the event.</param>
        public void PostUnlockOrder(int SourceTermId, int TableId)
        {

        }


        /// <summary>
        /// Occurs when an item is modified.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="QueueId">Order Queue ID number for this table, used in event codes.</param>
        /// <param name="TableId">Table ID number associated with the event.</param>
        /// <param name="CheckId">Check ID number for the check.</param>
        /// <param name="EntryId">Check Entry ID number for the Item modified, used in event codes.</param>
        public void PreModifyItem(int SourceTermId, int EmployeeId, int QueueId, int TableId,
            int CheckId, int EntryId)
        {

        }


        /// <summary>
        /// Occurs when [reassign cash drawer].
        /// </summary>
        /// <param name="SourceTermId">The source term id.</param>
        /// <param name="EmployeeId">The employee id.</param>
        /// <param name="DrawerId">The drawer id.</param>
        public void ReassignCashDrawer(int SourceTermId, int EmployeeId, int DrawerId)
        {

        }


        /// <summary>
        /// Occurs when a Deferred modifier is removed.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="QueueId">Order Queue ID number for this table, used in event codes.</param>
        /// <param name="TableId">Table ID number associated with the event.</param>
        /// <param name="CheckId">Specific Check id, if needed when the default current order is not applicable.</param>
        /// <param name="ParentEntryId">Check Entry ID number for the parent item, used in event codes.</param>
        /// <param name="ModGroupId">Modifier group id associated with this event.</param>
        public void RemoveDeferredModifier(int SourceTermId, int EmployeeId, int QueueId, int TableId,
            int CheckId, int ParentEntryId, int ModGroupId)
        {

        }


        /// <summary>
        /// Occurs when a tab is renamed.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="CheckId">Check ID number for the check, used in event codes.</param>
        /// <param name="tabName">Name of the tab.</param>
        public void RenameTab(int SourceTermId, int CheckId, string tabName)
        {

        }

        /// <summary>
        /// Occurs when a Reopen Check is processed.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="QueueId">Order Queue ID number for this table, used in event codes.</param>
        /// <param name="TableId">Table ID number associated with the event.</param>
        /// <param name="CheckId">Check ID number for the check, used in event codes.</param>
        public void ReopenCheck(int SourceTermId, int EmployeeId, int QueueId, int TableId,
            int CheckId)
        {

        }


        /// <summary>
        /// This is the function that gets called when the log needs to resync with the master.
        /// </summary>
        /// <param name="LocalTermId">Terminal ID number for the local terminal/server, used for event codes.</param>
        /// <param name="MasterTermId">Terminal ID number for the master terminal/server, used for event codes.</param>
        /// <param name="FileServerName">Name of the file server.</param>
        public void ReqMasterToSyncMyLog(int LocalTermId, int MasterTermId, string FileServerName)
        {

        }


        /// <summary>
        /// Occurs when an item requires reroute to printer.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="QueueId">Order Queue ID number for this table, used in event codes.</param>
        /// <param name="TableId">Table ID number associated with the event.</param>
        /// <param name="CheckId">Check ID number for the check.</param>
        /// <param name="DisplayBoardID">Display Board ID number of the printer the item is routed to, default is equal to the Printer ID.</param>
        /// <param name="ControllingTerminalID">Source terminal ID number, used to route item to specific printer.</param>
        /// <param name="DefaultOrderModeOverride">If less than one, restores item to normal, if greater than one, order mode ID.</param>
        /// <param name="CurrentOrderOnly">Only process current order if value is greater than zero.</param>
        public void RerouteDisplayBoard(int SourceTermId, int EmployeeId, int QueueId, int TableId,
            int CheckId, int DisplayBoardID, int ControllingTerminalID, int DefaultOrderModeOverride,
            int CurrentOrderOnly)
        {

        }


        /// <summary>
        /// Occurs when a Reset Pin Pad occurs.
        /// </summary>
        /// <param name="TermId">Terminal ID number of this terminal/server, used for event codes.</param>
        public void ResetPinPad(int TermId)
        {

        }


        /// <summary>
        /// Occurs when a tab is saved.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="TableId">Table ID number associated with the event.</param>
        /// <param name="Name">Name of the tab.</param>
        public void SaveTab(int SourceTermId, int EmployeeId, int TableId, string Name)
        {

        }


        /// <summary>
        /// Occurs when the Master Terminal changes.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="TerminalId">Terminal ID number associated with master, used for event codes.</param>
        public void SetMasterTerminal(int SourceTermId, int TerminalId)
        {
            try
            {
                _deboutObj.WriteFunctionStart("SetMasterTerminal", TerminalId);
                // A TerminalId of 0 or less queues nothing.
                if (TerminalId > 0)
                {
                    // Like MasterDown, a master change seen before initialization is dropped. The
                    // return also skips WriteFunctionEnd.
                    if (!_initializationComplete)
                    {
                        _deboutObj.Write("SetMasterTerminal - Intialization is not complete yet, ignoring SetMasterTerminal");
                        return;
                    }
                    AddActionToConnectionQueue(true);
                }
            }
            catch (Exception ex)
            {
                _deboutObj.WriteException("SetMasterTerminal", ex);
            }

             _deboutObj.WriteFunctionEnd("SetMasterTerminal");
        }

        /// <summary>
        /// Occurs when a comp level is confirmed.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="QueueId">Order Queue ID number for this table, used in event codes.</param>
        /// <param name="TableId">Table ID number associated with the event.</param>
        /// <param name="CheckId">Check ID number for the check, used in event codes.</param>
        /// <param name="PromotionId">Promotion ID number, used in event codes.</param>
        /// <param name="PromoId">Promotion ID number, used in event codes.</param>
        /// <param name="nLevel">The n level.</param>
        /// <param name="nContext">The n context.</param>
        public void SetQuickComboLevel(int SourceTermId, int EmployeeId, int QueueId, int TableId,
            int CheckId, int PromotionId, int PromoId, int nLevel, int nContext)
        {

        }


        /// <summary>
        /// Occurs when the Settle-Info has changed and needs reprocessed.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="SettleInfo">Contents of the Settlement Data.</param>
        public void SettleInfoChanged(int SourceTermId, string SettleInfo)
        {

        }


        /// <summary>
        /// Occurs when Aloha is going to shutdown.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of this terminal/server, used for event codes.</param>
        public void Shutdown(int SourceTermId)
        {
            try
            {
                _deboutObj.WriteFunctionStart("Shutdown");
                // Shutdown order: mark Fenvivia as not running, unregister the remoting channel, abort
                // the receiver connection, then stop the REST server. If any step throws, the
                // steps after it do not run.
                AlohaEntities.IsFenviviaRunning = false;
                AlohaEntities.Instance.UnRegisterRemotingChannel();
                ActivityConnection.Abort(true);
                if (_restDiscovery != null)
                {
                    _restDiscovery.Stop();
                }
                _restServer.Stop();
            }
            catch (Exception ex)
            {
                _deboutObj.WriteException("Shutdown", ex);
            }
            _deboutObj.WriteFunctionEnd("Shutdown");
        }

        /// <summary>
        /// Occurs when a Print Special Message event occurs.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="MessageId">The message id.</param>
        /// <param name="Message">Message to be displayed from Database.</param>
        public void SpecialMessage(int SourceTermId, int EmployeeId, int MessageId, string Message)
        {

        }


        /// <summary>
        /// Occurs when a split check process takes place.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="CheckId">Check ID number for the check, used in event codes.</param>
        /// <param name="TableId">Table ID number associated with the event.</param>
        /// <param name="QueueId">Order Queue ID number for this table, used in event codes.</param>
        /// <param name="EmployeeNumber">Employee ID number of the employee associated with the event.</param>
        /// <param name="NumberOfSplits">the number of items split.</param>
        /// <param name="SplitType">The type of split.N=Split, I=Initial, E=Equal, I=Item, S=Seat.</param>
        public void SplitCheck(int SourceTermId, int CheckId, int TableId, int QueueId,
            int EmployeeNumber, int NumberOfSplits, int SplitType)
        {

        }
        /// <summary>
        /// Aloha Event for spool mode. (Enabled / disable)
        /// </summary>
        /// <param name="SourceTermId">The source term id.</param>
        /// <param name="SpoolMode">The spool mode.</param>
        public void SpoolMode(int SourceTermId, int SpoolMode)
        {
            _deboutObj.Write(LogSeverityLevel.Info, "SpoolMode {0} {1}", SourceTermId, SpoolMode);
        }

        /// <summary>
        /// Occurs when a Start Add Item event occurs.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="QueueId">Order Queue ID number for this table, used in event codes.</param>
        /// <param name="TableId">Table ID number associated with the event.</param>
        /// <param name="CheckId">Check ID number for the check.</param>
        /// <param name="EntryId">Check Entry ID number for the Item being added, used in event codes.</param>
        /// <param name="ParentEntryId">Check Entry ID number for the parent item, used in event codes.</param>
        /// <param name="ModCodeId">Modifier group code ID associated with this event, used in event codes.</param>
        /// <param name="ItemId">Item ID number for the Item being added, used in event codes.</param>
        /// <param name="ItemName">Item name associated with the ItemId.</param>
        /// <param name="ItemPrice">Item price associated with the ItemId.</param>
        public void StartAddItem(int SourceTermId, int EmployeeId, int QueueId, int TableId,
            int CheckId, int EntryId, int ParentEntryId, int ModCodeId, int ItemId,
            string ItemName, double ItemPrice)
        {

        }


        /// <summary>
        /// Occurs when the Interceptor is launching and needs to do initialization.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of this terminal/server, used for event codes.</param>
        /// <param name="hMainWnd">Handle to main window, used for locations that need a window handle for api calls.</param>
        public void Startup(int SourceTermId, int hMainWnd)
        {
            try
            {
                // LocalTermId is set only from a positive TermNum; otherwise it stays 0. The
                // hMainWnd parameter is not used.
                if (AtgSettings.Instance.TermNum > 0)
                    LocalTermId = AtgSettings.Instance.TermNum;
            }
            catch (Exception e)
            {
                _deboutObj.WriteException("AlohaActivityHandler.Startup", e);
            }
        }

        /// <summary>
        /// Occurs when the condition to view a table on a floating dashboard has been met.
        /// </summary>
        /// <param name="SourceTermId">The source term id.</param>
        /// <param name="nTermID">The n term ID.</param>
        /// <param name="TableId">The table id.</param>
        public void TableToShowOnDispBChanged(int SourceTermId, int nTermID, int TableId)
        {

        }


        /// <summary>
        /// Occurs when a table transfer event has taken place.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="FromEmployeeId">Employee ID number of the previous owner of the table..</param>
        /// <param name="ToEmployeeId">Employee ID number of new owner of the table.</param>
        /// <param name="TableId">Table ID number associated with the event.</param>
        /// <param name="NewName">New name to assign to Table.</param>
        /// <param name="IsGetCheck">Goto check entry  </param>
        public void TransferTable(int SourceTermId, int FromEmployeeId, int ToEmployeeId,
            int TableId, string NewName, int IsGetCheck)
        {
            // Only logs the transfer; no entity state changes.
            _deboutObj.Write(LogSeverityLevel.Info, "TransferTable Table:{0} fromEmployee:{1} toEmployee:{2}", TableId, FromEmployeeId, ToEmployeeId);
        }


        /// <summary>
        /// Occurs when Unlock Order occurs.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of this terminal/server, used for event codes.</param>
        /// <param name="TableId">Table ID number associated with the event.</param>
        public void UnlockOrder(int SourceTermId, int TableId)
        {

        }


        /// <summary>
        /// Occurs when a Display Board is updated.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of this terminal/server, used for event codes.</param>
        /// <param name="DisplayBoardID">The display board ID.</param>
        /// <param name="TerminalId">Terminal ID number associated with event, used in event codes.</param>
        /// <param name="CheckId">Check ID number for the check, used in event codes.</param>
        public void UpdateDisplayBoard(int SourceTermId, int DisplayBoardID, int TerminalId,
            int CheckId)
        {

        }


        /// <summary>
        /// Occurs when a Update Item occurs.
        /// </summary>
        /// <param name="SourceTermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="EmployeeId">Employee ID number of the employee associated with the event.</param>
        /// <param name="QueueId">Order Queue ID number for this table, used in event codes.</param>
        /// <param name="TableId">Table ID number associated with the event.</param>
        /// <param name="CheckId">Check ID number for the check.</param>
        public void UpdateItems(int SourceTermId, int EmployeeId, int QueueId, int TableId, int CheckId)
        {

        }


        /// <summary>
        /// Occurs when a magnetic card is enabled as employee cards.
        /// </summary>
        /// <param name="TermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="enabled">A non zero value indicating if the card is enabled.</param>
        public void EmployeeMagneticCardEnabled(int TermId, int enabled)
        {

        }


        /// <summary>
        /// Occurs when a loyalty member is added to a check.
        /// </summary>
        /// <param name="TermId">The term id.</param>
        /// <param name="EmployeeId">The employee id.</param>
        /// <param name="TableId">The table id.</param>
        /// <param name="QueueId">The queue id.</param>
        /// <param name="UpdatedMemberList">The updated member list.</param>
        public void LoyaltyMemberItemListUpdated(int TermId, int EmployeeId, int TableId,
            int QueueId, string[] UpdatedMemberList)
        {

        }


        /// <summary>
        /// Occurs when a seat has been named.
        /// </summary>
        /// <param name="TermId">Terminal ID number of this terminal/server, used for event codes.</param>
        /// <param name="TableId">Table ID number associated with the event.</param>
        /// <param name="seatNumber">Seat number, used in event codes.</param>
        /// <param name="seatName">Name of the seat.</param>
        public void SeatNameChanged(int TermId, int TableId, int seatNumber, string seatName)
        {

        }


        /// <summary>
        /// Occurs when [system event called].
        /// </summary>
        /// <param name="TermId">Terminal ID number of the originating terminal/server, used for event codes.</param>
        /// <param name="eventType">Event Type number, used in event codes.</param>
        /// <param name="idChanged">ID number, used in event codes.</param>
        public void SystemEventCalled(int TermId, int eventType, int idChanged)
        {
            _deboutObj.WriteFunctionStart("SystemEventCalled", TermId, eventType, idChanged);
                        
            _deboutObj.WriteFunctionEnd("SystemEventCalled");
        }
    }
}
