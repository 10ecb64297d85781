/*
 * Implements a COM-visible plug-in for the POS host's activity interface that ties check events to
 * a list of checked-in loyalty customers. The constructor refuses to load unless the plug-in flag
 * is on. Startup then reads configuration, builds the window, POS client, customer list, UI
 * controller and remote host, and starts the list updater. Event handlers stay inert until that
 * setup has assigned the controller. When a check closes, the customer saved with the transaction
 * is looked up in the checked-in list, a completion request goes to the server if drinks were
 * counted, and the customer is removed from the list.
 */
using System;
using System.Runtime.InteropServices;
using Atg = INTERCEPTACTIVITYLib;
using Microsoft.Win32;
using System.ComponentModel;
using AlohaFOHLib;
using System.Security.Principal;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using TelteBex;
using TelteBex.Config;
using System.Net.Sockets;
using TelteBex.Config.Loyalty;
using AtgConnect;
using System.Windows.Media.Effects;

namespace TalvaTor
{
   /// <summary>
   /// The fixed Guid gives the class a stable CLSID, so registration and the host resolve the same
   /// class each time it is built.
   /// </summary>
   [Guid("D72319F1-49BD-49EA-A351-51D4BFC203A2"),ComVisible(true)]
    
    public class AlohaActivityHandler : Atg::IInterceptAlohaActivity10, Atg::IActivityLicense
    {

        #region Private members

        /// <summary>
        /// Assigned in InitMainObjects and left null when setup fails before that step; the event
        /// handlers test it to decide whether to do any work.
        /// </summary>
        UiController controller;
        MainWindow window;

        /// <summary>
        /// Holds the checked-in customers. The same collection is handed to the controller and the
        /// updater, and entries are removed here when their check closes.
        /// </summary>
        CustomerList customerList;
        PosClient posClient;
        IRemoteHost remoteHost;
        CustomerListUpdater customerListUpdater;

        /// <summary>
        /// The business date and day count are computed once at startup and reused for every
        /// request sent afterwards.
        /// </summary>
        string transactionDate;
        string serverProtocolVersion;
        int transactionId;
        int shopId;

        /// <summary>
        /// Set once from the settings in the constructor and used both by the POS client and in the
        /// transaction id formula.
        /// </summary>
        readonly int TerminalNumber;

        #endregion


        #region Constructor

       
        public AlohaActivityHandler()
        {
            // Throwing here makes object creation fail, so the plug-in never loads when the
            // AtgLandaRenLoyalty flag is missing or false, since false is the default.
            if (!AtgSettings.Instance.GetSettingByKey("AtgPlugIns").GetBoolValue("AtgLandaRenLoyalty", false))
            {
                Logging.LogProvider.GetLogWriter().Write("Cannot load AtgHHLoyaltyClient : AtgHHLoyaltyLoyalty is turned off in AtgPlugIns configuration");
                throw new Exception("Client Cannot Load because feature is turned off in configuration file");
            }
            TerminalNumber = TelteBex.AtgSettings.Instance.TermNum; 
        }

        #endregion


        #region Startup

        /// <summary>
        /// The host calls this after creating the object. The window handle argument is ignored,
        /// and all setup happens in InitMainObjects.
        /// </summary>
        public void Startup(int hMainWnd)
        {
            this.InitMainObjects();
        }
        #endregion



       
        #region Classes self registration

        [ComRegisterFunction()]
        static void Register(string c)
        {
            // The key passed in starts with the 18-character root name "HKEY_CLASSES_ROOT\".
            // Stripping it gives a path relative to ClassesRoot, where the Implemented Categories
            // subkey marks the class as a member of that component category.
            Registry.ClassesRoot.CreateSubKey(c.Substring(18) + "\\Implemented Categories\\{9A2AD147-C505-45ec-9383-666A3487A3A0}");
            System.Console.WriteLine("TelvaFen AlohaActivityHandler Registration called...");
        }
        [ComUnregisterFunction()]
        static void UnRegister(string c)
        {
            // Errors such as a missing key are swallowed, so unregistration does not fail.
            try
            {
                Registry.ClassesRoot.DeleteSubKey(c.Substring(18) + "\\Implemented Categories\\{9A2AD147-C505-45ec-9383-666A3487A3A0}");
                System.Console.WriteLine("TelvaFen AlohaActivityHandler UnRegistration called...");
            }
            catch (Exception) { }
        } 
        #endregion



        #region License information

        /// <summary>
        /// Required by IActivityLicense; returns a fixed string.
        /// </summary>
        public string GetLicInfo()
        {
            return "ALOHA_ACTIVITY_LICENSE_PLACEHOLDER";
        }

        #endregion




        #region Helper methods

        /// <summary>
        /// Combines terminal and check into one number. The check id is masked to its low 16 bits
        /// (0 to 65535) and added to terminal times 10000; for example, terminal 3 and check
        /// 0x10005 give 30000 + 5 = 30005.
        /// </summary>
        private int GetSmartTransactionId(int checkId, int terminalNumber)
        {
            return terminalNumber * 10000 + (checkId & 0xFFFF);
        }

        /// <summary>
        /// Runs on check close in a fixed order: close the profile view, recover the customer saved
        /// with the transaction, match them against the checked-in list, send the completion if
        /// drinks were counted, then drop the customer.
        /// </summary>
        private void UpdateCustomerRecordAndSendTransactionInfoToServer(int checkId)
        {
            controller.OnCloseCustomerProfile();

            int returnedTransactionId;
            string customerId;
            string customerName;
            posClient.RestoreTransactionDetails(out customerId, out returnedTransactionId, out customerName);

            // No customer was attached to this check, so nothing is recorded and the list is left
            // untouched.
            if (string.IsNullOrEmpty(customerId))
            {
                return;
            }

            // Matches by Id and takes only the first hit, so a duplicate entry would stay in the
            // list after the removal below.
            var customer = customerList.Collection.Where(value => value.Id.Equals(customerId)).FirstOrDefault();
            if (customer == null)
            {
                //No longer in collection and did not transaction
                string msg = string.Format("Customer '{0}' is no longer checked in. The transaction will not be processed.", customerName);
                Dialogs.MessageDialogs.ShowMessage(msg, "");
                return;
            }

            int numberDrinks = posClient.GetNumberOfDrinks();
            // A check with no counted drinks sends nothing, but the customer is still removed
            // below.
            if (numberDrinks > 0)
            {
                SendTransactionInfo(customer, checkId, numberDrinks, returnedTransactionId);
            }
            customerList.Collection.Remove(customer);
            customer = null;
        }

        /// <summary>
        /// Builds the completion request from the startup fields, the customer and live check data
        /// read from the POS client, then waits for the remote host's response. Only a non-zero
        /// ErrorId is reported, as a dialog.
        /// </summary>
        private void SendTransactionInfo(Customer c, int fohId, int numberDrinks, int returnedTransactionId)
        {
            PosTransactionCompleteRequest request = new PosTransactionCompleteRequest();
            request.ShopId = shopId;
            request.CustomerId = c.Id;
            //TransactionId is unique for this store for a period of time
            request.TransactionId = (GetSmartTransactionId(fohId, TerminalNumber) * 10000) + transactionId;
            request.TransactionDate = transactionDate;
            request.TransactionTotal = posClient.GetCurrentCheckTotal();
            request.NumberDrinks = numberDrinks;
            request.DrinksRedeemed = returnedTransactionId;
            request.OrderMode = posClient.GetCheckOrderMode();
            // The payment mode is always sent as the fixed text "cash", whatever tender the check
            // used.
            request.PaymentMode = "cash";

            request.CheckinId = c.CheckInId;

            request.ProtocolVersion = serverProtocolVersion;
            PosTransactionCompleteResponse response = remoteHost.SendCommitMessage(request);

            if (response.ErrorId != 0)
            {
                Dialogs.MessageDialogs.ShowMessage("The loyalty request was declined by the server:", response.Message);
            }
        }



        /// <summary>
        /// Reorders the business date, stored as "MM dd yyyy", by fixed offsets: characters from
        /// index 6 on are the year, 0 to 1 the month and 3 to 4 the day, giving "yyyy/MM/dd". A
        /// shorter string makes Substring throw, and InitMainObjects logs that.
        /// </summary>
        private string GetSurveyStoreDate()
        {
            var storeDate = AtgSettings.Instance.AlohaIniSettings.GetStringValue("DOB"); //2014-07-04 AlohaIniSettings returns 00 01 2001 not 2001 01 01

            string year = storeDate.Substring("MM dd ".Length);
            string month = storeDate.Substring(0, 2);
            string day = storeDate.Substring("MM ".Length, 2);
            return String.Format("{0}/{1}/{2}", year, month, day);
        }

        /// <summary>
        /// Counts whole days from the fixed start date to the business date. Both values fall at
        /// midnight, so the cast loses nothing. A date before the start gives a negative number,
        /// and text not matching "MM dd yyyy" makes ParseExact throw FormatException.
        /// </summary>
        private int GetTransactionNumber()
        {
            var storeDate = AtgSettings.Instance.AlohaIniSettings.GetStringValue("DOB"); //2014-07-04 AlohaIniSettings returns 00 01 2001 not 2001 01 01
            var startDate = new DateTime(2013, 1, 1);
            var companyTime = DateTime.ParseExact(storeDate, "MM dd yyyy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None);
            return (int)(companyTime - startDate).TotalDays;
        }

        #endregion


        #region Init methods

        /// <summary>
        /// Order matters here. shopId must be set before CreateRemoteHost reads it, and the window
        /// and customer list must exist before the controller and updater that use their views and
        /// collection. The updater starts only once everything else is built. Any exception is
        /// logged and swallowed, so the object stays loaded but the fields from the failing step
        /// onward stay null.
        /// </summary>
        private void InitMainObjects()
        {
           try
           {
               transactionDate = GetSurveyStoreDate();
               transactionId = GetTransactionNumber();

               AtgSetting plugIns = AtgSettings.Instance.GetClientServiceProviderSetting("AtgLandaRenLoyalty");
               serverProtocolVersion = plugIns.GetStringValue("ProtocolVersion");
               shopId = plugIns.GetIntValue("ShopId");

               window = CreateMainWindow(plugIns);
               posClient = CreatePosClient(plugIns);
               customerList = new CustomerList();
               controller = new UiController(customerList.Collection, window.CustomerListView, window.CustomerProfileView, posClient);
               remoteHost = CreateRemoteHost(plugIns);
               customerListUpdater = new CustomerListUpdater(remoteHost, customerList, window.CustomerListView.Dispatcher);
               customerListUpdater.Start();
           }
           catch(Exception ex)
           {
               Logging.LogProvider.GetLogWriter().WriteException("InitMainObjects",ex,"InitMainObjects",188);
           }
        }

        /// <summary>
        /// The position comes from a settings node keyed by this machine's COMPUTERNAME, so each
        /// terminal needs its own entry. A failed lookup raises an exception that is logged here
        /// and rethrown to InitMainObjects.
        /// </summary>
        private MainWindow CreateMainWindow(AtgSetting clientPlugInsSettings)
        {
            MainWindow window = null;

            try
            {
                window = new MainWindow();
                
                AtgSetting posSettings = clientPlugInsSettings.GetSettingByKey(System.Environment.GetEnvironmentVariable("COMPUTERNAME")); 
                window.Left = posSettings.GetIntValue("PosX");
                window.Top = posSettings.GetIntValue("PosY");
                // Stretches the window from its top edge to the bottom of the primary screen; for
                // example, a 1080-high screen with PosY 100 gives Height 980.
                window.Height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height - window.Top;

         
                window.Visibility = System.Windows.Visibility.Visible;
            }
            catch (Exception ex)
            {
                Logging.LogProvider.GetLogWriter().Write("CreateMainWindow: the configuration file is not in order: {0}", ex.Message);
                throw;
            }
            return window;
        }

        /// <summary>
        /// Reads the five ids as integers. The constructor takes the take-away mode id before the
        /// dine-in id, the reverse of the order in which they are read here.
        /// </summary>
        private PosClient CreatePosClient(AtgSetting clientPlugInsSettings)
        {

            PosClient client;
            try
            {
                
                int loyaltyPromoId = clientPlugInsSettings.GetIntValue("LoyaltyPromoId");
                int employeeCompId = clientPlugInsSettings.GetIntValue("EmployeeCompId");
                int orderModeDineInId = clientPlugInsSettings.GetIntValue("OrderModeDineInId");
                int orderModeTakeAwayId = clientPlugInsSettings.GetIntValue("OrderModeTakeAwayId");
                int hotDrinksCatId = clientPlugInsSettings.GetIntValue("HotDrinksCatId");

                client = new PosClient(TerminalNumber, loyaltyPromoId, employeeCompId, hotDrinksCatId, orderModeTakeAwayId, orderModeDineInId);
            }
            catch (Exception ex)
            {
                Logging.LogProvider.GetLogWriter().Write("CreatePosClient: the configuration file is not in order: {0}", ex.Message);
                throw;
            }

            return client;
        }

        /// <summary>
        /// Host and port come from the loyalty provider entry, while the API key comes from the
        /// plug-in settings. shopId must already be set by InitMainObjects, because it is passed
        /// through unchanged.
        /// </summary>
        private IRemoteHost CreateRemoteHost(AtgSetting clientPlugInsSettings)
        {
            IRemoteHost client;
            try
            {
                LoyaltyProviderItem loyaltyProviderItem = AtgSettings.Instance.GetLoyaltyServiceProvider("AtgLandaRenLoyalty");
                string hostName = loyaltyProviderItem.HostURL;
                int hostPort = loyaltyProviderItem.HostPort;
                string apiKey = clientPlugInsSettings.GetStringValue("APIKey");

                client = new RemoteHost(hostName, hostPort, shopId, apiKey);
            }
            catch (Exception ex)
            {
                Logging.LogProvider.GetLogWriter().Write("CreateRemoteHost: the configuration file is not in order: {0}", ex.Message);
                throw;
            }

            return client;
        }

 


        #endregion
                   
        #region Aloha Events Handlers


        #region Items 
        /// <summary>
        /// Forwards each added item to the controller. Before setup has reached the controller, the
        /// event is only logged.
        /// </summary>
        public void AddItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
            Logging.LogProvider.GetLogWriter().WriteFunctionStart("AddItem", new object[] { EmployeeId, QueueId, TableId, CheckId, EntryId });

            if (controller != null)
                controller.OnAddItem(CheckId, EntryId);

            Logging.LogProvider.GetLogWriter().WriteFunctionEnd("AddItem");
        }

        /// <summary>
        /// Members this plug-in does not act on have empty bodies, since implementing the interface
        /// requires every member.
        /// </summary>
        public void DeleteItems(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int ReasonId) { }
        
        public void UnlockOrder(int TableId) { }
       
        public void AddTab(int EmployeeId, int FromTableId, int ToTableId) { }
       
        public void ApplyPayment(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId) { }
       
        public void OnClockTick() { }
       
        public void CloseTable(int EmployeeId, int QueueId, int TableId) { }
        
        public void OpenItem(int EmployeeId, int EntryId, int ItemId, string Description, double Price) { }
        
        public void FinalBump(int TableId) { }
        
        public void MasterDown() { }
      
        public void AdjustPayment(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId) { }
        
        public void HoldItems(int EmployeeId, int QueueId, int TableId, int CheckId) { }
       
        public void OrderItems(int EmployeeId, int QueueId, int TableId, int CheckId, int ModeId) { }
       
        public void OrderScreen_TableCheckSeatChanged(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int SeatNum) { }
       
        public void DeleteComp(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId) { }
       
        public void DeletePayment(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId) { }
       
        public void ModifyItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId) { }
        
        public void SaveTab(int EmployeeId, int TableId, string Name) { }
       
        public void DeletePromo(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId) { }
        
        public void FileServerDown() { }

        public void Custom(string Name) { }

        public void InitializationComplete() { }
       
        public void AuthorizePayment(int TableId, int CheckId, int PaymentId, int TransactionType, int TransactionResult) { }

        public void EnrollEmployee(int EmployeeId, int numTries) { }
       
        public void ChangeItemSize(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId) { }
       
        public void StartAddItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId, int ParentEntryId, int ModCodeId, int ItemId, string ItemName, double ItemPrice) { }

        public void SettleInfoChanged(string SettleInfo) { }
       

        #endregion


        public void SetMasterTerminal(int TerminalId) { }

        public void AcceptTable(int EmployeeId, int FromTableId, int ToTableId) { }

        public void CancelAddItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId) { }

        public void PreModifyItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId) { }

        public void AdvanceOrder(int EmployeeId, int QueueId, int TableId) { }

        public void IAmMaster() { }

        public void EventNotification(int EmployeeId, int TableId, Atg::ALOHA_ACTIVITY_EVENT_NOTIFICATION_TYPES EventNotification) { }

        public void ApplyPromo(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId) { }

        public void PostDeleteItems(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int ReasonId) { }

        /// <summary>
        /// Lets the controller react to an employee logging out. The event is ignored if setup did
        /// not get as far as the controller.
        /// </summary>
        public void LogOut(int EmployeeId, string Name)
        {
            if (controller != null)
            {
                controller.OnLogOut();
            }
        }

        public void ClockIn(int EmployeeId, string EmpName, int JobcodeId, string JobName) { }
      
        public void RerouteDisplayBoard(int EmployeeId, int QueueId, int TableId, int CheckId, int DisplayBoardID, int ControllingTerminalID, int DefaultOrderModeOverride, int CurrentOrderOnly) { }

        public void LogIn(int EmployeeId, string Name) { }
       
        public void UpdateItems(int EmployeeId, int QueueId, int TableId, int CheckId) { }
        
        public void SplitCheck(int CheckId, int TableId, int QueueId, int EmployeeNumber, int NumberOfSplits, int SplitType) { }
       
        /// <summary>
        /// Opening a check closes the customer profile view through the controller.
        /// </summary>
        public void OpenCheck(int EmployeeId, int QueueId, int TableId, int CheckId)
        {
            if (controller != null)
                controller.OnCloseCustomerProfile();
        }
       
        public void TransferTable(int FromEmployeeId, int ToEmployeeId, int TableId, string NewName, int IsGetCheck) { }
       
        public void ReassignCashDrawer(int EmployeeId, int DrawerId) { }

        public void CarryoverId(int Type, int OldId, int NewId) { }

        public void PostDeletePromo(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId) { }

        public void Bump(int TableId) { }

        public void FileServer(string serverName) { }

        public void DeassignCashDrawer(int EmployeeId, int DrawerId, int IsPublic) { }

        public void EnterFenviviaScreen(int TermId, int ScreenId) { }

        public void LockOrder(int TableId) { }

        public void SpecialMessage(int EmployeeId, int MessageId, string Message) { }

        public void ApplyComp(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId) { }

        public void ClockOut(int EmployeeId, string EmpName) { }

        public void NameOrder(int EmployeeId, int QueueId, int TableId, string Name, int CheckId) { }

        public void NameOrder(int EmployeeId, int QueueId, int TableId, string Name) { }

        public void PostDeleteComp(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId) { }

        public void ExitFenviviaScreen(int TermId, int ScreenId) { }

        public void AssignCashDrawer(int EmployeeId, int DrawerId, int IsPublic) { }

        public void SetQuickComboLevel(int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId, int nLevel, int nContext) { }

        public void Shutdown() { }

        public void TableToShowOnDispBChanged(int nTermID, int TableId) { }

        public void EndOfDay(int IsMaster) { }

        public void CombineOrder(int EmployeeId, int SrcQueueId, int SrcTableId, int SrcCheckId, int DstQueueId, int DstTableId, int DstCheckId) { }

        public void OpenTable(int EmployeeId, int QueueId, int TableId, int TableDefId, string Name) { }

        public void ReopenCheck(int EmployeeId, int QueueId, int TableId, int CheckId) { }

        public void CurrentCheckChanged(int TermId, int TableId, int CheckId) { }

        /// <summary>
        /// Check close is where the loyalty transaction is committed. A non-null controller is the
        /// sign that setup got that far.
        /// </summary>
        public void CloseCheck(int EmployeeId, int QueueId, int TableId, int CheckId)
        {
            Logging.LogProvider.GetLogWriter().WriteFunctionStart("CloseCheck", new object[] { EmployeeId, QueueId, TableId, CheckId });

            if (controller != null)
                UpdateCustomerRecordAndSendTransactionInfoToServer(CheckId);

            Logging.LogProvider.GetLogWriter().WriteFunctionEnd("CloseCheck");
        }

        #endregion

    }
}
