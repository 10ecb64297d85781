/*
 * Connects an Aloha POS activity, registered through COM, to a promo selection screen. Most
 * interface callbacks are empty. Startup creates a log writer, checks an on/off setting, builds
 * the FOH object and loads the promo list once into static fields that every instance shares. The
 * custom command "ORDER_ENTRY_PROMO" builds a new promo screen, shows it, and wires up its done,
 * timeout-reset and forced-logout hooks. When the dialog finishes with OK, the chosen promo is
 * applied to the terminal's current check, and LogOut raises the forced-logout event so an open
 * screen can react.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using INTERCEPTACTIVITYLib;
using Microsoft.Win32;
using RalreTia;
using System.Windows.Forms;
using System.Reflection;
using TelteBex;

namespace WelnoTix
{
    /// <summary>
    /// The fixed Guid is the class ID written to the registry, and the category subkey that Reg
    /// adds sits under it, so changing the Guid means registering again.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true), System.Runtime.InteropServices.Guid("3261A069-E2B5-4FA5-8C06-34CA29F5B482")]
    public class AlohaActivityHandler : IInterceptAlohaActivity11, IActivityLicense
    {
        #region Private Members

        //Debout Log Writer
        static ILogWriter _deboutObj = null;

        /// <summary>
        /// Built when the type is first used and shared by every instance; it is only handed to
        /// AlohaFOHObject when InitMainObjects runs.
        /// </summary>
        static AlohaFOHFactory _alohaFohFactory = new AlohaFOHFactory();

        /// <summary>
        /// Stays null until Startup passes the on/off check and InitMainObjects succeeds;
        /// ApplyPromo, LoadPromos and ResetLogoutTimer all depend on it.
        /// </summary>
        static AlohaFOHObject _alohaFohObject = null;

        /// <summary>
        /// Null means the promos have not been loaded or the load threw; InitVariables tries again
        /// only while it is null, so a successful load is kept for the life of the process.
        /// </summary>
        static IList<Promos> _promoDataFromDB = null;

        // This event is raised from the ATGFOH to end the session, if appropriate, when the Terminal or POS forcefully logs the cashier off.
        private event PosForcedLogOut ExitOnPosForcedLogOut;

        /// <summary>
        /// Holds the most recently created screen; PromoScreen_Done and _promoScreen_DialogDone
        /// read this field rather than the dialog's sender.
        /// </summary>
        private DisplayPromoScreen _promoScreen = null;
        #endregion

        #region Registration and License

        /// <summary>
        /// regKey comes in as a full path that starts with the root key name; Substring(18) strips
        /// that 18-character prefix so the rest can be opened under Registry.ClassesRoot.
        /// </summary>
        [System.Runtime.InteropServices.ComRegisterFunction]
        private static void Reg(String regKey)
        {
            // When this function is registered with COM...
            // we add the additional subkey below to mark that this COM object 
            // implements IActivityHostEvents.   The Aloha POS identifies Activities as
            // components that implement this subkey, so this also marks this DLL as
            // an Activity
            RegistryKey rk = Registry.ClassesRoot.CreateSubKey
                   (regKey.Substring(18) + "\\Implemented Categories\\{9A2AD147-C505-45ec-9383-666A3487A3A0}");
            System.Console.WriteLine("WelnoTix - AlohaActivityHandler - Registration called...");
        }

        [System.Runtime.InteropServices.ComUnregisterFunction]
        private static void Unreg(String regKey)
        {
            // When this function is unregistered with COM...
            // we remove the additional subkey below to unmark that this COM object 
            // implements IActivityHostEvents.   The Aloha POS identifies Activities as
            // components that implement this subkey, so this also marks this DLL as
            // an Activity

            try
            {
                // DeleteSubKey throws when the key is missing, for example on a second unregister,
                // and the catch below swallows it so unregistration still completes.
                Registry.ClassesRoot.DeleteSubKey
                       (regKey.Substring(18) + "\\Implemented Categories\\{9A2AD147-C505-45ec-9383-666A3487A3A0}");
                System.Console.WriteLine("WelnoTix - AlohaActivityHandler - Unregister called...");
            }
            catch (Exception)
            {
                //quietly drop erorrs on unregister
            }
        }

        /// <summary>
        /// Gives the license string that IActivityLicense asks for; it is a constant and does not
        /// depend on any state.
        /// </summary>
        public string GetLicInfo()
        {
            return "ACTIVITY_LICENSE_PLACEHOLDER";
        }

        #endregion

        #region Public Methods

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public AlohaActivityHandler()
        {
        }

        #endregion

        #region Interface Methods

        /// <summary>
        /// This and the other empty handlers meet the interface contract; the POS still calls them,
        /// but this activity takes no action on those events.
        /// </summary>
        public void AcceptTable(int EmployeeId, int FromTableId, int ToTableId)
        {
        }

        public void AddItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
        }

        public void AddTab(int EmployeeId, int FromTableId, int ToTableId)
        {
        }

        public void AdjustPayment(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId)
        {
        }

        public void AdvanceOrder(int EmployeeId, int QueueId, int TableId)
        {
        }

        public void ApplyComp(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId)
        {
        }

        public void ApplyPayment(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId)
        {
        }

        public void ApplyPromo(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
        {
        }

        public void AssignCashDrawer(int EmployeeId, int DrawerId, int IsPublic)
        {
        }

        public void AuthorizePayment(int TableId, int CheckId, int PaymentId, int TransactionType, int TransactionResult)
        {
        }

        public void Bump(int TableId)
        {
        }

        public void CancelAddItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
        }

        public void CarryoverId(int Type, int OldId, int NewId)
        {
        }

        public void ChangeItemSize(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
        }

        public void ClockIn(int EmployeeId, string EmpName, int JobcodeId, string JobName)
        {
        }

        public void ClockOut(int EmployeeId, string EmpName)
        {
        }

        public void CloseCheck(int EmployeeId, int QueueId, int TableId, int CheckId)
        {
        }

        public void CloseTable(int EmployeeId, int QueueId, int TableId)
        {
        }

        public void CombineOrder(int EmployeeId, int SrcQueueId, int SrcTableId, int SrcCheckId, int DstQueueId, int DstTableId, int DstCheckId)
        {
        }

        public void CurrentCheckChanged(int TermId, int TableId, int CheckId)
        {
        }

        /// <summary>
        /// It is a custom activity used for change operation for POS.set this command from profile studio
        /// </summary>
        /// <param name="Name">Custom Comands</param>
        public void Custom(string Name)
        {
            // Any failure here, including a null Name or a null promo list, ends up in the catch
            // and is logged instead of reaching the POS.
            try
            {
                _deboutObj.Write(LogSeverityLevel.info, "....................................................");
                _deboutObj.Write(LogSeverityLevel.info, string.Format("AlohaActivity Custom called with Name={0}", Name));

                // ToUpper makes the command match regardless of case, so "order_entry_promo" also
                // opens the screen.
                switch (Name.ToUpper())
                {
                    case "ORDER_ENTRY_PROMO":
                        
                        //Initialize the common parameteres
                        if (_promoDataFromDB == null)
                        {
                            InitVariables();
                        }

                        // A fresh screen is built on every command, and each one adds another
                        // forced-logout subscription until its dialog completes.
                        _promoScreen = GetPromoScreen();
                        // Custom does not wait for a result; the selection is applied later from
                        // the DialogDone handler.
                        _promoScreen.Show();
                        // If the promo list is still null, Count throws here after the screen is
                        // already shown, and the outer catch logs it.
                        _deboutObj.Write(LogSeverityLevel.info, string.Format("Promo Data Count: {0}", _promoDataFromDB.Count.ToString()));

                        break;                      
                        
                    // Any other custom command name is accepted and ignored.
                    default:    // default
                        
                        break;                                  
                }
            }
            catch (Exception ex)
            {
                _deboutObj.WriteException("Custom", ex, "Custom", 204);
            }
        }

        public void DeassignCashDrawer(int EmployeeId, int DrawerId, int IsPublic)
        {
        }

        public void DeleteComp(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId)
        {
        }

        public void DeleteItems(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int ReasonId)
        {
        }

        public void DeletePayment(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId)
        {
        }

        public void DeletePromo(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
        {
        }

        public void EndOfDay(int IsMaster)
        {
        }

        public void EnrollEmployee(int EmployeeId, int numTries)
        {
        }

        public void EnterFenviviaScreen(int TermId, int ScreenId)
        {
        }

        public void EventNotification(int EmployeeId, int TableId, ALOHA_ACTIVITY_EVENT_NOTIFICATION_TYPES EventNotification)
        {
        }

        public void ExitFenviviaScreen(int TermId, int ScreenId)
        {
        }

        public void FileServer(string serverName)
        {
        }

        public void FileServerDown()
        {
        }

        public void FinalBump(int TableId)
        {
        }

        public void HoldItems(int EmployeeId, int QueueId, int TableId, int CheckId)
        {
        }

        public void IAmMaster()
        {
        }

        public void InitializationComplete()
        {
        }

        public void LockOrder(int TableId)
        {
        }

        public void LogIn(int EmployeeId, string Name)
        {
        }

        public void LogOut(int EmployeeId, string Name)
        {
            // Logged before the event is raised, so the log shows the logout even when no screen
            // is listening.
            _deboutObj.Write(LogSeverityLevel.info, "LogOut  Called");
            // The event has no subscribers unless a promo screen is open, which is why the null
            // check is needed.
            if (ExitOnPosForcedLogOut != null)
            {
                ExitOnPosForcedLogOut();
            }
        }

        public void MasterDown()
        {
        }

        public void ModifyItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
        }

        public void NameOrder(int EmployeeId, int QueueId, int TableId, string Name, int CheckId)
        {
        }

        public void NameOrder(int EmployeeId, int QueueId, int TableId, string Name)
        {
        }

        public void OnClockTick()
        {
        }

        public void OpenCheck(int EmployeeId, int QueueId, int TableId, int CheckId)
        {
        }

        public void OpenItem(int EmployeeId, int EntryId, int ItemId, string Description, double Price)
        {
        }

        public void OpenTable(int EmployeeId, int QueueId, int TableId, int TableDefId, string Name)
        {
        }

        public void OrderItems(int EmployeeId, int QueueId, int TableId, int CheckId, int ModeId)
        {
        }

        public void OrderScreen_TableCheckSeatChanged(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int SeatNum)
        {
        }

        public void PostDeleteComp(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId)
        {
        }

        public void PostDeleteItems(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int ReasonId)
        {
        }

        public void PostDeletePromo(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
        {
        }

        public void PreModifyItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
        }

        public void ReassignCashDrawer(int EmployeeId, int DrawerId)
        {
        }

        public void ReopenCheck(int EmployeeId, int QueueId, int TableId, int CheckId)
        {
        }

        public void RerouteDisplayBoard(int EmployeeId, int QueueId, int TableId, int CheckId, int DisplayBoardID, int ControllingTerminalID, int DefaultOrderModeOverride, int CurrentOrderOnly)
        {
        }

        public void SaveTab(int EmployeeId, int TableId, string Name)
        {
        }

        public void SetMasterTerminal(int TerminalId)
        {
        }

        public void SetQuickComboLevel(int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId, int nLevel, int nContext)
        {
        }

        public void SettleInfoChanged(string SettleInfo)
        {
        }

        public void Shutdown()
        {
        }

        public void SpecialMessage(int EmployeeId, int MessageId, string Message)
        {
        }

        public void SplitCheck(int CheckId, int TableId, int QueueId, int EmployeeNumber, int NumberOfSplits, int SplitType)
        {
        }

        public void StartAddItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId, int ParentEntryId, int ModCodeId, int ItemId, string ItemName, double ItemPrice)
        {
        }

        /// <summary>
        /// This event is triggered when the POS is starting up
        /// </summary>
        /// <param name="hMainWnd"></param>
        public void Startup(int hMainWnd)
        {
            try
            {
                // Reads the assembly version so that each log session records which build is
                // loaded.
                String dllName = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                
                // The writer is static, so later Startup calls on other instances reuse the same
                // log.
                if (_deboutObj == null)
                {
                    _deboutObj = DeboutWriter.ProvideLogWriter("WelnoTix", "DEBOUT.WelnoTix");
                }

                _deboutObj.Write(LogSeverityLevel.info, "....................................................");
                _deboutObj.Write(LogSeverityLevel.info, "WelnoTix AlohaActivityHandler DLL version {0}", dllName);

                _deboutObj.Write(LogSeverityLevel.info, "");

                //load the on/off switch of this plug-in from the AtgPlugIns settings.
                bool _turnOn = Convert.ToBoolean(AtgSettings.Instance.GetSettingByKey("AtgPlugIns").GetBoolValue("WelnoTix", false));
                // The setting defaults to false, so a missing entry also disables the plug-in; the
                // throw lands in this method's own catch, which skips creating the FOH object and
                // loading promos.
                if (!_turnOn)
                {
                    _deboutObj.Write("Cannot load WelnoTix : WelnoTix is turned off in AtgPlugIns configuration");
                    throw new Exception("Client Cannot Load because feature is turned off in configuration file");
                }
                //Initialize the main interface for FOH objects
                InitMainObjects();

                //Initialize the common parameteres
                InitVariables();
                
            }
            catch (Exception ex)
            {
                _deboutObj.WriteException("AlohaActivityHandler(ctor)", ex, "Startup", 464);
            }
        }

        public void TableToShowOnDispBChanged(int nTermID, int TableId)
        {
        }

        public void TransferTable(int FromEmployeeId, int ToEmployeeId, int TableId, string NewName, int IsGetCheck)
        {
        }

        public void UnlockOrder(int TableId)
        {
        }

        public void UpdateItems(int EmployeeId, int QueueId, int TableId, int CheckId)
        {
        }

        #endregion

        #region Private methods

        #region Mail Interface Methods

        private void InitMainObjects()
        {
            try
            {
                // Created only once; later calls keep the existing object even after a Startup on
                // another instance.
                if (_alohaFohObject == null)
                {
                    _alohaFohObject = new AlohaFOHObject(_alohaFohFactory, _deboutObj);
                }
            }
            catch (Exception ex)
            {
                _deboutObj.WriteException("AlohaActivityHandler(ctor)", ex, "InitMainObjects", 502);
            }
        }

        #endregion


        #region Common Methods

        // Initialize Common variables 
        private void InitVariables()
        {
            // The null guard also lets Custom call this safely after Startup has already loaded
            // the list.
            if (_promoDataFromDB == null)
            {
                try
                {
                    // If _alohaFohObject was never built, this call throws, the exception is
                    // logged, and the list stays null for the next attempt.
                    _promoDataFromDB = _alohaFohObject.LoadPromos();
                }
                catch (Exception ex)
                {
                    _deboutObj.WriteException("InitVariables", ex, "InitVariables", 516);
                }
            }
        }

        #endregion

        #region Screen Initialization

        private DisplayPromoScreen GetPromoScreen()
        {            
            try
            {
                //lets always ensure the promo screen is clear
                _promoScreen = null;

                // The screen receives the shared promo list, so every screen shows the same data
                // loaded at Startup or on first use.
                _promoScreen = new DisplayPromoScreen(_deboutObj, _promoDataFromDB);
                // The done handler removes the forced-logout subscription and applies the selected
                // promo.
                _promoScreen.DialogDone += new AtgDialogDoneDel(_promoScreen_DialogDone);
                _promoScreen.HideDontClose = false;
                // Reset Log OutTimer
                _promoScreen.ResetTimeoutEvent += new ResetLogOutTimerDelegate(this.ResetLogoutTimer);

                // Lets LogOut reach this particular screen; _promoScreen_DialogDone removes the
                // subscription.
                ExitOnPosForcedLogOut += new PosForcedLogOut(_promoScreen.PosForcedTimeOut);
            }
            catch (Exception ex)
            {
                // If construction fails, the field is still null because it was cleared above, so
                // null is returned and the Show call in Custom throws into its catch.
                _deboutObj.Write("GetNumberPad() couldn't create the _numberPad Object");
                _deboutObj.WriteException("GetNumberPad()", ex, "GetPromoScreen", 538);
            }

            return _promoScreen;
        }

        #endregion

        #region FOH Change Methods

        /// <summary>
        /// Runs when the screen reports completion, whatever the result; the result itself is
        /// checked in PromoScreen_Done.
        /// </summary>
        private void _promoScreen_DialogDone(AtgDialogDoneArgs args)
        {
            // Removing with a new delegate works because delegates compare equal by target and
            // method; it uses the current _promoScreen, so it matches the handler added for that
            // screen.
            ExitOnPosForcedLogOut -= new PosForcedLogOut(_promoScreen.PosForcedTimeOut);
            // The sender is passed along, but PromoScreen_Done reads the field instead.
            PromoScreen_Done(args.Sender);
        }

        /// <summary>
        /// Promo Screen Done Event
        /// In this case, we are going to read out the selected promo from the promo screen and then
        /// apply it to the current check
        /// </summary>
        /// <param name="sender"></param>
        private void PromoScreen_Done(Object sender)
        {
            // These defaults are only replaced when the screen is present; they would otherwise
            // reach ApplyPromo unchanged.
            int _promoID = 0;
            double _promoAmount = 0;
            string _promoName = string.Empty;

            // Canceling or closing without OK returns early, so nothing is applied to the check.
            if (_promoScreen.DialogResult != DialogResult.OK)
            {
                return;
            }

            if (_promoScreen != null)
            {
                // Name, PromoID and PromoAmount are the values passed on to ApplyPromo.
                _promoName = _promoScreen.Name;
                _promoID = _promoScreen.PromoID;
                _promoAmount = _promoScreen.PromoAmount;

                _deboutObj.Write(LogSeverityLevel.info, string.Format("PromoName: {0}", _promoScreen.ProductName));
                _deboutObj.Write(LogSeverityLevel.info, string.Format("PromoID: {0}", _promoScreen.PromoID.ToString()));
                _deboutObj.Write(LogSeverityLevel.info, string.Format("PromoAmount: {0}", _promoScreen.PromoAmount.ToString()));
            }

            // The promo goes to this terminal's check whose ID the FOH object reads from its local
            // state, not to a check chosen on the screen.
            _alohaFohObject.ApplyPromo(AtgSettings.Instance.TermNum, 0, _alohaFohObject.GetCurrentCheckIdFromLocalState(), _promoID, _promoAmount, _promoName, 0);
        }

        /// <summary>
        /// Called through the screen's ResetTimeoutEvent while it is in use; the null check skips
        /// the reset when Startup never built the FOH object.
        /// </summary>
        public void ResetLogoutTimer()
        {
            if (_alohaFohObject != null)
            {
                // Uses the terminal number from the shared settings, the same one ApplyPromo uses
                // for this terminal.
                _alohaFohObject.ResetLogoutTimer(AtgSettings.Instance.TermNum);
            }
        }

        #endregion

        #endregion

        #endregion Public Method
    }
}
