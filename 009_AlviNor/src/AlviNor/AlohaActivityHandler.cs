/*
 * Connects the loyalty and CE promo logic to the till by acting as the FOH activity interceptor
 * and registering itself under a COM component category. Startup reads the main window's
 * rectangle, builds the CashierActivity around it, hooks barcode scans and starts remoting for the
 * handheld interface. Promo, item-delete and check-close events are forwarded to that shared
 * CashierActivity, and Shutdown tears the same pieces down in reverse. Each forwarded event is
 * wrapped so that a failure is only logged. The till is never stopped by it.
 */
using System;
using System.Runtime.InteropServices;
using INTERCEPTACTIVITYLib;
using TelteBex;

namespace AlviNor
{
    /// <summary>
    /// The loyalty interceptor's hold on the till: the screen area the dialogs cover (RECT), the
    /// business logic the handheld interface calls into, and the barcode interception that the
    /// Braretec CE lock-code entry switches off while its own input dialog is open. A scan is kept
    /// as the current CE barcode for the promo it applies and left to the till to process.
    /// The FOH creates it as its activity interceptor: Startup builds the FOH object and the
    /// cashier activity, and the check events drive the loyalty and CE code requests.
    /// </summary>
    [ComVisible(true), Guid("34C5F5C4-CBEE-4092-B337-0781B4821ACA")] // chosen here: the part carries no class id of its own
    public class AlohaActivityHandler : IInterceptAlohaActivity, IActivityLicense
    {
        /// <summary>Marks the class as an activity in its COM registration (the category the FOH looks for), as the other interceptors do.</summary>
        [ComRegisterFunction]
        private static void Reg(string regKey)
        {
            // regKey arrives as a full path starting with "HKEY_CLASSES_ROOT\", which is 18
            // characters long, so Substring(18) makes it relative to ClassesRoot before the
            // category subkey is appended.
            Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(regKey.Substring(18) + @"\Implemented Categories\{9A2AD147-C505-45ec-9383-666A3487A3A0}");
        }

        /// <summary>
        /// Removes the same category subkey that Reg creates.
        /// </summary>
        [ComUnregisterFunction]
        private static void Unreg(string regKey)
        {
            // DeleteSubKey throws when the subkey does not exist, so unregistering a class that
            // was never registered is ignored rather than failing the unregistration.
            try
            {
                Microsoft.Win32.Registry.ClassesRoot.DeleteSubKey(regKey.Substring(18) + @"\Implemented Categories\{9A2AD147-C505-45ec-9383-666A3487A3A0}");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Its fields mirror the Win32 RECT layout, in the order left, top, right, bottom, so it
        /// can be passed straight to GetWindowRect as an out parameter.
        /// </summary>
        [ComVisible(false)]
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;

            /// <summary>
            /// Width and height are derived, not stored: for example, Left 100 and Right 900 give a
            /// Width of 800.
            /// </summary>
            public int Width { get { return Right - Left; } }
            public int Height { get { return Bottom - Top; } }
        }

        /// <summary>
        /// This log writer is static, so every instance writes to the same log.
        /// </summary>
        private static readonly ILogWriter Debout = DeboutWriter.ProvideLogWriter("AlviNor.AlohaActivityHandler", "DEBOUT.AlviNor");

        [DllImport("user32.dll")]
        private static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

        /// <summary>
        /// It is null until Startup or the second constructor sets it. Every event forwarder,
        /// OnBarcode and Shutdown dereference it.
        /// </summary>
        private CashierActivity _cashierActivity;
        /// <summary>
        /// One listener object is kept for the handler's lifetime, so the same instance is passed
        /// to both register and unregister.
        /// </summary>
        private readonly BarcodeListener _barcodeListener = new BarcodeListener { CreaterName = "AlviNor.AlohaActivityHandler" };

        /// <summary>
        /// This is the parameterless constructor used when the FOH creates the interceptor through
        /// COM. The cashier activity is only built later, in Startup.
        /// </summary>
        public AlohaActivityHandler()
        {
        }

        public AlohaActivityHandler(CashierActivity cashierActivity)
        {
            _cashierActivity = cashierActivity;
        }

        /// <summary>
        /// Gives the handheld interface, which receives this handler in Startup, access to the
        /// shared cashier activity.
        /// </summary>
        public CashierActivity GetLoyaltyBusinessLogic()
        {
            return _cashierActivity;
        }

        public void RegisterBarcodeIntercept()
        {
            BarcodeListener.RegisterBarcodeIntercept(_barcodeListener, OnBarcode);
        }

        public void UnRegisterBarcodeIntercept()
        {
            BarcodeListener.UnRegisterBarcodeIntercept(_barcodeListener);
        }

        /// <summary>
        /// Each scan overwrites the previous CE_CurrentBarcode. Setting processed to false leaves
        /// the scan for the till to handle as usual.
        /// </summary>
        private void OnBarcode(string barcode, out bool processed)
        {
            _cashierActivity.CE_CurrentBarcode = barcode;
            processed = false;
        }

        public string GetLicInfo()
        {
            return "ACTIVITY_LICENSE_PLACEHOLDER";
        }

        /// <summary>
        /// The dialogs cover the FOH main window. The FOH object and the cashier activity are made
        /// here; when the FOH refuses its objects the failure is logged and the loyalty stays off.
        /// </summary>
        public void Startup(int hMainWnd)
        {
            // The int window handle from the FOH is logged, and then wrapped in an IntPtr for the
            // Win32 call.
            Debout.WriteFunctionStart("Startup", hMainWnd);
            // If GetWindowRect throws, this all-zero rectangle is what the cashier activity
            // receives.
            RECT alohaRect = new RECT();
            try
            {
                // The BOOL result of GetWindowRect is not checked. Only an exception from the call
                // is logged.
                GetWindowRect(new IntPtr(hMainWnd), out alohaRect);
            }
            catch (Exception e)
            {
                Debout.WriteException("Startup GetWindowRect", e);
            }
            try
            {
                // The activity must exist before the intercept is registered, because OnBarcode
                // writes into it. If creating the FOH object throws, the intercept and remoting
                // steps are skipped.
                _cashierActivity = new CashierActivity(alohaRect, AlohaFOHObject.CreateObject());
                RegisterBarcodeIntercept();
                // The handler itself is passed to the handheld interface, so remote calls reach
                // the cashier activity through GetLoyaltyBusinessLogic.
                ZallenixHandHeldDeviceLoyaltyInterface.CreateObject(this).BeginRemoting(this);
            }
            catch (Exception e)
            {
                Debout.WriteException("Startup", e);
            }
            Debout.WriteFunctionEnd("Startup");
        }

        /// <summary>
        /// Logs in and clocks in the Kobie employee (LoginEmployee, JobCode) once, so the voids
        /// made under that employee are allowed, then logs it out again.
        /// </summary>
        public void InitializationComplete()
        {
            try
            {
                // The employee number and job code come from the client service provider setting,
                // not from the till's own configuration.
                AtgSetting setting = AtgSettings.Instance.GetClientServiceProviderSetting("Kobie");
                int userNumber = setting.GetIntValue("LoginEmployee");
                int jobCodeNumber = setting.GetIntValue("JobCode");
                // If either value is zero or negative, for example when LoginEmployee is unset,
                // the method logs a warning and does nothing else.
                if (userNumber <= 0 || jobCodeNumber <= 0)
                {
                    Debout.Write(LogSeverityLevel.Warning, "Kobie User/Job code not configured.");
                    return;
                }
                AlohaFOHObject alohaFOHObj = AlohaFOHObject.CreateObject();
                // The logout runs only when the login call returns a positive value, so a failed
                // login is not followed by a logout. The terminal number comes from the settings.
                if (alohaFOHObj.LogInAndClockInUser(AtgSettings.Instance.TermNum, userNumber, jobCodeNumber, string.Empty) > 0)
                    alohaFOHObj.LogOutUser(AtgSettings.Instance.TermNum);
            }
            catch (Exception e)
            {
                Debout.WriteException("InitializationComplete", e);
            }
        }

        public void ApplyPromo(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
        {
            try
            {
                // Unlike the other forwarders, this one passes the handler itself, so
                // CE_ApplyPromo can use its public members.
                _cashierActivity.CE_ApplyPromo(this, ManagerId, EmployeeId, QueueId, TableId, CheckId, PromotionId, PromoId);
            }
            catch (Exception e)
            {
                Debout.WriteException("ApplyPromo", e);
            }
        }

        public void DeletePromo(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
        {
            try
            {
                // The arguments are passed through unchanged. An exception, including one raised
                // while the activity is still unset, is caught and logged.
                _cashierActivity.CE_DeletePromo(ManagerId, EmployeeId, QueueId, TableId, CheckId, PromotionId, PromoId);
            }
            catch (Exception e)
            {
                Debout.WriteException("DeletePromo", e);
            }
        }

        public void DeleteItems(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int ReasonId)
        {
            try
            {
                // Only the check id and employee id from the event are used, together with this
                // terminal's number from the settings. ManagerId, QueueId, TableId and ReasonId
                // are ignored.
                _cashierActivity.ResetDataOnCheckIfCardEntryIsDeleted(CheckId, AtgSettings.Instance.TermNum, EmployeeId);
            }
            catch (Exception e)
            {
                Debout.WriteException("DeleteItems", e);
            }
        }

        public void CloseCheck(int EmployeeId, int QueueId, int TableId, int CheckId)
        {
            try
            {
                // The finalize message is tied to the check and to this terminal's number. The
                // employee, queue and table of the event are not passed on.
                _cashierActivity.SendFinalizeMessage(CheckId, AtgSettings.Instance.TermNum);
            }
            catch (Exception e)
            {
                Debout.WriteException("CloseCheck", e);
            }
        }

        public void Shutdown()
        {
            try
            {
                // The intercept is removed first so that no scan reaches the activity while it
                // shuts down. An exception at any step skips the steps after it.
                UnRegisterBarcodeIntercept();
                // CreateObject is called with this handler again, and EndRemoting is then called
                // on what it returns.
                ZallenixHandHeldDeviceLoyaltyInterface.CreateObject(this).EndRemoting();
                _cashierActivity.Shutdown();
            }
            catch (Exception e)
            {
                Debout.WriteException("Shutdown", e);
            }
        }

        /// <summary>
        /// The remaining interface events have empty bodies. They exist because
        /// IInterceptAlohaActivity requires them, and the till goes on with its default behaviour.
        /// </summary>
        public void AcceptTable(int EmployeeId, int FromTableId, int ToTableId) { }
        public void AddItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId) { }
        public void AddTab(int EmployeeId, int FromTableId, int ToTableId) { }
        public void AdjustPayment(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId) { }
        public void AdvanceOrder(int EmployeeId, int QueueId, int TableId) { }
        public void ApplyComp(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId) { }
        public void ApplyPayment(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId) { }
        public void AssignCashDrawer(int EmployeeId, int DrawerId, int IsPublic) { }
        public void AuthorizePayment(int TableId, int CheckId, int PaymentId, int TransactionType, int TransactionResult) { }
        public void Bump(int TableId) { }
        public void CancelAddItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId) { }
        public void CarryoverId(int Type, int OldId, int NewId) { }
        public void ChangeItemSize(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId) { }
        public void ClockIn(int EmployeeId, string EmpName, int JobcodeId, string JobName) { }
        public void ClockOut(int EmployeeId, string EmpName) { }
        public void CloseTable(int EmployeeId, int QueueId, int TableId) { }
        public void CombineOrder(int EmployeeId, int SrcQueueId, int SrcTableId, int SrcCheckId, int DstQueueId, int DstTableId, int DstCheckId) { }
        public void CurrentCheckChanged(int TermId, int TableId, int CheckId) { }
        public void Custom(string Name) { }
        public void DeassignCashDrawer(int EmployeeId, int DrawerId, int IsPublic) { }
        public void DeleteComp(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId) { }
        public void DeletePayment(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId) { }
        public void EndOfDay(int IsMaster) { }
        public void EnrollEmployee(int EmployeeId, int numTries) { }
        public void EventNotification(int EmployeeId, int TableId, ALOHA_ACTIVITY_EVENT_NOTIFICATION_TYPES EventNotification) { }
        public void FileServer(string serverName) { }
        public void FileServerDown() { }
        public void FinalBump(int TableId) { }
        public void HoldItems(int EmployeeId, int QueueId, int TableId, int CheckId) { }
        public void IAmMaster() { }
        public void LockOrder(int TableId) { }
        public void LogIn(int EmployeeId, string Name) { }
        public void LogOut(int EmployeeId, string Name) { }
        public void MasterDown() { }
        public void ModifyItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId) { }
        public void NameOrder(int EmployeeId, int QueueId, int TableId, string Name) { }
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
        public void UpdateItems(int EmployeeId, int QueueId, int TableId, int CheckId) { }
    }
}
