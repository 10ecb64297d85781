/*
 * Wraps a remoting connection to a service on the local machine and exposes to the host the remote
 * entities, the terminal ops for one terminal id, and the connection state. Initialize creates the
 * connection and starts its monitor. The connection's BackOnline event then drives InitEntities,
 * which fetches the remote entities, looks up the terminal ops and subscribes to ready-state
 * changes through a wrapper. A ready-state change updates the connected flag, looks up the
 * terminal ops again, and is passed on to this class's own ReadyStateChanged subscribers only on a
 * real transition. Going offline, when a feature flag allows it, unsubscribes, clears the cached
 * objects and raises WentOffline.
 */
using System;
using TelteBex;
using AtgConnect;

namespace App.Connect
{
    internal partial class AtgConnectProvider : App.Connection.IConnectionHost
    {
        /// <summary>
        /// Null until Initialize runs, and it stays null if building the connection throws.
        /// </summary>
        private RemotingConnection<AtgConnect.IAlohaEntities> _connection;
        private ILogWriter _log; // Debug logger
        private int _terminalId; // Workstation ID
        private ReadyStateChangedWrapper _readyStateWrapper;

        public event RemotingConnection<IAlohaEntities>.WentOfflineEventHandler WentOffline;
        public event RemotingConnection<IAlohaEntities>.BackOnlineEventHandler BackOnline;
        public event ReadyStateChangedDel ReadyStateChanged;
        public IAlohaEntities GetEntities() { return _entities; }
        private void SetEntities(IAlohaEntities value) { _entities = value; }
        private IAlohaEntities _entities;
        public ITerminalOps GetTerminalOps() { return _terminalOps; }
        private void SetTerminalOps(ITerminalOps value) { _terminalOps = value; }
        private ITerminalOps _terminalOps;
        public IPeripheralInterceptorContainer GetPeripheralInterceptors() { return _peripheralInterceptors; }
        private void SetPeripheralInterceptors(IPeripheralInterceptorContainer value) { _peripheralInterceptors = value; }
        private IPeripheralInterceptorContainer _peripheralInterceptors;
        public bool IsConnected() { return _isConnected; }
        private void SetConnected(bool value) { _isConnected = value; }
        private bool _isConnected;

        /// <summary>
        /// Reflects only the transport's Online flag, unlike IsConnected, which also needs the
        /// remote entities to report ready. Any exception from the check counts as not ready.
        /// </summary>
        public bool IsReady() {
            try {
                return _connection != null && _connection.Online; }
            catch { return false; }
        }

        public AtgConnectProvider(ILogWriter log, int terminalId)
        {
            _readyStateWrapper = new AtgConnect.ReadyStateChangedWrapper();
            if (log == null) { throw new ArgumentNullException("debout"); }
            _log = log; _terminalId = terminalId;
        }

        public void Initialize()
        {
            _log.WriteFunctionStart("AtgConnectProvider.Initialize");
            try
            {
                _connection = new RemotingConnection<IAlohaEntities>("AtgFOHConnect.rem", 7788, _log);
                // Handlers are attached before StartMonitor so they are in place once monitoring
                // begins. Any error in this block is logged and swallowed, which leaves the
                // provider unconnected.
                _connection.WentOffline += new RemotingConnection<IAlohaEntities>.WentOfflineEventHandler(OnConnectionWentOffline);
                _connection.BackOnline += new RemotingConnection<IAlohaEntities>.BackOnlineEventHandler(OnConnectionBackOnline);
                // Targets the local machine by name, so the remote service must run on the same
                // host as this terminal.
                _connection.ServerAddress = System.Environment.MachineName;
                _connection.StartMonitor();
            }
            catch (Exception ex)
            {
                _log.WriteException("AtgConnectProvider.Initialize", ex, "Initialize", 259);
            }
            _log.WriteFunctionEnd("AtgConnectProvider.Initialize");
        }

        #region AtgCOnniect

        /// <summary>
        /// A cached entities object is reused. Only when none is cached is one fetched from the
        /// connection, and a failure there clears the cache and returns false.
        /// </summary>
        private bool InitEntities() ///Check AlohaEntities.  Don't change connected remote.
        {
            if (GetEntities() == null)
            {
                _log.Write("Using AtgConnect on terminal {0}", _connection.ServerAddress);
                try
                {
                    if (!_connection.Online) { _log.Write("AtgConnect is not on-line"); return false; }
                    SetEntities(_connection.Remote);
                }
                catch (Exception e) { _log.WriteException("InitEntities() threw while trying to connect to AlohaEntities", e, "InitEntities", 282); SetEntities(null); return false; }
            }
            try
            {
                // Connected needs both the transport online and the entities ready. If the
                // entities are not ready, this method still returns true with connected set to
                // false.
                SetConnected(_connection.Online && GetEntities().IsReady);
                SetTerminalOps(GetEntities().FindTerminalOps(_terminalId));
                _log.Write("AlohaEntities.IsReady and connected to {0}", _connection.ServerAddress);
            }
            catch (Exception e) { _log.WriteException("InitEntities() threw", e, "InitEntities", 296); return false; }
            // Each successful call adds these subscriptions again. The offline handler is where
            // they are removed.
            GetEntities().ReadyStateChanged += new AtgConnect.ReadyStateChangedDel(_readyStateWrapper.ReadyStateChangedHander);
            _readyStateWrapper.ReadyStateChanged += new ReadyStateChangedDel(EntitiesReadyStateChanged);
            return true;
        }

        void EntitiesReadyStateChanged(AtgConnect.ReadyStateChangedArgs a)
        {
            // While feature flag 184 is enabled, ready-state notifications are ignored entirely.
            if (Configuration.FeatureFlags.IsEnabled(184)) return;
            try
            {
                string s = "AlohaEntities ReadyStateChnged fired IsReady: " + a.NewState + " old state: " + IsConnected();
                if (!string.IsNullOrEmpty(a.Line1)) { s = s + " OldState: " + a.Line1; }
                _log.Write(s);
                // This is computed before the flag is updated, so subscribers hear only of real
                // transitions. For example, if connected is true and NewState is true, the result
                // is false and nothing is passed on.
                bool stateChanged = IsConnected() != a.NewState;
                SetConnected(a.NewState);
                if (IsConnected())
                {
                    SetTerminalOps(GetEntities().FindTerminalOps(_terminalId));// We have to relookup the remote object on the server side when the ready state changes.
                    // Returning here skips passing on the event even when the state changed,
                    // though the connected flag has already been set.
                    if (GetTerminalOps() == null) { _log.Write(LogSeverityLevel.crash, "EntitiesReadyStateChanged(): LocalTerminalOps is null"); return; }
                }
                if (stateChanged && ReadyStateChanged != null) ReadyStateChanged(a);
            }
            catch (System.Exception e) { _log.WriteException("AlohaEntities ReadyStateChanged fired", e, "EntitiesReadyStateChanged", 340); }
        }

        /// <summary>Called when the AtgConnect wentOnline event.</summary>
        void OnConnectionBackOnline(object sender)
        {
            _log.WriteFunctionStart("AtgConnectProvider.OnConnectionBackOnline");
            // BackOnline is raised only when entity setup succeeded.
            if (InitEntities() && BackOnline != null) BackOnline(sender);
            _log.WriteFunctionEnd("AtgConnectProvider.OnConnectionBackOnline");
        }

        void OnConnectionWentOffline(object sender)
        {
            // All teardown runs only while feature flag 188 is enabled; otherwise going offline
            // leaves the cached state as it is. Each unsubscribe has its own catch so one failure
            // does not stop the other. The cached objects are cleared before WentOffline is
            // raised, so subscribers see a disconnected provider.
            if (Configuration.FeatureFlags.IsEnabled(188)) { _log.WriteFunctionStart("AtgConnectProvider.OnConnectionWentOffline"); if (_readyStateWrapper != null) { try { if (GetEntities() != null) { GetEntities().ReadyStateChanged -= new AtgConnect.ReadyStateChangedDel(_readyStateWrapper.ReadyStateChangedHander); } } catch { } try { _readyStateWrapper.ReadyStateChanged -= new ReadyStateChangedDel(EntitiesReadyStateChanged); } catch { } } SetConnected(false); SetTerminalOps(null); SetEntities(null); if (WentOffline != null) WentOffline.Invoke(sender); _log.WriteFunctionEnd("AtgConnectProvider.OnConnectionWentOffline"); }
        }

        #endregion
    }
}
