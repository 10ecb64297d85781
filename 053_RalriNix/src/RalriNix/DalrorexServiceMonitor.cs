/*
 * Keeps a remote transaction-map proxy in step with the online state of a RemotingConnection to a
 * request-processor object. The constructor builds the connection and subscribes OnWentOffline and
 * OnBackOnline. Callers then set ServerAddress and call StartMonitor, and the connection raises
 * those events as its state changes. On coming back online, if no map is held,
 * GetTransMapConnection opens a TwoWaysClientTerminal connection to the same ServerAddress and
 * stores the proxy in Map. Going offline clears Map, so Online reports true only while both
 * proxies are present.
 */
namespace RalriNix
{
    using TelteBex;
    using DaltaDex;
    using System;

    public class DalrorexServiceMonitor
    {
        private readonly String mapInterfaceName;
        private IDalrorexTransactionMap map;

        /// <summary>
        /// Subscriptions pass straight through to the connection, so outside handlers are attached
        /// next to the monitor's own handlers.
        /// </summary>
        public event RemotingConnection<IDalrorexRequestProcessor>.BackOnlineEventHandler BackOnline
        {
            add { Connection.BackOnline += value; }
            remove { Connection.BackOnline -= value; }
        }

        public event RemotingConnection<IDalrorexRequestProcessor>.WentOfflineEventHandler WentOffline
        {
            add { Connection.WentOffline += value; }
            remove { Connection.WentOffline -= value; }
        }

        private RemotingConnection<IDalrorexRequestProcessor> Connection { get; set; }

        private ILogWriter Log { get; set; }
        private TwoWaysClientTerminal ClientTerminal { get; set; }


        public DalrorexServiceMonitor(ILogWriter debout)
        {
            mapInterfaceName = "DaltaDex.DalrorexTransactionMap.rem";

            // A null writer is replaced with NullLogWriter so every later Log call can skip null
            // checks.
            Log = debout == null ? new NullLogWriter() : debout;

            Connection = new RemotingConnection<IDalrorexRequestProcessor>("ObdaTra.DalrorexRequestProcessor" + ".rem", 8899, Log);
            // Handlers are attached in the constructor so they are in place before any caller can
            // reach StartMonitor.
            Connection.WentOffline += new RemotingConnection<IDalrorexRequestProcessor>.WentOfflineEventHandler(OnWentOffline);
            Connection.BackOnline += new RemotingConnection<IDalrorexRequestProcessor>.BackOnlineEventHandler(OnBackOnline);
        }

        public bool Online
        {
            // Both proxies must be non-null: a live Request with a cleared Map, for example right
            // after a failed map connect, still reports offline.
            get { return Request != null && Map != null; }
        }

        public Int32 OfflineSleepTime
        {
            get { return Connection.OfflineSleepTime; }
            set { Connection.OfflineSleepTime = value; }
        }

        public Int32 OnlineSleepTime
        {
            get { return Connection.OnlineSleepTime; }
            set { Connection.OnlineSleepTime = value; }
        }

        public Boolean StopMonitor
        {
            get { return !Connection.MonitorRunning; }
            // Assigning false does nothing, and the getter reads true whenever the connection's
            // monitor is not running, including before StartMonitor.
            set { if (value) Connection.StopMonitor(); }
        }

        public Boolean MonitorRunning
        {
            get { return Connection.MonitorRunning; }
        }

        public void StartMonitor()
        {
            Connection.StartMonitor();
        }

        public IDalrorexRequestProcessor Request
        {
            get { return Connection.Remote; }
        }

        public IDalrorexTransactionMap Map 
        {
            get { return map; }
            // Only OnWentOffline and OnBackOnline assign Map, so the map's lifetime follows the
            // connection's events.
            private set { map = value; } 
        }

        public String ServerAddress
        {
            get { return Connection.ServerAddress; }
            set { Connection.ServerAddress = value; }
        }

        void OnWentOffline(Object sender)
        {
            // Clearing Map is what lets the next OnBackOnline reconnect, since that handler only
            // connects while Map is null.
            Map = null;
            Log.Write(LogSeverityLevel.Warn, "Bally's Request Processor is Offline");
        }

        void OnBackOnline(Object sender)
        {
            Log.Write(LogSeverityLevel.Info, "Bally's Request Processor is back Online");
            if (Map == null)
            {
                try
                {
                    // The local shadows the field, so Map is assigned only when
                    // GetTransMapConnection reports success.
                    IDalrorexTransactionMap map = null;
                    if (GetTransMapConnection(ref map))
                    {
                        Map = map;
                        Log.Write("DalrorexServiceMonitor : Connected \"{0}\"", mapInterfaceName);
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteException("DalrorexOnline", ex, "DalrorexOnline", 132);
                }
            }
        }

        /// <summary>
        /// Prefers AtgSettings' BohServerName and falls back to the "server" environment variable,
        /// which can be null when unset; if the settings read throws, the empty string is kept.
        /// </summary>
        String GetServerToConnect()
        {
            Log.WriteFunctionStart("GetServerToConnect");

            String server = String.Empty;

            try
            {
                if (!String.IsNullOrEmpty(AtgSettings.Instance.BohServerName))
                {
                    server = AtgSettings.Instance.BohServerName;
                }
                else
                {
                    server = Environment.GetEnvironmentVariable("server");
                }
            }
            catch (Exception ex)
            {
                Log.WriteException("GetServerToConnect", ex, "GetServerToConnect", 154);
            }

            return Log.WriteFunctionReturning("GetServerToConnect", server);
        }

        /// <summary>
        /// Returns true only when Connect hands back a non-null proxy; the caller's variable is
        /// cleared before the checks, so every false return after that point leaves it null.
        /// </summary>
        Boolean GetTransMapConnection(ref IDalrorexTransactionMap map)
        {
            try
            {
                // The terminal is created once and reused for every later reconnect.
                if (ClientTerminal == null)
                    ClientTerminal = new TwoWaysClientTerminal();

                map = null;

                if (String.IsNullOrEmpty(ServerAddress))
                {
                    Log.Write(LogSeverityLevel.Error, "GetTransMapConnection : Server name is null or empty");
                    return false;
                }
                if (String.IsNullOrEmpty(mapInterfaceName))
                {
                    Log.Write(LogSeverityLevel.Error, "GetTransMapConnection : Remote interface name is null or empty");
                    return false;
                }

                Log.Write(LogSeverityLevel.Info, "GetTransMapConnection : Connecting to remote server \"{0}\" interface \"{1}\" port {2}", ServerAddress, mapInterfaceName, 8899);
                // Uses the connection's ServerAddress, the same host the request processor is
                // monitored on.
                map = ClientTerminal.Connect<IDalrorexTransactionMap>(ServerAddress, 8899, mapInterfaceName, "remoting-tcp", Log);

                return map != null;
            }
            catch (Exception)
            { }

            return false;
        }

    }
}
