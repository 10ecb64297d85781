/*
 * Hosts the enterprise loyalty service inside the Aloha activity plug-in framework and builds it
 * once the Aloha entities are ready. Initialize fetches the integration manager and then builds
 * the service at once or waits for the entities' ready event. The build creates data access, an
 * on-disk action queue, a connection manager over a layered API client, the loyalty client and its
 * Aloha adapter, and registers them with the manager. It then starts the REST handler, requests
 * store configuration on the worker pool, carries loyalty cards over in 24-hour operation and
 * starts a reconnect timer, while comp deletions reset coupons on the affected check.
 */
namespace IxtaRo
{
    using Aloha;
    using Amib.Threading;
    using AutomationIntegration;
    using TelteBex;
    using AtgConnect;
    using global::IxtaRo.OfflineManagement;
    using RalreTia;
    using SyveTix.Http;
    using SyveTix.REST;
    using EfreqIntegration;
    using SybeDorAlohaActivityReceiver;
    using SybeDorCommon;
    using SybeDorEnterpriseLoyaltyClient;
    using Loyalty.Client;
    using LoyaltyApiLogging;
    using LoyaltyRetry;
    using LoyaltyIntegration;
    using Fenvivia.Ixtafen.Loyalty.Server;
    using Fenvivia.Ixtafen.Loyalty.Server.Api;
    using StoreConfigFile;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;

    public class IxtaRo : SybeDorAlohaActivityPluginBase
    {
        private ILogWriter log;
        private AtgSettings settings;
        /// <summary>
        /// Stays null until the entities are ready and the build has run; OnDeleteCompEvent,
        /// InitializeServer and configuration monitoring all read it.
        /// </summary>
        private InternalLoyaltyInterface loyaltyInternal;
        private LoyaltyClient loyaltyClient;
        private IAlohaEntities alohaEntities;
        private ITerminalOps terminalOps;
        private AtgRestServer restServer;
        private RESTRouterHandlerServer loyaltyHandler;
        /// <summary>
        /// Copied from settings.TermNum at construction and used to find this terminal's
        /// operations.
        /// </summary>
        private int alohaTerminalId;
        private AlohaFOHFactory alohaFOHFactory;
        private LoyaltyDataAccess ldata;
        private ILoyaltyIntegrationManager loyaltyIntegration;
        private ILoyaltyIntegration loyalyAlohaIntegration;
        /// <summary>
        /// Fixed at four worker threads and shared by the configuration request, the configuration
        /// file manager, the loyalty client and the Aloha adapter.
        /// </summary>
        private SmartThreadPool threadPool = new SmartThreadPool(new STPStartInfo { MinWorkerThreads = 4, MaxWorkerThreads = 4 });
        private SybeDorAlohaActivityPluginHost pluginHost;
        /// <summary>
        /// Set before the carryover work starts, so cards are carried over at most once per plug-in
        /// instance, even if that work throws.
        /// </summary>
        private bool loyaltyCarryoverComplete;
        /// <summary>
        /// The last configuration applied, ordered by key; it is null until the first update, so
        /// the first update is always applied.
        /// </summary>
        private IOrderedEnumerable<KeyValuePair<string, string>> loyaltyConfig;

        /// <summary>
        /// The host creates its activity plug-ins without arguments: the plug-in then writes its
        /// own debout and reads the shared settings.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IxtaRo()
            : this(DeboutWriter.ProvideLogWriter("IxtaRo", "DEBOUT.IxtaRo"), AtgSettings.Instance)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IxtaRo(ILogWriter debout, AtgSettings settings)
        {
            this.alohaFOHFactory = new AlohaFOHFactory();
            this.log = debout;
            this.settings = settings;
            this.alohaTerminalId = settings.TermNum;

            this.log.Write("IxtaRo constructed!");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Initialize(SybeDorAlohaActivityPluginHost activity)
        {
            this.pluginHost = activity;
            // Must come before InitializeLoyaltyService, because the build registers the adapter
            // and client with this manager, and it may run at once when the entities are already
            // ready.
            this.loyaltyIntegration = activity.Get<ILoyaltyIntegrationManager>();
            this.InitializeLoyaltyService();
            // The comp handler is attached even when the entities are not ready yet; it ignores
            // comps deleted while ldata or loyaltyInternal is still null.
            activity.DeleteCompEvent += this.OnDeleteCompEvent;
            this.log.Write("Initialize called");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Startup(int sourceTermId, int mainWindowHandle)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnDeleteCompEvent(int eventId, int empNum, int tranType, int objNum, int dlvCharge, int ckNum, int cpNum, int compNum)
        {
            if (this.ldata == null || this.loyaltyInternal == null)
            {
                return;
            }

            // Of the event's arguments only the check number is used; the coupon info read for
            // that check goes to ResetCoupon with a new GUID string as its first argument.
            LoyaltyCouponInfo couponInfo = ldata.GetLoyaltyCouponInfoFromCheck(ckNum);
            loyaltyInternal.ResetCoupon(Guid.NewGuid().ToString(), ckNum, couponInfo, string.Empty, false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BeginConfigurationUpdateMonitoring()
        {
            // The handler is attached before the request is queued, so a reply raised from the
            // pool thread cannot arrive unobserved.
            this.loyaltyInternal.ConfigurationUpdated += this.OnConfigurationUpdated;
            this.threadPool.QueueWorkItem(this.RequestConfiguration);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnConfigurationUpdated(IDictionary<string,string> loyaltyConfigData, bool cached)
        {
            // Sorting by key lets the same pairs received in a different order compare equal:
            // {b:2, a:1} and {a:1, b:2} both become a:1, b:2. The stored value is a deferred
            // query, so each comparison enumerates the received dictionary again.
            var newConfig = loyaltyConfigData.OrderBy(r => r.Key);
            if (this.loyaltyConfig != null && this.loyaltyConfig.SequenceEqual(newConfig))
            {
                this.log.Write("Ignoring OnConfigurationUpdated, new data is the same as previously received");
                return;
            }

            this.loyaltyConfig = newConfig;
            this.log.Write("Received updated configuration, cached: {0}", cached);
            // ldata is assigned before BeginConfigurationUpdateMonitoring attaches this handler,
            // so it is set here.
            ldata.LoadLoyaltySettings(loyaltyConfigData);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CarryoverLoyaltyCards()
        {
            this.log.WriteFunctionStart("CarryoverLoyaltyCards");
            // All three conditions must hold: this is the master terminal, the carryover has not
            // run yet, and USE24HOUROPS in the Aloha settings is true (false when the key is
            // absent).
            if (this.pluginHost.IsMaster && !this.loyaltyCarryoverComplete && this.settings.AlohaIniSettings.GetBoolValue("USE24HOUROPS", false))
            {
                this.loyaltyCarryoverComplete = true;
                try
                {
                    var checks = this.ldata.GetChecksWithLoyaltyMembers();

                    foreach (var check in checks)
                    {
                        // A check whose EOD marker is already current was handled by an earlier
                        // run and is skipped without touching its members.
                        if (this.ldata.IsEfreqEodCurrent((int)check.Id))
                        {
                            this.log.Write("Members on check {0} were already transfered.", check.Id);
                            continue;
                        }

                        try
                        {
                            foreach (var member in check.LoyaltyMembers)
                            {
                                // Only carry-over cards whose provider is empty or EFREQ are sent;
                                // cards of other providers stay on the check untouched.
                                if (member.CardInfo.IsCarryOverCard && this.IsARegularOrHotelCard(member))
                                {
                                    this.loyaltyInternal.CarryoverCard(Guid.NewGuid().ToString(), (int)check.Id, member.CardInfo.CardNumber);
                                }
                            }

                            // The check is marked only after every eligible card on it was sent;
                            // if one CarryoverCard call throws, the mark is skipped, the catch
                            // below logs it and the loop moves on to the next check.
                            this.ldata.MarkEfreqEod(check);
                        }
                        catch (Exception carryoverEx)
                        {
                            log.WriteException("CarryoverLoyaltyCards for check " + check.Id, carryoverEx);
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.WriteException("CarryoverLoyaltyCards", ex);
                }
            }
            else
            {
                // Every failed condition is listed, so a non-master terminal outside 24-hour
                // operation logs "is NOT master, not in 24 hour ops".
                var reasons = new List<string>();
                if (!this.pluginHost.IsMaster)
                {
                    reasons.Add("is NOT master");
                }

                if (this.loyaltyCarryoverComplete)
                {
                    reasons.Add("carryover done");
                }

                if (!this.settings.AlohaIniSettings.GetBoolValue("USE24HOUROPS", false))
                {
                    reasons.Add("not in 24 hour ops");
                }

                this.log.Write("CarryoverLoyaltyCards is exiting: " + string.Join(", ", reasons.ToArray()));
            }

            log.WriteFunctionEnd("CarryoverLoyaltyCards");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsARegularOrHotelCard(LoyaltyMemberDto member)
        {
            // A null or empty provider counts as a regular card, and the EFREQ match ignores case,
            // so "efreq" also qualifies.
            return string.IsNullOrEmpty(member.CardInfo.LoyaltyProvider)
                || StringComparer.OrdinalIgnoreCase.Equals(member.CardInfo.LoyaltyProvider, "EFREQ");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeLoyaltyService()
        {
            this.alohaEntities = AlohaEntitiesFactory.GetAlohaEntities();
            // When the entities are not ready yet, the build is left to OnReadyStateChanged; the
            // logged state shows which path was taken.
            if (this.alohaEntities.IsReady)
            {
                this.InitializeLoyaltyServiceWithEntities();
            }
            else
            {
                this.alohaEntities.ReadyStateChanged += new ReadyStateChangedDel(this.OnReadyStateChanged);
            }

            this.log.Write("InitializeLoyaltyService complete, ready state = {0}", this.alohaEntities.IsReady);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeLoyaltyServiceWithEntities()
        {
            this.log.WriteFunctionStart("InitializeLoyaltyServiceWithEntities");

            try
            {
                this.terminalOps = this.alohaEntities.FindTerminalOps(this.alohaTerminalId);
                this.ldata = new LoyaltyDataAccess(this.log.ProvidePrefixWriter("DataAccess"), this.alohaEntities, this.alohaFOHFactory, AtgSettings.Instance);
                string dataPath = Path.Combine(AtgSettings.Instance.FenviviaDir, "extdata");
                // Queued actions and errors are kept in the loyaltyqueue and loyaltyerrors folders
                // under the extdata directory of FenviviaDir.
                LoyaltyActionQueue queue = new LoyaltyActionQueue(this.log.ProvidePrefixWriter("FileQueue"), Path.Combine(dataPath, "loyaltyqueue"), Path.Combine(dataPath, "loyaltyerrors"));
                var connectionManager = new LoyaltyConnectionManager(this.log.ProvidePrefixWriter("ConnectionManager"), PrepareSwiftClient(AtgSettings.Instance, this.log), ldata, queue);

                var configImpl = new StoreConfigFileManager(Path.Combine(dataPath, "enterprise.json"), threadPool, log.ProvidePrefixWriter("Config"));
                // This enterprise client is the one internal interface shared by LoyaltyClient,
                // the Aloha adapter, the manager registration, the REST verifier and the event
                // handlers.
                this.loyaltyInternal = new EnterpriseLoyaltyClient(this.log.ProvidePrefixWriter("AsyncService"), connectionManager, this.ldata, this.threadPool, configImpl);
                this.loyaltyClient = new LoyaltyClient(this.loyaltyInternal);

                this.loyalyAlohaIntegration = new EfreqLoyaltyAdapter(this.log.ProvidePrefixWriter("AlohaIntegration"), connectionManager, this.loyaltyInternal, this.ldata, this.threadPool);

                this.loyaltyIntegration.Register(loyalyAlohaIntegration, this.loyaltyInternal);

                // The REST server is created once per instance; a later build after another ready
                // event reuses it, while the loyalty objects above are created again.
                if (this.restServer == null)
                {
                    this.InitializeServer();
                }

                // Configuration monitoring needs loyaltyInternal and ldata, and the carryover
                // needs ldata, so both calls follow the object set-up.
                this.BeginConfigurationUpdateMonitoring();
                this.CarryoverLoyaltyCards();
                // The timer is built with a two-minute interval and drives TryToReconnect on the
                // connection manager created above.
                StartOfflineTimer(new AtgTimer(this.log.ProvidePrefixWriter("OfflineTimer"), TimeSpan.FromMinutes(2)), connectionManager);
            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed, so fields assigned before the failure stay
                // set while the ones after it keep their earlier values.
                this.log.WriteException("InitializeLoyaltyServiceWithEntities", ex);
            }

            this.log.WriteFunctionEnd("InitializeLoyaltyServiceWithEntities");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeServer()
        {
            this.restServer = SyveTix.REST.AtgRestServer.Initialize(ZallenixRestServerLocation.BOH);
            HttpProducerFactoryBase clientFactory = new HttpProducerFactory(this.log);
            // The verifier reads loyaltyInternal, so this must run after the enterprise client has
            // been created.
            var dataVerifier = new LoyaltyDataVerifier(this.loyaltyInternal, this.alohaEntities, AtgSettings.Instance.TermNum);
            // The handler id is this terminal's number as text.
            this.loyaltyHandler = new AtgEnterpriseLoyaltyServerHandler(clientFactory, AtgSettings.Instance.TermNum.ToString(), dataVerifier);

            this.restServer.RegisterHandler(this.loyaltyHandler);
            this.restServer.Start();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Fenvivia.Ixtafen.Loyalty.Server.Api.ILoyaltyApi PrepareSwiftClient(AtgSettings settings, TelteBex.ILogWriter log)
        {
            // The EnterpriseServer entry of the enterprise settings supplies both the host address
            // and the port.
            var serverAddressAndPort = settings.EnterpriseIniSettings.GetIPEndPoint("EnterpriseServer");

            // Terminal joins TermStr and TermNum with no separator, so a TermStr of T and a
            // TermNum of 5 give T5.
            var options = new Fenvivia.Ixtafen.Loyalty.Server.ApiOptions
            {
                Company = settings.EnterpriseIniSettings.GetStringValue("CompanyID"),
                StoreId = settings.EnterpriseIniSettings.GetIntValue("StoreID"),
                Terminal = $"{settings.TermStr}{settings.TermNum}",
                ConnectionTimeout = 3000,
                ReceiveTimeout = 60000,
                MachineId = settings.TermNum,
                Password = settings.EnterpriseIniSettings.GetStringValue("CompanyPassword"),
                Port = serverAddressAndPort.Port,
                ServerName = serverAddressAndPort.Address.ToString()
            };

            var client = Fenvivia.Ixtafen.Loyalty.Server.ApiFactory.Create(options);
            var automationWrapper = new LoyaltyAutomationWrapper(client, log.ProvidePrefixWriter("LoyaltyAutomationWrapper"), settings);
            var apiWrapper = new LoggingLoyaltyApi(automationWrapper);

            // The wrappers nest so that a call goes through the retry layer, then logging, then
            // the automation wrapper, and only then reaches the raw client.
            return new RetryingLoyaltyApi(
                log.ProvidePrefixWriter("LoyaltyRetry"),
                3,
                2000,
                apiWrapper);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Shutdown(SybeDorAlohaActivityPluginHost activity)
        {
            this.Exit();
            this.log.Write("Shutdown called");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Exit()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void StartOfflineTimer(AtgTimer offlineTimer, LoyaltyConnectionManager loyaltyConnection)
        {
            // The handler is attached before Start, so the first tick already reaches the
            // connection manager.
            offlineTimer.TimerEvent += loyaltyConnection.TryToReconnect;
            offlineTimer.Start();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RequestConfiguration()
        {
            this.loyaltyInternal.RequestStoreConfiguration();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnReadyStateChanged(ReadyStateChangedArgs args)
        {
            this.log.Write("Received ReadyStateChanged {0}", args.NewState);

            // Only a change to ready starts the build; a false state is just logged, and each true
            // event builds the service again.
            if (args.NewState)
            {
                this.InitializeLoyaltyServiceWithEntities();
            }
        }
    }
}
