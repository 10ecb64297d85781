using System;
using System.Linq;
using System.Runtime.InteropServices;
using INTERCEPTACTIVITYLib;
using AlohaFOHLib;
using System.IO.Pipes;
using System.Threading;
using TelteBex;
using Amib.Threading;
using SyveTix;
using SyveTix.REST;
using ZallenixYLane;
using SyveTix.Http;
using RendaTro.OrderPoint;

namespace RendaTro {
    /// <summary>
    /// Receives Aloha activity events and drives this terminal's customer display board. Most work
    /// is queued on m_DisplayCommandQueue so it runs after the event returns. m_DisplayedCheck is
    /// the check the board follows. m_TimeoutCheck is the check set aside while an online order is
    /// shown.
    /// </summary>
    [ComVisible(true), Guid("E7B7CFBC-D4A7-4D98-9E63-064807D64755")]
    public class ZallenixAlohaActivityHandler : IInterceptAlohaActivity16, IInterceptAlohaActivity15, IInterceptAlohaActivity14, IInterceptAlohaActivity13, IInterceptAlohaActivity12, IInterceptAlohaActivity11, IInterceptAlohaActivity10, IInterceptAlohaActivity9, IInterceptAlohaActivity8, IInterceptAlohaActivity7, IInterceptAlohaActivity6, IInterceptAlohaActivity5, IInterceptAlohaActivity4, IInterceptAlohaActivity3, IInterceptAlohaActivity2, IInterceptAlohaActivity, IActivityLicense {

        private static AtgRestServer SyveTix;

        internal static ZallenixOrderPointServerHandler RestServerHandler;
        private RedundancyClientApp redundancyClient;

        private YLaneInterface m_YlaneInterface;

        /// <summary>
        /// Provides the mechanism for preventing the dreaded "Updating"
        /// status message from being displayed.
        /// </summary>
        private readonly DisplayCommandQueue m_DisplayCommandQueue = new DisplayCommandQueue(s_ClassLogger);

        /// <summary>
        /// Cached logger for this class
        /// </summary>
        private static ILogWriter s_Logger = null;
        
        /// <summary>
        /// Static, so one suppressed check id is shared by all instances. It only saves repeated
        /// attribute writes.
        /// </summary>
        private static int s_LastSuppressedCheck = 0;
        /// <summary>
        /// 0 means no check is waiting to be restored after an online order.
        /// </summary>
        private int m_TimeoutCheck = 0;
        /// <summary>
        /// 0 means no check is being displayed.
        /// </summary>
        private int m_DisplayedCheck = 0;
        private DisplayRoutes m_DisplayRoutes = null;
        private DisplayBoardBase m_DisplayBoard = null;

        /// <summary>
        /// Used only for the online-order timeout loops, which sleep and must not block the command
        /// queue.
        /// </summary>
        private readonly SmartThreadPool displayBoardThread = new SmartThreadPool();

        // the below fields are for backwards compatibility with old ZALLENIX releases
        private MobileOrderHandler m_mobileHandler;

        private int m_StartingCheckValue;
        private bool m_ClientIsConnectedValue;
        private bool m_RestoreRequiredValue;

        /// <summary>
        /// Dubious marshal magic ...  The underling code COM excutable uses
        /// these two markers to construct a ProgID so it can be registered
        /// as an ActiveX object.  If this class is going to live on as
        /// a .NET assembly, this is not needed, but I left them in just
        /// in case this class turns back into an ActiveX object to
        /// be consumed by VB6 legacy code.
        /// </summary>
        [ComRegisterFunction()]
        static void Registered(String s) {

            // The string passed to a ComRegisterFunction starts with "HKEY_CLASSES_ROOT\", 18
            // characters. Cutting them off leaves the subkey path relative to ClassesRoot.
            string keyPath = s.Substring(18, s.Length - 18);
            Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(keyPath + "\\Implemented Categories\\{9A2AD147-C505-45ec-9383-666A3487A3A0}");
            Console.WriteLine("RendaTro - AlohaActivityHandler - Registration called...");
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [ComUnregisterFunction()]
        static void Unregistered(String s) {

            try {
                // DeleteSubKey throws when the key is missing. The empty catch lets unregistration
                // finish in that case.
                string keyPath = s.Substring(18, s.Length - 18);
                Microsoft.Win32.Registry.ClassesRoot.DeleteSubKey(keyPath + "\\Implemented Categories\\{9A2AD147-C505-45ec-9383-666A3487A3A0}");
                Console.WriteLine("RendaTro - AlohaActivityHandler - UnRegistration called...");
            }
            catch (Exception) { }
        }

        /// <summary>
        /// The POS creates the handler: it starts the OrderPoint REST server and makes the file
        /// server lookup for YLane images and the online order handler that InitializationComplete
        /// starts.
        /// </summary>
        public ZallenixAlohaActivityHandler() {
            StartRestServer();
            redundancyClient = new RedundancyClientApp();
            m_mobileHandler = new MobileOrderHandler(s_ClassLogger.ProvidePrefixWriter("MobileOrders"), MobileOrderHandler.GetDiscoveryPort(AtgSettings.Instance));
        }

        public string GetLicInfo() {
            return "LICENSE_INFO_PLACEHOLDER";
        }

        /// <summary>
        /// Creates and starts the REST server (HTTP) object for handling requests 
        /// from terminals (client terminals) and displays (processor displays)
        /// </summary>
        static void StartRestServer() {

            try {
                // SyveTix is static, so the server is set up once per process, however many
                // handler instances exist.
                if (SyveTix == null) {

                    s_ClassLogger.Write("Starting REST Server for Simple OCD (OrderPoint)");
                    // This is read before Initialize, because Initialize makes Instance non-null.
                    // Start is called only when this call created the server, so a server someone
                    // else already started is never started a second time.
                    bool restServerWaskalledbyOthers = AtgRestServer.Instance != null;

                    SyveTix = AtgRestServer.Initialize(ZallenixRestServerLocation.ZallenixFenviviaProcess); //this will run the REST server
                    var httpProducerFactory = new HttpProducerFactory(s_ClassLogger);
                    RestServerHandler = new ZallenixOrderPointServerHandler(httpProducerFactory, AtgSettings.Instance.TermNum.ToString());
                    RestServerHandler.TerminalNumber = AtgSettings.Instance.TermNum;
                    SyveTix.RegisterHandler(RestServerHandler);

                    if (!restServerWaskalledbyOthers) {
                        SyveTix.Start();
                    }

                }
            }
            catch (Exception e) {
                s_ClassLogger.WriteException("ZallenixAlohaActivityHandler.StartRestServer", e, "StartRestServer", 85);
                // Both statics are cleared on failure. The next call then tries again from
                // scratch, and InitializationComplete reports the handler as missing.
                RestServerHandler = null;
                SyveTix = null;
            }
        }

        /// <summary>
        /// Provides logging mechanism for this class
        /// </summary>
        private static ILogWriter s_ClassLogger {
            get {
                return s_Logger ?? (s_Logger = AlohaFOHObject.GetDebout("RendaTro.ZallenixAlohaActivityHandler"));
            }
        }

        #region "Aloha Activity Implementation"

        /// <summary>
        /// Provides the Aloha Activity framework a mechanism for
        /// notifying us that the Aloha initialization procedure
        /// has been completed.
        /// </summary>
        public void InitializationComplete() {
            s_ClassLogger.Write(LogSeverityLevel.Info, "Aloha Initialization Complete");
            m_DisplayCommandQueue.QueueCommand(delegate() { AlohaFOHObject.GetItemList(); });
            if (RestServerHandler == null) {
                s_ClassLogger.Write(LogSeverityLevel.Error, "REST Server handler does not exist");
            }
            else {
                // CanDriveDisplayBoard is set only when this terminal's display is active.
                // Otherwise it keeps its previous value.
                int displayId = DisplayRoutes.FindDisplayIdFromInitCtrlTerm(AtgSettings.Instance.TermNum);
                if (DisplayRoutes.IsDisplayActive(displayId)) {
                    RestServerHandler.CanDriveDisplayBoard = DisplayRoutes.GetDisplayType(displayId) == DisplayBoardTypes.DISPLAY_BOARD_TYPE_ORDER_POINT;
                }
            }

            try {
                //run the YLane "display host service" - don't want the .net only YLaneInterface to waste resource trying to connect when service isn't running
                var yLane = new ZallenixYLane.ZallenixYLane(s_ClassLogger.ProvidePrefixWriter("YLaneService"), AtgSettings.Instance);
                // If this fails, m_YlaneInterface stays null, and AcquireYLaneImageIfNecessary
                // then only logs the resulting exception.
                m_YlaneInterface = new YLaneInterface(s_ClassLogger.ProvidePrefixWriter("YLaneInterface"), yLane, redundancyClient);
            }
            catch (Exception ex) {
                s_ClassLogger.WriteException("InitializationComplete: Could not create ZallenixYLane object", ex, "InitializationComplete", 196);

            }

            if (m_mobileHandler != null) {
                try {
                    // The handler is subscribed before Start, so no release raised by Start is
                    // missed.
                    m_mobileHandler.MobileOrderReceived += new MobileOrderReceivedDelegate(HandleOrderReleasedFromATO);
                    m_mobileHandler.Start(MobileOrderHandler.CalculateWaitTime(DisplayRoutes.AutoRouteData, AtgSettings.Instance.TermNum));
                }
                catch (Exception e) {
                    s_ClassLogger.WriteException("InitializationComplete",e,"InitializationComplete",209);
                }
            }

            DisplayRoutes.displayAttributeLookup =
                new DisplayRoutes.DisplayAttributeLookup(s_ClassLogger);
            
        }

        /// <summary>
        /// Handle the mobile order release event (for backwards compatibility)
        /// </summary>
        private void HandleOrderReleasedFromATO(int checkId, int initiatorId) {

            s_ClassLogger.WriteFunctionStart("HandleOrderReleasedFromATO", checkId);
            // This blocks the calling thread, polling every 500 ms for up to 30 s, which is about
            // 60 polls, until the released order has entries.
            if (!WaitForEntriesOnCheck(checkId)) {
                s_ClassLogger.Write("Timed out waiting for entries on check {0}; it will not be shown.", checkId);
                s_ClassLogger.WriteFunctionEnd("HandleOrderReleasedFromATO");
                return;
            }
            s_ClassLogger.Write("Displaying check {0} because it was sent from ATO.", checkId);
            // The current check must be saved before m_DisplayedCheck is overwritten. Otherwise
            // there is nothing to restore when the online-order timeout ends.
            SuspendDisplayedCheck();
            m_DisplayedCheck = checkId;
            // force = true skips CanDisplayCheck. A released online order is shown even when it
            // comes from another terminal or its OCD attribute is False.
            if (OpenClient(checkId, true)) {
                s_ClassLogger.Write("Able to open client to display check {0}", checkId);
                DisplayBoardBase board = GetDisplayBoard();
                if (board != null && IsCurrentOpenCheck(checkId)) {
                    int displayId = DisplayRoutes.GetDisplayId(AtgSettings.Instance.TermNum);
                    s_ClassLogger.Write("Sending UpdateDisplay command to processor for checkId {0}", checkId);
                    board.UpdateDisplay(checkId);
                    int timeout = GetOnlineOrderDisplayTimeout(displayId);
                    s_ClassLogger.Write("Timeout for processor {0} is {1}", displayId, timeout);
                    StartTimeoutThread(checkId, timeout);

                }
                else {
                    s_ClassLogger.Write("Unable to get processor to display check {0}", checkId);
                }
            }
            else {
                s_ClassLogger.Write("Unable to OpenClient for check {0}", checkId);
                if (!DisplayRoutes.IsClientConnected) {
                    s_ClassLogger.Write("Could not connect to display board");
                }
            }
            s_ClassLogger.WriteFunctionEnd("HandleOrderReleasedFromATO");
        }

        /// <summary>
        /// Checks every 500 milliseconds to see if check lines are populated on the check
        /// </summary>
        /// <param name="checkId">check to wait for</param>
        /// <returns>true if check had entries or false if the watch timer expired</returns>
        private bool WaitForEntriesOnCheck(int checkId) {

            s_ClassLogger.WriteFunctionStart("WaitForEntriesOnCheck", checkId);
            var startWatching = DateTime.Now;


            while (!AreEntriesOnCheck(checkId)) {
                Thread.Sleep(500);
                if (DateTime.Now - startWatching > TimeSpan.FromSeconds(30)) {
                    s_ClassLogger.Write("Timeout {0} seconds reached while waiting for entries on check {1}, ignoring this check.", 30, checkId);
                    return s_ClassLogger.WriteFunctionReturning("WaitForEntriesOnCheck", false);
                }
            }

            return s_ClassLogger.WriteFunctionReturning("WaitForEntriesOnCheck", true); //wait is over, we got entries
        }

        private bool AreEntriesOnCheck(int checkId) {

            s_ClassLogger.WriteFunctionStart("AreEntriesOnCheck", checkId);
            // Any exception from the lookup is counted as "no entries". The caller keeps polling
            // until its 30 s limit.
            try {
                var ents = AlohaFOHObject.GetEntryObjectsOnCheck(AtgSettings.Instance.TermNum, checkId);
                if (ents.Length > 0) {
                    return s_ClassLogger.WriteFunctionReturning("AreEntriesOnCheck", true);
                }
            }
            catch (Exception) { }

            return s_ClassLogger.WriteFunctionReturning("AreEntriesOnCheck", false);
        }

        /// <summary>
        /// Retreive the OnlineOrderDisplaySeconds attribute from the AtgSettings class
        /// for a particular display id.
        /// </summary>
        /// <param name="displayId">Display ID</param>
        /// <returns>The number of seconds the online order is to display</returns>
        private int GetOnlineOrderDisplayTimeout(int displayId) {
            string attrName = string.Format("RendaTros.OnlineOrderDisplaySeconds.{0}", displayId);
            // For display 3 the key is "RendaTros.OnlineOrderDisplaySeconds.3". When the key is
            // absent, 10 seconds is used.
            return AtgSettings.Instance.GetIntValue(attrName, 10); //10 seconds default
        }

        /// <summary>
        /// Remembers the check that is currently displayed so it can be shown
        /// again once the online order has timed out.
        /// </summary>
        private void SuspendDisplayedCheck() {
            if (m_DisplayedCheck > 0 && m_TimeoutCheck == 0) {
                m_TimeoutCheck = m_DisplayedCheck;
                // The suspended check is marked displayable again, because an earlier OrderItems
                // may have stored False for it. Without this, CanDisplayCheck would refuse it when
                // it is restored.
                SetDisplayedCheckAttribute(m_TimeoutCheck, true);
            }
        }

        /// <summary>
        /// Queues a work item which will close the online order 
        /// (slave order) after a certain amount of time has passed.
        /// 
        /// The work item checks once per second whether the order is
        /// still displayed.  Once the time has passed, it closes the order.
        /// </summary>
        /// <param name="checkId"></param>
        /// <param name="secondsToHide"></param>
        private void StartTimeoutThread(int checkId, int secondsToHide) {
            // The deadline is fixed when the work item is queued. It is checked once per second,
            // so the close can happen up to about 1 s after it. With 10 seconds, the order shows
            // for about 10 to 11 s.
            var timeToHide = DateTime.Now + TimeSpan.FromSeconds(secondsToHide);
            //This has been changed back to a thread pool to avoid the thread leak we were seeing.
            displayBoardThread.QueueWorkItem(() => {

                // The loop ends as soon as another check becomes the displayed one. In that case
                // nothing is closed or restored here. The timeout only acts when the online order
                // is still on the board at the deadline.
                while (IsCurrentOpenCheck(checkId)) {
                    if (DateTime.Now > timeToHide) {
                        CloseCheckHelper(checkId);
                        // KillTimeoutThread runs after the close so the suspended check is
                        // reopened on a board that no longer shows the online order.
                        KillTimeoutThread();
                        break;
                    }
                    Thread.Sleep(TimeSpan.FromSeconds(1));
                }
            });
            
        }

        /// <summary>
        /// Ends the online order timeout and brings back the check that was
        /// displayed before the online order was shown.
        /// </summary>
        private void KillTimeoutThread() {
            if (m_TimeoutCheck > 0) {
                int c = m_TimeoutCheck;
                m_TimeoutCheck = 0;
                // m_TimeoutCheck is cleared before OpenCheckHelper runs, because OpenCheckHelper
                // calls KillTimeoutThread itself. With the field already 0, that nested call does
                // nothing, so there is no recursion and the suspended check is not restored twice.
                OpenCheckHelper(c);
            }
        }

        /// <summary>
        /// Returns true if the check belongs to this terminal.
        /// </summary>
        public static int GetTerminalIdFromCheckId(int checkId) {
            // The terminal number is the check id's top 12 bits. For example, 5242887 (5 << 20 |
            // 7) gives terminal 5. The uint cast makes the shift logical, so a negative id gives
            // 2048 to 4095 and never a negative terminal.
            return (int)((uint)checkId >> 20);
        }

        private bool IsTerminalFromLocalStore(int checkId) {
            return GetTerminalIdFromCheckId(checkId) == AtgSettings.Instance.TermNum;
        }

        /// <summary>
        /// Stores a per-check attribute which states whether or not
        /// the indicated check is able to be displayed by this OCD.
        /// </summary>
        /// <param name="checkId"></param>
        /// <param name="canBeDisplayed"></param>
        /// <returns>True if the attribute is set</returns>
        private static bool SetDisplayedCheckAttribute(int checkId, bool canBeDisplayed) {

            // Only a False already stored for the same check is skipped. A True value is always
            // written. A False for a different check replaces the one that was remembered.
            if (!canBeDisplayed && checkId == s_LastSuppressedCheck) {
                return true;
            }
            // The value is stored as "True" or "False", the form bool.TryParse reads back in
            // GetDisplayedCheckAttribute.
            bool res = AlohaFOHObject.SetObjectAttribute(540, checkId, "OCD", canBeDisplayed.ToString());
            if (res && !canBeDisplayed) {
                s_LastSuppressedCheck = checkId;
                s_ClassLogger.Write(LogSeverityLevel.Info, "Check {0} will not be displayed again", checkId);
            }
            return res;

        }

        /// <summary>
        /// Retrieves a per-check attribute which states whether or not
        /// the indicated check is able to be displayed by this OCD.
        /// If there is no attribute, the check is able to be displayed
        /// by this OCD.
        /// </summary>
        /// <param name="checkId"></param>
        /// <returns></returns>
        private static bool GetDisplayedCheckAttribute(int checkId, out bool canBeDisplayed) {

            string attr;
            canBeDisplayed = false;
            // The return value means "a valid attribute was read", not whether the check can be
            // shown. When the attribute is missing or cannot be parsed, this returns false with
            // canBeDisplayed false, and callers then write True.
            if (!AlohaFOHObject.GetObjectAttribute(540, checkId, "OCD", out attr)) {
                s_ClassLogger.Write(LogSeverityLevel.Info, "GetDisplayedCheckAttribute: No attribute set for check ({0}) : Check can be displayed", checkId.ToString());
                return false;
            }

            if (!bool.TryParse(attr, out canBeDisplayed)) {
                if (!String.IsNullOrEmpty(attr)) {
                    s_ClassLogger.Write(LogSeverityLevel.Warning, "GetDisplayedCheckAttribute: Could not parse displayed check ({0}) attribute value ({1}) to boolean", checkId.ToString(), attr);
                }
                return false;
            }
            return true;

        }

        /// <summary>
        /// Return true if the order represented by the specified check id
        /// came from internal, manual routing, or redundancy order restore.
        /// </summary>
        /// <param name="checkId">Check representing the order</param>
        /// <returns></returns>
        private bool CanDisplayCheck(int checkId) {

            bool result;

            // Ids below 1 are never displayable. They are also the "no check" value of
            // m_DisplayedCheck and m_TimeoutCheck.
            if (checkId < 1) {
                return false;
            }

            // Checks from this terminal are shown unless their attribute says False. The first
            // time such a check is seen, True is stored for it.
            if (IsTerminalFromLocalStore(checkId)) {

                if (GetDisplayedCheckAttribute(checkId, out result)) {
                    return result;
                }
                return SetDisplayedCheckAttribute(checkId, true);
            }

            int myDisplayId = DisplayRoutes.FindDisplayIdFromInitCtrlTerm(AtgSettings.Instance.TermNum);
            if (myDisplayId < 1) {
                s_ClassLogger.Write(LogSeverityLevel.Info, "CanDisplayCheck: Cannot display checks from terminal {0}",
                    AtgSettings.Instance.TermNum.ToString());
                return false;
            }

            int externalTerminalId = GetTerminalIdFromCheckId(checkId);
            int externalDisplayId = DisplayRoutes.FindDisplayIdFromInitCtrlTerm(externalTerminalId);
            if (externalDisplayId < 1) {
                s_ClassLogger.Write(LogSeverityLevel.Info, "CanDisplayCheck: Cannot display checks from terminal {0}",
                    externalTerminalId.ToString());
                return false;
            }

            // A check from another terminal is shown only if both terminals route to the same
            // display id. Its attribute then decides in the same way as for a local check.
            if (myDisplayId == externalDisplayId)
            {
                if (GetDisplayedCheckAttribute(checkId, out result))
                {
                    return result;
                }
                return SetDisplayedCheckAttribute(checkId, true);
            }
            
            return false;

        }


        /// <summary>
        /// Returns true if the specified check is the check that is currently displayed.
        /// </summary>
        private bool IsCurrentOpenCheck(int checkId) {
            // Zero and negative ids never match, so an empty m_DisplayedCheck never counts as
            // open.
            bool res = checkId > 0 && m_DisplayedCheck == checkId;
            s_ClassLogger.Write("IsCurrentOpenCheck({0}) returning {1} : Displayed Check = {2}", checkId, res, m_DisplayedCheck);
            return res;
        }

        /// <summary>
        /// Retrieve the display routes info as determined by the redundancy controller
        /// </summary>
        private DisplayRoutes DisplayRoutes {
            get {
                if (m_DisplayRoutes == null) {
                    // Built on first use with whatever RestServerHandler holds at that moment. It
                    // is not built again later.
                    m_DisplayRoutes = new DisplayRoutes(RestServerHandler, s_ClassLogger);
                }

                return m_DisplayRoutes;
            }
        }

        /// <summary>
        /// Retrieves the configuration specfic instance of the display board
        /// that is controlling the preset display for your terminal.
        /// </summary>
        /// <returns>The configuration specfic instance of the display board</returns>
        private DisplayBoardBase GetDisplayBoard() {
            // Only a successfully built board is cached. Each failure case returns null without
            // caching, so the next call tries again. The type is chosen once and is replaced only
            // through GetDisplayBoardHelper.
            if (m_DisplayBoard == null) {
                int displayId = DisplayRoutes.GetDisplayId(AtgSettings.Instance.TermNum);

                if (displayId < 1) {
                    if (DisplayRoutes.IsManualRoutingEnabled) {
                        s_ClassLogger.Write(LogSeverityLevel.Warning, "Terminal {0} does NOT route to a DisplayBoard : Normal [manual-routing behavior] if this terminal is not assigned to a display board; otherwise it is an error.", AtgSettings.Instance.TermNum.ToString());
                    }
                    else {
                        s_ClassLogger.Write(LogSeverityLevel.Info, "Terminal {0} is not route to a DisplayBoard at this time : Normal auto-routing behavior", AtgSettings.Instance.TermNum.ToString());
                    }
                    return null;
                }

                if (!DisplayRoutes.IsDisplayActive(displayId)) {
                    s_ClassLogger.Write(LogSeverityLevel.Warning, "GetDisplayBoard(): OCD {0} is NOT Active", displayId.ToString());
                    return null;
                }

                var displayType = DisplayRoutes.GetDisplayType(displayId);

                if (displayType == DisplayBoardTypes.DISPLAY_BOARD_NOT_ACTIVE) {
                    s_ClassLogger.Write(LogSeverityLevel.Warning, "GetDisplayBoard(): OCD {0} is NOT Active : Type = DISPLAY_BOARD_NOT_ACTIVE");
                    return null;
                }

                if (DisplayRoutes.IsEquivalent(displayType, DisplayBoardTypes.DISPLAY_BOARD_TYPE_MIREVIA)) {
                    try {
                        m_DisplayBoard = new MireVia.DisplayBoard(DisplayRoutes, AtgSettings.Instance.TermNum, s_ClassLogger);
                    }
                    catch (Exception ex) {
                        s_ClassLogger.Write(LogSeverityLevel.Error, "GetDisplayBoard(): MireVia OCD processor creation Exception : {0}", ex.Message);
                    }
                }
                else if (DisplayRoutes.IsEquivalent(displayType, DisplayBoardTypes.DISPLAY_BOARD_DELPHI_HOST)) {
                    try {
                        m_DisplayBoard = new Delphi.DisplayBoard(DisplayRoutes, AtgSettings.Instance.TermNum, s_ClassLogger);
                    }
                    catch (Exception ex) {
                        s_ClassLogger.Write(LogSeverityLevel.Error, "GetDisplayBoard(): Delphi OCD processor creation Exception : {0}", ex.Message);
                    }
                }
                else if (DisplayRoutes.IsEquivalent(displayType, DisplayBoardTypes.DISPLAY_BOARD_TYPE_ORDER_POINT)) {
                    try {
                        m_DisplayBoard = new OrderPoint.DisplayBoard(DisplayRoutes, AtgSettings.Instance.TermNum, s_ClassLogger);
                    }
                    catch (Exception ex) {
                        s_ClassLogger.Write(LogSeverityLevel.Error, "GetDisplayBoard(): Simple OCD (Order Point OCD) processor creation Exception : {0}", ex.Message);
                    }
                }
                else {
                    s_ClassLogger.Write(LogSeverityLevel.Error, "GetDisplayBoard(): OCD processor creation failed : Unsupported OCD type {0}", displayType.ToString("F"));
                }

                if (m_DisplayBoard != null) {
                    if (DisplayRoutes.IsAtgDisplayType(displayType)) {
                        s_ClassLogger.Write("GetDisplayBoard(): OCD processor successfully created on Terminal {0} for OCD type {1}", AtgSettings.Instance.TermNum.ToString(), displayType.ToString("F"));
                    }
                    else {
                        s_ClassLogger.Write("GetDisplayBoard(): OCD processor successfully created on Terminal {0} for OCD type {1} / {2}", AtgSettings.Instance.TermNum.ToString(), displayType.ToString("F"), m_DisplayBoard.ProcessorType.ToString("F"));
                    }
                }
            }
            return m_DisplayBoard;
        }


        /// <summary>
        /// Return true if your terminal is routed to a display board and
        /// the display source (as determined by the routing files)
        /// is of the specified type
        /// </summary>
        /// <param name="displayType">Type to check against</param>
        /// <returns>True if your terminal is routed to a display board and the display source is of the specified type</returns>
        private bool IsDisplayProcessorType(DisplayBoardTypes displayType) {
            int displayId = DisplayRoutes.FindDisplayIdFromInitCtrlTerm(AtgSettings.Instance.TermNum);
            if (!DisplayRoutes.IsDisplayActive(displayId)) {
                return false;
            }

            var thisDisplayProcessorType = DisplayRoutes.GetDisplayType(displayId);

            s_ClassLogger.Write(LogSeverityLevel.Info, "IsDisplayProcessorType({0}) = {1} : Display ID = {2}, Dispaly Type = {3}",
                ((int)displayType).ToString("D"),
                (thisDisplayProcessorType == displayType).ToString(),
                displayId.ToString("D"),
                thisDisplayProcessorType.ToString("D"));

            return thisDisplayProcessorType == displayType;
        }

        /// <summary>
        /// Gets the value of the first check that your terminal displayed when
        /// it connected to the display board.
        /// </summary>
        /// <remarks>Value is set in <see cref="OpenClient">OpenClient</see></remarks>
        private int m_StartingCheck {
          
            get {
                return m_StartingCheckValue;
            }
            set {
                m_StartingCheckValue = value;
            }

        }

        /// <summary>
        /// Gets or sets whether the client connection to the display board is open.
        /// </summary>
        /// <remarks>Value is set in <see cref="OpenClient">OpenClient</see></remarks>
        private bool m_ClientIsConnected
        {

            get
            {
                return m_ClientIsConnectedValue;
            }
            set
            {
                m_ClientIsConnectedValue = value;
            }

        }

        /// <summary>
        /// Opens a connection to the display client.
        /// </summary>
        /// <remarks>
        /// By design, this function can be called manytimes within the same
        /// terminal for the same check number.
        /// </remarks>
        private bool OpenClient(int checkId, bool force = false) {

            bool connected;
            DisplayBoardBase board;

            if (!force && !CanDisplayCheck(checkId)) {
                return false;
            }

            // The communications-error flag is read before any open or reopen. The cleanup at the
            // end is therefore decided by the state before this call, not by whatever the
            // connection attempt leaves behind.
            bool connectionWasClosedByServer = DisplayRoutes.CommunicationsError;

            // A different check clears m_StartingCheck, so a new check always takes the full-open
            // branch below. A repeat call for the same check only checks or reopens the existing
            // connection.
            if (checkId != m_StartingCheck) {
                m_StartingCheck = 0;
            }

            // m_StartingCheck is greater than 0 only when this same check already went through the
            // full open below.
            if (m_StartingCheck > 0) //not first time this instance connected
            {
                connected = DisplayRoutes.IsClientConnected;
                if (connected) {
                    if (!m_ClientIsConnected) {
                        m_ClientIsConnected = true;
                        s_ClassLogger.Write("Delayed Client Open : Updating Client Open State");
                        s_ClassLogger.Write("OpenClient() : State{{StartingCheck = {0}, ClientOpened = {1}}}", m_StartingCheck.ToString(), m_ClientIsConnected.ToString());
                    }
                }
                else if (m_ClientIsConnected && !connectionWasClosedByServer) {
                    s_ClassLogger.Write("OpenClient() : Reopening client");
                    connected = DisplayRoutes.ReopenClient();
                }

            }
            else {
                m_StartingCheck = checkId;
                m_ClientIsConnected = DisplayRoutes.OpenClient(AtgSettings.Instance.TermNum, m_StartingCheck);
                connected = m_ClientIsConnected;
                s_ClassLogger.Write("OpenClient() : State{{StartingCheck = {0}, ClientOpened = {1}}}", m_StartingCheck.ToString(), m_ClientIsConnected.ToString());
            }

            //If we were disconnected by the display board, clear the order on the terminal side
            if (connectionWasClosedByServer && DisplayRoutes.IsClientConnected) {
                    board = GetDisplayBoard();
                    if (board != null) {
                        s_ClassLogger.Write(LogSeverityLevel.Warning, "OpenClient() : Clearing OCD due to previous communications error");
                        // Check id 0 is passed, so this cancels whatever order the board still
                        // holds from before the connection error, whichever check it was.
                        board.CancelOrder(0);
                    }
            }

            s_ClassLogger.Write("OpenClient() : returning {0}", connected.ToString());
            return connected;
        }

        /// <summary>
        /// Closes a connection to the display client.
        /// </summary>
        private void CloseClient() {
            DisplayRoutes.CloseClient(AtgSettings.Instance.TermNum);
            m_ClientIsConnected = false;
            s_ClassLogger.Write(2, "CloseClient() : State{{StartingCheck = {0}, ClientOpened = {1}}}", m_StartingCheck.ToString(), m_ClientIsConnected.ToString());
        }

        /// <summary>
        /// Turns off "update display" processing the current open check.
        /// </summary>
        /// <remarks>
        /// This function does not do any preauth hold authorization since
        /// it cannot be called when the register is mid-transaction.  If
        /// it did try to issue the authorization msg, the authorization
        /// would fail and the client would close anyway.
        /// </remarks>
        private void RelinquishDisplayBoard(int checkId) {
            if (checkId > 0) {
                DisplayBoardBase board = GetDisplayBoard();
                if (board != null) {
                    // The attribute is stored even when this check is not the displayed one.
                    // CanDisplayCheck will then reject it, so later update events for the ordered
                    // check cannot bring it back.
                    SetDisplayedCheckAttribute(checkId, false);
                    // StopUpdating is set only for the displayed check and only once, so repeated
                    // calls leave the board alone.
                    if (IsCurrentOpenCheck(checkId) && !board.StopUpdating) {
                        s_ClassLogger.Write(LogSeverityLevel.Info, "Stopped update processing", checkId);
                        board.StopUpdating = true;
                    }
                }
            }
        }

        /// <summary>
        /// Makes sure we are using the correct processor type
        /// </summary>
        /// <returns>The configured display board processor</returns>
        private DisplayBoardBase GetDisplayBoardHelper() {
            // Only an existing board is checked. When none has been created yet, this returns null
            // without creating one. A type mismatch discards the cached board and builds it again
            // for the configured type.
            if (m_DisplayBoard != null) {
                s_ClassLogger.Write(LogSeverityLevel.Info, "ChangeProcessorIfRequired: Checking if we are using the correct OCD processor");
                int displayId = DisplayRoutes.GetDisplayId(AtgSettings.Instance.TermNum);
                DisplayBoardTypes setup = DisplayRoutes.GetDisplayType(displayId);
                if (!DisplayRoutes.IsEquivalent(setup, m_DisplayBoard.ProcessorType)) {
                    s_ClassLogger.Write(LogSeverityLevel.Info, "ChangeProcessorIfRequired: Changing from {0} processor to {1} processor", m_DisplayBoard.ProcessorType.ToString("F"), setup.ToString("F"));
                    m_DisplayBoard = null;
                    GetDisplayBoard();
                }
            }
            return m_DisplayBoard;
        }

        private bool m_restoreRequired
        {
            get { return m_RestoreRequiredValue; }
            set { m_RestoreRequiredValue = value; }
        }

        private void PostUpdateDisplayHelper(int CheckId)
        {
            s_ClassLogger.Write("/ PostUpdateDisplayHelper(CheckId={0}) called", CheckId);
            try {

                // The pending route restore runs before OpenClient, so the client is opened on the
                // restored route.
                if (this.m_restoreRequired) {
                    m_restoreRequired = false;
                    DisplayRoutes.RestoreRoute(AtgSettings.Instance.TermNum, null);
                }

                // An update for the check that an online order suspended means the staff are
                // working on it again. The timeout is ended and that check is restored before the
                // update is sent.
                if (this.m_TimeoutCheck == CheckId) {
                    KillTimeoutThread();
                }

                // The processor type is compared only while disconnected, so a type change never
                // replaces the board during an open order.
                if (!DisplayRoutes.IsClientConnected) {
                    GetDisplayBoardHelper();
                }

                if (OpenClient(CheckId)) {
                    DisplayBoardBase board = GetDisplayBoard();
                    if (board != null && IsCurrentOpenCheck(CheckId)) {
                        board.UpdateDisplay(CheckId);
                    }
                }
            }
            catch (Exception ex) {
                s_ClassLogger.WriteException("ZallenixAlohaActivityHandler.PostUpdateDisplayHelper", ex, "PostUpdateDisplayHelper", 864);
            }
            finally {
                s_ClassLogger.Write("\\ PostUpdateDisplayHelper() Finished");
            }
        }

        /// <summary>
        /// Requests the YLane image of the check for the display this terminal routes to.
        /// </summary>
        private void AcquireYLaneImageIfNecessary(int CheckId) {
            s_ClassLogger.WriteFunctionStart("AcquireYLaneImageIfNecessary", CheckId);
                try {
                    var displayId = DisplayRoutes.GetDisplayId(AtgSettings.Instance.TermNum);
                    m_YlaneInterface.RequestImage(CheckId, displayId);
                }
                catch (Exception ex) {
                    s_ClassLogger.WriteException("AcquireYLaneImageIfNecessary", ex, "AcquireYLaneImageIfNecessary", 882);
                }
                s_ClassLogger.WriteFunctionEnd("AcquireYLaneImageIfNecessary");
        }

        /// <summary>
        /// Updates the display of the pre-auth check if the terminal is responsible
        /// for displaying it.
        /// </summary>
        /// <remarks>
        /// The update is placed in a queue so the update itself is processed
        /// after the current activity event has completed.  The code will wait 
        /// until the event processing has completed before issuing the update 
        /// request.  If there was no large delay between the current event and the
        /// next event, this will prevent the client from flashing "updating"
        /// on the screen.
        /// </remarks>
        private void PostUpdateDisplay(int CheckId)
        {
            s_ClassLogger.Write("PostUpdateDisplay(CheckId={0}) called", CheckId);
            try
            {
                // The update goes through QueueUpdateCommand, keyed by check id, while the YLane
                // image request is made right away on the event thread.
                m_DisplayCommandQueue.QueueUpdateCommand(CheckId, () => PostUpdateDisplayHelper(CheckId));
                AcquireYLaneImageIfNecessary(CheckId);
            }
            catch (Exception ex)
            {
                s_ClassLogger.WriteException("ZallenixAlohaActivityHandler.PostUpdateDisplay", ex, "PostUpdateDisplay", 897);
            }
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void AcceptTable(int EmployeeId, int FromTableId, int ToTableId)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void AddItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
            s_ClassLogger.Write("AddItem(CheckId={0}) called", CheckId);
            try
            {
                PostUpdateDisplay(CheckId);
            }
            catch (Exception ex)
            {
                s_ClassLogger.WriteException("ZallenixAlohaActivityHandler.AddItem", ex, "AddItem", 916);
            }
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void AddTab(int EmployeeId, int FromTableId, int ToTableId)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void AdjustPayment(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void AdvanceOrder(int EmployeeId, int QueueId, int TableId)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void ApplyComp(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId)
        {
            s_ClassLogger.Write("ApplyComp(CheckId={0}, CompTypeId={1}) called", CheckId, CompTypeId);
            try
            {
                PostUpdateDisplay(CheckId);
            }
            catch (Exception ex)
            {
                s_ClassLogger.WriteException("ZallenixAlohaActivityHandler.ApplyComp", ex, "ApplyComp", 941);
            }
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void ApplyPayment(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void ApplyPromo(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
        {
            s_ClassLogger.Write("ApplyPromo(CheckId={0}, PromotionId={1}) called", CheckId, PromotionId);
            try
            {
                PostUpdateDisplay(CheckId);
            }
            catch (Exception ex)
            {
                s_ClassLogger.WriteException("ZallenixAlohaActivityHandler.ApplyPromo", ex, "ApplyPromo", 966);
            }
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void AssignCashDrawer(int EmployeeId, int DrawerId, int IsPublic)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void AuthorizePayment(int TableId, int CheckId, int PaymentId, int TransactionType, int TransactionResult)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void Bump(int TableId)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void CancelAddItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void CarryoverId(int Type, int OldId, int NewId)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void ChangeItemSize(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
            s_ClassLogger.Write( "ChangeItemSize(CheckId={0}) called", CheckId);
            try
            {
                PostUpdateDisplay(CheckId);
            }
            catch (Exception ex)
            {
                s_ClassLogger.WriteException("ZallenixAlohaActivityHandler.ChangeItemSize", ex, "ChangeItemSize", 1010);
            }
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void ClockIn(int EmployeeId, string EmpName, int JobcodeId, string JobName)
        {
            s_ClassLogger.Write("ClockIn(EmployeeId={0}, Name=\"{1}\", JobCode={2}, JobName=\"{3}\") called", EmployeeId, EmpName, JobcodeId, JobName);
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void ClockOut(int EmployeeId, string EmpName)
        {
            s_ClassLogger.Write("ClockOut(EmployeeId={0}, Name=\"{1}\") called", EmployeeId, EmpName);
        }

        /// <summary>
        /// Close the check and release resources.
        /// </summary>
        /// <remarks>
        /// Tell the client to close.  All state that was setup when the order was
        /// started such as checkline items, payments, timers, etc is released.
        /// After the call returns, the display process needs to wait for
        /// the next OpenCheck event.
        /// </remarks>
        /// <param name="CheckId"></param>
        private void CloseCheckHelper(int CheckId) {

            s_ClassLogger.Write("/ CloseCheckHelper(CheckId={0}) called", CheckId);
            try {
                DisplayBoardBase board = GetDisplayBoard();
                if (board != null) {
                    // The order is ended only when this check is the one on a connected board.
                    // Closing any other check leaves the display as it is.
                    if (DisplayRoutes.IsClientConnected && IsCurrentOpenCheck(CheckId)) {
                        board.EndOfOrder(CheckId);
                        CloseClient();

                        board.ClearDisplayTracker();
                    }
                }
                // The restore flag is captured after the client closes. The next
                // PostUpdateDisplayHelper applies it before opening a new client.
                m_restoreRequired = DisplayRoutes.RestoreRequired;
            }
            catch (Exception ex) {
                s_ClassLogger.WriteException("ZallenixAlohaActivityHandler.CloseCheckHelper", ex, "CloseCheckHelper", 1056);
            }
            finally {
                s_ClassLogger.Write("\\ CloseCheckHelper() Finished");
            }
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void CloseCheck(int EmployeeId, int QueueId, int TableId, int CheckId)
        {
            s_ClassLogger.Write( "CloseCheck(CheckId={0}) called", CheckId);
            try
            {
                // The close is queued behind any update already posted for this check, so the
                // final update reaches the board before the order ends.
                m_DisplayCommandQueue.QueueCommand(() => CloseCheckHelper(CheckId));
            }
            catch (Exception ex)
            {
                s_ClassLogger.WriteException("ZallenixAlohaActivityHandler.CloseCheck", ex, "CloseCheck", 1073);
            }
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void CloseTable(int EmployeeId, int QueueId, int TableId)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void CombineOrder(int EmployeeId, int SrcQueueId, int SrcTableId, int SrcCheckId, int DstQueueId, int DstTableId, int DstCheckId)
        {
        }

        /// <summary>
        /// Called when the terminal has changed the current check.
        /// </summary>
        /// <param name="TermId"></param>
        /// <param name="TableId"></param>
        /// <param name="CheckId"></param>
        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity4
        public void CurrentCheckChanged(int TermId, int TableId, int CheckId)
        {
            s_ClassLogger.Write("CurrentCheckChanged(TermId={0}, TableId={1}, CheckId={2}) called", TermId, TableId, CheckId);
            // This only starts tracking when nothing is displayed yet. Otherwise it leaves the
            // running order alone, and OpenCheck drives later changes.
            if (m_DisplayedCheck < 1) {
                try {
                    s_ClassLogger.Write(LogSeverityLevel.Info, "POS was probably refreshed [or restarted] : CurrentCheckChanged is posting OpenCheckHelper message to kick start process.");
                    m_DisplayCommandQueue.QueueCommand(() => OpenCheckHelper(CheckId));
                }
                catch (Exception ex) {
                    s_ClassLogger.WriteException("ZallenixAlohaActivityHandler.CurrentCheckChanged", ex, "CurrentCheckChanged", 1103);
                }
            }
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity2
        public void Custom(string Name)
        {
            s_ClassLogger.Write(LogSeverityLevel.Info, "Custom(Name=\"{0}\") called", Name);
            if (Name.CompareTo("DisplayBoardTest") == 0) {
                try {
                    int displayId;
                    // Check 0 is passed. This open fails while another connection to the display
                    // is held, and the test then stops without touching the board.
                    if (!DisplayRoutes.OpenClient(AtgSettings.Instance.TermNum, 0)) {
                        displayId = DisplayRoutes.GetDisplayId(AtgSettings.Instance.TermNum);
                        if (displayId > 0) {
                            s_ClassLogger.Write(LogSeverityLevel.Error, "Cannot run DisplayBoard test until all connections to display {0} are closed", displayId.ToString());
                        }
                        else {
                            s_ClassLogger.Write(LogSeverityLevel.Warning, "Cannot run DisplayBoard test : Terminal {0} is not routed to a display board", AtgSettings.Instance.TermNum.ToString());
                        }
                        return;
                    }

                    DisplayBoardBase board = GetDisplayBoard();
                    if (board == null) {
                        s_ClassLogger.Write(LogSeverityLevel.Error, "Cannot run DisplayBoard test : DisplayBoard object is null");
                        return;
                    }
                    board.DisplayBoardTest();
                    // The route's client is closed directly. m_ClientIsConnected and
                    // m_StartingCheck are not changed by the test.
                    DisplayRoutes.CloseClient(AtgSettings.Instance.TermNum);
                }
                catch (Exception ex) {
                    s_ClassLogger.WriteException("ZallenixAlohaActivityHandler.Custom", ex, "Custom", 1147);
                }
            }
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void DeassignCashDrawer(int EmployeeId, int DrawerId, int IsPublic)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity5
        public void DeleteComp(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void DeleteItems(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int ReasonId)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void DeletePayment(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity5
        public void DeletePromo(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void EndOfDay(int IsMaster)
        {
            s_ClassLogger.Write("EndOfDay() called");
            try
            {
                // The board is released at end of day, just as at logout and when the master goes
                // down.
                RelinquishDisplayBoard();
            }
            catch (Exception ex)
            {
                s_ClassLogger.WriteException("ZallenixAlohaActivityHandler.EndOfDay", ex, "EndOfDay", 1191);
            }
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void EnrollEmployee(int EmployeeId, int numTries)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void EnterFenviviaScreen(int TermId, int ScreenId)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void EventNotification(int EmployeeId, int TableId, ALOHA_ACTIVITY_EVENT_NOTIFICATION_TYPES EventNotification)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void ExitFenviviaScreen(int TermId, int ScreenId)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void FileServer(string serverName)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void FileServerDown()
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void FinalBump(int TableId)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity4
        public void HoldItems(int EmployeeId, int QueueId, int TableId, int CheckId)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity4
        public void IAmMaster()
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity4
        public void LockOrder(int TableId)
        {
        }

        /// <summary>
        /// Processes a logged in event from Aloha.  
        /// This would be called after sending a log in request message from a terminal
        /// </summary>
        /// <param name="EmployeeId"></param>
        /// <param name="Name"></param>
        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void LogIn(int EmployeeId, string Name)
        {
            s_ClassLogger.Write("LogIn(EmployeeId={0}, Name=\"{1}\") called", EmployeeId, Name);
            if (RestServerHandler != null && (IsDisplayProcessorType(DisplayBoardTypes.DISPLAY_BOARD_TYPE_ORDER_POINT)))
            {
                var termId = AtgSettings.Instance.TermNum;
                // The terminal number is read at queue time. The display address is looked up when
                // the command runs.
                m_DisplayCommandQueue.QueueCommand(() => RestServerHandler.LogIn(DisplayRoutes.GetDisplayAddressFromTerminalId(termId), termId));
            }
        }

        private void RelinquishDisplayBoardHelper() {
            try {

                s_ClassLogger.Write("/ RelinquishDisplayBoardHelper() called");

                // The cached field is used instead of GetDisplayBoard, so no board is created just
                // to be released. With no board, the client is not closed and no restore state is
                // captured.
                var board = m_DisplayBoard;

                if (board != null) {
                    if (board.OrderStarted) {
                        board.CancelOrder(m_DisplayedCheck);
                    }

                    CloseClient();

                    board.ClearDisplayTracker();
                    m_restoreRequired = DisplayRoutes.RestoreRequired;
                }
            }
            catch (Exception ex) {
                s_ClassLogger.WriteException("ZallenixAlohaActivityHandler.RelinquishDisplayBoardHelper", ex, "RelinquishDisplayBoardHelper", 1290);
            }
            finally {
                s_ClassLogger.Write("\\ RelinquishDisplayBoardHelper() Finished");
            }
        }

        private void RelinquishDisplayBoard() {
            try {
                s_ClassLogger.Write("RelinquishDisplayBoard() called");
                var board = GetDisplayBoard();
                // The displayed check is suppressed right away on the event thread. The cancel,
                // the client close and the route-restore capture are queued behind pending
                // commands.
                if (board != null && board.OrderStarted) {
                    RelinquishDisplayBoard(m_DisplayedCheck);
                }

                m_DisplayCommandQueue.QueueCommand(() => RelinquishDisplayBoardHelper());
            }
            catch (Exception ex) {
                s_ClassLogger.WriteException("ZallenixAlohaActivityHandler.RelinquishDisplayBoard", ex, "RelinquishDisplayBoard", 1317);
            }
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void LogOut(int EmployeeId, string Name) {
            s_ClassLogger.Write("LogOut(EmployeeId={0}, Name=\"{1}\") called", EmployeeId, Name);
            // The check id of the last displayed check identifies the terminal that controlled the
            // board.
            if (m_DisplayedCheck > 0 && AlohaFOHObject.IsInterfaceTerminal(GetTerminalIdFromCheckId(m_DisplayedCheck))) {
                // if the last device control check was foreign "interface" user, don't send a logout message.
                // they can trigger it themselves, and our alohactivity.logout would cause the wrong log out message
                // something they'd do is take control of the dispenser with their own application
                s_ClassLogger.Write(LogSeverityLevel.Info, "The last displayed check was from an External [interface] terminal : ZALLENIX is ignoring this logout message");
                return;
            }
            // This is called before the logout command is queued. Its cleanup command therefore
            // runs first, and the board is released before the logout is sent.
            RelinquishDisplayBoard();
            if (RestServerHandler != null && (IsDisplayProcessorType(DisplayBoardTypes.DISPLAY_BOARD_TYPE_ORDER_POINT)))
            {
                var termId = AtgSettings.Instance.TermNum;
                m_DisplayCommandQueue.QueueCommand(() => RestServerHandler.LogOut(DisplayRoutes.GetDisplayAddressFromTerminalId(termId), termId));
            }
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void MasterDown()
        {
            s_ClassLogger.Write("Master Down");
            // The board is released when the master goes down.
            RelinquishDisplayBoard();
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity3
        public void ModifyItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
            s_ClassLogger.Write("ModifyItem(CheckId={0}) called", CheckId);
            try
            {
                PostUpdateDisplay(CheckId);
            }
            catch (Exception ex)
            {
                s_ClassLogger.WriteException("ZallenixAlohaActivityHandler.ModifyItem", ex, "ModifyItem", 1376);
            }
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void NameOrder(int EmployeeId, int QueueId, int TableId, string Name, int CheckId)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void NameOrder(int EmployeeId, int QueueId, int TableId, string Name)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void OnClockTick()
        {
        }

        private void OpenCheckHelper(int CheckId)
        {

            s_ClassLogger.Write("/ OpenCheckHelper(CheckId={0}) called", CheckId);
            try
            {
                if (!CanDisplayCheck(CheckId))
                {
                    return;
                }

                // If an online order had suspended a check, that check is restored first: it
                // becomes m_DisplayedCheck and its order is cancelled below. It stays only if it
                // is the same check as CheckId. Otherwise it is replaced right away by CheckId.
                KillTimeoutThread();
                if (m_DisplayedCheck == CheckId) {
                    s_ClassLogger.Write( "Displayed Check has not changed because DisplayedCheck({0}) = CheckId({1})", m_DisplayedCheck, CheckId);
                    return;
                }
                DisplayBoardBase board = GetDisplayBoard();
                if (board != null && board.OrderStarted) {
                    board.CancelOrder(m_DisplayedCheck);
                }
                CloseClient();
                // Only the tracked check changes here. The board is redrawn for it on the next
                // PostUpdateDisplay, when OpenClient opens a new client because CheckId differs
                // from m_StartingCheck.
                m_DisplayedCheck = CheckId;
            }
            catch (Exception ex)
            {
                s_ClassLogger.WriteException("ZallenixAlohaActivityHandler.OpenCheckHelper", ex, "OpenCheckHelper", 1427);
            }
            finally
            {
                s_ClassLogger.Write("\\ OpenCheckHelper() Finished");
            }
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity2
        public void OpenCheck(int EmployeeId, int QueueId, int TableId, int CheckId)
        {

            s_ClassLogger.Write("OpenCheck(EmployeeId={0}, QueueId={1}, TableId={2}, CheckId={3}) called", EmployeeId, QueueId, TableId, CheckId);
            try {
                m_DisplayCommandQueue.QueueCommand(() => OpenCheckHelper(CheckId));
            }
            catch (Exception ex) {
                s_ClassLogger.WriteException("ZallenixAlohaActivityHandler.OpenCheck", ex, "OpenCheck", 1449);
            }
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void OpenItem(int EmployeeId, int EntryId, int ItemId, string Description, double Price)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void OpenTable(int EmployeeId, int QueueId, int TableId, int TableDefId, string Name)
        {
        }

        /// <summary>
        /// Process an order activity event
        /// </summary>
        /// <param name="EmployeeId"></param>
        /// <param name="QueueId"></param>
        /// <param name="TableId"></param>
        /// <param name="CheckId"></param>
        /// <param name="ModeId"></param>
        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity2
        public void OrderItems(int EmployeeId, int QueueId, int TableId, int CheckId, int ModeId)
        {

            try {
                // Ids below 1 are ignored before logging or suppression.
                if (CheckId < 1) {
                    return;
                }

                s_ClassLogger.Write("OrderItems(CheckId={0}) called", CheckId);

                //this has to be done before the order finishes, otherwise another check may come in before it does
                RelinquishDisplayBoard(CheckId);

                m_DisplayCommandQueue.QueueCommand(() => OrderItemsHelper(CheckId));
            }
            catch (Exception ex) {
                s_ClassLogger.WriteException("ZallenixAlohaActivityHandler.OrderItems", ex, "OrderItems", 1475);
            }
        }

        /// <summary>
        /// Finishes the order on the display board (or cancels it if the check
        /// is no longer displayed) and closes the client.
        /// </summary>
        /// <remarks>
        /// This function is built into the command queue so any close will wait until
        /// the current open has completed.  That way, there is no chance of the
        /// displayed check being changed before the order finishes.
        /// </remarks>
        /// <param name="CheckId">The check id of the order</param>
        private void OrderItemsHelper(int CheckId) {

            s_ClassLogger.Write("/ OrderItemsHelper(CheckId={0}) called", CheckId);
            try {
                DisplayBoardBase board = GetDisplayBoard();
                if (board != null) {
                    // A check that is still displayed is finished normally. Otherwise its partial
                    // order is cancelled. Both paths close the client and clear the tracker.
                    if (IsCurrentOpenCheck(CheckId)) {
                        board.EndOfOrder(CheckId);
                    }
                    else {
                        board.CancelOrder(CheckId);
                    }

                    CloseClient();

                    board.ClearDisplayTracker();
                }
                m_restoreRequired = DisplayRoutes.RestoreRequired;
            }
            catch (Exception ex) {
                s_ClassLogger.WriteException("ZallenixAlohaActivityHandler.OrderItemsHelper", ex, "OrderItemsHelper", 1512);
            }
            finally {
                s_ClassLogger.Write("\\ OrderItemsHelper() Finished");
            }
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void OrderScreen_TableCheckSeatChanged(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int SeatNum)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity5
        public void PostDeleteComp(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId)
        {
            s_ClassLogger.Write("PostDeleteComp(CheckId={0}) called", CheckId);
            try
            {
                PostUpdateDisplay(CheckId);
            }
            catch (Exception ex)
            {
                s_ClassLogger.WriteException("ZallenixAlohaActivityHandler.PostDeleteComp", ex, "PostDeleteComp", 1536);
            }
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void PostDeleteItems(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int ReasonId)
        {
            s_ClassLogger.Write("PostDeleteItems(CheckId={0}) called", CheckId);
            try
            {
                PostUpdateDisplay(CheckId);
            }
            catch (Exception ex)
            {
                s_ClassLogger.WriteException("ZallenixAlohaActivityHandler.PostDeleteItems", ex, "PostDeleteItems", 1552);
            }
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void PostDeletePromo(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
        {
            s_ClassLogger.Write("PostDeletePromo(CheckId={0}) called", CheckId);
            try
            {
                PostUpdateDisplay(CheckId);
            }
            catch (Exception ex)
            {
                s_ClassLogger.WriteException("ZallenixAlohaActivityHandler.PostDeletePromo", ex, "PostDeletePromo", 1568);
            }
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity3
        public void PreModifyItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void ReassignCashDrawer(int EmployeeId, int DrawerId)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity2
        public void ReopenCheck(int EmployeeId, int QueueId, int TableId, int CheckId)
        {
        }

        private void CancelOrderHelper() {
            DisplayBoardBase board = GetDisplayBoard();
            if (board != null) {
                int terminalId = AtgSettings.Instance.TermNum;
                int ocd = DisplayRoutes.GetDisplayId(terminalId);
                s_ClassLogger.Write(LogSeverityLevel.Info, "Terminal {0} is resetting DisplayBoard {1}", terminalId, ocd);
                board.CancelOrder(m_DisplayedCheck);
            }
        }

        private void RerouteDisplayBoardHelper(int checkId, int displayId, int controllingTerminalId, int CurrentOrderOnly, int retries = 0) {

            int terminalId = AtgSettings.Instance.TermNum;
            try {
                s_ClassLogger.Write(LogSeverityLevel.Info, "RerouteDisplayBoardHelper() called");
                int ocd = DisplayRoutes.GetDisplayId(terminalId);
                // CancelOrderHelper is passed as a callback, so Reroute can clear the displayed
                // order at the point it chooses.
                if (DisplayRoutes.Reroute(terminalId, controllingTerminalId, displayId, CurrentOrderOnly != 0, CancelOrderHelper)) {
                    ocd = DisplayRoutes.GetDisplayId(terminalId);

                    AcquireYLaneImageIfNecessary(checkId);
                    // A pending restore is dropped when the check this client was opened with is
                    // no longer the displayed one.
                    if (!IsCurrentOpenCheck(m_StartingCheck)) {
                        m_restoreRequired = false;
                    }
                    // GetDisplayBoardHelper does not create a board, so the display is updated
                    // here only if a board was already created earlier.
                    DisplayBoardBase board = GetDisplayBoardHelper();
                    if (board != null && OpenClient(checkId)) {
                        s_ClassLogger.Write(LogSeverityLevel.Info, "RerouteDisplayBoardHelper : Terminal {0} is updating DisplayBoard {1} with data from Check {2}",
                            terminalId, ocd, m_DisplayedCheck);
                        board.UpdateDisplay(m_DisplayedCheck);
                    }
                }
            }

            catch (DisplayBoardInUseException ex) {
                s_ClassLogger.Write("Attempted to reroute terminal {0} to display {1}, but failed because terminal {2} still controls display {1}", terminalId, displayId, ex.ControllingTerminalID);
                // Before waiting, Reroute is called again with display 0, the value this class
                // treats as "not routed". The next attempt then starts from that state.
                DisplayRoutes.Reroute(terminalId, controllingTerminalId, 0, CurrentOrderOnly != 0, CancelOrderHelper);
                // The retry count is compared before it is incremented. The call made with retries
                // = 5 is the last one, so the log's "5 attempts" counts only the retries after the
                // first try.
                if (retries == 5) {
                    s_ClassLogger.Write("Giving up attempted reroute after 5 attempts.");
                    return;
                }
                Thread.Sleep(TimeSpan.FromSeconds(2));
                // Each retry is a recursive call on the same command-queue thread. Counting from
                // retries = 0, there are at most six Reroute attempts in all, with 2 s between
                // them. Every queued command waits behind them for about 10 s.
                RerouteDisplayBoardHelper(checkId, displayId, controllingTerminalId, CurrentOrderOnly, ++retries);
            }

            catch (Exception ex) {
                s_ClassLogger.WriteException("ZallenixAlohaActivityHandler.RerouteDisplayBoardHelper", ex, "RerouteDisplayBoardHelper", 1685);
            }
            
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity2
        public void RerouteDisplayBoard(int EmployeeId, int QueueId, int TableId, int CheckId, int DisplayBoardID, int ControllingTerminalID, int DefaultOrderModeOverride, int CurrentOrderOnly)
        {

            s_ClassLogger.Write(LogSeverityLevel.Info, "RerouteDisplayBoard : Terminal {0} received Reroute message : Terminal {1} to DisplayBoard {2} : Default Order Mode Override = {3}, Current Order Only = {4}", AtgSettings.Instance.TermNum.ToString(), ControllingTerminalID.ToString(), DisplayBoardID.ToString(), DefaultOrderModeOverride.ToString(), CurrentOrderOnly.ToString());
            try
            {
                if (!DisplayRoutes.IsManualRoutingEnabled)
                {
                    s_ClassLogger.Write(LogSeverityLevel.Warning, "Received unexpected reroute request when manual routing was disabled");
                    return;
                }
                // Reroute requests are ignored unless manual routing is enabled. Accepted ones run
                // in order with the other queued display commands.
                m_DisplayCommandQueue.QueueCommand(() => RerouteDisplayBoardHelper(CheckId, DisplayBoardID, ControllingTerminalID, CurrentOrderOnly));
            }
            catch (Exception ex)
            {
                s_ClassLogger.WriteException("ZallenixAlohaActivityHandler.RerouteDisplayBoard", ex, "RerouteDisplayBoard", 1726);
            }
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void SaveTab(int EmployeeId, int TableId, string Name)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void SetMasterTerminal(int TerminalId)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity9
        public void SetQuickComboLevel(int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId, int nLevel, int nContext)
        {
            s_ClassLogger.Write("SetQuickComboLevel(CheckId={0}, nLevel={1}) called", CheckId, nLevel);
            try
            {
                // Only context value 2 triggers a display refresh. Other contexts are ignored.
                if (2 == nContext)
                {
                    PostUpdateDisplay(CheckId);
                }
            }
            catch (Exception ex)
            {
                s_ClassLogger.WriteException("ZallenixAlohaActivityHandler.SetQuickComboLevel", ex, "SetQuickComboLevel", 1761);
            }
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void SettleInfoChanged(string SettleInfo)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void Shutdown()
        {
            s_ClassLogger.Write("/ Shutdown : Terminal {0} is shutting down", AtgSettings.Instance.TermNum);
            try
            {
                // This is called directly, not through the command queue. The order is cancelled
                // and the client closed before Shutdown returns.
                RelinquishDisplayBoardHelper();
                if (m_mobileHandler != null)
                {
                    this.m_mobileHandler.Dispose();
                }
            }
            catch (Exception ex)
            {
                s_ClassLogger.WriteException("ZallenixAlohaActivityHandler.Shutdown", ex, "Shutdown", 1785);
            }
            s_ClassLogger.Write("\\ Shutdown : DiplayBoard Finished", AtgSettings.Instance.TermNum);
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity7
        public void SpecialMessage(int EmployeeId, int MessageId, string Message)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void SplitCheck(int CheckId, int TableId, int QueueId, int EmployeeNumber, int NumberOfSplits, int SplitType)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity2
        public void StartAddItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId, int ParentEntryId, int ModCodeId, int ItemId, string ItemName, double ItemPrice)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void Startup(int hMainWnd)
        {
            s_ClassLogger.Write( "Startup : Terminal {0} is starting up", AtgSettings.Instance.TermNum);
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity4
        public void TableToShowOnDispBChanged(int nTermID, int TableId)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity6
        public void TransferTable(int FromEmployeeId, int ToEmployeeId, int TableId, string NewName, int IsGetCheck)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void UnlockOrder(int TableId)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity
        public void UpdateItems(int EmployeeId, int QueueId, int TableId, int CheckId)
        {
            s_ClassLogger.Write("UpdateItems(CheckId={0}) called", CheckId);
            try
            {
                PostUpdateDisplay(CheckId);
            }
            catch (Exception ex)
            {
                s_ClassLogger.WriteException("ZallenixAlohaActivityHandler.UpdateItems", ex, "UpdateItems", 1833);
            }
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity16
        public void KitchenOrderStatus(string Orders)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity15
        public void RenameTab(int TermId, int CheckId, string tabName)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity8
        public void PostLockOrder(int TermId)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity8
        public void PostUnlockOrder(int TermId)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity14
        public void SpoolMode(int TermId, int SpoolMode)
        {
        }

        // INTERCEPTACTIVITYLib.Zallenix.IInterceptAlohaActivity16
        public void UpdateDisplayBoard(int DisplayBoardID, int TerminalId, int CheckId)
        {
        }


#endregion "Aloha Activity Implementation"

    }
}
