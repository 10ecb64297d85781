/*
 * Keeps one remotely published object that loads the POS store configuration into in-memory
 * dictionaries when the POS starts, serves copies and lookups from them to clients, and drops them
 * when the POS stops. FenviviaStarted takes fresh COM interfaces from AlohaConnectFactory and
 * fills the dictionaries through the depot connection, in an order where later loaders receive
 * earlier results. Between steps it checks a ready flag that FenviviaStopped can lower from
 * another thread. Configuration change events travel from the activity receiver through wrapper
 * objects to a four-thread pool, where the Update methods swap in new dictionaries and collect
 * change records. Those records reach remote subscribers through RaiseConfigurationObjectChanged,
 * which queues one work item per subscriber.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Xml;
using System.Reflection;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.Remoting.Channels;
using Amib.Threading;

using SybeDorCommon;
using TelteBex;
using SybeDorAlohaActivityReceiver;
using AlohaFOHLib;
using AtgConnect.Helpers;
using AtgConnect.REST;
using AtgConnect.UserMessages;

namespace AtgConnect
{
	/// <summary>
	/// Process-wide singleton that is published over remoting and holds the cached store
	/// configuration. Every public list and Find method reads the m_ dictionaries that FenviviaStarted
	/// fills and FenviviaStopped sets back to null.
	/// </summary>
	internal class AlohaEntities : MarshalByRefObject, IAlohaEntities, SybeDorCommon.SybeDorServiceBase
	{
		#region Private Variables

        /// <summary>
        /// Static so that CreateObjectWithDebout can store a writer before the singleton exists;
        /// the constructor then finds it set and reuses it. If nothing was supplied, the
        /// constructor or the Debout getter creates the default writer.
        /// </summary>
        static TelteBex.ILogWriter _debout = null;

        /// <summary>The POS table object's TYPE: 0 for a tab, 1 for a table.</summary>
        internal enum TableType
        {
            Tab = 0,
            Table = 1
        }

        /// <summary>
        /// Reads the handler from AlohaActivityHandler on every access instead of holding a
        /// reference, so it reflects whatever that class holds at the time.
        /// </summary>
        private static AlohaEntitiesServerHandler RestHandler
        {
            get { return AlohaActivityHandler.AlohaEntitiesRestHandler; }
        }

        /// <summary>
        /// The pool has exactly one worker, so the work items queued by BeginRemoting and
        /// EndRemoting run one at a time in the order they were queued. A start queued before a
        /// stop therefore finishes before the stop runs. The getter creates the pool without a lock
        /// of its own; both of its callers read it while holding _remotingLock.
        /// </summary>
        public static SmartThreadPool SmtThreadPoolForRemotingOnly
        {
            get
            {
                if ( null == _stp )
                {
                    _stp = new SmartThreadPool( new STPStartInfo { MaxWorkerThreads = 1, MinWorkerThreads = 1 } );
                }

                return _stp;
            }
        }
        private static SmartThreadPool _stp = null;

        /// <summary>
        /// Static access to the instance flag; reading or writing it creates the singleton if it
        /// does not exist yet. Setting it to false has the same effect on a startup in progress as
        /// the first step of FenviviaStopped.
        /// </summary>
        public static bool IsFenviviaRunning
        {
            get { return Instance._isFenviviaReady; }
            set { Instance._isFenviviaReady = value; }
        }

		/// <summary>
		/// Created in the constructor with the current log writer. Each read of the message list
		/// properties calls into it again.
		/// </summary>
		private UserMessageManager _userMessages = null;
        /// <summary>
        /// Not the same as IsReady. This flag is raised at the start of FenviviaStarted and tested
        /// between load steps, while IsReady is raised only after every collection has loaded.
        /// </summary>
        private bool _isFenviviaReady = false;

        /// <summary>
        /// Fixed at four worker threads in the constructor. System event batches and
        /// CheckItemPricesThread run here, so up to four of them can run side by side.
        /// </summary>
        private SmartThreadPool _SystemEventPool = null;

        /// <summary>
        /// Regenerated on every FenviviaStarted, so a client comparing two Ping results can tell that
        /// the POS restarted and that its cached data is stale.
        /// </summary>
        private Guid _ping;

        #region opsObjects

        // opsObjects : keyed dictionary of all current ops objects - some sync is required for this
        private Dictionary<String, IOpsBase> opsObjects;
        /// <summary>
        /// FindOps, AddOpsObject and RemoveOpsObject each hold this lock while they touch
        /// opsObjects.
        /// </summary>
        private Object _opsObjectLock;

        #endregion

        #region locks

        /// <summary>
        /// Serializes FenviviaStarted so that two startup sequences never load the cache at the same
        /// time.
        /// </summary>
        object FenviviaStartedLock;

        #endregion

        #region wrappers

        private SybeDorAlohaActivityReceiver.OpenTableWrapper _openTableWrapper = null;
        private SybeDorAlohaActivityReceiver.OpenCheckWrapper _openCheckWrapper = null;
        private SybeDorAlohaActivityReceiver.CloseCheckWrapper _closeCheckWrapper = null;
        private SybeDorAlohaActivityReceiver.CloseTableWrapper _closeTableWrapper = null;
        private SybeDorAlohaActivityReceiver.LogInWrapper _logInWrapper = null;
        private SybeDorAlohaActivityReceiver.LogOutWrapper _logOutWrapper = null;
        private SybeDorAlohaActivityReceiver.ClockInWrapper _clockInWrapper = null;
        private SybeDorAlohaActivityReceiver.ClockOutWrapper _clockOutWrapper = null;
        private SybeDorAlohaActivityReceiver.AuthorizePaymentWrapper _authorizePaymentWrapper = null;
        /// <summary>
        /// AttachRemoteEvents replaces these fields each time it runs, and DetachRemoteEvents can
        /// unhook only the wrappers currently stored here. Calls to the two methods should
        /// therefore alternate.
        /// </summary>
        private SybeDorAlohaActivityReceiver.SystemEventsCalledWrapper _systemEventsCalledWrapper = null;
        private SybeDorAlohaActivityReceiver.ItemAvailabilityWrapper _itemAvailabilityWrapper = null;
        private SybeDorAlohaActivityReceiver.EndOfDayWrapper _endOfDayWrapper = null;

        #endregion

        /// <summary>
        /// Serializes AttachRemoteEvents and DetachRemoteEvents so that one cannot read the wrapper
        /// fields while the other is replacing them.
        /// </summary>
        object lockRemoteEvents;

        #region cached configuration

        /// <summary>
        /// Loads the configuration collections. The loaders below take already-loaded collections
        /// as arguments, so the loading order in FenviviaStarted matters.
        /// </summary>
        private FenviviaDepotConnection depot = null;
        /// <summary>
        /// Each cache is keyed by the object's id. The Update methods build a new dictionary and
        /// assign it, so a caller that has already copied Values keeps the older set. Item objects
        /// are the exception: they are also changed in place.
        /// </summary>
        private IDictionary<int, Employee> m_Employees = null;
        private IDictionary<int, Terminal> m_Terminals = null;
        private IDictionary<int, ITerminalOps> m_TerminalOps = null;
        private IDictionary<int, JobCode> m_Jobcodes = null;
        private IDictionary<int, Category> m_Categories = null;
        private IDictionary<int, Menu> m_Menus = null;
        private IDictionary<int, Submenu> m_Submenus = null;
        private IDictionary<int, QuantityPricedItem> m_QuantityPricedItems = null;
        private IDictionary<int, Item> m_Items = null;
        private IDictionary<int, ModifierGroup> m_ModifierGroups = null;
        /// <summary>
        /// Same element type as m_ModifierGroups but loaded by a separate depot call. The submenu
        /// loaders take it as an argument.
        /// </summary>
        private IDictionary<int, ModifierGroup> m_ExceptionGroups = null;
        private IDictionary<int, ModifierCode> m_ModifierCodes = null;
        private IDictionary<int, Drawer> m_Drawers = null;
        private IDictionary<int, OrderMode> m_OrderModes = null;
        private IDictionary<int, PettyCash> m_PettyCash = null;
        private IDictionary<int, Tender> m_Tenders = null;
        private IDictionary<int, Reason> m_Reasons = null;
        private IDictionary<int, CompType> m_Comps = null;
        private IDictionary<int, PromoType> m_Promos = null;
        private IDictionary<int, PackagePromo> m_PackagePromos = null;
        private IDictionary<int, AccessLevel> m_AccessLevels = null;
        private IDictionary<int, TableDefinition> m_TableDefinitions = null;
        private IDictionary<int, QueueDefinition> m_QueueDefinitions = null;
        private IDictionary<int, LaborCategory> m_LaborCategories = null;
        private IDictionary<int, FenviviaButton> m_Buttons = null;
        private IDictionary<int, FenviviaPanel> m_Panels = null;
        private IDictionary<int, SmartPanel> m_SmartPanels = null;
        private IDictionary<int, Printer> m_Printers = null;
        private IDictionary<int, Period> m_Periods = null;
        private IDictionary<int, TenderGroupTenders> m_TenderGroupTenders = null;
        private IDictionary<int, Tax> m_Taxes = null;
        private IDictionary<int, MultiCurrency> m_MultiCurrencies = null;
        private IDictionary<int, QuickComboPromotion> m_QuickComboPromotions = null;
        private IDictionary<int, Screen> m_Screens = null;
        private IDictionary<int, HouseAccount> m_HouseAccounts = null;
        private IDictionary<int, Surcharge> m_Surcharges = null;

        #endregion

        #region COM interfaces

        /// <summary>
        /// Set in FenviviaStarted and exposed through the internal properties. These stay null until
        /// the POS has started.
        /// </summary>
        private IFenviviaDepot _fenviviaDepot = null;
        private IFenviviaFuncs17 _funcs = null;
        /// <summary>
        /// LoadIncludedModifiers casts this interface to AtgARadApi to ask whether it supports the
        /// included modifiers interface.
        /// </summary>
        private IARadApi _radApi = null;
        private IFenviviaPrinter _printApi = null;
        private IAlohaData _alohaData = null;

        #endregion

        #endregion

		#region Private Functions

		#region Thread functions

		#endregion

		#endregion

		#region Public Functions

		#region Create Object functions
        internal static object LockObject = new object();

        private static AlohaEntities _instance = null;
        static object syncObject = new object();

        /// <summary>
        /// Singleton implementation
        /// </summary>
        public static AlohaEntities Instance
        {
            get
            {
                // The check outside the lock skips locking once the instance exists. The second
                // check inside the lock stops two threads that both saw null from each building an
                // instance. The constructor registers a remoting channel and creates the heartbeat
                // objects, so it must run once.
                if (AlohaEntities._instance == null)
                {
                    lock (
                            syncObject
                        )
                    {
                        if (AlohaEntities._instance == null)
                        {
                            AlohaEntities._instance = new AlohaEntities();
                        }
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// CreateInstance
        /// Verifies a singleton instance exists.
        /// </summary>
        public static void CreateInstance()
        {
            // The value is discarded. Reading Instance is enough to run the private constructor.
            AlohaEntities instance = AlohaEntities.Instance;
        }
		#region InitializeLifetimeService

		/// <summary>
		/// InitializeLifetimeService
		/// This function will return
		/// back a null lease for further operations
		/// </summary>
		/// <returns></returns>
		public override Object InitializeLifetimeService()
		{
			// A null lease tells .NET remoting never to expire this object, so clients keep
			// reaching the same singleton for the life of the process.
			return null;
		}

		#endregion

		#region CreateObject

		/// <summary>
		/// CreateObject
		/// Provide the remote object when it is being created for remoting
		/// </summary>
		/// <returns></returns>
		public static Object CreateObject()
		{
			// Every remoting creation request receives the same singleton.
			return AlohaEntities.Instance;
		}

		#region CreateObjectWithDebout ( Aloha DEBOUT )

		/// <summary>
		/// CreateObjectWithDebout
		/// create the object wtih debout
		/// </summary>
		/// <param name="debout"></param>
		/// <returns></returns>
		public static Object CreateObjectWithDebout(TelteBex.ILogWriter debout)
		{
			// The writer must be supplied before Instance is first read for the constructor's log
			// lines to use it. A later call still replaces the static writer that every following
			// Debout call returns.
			AlohaEntities._debout = debout;
			return AlohaEntities.Instance;
		}

        /// <summary>
        /// Debout
        /// Writable debout property for writing to debout logs
        /// </summary>
        public static TelteBex.ILogWriter Debout
        {
            get
            {
                if (null == _debout)
                {
					_debout = TelteBex.DeboutWriter.ProvideLogWriter("AtgFOHConnect", "DEBOUT.AtgFOHConnect");
                }
                return _debout;
            }
        }

		#endregion CreateObjectWithDebout
		#endregion CreateObject
		#endregion Create Object functions

        /// <summary>
        /// Ping
        /// returns a GUID so the client knows if the server has died
        /// </summary>
        /// <returns></returns>
        public Guid Ping()
        {
            // Returns whatever GUID is current. A client stores it and compares it with the next
            // Ping result; a different value means FenviviaStarted ran again in between.
            return _ping;
        }

        /// <summary>
        /// private constructor for ATG class
        /// </summary>
        private AlohaEntities()
        {
            // Initial identity for Ping. FenviviaStarted replaces it on every POS start.
            _ping = Guid.NewGuid();
            // Initialize the private variables here
            opsObjects = new Dictionary<string, IOpsBase>();
            _opsObjectLock = new Object();
            FenviviaStartedLock = new object();
            lockRemoteEvents = new object();
            depot = new FenviviaDepotConnection();
            // Delivers ReadyStateChanged and ConfigurationObjectChanged calls to subscribers, one
            // work item per subscriber.
            _readyPool = new SmartThreadPool();

            // Read only for the creation banner below.
            Version executingVersion = Assembly.GetExecutingAssembly().GetName().Version;

            // When CreateObjectWithDebout supplied a writer first, this block is skipped and the
            // banner is not written.
            if ( null == _debout )
            {
				_debout = DeboutWriter.ProvideLogWriter( "AtgFOHConnect", "DEBOUT.AtgFOHConnect" );
                Debout.Write(LogSeverityLevel.Info, ".....................................");
                Debout.Write( LogSeverityLevel.Info, "AtgFOHConnect {0} is created...", executingVersion.ToString() );
                Debout.Write(LogSeverityLevel.Info, ".....................................");
            }

			_userMessages = new UserMessageManager( Debout );

            // Minimum and maximum are both four, so the system event pool keeps exactly four
            // workers.
            STPStartInfo threadPoolStartInfo = new STPStartInfo();
            threadPoolStartInfo.MinWorkerThreads = 4;
            threadPoolStartInfo.MaxWorkerThreads = 4;
            _SystemEventPool = new SmartThreadPool( threadPoolStartInfo );

            // The constructor runs once per process, so these checks find null fields and create
            // the service and its worker thread, which wraps the service's WorkerMethod.
            if (null == _heartBeatService)
            {
                Debout.Write(2, "Creating _heartBeatService");
                _heartBeatService = new AtgConnectService();
            }

            if (null == _heartBeatThread)
            {
                Debout.Write(2, "Creating _heartBeatThread");
                _heartBeatThread = new WorkerThread(_heartBeatService.WorkerMethod);
            }

            // The boolean result is ignored. A failure inside CreateRemotingChannel is swallowed
            // there, and construction continues.
            CreateRemotingChannel();
		}

        #region Ops Object Factory

        /// <summary>
        /// FindOps on uuid string - search from opsObject dictionary - returns IOpsBase
        /// </summary>
        /// <param name="uuid"></param>
        /// <returns></returns>
        public IOpsBase FindOps(String uuid)
        {
            // Looks up the uuid under the lock and returns null for an unknown uuid. A null uuid
            // makes ContainsKey throw ArgumentNullException.
            IOpsBase retVal;

            lock (_opsObjectLock)
            {
                if (opsObjects.ContainsKey(uuid))
                    retVal = opsObjects[uuid];
                else
                    retVal = null;
            }

            return retVal;
        }

        /// <summary>
        /// AddOpsObject method - adds given object to the existing ops objects dictionary
        /// </summary>
        /// <param name="obj"></param>
        internal void AddOpsObject(IOpsBase obj)
        {
            lock (_opsObjectLock)
            {
                // The indexer overwrites any object already stored under the same UUID, where Add
                // would throw.
                opsObjects[obj.UUID] = obj;
            }
        }

        /// <summary>
        /// RemoveOpsObject - removes the given object from the ops objects dictionary
        /// </summary>
        /// <param name="obj"></param>
        internal void RemoveOpsObject(IOpsBase obj)
        {
            // Any exception, including a null obj, is logged here and not passed on to the caller.
            try
            {
                lock (_opsObjectLock)
                {
                    if (opsObjects.ContainsKey(obj.UUID)) // this can happen if the object has already been destroyed, etc. - check and don't worry about it
                        opsObjects.Remove(obj.UUID);
                }
            }
            catch (System.Exception ex)
            {
                Debout.WriteException("RemoveOpsObject", ex, "RemoveOpsObject", 191);
            }
        }
        #endregion

        /// <summary>
        /// FenviviaStarted
        /// Called from registered FOH EXE when FOH started.
        /// </summary>
        internal void FenviviaStarted()
        {
            try
            {
                Debout.WriteFunctionStart("FenviviaStarted");
                // The whole load runs under this lock, so a second FenviviaStarted waits until the
                // first has finished or returned early.
                lock (FenviviaStartedLock)
                {
                    // BeginRemoting only queues its work on the single-thread remoting pool.
                    // Remoting may therefore come up before or after the cache has loaded.
                    BeginRemoting();

                    _ping = Guid.NewGuid(); // change the ping so the client knows we're back and it needs to refresh
                    // Cleared here so that item availability updates are applied again after an
                    // end of day in the previous session.
                    _eodFired = false;
                    // After this call, the factory getters below build new COM objects instead of
                    // returning ones from before the restart.
                    AlohaConnectFactory.ClearComObjects(); // ensure that all COM objects are recreated upon restart
                    // The flag is raised before the COM interfaces are created, and FenviviaStopped
                    // lowers it from another thread without taking FenviviaStartedLock. Each of the
                    // checks below abandons startup with IsReady still false once the flag drops.
                    _isFenviviaReady = true; // raising this flag here as wrapper opsobjects take advantage of this flag and attempt to access the AlohaEntities COM object interfaces

                    if (!_isFenviviaReady)
                        return;

                    // The five interfaces are taken in turn. LoadPrinters needs _printApi,
                    // LoadIncludedModifiers needs _radApi, and IsTableService needs _funcs.
                    _fenviviaDepot = AlohaConnectFactory.GetFenviviaDepot();
                    Debout.Write("Loaded FenviviaDepot");
                    _funcs = AlohaConnectFactory.GetFenviviaFuncs();
                    Debout.Write("Loaded FenviviaFuncs");
                    _radApi = AlohaConnectFactory.GetARadApi();
                    Debout.Write("Loaded RadApi");
                    _printApi = AlohaConnectFactory.GetFenviviaPrinter();
                    Debout.Write("Created PrintApi");
                    _alohaData = AlohaConnectFactory.GetAlohaData();
                    Debout.Write("Created AlohaData");

                    if (!_isFenviviaReady) // ping changed in the middle of startup
                        return;

                    // Must be set before LoadProductInfo, because GetPOSInfo reads it to choose
                    // the product name.
                    IsTableService = _funcs.IsTableService();

                    if (!_isFenviviaReady) // ping changed in the middle of startup
                        return;

                    LoadProductInfo();

                    if (!_isFenviviaReady) // ping changed in the middle of startup
                        return;

                    // Terminals load first because LoadLocalTerminals builds the local terminal
                    // objects from them.
                    m_Terminals = depot.LoadTerminals();

                    if (!_isFenviviaReady) // ping changed in the middle of startup
                        return;

                    m_TerminalOps = depot.LoadLocalTerminals(m_Terminals);

                    if (!_isFenviviaReady) // ping changed in the middle of startup
                        return;

                    m_Jobcodes = depot.LoadJobCodes();

                    if (!_isFenviviaReady) // ping changed in the middle of startup
                        return;

                    m_ModifierGroups = depot.LoadModifierGroups();

                    if (!_isFenviviaReady) // ping changed in the middle of startup
                        return;

                    m_ExceptionGroups = depot.LoadExceptionGroups();

                    if (!_isFenviviaReady) // ping changed in the middle of startup
                        return;

                    m_ModifierCodes = depot.LoadModifierCodes();

                    if (!_isFenviviaReady) // ping changed in the middle of startup
                        return;

                    // Quantity-priced items load before items because LoadItems receives them.
                    m_QuantityPricedItems = depot.LoadQuantityPricedItems();

                    if (!_isFenviviaReady) // ping changed in the middle of startup
                        return;

                    m_Items = depot.LoadItems(m_QuantityPricedItems);

                    if (!_isFenviviaReady) // ping changed in the middle of startup
                        return;

                    // Buttons feed LoadPanels, and panels, items and buttons all feed
                    // LoadSmartPanels, so these three steps must stay in this order after items.
                    m_Buttons = depot.LoadButtons();

                    if (!_isFenviviaReady) // ping changed in the middle of startup
                        return;

                    m_Panels = depot.LoadPanels(m_Buttons);

                    if (!_isFenviviaReady) // ping changed in the middle of startup
                        return;

                    m_SmartPanels = depot.LoadSmartPanels(m_Panels, m_Items, m_Buttons);

                    if (!_isFenviviaReady) // ping changed in the middle of startup
                        return;

                    m_Screens = depot.LoadScreens();

                    if (!_isFenviviaReady) // ping changed in the middle of startup
                        return;

                    // Categories, then submenus, then menus: each loader takes the collections
                    // already built. Submenus need items and exception groups, and menus need
                    // submenus.
                    m_Categories = depot.LoadCategories(m_Items);

                    if (!_isFenviviaReady) // ping changed in the middle of startup
                        return;

                    m_Submenus = depot.LoadSubmenus(m_Items, m_ExceptionGroups);

                    if (!_isFenviviaReady) // ping changed in the middle of startup
                        return;

                    m_Menus = depot.LoadMenus(m_Submenus);

                    if (!_isFenviviaReady) // ping changed in the middle of startup
                        return;

                    m_Drawers = depot.LoadDrawers();

                    if (!_isFenviviaReady) // ping changed in the middle of startup
                        return;

                    m_OrderModes = depot.LoadOrderModes();

                    if (!_isFenviviaReady) // ping changed in the middle of startup
                        return;

                    m_PettyCash = depot.LoadPettyCash();

                    if (!_isFenviviaReady) // ping changed in the middle of startup
                        return;

                    m_MultiCurrencies = depot.LoadMultiCurrencies();

                    if (!_isFenviviaReady) // ping changed in the middle of startup
                        return;

                    m_Taxes = depot.LoadTaxes();

                    if (!_isFenviviaReady) // ping changed in the middle of startup
                        return;

                    m_Surcharges = depot.LoadSurcharges();

                    if (!_isFenviviaReady) // ping changed in the middle of startup
                        return;

                    // Tenders receive the multi-currency collection loaded two steps earlier.
                    m_Tenders = depot.LoadTenders(m_MultiCurrencies);

                    if (!_isFenviviaReady) // ping changed in the middle of startup
                        return;

                    m_Reasons = depot.LoadReasons();

                    if (!_isFenviviaReady) // ping changed in the middle of startup
                        return;

                    m_Comps = depot.LoadComps();

                    if (!_isFenviviaReady) // ping changed in the middle of startup
                        return;

                    m_Promos = depot.LoadPromos();

                    if (!_isFenviviaReady) // ping changed in the middle of startup
                        return;

                    m_PackagePromos = depot.LoadPackagePromos();

                    if (!_isFenviviaReady) // ping changed in the middle of startup
                        return;

                    m_AccessLevels = depot.LoadAccessLevels();

                    if (!_isFenviviaReady) // ping changed in the middle of startup
                        return;

                    m_QueueDefinitions = depot.LoadQueueDefinitions();

                    if (!_isFenviviaReady) // ping changed in the middle of startup
                        return;

                    m_TableDefinitions = depot.LoadTableDefinitions();

                    if (!_isFenviviaReady) // ping changed in the middle of startup
                        return;

                    m_LaborCategories = depot.LoadLaborCategories();

                    if (!_isFenviviaReady) // ping changed in the middle of startup
                        return;

                    // Employees load after job codes, access levels and labor categories, because
                    // LoadEmployees receives all three.
                    m_Employees = depot.LoadEmployees(m_Jobcodes, m_AccessLevels, m_LaborCategories);

                    if (!_isFenviviaReady) // ping changed in the middle of startup
                        return;

                    m_Periods = depot.LoadPeriods();

                    if (!_isFenviviaReady) // ping changed in the middle of startup
                        return;

                    // Both calls catch their own exceptions. A printer or included-modifier
                    // failure is logged and does not stop startup.
                    LoadPrinters();

                    if (!_isFenviviaReady) // ping changed in the middle of startup
                        return;

                    LoadIncludedModifiers();

                    if (!_isFenviviaReady) // ping changed in the middle of startup
                        return;

                    if (!_isFenviviaReady) // ping changed in the middle of startup
                        return;

                    // Each of these two properties queries the factory on its own and yields -1
                    // when the licensing interface is missing or the call fails.
                    Debout.Write("Aloha License Number: {0} (Terms: {1})", License, NumLicensedTerminals );

                    // Unless the periods load is suppressed, an empty or missing period set gets
                    // one more load attempt here. Periods was already loaded earlier in this
                    // sequence.
                    if (!FenviviaDepotConnection.SuppressLoad("Periods"))
                    {
                        if (null == m_Periods || m_Periods.Count < 1)
                        {
                            if (!_isFenviviaReady) // ping changed in the middle of startup
                                return;

                            m_Periods = depot.LoadPeriods();
                        }
                    }

                    if (!_isFenviviaReady) // ping changed in the middle of startup
                        return;

                    m_TenderGroupTenders = depot.LoadTenderGroupTenders();

                    if (!_isFenviviaReady) // ping changed in the middle of startup
                        return;

                    m_QuickComboPromotions = depot.LoadQuickComboPromotions();

                    if (!_isFenviviaReady) // ping changed in the middle of startup
                        return;

                    m_HouseAccounts = depot.LoadHouseAccounts();

                    if (!_isFenviviaReady) // ping changed in the middle of startup
                        return;

                    // Setting IsReady raises ReadyStateChanged for every subscriber. Every early
                    // return above leaves IsReady unchanged.
                    IsReady = true;
                }
            }
            catch (System.Exception e)
            {
                // An exception leaves the caches partly filled and IsReady not set to true by this
                // run.
                Debout.WriteException("FenviviaStarted", e, "FenviviaStarted", 413);
            }

            // An early return from inside the lock leaves the method before this line. The message
            // appears only after a full load or a caught exception.
            Debout.Write("FenviviaStarted completed, IsReady == {0}", IsReady);
        }

        public void SendHeartBeat()
        {
            if (HeartBeat != null)
            {
                Debout.WriteCustom("AtgConnectHeartbeat", "Handling HeartBeat list");

                // The invocation list is copied so each subscriber runs in its own try block. A
                // failing remote client then does not keep the subscribers after it from receiving
                // the heartbeat.
                Delegate[] delegateList = HeartBeat.GetInvocationList();
                foreach (Delegate del in delegateList)
                {
                    HeartBeatDel handler = (HeartBeatDel)del;
                    try
                    {
                        Debout.WriteCustom("AtgConnectHeartbeat", "Invoking HeartBeat event on: {0}", handler.Target.ToString());
                        // Runs on the caller's thread, so a slow subscriber delays the ones after
                        // it.
                        handler(); // invokes this receiver's handler synchronously
                    }
                    catch (Exception e)
                    {
                        HeartBeat -= handler; // detach all event handlers of this receiver
                        Debout.WriteCustom("AtgConnectHeartbeat", "Exception in event call HeartBeat: {0}", e.Message);
                        Debout.WriteCustom("AtgConnectHeartbeat", "Likely client disconnected from server");
                    }
                }
            }
        }

        #region Remoting

        /// <summary>
        /// AttachRemoteEvents
        /// Attaches remoting events into the remote object
        /// </summary>
        /// <param name="_receiver"></param>
        internal void AttachRemoteEvents(SybeDorAlohaActivityReceiver.SybeDorAlohaActivityReceiver _receiver)
        {
            lock (lockRemoteEvents)
            {
                Debout.WriteFunctionStart("AttachRemoteEvents");
                try
                {
                    // Each chain runs from receiver event to wrapper handler, then from wrapper
                    // event to a method of this class. System events go to
                    // Handler_SystemEventsCalledEvent, availability to UpdateItemAvailability, and
                    // end of day to _endOfDayWrapper_EndOfDay.
                    _systemEventsCalledWrapper = new SybeDorAlohaActivityReceiver.SystemEventsCalledWrapper();
                    _receiver.SystemEventsCalledEvent += new SystemEventsCalledDelegate(_systemEventsCalledWrapper.SystemEventsCalledHandler);
                    _systemEventsCalledWrapper.SystemEventsCalledEvent += new SybeDorAlohaActivityReceiver.SystemEventsCalledDelegate(Handler_SystemEventsCalledEvent);

                    _itemAvailabilityWrapper = new SybeDorAlohaActivityReceiver.ItemAvailabilityWrapper();
                    _receiver.ItemAvailabilityEvent += new ItemAvailabilityDelegate(_itemAvailabilityWrapper.ItemAvailabilityHandler);
                    _itemAvailabilityWrapper.ItemAvailabilityEvent += new SybeDorAlohaActivityReceiver.ItemAvailabilityDelegate(UpdateItemAvailability);

                    _endOfDayWrapper = new SybeDorAlohaActivityReceiver.EndOfDayWrapper();
                    _receiver.EndOfDayEvent += new EndOfDayDelegate(_endOfDayWrapper.EndOfDayHandler);
                    _endOfDayWrapper.EndOfDay += new SybeDorAlohaActivityReceiver.EndOfDayDelegate(_endOfDayWrapper_EndOfDay);

                    Debout.Write("Event Attachment to BelriLio finished");
                }
                catch (Exception e)
                {
                    // A failure part way through leaves the earlier chains attached and the later
                    // wrapper fields as they were.
                    Debout.WriteException("AttachRemoteEvents", e, "AttachRemoteEvents", 534);
                }
                Debout.WriteFunctionEnd("AttachRemoteEvents");
            }
        }

        /// <summary>
        /// DetachRemoteEvents
        /// Detaches remoting events from the remote object
        /// </summary>
        /// <param name="_receiver"></param>
        internal void DetachRemoteEvents(SybeDorAlohaActivityReceiver.SybeDorAlohaActivityReceiver _receiver)
        {
            lock (lockRemoteEvents)
            {
                Debout.WriteFunctionStart("DetachRemoteEvents");
                try
                {
                    // Unsubscribing with a newly created delegate works because delegates compare
                    // equal when they have the same target and method. With a null receiver, only
                    // the wrapper-to-this links are removed.
                    if (null != _systemEventsCalledWrapper)
                    {
                        _systemEventsCalledWrapper.SystemEventsCalledEvent -= new SybeDorAlohaActivityReceiver.SystemEventsCalledDelegate(Handler_SystemEventsCalledEvent);
                        if (null != _receiver)
                            _receiver.SystemEventsCalledEvent -= new SystemEventsCalledDelegate(_systemEventsCalledWrapper.SystemEventsCalledHandler);
                    }

                    if (null != _itemAvailabilityWrapper)
                    {
                        _itemAvailabilityWrapper.ItemAvailabilityEvent -= new SybeDorAlohaActivityReceiver.ItemAvailabilityDelegate(UpdateItemAvailability);
                        if (null != _receiver)
                            _receiver.ItemAvailabilityEvent -= new ItemAvailabilityDelegate(_itemAvailabilityWrapper.ItemAvailabilityHandler);
                    }

                    if (null != _endOfDayWrapper)
                    {
                        _endOfDayWrapper.EndOfDay -= new SybeDorAlohaActivityReceiver.EndOfDayDelegate(_endOfDayWrapper_EndOfDay);
                        if (null != _receiver)
                            _receiver.EndOfDayEvent -= new EndOfDayDelegate(_endOfDayWrapper.EndOfDayHandler);
                    }
                }
                catch (Exception e)
                {
                    Debout.WriteException("DetachRemoteEvents", e, "DetachRemoteEvents", 588);
                }
                Debout.WriteFunctionEnd("DetachRemoteEvents");
            }
        }

        /// <summary>
        /// Handler_SystemEventsCalledEvent
        /// Queues the received system events for processing on the system event pool.
        /// </summary>
        /// <param name="events"></param>
        private void Handler_SystemEventsCalledEvent(SystemEvent[] events)
        {
            Debout.WriteFunctionStart("Handler_SystemEventsCalledEvent", events.Length);
            try
            {
                // Hands the batch to the pool so the thread that raised the event returns at once.
                // The lambda captures the array, which is processed later.
                _SystemEventPool.QueueWorkItem(() => SystemEventsThread(events));
            }
            catch (Exception e)
            {
                Debout.WriteException("Handler_SystemEventsCalledEvent", e, "Handler_SystemEventsCalledEvent", 605);
            }
            finally
            {
                Debout.WriteFunctionEnd("Handler_SystemEventsCalledEvent");
            }
        }

        /// <summary>
        /// SystemEventsThread
        /// Waits until each event is at least a second old, then handles all events of the same type together,
        /// reloading the affected configuration or changing the debout level. Other event types are dropped.
        /// </summary>
        /// <param name="events"></param>
        private void SystemEventsThread(SystemEvent[] events)
        {
            Debout.WriteFunctionStart("SystemEventsThread", events.Length);
            try
            {
                // allEvents is the working copy that shrinks as groups are handled. The loop ends
                // when it is empty.
                List<SystemEvent> allEvents = new List<SystemEvent>(events);
                List<SystemEvent> curEvents = new List<SystemEvent>();
                List<ConfigurationObjectChangedArgs> argsList = new List<ConfigurationObjectChangedArgs>();

                // When the first event is younger than one second, nothing is removed and the loop
                // tests it again. The worker stays in this loop until that event reaches 1000 ms.
                while (allEvents.Count > 0)
                {
                    // wait so that the remote call that raised the event (e.g. SetItemPrice) has completed
                    if (allEvents[0].AgeInMilliseconds() >= 1000)
                    {
                        curEvents.Clear();
                        // Every event in the batch whose type matches the first remaining one is
                        // handled together. For example, a batch of ItemChanged 5, PromoChanged 2
                        // and ItemChanged 7 yields one UpdateItems call for 5 and 7, then one
                        // UpdatePromos call for 2.
                        SystemEventTypes evtType = allEvents[0].EventType;
                        foreach (SystemEvent evt in events)
                        {
                            if (evt.EventType == evtType)
                            {
                                curEvents.Add(evt);
                            }
                        }
                        // All events of the chosen type are removed together, so scanning the
                        // original array never selects a type twice.
                        foreach (SystemEvent evt in curEvents)
                        {
                            allEvents.Remove(evt);
                        }
                        switch (evtType)
                        {
                            case SystemEventTypes.PromoChanged:
                                UpdatePromos(curEvents, argsList);
                                break;
                            case SystemEventTypes.CompTypeChanged:
                                UpdateComps(curEvents, argsList);
                                break;
                            case SystemEventTypes.ItemChanged:			// items can be changed by setting price, or by quantity available, so we need two events to handle it
                            case SystemEventTypes.ItemAvailabilityChanged: // see UpdateItemAvailability
                                // ItemChanged and ItemAvailabilityChanged are different types, so
                                // a batch holding both makes two separate UpdateItems calls.
                                UpdateItems(curEvents, argsList);
                                break;
                            case SystemEventTypes.OrderMode:
                                UpdateOrderModes(curEvents, argsList);
                                break;
                            case SystemEventTypes.SubmenuChanged:
                                UpdateSubMenus(curEvents, argsList);
                                break;
							case SystemEventTypes.DeboutLevelChanged:
								// Each of these three event types sets the log level to the fixed
								// value written here; they produce no change records.
								DeboutWriter.SetDeboutLevel( 2 );
								break;
							case SystemEventTypes.OperationLevelDetailChanged:
								DeboutWriter.SetDeboutLevel( 4 );
								break;
							case SystemEventTypes.TransactionLevelDetailChanged:
								DeboutWriter.SetDeboutLevel( 6 );
								break;
                            // Event types without a case are removed from allEvents and otherwise
                            // ignored.
                            default:
                                break;
                        }
                    }
                }

                // The change records from every group in the batch go out in one notification
                // after the whole batch has been processed.
                if ( argsList.Count > 0 )
                    RaiseConfigurationObjectChanged( argsList );
            }
            catch (Exception e)
            {
                Debout.WriteException("SystemEventsThread", e, "SystemEventsThread", 684);
            }
            finally
            {
                Debout.WriteFunctionEnd("SystemEventsThread");
            }
        }

        /// <summary>
        /// First tries a full reload through the serializing loader. On success, every loaded id is
        /// reported as changed and the dictionary is replaced. Otherwise each event's comp is
        /// fetched from the depot and merged into a copy of the current cache.
        /// </summary>
        private void UpdateComps(IList<SystemEvent> events, IList<ConfigurationObjectChangedArgs> argsList)
        {
            Debout.WriteFunctionStart("UpdateComps");
            try
            {
                IDictionary<int, CompType> updatedComps;
                FenviviaDepotConnection.CompLoader depotLoader = new FenviviaDepotConnection.CompLoader();
                if (depotLoader.TryLoadWithSerialization(out updatedComps))
                {
                    Debout.Write(3, "Loaded comps with serialzation");
                    foreach (KeyValuePair<int, CompType> kvp in updatedComps)
                    {
                        argsList.Add(new ConfigurationObjectChangedArgs(TelteBex.ConfigDataTypes.CompType, kvp.Key));
                    }
                    m_Comps = updatedComps;
                    return;
                }

                updatedComps = new Dictionary<int, CompType>();
                foreach (var evt in events)
                {
                    var updatedComp = depot.GetCompType(evt.EventTargetId);
                    // A null lookup is skipped and not reported. A second event for the same id is
                    // also skipped, so each id is added and reported once.
                    if (null != updatedComp && !updatedComps.ContainsKey(updatedComp.Id))
                    {
                        Debout.Write(3, "Updated {0}", updatedComp);
                        updatedComps.Add(evt.EventTargetId, updatedComp);
                        argsList.Add(new ConfigurationObjectChangedArgs(TelteBex.ConfigDataTypes.CompType, evt.EventTargetId));
                    }
                }
                // The copy keeps the current set of ids. For example, with cached ids 1, 2 and 3
                // and a reload of 2 and 9, the result holds 1, the new 2 and 3; id 9 was reported
                // but is not added.
                var newRows = new Dictionary<int, CompType>();
                foreach (CompType row in m_Comps.Values)
                {
                    if (updatedComps.ContainsKey(row.Id))
                    {
                        newRows.Add(row.Id, updatedComps[row.Id]);
                    }
                    else
                    {
                        newRows.Add(row.Id, row);
                    }
                }
                m_Comps = newRows;
            }
            catch (Exception e)
            {
                Debout.WriteException("UpdateComps", e, "UpdateComps", 751);
            }
            finally
            {
                Debout.WriteFunctionEnd("UpdateComps");
            }
        }

        /// <summary>
        /// Follows the same two paths as UpdateComps, with one extra step on the per-event path.
        /// </summary>
        private void UpdatePromos(IList<SystemEvent> events, IList<ConfigurationObjectChangedArgs> argsList)
        {
            Debout.WriteFunctionStart("UpdatePromos");
            try
            {
                IDictionary<int, PromoType> updatedPromos;
                FenviviaDepotConnection.PromoTypeLoader depotLoader = new FenviviaDepotConnection.PromoTypeLoader();
                if (depotLoader.TryLoadWithSerialization(out updatedPromos))
                {
                    Debout.Write(3, "Loaded promos with serialzation");
                    foreach (KeyValuePair<int, PromoType> kvp in updatedPromos)
                    {
                        argsList.Add(new ConfigurationObjectChangedArgs(TelteBex.ConfigDataTypes.PromoType, kvp.Key));
                    }
                    m_Promos = updatedPromos;
                    return;
                }

                updatedPromos = new Dictionary<int, PromoType>();
                foreach (var evt in events)
                {
                    var updatedPromo = depot.GetPromoType(evt.EventTargetId);
                    if (null != updatedPromo && !updatedPromos.ContainsKey(evt.EventTargetId))
                    {
                        Debout.Write(3, "Updated {0}", updatedPromo);
                        updatedPromos.Add(evt.EventTargetId, updatedPromo);
                        argsList.Add(new ConfigurationObjectChangedArgs(TelteBex.ConfigDataTypes.PromoType, evt.EventTargetId));
                    }
                }
                var newRows = new Dictionary<int, PromoType>();
                foreach (PromoType row in m_Promos.Values)
                {
                    if (updatedPromos.ContainsKey(row.Id))
                    {
                        newRows.Add(row.Id, updatedPromos[row.Id]);
                    }
                    else
                    {
                        newRows.Add(row.Id, row);
                    }
                }
                // Refreshes ButtonPosition on every promo in the new dictionary, unchanged ones
                // included, by changing those objects in place. The serialization path returns
                // before this loop.
                foreach (var row in newRows.Values)
                {
                    row.ButtonPosition = depot.GetPromoButtonPos(row.Id);
                }

                m_Promos = newRows;
            }
            catch (Exception e)
            {
                Debout.WriteException("UpdatePromos", e, "UpdatePromos", 825);
            }
            finally
            {
                Debout.WriteFunctionEnd("UpdatePromos");
            }
        }

        private void UpdateItems(IList<SystemEvent> events, IList<ConfigurationObjectChangedArgs> argsList)
        {
            Debout.WriteFunctionStart("UpdateItems");
            try
            {
                IDictionary<int, Item> updatedItems;
                // The loader receives the current quantity-priced items, as LoadItems did at
                // startup.
                FenviviaDepotConnection.ItemsLoader depotLoader = new FenviviaDepotConnection.ItemsLoader(m_QuantityPricedItems);
                if (depotLoader.TryLoadWithSerialization(out updatedItems))
                {
                    Debout.Write(3, "Loaded items with serialzation");
                    foreach (KeyValuePair<int, Item> kvp in updatedItems)
                    {
                        argsList.Add(new ConfigurationObjectChangedArgs(TelteBex.ConfigDataTypes.Item, kvp.Key));
                    }
                    // Cached items that appear in the new load keep their object identity. The
                    // loaded values are copied into them and the cached object is put back under
                    // its id. Items new to the load stay as loaded objects, and cached items
                    // missing from the load are dropped.
                    foreach (Item row in m_Items.Values)
                    {
                        if (updatedItems.ContainsKey((int)row.Id))
                        {
                            CopyLoadedValues(updatedItems[(int)row.Id], row);
                            updatedItems[(int)row.Id] = row;
                        }
                    }
                    m_Items = updatedItems;
                    return;
                }

                updatedItems = new Dictionary<int, Item>();
                foreach (var evt in events)
                {
                    var updatedItem = depot.GetItem(evt.EventTargetId, m_QuantityPricedItems);
                    if (null != updatedItem && !updatedItems.ContainsKey((int)updatedItem.Id))
                    {
                        Debout.Write(3, "Updated {0}", updatedItem);
                        updatedItems.Add(evt.EventTargetId, updatedItem);
                        argsList.Add(new ConfigurationObjectChangedArgs(TelteBex.ConfigDataTypes.Item, evt.EventTargetId));
                    }
                }
                var newRows = new Dictionary<int, Item>();
                foreach (Item row in m_Items.Values)
                {
                    // Both branches add the cached object. A changed item is updated in place
                    // first, so every holder of that reference sees the new values. Ids reported
                    // by events but not already cached are not added.
                    if (updatedItems.ContainsKey((int)row.Id))
                    {
                        CopyLoadedValues(updatedItems[(int)row.Id], row);
                        newRows.Add((int)row.Id, row);
                    }
                    else
                    {
                        newRows.Add((int)row.Id, row);
                    }
                }
                m_Items = newRows;
            }
            catch (Exception e)
            {
                Debout.WriteException("UpdateItems", e, "UpdateItems", 892);
            }
            finally
            {
                Debout.WriteFunctionEnd("UpdateItems");
            }
        }

        /// <summary>
        /// A changed item is reloaded into the cached item, so the submenus, categories and smart
        /// panels that hold it see the change, and what was attached after loading (its included
        /// modifiers, the time of its last availability update, its entry modifiers) stays.
        /// </summary>
        private static void CopyLoadedValues(Item loaded, Item cached)
        {
            foreach (PropertyInfo property in typeof(Item).GetProperties())
            {
                // Uses public properties only and skips read-only ones. Reference-type values are
                // assigned, not deep-copied, so the cached item ends up sharing those objects with
                // the loaded one.
                if (property.CanWrite && property.Name != "IncludedModifiers" && property.Name != "LastUpdate" && property.Name != "Modifiers")
                    property.SetValue(cached, property.GetValue(loaded, null), null);
            }
        }

        /// <summary>
        /// Follows the same two-path pattern as UpdateComps: a serialized full reload, or per-event
        /// fetches merged into a copy of the current order modes.
        /// </summary>
        private void UpdateOrderModes(IList<SystemEvent> events, IList<ConfigurationObjectChangedArgs> argsList)
        {
            Debout.WriteFunctionStart("UpdateOrderModes");
            try
            {
                IDictionary<int, OrderMode> updatedOrderModes;

                FenviviaDepotConnection.OrderModeLoader depotLoader = new FenviviaDepotConnection.OrderModeLoader();
                if (depotLoader.TryLoadWithSerialization(out updatedOrderModes))
                {
                    Debout.Write(3, "Loaded OrderModes with serialzation");
                    foreach (KeyValuePair<int, OrderMode> kvp in updatedOrderModes)
                    {
                        argsList.Add(new ConfigurationObjectChangedArgs(TelteBex.ConfigDataTypes.OrderMode, kvp.Key));
                    }
                    m_OrderModes = updatedOrderModes;
                    return;
                }

                updatedOrderModes = new Dictionary<int, OrderMode>();
                foreach (var evt in events)
                {
                    var updatedOrderMode = depot.GetOrderMode(evt.EventTargetId);
                    if (null != updatedOrderMode && !updatedOrderModes.ContainsKey(evt.EventTargetId))
                    {
                        Debout.Write(3, "Updated {0}", updatedOrderMode);
                        updatedOrderModes.Add(evt.EventTargetId, updatedOrderMode);
                        argsList.Add(new ConfigurationObjectChangedArgs(TelteBex.ConfigDataTypes.OrderMode, evt.EventTargetId));
                    }
                }
                var newRows = new Dictionary<int, OrderMode>();
                foreach (OrderMode row in m_OrderModes.Values)
                {
                    if (updatedOrderModes.ContainsKey(row.Id))
                    {
                        newRows.Add(row.Id, updatedOrderModes[row.Id]);
                    }
                    else
                    {
                        newRows.Add(row.Id, row);
                    }
                }
                m_OrderModes = newRows;
            }
            catch (Exception e)
            {
                Debout.WriteException("UpdateOrderModes", e, "UpdateOrderModes", 959);
            }
            finally
            {
                Debout.WriteFunctionEnd("UpdateOrderModes");
            }
        }

        private void UpdateSubMenus(IList<SystemEvent> events, IList<ConfigurationObjectChangedArgs> argsList)
        {
            Debout.WriteFunctionStart("UpdateSubMenus");
            try
            {
                IDictionary<int, Submenu> updatedSubMenus;
                
                // The loader receives the current item and exception group caches. Items updated
                // earlier in the same batch are therefore linked into the reloaded submenus.
                FenviviaDepotConnection.SubmenuLoader subLoader = new FenviviaDepotConnection.SubmenuLoader(m_Items, m_ExceptionGroups);
                if (subLoader.TryLoadWithSerialization(out updatedSubMenus))
                {
                    Debout.Write(3, "Loaded submenus with serialization");
                    foreach (KeyValuePair<int, Submenu> kvp in updatedSubMenus)
                    {
                        argsList.Add(new ConfigurationObjectChangedArgs(TelteBex.ConfigDataTypes.Submenu, kvp.Key));
                    }
                    m_Submenus = updatedSubMenus;
                    // Menus are rebuilt from the newly loaded submenus before returning, so menus
                    // never keep the submenu objects that were replaced.
                    m_Menus = depot.LoadMenus(m_Submenus);
                    return;
                }

                updatedSubMenus = new Dictionary<int, Submenu>();
                foreach (var evt in events)
                {
                    var updatedSubmenu = depot.GetSubmenu(evt.EventTargetId, m_Items, m_ExceptionGroups);
                    if (null != updatedSubmenu && !updatedSubMenus.ContainsKey(updatedSubmenu.Id))
                    {
                        Debout.Write(3, "Updated {0}", updatedSubmenu);
                        updatedSubMenus.Add(evt.EventTargetId, updatedSubmenu);
                        argsList.Add(new ConfigurationObjectChangedArgs(TelteBex.ConfigDataTypes.Submenu, evt.EventTargetId));
                    }
                }
                var newRows = new Dictionary<int, Submenu>();
                foreach (Submenu row in m_Submenus.Values)
                {
                    if (updatedSubMenus.ContainsKey(row.Id))
                    {
                        newRows.Add(row.Id, updatedSubMenus[row.Id]);
                    }
                    else
                    {
                        newRows.Add(row.Id, row);
                    }
                }
                m_Submenus = newRows;
                // Menus hold their submenus, so they are built again on the changed ones.
                m_Menus = depot.LoadMenus(m_Submenus);
            }
            catch (Exception e)
            {
                Debout.WriteException("UpdateSubMenus", e, "UpdateSubMenus", 1026);
            }
            finally
            {
                Debout.WriteFunctionEnd("UpdateSubMenus");
            }
        }

        #endregion Remoting


        /// <summary>
        /// FenviviaStopped
        /// Called from the FOH EXE when FOH Stopped 
        /// </summary>   
        internal void FenviviaStopped(SybeDorAlohaActivityReceiver.SybeDorAlohaActivityReceiver _receiver)
        {
            try
            {
                // Cleared first so that an FenviviaStarted still loading on another thread stops at
                // its next flag check.
                _isFenviviaReady = false;
                Debout.Write(LogSeverityLevel.Info, "FenviviaStopped Called");
                // Lowering IsReady queues a ReadyStateChanged call with false for each subscriber.
                IsReady = false;

                // The receiver may be null; DetachRemoteEvents then removes only the links from
                // the wrappers to this object.
                DetachRemoteEvents(_receiver);
                // Only queues clearing of the remoting flag. The published objects stay reachable,
                // so clients can still call in while the caches are null.
                EndRemoting();

                AlohaConnectFactory.ClearComObjects(); // ensure that all COM objects are recreated upon restart

                // Null out all back level objects - release memory
                m_Terminals = null;
                m_TerminalOps = null;
                m_Jobcodes = null;
                m_Categories = null;
                m_Items = null;
                m_Buttons = null;
                m_Panels = null;
                m_Submenus = null;
                m_Menus = null;
                m_ModifierGroups = null;
                m_ModifierCodes = null;
                m_Drawers = null;
                m_OrderModes = null;
                m_PettyCash = null;
                m_Tenders = null;
                m_Reasons = null;
                m_Comps = null;
                m_Promos = null;
                m_PackagePromos = null;
                m_AccessLevels = null;
                m_TableDefinitions = null;
                m_QueueDefinitions = null;
                m_LaborCategories = null;
                m_SmartPanels = null;
                m_Employees = null;
                // Nulling the settings makes the next read of AlohaSettings rebuild them from the
                // ini settings.
                m_AlohaSettings = null;
                m_Printers = null;
                m_Periods = null;
                FenviviaInfo = null;
                AtgInfo = null;
                m_TenderGroupTenders = null;
                m_Taxes = null;
                m_Screens = null;
                m_HouseAccounts = null;
                m_Surcharges = null;

                //Clear the dictionary of OpsObjects - when Fenvivia goes down we no longer need the open OPS objects since they free memory on garbage collection and ATGClient handles the retries for any command complete requests
                opsObjects.Clear();
            }
            catch (System.Exception e)
            {
                // An exception here skips the remaining steps; whatever was cleared before it
                // stays cleared.
                Debout.WriteException("FenviviaStopped", e, "FenviviaStopped", 1154);
            }
        }

        #endregion // AtgEntities

        /// <summary>
        /// HeartBeat
        /// Event fired by the AtgConnectService heartbeat of the AlohaEntities
        /// </summary>
        public event HeartBeatDel HeartBeat;

        /// <summary>
        /// ReadyStateChanged event
        /// This event fires whenever ReadyState changes for both an entire terminal and individual objects
        /// </summary>
        public event ReadyStateChangedDel ReadyStateChanged;

        /// <summary>
        /// RemoteEventConfigurationObjectChanged event
        /// Event to send a notification to the event sinks when the pos configuration changed.
        /// </summary>
        public event ConfigurationObjectChangedDel ConfigurationObjectChanged;

        #region Product info

        /// <summary>
        /// Either value becomes null when its lookup fails. Each helper catches its own exceptions.
        /// </summary>
        private void LoadProductInfo()
        {
            FenviviaInfo = GetPOSInfo();
            AtgInfo = GetAtgInfo();
        }

        private ProductInfo GetPOSInfo()
        {
            try
            {
                ProductInfo info = new ProductInfo();
                // The product name depends on IsTableService, which FenviviaStarted sets before
                // calling LoadProductInfo.
                if (IsTableService)
                {
                    info.ProductName = "fenvivia";
                }
                else
                {
                    info.ProductName = "iberqs";
                }

                string ctlSvrPath = Path.Combine(AtgSettings.Instance.FenviviaDir, "bin\\CtlSvr.exe");
                // A missing executable gives null product info. The logged error is the only sign
                // of it.
                if (!File.Exists(ctlSvrPath))
                {
                    Debout.Write(LogSeverityLevel.Error, "GetPOSInfo could not find {0}!", ctlSvrPath);
                    return null;
                }

                FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(ctlSvrPath);
                FileInfo fileInfo = new FileInfo(ctlSvrPath);
                string versionString = versionInfo.FileVersion.Trim() + "." + versionInfo.ProductPrivatePart.ToString();
                Debout.Write(LogSeverityLevel.Info, "Version {0}", versionString);
                if (versionString.Contains(" "))
                {
                    versionString = versionString.Substring(0, versionString.IndexOf(' '));
                }
                Debout.Write(LogSeverityLevel.Info, "Trimmed Version {0}", versionString);
                // The Version constructor throws on a malformed string. The catch below then
                // returns null instead of partial info.
                info.ProductVersion = new Version(versionString);
                info.BuildDate = fileInfo.CreationTime;
                return info;
            }
            catch (Exception ex)
            {
                Debout.WriteException("AlohaEntities.GetPOSInfo", ex, "GetPOSInfo", 1275);
                return null;
            }
        }

        private ProductInfo GetAtgInfo()
        {
            try
            {
                ProductInfo info = new ProductInfo();
                Assembly executingAssembly = Assembly.GetExecutingAssembly();
                info.ProductName = "AlohaTransactionGateway";
                info.ProductVersion = executingAssembly.GetName().Version;
                // The build date is the assembly file's last write time. GetPOSInfo uses the
                // creation time of CtlSvr.exe instead.
                info.BuildDate = File.GetLastWriteTime(executingAssembly.Location);
                return info;
            }
            catch (Exception ex)
            {
                Debout.WriteException("AlohaEntities.GetAtgInfo", ex, "GetAtgInfo", 1297);
                return null;
            }
        }

        #endregion

        #region Printers and included modifiers

        private void LoadPrinters()
        {
            Debout.WriteFunctionStart("LoadPrinters");
            // A new dictionary replaces the old one first. On failure the catch sets it to null,
            // so the Printers and FindPrinter accessors try the load again on their next call.
            m_Printers = new Dictionary<int, Printer>();
            try
            {
                string printersXml = _printApi.GetAllPrinters();
                XmlDocument printersDoc = new XmlDocument();
                // Without a resolver, the XmlDocument does not fetch external DTDs or entities
                // while parsing the printer list.
                printersDoc.XmlResolver = null;
                printersDoc.LoadXml(printersXml);
                // Each child of the root element is one printer. Its fields are matched by element
                // name, and unknown elements are ignored.
                foreach (XmlNode printerNode in printersDoc.DocumentElement.ChildNodes)
                {
                    Printer printer = new Printer();
                    foreach (XmlNode field in printerNode.ChildNodes)
                    {
                        if (field.Name == "ID")
                        {
                            printer.Id = Convert.ToInt32(field.InnerText);
                        }
                        else if (field.Name == "KITCHEN")
                        {
                            // Only the exact text "TRUE" marks a kitchen printer; "true" or "1"
                            // give false.
                            printer.Kitchen = field.InnerText == "TRUE";
                        }
                        else if (field.Name == "NAME")
                        {
                            printer.Name = field.InnerText;
                        }
                    }
                    // Add throws on a duplicate printer id. That aborts the whole load, and the
                    // catch then leaves m_Printers null.
                    m_Printers.Add(printer.Id, printer);
                }
            }
            catch (Exception ex)
            {
                m_Printers = null;
                Debout.WriteException("AlohaEntities.LoadPrinters", ex, "LoadPrinters", 1345);
            }
            Debout.WriteFunctionEnd("LoadPrinters");
        }

        private void LoadIncludedModifiers()
        {
            if (FenviviaDepotConnection.SuppressLoad("IncludedModifiers"))
            {
                Debout.Write("IncludedModifiers not loaded");
                return;
            }

            Debout.WriteFunctionStart("LoadIncludedModifiers");
            try
            {
                // If _radApi is not an AtgARadApi, the as cast yields null and the call throws.
                // The catch below logs it, and no included modifiers are attached.
                if ((_radApi as AtgARadApi).SupportsInterface<IARadIncludedModifiers>())
                {
                    IARadIncludedModifiers includedModifiersApi = _radApi as IARadIncludedModifiers;
                    AlohaFOHLib.IncludedModifier[] posModifiers = includedModifiersApi.GetIncludedModifiers();
                    // Groups the flat list by parent item id and keeps the order in which the POS
                    // returned the entries.
                    Dictionary<int, List<IncludedModifier>> modifiersByItem = new Dictionary<int, List<IncludedModifier>>();
                    Debout.Write("/got {0} included modifiers", posModifiers.Length);

                    foreach (AlohaFOHLib.IncludedModifier posModifier in posModifiers)
                    {
                        IncludedModifier modifier = new IncludedModifier
                        {
                            ModifierGroupId = posModifier.ModGroup,
                            ModifierItemId = posModifier.ModItem,
                            IsImplied = posModifier.ImpliedModifier != 0,
                            AutoAdd = posModifier.AutoAdd != 0,
                            PrintInKitchen = posModifier.PrintInKitchen != 0,
                            SequenceNumber = posModifier.SequenceNumber,
                            ChargeMode = posModifier.ChargeMode
                        };

                        List<IncludedModifier> itemModifiers;
                        if (!modifiersByItem.TryGetValue(posModifier.ItemId, out itemModifiers))
                        {
                            itemModifiers = new List<IncludedModifier>();
                            modifiersByItem[posModifier.ItemId] = itemModifiers;
                        }
                        itemModifiers.Add(modifier);
                    }

                    Debout.Write("/grouped included modifiers - now adding to parent items");
                    // Attaches each group to its cached item by replacing the list. Ids that
                    // FindItem cannot resolve are ignored. CopyLoadedValues skips
                    // IncludedModifiers, so these lists survive later item reloads.
                    foreach (KeyValuePair<int, List<IncludedModifier>> kvp in modifiersByItem)
                    {
                        Item parentItem = FindItem(kvp.Key);
                        if (null != parentItem)
                        {
                            parentItem.IncludedModifiers = kvp.Value;
                        }
                    }
                }
                else
                {
                    Debout.Write("IARadIncludedModifiers not supported by current Fenvivia version");
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException("AlohaEntities.LoadIncludedModifiers", ex, "LoadIncludedModifiers", 1409);
            }
            Debout.WriteFunctionEnd("LoadIncludedModifiers");
        }

        #endregion

        #region implementing IAlohaEntities Memebers
        #region --- Functions ---

        internal IFenviviaDepot FenviviaDepot
        {
            get { return _fenviviaDepot; }
        }
        internal IFenviviaFuncs17 FenviviaFuncs
        {
            get { return _funcs; }
        }
        internal IARadApi RadApi
        {
            get { return _radApi; }
        }
        internal IFenviviaPrinter PrintApi
        {
            get { return _printApi; }
        }
        internal IAlohaData AlohaData
        {
            get { return _alohaData; }
        }
        #endregion

        #region --- Properties ---

        private SmartThreadPool _readyPool = null;
        private bool m_isReady = false;
        public bool IsReady
        {
            get { return m_isReady; }
            internal set
            {
                // Nothing is raised when the value does not change, so setting false twice
                // notifies subscribers once.
                if (m_isReady != value)
                {
                    m_isReady = value;
                    // One args object is built and shared by every subscriber's work item.
                    ReadyStateChangedArgs readyStateArgs = new ReadyStateChangedArgs(m_isReady, "");

                    if (null != ReadyStateChanged)
                    {
                        Delegate[] delegateList = ReadyStateChanged.GetInvocationList();
                        Debout.Write("AlohaEntities IsReady changed to {0} calling {1} subscribers", m_isReady, delegateList.Length);
                        Debout.WriteCustom("AlohaEntitiesEvent", "ReadyStateChanged invoking on {0} clients", delegateList.Length);
                        foreach (Delegate del in delegateList)
                        {
                            ReadyStateChangedDel handler = (ReadyStateChangedDel)del;
                            // Each subscriber gets its own work item on _readyPool, with the
                            // handler passed as the item's state. The setter returns without
                            // waiting for any subscriber.
                            _readyPool.QueueWorkItem(delegate(ReadyStateChangedDel d)
                            {
                                Debout.WriteFunctionStartCustom("AlohaEntitiesEvent", "ReadyStateChanged", new object[] {readyStateArgs});
							    try
							    {
								    d(readyStateArgs); // invokes this receiver's handler
							    }
							    catch (Exception e)
							    {
								    Debout.WriteCustom("AlohaEntitiesEvent", "Exception while raising ReadyStateChanged, likely disconnected client. " + e.Message);
                                    if (null != e.InnerException)
                                    {
                                        Debout.WriteCustom("AlohaEntitiesEvent", "Exception while raising ReadyStateChanged, likely disconnected client. Inner" + e.InnerException.Message);
                                    }
								    if (Debout.IsCustomDeboutOn("ReadyStateChangedException"))
								    {
									    Debout.WriteException("ReadyStateChanged.ThreadPoolCallback", e, "IsReady", 1500);
								    }
								    // Removes the failing subscriber so later changes are not sent
								    // to a client that has gone away.
								    ReadyStateChanged -= d; // detach all event handlers of this receiver
							    }
							    Debout.WriteFunctionEndCustom("AlohaEntitiesEvent", "ReadyStateChanged");							    
                            } , handler );
                        }
                    }
                    else
                    {
                        Debout.Write("AlohaEntities IsReady changed to {0}, no subscribers to invoke", m_isReady);
                    }
                }
            }
        }

        /// <summary>
        /// Set by FenviviaStarted from the POS functions interface. GetPOSInfo reads it.
        /// </summary>
        public Boolean IsTableService { get; private set; }

        /// <summary>
        /// Filled by LoadProductInfo during startup and set to null by FenviviaStopped or by a
        /// failed lookup.
        /// </summary>
        public ProductInfo FenviviaInfo { get; private set; }
        public ProductInfo AtgInfo { get; private set; }

        public IList<Terminal> Terminals
        {
            // The list accessors copy the cached values. They throw if called before FenviviaStarted
            // has loaded the collection or after FenviviaStopped has cleared it.
            get { return new List<Terminal>(m_Terminals.Values); }
        }
        public Terminal FindTerminal( int terminalId )
        {
            return HelperFunctions.FindTerminalById( terminalId, m_Terminals );
        }
        public IList<ITerminalOps> TerminalOps
        {
            get { return new List<ITerminalOps>(m_TerminalOps.Values); }
        }
        public ITerminalOps FindTerminalOps( int terminalId )
        {
            // When the lookup fails, the diagnostics read TerminalOps, which copies m_TerminalOps
            // into a new list just to count its entries.
            ITerminalOps retVal = HelperFunctions.FindTerminalOpsById(terminalId, m_TerminalOps);
            if (null == retVal)
            {
                Debout.Write(LogSeverityLevel.Error, "FindTerminalOps({0}) returning null", terminalId);
                if (this.TerminalOps == null)
                {
                    Debout.Write(LogSeverityLevel.Error, "TerminalOps is null");
                }
                else
                {
                    Debout.Write(LogSeverityLevel.Error, "There are {0} entries in TerminalOps", this.TerminalOps.Count);
                }
            }
            return retVal;
        }
        public IList<Employee> Employees
        {
            get { return new List<Employee>(m_Employees.Values); }
        }
        /// <summary>
        /// A miss reloads job codes, access levels, labor categories and employees, in the order
        /// LoadEmployees needs, then tries once more. Each lookup of an id that stays absent
        /// repeats all four loads.
        /// </summary>
        public Employee FindEmployee( int employeeId )
        {
            Employee emp = HelperFunctions.FindEmployeeById( employeeId, m_Employees );
            if ( null == emp ) // maybe we had a refresh -- need to reload certain data 
            {
                Debout.Write( "We had a refresh, reload related data" );
                m_Jobcodes = depot.LoadJobCodes();
                m_AccessLevels = depot.LoadAccessLevels();
                m_LaborCategories = depot.LoadLaborCategories();
                m_Employees = depot.LoadEmployees( m_Jobcodes, m_AccessLevels, m_LaborCategories );
                emp = HelperFunctions.FindEmployeeById( employeeId, m_Employees );
            }
            return emp;
        }
        public IList<JobCode> JobCodes
        {
            get { return new List<JobCode>(m_Jobcodes.Values); }
        }
        public JobCode FindJobcode( int jobcodeId )
        {
            return HelperFunctions.FindJobcodeById( jobcodeId, m_Jobcodes );
        }
        public IList<Menu> Menus
        {
            get { return new List<Menu>(m_Menus.Values); }
        }
        public Menu FindMenu( int menuId )
        {
            return HelperFunctions.FindMenuById( menuId, m_Menus );
        }
        public IList<Submenu> Submenus
        {
            get { return new List<Submenu>(m_Submenus.Values); }
        }
        public Submenu FindSubmenu( int submenuId )
        {
            return HelperFunctions.FindSubMenuById( submenuId, m_Submenus );
        }
        public IList<ModifierGroup> ModifierGroups
        {
            get { return new List<ModifierGroup>(m_ModifierGroups.Values); }
        }
        public ModifierGroup FindModifierGroup( int groupId )
        {
            return HelperFunctions.FindModifierGroupById( groupId, m_ModifierGroups );
        }
        public IList<ModifierGroup> ExceptionGroups
        {
            get { return new List<ModifierGroup>(m_ExceptionGroups.Values); }
        }
        public ModifierGroup FindExceptionGroup( int groupId )
        {
            return HelperFunctions.FindModifierGroupById( groupId, m_ExceptionGroups );
        }
        public IList<ModifierCode> ModifierCodes
        {
            get { return new List<ModifierCode>(m_ModifierCodes.Values); }
        }
        public ModifierCode FindModifierCode( int codeId )
        {
            return HelperFunctions.FindModifierCodeById( codeId, m_ModifierCodes );
        }
        public IList<Item> Items
        {
            get { return new List<Item>(m_Items.Values); }
        }
        public Item FindItem( int itemId )
        {
            return HelperFunctions.FindItemById( itemId, m_Items );
        }
        public IList<Category> Categories
        {
            get { return new List<Category>(m_Categories.Values); }
        }
        public Category FindCategory( int catId )
        {
            return HelperFunctions.FindCategoryById( catId, m_Categories );
        }
        public IList<Drawer> Drawers
        {
            get { return new List<Drawer>(m_Drawers.Values); }
        }
        public Drawer FindDrawer( int drawerId )
        {
            return HelperFunctions.FindDrawerById( drawerId, m_Drawers );
        }
        public IList<OrderMode> OrderModes
        {
            get { return new List<OrderMode>(m_OrderModes.Values); }
        }
        public OrderMode FindOrderMode( int orderModeId )
        {
            return HelperFunctions.FindOrderModeById( orderModeId, m_OrderModes );
        }
        public IList<PettyCash> PettyCash
        {
            get { return new List<PettyCash>(m_PettyCash.Values); }
        }
        public PettyCash FindPettyCash( int pettyCashId )
        {
            return HelperFunctions.FindPettyCashById( pettyCashId, m_PettyCash );
        }
        public IList<Tender> Tenders
        {
            get { return new List<Tender>(m_Tenders.Values); }
        }
        public Tender FindTender( int tenderId )
        {
            return HelperFunctions.FindTenderById( tenderId, m_Tenders );
        }
        public IList<Reason> Reasons
        {
            get { return new List<Reason>(m_Reasons.Values); }
        }
        public Reason FindReason( int reasonId )
        {
            return HelperFunctions.FindReasonsById( reasonId, m_Reasons );
        }
        public IList<CompType> CompTypes
        {
            get { return new List<CompType>(m_Comps.Values); }
        }
        public CompType FindComp( int compId )
        {
            return HelperFunctions.FindCompTypeById( compId, m_Comps );
        }
        public IList<PromoType> PromoTypes
        {
            get { return new List<PromoType>(m_Promos.Values); }
        }
        public PromoType FindPromo( int promoId )
        {
            return HelperFunctions.FindPromoTypeById( promoId, m_Promos );
        }
        public IList<PackagePromo> PackagePromos
        {
            get { return new List<PackagePromo>(m_PackagePromos.Values); }
        }
        public PackagePromo FindPackagePromo( int promoId )
        {
            return HelperFunctions.FindPackagePromoById( promoId, m_PackagePromos );
        }
        public IList<AccessLevel> AccessLevels
        {
            get { return new List<AccessLevel>(m_AccessLevels.Values); }
        }
        public AccessLevel FindAccessLevel( int accessLevelId )
        {
            return HelperFunctions.FindAccessLevelById( accessLevelId, m_AccessLevels );
        }
        public IList<TableDefinition> TableDefinitions
        {
            get { return new List<TableDefinition>(m_TableDefinitions.Values); }
        }
        public TableDefinition FindTableDefinition( int tableDefinitionId )
        {
            return HelperFunctions.FindTableDefinitionById( tableDefinitionId, m_TableDefinitions );
        }
        public IList<LaborCategory> LaborCategories
        {
            get { return new List<LaborCategory>(m_LaborCategories.Values); }
        }
        public LaborCategory FindLaborCategory( int laborCategoryId )
        {
            return HelperFunctions.FindLaborCategoryById( laborCategoryId, m_LaborCategories );
        }
        public IList<FenviviaButton> Buttons
        {
            get { return new List<FenviviaButton>(m_Buttons.Values); }
        }
        public FenviviaButton FindButton( int buttonId )
        {
            return HelperFunctions.FindFenviviaButtonById( buttonId, m_Buttons );
        }
        public IList<FenviviaPanel> Panels
        {
            get { return new List<FenviviaPanel>(m_Panels.Values); }
        }
        public FenviviaPanel FindPanel( int panelId )
        {
            return HelperFunctions.FindFenviviaPanelById( panelId, m_Panels );
        }
        public IList<SmartPanel> SmartPanels
        {
            get { return new List<SmartPanel>(m_SmartPanels.Values); }
        }
        public SmartPanel FindSmartPanel( int smartPanelId )
        {
            return HelperFunctions.FindSmartPanelById( smartPanelId, m_SmartPanels );
        }
        public IList<Printer> Printers
        {
            get
            {
                // Reloads printers whenever the cache is missing or empty, so a failed load at
                // startup is retried here.
                if ( null == m_Printers || m_Printers.Count < 1 )
                {
                    LoadPrinters();
                }
                return new List<Printer>(m_Printers.Values);
            }
        }
        public Printer FindPrinter( int printerId )
        {
            if ( null == m_Printers || m_Printers.Count < 1 )
            {
                LoadPrinters();
            }
            return HelperFunctions.FindPrinterById( printerId, m_Printers );
        }
        public IList<Period> Periods
        {
            get
            {
                // Reloads periods when the cache is missing or empty, as startup does.
                // FindPeriod(int) does not reload.
                if ( null == m_Periods || m_Periods.Count < 1 )
                {
                    m_Periods = depot.LoadPeriods();
                }
                return new List<Period>(m_Periods.Values);
            }
        }
        public Period FindPeriod( int periodId )
        {
            return HelperFunctions.FindPeriodById( periodId, m_Periods );
        }
        /// <summary>
        /// Scans the list the caller supplies, not the cache, and returns the first period with a
        /// matching id or null.
        /// </summary>
        public Period FindPeriod( int periodId, IList<Period> dayParts )
        {
            foreach ( Period p in dayParts )
            {
                if ( p.Id == periodId )
                {
                    return p;
                }
            }
            return null;
        }
        public Period CurrentPeriod()
        {
            // Both CurrentPeriod overloads lock the same object, so they never run at the same
            // time.
            lock ( this )
            {
                Debout.WriteFunctionStart("CurrentPeriod");
                Period retVal = HelperFunctions.FindCurrentPeriod( m_Periods );
                return Debout.WriteFunctionReturning<Period>("CurrentPeriod", retVal);
            }
        }
        public Period CurrentPeriod( IList<Period> dayParts )
        {
            lock ( this )
            {
                Debout.WriteFunctionStart("CurrentPeriod in supplied daypart");
                // Add throws on duplicate ids, so a supplied list with two periods of the same id
                // raises an exception instead of returning a period.
                Dictionary<int, Period> dict = new Dictionary<int, Period>();
                foreach ( Period p in dayParts )
                {
                    dict.Add( p.Id, p );
                }
                Period retVal = HelperFunctions.FindCurrentPeriod( dict );
                return Debout.WriteFunctionReturning<Period>("CurrentPeriod in supplied daypart", retVal);
            }
        }
		public IList<MainScreenMessage> MainScreenMessages
		{
			get { return _userMessages.LoadMainScreenUserMessage(); }
		}
		public IList<BreakReminderMessage> BreakReminderMessages
		{
			get { return _userMessages.LoadBreakReminderMessage(); }
		}
		public IList<WaiveBreakMessage> WaiveBreakMessages
		{
			get { return _userMessages.LoadWaiveBreakMessage(); }
		}
		public IList<ClockInMessage> ClockInMessages
		{
			get { return _userMessages.LoadClockInMessage(); }
		}
		public IList<GuestCheckMessage> GuestCheckMessages
		{
			get { return _userMessages.LoadGuestCheckMessage(); }
		}

	    private IDictionary<string, string> m_AlohaSettings = null;
        public IDictionary<string, string> AlohaSettings
        {
            get
            {

                // Built once from the ini settings and kept until FenviviaStopped clears it.
                if (null == m_AlohaSettings)
                {
                    m_AlohaSettings = new Dictionary<string, string>();
                    AtgSetting alohaisettings = AtgSettings.Instance.AlohaIniSettings;
                    foreach ( string key in alohaisettings.GetSettingKeys() )
                    {
                        m_AlohaSettings.Add( key, alohaisettings.GetStringValue( key ) );
                    }
                }
                return m_AlohaSettings;
            }
        }
		/// <summary>
		/// Walks every queue without stopping at a match, so a later queue with the same id
		/// replaces an earlier name. Returns an empty string when none match.
		/// </summary>
		public String GetQueueName( Int32 queueId )
		{
			Debout.WriteFunctionStart( "GetQueueName", queueId );
			String retVal = "";
			try
			{
				FenviviaEnum enumQueues = _fenviviaDepot.GetEnum( (int)COMEnums.BOH_QUEUE );
				// The inner catch keeps any name found before an enumeration error; the outer one
				// covers failure to obtain the enumeration.
				try
				{
					FenviviaObject fenviviaQueue = enumQueues.First();
					while ( null != fenviviaQueue )
					{
						Int32 id = fenviviaQueue.GetLongVal( "ID" );
						if ( id == queueId )
						{
							Debout.Write( "Found matching queue with ID {0}", queueId );
							retVal = fenviviaQueue.GetStringVal( "NAME" );
						}
						else
						{
							Debout.Write( "Found queue that did not match, ID = {0}", id );
						}

						fenviviaQueue = enumQueues.Next();
					}

				}
				catch ( System.Exception ex )
				{
					Debout.WriteException( "GetQueueName Internal", ex, "GetQueueName", 1928 );
				}

				Debout.Write( "Done looping through queues, name = {0}", retVal );
			}
			catch ( System.Exception ex )
			{
				Debout.WriteException( "GetQueueName", ex, "GetQueueName", 1936 );
			}
            return Debout.WriteFunctionReturning<String>("GetQueueName", retVal);
		}

        private UserInterfaceHelper _userInterfaceHelper = null;
        /// <summary>
        /// Created on first use and shared with ExposeRemotingObjects, so the returned helper is
        /// the same object published over remoting. The cast needs the current writer to be a
        /// DeboutWriter.
        /// </summary>
        public UserInterfaceHelper GetUserInterfaceHelper()
        {
            if ( null == _userInterfaceHelper )
            {
                _userInterfaceHelper = UserInterfaceHelper.CreateObject((DeboutWriter)Debout) as UserInterfaceHelper;
            }
            return _userInterfaceHelper;
        }
        #endregion

        #region The good stuff

        #region Remoting

        /// <summary>
        /// create the ATG_Terminal TCP channel.
        /// </summary>
        /// <returns></returns>
        public Boolean CreateRemotingChannel()
        {
            // Registers the ATG_Terminal channels through TwoWaysServerTerminal. Any exception,
            // including a channel that already exists, is swallowed and reported only as false.
            try
            {
                TwoWaysServerTerminal.CreateChannels(7788, "ATG_Terminal", true, Debout);
                return true;
            }
            catch (Exception)
            {
                // we can be here because the remoting channel has already been created
            }
            return false;
        }

        /// <summary>
        /// remove all ATG_Terminal channels.
        /// </summary>
        /// <returns></returns>
        public Boolean UnRegisterRemotingChannel()
        {
            try
            {
                // RegisteredChannels returns an array, so unregistering inside the loop does not
                // disturb the iteration. Any failure yields false.
                foreach (IChannel channel in ChannelServices.RegisteredChannels)
                {
                    if (channel.ChannelName == "ATG_Terminal")
                        ChannelServices.UnregisterChannel(channel);
                }
                return true;
            }
            catch (Exception)
            {
            }

            return false;

        }

        /// <summary> 
        /// IsRemotingOn flag - set to true when we begin remoting
        /// </summary>
        static private Boolean IsRemotingOn
        {
            // Read and written only inside work items on the one-thread remoting pool, so its
            // checks and updates never overlap.
            get
            {
                return _isRemoting;
            }
            set
            {
                _isRemoting = value;
                Debout.Write( 3, "Setting IsRemoting to {0}", _isRemoting );
            }
        }

        /// <summary>
        /// BeginRemoting
        /// called when Fenvivia starts; exposes the remoting objects once on the remoting thread pool.
        /// </summary>
        private void BeginRemoting()
        {
            Debout.WriteFunctionStart("BeginRemoting");
            // The lock covers only the queuing. The work itself runs later on the remoting pool
            // thread, after this method has returned.
            lock (_remotingLock)
            {
                SmtThreadPoolForRemotingOnly.QueueWorkItem(() =>
                    {
                        try
                        {
                            // Guarded so that a second POS start does not publish the objects
                            // again.
                            if (!IsRemotingOn) // only start this once when Fenvivia is starting up
                            {
                                Debout.Write("IsRemotingOn was false, starting remoting");
                                ExposeRemotingObjects();
                                IsRemotingOn = true;
                            }
                            else
                            {
                                Debout.Write(2, "IsRemoting was true, not restarting remoting");
                            }
                        }
                        catch ( Exception ex )
                        {
                            Debout.WriteException( "BeginRemoting", ex, "BeginRemoting", 2044 );
                        }
                    });
            }

            Debout.WriteFunctionEnd("BeginRemoting");
        }

        /// <summary>
        /// Publishes this object and the UserInterfaceHelper as server activated remote objects.
        /// </summary>
        private void ExposeRemotingObjects()
        {
            Debout.WriteFunctionStart("ExposeRemotingObjects");
            try
            {
                // Publishes the singleton and the helper under fixed URIs. A failure is logged,
                // and IsRemotingOn is still set to true afterwards.
                TwoWaysServerTerminal.StartServerActivateRemoteObject(Instance, "AtgFOHConnect.rem");
                if (null == _userInterfaceHelper)
                {
                    Debout.Write(2, "Creating _userInterfaceHelper");
                    _userInterfaceHelper = UserInterfaceHelper.CreateObject( (DeboutWriter)Debout ) as UserInterfaceHelper;
                }
                TwoWaysServerTerminal.StartServerActivateRemoteObject( _userInterfaceHelper, "AtgFOHConnect.UserInterfaceHelper.rem" );
            }
            catch (Exception ex)
            {
                Debout.WriteException("ExposeRemotingObjects", ex, "ExposeRemotingObjects", 2072);
            }
            Debout.WriteFunctionEnd("ExposeRemotingObjects");
        }

        /// <summary>
        /// EndRemoting
        /// called when Fenvivia stops; only clears the remoting flag.
        /// The channels are not unregistered, because all inflight requests would fail;
        /// the GC needs to kill the remote to ensure that all inflight requests are honored.
        /// </summary>
        private void EndRemoting()
        {
            Debout.WriteFunctionStart("EndRemoting");
            // Queued on the same single-thread pool as BeginRemoting, so a stop never runs ahead
            // of a start queued before it.
            lock (_remotingLock)
            {
                SmtThreadPoolForRemotingOnly.QueueWorkItem(() =>
                    {
                        try
                        {
                            if (IsRemotingOn)
                            {
                                Debout.Write("IsRemotingOn is true, disconnecting");
                                IsRemotingOn = false;
                                // the remote object will die when the GC gets done with it.
                            }
                            else
                            {
                                Debout.Write(2, "IsRemotingOn was false, no need to stop");
                            }
                        }
                        catch ( Exception ex )
                        {
                            Debout.WriteException( "EndRemoting", ex, "EndRemoting", 2111 );
                        }
                    }
                );
            }

            Debout.WriteFunctionEnd("EndRemoting");
        }

        private static bool _isRemoting = false;

        #endregion

        #region ...
        /// <summary>
        /// Throws if read before FenviviaStarted has loaded queue definitions.
        /// </summary>
        public IList<QueueDefinition> QueueDefinitions
        {
            get { return new List<QueueDefinition>(m_QueueDefinitions.Values); }
        }
        public QueueDefinition FindQueueDefinition( int queueDefinitionId )
        {
            return HelperFunctions.FindQueueDefinitionById( queueDefinitionId, m_QueueDefinitions );
        }
        #endregion

        #region licensing
        public int License
        {
            get
            {
                try
                {
                    // Looks up the licensing interface on each read. Returns -1 when the POS does
                    // not provide it or the call fails.
                    SybeDorGetAlohaLicense licenseObj = AlohaConnectFactory.GetARadApi<SybeDorGetAlohaLicense>();
                    if ( null == licenseObj )
                    {
                        Debout.Write( LogSeverityLevel.Info, "This version of Fenvivia does not support the SybeDorGetAlohaLicense interface; license information will be unavailable to ATG" );
                    }
                    else
                    {
                        return licenseObj.GetHaspCode();
                    }
                }
                catch ( System.Exception ex )
                {
                    Debout.WriteException( "get_License", ex, "License", 2153 );
                }
                return -1;
            }
        }

        public int NumLicensedTerminals
        {
            get
            {
                try
                {
                    // Same lookup and -1 fallback as License, asking for the number of licensed
                    // terminals.
                    SybeDorGetAlohaLicense licenseObj = AlohaConnectFactory.GetARadApi<SybeDorGetAlohaLicense>();
                    if ( null == licenseObj )
                    {
                        Debout.Write( LogSeverityLevel.Info, "This version of Fenvivia does not support the SybeDorGetAlohaLicense interface; license information will be unavailable to ATG" );
                    }
                    else
                    {
                        return licenseObj.GetNumberLicensedTerminals();
                    }
                }
                catch ( System.Exception ex )
                {
                    Debout.WriteException( "get_NumLicensedTerminals", ex, "NumLicensedTerminals", 2177 );
                }
                return -1;
            }
        }
        #endregion

        #region More good stuff? 
        public IList<TenderGroupTenders> TenderGroupTenders
        {
            get { return new List<TenderGroupTenders>(m_TenderGroupTenders.Values); }
        }
        public TenderGroupTenders FindTenderGroupTender( int id )
        {
            return HelperFunctions.FindTenderGroupTendersById( id, m_TenderGroupTenders );
        }
        public IList<Tax> Taxes
        {
            get { return new List<Tax>(m_Taxes.Values); }
        }
        public Tax FindTax( int id )
        {
            return HelperFunctions.FindTaxById( id, m_Taxes );
        }

        #endregion

        #endregion

        #endregion

        #region #13283 private implementation for UpdateItemAvailability

        /// <summary>
        /// Neither argument is read, so an end of day from any terminal stops availability updates.
        /// </summary>
        private void _endOfDayWrapper_EndOfDay( int termId, bool isMaster )
        {
            Debout.Write( "Setting _eodFired" );
            // FenviviaStarted resets this flag. After end of day, availability updates are
            // ignored until the POS starts again.
            _eodFired = true;
        }

        internal void UpdateItemAvailability( int termId, int itemId, int numberAvailable, bool isAvailable, DateTime timeStamp )
        {
            try
            {
                Debout.WriteFunctionStart( 3, "UpdateItemAvailability", termId, itemId, numberAvailable, isAvailable, timeStamp );
                // After end of day, availability updates are dropped until FenviviaStarted clears
                // the flag.
                if ( _eodFired )
                {
                    Debout.Write( 3, "EOD fired, skipping update" );
                    return;
                }
                Item changedItem = FindItem( itemId );

                // Applies an update only when its timestamp is newer than the item's last one, so
                // updates that arrive out of order cannot overwrite newer counts. For example,
                // with LastUpdate at 10:00:05, an update stamped 10:00:03 is skipped. The cached
                // item is changed in place and reported at once, outside the batched system event
                // path.
                if ( null != changedItem && DateTime.Compare( timeStamp, changedItem.LastUpdate ) > 0 )
                {
                    changedItem.LastUpdate = timeStamp;
                    changedItem.NumberAvailable = numberAvailable;
                    changedItem.IsAvailable = isAvailable;

                    ConfigurationObjectChangedArgs args = new ConfigurationObjectChangedArgs( TelteBex.ConfigDataTypes.Item, itemId );
                    RaiseConfigurationObjectChanged( new ConfigurationObjectChangedArgs[] { args } );
                }
                else
                {
                    // This branch covers both an unknown item id and a known item whose timestamp
                    // is not newer.
                    Debout.WriteCustom( "UpdateItemAvailability", "Item with id {0} was not found", itemId );
                }
            }
            catch ( Exception ex )
            {
                Debout.WriteException( "UpdateItemAvailability", ex, "UpdateItemAvailability", 2249 );
            }
            finally
            {
                Debout.WriteFunctionEnd( 3, "UpdateItemAvailability" );
            }
        }

        private void RaiseConfigurationObjectChanged( List<ConfigurationObjectChangedArgs> argsList )
        {
            // Converts the batch list to an array so the same array can be handed to every
            // subscriber.
            RaiseConfigurationObjectChanged( argsList.ToArray() );
        }

        private void RaiseConfigurationObjectChanged( ConfigurationObjectChangedArgs[] args )
        {
            Debout.WriteFunctionStart( "RaiseConfigurationObjectChanged", args );
            try
            {
                if ( null != ConfigurationObjectChanged )
                {
                    Delegate[] delegateList = ConfigurationObjectChanged.GetInvocationList();
                    foreach ( Delegate del in delegateList )
                    {
                        ConfigurationObjectChangedDel handler = (ConfigurationObjectChangedDel)del;
                        // Each subscriber's call goes to _readyPool as its own work item, with the
                        // handler passed as state. A throwing subscriber is removed from the
                        // event.
                        _readyPool.QueueWorkItem( delegate( ConfigurationObjectChangedDel d )
                        {
                            Debout.WriteFunctionStartCustom( "AlohaEntitiesEvent", "ConfigurationObjectChanged", args );
                            try
                            {
                                d( args ); // invokes this receiver's handler
                            }
                            catch ( Exception e )
                            {
                                Debout.WriteCustom( "AlohaEntitiesEvent", "Exception while raising ConfigurationObjectChanged, likely disconnected client. " + e.Message );
                                if ( null != e.InnerException )
                                {
                                    Debout.WriteCustom( "AlohaEntitiesEvent", "Exception while raising ConfigurationObjectChanged, likely disconnected client. Inner" + e.InnerException.Message );
                                }
                                ConfigurationObjectChanged -= d; // detach all event handlers of this receiver
                            }
                            finally
                            {
                                Debout.WriteFunctionEndCustom( "AlohaEntitiesEvent", "ConfigurationObjectChanged" );
                            }
                        } , handler ); // send the new config
                        // The pause follows each queued subscriber, so the caller is held about
                        // 100 ms per subscriber. With five subscribers it returns after roughly
                        // half a second.
                        Thread.Sleep( 100 ); // let items going over slower than normal hit the AtgClients instead of all items going over at once
                    }
                }
            }
            catch ( Exception ex )
            {
                Debout.WriteException( "RaiseConfigurationObjectChanged", ex, "RaiseConfigurationObjectChanged", 2303 );
            }
            finally
            {
                Debout.WriteFunctionEnd( "RaiseConfigurationObjectChanged" );
            }
        }
        #endregion
        

        #region .E  Misc

        public IList<MultiCurrency> MultiCurrencies
        {
            get { return new List<MultiCurrency>(m_MultiCurrencies.Values); }
        }
        public MultiCurrency FindMultiCurrency( int id )
        {
            return HelperFunctions.FindMultiCurrencyById( id, m_MultiCurrencies );
        }
        public IList<QuantityPricedItem> QuantityPricedItems
        {
            get { return new List<QuantityPricedItem>(m_QuantityPricedItems.Values); }
        }
        /// <summary>
        /// Takes a long id, unlike the other lookups, and passes it as is to the helper.
        /// </summary>
        public QuantityPricedItem FindQuantityPricedItem( long itemId )
        {
            return HelperFunctions.FindQuantityPricedItemById( itemId, m_QuantityPricedItems );
        }
        #endregion

        #region .I
        public IList<QuickComboPromotion> QuickComboPromos
        {
            get { return new List<QuickComboPromotion>(m_QuickComboPromotions.Values); }
        }
        public QuickComboPromotion FindQuickComboPromo( int quickComboPromoId )
        {
            return HelperFunctions.FindQuickComboPromotion( quickComboPromoId, m_QuickComboPromotions );
        }
        #endregion

        #region .P
        public void PrintAllOpenChecks( int termId )
        {
            try
            {
                // A null result from FindTerminalOps makes the next line throw, and the catch then
                // logs it.
                ITerminalOps termOps = FindTerminalOps( termId );
                IList<ICheckOps> checks = termOps.GetAllChecks();

                foreach ( var check in checks )
                {
                    // A check is printed only when it has no unordered items. CloseCheckOps runs
                    // for every check either way. An exception ends the loop and leaves the
                    // remaining checks untouched.
                    if ( !check.AreUnorderedItemsOnCheck() )
                    {
                        check.PrintCheck();
                        Debout.Write( "PrintAllOpenChecks is printing this check ({0})", check.Id );
                    }
                    termOps.CloseCheckOps( check );
                }
            }
            catch ( Exception ex )
            {
                Debout.WriteException( "PrintAllOpenChecks", ex, "PrintAllOpenChecks", 2374 );
            }
        }
        #endregion

        #region .S
        public IList<Screen> Screens
        {
            get { return new List<Screen>(m_Screens.Values); }
        }
        public Screen FindScreen( int screenId )
        {
            return HelperFunctions.FindScreen( screenId, m_Screens );
        }
        public IList<HouseAccount> HouseAccounts
        {
            get { return new List<HouseAccount>(m_HouseAccounts.Values); }
        }
        public HouseAccount FindHouseAccount( int houseAccountId )
        {
            return HelperFunctions.FindHouseAccountById( houseAccountId, m_HouseAccounts );
        }
        public IList<Surcharge> Surcharges
        {
            get { return new List<Surcharge>(m_Surcharges.Values); }
        }
        public Surcharge FindSurcharge( int surchargeId )
        {
            return HelperFunctions.FindSurcharge( surchargeId, m_Surcharges );
        }
        public AtgResult GetMenuItemPrice( Item item, out Boolean isFound, out Double price )
        {
            Debout.WriteFunctionStart( 2, "GetMenuItemPrice", item );
            AtgResult retVal = new AtgResult();
            // The interface is fetched outside the try, so a failure there reaches the caller. The
            // out values are set before the try, so they are defined on every path.
            var iArad = AlohaConnectFactory.GetARadApi<IARadCheckItems>();
            isFound = false;
            price = 0.0;
            try
            {
                // Passes zero for both the submenu and the index arguments. A COMException is
                // turned into the returned result by HandleExceptionResult; any other exception
                // returns a new result built from it.
                price = iArad.GetMenuItemPrice( (int)item.Id, 0, 0, out isFound );
            }
            catch ( System.Runtime.InteropServices.COMException comEx )
            {
                AlohaConnectError.HandleExceptionResult( "GetMenuItemPrice", retVal, comEx );
            }
            catch ( Exception ex )
            {
                Debout.WriteException( "GetMenuItemPrice not supported in this version of POS", ex, "GetMenuItemPrice", 2429 );
                return new AtgResult( ex );
            }
            return Debout.WriteFunctionReturning<AtgResult>( 2, "GetMenuItemPrice", retVal);
        }
        public AtgResult GetMenuItemPrice( Item item, Submenu submenu, out Boolean isFound, out Double price )
        {
            Debout.WriteFunctionStart( 2, "GetMenuItemPrice", item, submenu );
            AtgResult retVal = new AtgResult();
            var iArad = AlohaConnectFactory.GetARadApi<IARadCheckItems>();
            isFound = false;
            price = 0.0;
            try
            {
                // A positive PanelId sends the submenu id with index zero and skips the search
                // through the submenu's items.
                if ( submenu.PanelId > 0 ) // a compass 2K panel work around - the quickitems( MenuItem object ) in this site did not match the submenu being shown
                {
                    price = iArad.GetMenuItemPrice( (int)item.Id, submenu.Id, 0, out isFound );
                }
                else // the normal way all other sites should follow
                {
                    SubmenuItem submenuItem = null;
                    // Takes the first submenu entry whose item id matches. If none matches, the
                    // method returns an error result with isFound false and price zero, without
                    // calling the POS.
                    foreach ( SubmenuItem subItem in submenu.SubmenuItems )
                    {
                        if ( subItem.Item.Id == item.Id )
                        {
                            submenuItem = subItem;
                            break;
                        }
                    }
                    if ( null == submenuItem )
                    {
                        return new AtgResult( -1L, "Item not found in submenu", "Item must be configured in submenu", false );
                    }
                    // Index is one-based here and the POS call takes a zero-based position; for
                    // example, an entry with Index 3 is sent as 2.
                    price = iArad.GetMenuItemPrice( (int)submenuItem.Item.Id, submenu.Id, submenuItem.Index - 1, out isFound );
                }
            }
            catch ( System.Runtime.InteropServices.COMException comEx )
            {
                AlohaConnectError.HandleExceptionResult( "GetMenuItemPrice", retVal, comEx );
            }
            catch ( Exception ex )
            {
                Debout.WriteException( "GetMenuItemPrice not supported in this version of POS", ex, "GetMenuItemPrice", 2479 );
                return new AtgResult( ex );
            }
            return Debout.WriteFunctionReturning<AtgResult>( 2, "GetMenuItemPrice", retVal );
        }


        public Int32 GetCurrentCheckId()
        {
            Debout.WriteFunctionStart( "GetCurrentCheckId" );
            Int32 retVal = -1;
            try
            {
                // Follows the chain from the first local state object to its current check
                // enumeration. Any exception along the way leaves the default -1 as the result.
                IFenviviaDepot fenviviaStuff = AlohaConnectFactory.GetFenviviaDepot();
                IFenviviaEnum enumLocals = fenviviaStuff.GetEnum( (int)COMEnums.COMLOCAL_STATE_ENUM );
                IFenviviaObject locals = enumLocals.First();
                IFenviviaEnum enumChecks = locals.GetEnum( (int)COMEnums.COMLOCALSTATE_CURRENT_CHECK );
                IFenviviaObject checks = enumChecks.First();
                retVal = checks.GetLongVal( "ID" );
            }
            catch ( System.Exception ex )
            {
                Debout.WriteException( "GetCurrentCheckId", ex, "GetCurrentCheckId", 2506 );
            }
            return Debout.WriteFunctionReturning<Int32>( "GetCurrentCheckId", retVal );
        }

        public AtgResult CheckItemPrices()
        {
            Debout.WriteFunctionStart( "CheckItemPrices" );
            AtgResult result = new AtgResult();
            try
            {
                // Queues the scan on the system event pool and returns at once. The result reports
                // only a failure to queue, never the outcome of the scan.
                _SystemEventPool.QueueWorkItem(new Amib.Threading.Action(CheckItemPricesThread));

            }
            catch (System.Exception ex)
            {
                result = new AtgResult(ex);
                Debout.WriteException("CheckItemPrices", ex, "CheckItemPrices", 2522);
            }
            finally
            {
                Debout.WriteFunctionReturning<AtgResult>("CheckItemPrices", result);
            }

            return result;
        }

        public AtgResult SetObjectAttribute( Int32 objectClassId, Int32 objectId, String name , String value)
        {
            Debout.WriteFunctionStart( "SetObjectAttribute", objectClassId, objectId, name, value );
            AtgResult retVal = new AtgResult();
            var iFuncs = AlohaConnectFactory.GetFenviviaFuncs();
            try
            {
                // Only COMException is caught; any other exception reaches the caller.
                iFuncs.SetObjectAttribute( objectClassId, objectId, name, value );
            }
            catch ( System.Runtime.InteropServices.COMException comEx )
            {
                AlohaConnectError.HandleExceptionResult( "SetObjectAttribute", retVal, comEx );
            }
            return Debout.WriteFunctionReturning<AtgResult>( "SetObjectAttribute", retVal);
        }

        public AtgResult GetObjectAttribute( Int32 objectClassId, Int32 objectId, String name, out String value )
        {
            Debout.WriteFunctionStart( "GetObjectAttribute", objectClassId, objectId, name );
            AtgResult retVal = new AtgResult();
            var iFuncs = AlohaConnectFactory.GetFenviviaFuncs();
            // The value starts as an empty string, so a COM failure returns an empty value
            // together with the error result.
            value = String.Empty;
            try
            {
                value = iFuncs.GetObjectAttribute( objectClassId, objectId, name );
                Debout.Write("Got value: {0}", value);
            }
            catch ( System.Runtime.InteropServices.COMException comEx )
            {
                AlohaConnectError.HandleExceptionResult( "GetObjectAttribute", retVal, comEx );
            }
            return Debout.WriteFunctionReturning<AtgResult>( "GetObjectAttribute", retVal);
        }
        private void CheckItemPricesThread()
        {
            Debout.WriteFunctionStart("CheckItemPricesThread");
            
            try
            {
                var changedArgs = new List<ConfigurationObjectChangedArgs>();

                    // Compares each cached item with the price the depot reports and changes the
                    // cached item in place when they differ by more than 0.00001. For example,
                    // 4.99 against 4.989995 differs by 0.000005 and is left alone, while 4.99
                    // against 5.49 is updated and reported.
                    foreach (Item item in m_Items.Values)
                    {
                        try
                        {
                            var findItem = _fenviviaDepot.FindObjectFromId(176, (int)item.Id);
                            var itemFound = findItem.First(); 
                            Double price = itemFound.GetDoubleVal("PRICE");
                            if (Math.Abs(item.Price  - price) > 0.00001)
                            {
                                item.Price = price;
                                changedArgs.Add(new ConfigurationObjectChangedArgs(TelteBex.ConfigDataTypes.Item, (int)item.Id));
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure for one item is logged and the scan moves on to the next
                            // item.
                            Debout.WriteException("CheckItemPricesThread.foreach", ex, "CheckItemPricesThread", 2590);
                        }
                        // Yields the rest of the time slice after each item so other threads can
                        // run during a long scan.
                        Thread.Sleep(0); // let others get messages
                    }

                    if (changedArgs.Count > 0)
                    {
                        Debout.Write("CheckItemPricesThread found {0} updates", changedArgs.Count);
                        RaiseConfigurationObjectChanged(changedArgs);
                    }
                    else
                    {
                        Debout.Write("CheckItemPricesThread, no prices changed.");
                    }
            }
            catch (Exception ex)
            {
                Debout.WriteException("CheckItemPricesThread", ex, "CheckItemPricesThread", 2607);
            }
            finally
            {
                Debout.WriteFunctionEnd("CheckItemPricesThread");
            }
        }

        #endregion

        #region .private
        /// <summary> 
        /// _remotingLock     
        /// Lock serializing BeginRemoting and EndRemoting
        /// </summary>
        static private Object _remotingLock = new Object();

        #endregion

        /// <summary>
        /// _heartBeatService - the AtgConnectService, a wrapper class to run our _heartBeatThread
        /// </summary>
        private AtgConnectService _heartBeatService = null;
        /// <summary>
        /// _heartBeatThread - a thread that heart beats the AtgConnectService - heart beats all the event sinks
        /// </summary>
        private WorkerThread _heartBeatThread = null;
        /// <summary>
        /// Gets set to true when Fenvivia raises its EOD event
        /// </summary>
        private bool _eodFired;

    }
}
