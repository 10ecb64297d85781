/*
 * Lets RalriNix.exe ask the FOH process to tender a check. When started, the COM-registered
 * activity interceptor opens a POS connection, publishes a remoted Service object on an IPC
 * channel, and points that service's static TenderCheck hook at its own Tender method. A remote
 * Tender(checkId) call then runs Service.Tender, then TenderCheck, then Tender, which opens the
 * check through the connector and logs its balance due. Shutdown clears the hook before
 * withdrawing the object and the channel. Every other activity callback of the interface is an
 * empty method.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using AtgConnect;
using Dalrorex.AlohaConnection;
using INTERCEPTACTIVITYLib;
using TelteBex;

namespace RalriNix
{
    /// <summary>
    /// The Dalrorex activity interceptor the FOH creates. On Startup it opens its POS connection
    /// and publishes Service on the "RalriNixExe" IPC channel, where RalriNix.exe /CHECKID sends
    /// its tender requests, and hands them to its tender routine; on Shutdown it withdraws the
    /// service.
    /// </summary>
    [ComVisible(true), Guid("24862C1A-23C6-4C4A-A05E-4AB573B89B95")] // chosen here: the part carries no class id of its own
    public partial class AlohaActivityHandler : IInterceptAlohaActivity
    {
        /// <summary>Marks the class as an activity in its COM registration (the category the FOH looks for), as the other interceptors do.</summary>
        [ComRegisterFunction]
        private static void Reg(string regKey)
        {
            // The registration key arrives as a full path starting with "HKEY_CLASSES_ROOT\",
            // which is 18 characters. Cutting them leaves a path relative to ClassesRoot, such as
            // CLSID\{...}, and the category subkey is created under it.
            Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(regKey.Substring(18) + @"\Implemented Categories\{9A2AD147-C505-45ec-9383-666A3487A3A0}");
        }

        [ComUnregisterFunction]
        private static void Unreg(string regKey)
        {
            // Any exception, such as the subkey already being absent, is dropped so unregistration
            // carries on.
            try
            {
                Microsoft.Win32.Registry.ClassesRoot.DeleteSubKey(regKey.Substring(18) + @"\Implemented Categories\{9A2AD147-C505-45ec-9383-666A3487A3A0}");
            }
            catch (Exception)
            {
            }
        }

        private const string PortName = "RalriNixExe";

        private static readonly ILogWriter Log = DeboutWriter.ProvideLogWriter("RalriNix.AlohaActivityHandler", "DEBOUT.RalriNix");

        /// <summary>
        /// Startup sets these three fields, and Tender and Shutdown use them. They stay null if
        /// Startup fails before reaching them.
        /// </summary>
        private IpcChannel _channel;
        private Service _service;
        private AlohaConnector _connector;

        public void Startup(int hMainWnd)
        {
            try
            {
                // The connector is made and initialized before the channel opens. If Initialize
                // throws, the service is never published.
                _connector = new AlohaConnector(Log, AtgSettings.Instance.TermNum);
                _connector.Initialize();
                _channel = new IpcChannel(PortName);
                ChannelServices.RegisterChannel(_channel, false);
                _service = new Service();
                // The object is published under the URI "Service". Its Tender reads the static
                // TenderCheck, so a request that lands before the next line sets it does nothing.
                RemotingServices.Marshal(_service, typeof(Service).Name);
                // TenderCheck is static and holds one handler's routine. A later Startup on
                // another instance replaces it.
                Service.TenderCheck = Tender;
                Log.Write("Tender service on ipc://{0}/{1}", PortName, typeof(Service).Name);
            }
            catch (Exception e)
            {
                // A failure stops the steps that follow. For example, if Marshal throws, the
                // channel stays registered and TenderCheck keeps its previous value.
                Log.WriteException("Startup", e);
            }
        }

        public void Shutdown()
        {
            // The hook is cleared first, so a request that arrives while the object and channel
            // are withdrawn finds no routine and does nothing.
            Service.TenderCheck = null;
            // The null checks cover a Startup that failed before creating these fields. Resetting
            // them afterwards makes a second Shutdown only clear the hook.
            if (_service != null)
                RemotingServices.Disconnect(_service);
            if (_channel != null)
                ChannelServices.UnregisterChannel(_channel);
            _service = null;
            _channel = null;
        }

        /// <summary>
        /// The tender routine: the check is taken up at this terminal through the POS connection
        /// and its balance due read; the Dalrorex steps after that are not in the project.
        /// </summary>
        private void Tender(int checkId)
        {
            Log.Write("Tender check {0}", checkId);
            try
            {
                // Terminal ops are fetched before the readiness test. The routine stops with a
                // warning when the connector reports not ready or no ops object comes back.
                ITerminalOps terminal = _connector.GetTerminalOps();
                if (!_connector.GetIsReady() || terminal == null)
                {
                    Log.Write(LogSeverityLevel.Warning, "Check {0} not tendered: the POS connection is not ready", checkId);
                    return;
                }
                ICheckOps check;
                // The balance starts at 0, so the log line below still has a value when the check
                // could not be opened. In that case it shows 0.00 due next to the failing result.
                double balance = 0;
                AtgResult result = terminal.GetCheckOps(checkId, out check);
                // A code of 0 means the check was opened. Only then is the balance read, the check
                // ops closed, and result replaced by the balance call's result.
                if (result.Code == 0)
                {
                    result = check.GetCheckBalance(out balance);
                    terminal.CloseCheckOps(check);
                }
                // The balance is written with two decimals, so 12.5 is logged as 12.50 due,
                // together with the result's text.
                Log.Write("Check {0}: {1}, {2:0.00} due", checkId, result, balance);
            }
            catch (Exception e)
            {
                // Exceptions from the POS calls, including a null connector after a failed
                // Startup, are logged here and not passed back to the remoting caller.
                Log.WriteException("Tender", e);
            }
        }

        /// <summary>
        /// From here on, the activity callbacks only satisfy IInterceptAlohaActivity and ignore the
        /// events they receive.
        /// </summary>
        public void AcceptTable(int EmployeeId, int FromTableId, int ToTableId) { }
        public void AddItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId) { }
        public void AddTab(int EmployeeId, int FromTableId, int ToTableId) { }
        public void AdjustPayment(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId) { }
        public void AdvanceOrder(int EmployeeId, int QueueId, int TableId) { }
        public void ApplyComp(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId) { }
        public void ApplyPayment(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId) { }
        public void ApplyPromo(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId) { }
        public void AssignCashDrawer(int EmployeeId, int DrawerId, int IsPublic) { }
        public void AuthorizePayment(int TableId, int CheckId, int PaymentId, int TransactionType, int TransactionResult) { }
        public void Bump(int TableId) { }
        public void CancelAddItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId) { }
        public void CarryoverId(int Type, int OldId, int NewId) { }
        public void ChangeItemSize(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId) { }
        public void ClockIn(int EmployeeId, string EmpName, int JobcodeId, string JobName) { }
        public void ClockOut(int EmployeeId, string EmpName) { }
        public void CloseCheck(int EmployeeId, int QueueId, int TableId, int CheckId) { }
        public void CloseTable(int EmployeeId, int QueueId, int TableId) { }
        public void CombineOrder(int EmployeeId, int SrcQueueId, int SrcTableId, int SrcCheckId, int DstQueueId, int DstTableId, int DstCheckId) { }
        public void CurrentCheckChanged(int TermId, int TableId, int CheckId) { }
        public void Custom(string Name) { }
        public void DeassignCashDrawer(int EmployeeId, int DrawerId, int IsPublic) { }
        public void DeleteComp(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId) { }
        public void DeleteItems(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int ReasonId) { }
        public void DeletePayment(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId) { }
        public void DeletePromo(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId) { }
        public void EndOfDay(int IsMaster) { }
        public void EnrollEmployee(int EmployeeId, int numTries) { }
        public void EventNotification(int EmployeeId, int TableId, ALOHA_ACTIVITY_EVENT_NOTIFICATION_TYPES EventNotification) { }
        public void FileServer(string serverName) { }
        public void FileServerDown() { }
        public void FinalBump(int TableId) { }
        public void HoldItems(int EmployeeId, int QueueId, int TableId, int CheckId) { }
        public void IAmMaster() { }
        public void InitializationComplete() { }
        public void LockOrder(int TableId) { }
        public void LogIn(int EmployeeId, string Name) { }
        public void LogOut(int EmployeeId, string Name) { }
        public void MasterDown() { }
        public void ModifyItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId) { }
        public void NameOrder(int EmployeeId, int QueueId, int TableId, string Name) { }
        /// <summary>
        /// This NameOrder overload also takes the check id. Like the other overload, it is empty.
        /// </summary>
        public void NameOrder(int EmployeeId, int QueueId, int TableId, string Name, int CheckId) { }
        public void OnClockTick() { }
        public void OpenCheck(int EmployeeId, int QueueId, int TableId, int CheckId) { }
        public void OpenItem(int EmployeeId, int EntryId, int ItemId, string Description, double Price) { }
        public void OpenTable(int EmployeeId, int QueueId, int TableId, int TableDefId, string Name) { }
        public void OrderItems(int EmployeeId, int QueueId, int TableId, int CheckId, int ModeId) { }
        public void OrderScreen_TableCheckSeatChanged(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int SeatNum) { }
        public void PostDeleteComp(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId) { }
        public void PostDeleteItems(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int ReasonId) { }
        public void PostDeletePromo(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId) { }
        public void PreModifyItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId) { }
        public void ReassignCashDrawer(int EmployeeId, int DrawerId) { }
        public void ReopenCheck(int EmployeeId, int QueueId, int TableId, int CheckId) { }
        public void RerouteDisplayBoard(int EmployeeId, int QueueId, int TableId, int CheckId, int DisplayBoardID, int ControllingTerminalID, int DefaultOrderModeOverride, int CurrentOrderOnly) { }
        public void SaveTab(int EmployeeId, int TableId, string Name) { }
        public void SetMasterTerminal(int TerminalId) { }
        public void SetQuickComboLevel(int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId, int nLevel, int nContext) { }
        public void SettleInfoChanged(string SettleInfo) { }
        public void SpecialMessage(int EmployeeId, int MessageId, string Message) { }
        public void SplitCheck(int CheckId, int TableId, int QueueId, int EmployeeNumber, int NumberOfSplits, int SplitType) { }
        public void StartAddItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId, int ParentEntryId, int ModCodeId, int ItemId, string ItemName, double ItemPrice) { }
        public void TableToShowOnDispBChanged(int nTermID, int TableId) { }
        public void TransferTable(int FromEmployeeId, int ToEmployeeId, int TableId, string NewName, int IsGetCheck) { }
        public void UnlockOrder(int TableId) { }
        /// <summary>
        /// UpdateItems is empty as well. No activity event leads to a tender, which starts only
        /// from the remote Service.
        /// </summary>
        public void UpdateItems(int EmployeeId, int QueueId, int TableId, int CheckId) { }
    }
}
