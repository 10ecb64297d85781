/*
 * Builds and runs the loyalty integration for a point-of-sale terminal. CreateModule builds a log
 * writer, a worker thread pool, the connection providers, the coupon client and a queued activity,
 * and gives the same activity object to both the dialog handler and this module. Initialize must
 * run before use: it writes the version banner, checks configuration and subscribes to connection
 * events. After that, custom activity names open the mobile-id pad or set the tender card number.
 * Check events arrive as integer tuples and are turned into CheckContext calls. The id recorded by
 * EmployeeLoggedIn is used in front-of-house contexts and decides whether a logout forces the open
 * pads to close.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Amib.Threading;
using App.Coupons;
using App.Coupons.Threading;
using Zallenix.Loyalty.Givex.Interfaces;
using TelteBex;
using AtgConnect;
using Carryover;
using CheckContexts;
using CheckHandlers;
using CheckOperations;
using ConnectionState;
using CouponDialogs;
using FourIntTypes;
using Givex.Ui.Prompts;
using GivexClient;
using GivexCodec;
using KeypadScreen;
using LoggingProxies;
using LogoutHost;
using LoyaltyProcessing;
using LoyaltyScreens;
using ProcessHooks;
using Provider;
using QuadTypes;
using RemoteConnection;
using SevenIntTypes;
using SixIntTypes;


namespace GivexLoyaltyClient
{
    internal partial class LoyaltyModule : ICheckOperations
    {
        private IConnectionStatus atgStatus;
        private ICheckHandler dialogController;
        private IProcessLifecycle carryoverProcessor;
        private ILoyaltyActivity activity;
        private IKeypadScreen settings;
        private IRemoteConnection loyaltyStatus;
        /// <summary>
        /// Zero means no employee is recorded; EmployeeLoggedOut treats only values above zero as a
        /// login.
        /// </summary>
        private int loggedInEmployee;
        private ILogWriter logWriter;

        public LoyaltyModule(IKeypadScreen settings, ICheckHandler dialogController, IRemoteConnection loyaltyStatus, IConnectionStatus atgStatus, ILoyaltyActivity activity, IProcessLifecycle carryoverProcessor, ILogWriter logWriter)
        {
            this.settings = settings;
            this.dialogController = dialogController;
            this.loyaltyStatus = loyaltyStatus;
            this.atgStatus = atgStatus;
            this.activity = activity;
            this.carryoverProcessor = carryoverProcessor;
            SetLogWriter(logWriter);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ILogWriter GetLogWriter()
        {
            return logWriter;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetLogWriter(ILogWriter c)
        {
            logWriter = c;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Initialize()
        {
            WriteBuildVersion();
            // The configuration check runs before any connection starts, so its log output comes
            // right after the version banner.
            settings.CheckConfiguration(GetLogWriter());

            Application.EnableVisualStyles();

            // The handlers are attached before each Initialize call, so an event raised during
            // initialization is still handled.
            atgStatus.BackOnline += AtgConnectBackOnline;
            atgStatus.ReadyStateChanged += atgStatus_ReadyStateChanged;
            atgStatus.Initialize();

            loyaltyStatus.BackOnline += LoyaltyBackOnline;
            loyaltyStatus.WentOffline += LoyaltyWentOffline;
            loyaltyStatus.Initialize();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void atgStatus_ReadyStateChanged(ReadyStateChangedArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AtgConnectBackOnline(object poster)
        {
            GetLogWriter().Write(LogSeverityLevel.Warning, "AtgConnect: went ONLINE!");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoyaltyWentOffline(object poster)
        {
            GetLogWriter().Write(LogSeverityLevel.Warning, "LoyaltyProcessorProvider: went OFFLINE!");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoyaltyBackOnline(object poster)
        {
            GetLogWriter().Write(LogSeverityLevel.Debug, "LoyaltyProcessorProvider: back ONLINE!");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsAtgConnectReady()
        {
            if (!atgStatus.IsConnected())
            {
                ((ILogoutHost)dialogController).ShowMessage("AtgConnect is not ready yet");
                return false;
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ProcessCustomActivity(string activityName)
        {
            if (activityName != null)
            {
                // The prefix test is case-sensitive and runs before upper-casing. For example,
                // "GIVEX_mobileid" becomes "GIVEX_MOBILEID" and is handled, while "givex_mobileid"
                // is ignored, as is a null name.
                if (activityName.StartsWith("GIVEX"))
                {
                    activityName = activityName.ToUpperInvariant();

                    GetLogWriter().Write(LogSeverityLevel.Info, "Processing custom activity: " + activityName);
                    switch (activityName)
                    {
                        case "GIVEX_MOBILEID_TENDER":
                            // The tender path skips IsAtgConnectReady and does its own connection
                            // check, which logs instead of showing a message.
                            SetMobileIdAsTenderCardNumber();
                            break;
                        default:
                            DoProcessActivity(activityName);
                            break;
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DoProcessActivity(string activityName)
        {
            // The readiness check comes before the name is matched, so an unknown GIVEX name still
            // shows the not-ready message while AtgConnect is disconnected.
            if (!IsAtgConnectReady())
            {
                return;
            }

            switch (activityName)
            {
                // Opens the redeem pad, or the void pad if the check already holds a coupon, for
                // the current check and the recorded employee.
                case "GIVEX_MOBILEID":
                    dialogController.ShowMobileIdPad(CreateFohContext());
                    break;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetMobileIdAsTenderCardNumber()
        {
            if (atgStatus.IsConnected())
            {
                activity.SetCouponAsTenderCardNumber(CreateFohContext());
                return;
            }
            GetLogWriter().Write("GIVEX_MOBILEID_TENDER returning because AtgConnect is not ready");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void EmployeeLoggedIn(int employeeId)
        {
            // Only a positive id later counts as logged in; a zero or negative id leaves the next
            // logout with nothing to force.
            loggedInEmployee = employeeId;
        }

        /// <summary>
        /// Forces a logout only when an employee was recorded by EmployeeLoggedIn. The field is cleared
        /// first, so a second release in a row finds zero and only logs "ForceLogout skipped". The
        /// employeeId argument is not used.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void EmployeeLoggedOut(int employeeId)
        {
            bool forceLogoutRequired = loggedInEmployee > 0;
            loggedInEmployee = 0;
            if (forceLogoutRequired)
            {
                dialogController.ForceLogout();
            }
            else
            {
                GetLogWriter().Write("ForceLogout skipped");
            }

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CloseCheck(IntQuad e)
        {
            // Each check event is turned into a CheckContext from the tuple's check and employee
            // ids and passed to the queued activity.
            activity.CloseCheck(new CheckContext(e.CheckId, e.EmployeeId));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateItems(IntQuartet e)
        {
            // The table id is passed as well, for the split-check item update.
            activity.UpdateItemsOnSplitCheck(new CheckContext(e.CheckId, e.EmployeeId), e.TableId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeletePromo(SevenIntTuple e)
        {
            // Only the promo id is passed with the context; the other values in the tuple are not
            // read.
            activity.DeletePromo(new CheckContext(e.CheckId, e.EmployeeId), e.PromoId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteItems(SixIntTuple e)
        {
            activity.DeleteItems(new CheckContext(e.CheckId, e.EmployeeId));
        }

        /// <summary>
        /// The context carries the employee last set by EmployeeLoggedIn, so it is 0 after
        /// EmployeeLoggedOut.
        /// The check id comes from the current workstation site status. The context is logged each
        /// time it is built.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private CheckContext CreateFohContext()
        {
            CheckContext fohContext = new CheckContext {Employee = loggedInEmployee};
            // The check currently open on the workstation, not a check from an event tuple.
            fohContext.SetCheckId(atgStatus.GetWorkstation().GetCurrentCheck());
            GetLogWriter().Write(fohContext.ToString());
            return fohContext;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteBuildVersion()
        {
            // Read from the running assembly, so the banner shows the version of the module
            // actually loaded.
            string version = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            GetLogWriter().Write(LogSeverityLevel.Info, "....................................................");
            GetLogWriter().Write(LogSeverityLevel.Info, "AtgGivexLoyaltyClient version {0}", version);
            GetLogWriter().Write(LogSeverityLevel.Info, "");
            GetLogWriter().Write(LogSeverityLevel.Info, "AlohaActivity Fenvivia Started");
        }

        /// <summary>
        /// isMaster is not used; every call saves the carry-over.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ProcessEndOfDay(bool isMaster)
        {
            carryoverProcessor.ProcessEndOfDay();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ICheckOperations CreateModule()
        {
            ILogWriter logWriter = null;

            try
            {
                // The log writer is created first, so any later failure in this method can still
                // be logged.
                logWriter = DeboutWriter.ProvideLogWriter("AtgGivexLoyaltyClient", "DEBOUT.AtgGivexLoyaltyClient");
                
                // The worker pool behind QueuedLoyaltyActivity, limited to between two and four
                // worker threads.
                SmartThreadPool threadPool = new SmartThreadPool(new STPStartInfo { MinWorkerThreads = 2, MaxWorkerThreads = 4 });

                LoyaltyScreen settings = 
                    new LoyaltyScreen(AtgSettings.Instance);

                AtgConnectProvider atgConnectProvider = new AtgConnectProvider(settings.GetTerminalNumber(), logWriter);
                PromptProvider promptProvider = new PromptProvider(settings, logWriter);
                LoyaltyProcessorProvider loyaltyProcessorProvider = new LoyaltyProcessorProvider(settings, logWriter);
                GivexCouponClient couponClient = new GivexCouponClient(settings, new GivexMessageCodec(), loyaltyProcessorProvider, logWriter);
                CouponHandler couponHandler = new CouponHandler(couponClient, atgConnectProvider.GetWorkstation(), logWriter);
                // This queued wrapper, and not couponHandler, is what both the dialog handler and
                // the module receive, so the dialogs' coupon calls and the module's check events
                // both go through it.
                QueuedLoyaltyActivity queuedActivity = new QueuedLoyaltyActivity(couponHandler, threadPool, logWriter);
                CouponDialogHandler dialogController = new CouponDialogHandler(queuedActivity, promptProvider, atgConnectProvider.GetWorkstation(), settings, logWriter);
                CarryoverProcessor carryoverProcessor = new CarryoverProcessor(atgConnectProvider, settings, logWriter);
                LoyaltyModule moduleController = new LoyaltyModule(settings, dialogController, loyaltyProcessorProvider, atgConnectProvider, queuedActivity, carryoverProcessor, logWriter);

                // Callers receive the logging proxy around the module rather than the module
                // itself.
                return new LoggingServiceProxy(moduleController);
            }
            catch (Exception ex)
            {
                // logWriter is still null if ProvideLogWriter threw, and then the failure is not
                // logged at all.
                if (logWriter != null)
                {
                    logWriter.WriteException("ModuleController.CreateObject", ex);
                }
                // Every failure while building the module is reported to the caller only as a null
                // result.
                return null;
            }
        }
    }
}
