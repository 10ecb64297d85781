using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using AlohaFOHLib;
using Amib.Threading;
using DaltaDex;
using INTERCEPTACTIVITYLib;
using RalreTia;
using DynamicCompControl;
using TelteBex;
using TelteBex.LoyaltyCardTransform;

namespace BraviRel
{
    /// <summary>
    /// The handler's state and its start: the fields the other parts of this class read, the
    /// constructor the POS calls, Startup (which builds the FOH, connection and cashier objects)
    /// and EndOfDay (which caches the loyalty data of the checks still open, for CloseCheck).
    /// </summary>
    [ComVisible(true)]
    public partial class AlohaActivityHandler
    {
        private ILogWriter logWriter;
        private AlohaFOHFactory fohFactory;
        private CashierActivity cashierActivity;
        private Connection connection;
        private AtgSetting settings;
        private LoyaltyCardTransform cardTransform;
        private NumberPad numberPad;
        private RalreTia.NumberPad numberPadControl;
        private RalreTia.Keyboard keyboardControl;
        private MemberRewardInfo memberRewardInfo;
        private GlobalBarcodeInterceptor barcodeInterceptor;
        private InterceptCompPromo compPromoInterceptor;
        private DynamicCompController dynamicCompHandler;
        private PosForcedLogOut posForcedLogOutHandler;
        private RECT windowBounds;
        private AlohaFOHObject cachedAlohaFohObject;
        private readonly Dictionary<int, EodCloseData> cachedEodData = new Dictionary<int, EodCloseData>();
        private POSCurrentVersionType CurrentPOSVersion;
        private int currentCheckId;
        private int pendingCheckId;
        private int pendingTableId;
        private int pendingQueueId;
        private int lastTableId;
        private int lastQueueId;
        private int? cachedTerminalId;
        private bool isAwaitingDialog;
        private bool isInitializationComplete;
        // Check processing on close goes to the pool so the POS is not held up.
        private bool useThreadPool = true;
        // Redeem is offered on every assignment unless the pad is used without it.
        private bool suppressRedeem = false;

        private static RemotingInterfaceConnStatusSingleton remotingConnStatus;
        private static int pendingCount;
        private static bool isInitialized;
        private static string cachedCardNumber;

        internal static SmartThreadPool SmtThreadPool { get; private set; }

        /// <summary>True once the POS has started the interceptor; the remoting status threads run only then.</summary>
        internal static bool IsLiveEfreq { get; private set; }

        internal AlohaFOHObject AlohaFohObj { get; private set; }

        internal int CurrentEmployee { get; set; }

        internal Color NumPadBackgroundColor { get; private set; }
        internal Color NumPadTextColor { get; private set; }
        internal Color NumPadGradientStart { get; private set; }
        internal Color NumPadGradientEnd { get; private set; }
        internal string LogoFile { get; private set; }

        public AlohaActivityHandler()
        {
            logWriter = DeboutWriter.ProvideLogWriter("BraviRel", "DEBOUT.BraviRel");
            NumPadBackgroundColor = Color.Navy;
            NumPadTextColor = Color.White;
            NumPadGradientStart = Color.Navy;
            NumPadGradientEnd = Color.SteelBlue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Startup(int hMainWnd)
        {
            Startup(AtgSettings.Instance.TermNum, hMainWnd);
        }

        /// <summary>
        /// Builds what the events use: the FOH object over the licensed COM factory, the
        /// AtgConnect connection, the cashier activity, the pool, the settings, the card transform
        /// and the wait screen's names. InitializationComplete loads comps and promos and connects.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Startup(int sourceTermId, int hMainWnd)
        {
            DeboutAlohaActivityMethod("Startup", true);
            try
            {
                IsLiveEfreq = true;
                remotingConnStatus.Debout = logWriter;
                SmtThreadPool = SmtThreadPool ?? new SmartThreadPool();

                fohFactory = new AlohaFOHFactory();
                AlohaFohObj = AlohaFOHObject.CreateObject(fohFactory, logWriter);
                cachedAlohaFohObject = AlohaFohObj;
                connection = new Connection(logWriter, sourceTermId);
                DetermineTerminalSetting(sourceTermId);
                cashierActivity = new CashierActivity(AlohaFohObj, connection);
                cashierActivity.CurrentPOSVersion = CurrentPOSVersion;
                cardTransform = new LoyaltyCardTransform(AtgSettings.Instance.EfreqIniSettings);

                SetupBarcodeInterceptor();
                isInitialized = true;
                WaitScreenEx.Create("BraviRel", "DEBOUT.BraviRel", "Efreq");
            }
            catch (Exception ex)
            {
                logWriter.WriteException("Startup", ex, "Startup");
            }
            DeboutAlohaActivityMethod("Startup", false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void EndOfDay(int IsMaster)
        {
            EndOfDay(AtgSettings.Instance.TermNum, IsMaster);
        }

        /// <summary>
        /// The POS closes the open checks during end of day. The loyalty data of each open check
        /// with a card is cached here, so CloseCheck stores it offline instead of the usual close.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void EndOfDay(int sourceTermId, int IsMaster)
        {
            DeboutAlohaActivityMethod("EndOfDay", true);
            try
            {
                foreach (FenviviaObject check in AlohaFohObj.GetOpenChecks())
                {
                    int checkId = check.GetLongVal("ID");
                    string accountNumber = AlohaFohObj.GetLoyaltyCardNumberFromCheck(sourceTermId, CurrentEmployee, checkId);
                    if (string.IsNullOrEmpty(accountNumber))
                    {
                        continue;
                    }
                    cachedEodData[checkId] = new EodCloseData
                    {
                        AccountNumber = accountNumber,
                        TransactionData = GetTransactionFromTLog(checkId, accountNumber),
                        Required = RequiredData.GetRequiredData(AlohaFohObj, sourceTermId, checkId)
                    };
                }
            }
            catch (Exception ex)
            {
                logWriter.WriteException("EndOfDay", ex, "EndOfDay");
            }
            DeboutAlohaActivityMethod("EndOfDay", false);
        }

        /// <summary>Whether the back-office loyalty server answered the last connection test.</summary>
        public static bool IsBOHLoyaltyServerOnline()
        {
            return remotingConnStatus != null && remotingConnStatus.IsReady();
        }

        /// <summary>The settings of the eFreq client service provider and the POS version, for the terminal that raised an activity.</summary>
        private void DetermineTerminalSetting(int sourceTermId)
        {
            settings = AtgSettings.Instance.GetClientServiceProviderSetting("eFreq");
            CurrentPOSVersion = GetPosVersionType();
        }

        /// <summary>Creates the barcode interceptor over the FOH's peripherals, with the validator of the active terminal.</summary>
        private void SetupBarcodeInterceptor()
        {
            try
            {
                var args = new GlobalBarcodeInterceptorParams(this, new AtgLoyaltyInterceptor(fohFactory.GetInterceptPeripherals()),
                    new eFreqMagCardValidater(logWriter, AlohaFohObj, GetActiveFOHTermId(), true), false, logWriter);
                barcodeInterceptor = GlobalBarcodeInterceptor.CreateInstance(args, false, true);
            }
            catch (Exception ex)
            {
                logWriter.WriteException("SetupBarcodeInterceptor", ex, "SetupBarcodeInterceptor");
            }
        }

        /// <summary>Opens the AtgConnect entities; until they open, tries again every five seconds on the pool.</summary>
        private void RetryConnection()
        {
            if (connection.InitEntities())
            {
                return;
            }
            SmtThreadPool.QueueWorkItem(() =>
            {
                while (!connection.InitEntities())
                {
                    Thread.Sleep(5000);
                }
            });
        }

        /// <summary>Starts (or, with false, stops) the thread that tests the loyalty server's remoting connection.</summary>
        private void PingLoyaltyServer(bool start)
        {
            if (start)
            {
                remotingConnStatus.BeginConnecting();
            }
            else
            {
                remotingConnStatus.Quit();
            }
        }

        /// <summary>
        /// Once comps and promos are loaded: registers the discount interceptor that asks for comp
        /// codes, and starts the remoting and REST services the other terminals' loyalty clients
        /// wait for.
        /// </summary>
        private void TellInterfacesInitializationIsComplete()
        {
            compPromoInterceptor = new InterceptCompPromo(new List<DiscountData>(AlohaFohObj.CompDataFromDB.Values),
                new List<DiscountData>(AlohaFohObj.PromoDataFromDB.Values), logWriter, PromptForCompCode);
            var discounts = fohFactory.GetInterceptDiscounts();
            if (discounts != null)
            {
                discounts.RegisterAlohaDiscountInterceptor(compPromoInterceptor);
            }
            cashierActivity.BeginRemotingAndRestServices(AlohaFohObj, cardTransform, settings);
        }

        /// <summary>Redeem for a transaction follows what is recorded on it; a new one is offered redeem unless suppressed.</summary>
        internal bool CurrentRedeemFlag(eFreqTransactionData transactionData)
        {
            return transactionData == null ? !suppressRedeem : transactionData.Redeem;
        }

        private void ShowWaitScreenEx()
        {
            WaitScreenEx.Start(true);
        }

        /// <summary>
        /// Builds the cashier activity when it is missing (Startup failed or has not run); with
        /// true the loyalty server is also taken as down until the next successful test.
        /// </summary>
        private void DelayedLoyaltyServerOflineHandling(bool serverDown)
        {
            if (cashierActivity == null && AlohaFohObj != null && connection != null)
            {
                cashierActivity = new CashierActivity(AlohaFohObj, connection);
                cashierActivity.CurrentPOSVersion = CurrentPOSVersion;
            }
            if (serverDown)
            {
                remotingConnStatus.ProcessRemotingServerConnDown();
            }
        }

        /// <summary>A member found by a lookup goes on the check like an entered card.</summary>
        private void HandleMemberResultForLookup(MemberLookupInfo memberInfo, int checkId, string accountNumber, memberLookupType lookupType)
        {
            logWriter.Write("Member lookup ({0}) found member {1}", lookupType, memberInfo.Mid);
            VerifyAndAssignLoyaltyCardAsync(true, accountNumber, string.Empty, checkId, !suppressRedeem);
        }

        /// <summary>A member found for a report gets the member report printed.</summary>
        private void HandleMemberResultForReport(MemberLookupInfo memberInfo)
        {
            cashierActivity.MemberRewardPrint(currentCheckId, memberInfo.CardNumber);
        }

        /// <summary>Tells the loyalty server the terminal shows the check's detail (confirmation) screen for the card.</summary>
        private void ShowConfirmationScreen(int termId, int checkId, string cardNumber)
        {
            logWriter.Write("ShowConfirmationScreen term {0} check {1}", termId, checkId);
            cashierActivity.SendScreenStateNotification(termId, cardNumber, FOHScreenState.Detail);
        }

        private int GetActiveFOHTermId()
        {
            return AlohaFohObj.GetCurrentLocalStateId();
        }

        internal int GetCurrentStationId()
        {
            return AlohaFohObj.GetCurrentLocalStateId();
        }

        private int GetSourceTermId()
        {
            return AtgSettings.Instance.TermNum;
        }

        private int GetLocalTerminalId()
        {
            return AtgSettings.Instance.TermNum;
        }

        private int GetTerminalId()
        {
            return AtgSettings.Instance.TermNum;
        }

        internal int GetCheckId()
        {
            return currentCheckId;
        }

        internal RemoteInterfaces GetRemotingInterface()
        {
            return cashierActivity.GetRemotingInterface();
        }
    }
}
