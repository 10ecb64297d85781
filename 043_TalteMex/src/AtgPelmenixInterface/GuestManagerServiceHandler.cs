/*
 * Connects a host to a guest-manager service over WCF, follows table and party state from it, and
 * raises open, move and remove table events. OpenChannel registers the client contracts, starts
 * discovery through a shared service registry and hooks the discovery events. When discovery
 * reports the guest-manager service at the recorded server URI, SetupGuestManagerCallbacks
 * subscribes under a lock, loads all tables and attaches the callback handlers. Tables from the
 * initial load and from later callbacks both go through HandleTableEvents, which checks the
 * Statuses and GuestTables dictionaries to decide which event to raise. ExtractTableEventArgs
 * fills those events with party, loyalty, phone and server details queried from the service, and a
 * separate texting connection sends SMS messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SybeDorGuestIntegratedInterface;
using AtgConnect;
using Melbevia.Platform.WcfTransport;
using Melbevia.Platform.WcfTransport.Client;
using Melbevia.Platform.WcfTransport.Server;
using Melbevia.Platform.WcfTransport.Management;
using Melbevia.Platform.WpfShell;
using GuestManagerCommon;
using System.Threading;
using System.ServiceModel;
using TelteBex;
using GuestManagerServices;
using Melbevia.Platform.Logging;

namespace AtgPelmenixInterface
{
    /// <summary>
    /// Holds the discovery, subscription and table state for one guest-manager connection, and
    /// exposes table changes through the OpenTableEvent, MoveTableEvent and RemoveTableEvent
    /// events.
    /// </summary>
    public class GuestManagerServiceHandler : MarshalByRefObject, IGuestModuleInterface
    {
        /// <summary>
        /// Serializes SetupGuestManagerCallbacks, because the ServerAvailable and
        /// NewServerAvailable notifications can both lead to a subscription attempt.
        /// </summary>
        private System.Object subscriptionLock = new Object();
        /// <summary>
        /// Last status seen for each table number. A table not yet present counts as
        /// TableStatus.Unknown, so the first Seated report for it is treated as a change.
        /// </summary>
        private Dictionary<int, TableStatus> Statuses = new Dictionary<int, TableStatus>();
        /// <summary>
        /// Maps a party id to the table number it was last seen at, so HandleTableEvents can tell a
        /// move apart from a new seating.
        /// </summary>
        private Dictionary<long, int> GuestTables = new Dictionary<long, int>();
        private string nicAddress;
        private string serverTransport;
        private int serverDiscoveryPort;
        private int serverLiveSeconds;

        private GenericActivator<IGuestManagerService> serverActivator;
        private Uri serverUri;
        /// <summary>
        /// Stays true until the callback handlers are attached once. Later subscriptions rebuild
        /// the channel factory instead of attaching the handlers again.
        /// </summary>
        private bool firstSubscription = true;

        public Thread gmEventThread;

        private delegate void UpdateDelegate();

        private bool bgmEventThreadRunning;

        private Queue<DistributedEventArgs> gmEventQueue;

        private AutoResetEvent gmWaitEvent;

        private ILogWriter debout;

        private WebTextingConnection TextConnection;

        /// <summary>
        /// Reads the interface address and port from settings. Transport and alive interval are
        /// fixed values here: net.tcp and 30 seconds.
        /// </summary>
        private void LoadSettings( AtgSetting settings )
        {
            nicAddress = settings.GetStringValue( "GMService.ip" );
            serverTransport = "net.tcp";
            serverDiscoveryPort = settings.GetIntValue( "GMService.port", 22769 );
            serverLiveSeconds = 30;

            // Needs debout already assigned, which is why the constructor sets debout before
            // calling LoadSettings.
            TextConnection = new WebTextingConnection( debout, settings );
        }

        private void Log( string s )
        {
            debout.Write( s );
        }

        public GuestManagerServiceHandler( ILogWriter deb, AtgSetting settings )
        {
            debout = deb;
            LoadSettings( settings );
        }

        private bool _connected;

        public bool Connected
        {
            get { return _connected; }
        }

        private WcfServiceRegistry serviceRegistry;

        /// <summary>
        /// Returns true only when the URI resolves, the service registry and discovery start, and
        /// the discovery callbacks are hooked. Any exception is logged and yields false, leaving
        /// serverActivator unset.
        /// </summary>
        public bool OpenChannel()
        {
            debout.WriteFunctionStart( "OpenChannel" );
            bool rval = false;
            try
            {
                // The transport logs through the Melbevia logging factory, which needs a provider first.
                LoggingFactory.InitializeLogging( "MelbeviaPlatformLogging", "Melbevia.Platform.Logging.DotNetLoggingProvider" );
                Uri uri = UriResolver.ResolveUri( serverTransport, nicAddress, serverDiscoveryPort );
                if ( uri != null )
                {
                    // Takes the parent of the folder holding this assembly as the search path. For
                    // example, an assembly at C:\app\bin\x.dll gives C:\app.
                    string codebase = new Uri( System.Reflection.Assembly.GetExecutingAssembly().CodeBase ).LocalPath;
                    codebase = System.IO.Path.GetDirectoryName( codebase );
                    codebase = System.IO.Directory.GetParent( codebase ).ToString();
                    WcfClientRegistry.Instance.AssemblySearchPath = codebase;
                    WcfClientRegistry.Instance.BaseAddress = uri;
                    WcfClientRegistry.Instance.RegisterService( typeof( IRegistryServices ) );
                    WcfClientRegistry.Instance.RegisterService( typeof( IDiscoveryService ) );
                    WcfClientRegistry.Instance.RegisterService( "GuestManagerCommon", "GuestManagerCommon.IGuestManagerService" );
                    WcfClientRegistry.Instance.RegisterService( "GuestManagerCommon", "GuestManagerCommon.IGuestManagerSubscription" );
                    WcfClientRegistry.Instance.RegisterService( "GuestManagerCommon", "GuestManagerCommon.IGuestManagerCallback" );

                    // The && short-circuits, so the discovery callbacks are hooked only if URI
                    // management started. serverActivator is assigned only when both succeed.
                    if ( StartUriManagement() && SetupDiscoveryCallbacks() )
                    {
                        serverActivator = WcfClientRegistry.Instance.GetActivator<IGuestManagerService>();
                        rval = true;
                    }
                }
            }
            catch (Exception ex )
            {
                debout.WriteException("OpenChannel", ex, "OpenChannel", 105);
            }
            return debout.WriteFunctionReturning( "OpenChannel", rval );
        }

        /// <summary>
        /// Treats every table on the default site as a table event, so the dictionaries are primed
        /// and seated tables can raise open events right away. It rethrows, so a failure here
        /// aborts SetupGuestManagerCallbacks before Subscribe is called.
        /// </summary>
        private void InitializeTableStatus()
        {
            debout.WriteFunctionStart("InitializeTableStatus");

            try
            {
                List<Table> AllTables = serverActivator.Proxy.GetAllTables(serverActivator.Proxy.GetDefaultSiteId());
                foreach (Table t in AllTables)
                {
                    HandleTableEvents(t);
                }
            }
            catch (Exception e)
            {
                debout.WriteException("InitializeTableStatus", e, "InitializeTableStatus", 125);
                throw;
            }
            finally
            {
                debout.WriteFunctionEnd("InitializeTableStatus");
            }
        }

        /// <summary>
        /// Creates the registry only on its first call and returns true on every later call. This
        /// lets StartUriManagement and SetupDiscoveryCallbacks both call it without building a
        /// second registry.
        /// </summary>
        private bool InitializeServiceRegistry()
        {
            debout.WriteFunctionStart("InitializeServiceRegistry");
            bool rval = false;
            try
            {
                if (serviceRegistry == null)
                {
                    string codebase = new Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase).LocalPath;
                    codebase = System.IO.Path.GetDirectoryName(codebase);
                    codebase = System.IO.Directory.GetParent(codebase).ToString();
                    serviceRegistry =
                        new WcfServiceRegistry(serverTransport, nicAddress, serverDiscoveryPort);
                    serviceRegistry.AssemblySearchPath = codebase;
                    serviceRegistry.RegisterAssembly("094_MelbeviaPlatformWcfTransport",
                        Melbevia.Platform.WcfTransport.ServiceRegistryFilter.FilterNone);
                    rval = true;
                }
                else
                {
                    rval = true;
                }
            }
            catch (Exception e)
            {
                Log(e.Message);
            }
            return debout.WriteFunctionReturning("InitializeServiceRegistry", rval);
        }

        /// <summary>
        /// Fetches the singleton DiscoveryService, registers it with the DiscoveryBroker, applies
        /// the alive interval, starts URI management and then asks the server whether it is
        /// available. It returns false if the service or its activator is missing, or if anything
        /// throws.
        /// </summary>
        private bool StartUriManagement()
        {
            debout.WriteFunctionStart("StartUriManagement");

            bool rval = false;
            try
            {
                if (InitializeServiceRegistry())
                {
                    DiscoveryService discoveryService = serviceRegistry.GetSingletonService(typeof(DiscoveryService)) as DiscoveryService;
                    if (discoveryService != null)
                    {
                        DiscoveryBroker.Instance.RegisterInterface(discoveryService, typeof(IDiscoveryServiceNotifications));
                        // With LoadSettings fixing serverLiveSeconds at 30, this test passes. A
                        // zero or negative value would leave the service's own interval in place.
                        if (serverLiveSeconds > 0)
                        {
                            discoveryService.ServerAliveSeconds = serverLiveSeconds;
                        }
                        discoveryService.StartUriManagement();
                        GenericActivator<IDiscoveryService> discoveryServiceActivator = WcfClientRegistry.Instance.GetActivator<IDiscoveryService>();
                        if (discoveryServiceActivator != null)
                        {
                            // Asks the server to announce itself. That announcement is what later
                            // drives the ServerAvailable handlers.
                            discoveryServiceActivator.Proxy.OnIsServerAvailable();
                            rval = true;
                        }
                        else
                        {
                            Log("Unable to get Discovery Service activator");
                        }
                    }
                    else
                    {
                        Log("Unable to get Discovery Service");
                    }
                }
            }
            catch (Exception e)
            {
                Log(e.Message);
            }
            return debout.WriteFunctionReturning("StartUriManagement", rval);
        }

        /// <summary>
        /// Attaches the three discovery handlers to the same singleton DiscoveryService used by
        /// StartUriManagement.
        /// </summary>
        private bool SetupDiscoveryCallbacks()
        {
            debout.WriteFunctionStart("SetupDiscoveryCallbacks");

            bool rval = false;
            try
            {
                if (InitializeServiceRegistry())
                {
                    DiscoveryService discoveryService = serviceRegistry.GetSingletonService(typeof(DiscoveryService)) as DiscoveryService;
                    if (discoveryService != null)
                    {
                        discoveryService.ServiceStatusChanged += new EventHandler<ServiceStatusEventArgs>(discoveryService_ServiceStatusChanged);
                        discoveryService.NewServerAvailable += new EventHandler<ServerAvailableEventArgs>(discoveryService_NewServerAvailable);
                        discoveryService.ServerAvailable += new EventHandler<ServerAvailableEventArgs>(discoveryService_ServerAvailable);
                        rval = true;
                    }
                    else
                    {
                        Log("Unable to get discovery service");
                    }
                }
            }
            catch (Exception e)
            {
                Log(e.Message);
            }
            return debout.WriteFunctionReturning("SetupDiscoveryCallbacks", rval);
        }

        /// <summary>
        /// Repeated availability notices only lead to a subscription attempt while no subscription
        /// is active. Once IsSubscribedGuestService is true, they are ignored.
        /// </summary>
        private void discoveryService_ServerAvailable(object sender, ServerAvailableEventArgs e)
        {
            if (!IsSubscribedGuestService)
            {
                discoveryService_NewServerAvailable(sender, e);
            }
        }

        /// <summary>
        /// Does nothing until discoveryService_ServiceStatusChanged has recorded serverUri, and
        /// then acts only when the announcing server matches it. The result of
        /// SetupGuestManagerCallbacks is not checked, and exceptions from EstablishDataConnection
        /// are swallowed.
        /// </summary>
        private void discoveryService_NewServerAvailable(object sender, ServerAvailableEventArgs e)
        {
            debout.Write("this.serverUri = {0}", this.serverUri);
            if (serverUri != null)
            {
                debout.Write("e.ServerUri = {0}", UriResolver.AdjustUriForScheme(e.ServerUri));
                if (UriResolver.AdjustUriForScheme(e.ServerUri) == serverUri)
                {
                    SetupGuestManagerCallbacks();
                    try
                    {
                        serverActivator.Proxy.EstablishDataConnection();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        private void discoveryService_ServiceStatusChanged(object sender, ServiceStatusEventArgs e)
        {
            debout.WriteFunctionStart("discoveryService_ServiceStatusChanged");
            String neededServiceName = typeof(IGuestManagerService).FullName;
            debout.Write("neededServiceName = {0}", neededServiceName);
            debout.Write("Received Service Name = {0}", e.ServiceName);
            if (e.ServiceName == typeof(IGuestManagerService).FullName)
            {
                UriBuilder tmpUri = new UriBuilder(e.ServerUri);
                tmpUri.Path = String.Empty;
                serverUri = tmpUri.Uri;
            }
            debout.WriteFunctionEnd("discoveryService_ServiceStatusChanged");
        }

        /// <summary>
        /// Builds a handler that only logs: it writes the name n and the runtime type of the event
        /// arguments, passing l as the first argument of Write.
        /// </summary>
        private EventHandler<T> LoggingEventHandler<T>(int l, string n) where T : EventArgs
        {
            debout.Write(l, "EventHandler created for {0}", n);
            return delegate(object sender, T args)
            {
                debout.Write(l, "In event handler {0}", n);
                debout.Write(l, "args.GetType().FullName == {0}", args.GetType().FullName);
            };
        }
        private bool IsSubscribedGuestService;

        /// <summary>
        /// Runs under subscriptionLock and returns true at once if already subscribed; that early
        /// return skips the closing log entry. Otherwise it starts the event thread once, primes
        /// table state, attaches or rebuilds the callbacks, sets a 40-second operation timeout and
        /// subscribes. Exceptions are logged and give false.
        /// </summary>
        private bool SetupGuestManagerCallbacks()
        {
            debout.WriteFunctionStart("SetupGuestManagerCallbacks");
            bool rval = false;

            lock (subscriptionLock)
            {
                try
                {
                    if (IsSubscribedGuestService)
                    {
                       return true;
                    }
                    GenericActivator<IGuestManagerSubscription> activator =
                        WcfClientRegistry.Instance.GetActivator<IGuestManagerSubscription>();
                    if (activator != null && !activator.ServerIsInDoubt)
                    {
                        // The thread is created only once per handler. Later subscriptions reuse
                        // it.
                        if (gmEventThread == null)
                        {
                            gmEventThread = new Thread(new ThreadStart(ProcessCallbackEvents));
                            gmEventThread.Name = "GM Event Thread";
                            gmEventThread.Start();
                        }
                        GenericDuplexActivator<IGuestManagerSubscription, GuestManagerCommon.GuestManagerCallback> duplexActivator =
                            WcfClientRegistry.Instance.GetActivator<IGuestManagerSubscription, GuestManagerCommon.GuestManagerCallback>();
                        debout.Write("duplexActivator == null == {0}", duplexActivator == null);
                        if (duplexActivator != null)
                        {
                            // Runs before the handlers are attached. If it throws,
                            // firstSubscription stays true and the next attempt still attaches
                            // them.
                            InitializeTableStatus();
                            debout.Write("firstSubscription == {0}", firstSubscription);
                            if (firstSubscription)
                            {
                                GuestManagerCommon.GuestManagerCallback cbo = duplexActivator.CallbackObject;
                                cbo.ReservationEventReceived +=
                                    new EventHandler<ReservationEventArgs>(LoggingEventHandler<ReservationEventArgs>(1, "ReservationEventReceived"));
                                cbo.GuestEventReceived +=
                                    new EventHandler<GuestEventArgs>(LoggingEventHandler<GuestEventArgs>(1, "GuestEventReceived"));
                                cbo.WaitListEventReceived +=
                                    new EventHandler<WaitListEventArgs>(LoggingEventHandler<WaitListEventArgs>(1, "WaitListEventReceived"));
                                cbo.TableEventReceived +=
                                    new EventHandler<TableEventArgs>(LoggingEventHandler<TableEventArgs>(1, "TableEventReceived"));
                                cbo.ServerEventReceived +=
                                    new EventHandler<ServerEventArgs>(LoggingEventHandler<ServerEventArgs>(1, "ServerEventReceived"));
                                cbo.DataEventReceived += new EventHandler<DataEventArgs>(cbo_DataEventReceived);
                                cbo.WaitQuoteEventReceived +=
                                    new EventHandler<WaitQuoteEventArgs>(LoggingEventHandler<WaitQuoteEventArgs>(3, "WaitQuoteEventReceived"));
                                cbo.PartyAttributeEventRecieved += new EventHandler<PartyAttributeEventArgs>(LoggingEventHandler<PartyAttributeEventArgs>(1, "PartyAttributeEventReceived"));
                                // TableEventReceived gets two handlers: the logging one above and
                                // this one, which updates table state.
                                cbo.TableEventReceived += new EventHandler<TableEventArgs>(cbo_TableEventReceived);
                                duplexActivator.ServiceStateChange += new EventHandler<ServiceStateEventArgs>(duplexActivator_ServiceStateChange);
                                debout.Write("EventHandlers hooked up!");
                                // Cleared as soon as the handlers are on, so a retry after a
                                // failed Subscribe does not attach them a second time.
                                firstSubscription = false;
                            }
                            else
                            {
                                debout.Write("SetupGuestManagerCallbacks(): Rebuilding Channel Factory");
                                duplexActivator.RebuildChannelFactory();
                            }
                        }
                        else
                        {
                            Log("duplexActivator was null");
                        }
                        // The proxy is cast to IContextChannel only to set OperationTimeout to 40
                        // seconds for calls made through this activator.
                        IContextChannel proxy = (IContextChannel)activator.Proxy;
                        proxy.OperationTimeout = new TimeSpan(0, 0, 0, 40, 0);

                        activator.Proxy.Subscribe();
                        // The flag is set only after Subscribe succeeds. A failure leaves it
                        // false, so the next availability event tries again.
                        IsSubscribedGuestService = true;
                        rval = true;
                    }
                    else
                    {
                        Log("activator was null or in doubt");
                    }
                }
                catch (Exception e)
                {
                    Log(e.Message);
                }
                return debout.WriteFunctionReturning("SetupGuestManagerCallbacks", rval);
            }
        }

        /// <summary>
        /// Only the Closed state has an effect. Other states are logged on entry and otherwise
        /// ignored.
        /// </summary>
        private void duplexActivator_ServiceStateChange(object sender, ServiceStateEventArgs e)
        {
            debout.WriteFunctionStart("duplexActivator_ServiceStateChange", e.State);
            try
            {
                if (e.State == ServiceState.Closed)
                {
                    IsSubscribedGuestService = false;
                    // A closed channel clears the subscription flag. The next matching server
                    // announcement subscribes again, rebuilding the channel factory and keeping
                    // the handlers already attached.
                    firstSubscription = false;
                }
            }
            catch (Exception ex)
            {
                debout.WriteException("duplexActivator_ServiceStateChange", ex, "duplexActivator_ServiceStateChange", 453);
            }
            finally
            {
                debout.WriteFunctionEnd("duplexActivator_ServiceStateChange");
            }
        }

        /// <summary>
        /// Logs the event's type and EventId on entry and exit, and does nothing else.
        /// </summary>
        private void cbo_DataEventReceived(object sender, GuestManagerCommon.DataEventArgs e)
        {
            debout.WriteFunctionStart("cbo_DataEventReceived", e.GetType().FullName, e.EventId);
            try
            {
            }
            finally 
            {
                debout.WriteFunctionEnd("cbo_DataEventReceived");
            }
        }

        /// <summary>
        /// Loops while bgmEventThreadRunning is true, blocking on gmWaitEvent while gmEventQueue is
        /// empty and dequeuing otherwise. Any exception, including a thread abort, ends the loop
        /// and is swallowed before the exit log entry.
        /// </summary>
        private void ProcessCallbackEvents()
        {
            debout.WriteFunctionStart("ProcessCallbackEvents");
            try
            {

                while (bgmEventThreadRunning)
                {
                    if (gmEventQueue.Count == 0)
                    {
                        gmWaitEvent.WaitOne();
                    }
                    else
                    {
                        DistributedEventArgs deArgs = gmEventQueue.Dequeue();
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception)
            {
            }
            debout.WriteFunctionEnd("ProcessCallbackEvents");
        }

        /// <summary>
        /// Checks fields down to the second, so a value on 0001-01-01 at 00:00:00 with nonzero
        /// milliseconds still counts as empty. default(DateTime) returns true.
        /// </summary>
        public static bool EmptyDate(DateTime dt)
        {
            bool rval = false;
            if (dt.Year == 1 && dt.Month == 1 && dt.Day == 1 && dt.Hour == 0 && dt.Minute == 0 && dt.Second == 0)
            {
                rval = true;
            }
            return rval;
        }

        /// <summary>
        /// Logs the event with placeholder text when Table is null, then hands the table to
        /// HandleTableEvents. Any exception is logged and does not reach the callback sender.
        /// </summary>
        private void cbo_TableEventReceived(object sender, TableEventArgs e)
        {
            debout.WriteFunctionStart("cbo_TableEventReceived", e.EventId, e.TableId, e.Number,
                e.Table != null ? e.Table.Number.ToString() : "No Table Number",
                e.Table != null ? e.Table.Status.ToString() : "No Table Status",
                e.Table != null ? e.Table.CurrentPartyId.ToString() : "No Current Party");
            try
            {
                HandleTableEvents(e.Table);
            }
            catch (Exception ex)
            {
                debout.WriteException("cbo_TableEventReceived", ex, "cbo_TableEventReceived", 1111);
            }
            finally
            {
                debout.WriteFunctionEnd("cbo_TableEventReceived");
            }
        }

        /// <summary>
        /// For example, if party 500 is recorded at table 7 and table 12 reports Seated with party
        /// 500, the map is updated to 12 and a move from 7 to 12 is raised, with no open event.
        /// Otherwise the party is recorded at the table.
        /// </summary>
        void HandleTableEvents(Table t)
        {
            // Open Table
            TableStatus oldStatus = Statuses.ContainsKey(t.Number) ? Statuses[ t.Number ] : TableStatus.Unknown;
            Statuses[ t.Number ] = t.Status;

            if ((t.Status == TableStatus.Seated) && (t.CurrentPartyId != 0L)&& GuestTables.ContainsKey( t.CurrentPartyId ) && GuestTables[t.CurrentPartyId] != t.Number)
            {
                int oldTable = GuestTables[t.CurrentPartyId];
                GuestTables[t.CurrentPartyId] = t.Number;

                debout.Write("Moving guest from {0} to {1}", oldTable, t.Number);

                MoveTableEventArgs moveArgs = new MoveTableEventArgs();
                moveArgs.OldTableId = oldTable;
                moveArgs.NewTableInfo = ExtractTableEventArgs( t );

                if (MoveTableEvent != null)
                    MoveTableEvent( this, moveArgs );
            }
            else
            {
                GuestTables[t.CurrentPartyId] = t.Number;

                // An open event needs a change into Seated, no check time yet and a live proxy. A
                // table already Seated that reports Seated again raises nothing.
                if ((t.Status == TableStatus.Seated) && (oldStatus != TableStatus.Seated) && EmptyDate( t.CheckTime ) && serverActivator.Proxy != null)
                {
                    OpenTableEventArgs args = ExtractTableEventArgs( t );
                    if (OpenTableEvent != null)
                        OpenTableEvent(this, args);
                }
                // Close Table
                if ((t.Status == TableStatus.Open) && (oldStatus == TableStatus.Seated) && RemoveTableEvent != null)
                    RemoveTableEvent( t.Number );
            }
        }

        /// <summary>
        /// With no current party, only the table number and server details are filled. With a
        /// party, the wait-list entry on the default site gives size and name; if it is missing, an
        /// error is logged and no party details are filled.
        /// </summary>
        private OpenTableEventArgs ExtractTableEventArgs(Table table)
        {
            OpenTableEventArgs args = new OpenTableEventArgs();
            long guestId = table.CurrentPartyId;

            if (guestId != 0L)
            {
                debout.Write("Getting Party Attributes for great justice");
                List<PartyAttribute> attrbs = serverActivator.Proxy.GetPartyAttributes(guestId);
                foreach (PartyAttribute attrb in attrbs)
                {
                    debout.Write("Party Attribute: {0}", attrb);
                    debout.Write("Party Attribute Id: {0}", attrb.AttributeId);
                }

                WaitList g = serverActivator.Proxy.GetWaitListEntryById(serverActivator.Proxy.GetDefaultSiteId(), guestId);

                if( g == null )
                {
                    debout.Write( LogSeverityLevel.Error, "Could not find Guest Info for id {0}", guestId );
                }
                else
                {
                    args.PartySize = g.PartySize;
                    args.GuestName = g.GuestName;

                    // A failed loyalty lookup is isolated, so the phone and server details below
                    // are still filled.
                    try
                    {
                        args.LoyaltyCard = serverActivator.Proxy.GetLoyaltyNumber(table.CurrentPartyId);
                    }
                    catch (Exception e)
                    {
                        debout.Write(LogSeverityLevel.Error, "Failure getting Loyalty information, other table information will be loaded as normal, but Loyalty information will not be available.");
                        debout.WriteException("ExtractTableEventArgs", e, "ExtractTableEventArgs", 1185);
                    }

                    // The wait-list phone number is used directly when GuestId is 0 or less. For a
                    // positive GuestId, it is used only if the guest record exists and
                    // IsGuestTextable is true.
                    if (!string.IsNullOrEmpty(g.GuestPhoneNumber))
                    {
                        if (g.GuestId > 0)
                        {
                            Guest gst = serverActivator.Proxy.GetGuestById(g.GuestId);
                            if (gst != null && gst.IsGuestTextable)
                            {
                                debout.WriteCustom("GMDebug", "Guest Id is {0}, using phone number from WaitList entry", g.GuestId);
                                args.CellNumber = g.GuestPhoneNumber;
                            }
                            else
                                debout.WriteCustom("GMDebug", "GuestId({0}) Phone# {1} not textable", g.GuestId, g.GuestPhoneNumber);
                        }
                        else
                        {
                            debout.WriteCustom("GMDebug", "Guest is Id is 0, using phone number from WaitList entry");
                            args.CellNumber = g.GuestPhoneNumber;
                        }
                    }
                }
            }

            // A ServerId of 0 skips the lookup, and ServerInfo then stays unset.
            Server s = table.ServerId != 0L ? serverActivator.Proxy.GetServerById(table.ServerId) : null;

            args.TableId = table.Number;
            if (s != null)
            {
                args.ServerInfo = new OpenTableEventArgs.Server
                {
                    firstName = s.FirstName,
                    lastName = s.LastName,
                    middleName = s.MiddleName,
                    nickName = s.NickName
                };
            }
                // WriteFunctionReturningCustom logs the arguments and its result is returned, the
                // same pattern WriteFunctionReturning follows elsewhere.
                return debout.WriteFunctionReturningCustom("GMDebug", "ExtractTableEventArgs", args);
        }

        public event OpenTable OpenTableEvent;
        public event MoveTable MoveTableEvent;
        public event RemoveTable RemoveTableEvent;

        /// <summary>
        /// Does nothing when there is no texting connection or when either the number or the
        /// message is null or empty.
        /// </summary>
        public void SendTextMessageToService(string servicePhoneNumber, string message)
        {
            debout.WriteFunctionStart("SendTextMessageToService");

            if (TextConnection != null)
            {
                if (!String.IsNullOrEmpty(servicePhoneNumber) &&
                    !String.IsNullOrEmpty(message))
                {
                    TextConnection.SendSmsMessage(servicePhoneNumber, message);
                }
            }

            debout.WriteFunctionEnd("SendTextMessageToService");
        }

        /// <summary>
        /// Initializes the texting connection at most once: after IsInitialized is true, later
        /// calls do nothing.
        /// </summary>
        public void InitializeTextConnectionIfRequired(IAlohaEntities entities)
        {
            debout.WriteFunctionStart("InitializeTextConnectionIfRequired");
            if (TextConnection != null && !TextConnection.IsInitialized)
            {
                TextConnection.Initialize(entities);
            }
            debout.WriteFunctionEnd("InitializeTextConnectionIfRequired");
        }
    }
}
