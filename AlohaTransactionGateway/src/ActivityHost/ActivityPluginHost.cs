/*
 * Hosts the activity receiver for the gateway and fans its work out to plug-ins. The static Start
 * builds the receiver through its CreateObject factory, sets its licence and calls Open, which
 * hooks every public event of SybeDorAlohaActivityEvents, publishes the receiver over remoting and
 * opens the TalroNex IPC server; only then is the instance kept in s_Current. StartPlugIns and
 * Stop act on that one instance, so Start must come first, and both do nothing when the receiver
 * was not found. Receiver events reach plug-ins through compiled relays that look up this class's
 * event backing field of the same name, so each event here must be named exactly as the
 * receiver's. Loyalty integrations and their clients are matched by interface type in both
 * directions, whichever registers first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using SybeDorAlohaActivityReceiver;
using SybeDorServiceProxy;
using SyveTix.REST;
using TelteBex;

namespace AlohaTransactionGateway.ActivityHost
{
    /// <summary>
    /// The activity side of the host. It publishes the activity receiver (BelriLio, created through
    /// its static CreateObject like the other remote singletons) as Connection.URI on the host's
    /// remoting channel, opens the IPC server "TalroNexExe" for TalroNex's custom calls, hands the
    /// receiver to the SybeDorActivityEventHandler plug-ins, and is the SybeDorAlohaActivityPluginHost
    /// of the activity plug-ins: every receiver event is logged and raised to the plug-ins that
    /// subscribed to it here. It is also the plug-ins' loyalty integration manager: a loyalty provider
    /// registers its integration with the interface its clients use, and each client of that interface
    /// is handed it.
    /// </summary>
    public class ActivityPluginHost : MarshalByRefObject, SybeDorAlohaActivityPluginHost, ILoyaltyIntegrationManager
    {
        /// <summary>The receiver the host publishes, by assembly-qualified type name.</summary>
        public const string ReceiverTypeName = "BelriLio.BelriLio, BelriLio";
        public const string TalroNexPortName = "TalroNexExe";

        /// <summary>
        /// The single running host; set only after Open has succeeded and cleared by Stop.
        /// </summary>
        private static ActivityPluginHost s_Current;

        private readonly Action<string> m_Log;
        private readonly ILogWriter m_Debout;
        private readonly int m_TermId;
        /// <summary>
        /// Fixed for the life of this instance and answered by Ping, so each host instance gives
        /// its own value.
        /// </summary>
        private readonly Guid m_Token = Guid.NewGuid();
        private readonly List<object> m_Registered = new List<object>();
        private readonly List<SybeDorAlohaActivityPluginBase> m_PlugIns = new List<SybeDorAlohaActivityPluginBase>();
        /// <summary>
        /// The exact delegates Open attached to the receiver; Close needs these same instances,
        /// since a newly compiled relay would not match for removal.
        /// </summary>
        private readonly List<KeyValuePair<EventInfo, Delegate>> m_Hooks = new List<KeyValuePair<EventInfo, Delegate>>();
        /// <summary>
        /// Pairs of an integration and the client interface object it registered; one integration
        /// may appear several times, and Unregister drops all of its pairs.
        /// </summary>
        private readonly List<KeyValuePair<ILoyaltyIntegration, object>> m_Integrations = new List<KeyValuePair<ILoyaltyIntegration, object>>();
        private readonly List<object> m_LoyaltyClients = new List<object>();
        /// <summary>
        /// Tracks the master terminal for IsMaster and MasterTerminalId.
        /// </summary>
        private readonly MasterTracker m_Master;
        private SybeDorAlohaActivityReceiver.SybeDorAlohaActivityReceiver m_Receiver;
        private IpcServerChannel m_TalroNexChannel;
        private TalroNexService m_TalroNex;

        public ActivityPluginHost(Action<string> log, ILogWriter debout, int termId)
        {
            m_Log = log;
            m_Debout = debout;
            m_TermId = termId;
            m_Master = new MasterTracker(this, debout);
        }

        /// <summary>
        /// Started by the host once its channel is open, before its plug-ins start: creates and
        /// publishes the receiver.
        /// </summary>
        public static void Start(GatewayHost host, ILogWriter debout)
        {
            // The terminal number from the settings becomes the term id passed to every plug-in's
            // Startup and compared by IsMaster.
            ActivityPluginHost activity = new ActivityPluginHost(host.Log, debout, AtgSettings.Instance.TermNum);
            // With throwOnError false, a missing assembly or type yields null instead of an
            // exception, which CreateReceiver reports and turns into a null receiver.
            object receiver = activity.CreateReceiver(Type.GetType(ReceiverTypeName, false));
            if (receiver == null)
            {
                return;
            }
            activity.Open((SybeDorAlohaActivityReceiver.SybeDorAlohaActivityReceiver)receiver);
            s_Current = activity;
        }

        /// <summary>Once the plug-ins are loaded: starts the activity plug-ins of the loaded plug-in assemblies.</summary>
        public static void StartPlugIns(GatewayHost host)
        {
            if (s_Current != null)
            {
                // Only plug-ins whose Loaded flag is set contribute types; SelectMany flattens
                // their type lists into one sequence for Load.
                s_Current.Load(host.PlugIns.Where(p => p.Loaded).SelectMany(p => p.Types));
            }
        }

        public static void Stop()
        {
            if (s_Current != null)
            {
                s_Current.Close();
                s_Current = null;
            }
        }

        /// <summary>
        /// A null lease makes the remoting infrastructure keep this object alive for as long as the
        /// process runs instead of expiring it after the default lease.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        private object CreateReceiver(Type receiverType)
        {
            // The receiver must expose a public static CreateObject taking an ILogWriter; a
            // missing type or missing factory both end in the same "not found" log and a null
            // result.
            MethodInfo create = receiverType == null ? null : receiverType.GetMethod("CreateObject", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(ILogWriter) }, null);
            if (create == null)
            {
                m_Log("Activity receiver " + ReceiverTypeName + " not found");
                return null;
            }
            // The receiver's licence answer is the host's: it stays "not licensed" unless the
            // licence library reports a valid licence.
            PropertyInfo licence = receiverType.Assembly.GetType("BelriLio.Global") == null ? null : receiverType.Assembly.GetType("BelriLio.Global").GetProperty("License");
            HostLicense hostLicense = new HostLicense(new string[0]);
            if (licence != null)
            {
                // The property is static, hence the null target; it is set before CreateObject
                // runs so the receiver already sees the host's licence when it is created.
                licence.SetValue(null, hostLicense);
            }
            m_Log("Activity receiver licence: " + hostLicense);
            // Static factory, so the target is null; an exception thrown inside CreateObject
            // arrives wrapped in TargetInvocationException and is not caught here or in Start.
            return create.Invoke(null, new object[] { m_Debout });
        }

        /// <summary>
        /// Publishes the receiver on the registered remoting channel, relays its events and opens the
        /// TalroNex IPC server.
        /// </summary>
        public void Open(SybeDorAlohaActivityReceiver.SybeDorAlohaActivityReceiver receiver)
        {
            m_Receiver = receiver;
            // GetEvents without binding flags returns only the public events, and each one gets
            // its own relay delegate of that event's handler type.
            foreach (EventInfo receiverEvent in typeof(SybeDorAlohaActivityEvents).GetEvents())
            {
                Delegate relay = RelayOf(receiverEvent);
                receiverEvent.AddEventHandler(receiver, relay);
                m_Hooks.Add(new KeyValuePair<EventInfo, Delegate>(receiverEvent, relay));
            }
            // The receiver must derive from MarshalByRefObject, or this cast throws; Marshal
            // publishes it under Connection.URI on the channels already registered by the host.
            RemotingServices.Marshal((MarshalByRefObject)receiver, Connection.URI);
            m_Log(string.Format("Published {0} as {1}", receiver.GetType().FullName, Connection.URI));
            // The receiver's REST side (the activity events over HTTP) is served by the host's REST server.
            BelriLio.BelriLio belriLio = receiver as BelriLio.BelriLio;
            // The REST handler is added only when the receiver really is a BelriLio and the host's
            // REST server exists; otherwise publishing goes on without it.
            if (belriLio != null && AtgRestServer.Instance != null)
            {
                AtgRestServer.Instance.RegisterHandler(belriLio.ServerHandler);
            }

            // portName names the IPC pipe clients connect to, and name identifies the registered
            // channel; ChannelServices refuses a second channel with the same name, so Open must
            // not run twice without Close.
            IDictionary properties = new Hashtable();
            properties["portName"] = TalroNexPortName;
            properties["name"] = TalroNexPortName;
            m_TalroNexChannel = new IpcServerChannel(properties, null);
            ChannelServices.RegisterChannel(m_TalroNexChannel, false);
            m_TalroNex = new TalroNexService();
            RemotingServices.Marshal(m_TalroNex, typeof(TalroNexService).Name);
            // The event is static, so this subscription outlives the instance unless Close removes
            // it.
            TalroNexService.TalroNexEvent += OnTalroNex;
            m_Log(string.Format("TalroNex server on ipc://{0}/{1}", TalroNexPortName, typeof(TalroNexService).Name));
        }

        /// <summary>
        /// Creates the activity plug-ins (Initialize with this host, then Startup) and hands the
        /// receiver to the activity event handlers among the given types.
        /// </summary>
        public void Load(IEnumerable<Type> types)
        {
            // Abstract types and non-classes are skipped because Activator.CreateInstance cannot
            // build them.
            foreach (Type type in types.Where(t => t.IsClass && !t.IsAbstract))
            {
                // A type that is both a plug-in and an event handler passes both checks and gets
                // two separate instances, one for each role.
                if (PlugInLoader.Is<SybeDorAlohaActivityPluginBase>(type))
                {
                    Run(type.FullName + ".Initialize", () =>
                    {
                        // The true argument lets a non-public parameterless constructor be used.
                        SybeDorAlohaActivityPluginBase plugIn = (SybeDorAlohaActivityPluginBase)Activator.CreateInstance(type, true);
                        plugIn.Initialize(this);
                        plugIn.Startup(m_TermId, 0);
                        // A plug-in is listed only after Initialize and Startup both succeed, so
                        // one that failed is never shut down by Close.
                        m_PlugIns.Add(plugIn);
                        m_Log("Activity plug-in started: " + type.FullName);
                    });
                }
                if (PlugInLoader.Is<SybeDorActivityEventHandler>(type))
                {
                    // Every handler gets the same receiver instance that Open published, so Load
                    // must follow Open.
                    Run(type.FullName + ".SetActivityObject", () =>
                    {
                        ((SybeDorActivityEventHandler)Activator.CreateInstance(type, true)).SetActivityObject(m_Receiver);
                        m_Log("Activity event handler given the receiver: " + type.FullName);
                    });
                }
            }
        }

        public void Close()
        {
            // Each Shutdown runs through Run, so one plug-in's failure is logged and does not stop
            // the others from shutting down.
            foreach (SybeDorAlohaActivityPluginBase plugIn in m_PlugIns)
            {
                Run(plugIn.GetType().FullName + ".Shutdown", () => plugIn.Shutdown(this));
            }
            m_PlugIns.Clear();
            // Unsubscribed before the channel goes down, so a late TalroNex call no longer reaches
            // this host.
            TalroNexService.TalroNexEvent -= OnTalroNex;
            if (m_TalroNexChannel != null)
            {
                // The service object is disconnected first, then the channel stops listening and
                // is unregistered, which frees the channel name for a later Open.
                RemotingServices.Disconnect(m_TalroNex);
                m_TalroNexChannel.StopListening(null);
                ChannelServices.UnregisterChannel(m_TalroNexChannel);
                m_TalroNexChannel = null;
            }
            if (m_Receiver != null)
            {
                // Removes exactly the delegates Open added, one per receiver event.
                foreach (KeyValuePair<EventInfo, Delegate> hook in m_Hooks)
                {
                    hook.Key.RemoveEventHandler(m_Receiver, hook.Value);
                }
                m_Hooks.Clear();
                RemotingServices.Disconnect((MarshalByRefObject)m_Receiver);
                m_Receiver = null;
            }
            m_Log("Activity host stopped");
        }

        /// <summary>
        /// Catches and logs every failure so one plug-in cannot break the loop that called it; the
        /// inner exception's message is preferred because reflection and DynamicInvoke wrap the
        /// real error in TargetInvocationException.
        /// </summary>
        private void Run(string name, Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                m_Log(string.Format("{0} failed: {1}", name, (e.InnerException ?? e).Message));
            }
        }

        /// <summary>
        /// A handler of the receiver event's own delegate type that passes its arguments to Relay
        /// under the event's name.
        /// </summary>
        private Delegate RelayOf(EventInfo receiverEvent)
        {
            // One parameter expression per parameter of the event delegate's Invoke, with the same
            // types and names.
            ParameterExpression[] parameters = receiverEvent.EventHandlerType.GetMethod("Invoke").GetParameters()
                .Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            // Builds the body this.Relay(eventName, new object[] { ... }); Convert boxes
            // value-type arguments. For a delegate (int termId, string text) on event XEvent the
            // lambda is (termId, text) => Relay("XEvent", new object[] { (object)termId,
            // (object)text }).
            Expression call = Expression.Call(Expression.Constant(this), typeof(ActivityPluginHost).GetMethod("Relay", BindingFlags.NonPublic | BindingFlags.Instance),
                Expression.Constant(receiverEvent.Name),
                Expression.NewArrayInit(typeof(object), parameters.Select(p => Expression.Convert(p, typeof(object)))));
            // Compiled once per event during Open, so later events pay no expression-building
            // cost.
            return Expression.Lambda(receiverEvent.EventHandlerType, call, parameters).Compile();
        }

        /// <summary>Logs one activity and raises this host's event of the same name to each subscriber.</summary>
        private void Relay(string eventName, object[] args)
        {
            // Arguments are joined with ", " and array arguments with spaces, so an int array {1,
            // 2, 3} logs as "1 2 3".
            m_Log(string.Format("Activity {0}({1})", eventName, string.Join(", ", args.Select(a => a is Array ? string.Join(" ", ((Array)a).Cast<object>()) : Convert.ToString(a)))));
            // A field-like event keeps its subscribers in a private field of the same name, so
            // this reads the subscriber list of the host event whose name matches the receiver
            // event; null means no plug-in subscribed.
            Delegate subscribers = (Delegate)typeof(ActivityPluginHost).GetField(eventName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this);
            if (subscribers == null)
            {
                // A print document that no plug-in rewrites goes back unchanged, as PrintXMLWrapper
                // returns it; left empty, the receiver would cancel the print.
                PrintXMLArgs print = args.Length == 1 ? args[0] as PrintXMLArgs : null;
                if (print != null)
                {
                    print.OutXML = print.InXML;
                }
                return;
            }
            // Each subscriber is called separately through Run so one failure leaves the rest
            // running; all receive the same argument objects, so changes one subscriber makes to a
            // shared argument are seen by the next and by the receiver.
            foreach (Delegate subscriber in subscribers.GetInvocationList())
            {
                Run(eventName + " to " + subscriber.Method.DeclaringType.FullName, () => subscriber.DynamicInvoke(args));
            }
        }

        /// <summary>A TalroNex call: logged, and raised to the plug-ins as a custom activity.</summary>
        private void OnTalroNex(string custom, int termId, int empNumber, int tableId, string server)
        {
            m_Log(string.Format("TalroNex call: custom={0} term={1} employee={2} table={3} server={4}", custom, termId, empNumber, tableId, server));
            // Copied to a local so a subscriber leaving between the null check and the call cannot
            // make it null.
            CustomActivityDelegate customActivity = CustomActivity;
            if (customActivity != null)
            {
                Run("CustomActivity", () => customActivity(termId, custom));
            }
        }

        public Guid Ping()
        {
            return m_Token;
        }

        /// <summary>The object registered last that is a T, or the host itself when it is one.</summary>
        public T Get<T>()
        {
            // The lock keeps Register and Unregister from changing the list during the search.
            lock (m_Registered)
            {
                // LastOrDefault makes the latest registration win when several objects are a T.
                object found = m_Registered.LastOrDefault(o => o is T);
                // Lets plug-ins ask for interfaces the host implements itself, such as
                // ILoyaltyIntegrationManager, without registering anything.
                if (found == null && this is T)
                {
                    found = this;
                }
                return found == null ? default(T) : (T)found;
            }
        }

        public void Register<T>(T handler)
        {
            lock (m_Registered)
            {
                // Duplicates are kept; each Unregister removes only the first matching entry.
                m_Registered.Add(handler);
            }
        }

        public void Register<TClientInterface>(ILoyaltyIntegration integration, TClientInterface clientInterface)
        {
            List<ILoyaltyIntegrationClient<TClientInterface>> clients;
            lock (m_Integrations)
            {
                m_Integrations.Add(new KeyValuePair<ILoyaltyIntegration, object>(integration, clientInterface));
                // Only clients implementing ILoyaltyIntegrationClient for exactly this
                // TClientInterface are picked; the snapshot lets SetIntegration run below outside
                // the lock.
                clients = m_LoyaltyClients.OfType<ILoyaltyIntegrationClient<TClientInterface>>().ToList();
            }
            m_Log(string.Format("Loyalty integration {0} registered, {1} client(s)", integration.ProviderIdentifier, clients.Count));
            foreach (ILoyaltyIntegrationClient<TClientInterface> client in clients)
            {
                client.SetIntegration(clientInterface);
            }
        }

        public void Unregister(ILoyaltyIntegration integration)
        {
            List<object> clientInterfaces;
            List<object> clients;
            lock (m_Integrations)
            {
                // Pairs are matched by reference to the integration object being removed.
                clientInterfaces = m_Integrations.Where(i => i.Key == integration).Select(i => i.Value).ToList();
                m_Integrations.RemoveAll(i => i.Key == integration);
                clients = m_LoyaltyClients.ToList();
            }
            // The clients of a removed integration's interface are reset: they have no integration any more.
            foreach (object client in clients)
            {
                // A client may implement several closed ILoyaltyIntegrationClient interfaces; each
                // one whose type argument accepts a removed interface object is reset. If a
                // removed object is an X and the client implements ILoyaltyIntegrationClient of X,
                // that interface's Reset is called.
                foreach (Type clientType in client.GetType().GetInterfaces().Where(t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(ILoyaltyIntegrationClient<>)))
                {
                    if (clientInterfaces.Any(i => clientType.GetGenericArguments()[0].IsInstanceOfType(i)))
                    {
                        // Reset is looked up on the closed interface type, so the client's own
                        // method named Reset for that interface is the one invoked.
                        clientType.GetMethod("Reset").Invoke(client, null);
                    }
                }
            }
        }

        public void AddClient<TClientInterface>(ILoyaltyIntegrationClient<TClientInterface> client)
        {
            List<TClientInterface> integrations;
            lock (m_Integrations)
            {
                m_LoyaltyClients.Add(client);
                // A new client is handed every already registered interface object that is a
                // TClientInterface, one SetIntegration call for each in registration order,
                // outside the lock.
                integrations = m_Integrations.Select(i => i.Value).OfType<TClientInterface>().ToList();
            }
            foreach (TClientInterface integration in integrations)
            {
                client.SetIntegration(integration);
            }
        }

        public void Unregister<T>(T handler)
        {
            lock (m_Registered)
            {
                m_Registered.Remove(handler);
            }
        }

        public bool IsMaster
        {
            // Term id 0 never counts as master, even if the tracker reports 0 as the master
            // terminal.
            get { return m_TermId != 0 && m_Master.MasterTermId == m_TermId; }
        }

        public int MasterTerminalId
        {
            get { return m_Master.MasterTermId; }
        }

        /// <summary>
        /// Each call builds a new tracker with the caller's log writer, separate from the one
        /// behind IsMaster.
        /// </summary>
        public IMasterTracker GetMasterTracker(ILogWriter debout)
        {
            return new MasterTracker(this, debout);
        }

        // Raised through Relay, by their backing fields.
#pragma warning disable 0067
        public event AddItemDelegate AddItemEvent;
        public event AddTabDelegate AddTabEvent;
        public event AcceptTableDelegate AcceptTableEvent;
        public event AdjustPaymentDelegate AdjustPaymentEvent;
        public event ApplyCompDelegate ApplyCompEvent;
        public event ApplyPaymentDelegate ApplyPaymentEvent;
        public event ApplyPromoDelegate ApplyPromoEvent;
        public event AssignCashDrawerDelegate AssignCashDrawerEvent;
        public event AuthorizePaymentDelegate AuthorizePaymentEvent;
        public event CancelAddItemDelegate CancelAddItemEvent;
        public event ClockInDelegate ClockInEvent;
        public event ClockOutDelegate ClockOutEvent;
        public event CloseCheckDelegate CloseCheckEvent;
        public event CloseTableDelegate CloseTableEvent;
        public event CombineOrderDelegate CombineOrderEvent;
        public event DeassignCashDrawerDelegate DeassignCashDrawerEvent;
        public event DeleteCompDelegate DeleteCompEvent;
        public event DeleteItemsDelegate DeleteItemsEvent;
        public event DeleteLoyaltyMemberDelegate DeleteLoyaltyMemberEvent;
        public event DeletePaymentDelegate DeletePaymentEvent;
        public event DeletePromoDelegate DeletePromoEvent;
        public event EndOfDayDelegate EndOfDayEvent;
        public event EventNotificationDelegate EventNotificationEvent;
        public event FileServerDelegate FileServerEvent;
        public event FileServerDownDelegate FileServerDownEvent;
        public event HoldItemsDelegate HoldItemsEvent;
        public event IAmMasterDelegate IAmMasterEvent;
        public event InitializationCompleteDelegate InitializationCompleteEvent;
        public event LockOrderDelegate LockOrderEvent;
        public event LogInDelegate LogInEvent;
        public event LogMergedByMasterDelegate LogMergedByMasterEvent;
        public event LogOutDelegate LogOutEvent;
        public event MasterDownDelegate MasterDownEvent;
        public event ModifyItemDelegate ModifyItemEvent;
        public event NameOrderDelegate NameOrderEvent;
        public event OpenCheckDelegate OpenCheckEvent;
        public event OpenItemDelegate OpenItemEvent;
        public event OpenTableDelegate OpenTableEvent;
        public event OrderItemsDelegate OrderItemsEvent;
        public event PostDeleteCompDelegate PostDeleteCompEvent;
        public event PostDeleteItemsDelegate PostDeleteItemsEvent;
        public event PostDeletePromoDelegate PostDeletePromoEvent;
        public event PreModifyItemDelegate PreModifyItemEvent;
        /// <summary>
        /// Subscribers fill OutXML of the print arguments; when none is subscribed, Relay copies
        /// InXML to OutXML itself.
        /// </summary>
        public event PrintXMLDelegate PrintXMLEvent;
        public event ReassignCashDrawerDelegate ReassignCashDrawerEvent;
        public event ReopenCheckDelegate ReopenCheckEvent;
        public event RerouteDisplayBoardDelegate RerouteDisplayBoardEvent;
        public event SaveTabDelegate SaveTabEvent;
        public event SetMasterTerminalDelegate SetMasterTerminalEvent;
        public event SpecialMessageDelegate SpecialMessageEvent;
        public event SplitCheckDelegate SplitCheckEvent;
        public event StartAddItemDelegate StartAddItemEvent;
        public event SystemEventsCalledDelegate SystemEventsCalledEvent;
        public event TransferTableDelegate TransferTableEvent;
        public event UnlockOrderDelegate UnlockOrderEvent;
        public event UpdateItemsDelegate UpdateItemsEvent;
        public event ItemAvailabilityDelegate ItemAvailabilityEvent;
        public event TablesCombinedDelegate TablesCombinedEvent;
        public event TablesDetachedDelegate TablesDetachedEvent;
        public event OrderScreen_TableCheckSeatChangedDelegate OrderScreen_TableCheckSeatChangedEvent;
        public event ActivateFloatingDashboardByTerminalDelegate ActivateFloatingDashboardByTerminalEvent;
        /// <summary>
        /// Named without the Event suffix; OnTalroNex raises it directly, and Relay reaches it only
        /// for a receiver event of this same name.
        /// </summary>
        public event CustomActivityDelegate CustomActivity;
        public event CurrentCheckChangedDelegate CurrentCheckChangedEvent;
        public event DisableFloatingDashboardByTerminalDelegate DisableFloatingDashboardByTerminalEvent;
        public event EnterFenviviaScreenDelegate EnterFenviviaScreenEvent;
        public event ExitFenviviaScreenDelegate ExitFenviviaScreenEvent;
        public event SetQuickComboLevelDelegate SetQuickComboLevelEvent;
        public event ChangeItemSizeDelegate ChangeItemSizeEvent;
#pragma warning restore 0067
    }
}
