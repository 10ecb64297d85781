/*
 * COM-registered handler that the host point-of-sale program calls on each activity event, linking
 * a phone-based payment code feature to checks on the terminal. Once the host reports
 * initialization complete, the handler opens .NET Remoting proxies to two server objects on port
 * 8899 and reports this terminal as alive. It also reports the terminal as not alive at shutdown
 * and end of day. A custom button name opens a modal payment dialog on its own STA thread. Closing
 * a check, deleting items, accepting a table, splitting a check and changing the seat each start a
 * background thread. That thread compares the server's phone-to-check assignments with the items
 * actually on the checks. Those threads share the remoting proxy, the lazily created
 * front-of-house helper and the seat field, and most of the other interface methods do nothing.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Channels;
using INTERCEPTACTIVITYLib;
using TelteBex;
using BradeVex;
using MagCardData;

namespace AtgPaymentCodeApp
{
    /// <summary>
    /// Fixed CLSID under which COM registers this class; the host finds the handler through it, so
    /// changing it requires registering the class again.
    /// </summary>
    [Guid("88E6317D-BDC7-4029-8E1A-12B0F06143A9")]
    [ComVisible(true)]
    public class AtgAlohaActivityHandler
        : IInterceptAlohaActivity10
        , IInterceptAlohaActivity9
        , IInterceptAlohaActivity8
        , IInterceptAlohaActivity7
        , IInterceptAlohaActivity6
        , IInterceptAlohaActivity5
        , IInterceptAlohaActivity4
        , IInterceptAlohaActivity3
        , IInterceptAlohaActivity2
        , IInterceptAlohaActivity
        , IActivityLicense
    {

        private string m_LicenseInformation;
        private string m_strAccount;
        /// <summary>
        /// Logger created in the constructor and used by every event method and worker thread.
        /// </summary>
        private ILogWriter lw;
        /// <summary>
        /// Remoting proxy for phone and check assignments, assigned by InitRemotingClient; it stays
        /// null until InitializationComplete runs, and worker threads that find it null fail inside
        /// their own try blocks.
        /// </summary>
        private SybeDorMobilePayCodeHandler objRemotingMFECode;
        /// <summary>
        /// Remoting proxy used only to report this terminal's alive status.
        /// </summary>
        private SybeDorMessageHandler objRemotingCheckInfo;
        /// <summary>
        /// Backing field for alohaFOHMethodsObj; do not read it directly, as it is null until the
        /// property creates it.
        /// </summary>
        private AlohaFOHMethods m_alohaFOHMethodsObj;
        /// <summary>
        /// Card-reader receiver kept across dialog openings; CallMainDialog creates it when null
        /// and clears it after a normal close.
        /// </summary>
        private CInterceptMagCard m_oSharedMagCard;

        /// <summary>
        /// Window handle the host passes to Startup.
        /// </summary>
        private int m_hMainWindow;
        /// <summary>
        /// Set and cleared on the dialog thread itself; Custom reads it to ignore a button press
        /// while a dialog is open.
        /// </summary>
        private bool m_IsCallActive;
        /// <summary>
        /// Written by OrderScreen_TableCheckSeatChanged with the latest check and table from the
        /// order screen.
        /// </summary>
        private int m_checkId;
        private int m_tableId;
        /// <summary>
        /// Passed as the seat argument to every IsItemFoundOnCheck call in the check reconciliation
        /// threads.
        /// </summary>
        private int m_seatNum;
        /// <summary>
        /// References to the current dialog thread, kept only while it runs; CallMainDialog sets
        /// both back to null in its finally block.
        /// </summary>
        private ParameterizedThreadStart callMainDialogThreadStart;
        private Thread callMainDialogThread;

        /// <summary>
        /// Creates the helper the first time any thread reads it, including background event
        /// threads, then returns that same instance.
        /// </summary>
        private AlohaFOHMethods alohaFOHMethodsObj
        {
            get
            {
                if (null == m_alohaFOHMethodsObj) { m_alohaFOHMethodsObj = new AlohaFOHMethods(); }
                return m_alohaFOHMethodsObj;
            }
        }

        /// <summary>
        /// Only the logger is set up here; the remoting connection waits for InitializationComplete
        /// because the server name comes from settings and environment variables read at that
        /// point.
        /// </summary>
        public AtgAlohaActivityHandler()
        {
            lw = DeboutWriter.ProvideLogWriter("AtgPaymentCodeApp", "DEBOUT.AtgPaymentCodeApp");
        }

        /// <summary>
        /// Called by COM registration tools when the assembly is registered.
        /// </summary>
        [ComRegisterFunction()]
        private static void RegisterClass(string key)
        {
            // The key arrives as "HKEY_CLASSES_ROOT\CLSID\{...}", so Substring(18) drops the
            // 18-character hive prefix and leaves a path relative to ClassesRoot. The subkey under
            // Implemented Categories marks the CLSID as implementing the component category with
            // the given GUID.
            Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(key.Substring(18) + "\\Implemented Categories\\{9A2AD147-C505-45ec-9383-666A3487A3A0}");

            Console.WriteLine("AtgPaymentCodeApp.AtgAlohaActivityHandler - Registration called...");
        }

        /// <summary>
        /// Reverses RegisterClass by deleting the same category subkey.
        /// </summary>
        [ComUnregisterFunction()]
        private static void UnregisterClass(string key)
        {
            try
            {
                // DeleteSubKey throws if the subkey is absent; the empty catch lets unregistration
                // finish anyway.
                Microsoft.Win32.Registry.ClassesRoot.DeleteSubKey(key.Substring(18) + "\\Implemented Categories\\{9A2AD147-C505-45ec-9383-666A3487A3A0}");

                Console.WriteLine("AtgPaymentCodeApp.AtgAlohaActivityHandler - UnRegistration called...");
            }
            catch (Exception)
            {
            }
        }
        
        /// <summary>
        /// Builds both remoting proxies and returns false only when an exception occurs.
        /// Activator.GetObject creates a proxy without contacting the server, so an unreachable
        /// server shows up only on the first remote call, not here.
        /// </summary>
        public bool InitRemotingClient()
        {
            try
            {
                lw.Write(LogSeverityLevel.INFO, "InitRemotingClient  called");

                string strServerToConnect = "";
                // A configured BohServerName selects ServerAddress as the host to connect to. When
                // it is empty, the "server" environment variable is used, and when that is empty
                // too, this machine's own name is used.
                if (!(string.IsNullOrEmpty(AtgSettings.Instance.BohServerName))) 
                {
                    strServerToConnect = AtgSettings.Instance.ServerAddress;
                }
                else
                {
                    strServerToConnect = System.Environment.GetEnvironmentVariable("server");
                }

                if (string.IsNullOrEmpty(strServerToConnect)) 
                {
                    strServerToConnect = System.Environment.GetEnvironmentVariable("COMPUTERNAME");
                }

                string urlPrefix = "tcp://" + strServerToConnect;
                lw.Write(LogSeverityLevel.INFO,
                    string.Format("InitRemotingClient  ServerToConnect is {0}", strServerToConnect));

                System.Object objMfeCodeHandler = Activator.GetObject(typeof(SybeDorMobilePayCodeHandler),
                    urlPrefix + ":8899/AtgMessageHandler.AtgMFECodeHandler.rem");
                objRemotingMFECode = objMfeCodeHandler as SybeDorMobilePayCodeHandler;

                System.Object objAtgMsgHandler = Activator.GetObject(typeof(SybeDorMessageHandler),
                    urlPrefix + ":8899/AtgMessageHandler.rem");
                objRemotingCheckInfo = objAtgMsgHandler as SybeDorMessageHandler;

                lw.Write(LogSeverityLevel.INFO, "InitRemotingClient  created AtgMFECodeHandler, AtgMessageHandler, CheckInfo");
            }
            catch (System.Exception e)
            {
                lw.Write(LogSeverityLevel.FATAL, "InitRemotingClient error:" + e.Message);
                // If the exception happens after the first proxy is set, that proxy stays in place
                // while the second one keeps its earlier value.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Supplies the fixed license string that IActivityLicense asks for.
        /// </summary>
        public string GetLicInfo()
        {
            return "<ALOHA_INTERCEPT_LICENSE_KEY>";
        }

        public void MasterDown()
        {
            lw.Write(LogSeverityLevel.INFO, "AlohaActivity MasterDown");
        }

        /// <summary>
        /// Marks the terminal as not alive and asks the server to clear its stored check
        /// information. The IsMaster argument is not consulted, so every terminal sends the clear
        /// request.
        /// </summary>
        public void EndOfDay(int IsMaster)
        {
            try
            {
                lw.Write(LogSeverityLevel.INFO, "AlohaActivity End of Day");
                SetFenviviaAliveFlag(false);
                if (null != objRemotingMFECode)
                {
                    // Skipped when remoting was never set up, so an end of day before
                    // InitializationComplete only changes the alive flag, and that call does
                    // nothing without a proxy.
                    objRemotingMFECode.ClearCheckInfoFromDisk();
                }
            }
            catch (System.Exception e)
            {
                string strError = e.Message;
            }
        }

        /// <summary>
        /// Sends the not-alive status on a background thread; the host's call returns without
        /// waiting for the remote call.
        /// </summary>
        public void Shutdown()
        {
            try
            {
                lw.Write(LogSeverityLevel.INFO, "AlohaActivity Fenvivia(q) Shutdown");
                SetFenviviaAliveFlag(false);
            }
            catch (System.Exception e)
            {
                string strError = e.Message;
            }
        }

        /// <summary>
        /// Only stores the host window handle; no remote work is done this early.
        /// </summary>
        public void Startup(int hMainWnd)
        {
            try
            {
                lw.Write(LogSeverityLevel.INFO, "AlohaActivity Fenvivia(q) Startup called");
                m_hMainWindow = hMainWnd;
            }
            catch (System.Exception e)
            {
                string strError = e.Message;
            }
        }

        /// <summary>
        /// Exceptions in the remoting setup are already logged inside InitRemotingClient; this
        /// catch only guards against failures outside it.
        /// </summary>
        public void InitializationComplete()
        {
            try
            {
                lw.Write(LogSeverityLevel.INFO, "AlohaActivity Fenvivia(q) InitializationComplete..");
                // Must run before SetFenviviaAliveFlag(true). The helper skips the call while
                // objRemotingCheckInfo is null, so the order decides whether "alive" is sent at
                // all. Events that arrive before this point find objRemotingMFECode null, and
                // their threads log the resulting exception.
                InitRemotingClient();
                SetFenviviaAliveFlag(true);
            }
            catch (System.Exception e)
            {
                string strError = e.Message;
            }
        }

        /// <summary>
        /// Thread body for SetFenviviaAliveFlag; the flag arrives boxed as object and is unboxed as
        /// bool. The process id is sent with the terminal number so the server can tell which
        /// process reported the status.
        /// </summary>
        private void SetFenviviaAliveFlagHelper(object objFenviviaAliveStatus)
        {
            try
            {
                int processId = Process.GetCurrentProcess().Id;
                if (null != objRemotingCheckInfo)
                {
                    objRemotingCheckInfo.SetFenviviaAliveStatus(AtgSettings.Instance.TermNum, (bool)objFenviviaAliveStatus, processId);
                }
            }
            catch (System.Exception exc)
            {
                lw.Write(LogSeverityLevel.ERROR, "SetFenviviaAliveFlagHelper couldn't set flag, exception {0}", exc.Message);
            }
        }
        
        /// <summary>
        /// Each call starts a new STA thread, so rapid calls can reach the server in any order.
        /// </summary>
        private void SetFenviviaAliveFlag(bool isAlive)
        {
            try
            {
                Thread threadSetFenviviaAliveFlag = new Thread(new ParameterizedThreadStart(SetFenviviaAliveFlagHelper));
                threadSetFenviviaAliveFlag.SetApartmentState(ApartmentState.STA);
                threadSetFenviviaAliveFlag.Start(isAlive);
            }
            catch (System.Exception exc) 
            {
                lw.Write(LogSeverityLevel.ERROR, "SetFenviviaAliveFlag couldn't set flag, exception {0}", exc.Message);            
            }
        }

        /// <summary>
        /// Runs on the STA thread started by Custom and blocks there until the user closes the
        /// dialog. The argument is the PaymentCodeSlots filled by Custom: check id, table id, table
        /// definition id and seat number, in that order.
        /// </summary>
        private void CallMainDialog(object objMainWindow)
        {
            // Set on this thread, not in Custom, so the flag is false until the thread actually
            // starts running.
            m_IsCallActive = true;
            try
            {
                // The form receives the remoting proxy and the shared front-of-house helper; the
                // using block disposes it after ShowDialog returns.
                using (MainForm mainForm = new MainForm(objRemotingMFECode, alohaFOHMethodsObj))
                {
                    if (null == m_oSharedMagCard)
                    {
                        m_oSharedMagCard = new CInterceptMagCard();
                    }

                    // Routes card-reader input to the dialog's code text box while the dialog is
                    // open; it must be undone by UnRegisterMagCardClass on both the normal and the
                    // error path.
                    CInterceptMagCard.RegisterMagCardClass(m_oSharedMagCard, new CInterceptMagCard.MagCardValueReceive(mainForm.SetQrCodeTextBox));
                    // The cast throws InvalidCastException for any other argument type, and the
                    // catch below logs it.
                    AtgPaymentCodeModel.PaymentCodeSlots objAlohaFormParams = (AtgPaymentCodeModel.PaymentCodeSlots)objMainWindow;
                    lw.Write(LogSeverityLevel.INFO, string.Format("AlohaActivity CallMainDialog checkId={0}, tableId={1}, tableDefId={2}, seatNum={3}",
                        objAlohaFormParams.FirstValue, objAlohaFormParams.SecondValue, objAlohaFormParams.ThirdValue, objAlohaFormParams.FourthValue));
                    
                    mainForm.SetParams(Convert.ToString(objAlohaFormParams.FirstValue), Convert.ToString(objAlohaFormParams.SecondValue),
                        Convert.ToString(objAlohaFormParams.ThirdValue), Convert.ToString(objAlohaFormParams.FourthValue));
                    
                    // Blocks until the dialog closes, which is why it runs on a dedicated STA
                    // thread instead of the host's event thread.
                    mainForm.ShowDialog();
                    // Card input is detached before the form is disposed at the end of the using
                    // block.
                    CInterceptMagCard.UnRegisterMagCardClass(m_oSharedMagCard);
                    m_oSharedMagCard = null;
                }
            }
            catch (System.Exception e)
            {
                lw.Write(LogSeverityLevel.ERROR, "AlohaActivity CallMainDialog function has thrown an exception -> " + e.Message);
                // After a failure the receiver is unregistered but not cleared, so the next dialog
                // reuses the same instance.
                CInterceptMagCard.UnRegisterMagCardClass(m_oSharedMagCard);
            }
            finally
            {
                // Clearing the thread references and forcing a collection releases the disposed
                // form and COM wrappers before the next dialog opens.
                callMainDialogThreadStart = null;
                callMainDialogThread = null;
                System.GC.Collect();
            }
            // Reached after both success and a caught exception, so a failed dialog does not block
            // later button presses.
            m_IsCallActive = false;
        }

        /// <summary>
        /// Host callback for custom button functions; only the two payment plugin names act, and
        /// any other name is ignored.
        /// </summary>
        public void Custom(string Name)
        {
            // Uppercasing makes the match case-insensitive, so "MobilePay_Plugin" also opens the
            // dialog.
            Name = Name.ToUpper();

            if (Name == "MOBILEPAY_PLUGIN" || Name == "MFECODE_PLUGIN")
            {
                try
                {
                    // A press while a dialog is open is dropped silently instead of opening a
                    // second dialog.
                    if (m_IsCallActive)
                    {
                        return;
                    }

                    callMainDialogThreadStart = new ParameterizedThreadStart(CallMainDialog);
                    callMainDialogThread = new Thread(callMainDialogThreadStart);
                    AtgPaymentCodeModel.PaymentCodeSlots objAlohaFormParams = new AtgPaymentCodeModel.PaymentCodeSlots();
                    // Check, seat and table are read on the host's calling thread before the
                    // dialog thread starts, so the dialog shows the values current when the button
                    // was pressed.
                    objAlohaFormParams.FirstValue = alohaFOHMethodsObj.GetCurrentCheckIdFromLocalState();
                    objAlohaFormParams.FourthValue = alohaFOHMethodsObj.GetCurrentSeatFromLocalState();
                    alohaFOHMethodsObj.GetCurrentTableIdFromLocalState(out objAlohaFormParams.SecondValue, out objAlohaFormParams.ThirdValue);
                    // Windows Forms dialogs require a single-threaded apartment, so STA must be
                    // set before Start.
                    callMainDialogThread.SetApartmentState(ApartmentState.STA);
                    callMainDialogThread.Start(objAlohaFormParams);
                }
                catch (System.Exception e)
                {
                    lw.Write(LogSeverityLevel.INFO, "AlohaActivity Custom function has thrown an exception -> " + e.Message);
                }
            }
        }

        /// <summary>
        /// Required by the interfaces; item deletions are handled in DeleteItems instead.
        /// </summary>
        public void PostDeleteItems(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int ReasonId)
        {
        }

        /// <summary>
        /// Thread body for CloseCheck. When the server has a phone assigned to the closed check and
        /// the payment item is on that check, the server moves the check's record to its closed
        /// list. When there is no phone or no item, nothing is sent.
        /// </summary>
        private void HandleCloseCheckThread(object objCheckId)
        {
            try
            {
                // An empty or null result means the check has no phone assigned, and the method
                // ends without checking items.
                string mfePhone = objRemotingMFECode.GetPhoneNameFromCheckId((int)objCheckId);
                if (!string.IsNullOrEmpty(mfePhone))
                {
                    string itemName = "*MP-" + mfePhone;
                    bool isMfeFoundOnCheck = alohaFOHMethodsObj.IsItemFoundOnCheck((int)objCheckId, m_seatNum, out itemName);
                    if (isMfeFoundOnCheck)
                    {
                        objRemotingMFECode.MoveCheckInfoToClosedList((int)objCheckId);
                    }
                }
            }
            catch (Exception exc)
            {
                lw.Write(LogSeverityLevel.ERROR, "HandleCloseCheck thread exception ->" + exc.Message);
            }
        }

        /// <summary>
        /// Returns to the host at once; the remote lookup and move happen on a new STA thread given
        /// the check id.
        /// </summary>
        public void CloseCheck(int EmployeeId, int QueueId, int TableId, int CheckId)
        {
            try
            {
                string strData = string.Format(" EmpId={0}, TableId={1}, CheckId={2}", EmployeeId, TableId, CheckId);
                lw.Write(LogSeverityLevel.INFO, "AlohaActivity CloseCheck called - " + strData);
                Thread threadCloseCheck = new Thread(new ParameterizedThreadStart(HandleCloseCheckThread));
                threadCloseCheck.SetApartmentState(ApartmentState.STA);
                threadCloseCheck.Start(CheckId);
            }
            catch (System.Exception e)
            {
                lw.Write(LogSeverityLevel.INFO, "AlohaActivity CloseCheck has thrown an exception -> " + e.Message);
            }
        }
        
        /// <summary>
        /// Thread body for DeleteItems and the reverse of the close-check case. If the check still
        /// has a phone assigned on the server but the payment item is no longer on the check, the
        /// assignment is removed.
        /// </summary>
        private void DeleteAssignedMfePhoneThread(object objCheckId)
        {
            try
            {
                string mfePhone = objRemotingMFECode.GetPhoneNameFromCheckId((int)objCheckId);
                if (!string.IsNullOrEmpty(mfePhone))
                {
                    string itemName;
                    // Only the boolean is used here; the item name returned through the out
                    // parameter is ignored.
                    bool isMFEFoundOnCheck = alohaFOHMethodsObj.IsItemFoundOnCheck((int)objCheckId, m_seatNum, out itemName);
                    if (!isMFEFoundOnCheck)
                    {
                        objRemotingMFECode.UnAssignCheck(mfePhone);
                    }
                }
            }
            catch (Exception exc)
            {
                lw.Write(LogSeverityLevel.ERROR, "DeleteAssignedMfePhoneThread thread exception ->" + exc.Message);
            }
        }
        
        /// <summary>
        /// Logs the event and hands the check id to DeleteAssignedMfePhoneThread on a new STA
        /// thread so the host is not blocked by remote calls.
        /// </summary>
        public void DeleteItems(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int ReasonId)
        {
            try
            {
                string objAlohaParams = string.Format("ManagerId={0} EmpId={1}, TableId={2}, CheckId={3}", ManagerId, EmployeeId, TableId, CheckId);
                lw.Write(LogSeverityLevel.INFO, "AlohaActivity DeleteItems called -" + objAlohaParams);
                lw.Write(LogSeverityLevel.INFO, string.Format("AlohaActivity DeleteItems checkId={0}", CheckId));

                Thread threadDeleteItems = new Thread(new ParameterizedThreadStart(DeleteAssignedMfePhoneThread));
                threadDeleteItems.SetApartmentState(ApartmentState.STA);
                threadDeleteItems.Start(CheckId);
            }
            catch (Exception exc)
            {
                lw.Write(LogSeverityLevel.ERROR, "Exception thrown in DeleteItems ->" + exc.Message);
            }
        }
        
        /// <summary>
        /// A table transfer changes which table a check belongs to; the destination table id is
        /// passed so its checks are reconciled with the server.
        /// </summary>
        public void AcceptTable(int EmployeeId, int FromTableId, int ToTableId)
        {
            try
            {
                string strData = string.Format(" EmpId={0}, FromTableId={1}, ToTableId={2}", EmployeeId, FromTableId, ToTableId);
                lw.Write(LogSeverityLevel.INFO, "AlohaActivity AcceptTable called -" + strData);
                Thread threadAcceptTable = new Thread(new ParameterizedThreadStart(CheckMovementHandler));
                threadAcceptTable.SetApartmentState(ApartmentState.STA);
                threadAcceptTable.Start(ToTableId);
            }
            catch (System.Exception e)
            {
                lw.Write(LogSeverityLevel.ERROR, "Exception thrown in SplitCheck ->" + e.Message);
            }
        }

        /// <summary>
        /// Shared reconciliation for AcceptTable, SplitCheck and seat changes, given a table id.
        /// For each check on the table it adds a missing server assignment when the payment item is
        /// present. It removes an assignment that the server still holds once the item is gone.
        /// </summary>
        private void CheckMovementHandler(object objTableId)
        {
            try
            {
                // Serializes the worker threads from these events, since several can start
                // together, such as a split followed by a seat change, and would otherwise update
                // the same phones at the same time.
                lock (this)
                {
                    List<int> listCheckIds = alohaFOHMethodsObj.GetCheckIdsOnATable((int)objTableId);
                    if (null != listCheckIds)
                    {
                        foreach (int checkId in listCheckIds)
                        {
                            // No phone on record for this check means it may have gained a payment
                            // item through a move or split, and that case is handled in this
                            // branch.
                            string mfePhone = objRemotingMFECode.GetPhoneNameFromCheckId(checkId);
                            if (string.IsNullOrEmpty(mfePhone))
                            {
                                string itemName;
                                // Only in this branch is the returned item name used, as the
                                // source of the phone identifier.
                                bool isItemFoundOnCheck = alohaFOHMethodsObj.IsItemFoundOnCheck(checkId, m_seatNum, out itemName);
                                if (isItemFoundOnCheck)
                                {
                                    int tableDefId = alohaFOHMethodsObj.GetTableDefIdFromTableId((int)objTableId);
                                    // The phone identifier is the text after the first hyphen, so
                                    // an item named "*MP-A12" yields "A12".
                                    int nIndexId = itemName.IndexOf("-");
                                    if (nIndexId >= 0)
                                    {
                                        // If the item name has no hyphen, mfePhone keeps the empty
                                        // lookup result and that value is still passed to
                                        // UpdateCheckInfoOnPhones.
                                        mfePhone = itemName.Substring(nIndexId + 1);
                                        lw.Write(LogSeverityLevel.INFO, string.Format("CheckMovementHandler updating phone ={0}, with checkId={1}, tableId={2}, tableDefId={3}",
                                            mfePhone, checkId, objTableId, tableDefId));
                                    }
                                    // Tells the server that this phone now belongs to this check,
                                    // table and table definition.
                                    objRemotingMFECode.UpdateCheckInfoOnPhones(mfePhone, checkId, (int)objTableId, tableDefId);
                                }
                            }
                            else
                            {
                                string itemName;
                                // A phone is on record for this check; if the payment item has
                                // left it, for example moved to another check by a split, the
                                // server assignment is removed.
                                bool isMFEFoundOnCheck = alohaFOHMethodsObj.IsItemFoundOnCheck(checkId, m_seatNum, out itemName);
                                if (!isMFEFoundOnCheck)
                                {
                                    objRemotingMFECode.UnAssignCheck(mfePhone);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                lw.Write(LogSeverityLevel.ERROR, "CheckMovementHandler thread exception ->" + exc.Message);
            }
        }

        /// <summary>
        /// Reconciles the original table after a split, because the payment item may now sit on a
        /// different check of that table.
        /// </summary>
        public void SplitCheck(int CheckId, int TableId, int QueueId, int EmployeeNumber, int NumberOfSplits, int SplitType)
        {
            try
            {
                string strData = string.Format(" CheckId ={0}, TableId={1}, QueueId={2}, EmployeeNumber={3}, NumberOfSplits={4}, SplitType={5} ",
                    CheckId, TableId, QueueId, EmployeeNumber, NumberOfSplits, SplitType);
                lw.Write(LogSeverityLevel.INFO, "AlohaActivity SplitCheck called " + strData);
                Thread threadAcceptTable = new Thread(new ParameterizedThreadStart(CheckMovementHandler));
                threadAcceptTable.SetApartmentState(ApartmentState.STA);
                threadAcceptTable.Start(TableId);
            }
            catch (System.Exception e)
            {
                lw.Write(LogSeverityLevel.ERROR, "Exception thrown in SplitCheck ->" + e.Message);
            }
        }

        /// <summary>
        /// Stores the new check and table, then reconciles that table's checks on a worker thread,
        /// as AcceptTable does.
        /// </summary>
        public void OrderScreen_TableCheckSeatChanged(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int SeatNum)
        {
            try
            {
                lw.Write(LogSeverityLevel.INFO, "AlohaActivity OrderScreen_TableCheckSeatChanged called");
                m_checkId = CheckId;
                m_tableId = TableId;
                Thread threadAcceptTable = new Thread(new ParameterizedThreadStart(CheckMovementHandler));
                threadAcceptTable.SetApartmentState(ApartmentState.STA);
                threadAcceptTable.Start(TableId);
            }
            catch (System.Exception e)
            {
                lw.Write(LogSeverityLevel.ERROR, "Exception thrown in OrderScreen_TableCheckSeatChanged ->" + e.Message);
            }
        }

        /// <summary>
        /// The remaining interface callbacks here, up to CombineOrder, do nothing.
        /// </summary>
        public void FileServer(string serverName)
        {
        }

        public void PostDeletePromo(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
        {
        }

        public void DeleteComp(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId)
        {
        }

        public void LogOut(int EmployeeId, string Name)
        {
        }

        public void IAmMaster()
        {
        }

        public void UnlockOrder(int TableId)
        {
        }

        public void SetQuickComboLevel(int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId, int nLevel, int nContext)
        {
        }

        public void ApplyPayment(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId)
        {
        }

        /// <summary>
        /// Opening a check takes no action; assignments are created only by the dialog or by
        /// CheckMovementHandler.
        /// </summary>
        public void OpenCheck(int EmployeeId, int QueueId, int TableId, int CheckId)
        {
        }

        public void EnrollEmployee(int EmployeeId, int numTries)
        {
        }

        public void ChangeItemSize(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
        }

        public void EventNotification(int EmployeeId, int TableId, ALOHA_ACTIVITY_EVENT_NOTIFICATION_TYPES EventNotification)
        {
        }

        public void OpenTable(int EmployeeId, int QueueId, int TableId, int TableDefId, string Name)
        {
        }

        public void ApplyComp(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId)
        {
        }

        public void LogIn(int EmployeeId, string Name)
        {
        }

        public void LockOrder(int TableId)
        {
        }

        /// <summary>
        /// Only logs; unlike AcceptTable and SplitCheck, combining orders starts no reconciliation.
        /// </summary>
        public void CombineOrder(int EmployeeId, int SrcQueueId, int SrcTableId, int SrcCheckId, int DstQueueId, int DstTableId, int DstCheckId)
        {
            lw.Write(LogSeverityLevel.INFO, "AlohaActivity CombineOrder called");
        }

        public void Bump(int TableId)
        {
        }

        public void AdjustPayment(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId)
        {
        }

        public void UpdateItems(int EmployeeId, int QueueId, int TableId, int CheckId)
        {
        }

        public void StartAddItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId, int ParentEntryId, int ModCodeId, int ItemId, string ItemName, double ItemPrice)
        {
        }

        public void PostDeleteComp(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId)
        {
        }

        public void PreModifyItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
        }

        /// <summary>
        /// Called on every host clock tick and does no work, so it adds no load to the host.
        /// </summary>
        public void OnClockTick()
        {
        }

        public void SetMasterTerminal(int TerminalId)
        {
        }

        public void AdvanceOrder(int EmployeeId, int QueueId, int TableId)
        {
        }

        public void OrderItems(int EmployeeId, int QueueId, int TableId, int CheckId, int ModeId)
        {
        }

        public void NameOrder(int EmployeeId, int QueueId, int TableId, string Name)
        {
        }

        public void DeletePayment(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId)
        {
        }

        public void CloseTable(int EmployeeId, int QueueId, int TableId)
        {
        }

        public void CancelAddItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
        }

        public void CarryoverId(int Type, int OldId, int NewId)
        {
        }

        public void FileServerDown()
        {
        }

        public void ClockOut(int EmployeeId, string EmpName)
        {
        }

        public void RerouteDisplayBoard(int EmployeeId, int QueueId, int TableId, int CheckId, int DisplayBoardID, int ControllingTerminalID, int DefaultOrderModeOverride, int CurrentOrderOnly)
        {
        }

        public void ApplyPromo(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
        {
        }

        public void ClockIn(int EmployeeId, string EmpName, int JobcodeId, string JobName)
        {
        }

        public void TableToShowOnDispBChanged(int nTermID, int TableId)
        {
        }

        public void ModifyItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
        }

        public void OpenItem(int EmployeeId, int EntryId, int ItemId, string Description, double Price)
        {
        }

        public void HoldItems(int EmployeeId, int QueueId, int TableId, int CheckId)
        {
        }

        public void AddItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
        }

        public void SaveTab(int EmployeeId, int TableId, string Name)
        {
        }

        public void DeletePromo(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
        {
        }

        public void SpecialMessage(int EmployeeId, int MessageId, string Message)
        {
        }

        /// <summary>
        /// Only logs; moving a table to another employee does not change which checks hold payment
        /// items.
        /// </summary>
        public void TransferTable(int FromEmployeeId, int ToEmployeeId, int TableId, string NewName, int IsGetCheck)
        {
            lw.Write(LogSeverityLevel.INFO, "AlohaActivity TransferTable called");
        }

        public void AddTab(int EmployeeId, int FromTableId, int ToTableId)
        {
        }

        public void SettleInfoChanged(string settleInfo)
        {
        }

        public void NameOrder(int EmployeeId, int QueueId, int TableId, string Name, int CheckId)
        {
        }

        public void AssignCashDrawer(int EmployeeId, int DrawerId, int IsPublic)
        {
        }

        public void ReassignCashDrawer(int EmployeeId, int DrawerId)
        {
        }

        public void DeassignCashDrawer(int EmployeeId, int DrawerId, int IsPublic)
        {
        }

        public void ReopenCheck(int EmployeeId, int QueueId, int TableId, int CheckId)
        {
        }

        public void FinalBump(int TableId)
        {
        }

        public void AuthorizePayment(int TableId, int CheckId, int PaymentId, int TransactionType, int TransactionResult)
        {
        }

        /// <summary>
        /// Only logs; the current check used by the dialog is read again from local state when the
        /// button is pressed.
        /// </summary>
        public void CurrentCheckChanged(int TermId, int TableId, int CheckId)
        {
            lw.Write(LogSeverityLevel.INFO, "AlohaActivity CurrentCheckChanged called");
        }
    }
}
