using System;
using System.Collections.Generic;
using System.Net;
using System.ServiceModel;

using Melbevia.Platform.Logging;
using Melbevia.Platform.WcfTransport.Client;


namespace Melbevia.Platform.WcfTransport.Management
{
    /// <summary>
    /// WCF creates one instance for all calls and lets calls run on several threads at once, so
    /// incoming discovery messages share every field below with the monitor and broadcast threads
    /// this class starts.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single,
                     ConcurrencyMode = ConcurrencyMode.Multiple,
                     UseSynchronizationContext = false)]
    public class DiscoveryService : IMulticastDiscoveryService,
                                    IDiscoveryService,
                                    IRegistryServices,
                                    IDiscoveryServiceNotifications,
                                    IDisposable 
    {
        /// <summary>
        /// Set by StopBroadcastingAvailability and cleared when broadcasting starts or an
        /// IsServerAvailable query arrives; while it is set, BroadcastAvailability sends nothing.
        /// </summary>
        private bool _suppressBroadcasting;
        private Uri  _serverUri;
        /// <summary>
        /// UDP address used for availability and candidacy broadcasts; it is derived from ServerUri
        /// when that is assigned first, and it is overwritten whenever the BroadcastUri setter
        /// runs.
        /// </summary>
        private Uri _serverBroadcastUri;
        /// <summary>
        /// True only after the BroadcastUri setter has run; StartFaultTolerantMasterCandidacy
        /// refuses to announce candidacy without it, even when a broadcast address was already
        /// derived from ServerUri.
        /// </summary>
        private bool _broadcastUriWasSet;

        private ServerRole _serverRole;
        private IServiceRegistry _serviceRegistry;
        /// <summary>
        /// Backing field for ClientRegistry, which fills it lazily with the shared instance on
        /// first read.
        /// </summary>
        private WcfClientRegistry _clientRegistry;

        /// <summary>
        /// A fresh id for each object. It is stamped on outgoing broadcasts and compared in
        /// ProcessServerAvailablePing so this node ignores its own pings; a changed id from a peer
        /// at the same URI marks that peer as restarted.
        /// </summary>
        private Guid _ourServerInstanceId = Guid.NewGuid();

        // Monitoring threads and flags
        private System.Threading.Thread _monitorThread;
        private System.Threading.Thread _broadcastThread;

        /// <summary>
        /// Loop conditions for the monitor and broadcast threads; each is cleared before its thread
        /// is interrupted and joined.
        /// </summary>
        private bool _monitorRunning;
        private bool _isBroadcastRunning;
        /// <summary>
        /// Re-entry guard for ProcessServerAvailablePing: while a ping is being handled, other
        /// pings only refresh contact times.
        /// </summary>
        private bool _isHandlingServerEvent;
        /// <summary>
        /// True from StartFaultTolerantMasterCandidacy until this node either becomes master in
        /// CompleteFaultTolerantMasterProcessing or cancels through
        /// StopFaultTolerantMasterCandidateProcessing.
        /// </summary>
        private bool _isProcessingMasterCandidacy;
        /// <summary>
        /// Re-entry guard for UseAvailableServers, which can be reached from the monitor thread,
        /// from pings and from failed service calls.
        /// </summary>
        private bool _isCheckingAvailableServers;

        // Store live servers (servers responding with ServerAvailable)
        private Dictionary<Uri, AvailableServer> _availableServers = new Dictionary<Uri, AvailableServer>();

        // Store in-doubt servers (that is, servers that haven't responded within the alive interval)
        private Dictionary<Uri, AvailableServer> _inDoubtServers = new Dictionary<Uri, AvailableServer>();

        // Store fault tolerant master terminal that are candidates
        private Dictionary<Uri, AvailableServer> _candidateMasters = new Dictionary<Uri, AvailableServer>();

        // Monitor interval seconds.   We notify clients when a server hasn't been heard 
        // from within this period of time
        private int _serverAliveSeconds = 30;
        /// <summary>
        /// Length of the wait after a fault tolerant master goes in doubt, during which server
        /// switching and candidacy are held back; a value of zero means no wait is started.
        /// </summary>
        private int _masterRecoverySeconds = 30;

        // Fault tolerant master candidate vars
        private bool _isMaster;
        /// <summary>
        /// Environment.TickCount in milliseconds when candidacy was announced; it is measured
        /// against _faultMasterCandidacyTimeToWait.
        /// </summary>
        private int _masterCandidacyStartTime;
        private TimeSpan _faultMasterCandidacyTimeToWait = new TimeSpan(0);
        /// <summary>
        /// Matches the default of _masterRecoverySeconds until MasterRecoverySeconds is set.
        /// </summary>
        private TimeSpan _faultMasterRecoveryTimeToWait = new TimeSpan(0, 0, 30);
        /// <summary>
        /// A score of zero or less means this node takes no part in master candidacy. Among
        /// candidates, a higher score wins.
        /// </summary>
        private int _faultTolerantMasterScore;
        /// <summary>
        /// Request flag that tells CheckServerStatus to consider candidacy on its next pass. It is
        /// set on failed calls, on failed service queries, when the initial delay ends and while a
        /// recovery wait is still running.
        /// </summary>
        private bool _needToCheckMasterCandidacy;

        /// <summary>
        /// TickCount when a fault tolerant master went in doubt; it stays null while no recovery
        /// wait is running.
        /// </summary>
        private int? _faultMasterRecoveryStartTime = null;

        // Delay of fault tolerant masters waiting for startup
        private int _masterCandidacyInitialDelaySeconds = 30;
        /// <summary>
        /// Records that MasterCandidacyInitialDelaySeconds was set directly, so later
        /// ServerAliveSeconds changes no longer overwrite the delay.
        /// </summary>
        private bool _masterCandidacyInitialDelaySecondsSet = false;
        /// <summary>
        /// Clock and duration of the startup delay before this node may first seek candidacy;
        /// StartUriManagement starts the clock and StopFaultTolerantMasterCandidateProcessing
        /// restarts it.
        /// </summary>
        private int _masterCandidacyInitialDelayStartTime = int.MinValue;
        private TimeSpan _masterCandidacyInitialDelayTimeToWait = new TimeSpan(0);
        /// <summary>
        /// Becomes true once CheckServerStatus sees the delay elapse, so the delay raises the
        /// candidacy flag only once per clock start.
        /// </summary>
        private bool _initialCandidacyInitialDelayCompleted = false;

        // dispose management
        private bool _isDisposed;

        /// <summary>
        /// Chooses between the multicast and the plain discovery contract for each broadcast; only
        /// the BroadcastUri setter and the isMulticast property change it.
        /// </summary>
        private bool _isMulticast;


        /// <summary>
        /// Used when Dispose was not called: it stops the worker threads. Dispose suppresses this
        /// finalizer once it has run CleanUp itself.
        /// </summary>
        ~DiscoveryService()
        {
            CleanUp();
        }

        /// <summary>
        /// Shared by Dispose and the finalizer. The loop flag is cleared before Interrupt, so the
        /// monitor thread exits whether it is woken from Sleep or is about to test the flag, and
        /// Join blocks until it has ended. Unlike StopUriManagement, this leaves _monitorThread
        /// set.
        /// </summary>
        protected virtual void CleanUp()
        {
            _monitorRunning = false;
            if (_monitorThread != null)
            {
                _monitorThread.Interrupt();
                _monitorThread.Join();
            }

            // Also stops the broadcast thread and suppresses further availability replies.
            StopBroadcastingAvailability();
        }

        #region IDiscoveryService Members

        /// <summary>
        /// Answers a peer's availability query. It raises the local event, then broadcasts this
        /// node's own availability on the contract that matches the broadcast address.
        /// </summary>
        public void OnIsServerAvailable()
        {
            // Raise client notification event
            if (IsServerAvailable != null)
                IsServerAvailable(this, new EventArgs());

            // Clearing suppression here means a query re-enables availability replies even after
            // StopBroadcastingAvailability.
            _suppressBroadcasting = false;

            if (isMulticast)
            {
                BroadcastAvailability<IMulticastDiscoveryService>();
            }
            else
            {
                BroadcastAvailability<IDiscoveryService>();
            }
        }

        /// <summary>
        /// Only raises the event. StartUriManagement hooks ProcessServerAvailablePing to it, and
        /// that is how peer pings reach server tracking.
        /// </summary>
        public void OnServerAvailable(ServerAvailableEventArgs args)
        {
            // Raise client notification event
            if (ServerAvailable != null)
                ServerAvailable(this, args);
        }

        /// <summary>
        /// Answers a peer asking whether a named service is hosted here. When the local registry
        /// has the service, its name and endpoint are broadcast back; otherwise only the local
        /// event is raised.
        /// </summary>
        public void OnIsServiceSupported(ServiceStatusEventArgs args)
        {
            // Raise client notification event
            if (IsServiceSupported != null)
                IsServiceSupported(this, args);

            if (this.ServiceRegistry != null)
            {
                SupportedService svc = this.ServiceRegistry.GetSupportedService(args.ServiceName);
                if (svc != null)
                {
                    if (isMulticast)
                    {
                        this.BroadcastServiceSupport<IMulticastDiscoveryService>(svc.ServiceName, svc.EndpointUri);
                    }
                    else
                    {
                        this.BroadcastServiceSupport<IDiscoveryService>(svc.ServiceName, svc.EndpointUri);
                    }
                }
            }
        }

        /// <summary>
        /// Only raises the local event; unlike OnIsServiceSupported, it sends nothing back.
        /// </summary>
        public void OnServiceSupported(ServiceStatusEventArgs args)
        {
            // Raise client notification event
            if (ServiceSupported != null)
                ServiceSupported(this, args);
        }

        /// <summary>
        /// Serves IRegistryServices, which QueryAvailableServices on another node calls. With no
        /// registry set, it returns an empty list, so callers get no services rather than null.
        /// </summary>
        public IList<SupportedService> GetSupportedServices()
        {
            if (this.ServiceRegistry != null)
            {
                return this.ServiceRegistry.GetSupportedServices();
            }
            else
            {
                return new List<SupportedService>();
            }
        }

        public event EventHandler<EventArgs> IsServerAvailable;

        public event EventHandler<ServerAvailableEventArgs> ServerAvailable;

        public event EventHandler<ServiceStatusEventArgs> IsServiceSupported;

        public event EventHandler<ServiceStatusEventArgs> ServiceSupported;

        /// <summary>
        /// Raised by UseServer after it has switched at least one service to a server.
        /// </summary>
        public event EventHandler<ServerAvailableEventArgs> NewServerAvailable;

        /// <summary>
        /// Raised once for each service that UseServer rewires to a new endpoint.
        /// </summary>
        public event EventHandler<ServiceStatusEventArgs> ServiceStatusChanged;

        /// <summary>
        /// Raised with true when a server moves into the in-doubt list, and with false when
        /// QueryAvailableServices hears from that server again.
        /// </summary>
        public event EventHandler<ServerInDoubtEventArgs> ServerInDoubtChanged;

        /// <summary>
        /// Carries the candidacy steps AnnounceCandidacy, IsMaster, CancelCandidacy and
        /// NoLongerMaster.
        /// </summary>
        public event EventHandler<MasterStatusChangeEventArgs> MasterStatusChanged;
        #endregion

        #region IDiscoveryManagement Members

        /// <summary>
        /// Gets/Sets the URI where the service has been hosted
        /// </summary>
        public Uri ServerUri
        {
            get { return _serverUri; }
            // Derives the broadcast address only when none exists yet: the new URI's host and port
            // with scheme soap.udp, resolved through UriResolver. It neither sets
            // _broadcastUriWasSet nor changes isMulticast, so candidacy still needs an explicit
            // BroadcastUri.
            set
            {
                _serverUri = value;

                if (_serverBroadcastUri == null)
                {
                    UriBuilder tempBroadcastUri = new UriBuilder(value);
                    tempBroadcastUri.Scheme = "soap.udp";                    

                    _serverBroadcastUri = UriResolver.ResolveBroadcastUri(tempBroadcastUri.Scheme, tempBroadcastUri.Host, tempBroadcastUri.Port);
                    Log.Info("BroadcastUri indirectly set to {0}", _serverBroadcastUri);
                }
            }
        }

        public Uri BroadcastUri
        {
            get { return _serverBroadcastUri; }
            set 
            {
                _serverBroadcastUri = value;

                UriBuilder tempBroadcastUri = new UriBuilder(value);
                tempBroadcastUri.Scheme = "soap.udp";

                _serverBroadcastUri = UriResolver.ResolveBroadcastUri(tempBroadcastUri.Scheme, tempBroadcastUri.Host, tempBroadcastUri.Port);
                Log.Info("BroadcastUri directly set to {0}", _serverBroadcastUri);
                _broadcastUriWasSet = true;

                IPAddress outAddr = null;
                if( IPAddress.TryParse(_serverBroadcastUri.Host, out outAddr))
                {
                    byte[] addr = outAddr.GetAddressBytes();
                    if( ( addr[0] & 0xE0 ) == 0xE0 )
                        isMulticast = true;
                    else
                        isMulticast = false;
                }
            }
        }

        public ServerRole ServerRole
        {
            get { return _serverRole; }
            set { _serverRole = value; }
        }

        public IServiceRegistry ServiceRegistry
        {
            get { return _serviceRegistry; }
            set { _serviceRegistry = value; }
        }

        /// <summary>
        /// Client Registry getter/setter.  This property allows a component to set up
        /// service host subscriptions in the ClientRegistry and still let the memory
        /// reside in the DiscoveryServices object.
        /// </summary>
        /// <remarks>
        /// Normally this property should never be set except for testing.   The
        /// normal behavior is for the component to share the same ClientRegistry
        /// singleton instance that is created in a static constructor
        /// </remarks>
        public WcfClientRegistry ClientRegistry
        {
            // Falls back to the shared WcfClientRegistry.Instance on first read when no registry
            // was assigned.
            get
            {
                if (_clientRegistry == null)
                    _clientRegistry = WcfClientRegistry.Instance;
                return _clientRegistry;
            }
            set { _clientRegistry = value; }
        }

        /// <summary>
        /// Gets or Sets the FaultTolerantMasterScore.
        /// </summary>
        public int FaultTolerantMasterScore
        {
            get { return _faultTolerantMasterScore; }
            set { _faultTolerantMasterScore = value; }
        }

        /// <summary>
        /// Gets or Sets the master candidacy initial startup delay in seconds.  If not explicitly set,
        /// then the ServerAliveSeconds value is used for the interval.
        /// </summary>
        public int MasterCandidacyInitialDelaySeconds
        {
            get { return _masterCandidacyInitialDelaySeconds; }
            // From now on the explicit value takes precedence over ServerAliveSeconds. It takes
            // effect only when StartUriManagement next copies it into the delay TimeSpan.
            set
            {
                _masterCandidacyInitialDelaySeconds = value;
                _masterCandidacyInitialDelaySecondsSet = true;
            }
        }

        public bool IsFaultTolerantMaster
        {
            get { return _isMaster; }
        }

        public bool isMulticast
        {
            get { return _isMulticast; }
            set { _isMulticast = value; }
        }
        
        /// <summary>
        /// Picks the contract by isMulticast at call time. The broadcast thread still rechecks
        /// isMulticast before each broadcast.
        /// </summary>
        public void StartBroadcastingAvailability(int notificationInterval)
        {
            if (isMulticast)
            {
                StartBroadcastingAvailability<IMulticastDiscoveryService>(notificationInterval);
            }
            else
            {
                StartBroadcastingAvailability<IDiscoveryService>(notificationInterval);
            }
        }

        /// <summary>
        /// Points the contract's activator at the broadcast scheme, host and port, keeping the rest
        /// of its endpoint URI, then starts a thread that repeats the availability broadcast every
        /// notificationInterval milliseconds. If _serverBroadcastUri is still null, the dereference
        /// throws, the exception is logged and no thread starts. If no activator is registered, the
        /// thread starts anyway.
        /// </summary>
        private void StartBroadcastingAvailability<T>(int notificationInterval) where T : IDiscoveryService
        {
            try
            {
                GenericActivator<T> activator = ClientRegistry.GetActivator<T>();
                if (activator != null)
                {
                    // override the port value with that specified in the UdpBroadcast port
                    UriBuilder tempBroadcastUri = new UriBuilder(activator.GetEndpointUri());
                    tempBroadcastUri.Scheme = _serverBroadcastUri.Scheme;
                    tempBroadcastUri.Host = _serverBroadcastUri.Host;
                    tempBroadcastUri.Port = _serverBroadcastUri.Port;

                    activator.SetEndpointUri(tempBroadcastUri.Uri);
                }

                _suppressBroadcasting = false;
                _isBroadcastRunning = true;
                _broadcastThread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(BroadcastThreadProcess));
                // The interval is boxed into the thread start argument and unboxed as int by
                // BroadcastThreadProcess.
                _broadcastThread.Start(notificationInterval);
            }
            catch (Exception x)
            {
                Log.Error("Exception in StartBroadcastingAvailability: {0}", x.Message);
            }
        }

        /// <summary>
        /// Sleeps before each broadcast, so the first announcement goes out one interval after
        /// start. An Interrupt from StopBroadcastingAvailability or CleanUp ends the loop through
        /// ThreadInterruptedException, which is swallowed.
        /// </summary>
        private void BroadcastThreadProcess(object notificationInterval)
        {
            try
            {
                while (_isBroadcastRunning)
                {
                    System.Threading.Thread.Sleep((int)notificationInterval);

                    // Announce that we're available
                    if (isMulticast)
                    {
                        BroadcastAvailability<IMulticastDiscoveryService>();
                    }
                    else
                    {
                        BroadcastAvailability<IDiscoveryService>();
                    }
                }                
            }
            catch (System.Threading.ThreadInterruptedException)
            {
            }
        }

        /// <summary>
        /// Sets both flags first, so a broadcast that has not yet checked suppression sends
        /// nothing. It then interrupts the thread and waits for it, and nulling the field lets a
        /// later start create a new thread.
        /// </summary>
        public void StopBroadcastingAvailability()
        {
            _suppressBroadcasting = true;

            _isBroadcastRunning = false;
            if (_broadcastThread != null)
            {
                _broadcastThread.Interrupt();
                _broadcastThread.Join();
                _broadcastThread = null;
            }
        }

        /// <summary>
        /// Begins tracking servers. This object's own ServerAvailable event feeds
        /// ProcessServerAvailablePing, and failed service calls reported by the client registry
        /// feed ClientRegistry_InvokeServiceExceptionRaised.
        /// </summary>
        public void StartUriManagement()
        {
            this.ServerAvailable += ProcessServerAvailablePing;

            ClientRegistry.InvokeServiceExceptionRaised += ClientRegistry_InvokeServiceExceptionRaised;
            // Every service starts in doubt, so UseServer gives each service the endpoint of the
            // first live server that reports it.
            ClientRegistry.SetInDoubtForAllServices();

            // A monitor thread left from an earlier start is stopped before a new one is made, so
            // only one monitor runs.
            if (_monitorThread != null)
            {
                _monitorRunning = false;
                _monitorThread.Interrupt();
                _monitorThread.Join();
            }

            _monitorRunning = true;
            _monitorThread = new System.Threading.Thread(new System.Threading.ThreadStart(MonitorThreadProcess));
            // Runs in the background, so this thread alone does not keep the process alive.
            _monitorThread.IsBackground = true;
            _monitorThread.Start();

            // Copies the delay seconds now; changes to MasterCandidacyInitialDelaySeconds or
            // ServerAliveSeconds after this call do not affect the current delay.
            _masterCandidacyInitialDelayTimeToWait = new TimeSpan(0, 0, _masterCandidacyInitialDelaySeconds);
            _masterCandidacyInitialDelayStartTime = System.Environment.TickCount;
        }

        /// <summary>
        /// Stops the monitor and unhooks both handlers; the available and in-doubt lists are left
        /// as they are.
        /// </summary>
        public void StopUriManagement()
        {
            if (_monitorThread != null)
            {
                _monitorRunning = false;
                _monitorThread.Interrupt();
                _monitorThread.Join();
                _monitorThread = null;
            }

            this.ServerAvailable -= ProcessServerAvailablePing;
            ClientRegistry.InvokeServiceExceptionRaised -= ClientRegistry_InvokeServiceExceptionRaised;
        }

        /// <summary>
        /// Gets a dictionary of Available Server objects
        /// </summary>
        public Dictionary<Uri, AvailableServer> AvailableServers
        {
            // Returns the live dictionary itself, which callers share with the monitor thread;
            // this class takes a lock on it around its own removals and additions.
            get { return _availableServers; }
        }

        /// <summary>
        /// Gets or Sets the amount of seconds that the monitor waits for an Alive
        /// notification from each server before notifying client components that a
        /// particular host service is no longer available
        /// </summary>
        /// <remarks>
        /// The value is read when the URI management monitor starts, so it should be
        /// set before calling StartUriManagement.
        /// </remarks>
        public int ServerAliveSeconds
        {
            get { return _serverAliveSeconds; }
            // Also becomes the candidacy start delay unless that delay was set explicitly. The
            // monitor thread reads this value once, for its polling interval, while
            // ProcessAnyInDoubtServers reads it on every pass.
            set 
            { 

                _serverAliveSeconds = value;

                if (!_masterCandidacyInitialDelaySecondsSet)
                    _masterCandidacyInitialDelaySeconds = value;
            }
        }

        public int MasterRecoverySeconds
        {
            get { return _masterRecoverySeconds; }
            // Rebuilds the recovery wait in milliseconds; for example, 20 seconds gives 20 * 1000
            // = 20000.
            set
            {
                _masterRecoverySeconds = value;

                _faultMasterRecoveryTimeToWait = new TimeSpan(0, 0, 0, 0, _masterRecoverySeconds * 1000);
            }
        }
        #endregion

        #region Private Helpers

        /// <summary>
        /// Handles ServerAvailable pings from peers and drops any stamped with this node's own
        /// instance id. Primary, Secondary and FaultTolerantMaster pings refresh or add the sender;
        /// candidate pings are recorded only when this node can itself be master. Exceptions are
        /// logged and not passed back to the WCF caller.
        /// </summary>
        private void ProcessServerAvailablePing(object sender, ServerAvailableEventArgs e)
        {
            // suppress processing of our own broadcasts
            if (e.ServerInstanceId == this._ourServerInstanceId)
                return;

            try
            {
                Log.Debug("Received ServerAvailable broadcast from {0}, ServerRole {1}",
                          e.ServerUri.ToString(), e.ServerRole);

                switch (e.ServerRole)
                {
                case ServerRole.Primary:
                case ServerRole.Secondary:
                case ServerRole.FaultTolerantMaster:
                    {
                        // Suppress any additional processing until we complete processing any
                        // services upon receipt of a ServerAvailable ping
                        if (_isHandlingServerEvent)
                        {
                            // save time of contact if we already have an entry for the server
                            if (_availableServers.ContainsKey(e.ServerUri))
                                _availableServers[e.ServerUri].LastContact = System.Environment.TickCount;
                            // A ping that arrives while another is being handled only refreshes
                            // LastContact of a known server. An unknown sender is dropped here and
                            // added on a later ping.
                            return;
                        }

                        _isHandlingServerEvent = true;

                        // In-doubt processing runs first with the sender's URI and instance id. A
                        // known URI with a new id is removed there, so the check below sees it as
                        // new and queries its services again.
                        try
                        {
                            // process any in-doubt servers
                            ProcessAnyInDoubtServers(e.ServerUri, e.ServerInstanceId);

                            // Just update our contact time or add new entry for an active server
                            if (_availableServers.ContainsKey(e.ServerUri))
                            {
                                _availableServers[e.ServerUri].LastContact = System.Environment.TickCount;
                            }
                            else
                            {
                                // A new server ends any candidacy in progress. It is then queried
                                // for its services and preferred for in-doubt services, and it
                                // ends this node's master role if this node holds it.
                                StopFaultTolerantMasterCandidateProcessing();

                                // also query the list of available services on this server
                                QueryAvailableServices(e.ServerUri, e.ServerInstanceId, e.ServerRole);

                                // prefer to use any new available servers over in-doubt servers
                                UseAvailableServers(e.ServerUri);

                                // we should no longer be the fault tolerant master
                                StopFaultTolerantMasterProcessing();
                            }
                        }
                        finally
                        {
                            // Reset in finally, so an exception in any step does not leave later
                            // pings ignored.
                            _isHandlingServerEvent = false;
                        }

                        break;
                    }

                case ServerRole.CandidateFaultTolerantMaster:
                    {
                        Log.Info("Received CandidateFaultTolerantMaster ping from {0} with score of {1}",
                            e.ServerUri, e.FaultTolerantMasterScore);

                        // Nodes with a score of zero or less ignore candidacy pings entirely, so
                        // their _candidateMasters stays empty.
                        if (_faultTolerantMasterScore > 0)
                        {
                            Log.Info("We are master capable - Now processing CandidateFaultTolerantMaster ping");

                            AvailableServer server = new AvailableServer();
                            server.ServerUri = e.ServerUri;
                            server.ServerInstanceId = e.ServerInstanceId;
                            server.ServerRole = e.ServerRole;
                            server.FaultTolerantMasterScore = e.FaultTolerantMasterScore;

                            lock (_candidateMasters)
                            {
                                Log.Info("Update list of candidate masters with: {0}, score {1}", server.ServerUri, server.FaultTolerantMasterScore);
                                // Indexer assignment replaces an earlier entry for the same URI,
                                // so a candidate that pings repeatedly keeps only its latest
                                // score.
                                _candidateMasters[server.ServerUri] = server;
                            }
                        }
                        break;
                    }
                }
            }
            catch (Exception x)
            {
                Log.Error("Exception in ProcessServerAvailablePing: {0}", x.Message);
            }
        }

        /// <summary>
        /// Runs when a service call through the client registry fails. The target server leaves
        /// _availableServers, joins _inDoubtServers, and ServerInDoubtChanged is raised with true.
        /// A server that is not in the available list only triggers the candidacy flag and the
        /// search for another server.
        /// </summary>
        private void ClientRegistry_InvokeServiceExceptionRaised(object sender, InvokeServiceExceptionEventArgs e)
        {
            AvailableServer inDoubtServer = null;

            // move the server to the in-doubt list
            if (_availableServers.ContainsKey(e.ServerUri))
            {
                inDoubtServer = _availableServers[e.ServerUri];
                lock (_availableServers)
                    _availableServers.Remove(e.ServerUri);
            }

            if (inDoubtServer != null)
            {
                lock (_inDoubtServers)
                {
                    // Add would throw ArgumentException for a URI already in the list, so an
                    // existing entry is kept.
                    if (!_inDoubtServers.ContainsKey(e.ServerUri))
                        _inDoubtServers.Add(e.ServerUri, inDoubtServer);
                }

                // notify any registered clients that the server is in doubt
                if (ServerInDoubtChanged != null)
                {
                    ServerInDoubtEventArgs newEventArgs =
                                new ServerInDoubtEventArgs(inDoubtServer.ServerUri,
                                                           inDoubtServer.ServerRole,
                                                           inDoubtServer.ServerInstanceId,
                                                           true);

                    ServerInDoubtChanged(this, newEventArgs);
                }
            }

            // Asks the next monitor pass to consider candidacy, since the failed server's services
            // may now have no live host.
            _needToCheckMasterCandidacy = true;

            // also check if we have other servers that are available
            UseAvailableServers(null);
        }


        // Monitor intervals
        private void MonitorThreadProcess()
        {
            // Polls at half the alive time in whole seconds, converted to milliseconds: 30 gives
            // (30 / 2) * 1000 = 15000, and 5 gives 2 * 1000 = 2000 because of integer division.
            // Values of 1 or less use 800. The interval stays fixed for the life of the thread.
            int interval = 0;
            if (_serverAliveSeconds > 1)
                interval = (_serverAliveSeconds / 2) * 1000;
            else
                interval = 800;

            // The first sleep gives peers one interval to answer before the first status check. An
            // Interrupt during any sleep ends the thread through the swallowed
            // ThreadInterruptedException.
            try
            {
                // wait a little to let the servers start up
                System.Threading.Thread.Sleep(interval);                
                while (_monitorRunning)
                {
                    this.CheckServerStatus();

                    System.Threading.Thread.Sleep(interval);
                }
            }
            catch (System.Threading.ThreadInterruptedException)
            {
            }
        }

        /// <summary>
        /// One monitor pass: it ends the startup delay, settles a pending candidacy, moves silent
        /// servers to in doubt, rewires in-doubt services, and then decides whether to start
        /// candidacy.
        /// </summary>
        private void CheckServerStatus()
        {
            // Only master-capable nodes track the startup delay. Once it elapses, the candidacy
            // flag is raised a single time until StopFaultTolerantMasterCandidateProcessing
            // restarts the clock.
            if (_faultTolerantMasterScore > 0 && !_initialCandidacyInitialDelayCompleted)
            {
                // Check if our initial startup wait time has completed
                TimeSpan tookTime = TimeSpan.FromMilliseconds(System.Environment.TickCount - _masterCandidacyInitialDelayStartTime);
                if (tookTime >= _masterCandidacyInitialDelayTimeToWait)
                {
                    _needToCheckMasterCandidacy = true;
                    _initialCandidacyInitialDelayCompleted = true;
                }
            }


            // In case a repeat master candidacy is enabled, this function must be called
            // periodically to see if we can set ourselves as the fault tolerant master
            if (_isProcessingMasterCandidacy)
            {
                // Runs before the in-doubt checks, so a candidacy whose wait has elapsed is
                // settled on the same pass.
                CompleteFaultTolerantMasterProcessing();
            }

            // Process any in-doubt servers
            // Note: In-doubt servers can occur with a fresh start of all servers or
            // if a server is stopped while other servers are still running
            //
            bool wasServerInDoubt = ProcessAnyInDoubtServers(null, Guid.Empty);

            // The in-doubt pass above gets no URI, so it only looks for timeouts. This call then
            // tries to cover the services just marked in doubt with the remaining servers.
            UseAvailableServers(null);

            // Candidacy starts only for a master-capable node that is neither a candidate nor
            // master, and only while the client registry still reports a master-capable service in
            // doubt after the switch attempt. If that does not apply, the flag is cleared here;
            // otherwise StartFaultTolerantMasterCandidacy clears it, or sets it again during a
            // recovery wait.
            if (wasServerInDoubt ||
                _needToCheckMasterCandidacy)
            {
                bool foundServiceToCheck = false;

                if (_faultTolerantMasterScore > 0 &&
                    !_isProcessingMasterCandidacy &&
                    !_isMaster &&
                    ClientRegistry.AreAnyMasterCapableServicesInDoubt())
                {
                    StartFaultTolerantMasterCandidacy();
                    foundServiceToCheck = true;
                }

                if (!foundServiceToCheck)
                    _needToCheckMasterCandidacy = false;
            }
        }

        /// <summary>
        /// Moves servers silent for longer than _serverAliveSeconds into _inDoubtServers, and drops
        /// a server whose URI matches serverUri but whose instance id differs. Matches are gathered
        /// under the lock and handled afterwards, so the dictionary is not changed while being
        /// enumerated, and registry calls and events run outside the lock. Returns true only when a
        /// timeout occurred; a restarted instance alone returns false.
        /// </summary>
        private bool ProcessAnyInDoubtServers(Uri serverUri, Guid serverInstanceId)
        {
            bool anyInDoubtServers = false;
            List<AvailableServer> toRemove = new List<AvailableServer>();

            lock (_availableServers)
            {
                foreach (AvailableServer availableServer in _availableServers.Values)
                {
                    // check if we haven't heard from the server within the alive time
                    TimeSpan tookTime = TimeSpan.FromMilliseconds(System.Environment.TickCount - availableServer.LastContact);
                    // The test is strictly greater than: with 30 alive seconds, a server last
                    // heard 30.0 s ago is kept, and one heard 30.5 s ago goes in doubt. Elapsed
                    // time is the TickCount difference in milliseconds.
                    if (tookTime.TotalSeconds > _serverAliveSeconds)
                    {
                        toRemove.Add(availableServer);

                        lock (_inDoubtServers)
                            _inDoubtServers[availableServer.ServerUri] = availableServer;
                        anyInDoubtServers = true;
                    }
                    else if ((serverUri != null) && (availableServer.ServerUri == serverUri) && (availableServer.ServerInstanceId != serverInstanceId))
                    {
                        // the server now reports with a different instance id
                        toRemove.Add(availableServer);
                    }
                }
            }

            // Each removed server has its services marked in doubt in the client registry, so
            // UseAvailableServers looks for another host. Restarted servers take this path too and
            // are logged with the same message.
            foreach (AvailableServer availableServer in toRemove)
            {
                Log.Warn("No contact from server {0}. Server status is in doubt", availableServer.ServerUri);
                ClientRegistry.SetInDoubtForServer(availableServer.ServerUri);
                lock (_availableServers)
                    _availableServers.Remove(availableServer.ServerUri);

                // check if the fault tolerant master has become in doubt
                if (availableServer.ServerRole == ServerRole.FaultTolerantMaster &&
                    _masterRecoverySeconds > 0)
                {
                    // Losing a fault tolerant master starts the recovery wait, which gives it
                    // _masterRecoverySeconds to return before services switch away or another node
                    // seeks candidacy. A setting of zero skips the wait.
                    _faultMasterRecoveryStartTime = System.Environment.TickCount;
                    Log.Info("A fault tolerant master terminal is now in-doubt. Wait time of {0} starts at {1}",_masterRecoverySeconds, System.DateTime.Now);
                }

                if (ServerInDoubtChanged != null)
                {
                    ServerInDoubtEventArgs newEventArgs =
                                new ServerInDoubtEventArgs(availableServer.ServerUri,
                                                           availableServer.ServerRole,
                                                           availableServer.ServerInstanceId,
                                                           true);

                    ServerInDoubtChanged(this, newEventArgs);
                }

            }

            return anyInDoubtServers;
        }

        /// <summary>
        /// Asks a newly heard server for its services. The registry endpoint is built from the
        /// local IRegistryServices activator's URI, with the server's host and a port adjusted by
        /// UriResolver for that scheme. On success the server is added to _availableServers if
        /// absent, and if it was in doubt it is moved out with ServerInDoubtChanged raised false. A
        /// null list leaves the server unrecorded, and any exception requests a candidacy check.
        /// </summary>
        private void QueryAvailableServices(Uri serverUri, Guid serverInstanceId, ServerRole serverRole)
        {
            GenericActivator<IRegistryServices> serverActivator = null;

            try
            {
                GenericActivator<IRegistryServices> registryActivator = ClientRegistry.GetActivator<IRegistryServices>();
                if (registryActivator == null)
                {
                    throw new NullReferenceException("Could not retrieve IRegistryServices activator");
                }

                UriBuilder serverUriBuilder = new UriBuilder(registryActivator.GetEndpointUri());
                serverUriBuilder.Host = serverUri.Host;
                serverUriBuilder.Port = UriResolver.GetAdjustedPortForScheme(serverUriBuilder.Scheme, serverUri.Port);

                // A separate activator is created for each query and disposed in finally, so the
                // shared IRegistryServices activator keeps its own endpoint.
                serverActivator = ClientRegistry.CreateNewActivator<IRegistryServices>(serverUriBuilder.Host, serverUriBuilder.Port);
                if (serverActivator != null)
                {
                    IList<SupportedService> services = serverActivator.Proxy.GetSupportedServices();
                    if (services == null)
                    {
                        string errorMessage = String.Format("GetSupportedServices returned null from server {0}",
                                                                serverUri.ToString());
                        Log.Error("Error in QueryAvailableServices: {0}", errorMessage);
                        // Returning here still runs the finally block, so the temporary activator
                        // is disposed.
                        return;
                    }

                    lock (_availableServers)
                    {
                        // Another thread may have added the server in the meantime, in which case
                        // the first entry is kept.
                        if (!_availableServers.ContainsKey(serverUri))
                        {
                            AvailableServer server = new AvailableServer(serverUri, serverInstanceId);
                            server.ServerRole = serverRole;
                            server.SupportedServices = services;
                            _availableServers.Add(serverUri, server);
                        }
                    }

                    if (_inDoubtServers.ContainsKey(serverUri))
                    {
                        AvailableServer server = _inDoubtServers[serverUri];
                        lock (_inDoubtServers)
                            _inDoubtServers.Remove(serverUri);

                        if (ServerInDoubtChanged != null)
                        {
                            ServerInDoubtEventArgs args = new ServerInDoubtEventArgs(server.ServerUri,
                                                                                     server.ServerRole,
                                                                                     server.ServerInstanceId,
                                                                                     false);

                            ServerInDoubtChanged(this, args);
                        }
                    }
                }
                else
                {
                    Log.Error("QueryAvailableServices: Could not create IRegistryServices activator");
                }
            }
            catch (Exception x)
            {
                Log.Error("Exception in QueryAvailableServices: {0}", x.Message);
                // A server that could not be queried is not added, so its services may stay in
                // doubt; the monitor then considers candidacy.
                _needToCheckMasterCandidacy = true;
            }
            finally
            {
                // dispose the temporary activator
                if (serverActivator != null)
                    serverActivator.Dispose();
            }

        }

        /// <summary>
        /// Points in-doubt services at live servers. The newest server, when given and known, is
        /// used first; if services remain in doubt, the other servers are tried in key order until
        /// nothing is in doubt. While a master recovery wait runs nothing is switched, and a nested
        /// call returns at once.
        /// </summary>
        private void UseAvailableServers(Uri latestServerUri)
        {
            if (_isCheckingAvailableServers)
                return;

            try
            {

                // If we're in the middle of a fault tolerant master recovery period,
                // don't mess with switching servers because we don't want to unintentionally
                // switch to a wrong server
                if (_faultMasterRecoveryStartTime.HasValue)
                {
                    // Elapsed recovery time in milliseconds. Once it reaches the wait, the start
                    // time is cleared and switching goes ahead on this call.
                    TimeSpan tookTime = TimeSpan.FromMilliseconds(System.Environment.TickCount - (int)_faultMasterRecoveryStartTime);
                    if (tookTime >= this._faultMasterRecoveryTimeToWait)
                    {
                        // end fault tolerant recovery
                        _faultMasterRecoveryStartTime = null;
                        Log.Info("Wait for the fault tolerant master to recover ended. Now about to switch servers.");
                    }
                    else
                    {
                        TimeSpan timeRemaining = this._faultMasterRecoveryTimeToWait.Subtract(tookTime);

                        Log.Info("Waiting {0} seconds for fault tolerant master to recover. Server switching disabled.",
                                 timeRemaining.TotalSeconds);
                        return;
                    }

                }

                // Set only after the recovery check; the finally block resets it on every exit,
                // including the early return above.
                _isCheckingAvailableServers = true;

                // preferentially use the just-added server
                if (latestServerUri != null && _availableServers.ContainsKey(latestServerUri))
                {
                    UseServer(_availableServers[latestServerUri]);
                }

                // attempt to switch to our available servers - preferring
                // a primary server, then a secondary server and then any
                // fault tolerant servers
                if (_availableServers.Count > 0)
                {
                    if (ClientRegistry.AreAnyServicesInDoubt())
                    {
                        // Each key is the role's integer value as text, a dash and the instance
                        // id, so entries group by role value and ties break by id. The newest
                        // server is left out because it was already tried.
                        SortedList<string, AvailableServer> queue = new SortedList<string, AvailableServer>();

                        lock (_availableServers)
                        {
                            foreach (AvailableServer server in _availableServers.Values)
                            {
                                if (latestServerUri != null)
                                {
                                    // store priorities in descending primary, secondary, master terminal
                                    if (server.ServerUri != latestServerUri)
                                    {
                                        string key = string.Format("{0}-{1}", (int)server.ServerRole, server.ServerInstanceId);
                                        queue.Add(key, server);
                                    }
                                }
                                else
                                {
                                    string key = string.Format("{0}-{1}", (int)server.ServerRole, server.ServerInstanceId);
                                    queue.Add(key, server);
                                }
                            }
                        }

                        // Stops at the first server that leaves no service in doubt, which also
                        // cancels any candidacy in progress.
                        foreach (AvailableServer server in queue.Values)
                        {
                            UseServer(server);

                            if (!ClientRegistry.AreAnyServicesInDoubt())
                            {
                                StopFaultTolerantMasterCandidateProcessing();
                                break;
                            }
                        }

                        queue.Clear();
                    }
                    else
                    {
                        // Nothing is in doubt, so a candidacy in progress is no longer needed and
                        // is cancelled.
                        StopFaultTolerantMasterCandidateProcessing();
                    }
                }

            }
            finally
            {
                _isCheckingAvailableServers = false;
            }

        }

        /// <summary>
        /// Switches each service this server offers that the client registry knows and holds in
        /// doubt to the server's endpoint, then reports the change. Returns whether any endpoint
        /// changed; exceptions are logged and the result so far is returned.
        /// </summary>
        private bool UseServer(AvailableServer server)
        {
            bool anyChanged = false;

            try
            {
                if (server == null)
                    return false;

                List<SupportedService> switchedServices = new List<SupportedService>();

                foreach (SupportedService service in server.SupportedServices)
                {
                    // check the client registry, and switch the endpoint url to
                    // one of our currently running servers
                    Type serviceType = Type.GetType(service.ServiceTypeName, false);
                    // Type.GetType with false returns null for unknown names instead of throwing,
                    // so an unresolvable service type is skipped.
                    if (serviceType != null)
                    {
                        Uri serviceUri = ClientRegistry.GetEndpointUriForService(serviceType);
                        // A service is switched only if the registry already has an endpoint for
                        // it and that service is currently in doubt; services with a working
                        // endpoint are left alone.
                        if (serviceUri != null &&
                            ClientRegistry.GetInDoubtForService(serviceType))
                        {
                            ClientRegistry.SetEndpointUriForService(serviceType, service.EndpointUri);
                            switchedServices.Add(service);
                            anyChanged = true;
                        }
                    }
                }

                // Switching to a Primary or Secondary server cancels any candidacy and any
                // recovery wait. Switching to a fault tolerant master only logs.
                if (anyChanged)
                {
                    // check for primary and secondary servers
                    if (server.ServerRole == ServerRole.Primary ||
                        server.ServerRole == ServerRole.Secondary)
                    {
                        // stop any fault tolerant master candidate processing
                        StopFaultTolerantMasterCandidateProcessing();

                        // suppress any fail-over wait
                        _faultMasterRecoveryStartTime = null;

                        Log.Info("Using a primary or secondary server: {0}", server.ServerUri);
                    }
                    else if (server.ServerRole == ServerRole.FaultTolerantMaster)
                    {
                        Log.Info("Using a fault tolerant master terminal: {0}", server.ServerUri);
                    }

                    // notify service state changes
                    if (ServiceStatusChanged != null)
                    {
                        // One ServiceStatusChanged is raised for each switched service, then a
                        // single NewServerAvailable for the server.
                        foreach (SupportedService service in switchedServices)
                        {
                            // Raise ServiceStatusChanged client notification event
                            ServiceStatusEventArgs eventArgs =
                                    new ServiceStatusEventArgs(service.ServiceName, service.EndpointUri,
                                                               server.ServerInstanceId, server.ServerRole);

                            ServiceStatusChanged(this, eventArgs);
                        }
                    }

                    // notification new service support
                    if (NewServerAvailable != null)
                    {
                        // Raise NewServerAvailable client notification event
                        ServerAvailableEventArgs availEventArgs =
                                new ServerAvailableEventArgs(server.ServerUri, server.ServerRole,
                                                             server.ServerInstanceId);

                        NewServerAvailable(this, availEventArgs);
                    }
                }

                // Cleanup
                switchedServices.Clear();

            }
            catch (Exception x)
            {
                Log.Error("Exception in SwitchToNewServer: {0}", x.ToString());
            }

            return anyChanged;
        }


        /// <summary>
        /// Starts candidacy unless one is already running or this node is master. During a running
        /// recovery wait it only raises the check flag again and returns. Otherwise it requires
        /// ServerUri and an explicitly set BroadcastUri, marks candidacy as running, and, if no
        /// recorded candidate outranks this node, broadcasts the candidacy ping and raises
        /// AnnounceCandidacy. Exceptions are logged.
        /// </summary>
        private void StartFaultTolerantMasterCandidacy()
        {
            if (_isProcessingMasterCandidacy || _isMaster)
                return;

            // Check if recovery period has started
            if (_faultMasterRecoveryStartTime.HasValue)
            {
                TimeSpan tookTime = TimeSpan.FromMilliseconds(System.Environment.TickCount - (int)_faultMasterRecoveryStartTime);
                if (tookTime >= this._faultMasterRecoveryTimeToWait)
                {
                    // end fault tolerant recovery
                    _faultMasterRecoveryStartTime = null;
                    Log.Info("Wait for the fault tolerant master to recover ended. Now able to start master candidacy.");
                }
                else
                {
                    TimeSpan timeRemaining = this._faultMasterRecoveryTimeToWait.Subtract(tookTime);

                    // recovery period has started so we don't want to participate in fault tolerant master processing
                    Log.Info("Waiting {0} seconds for fault tolerant master to recover. Master candidacy processing disabled.",
                             timeRemaining.TotalSeconds);

                    // Raising the flag again makes each monitor pass retry until the wait ends.
                    _needToCheckMasterCandidacy = true;
                    return;
                }
                
            }

            // Turn off processing until we're actually master candidacy process is complete
            _needToCheckMasterCandidacy = false;

            try
            {

                if (_serverUri == null)
                    throw new NullReferenceException("ServerUri must be set for a master terminal candidate");

                // These checks run before the running flag is set, with the check flag already
                // cleared, so a missing address leaves no candidacy running and the exception is
                // only logged below.
                if (_serverBroadcastUri == null)
                    throw new NullReferenceException("BroadcastUri is null");

                if (!_broadcastUriWasSet)
                    throw new InvalidOperationException("BroadcastUri property must be set for a master terminal candidate");

                // Set before the comparison, so when another candidate outranks this node the flag
                // stays set without an announcement, and CompleteFaultTolerantMasterProcessing
                // repeats the comparison once its wait has elapsed.
                _isProcessingMasterCandidacy = true;

                // Check any other master candidates are registered as active
                bool iAmMaster = CheckOtherMasterCandidates();
                if (iAmMaster)
                {
                    _masterCandidacyStartTime = System.Environment.TickCount;

                    // accumulate a timeout period based upon our server activity polling
                    int doubtTime = (int)(_serverAliveSeconds * 1.5 * 1000) + 500;
                    // Candidacy lasts one and a half alive periods plus half a second: 30 alive
                    // seconds give 30 * 1.5 * 1000 + 500 = 45500 milliseconds.
                    _faultMasterCandidacyTimeToWait = new TimeSpan(0, 0, 0, 0, doubtTime);

                    Log.Info("{0} announces that it is a fault tolerant master candidate", _serverUri.AbsoluteUri);

                    // Announce candidacy
                    if (isMulticast)
                    {
                        BroadcastMasterCandidacy<IMulticastDiscoveryService>();
                    }
                    else
                    {
                        BroadcastMasterCandidacy<IDiscoveryService>();
                    }

                    // Raise Master Status Change notification event
                    if (MasterStatusChanged != null)
                    {
                        MasterStatusChanged(this,
                            new MasterStatusChangeEventArgs(_serverUri,
                                                            MasterStatus.AnnounceCandidacy));
                    }
                }

            }
            catch (Exception x)
            {
                Log.Error("Exception in StartFaultTolerantMasterProcessing: {0}", x.Message);
            }
        }

        /// <summary>
        /// Called on each monitor pass while candidacy runs. Once the candidacy wait has passed
        /// since the announcement, the candidates heard in the meantime are compared again. If none
        /// outranks this node, it becomes master, the candidate list is cleared and IsMaster is
        /// raised; otherwise candidacy is cancelled.
        /// </summary>
        private void CompleteFaultTolerantMasterProcessing()
        {
            // Only process if a candidacy is announced
            if (_isProcessingMasterCandidacy)
            {
                // see how long it has been since we've announced our candidacy
                TimeSpan waitTime = TimeSpan.FromMilliseconds(System.Environment.TickCount - _masterCandidacyStartTime);

                // Wait for master candidacy to complete
                if (waitTime >= _faultMasterCandidacyTimeToWait)
                {
                    // check if the best known candidate is still selected
                    if (CheckOtherMasterCandidates())
                    {
                        Log.Info("Master candidacy wait time has elapsed. We are the Fault Tolerant Master");

                        _isMaster = true;
                        _isProcessingMasterCandidacy = false;

                        // clear list of candidates
                        lock (_candidateMasters)
                        {
                            _candidateMasters.Clear();
                        }

                        // Raise Master Status Change notification event
                        if (MasterStatusChanged != null)
                        {
                            MasterStatusChanged(this,
                                new MasterStatusChangeEventArgs(_serverUri,
                                                                MasterStatus.IsMaster));
                        }
                    }
                    else
                    {
                        Log.Info("Master candidacy wait time has elapsed. We are NOT the Fault Tolerant Master");
                        StopFaultTolerantMasterCandidateProcessing();
                    }
                }
            }
        }

        private bool CheckOtherMasterCandidates()
        {
            bool isBest = true;

            lock (_candidateMasters)
            {
                Log.Info("CheckOtherMasterCandidates:  Candidate master count={0}",_candidateMasters.Count);

                if (_candidateMasters.Count > 0)
                {
                    foreach (AvailableServer server in _candidateMasters.Values)
                    {
                        // check if any other candidates have a higher score
                        if (server.FaultTolerantMasterScore > _faultTolerantMasterScore)
                        {
                            Log.Info("{0} has higher FT master score ({1}) than us ({2}) - we are not the best master candidate",
                                server.ServerUri, server.FaultTolerantMasterScore, _faultTolerantMasterScore);

                            isBest = false;
                            break;
                        }
                        else if (server.FaultTolerantMasterScore == _faultTolerantMasterScore)
                        {
                            // candidate has the same score - the lowest IP address wins
                            UriBuilder candidateUri = new UriBuilder(server.ServerUri);
                            UriBuilder ourUri = new UriBuilder(this._serverUri);
                            int hostOrder = CompareHosts(candidateUri.Host, ourUri.Host);

                            if (hostOrder < 0)
                            {
                                Log.Info("{0} has lower IP address ({1}) than us ({2}) - we are not the best master candidate",
                                    server.ServerUri, candidateUri, _serverUri);

                                isBest = false;
                                break;
                            }
                            else if (hostOrder == 0)
                            {
                                throw new InvalidOperationException(String.Format("Two nodes have the same Ip address: {0} - {1}",_serverUri.AbsoluteUri, server.ServerUri.AbsoluteUri));
                            }
                        }
                    }
                }
            }

            if (isBest)
            {
                Log.Info("We are the best known master candidate:  {0}, Score: {1}",this._serverUri, this._faultTolerantMasterScore);
            }

            return isBest;
        }

        private static int CompareHosts(string a, string b)
        {
            IPAddress addrA, addrB;
            if (IPAddress.TryParse(a, out addrA) && IPAddress.TryParse(b, out addrB))
            {
                byte[] x = addrA.GetAddressBytes();
                byte[] y = addrB.GetAddressBytes();
                if (x.Length != y.Length)
                    return x.Length.CompareTo(y.Length);
                for (int i = 0; i < x.Length; i++)
                {
                    if (x[i] != y[i])
                        return x[i].CompareTo(y[i]);
                }
                return 0;
            }
            return string.Compare(a, b, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Cancels a running candidacy and does nothing if none runs. It clears the wait and the
        /// recorded candidates, and it restarts the startup-delay clock, so CheckServerStatus waits
        /// a full delay before raising the check flag on its own again. It then raises
        /// CancelCandidacy.
        /// </summary>
        private void StopFaultTolerantMasterCandidateProcessing()
        {
            if (_isProcessingMasterCandidacy)
            {
                _isProcessingMasterCandidacy = false;
                _faultMasterCandidacyTimeToWait = new TimeSpan(0);

                Log.Info("{0} is no longer a fault tolerant master candidate", _serverUri.AbsoluteUri);

                lock (_candidateMasters)
                {
                    _candidateMasters.Clear();
                }

                _masterCandidacyInitialDelayStartTime = System.Environment.TickCount;
                _initialCandidacyInitialDelayCompleted = false;

                // Raise Master Status Change notification event
                if (MasterStatusChanged != null)
                {
                    MasterStatusChanged(this,
                        new MasterStatusChangeEventArgs(_serverUri,
                                                        MasterStatus.CancelCandidacy));
                }
            }

        }

        /// <summary>
        /// Gives up the master role when this node holds it and raises NoLongerMaster;
        /// ProcessServerAvailablePing calls it when a new server appears.
        /// </summary>
        private void StopFaultTolerantMasterProcessing()
        {
            if (_isMaster)
            {
                _isMaster = false;

                // Raise Master Status Change notification event
                if (MasterStatusChanged != null)
                {
                    MasterStatusChanged(this,
                        new MasterStatusChangeEventArgs(_serverUri,
                                                        MasterStatus.NoLongerMaster));
                }
            }
        }

        #endregion

        #region  ILoggable Members

        private ILogger _logger;
        /// <summary>
        /// The logger is fetched lazily from LoggingFactory on first use.
        /// </summary>
        private ILogger Log
        {
            get
            {
                if (_logger == null)
                    _logger = LoggingFactory.GetLogger();
                return _logger;
            }
        }

        #endregion

        #region Broadcast Methods

        /// <summary>
        /// Sends one ServerAvailable ping with this node's URI, role and instance id through the
        /// contract's activator. Nothing is sent while suppressed, before ServerUri is set, or
        /// without a registered activator. Errors are logged, so the broadcast thread keeps
        /// running.
        /// </summary>
        private void BroadcastAvailability<T>() where T : IDiscoveryService
        {
            try
            {
                if (_suppressBroadcasting)
                    return;

                if (_serverUri != null)
                {
                    GenericActivator<T> activator = ClientRegistry.GetActivator<T>();
                    if (activator != null)
                    {
                        ServerAvailableEventArgs availArgs = 
                            new ServerAvailableEventArgs(_serverUri, this._serverRole, this._ourServerInstanceId);
                        activator.Proxy.OnServerAvailable(availArgs);
                    }
                }
            }
            catch (Exception x)
            {
                Log.Error("Exception in BroadcastAvailability: {0}", x.Message);
            }
        }

        /// <summary>
        /// Sends the candidacy ping with role CandidateFaultTolerantMaster and this node's score,
        /// after redirecting the activator's endpoint to the broadcast scheme, host and port, as
        /// StartBroadcastingAvailability does. Unlike BroadcastAvailability, it ignores
        /// _suppressBroadcasting.
        /// </summary>
        private void BroadcastMasterCandidacy<T>() where T : IDiscoveryService
        {
            try
            {
                if (_serverUri != null)
                {
                    GenericActivator<T> activator = ClientRegistry.GetActivator<T>();
                    if (activator != null)
                    {
                        // override the port value with that specified in the UdpBroadcast port
                        UriBuilder tempBroadcastUri = new UriBuilder( activator.GetEndpointUri() );
                        tempBroadcastUri.Scheme = _serverBroadcastUri.Scheme;
                        tempBroadcastUri.Host = _serverBroadcastUri.Host;
                        tempBroadcastUri.Port = _serverBroadcastUri.Port;

                        activator.SetEndpointUri(tempBroadcastUri.Uri);

                        ServerAvailableEventArgs availArgs =
                                    new ServerAvailableEventArgs(_serverUri,
                                    ServerRole.CandidateFaultTolerantMaster, this._ourServerInstanceId);
                        availArgs.FaultTolerantMasterScore = this._faultTolerantMasterScore;

                        Log.Info("{0} sending CandidateFaultTolerantMaster ping on {1} with score of {2}",
                            availArgs.ServerUri, tempBroadcastUri.Uri, availArgs.FaultTolerantMasterScore);

                        activator.Proxy.OnServerAvailable(availArgs);
                    }
                }
            }
            catch (Exception x)
            {
                Log.Error("Exception in BroadcastMasterCandidacy: {0}", x.Message);
            }
        }

        /// <summary>
        /// Replies to a service-support query with the service's name and endpoint plus this node's
        /// instance id and role. When ServerUri is unset, it logs an error instead of sending.
        /// </summary>
        private void BroadcastServiceSupport<T>(string serviceName, Uri serviceUri) where T : IDiscoveryService
        {
            try
            {
                GenericActivator<T> activator = ClientRegistry.GetActivator<T>();
                if (activator != null)
                {
                    if (_serverUri != null)
                    {
                        ServiceStatusEventArgs availArgs =
                            new ServiceStatusEventArgs(serviceName, serviceUri, this._ourServerInstanceId, this._serverRole);

                        activator.Proxy.OnServiceSupported(availArgs);
                    }
                    else
                    {
                        Log.Error("ServerUri property was not set for DiscoveryService in BroadcastServiceSupport");
                    }
                }

            }
            catch (Exception x)
            {
                Log.Error("Exception in BroadcastServiceSupport: {0}", x.Message);
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Runs CleanUp only once; suppressing finalization keeps the finalizer from running it a
        /// second time.
        /// </summary>
        public void Dispose()
        {
            if (!_isDisposed)
            {
                CleanUp();

                _isDisposed = true;
                GC.SuppressFinalize(this);
            }
        }

        #endregion

    }
}
