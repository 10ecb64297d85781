/*
 * Keeps a connection to a remote processor service alive by watching it from a background thread.
 * The first read of Online, Offline or Processor starts that thread. While offline, the thread
 * connects through the client terminal and pings until the ping returns a non-empty Guid. It then
 * stores the proxy, switches to ONLINE and raises BackOnline. While online it re-pings at each
 * interval, and on failure it drops the proxy, logs and raises WentOffline. The connection state,
 * the stop flag and the running flag all live in one InternalState object, which is also the lock
 * shared by caller threads and the monitor thread.
 */
using System;
using System.Windows;
using System.Threading;
using System.Runtime.InteropServices;

using TelteBex;
using SybeDorCommon;

namespace LorroVel
{
    [ComVisible(false)]
    public class ProcessorConnection<RemoteProcessorInterfaceType> where RemoteProcessorInterfaceType : class, SybeDorServiceBase
    {
        /// <summary>
        /// Holds the flags shared between caller threads and the monitor thread, and also serves as
        /// the lock object for every access to them.
        /// </summary>
        private InternalState _internalState = new InternalState();
        /// <summary>
        /// Milliseconds to wait between connection attempts while offline. The setter clamps it to
        /// at least 1000, and the monitor loop reads the field at each sleep, so a change applies
        /// from the next wait.
        /// </summary>
        private int _offlineSleepTime = 1000;
        private int _onlineSleepTime = 1000;

        [ComVisible(false)]
        public delegate void BackOnlineEventHandler(object sender);
        [ComVisible(false)]
        public delegate void WentOfflineEventHandler(object sender);

        public event BackOnlineEventHandler BackOnline;
        public event WentOfflineEventHandler WentOffline;

        /// <summary>
        /// Used for every log message; a null logWriter makes the constructor throw a
        /// NullReferenceException at its first Write.
        /// </summary>
        private ILogWriter Debout;
        /// <summary>
        /// Created lazily by the first GetProcessor call and reused for all later connection
        /// attempts.
        /// </summary>
        private TwoWaysClientTerminal _clientTerminal;
        /// <summary>
        /// Written only by the monitor thread: set just before the switch to ONLINE and cleared
        /// just after the switch to OFFLINE.
        /// </summary>
        private RemoteProcessorInterfaceType _processor;
        private Thread _connectionThread;

        public ProcessorConnection(string RemoteInterfaceName, ILogWriter logWriter)
        {
            Debout = logWriter;
            InterfaceName = RemoteInterfaceName;
            Debout.Write("ProcessorConnection object was created...");
        }

        /// <summary>
        /// Only raises the stop flag; it does not wait for the monitor thread, which ends at its
        /// next loop check.
        /// </summary>
        ~ProcessorConnection()
        {
            if (MonitorRunning)
            {
                StopMonitor = true;
            }
        }

        public string InterfaceName { get; private set; }

        /// <summary>
        /// Reading Online here also starts the monitor, so the first call usually returns null
        /// because the state starts as OFFLINE.
        /// </summary>
        public RemoteProcessorInterfaceType Processor
        {
            get
            {
                if (Online) { return _processor; }
                return null;
            }
        }

        public bool Offline
        {
            get
            {
                // Checking the state has the side effect of launching the monitor thread if it is
                // not running.
                StartMonitor();
                return ((InternalState.States.OFFLINE == State));
            }
        }
        public bool Online
        {
            get
            {
                StartMonitor();
                return ((InternalState.States.ONLINE == State));
            }
        }

        public int OfflineSleepTime
        {
            get { return _offlineSleepTime; }
            // Values below the minimum are replaced and logged, for example setting 500 stores
            // 1000, while 2500 is kept as given.
            set
            {
                _offlineSleepTime = value;
                if (_offlineSleepTime < 1000)
                {
                    _offlineSleepTime = 1000;
                    Debout.Write("ProcessorConnection : Offline sleep time below minimum threshold : using default {0}", _offlineSleepTime);
                }
            }
        }
        public int OnlineSleepTime 
        {
            get { return _onlineSleepTime; }
            set
            {
                _onlineSleepTime = value;
                if (_onlineSleepTime < 1000)
                {
                    _onlineSleepTime = 1000;
                    Debout.Write("ProcessorConnection : Online sleep time below minimum threshold : using default {0}", _onlineSleepTime);
                }
            }
        }
 
        /// <summary>
        /// Setting this true ends the monitor loop after its current ping or sleep. It is never
        /// reset here, so once set, any later StartMonitor starts a thread that exits at once.
        /// </summary>
        public bool StopMonitor
        {
            get
            {
                bool result = false;
                lock (_internalState)
                {
                    result = _internalState.StopMonitor;
                }
                return result;
            }
            set
            {
                lock (_internalState)
                {
                    _internalState.StopMonitor = value;
                }
            }
        }

        /// <summary>
        /// Set true by StartMonitor before the thread starts, and false when ConnectionMonitor
        /// returns or the thread fails to start.
        /// </summary>
        public bool MonitorRunning 
        {
            get
            {
                bool result = false;
                lock (_internalState)
                {
                    result = _internalState.MonitorRunning;
                }
                return result;
            }
            private set
            {
                lock (_internalState)
                {
                    _internalState.MonitorRunning = value;
                }
            }
        }

        public void StartMonitor()
        {
            bool alreadyRunning = false;
            // Checking and setting the flag in one locked step ensures that concurrent callers
            // start only one monitor thread.
            lock (_internalState)
            {
                alreadyRunning = _internalState.MonitorRunning;
                if (!alreadyRunning) { _internalState.MonitorRunning = true; }
            }

            if (!alreadyRunning)
            {
                try
                {
                    Debout.Write(2, "StartMonitor : Starting Monitor Thread for \"{0}\"", InterfaceName);
                    // Background: the running thread keeps this object (and its finalizer) alive, so
                    // without StopMonitor only the program's end stops it, which it must not hold up.
                    _connectionThread = new Thread(ConnectionMonitor);
                    _connectionThread.IsBackground = true;
                    _connectionThread.Start();
                    // Gives the new thread about 100 ms to try a first connection before the
                    // caller reads State; the state may still be OFFLINE afterwards.
                    if (InternalState.States.OFFLINE == State)
                    {
                        Thread.Sleep(100);
                    }
                }
                catch (Exception error)
                {
                    // Clearing the flag lets the next Online or Offline read try to start the
                    // thread again.
                    MonitorRunning = false;
                    Debout.Write(LogSeverityLevel.ALERT, "StartMonitor : Could not start monitor thread : {0}", InterfaceName);
                    Debout.WriteException("StartMonitor", error);
                }
            }
        }
        
        /// <summary>
        /// Both events are raised on the monitor thread. An exception thrown by a handler reaches
        /// the outer catch in ConnectionMonitor and ends the thread, and the next Online or Offline
        /// read starts a new one.
        /// </summary>
        private void FireBackOnline() 
        {
            if (BackOnline != null) { BackOnline(this); } 
        }
        private void FireWentOffline()
        {
            if (WentOffline != null) { WentOffline(this); }
        }

        private class InternalState
        {
            public States State = States.OFFLINE;
            public bool StopMonitor { get; set; }
            public bool MonitorRunning { get; set; }

            public enum States
            {
                OFFLINE,
                ONLINE
            }
        }

        /// <summary>
        /// Every read and write goes through the shared lock, so the monitor thread and callers
        /// always see a consistent value.
        /// </summary>
        private InternalState.States State
        {
            get
            {
                InternalState.States state = InternalState.States.OFFLINE;
                lock (_internalState)
                {
                    state = _internalState.State;
                }
                return state;
            }
            set
            {
                lock (_internalState)
                {
                    _internalState.State = value;
                }
            }
        }

        /// <summary>
        /// Ping result categories: -1 means the ping returned an empty Guid, 0 means the ping
        /// threw, and 1 means the ping returned a real Guid.
        /// </summary>
        private enum ProcessorStateType
        {
            SeviceOffline = -1,
            BohOffline = 0,
            Online = 1
        }

        /// <summary>
        /// Any exception from Ping, such as a dropped remoting channel, is treated as the server
        /// being unreachable rather than being passed on.
        /// </summary>
        private ProcessorStateType GetProcessorState(RemoteProcessorInterfaceType proc)
        {
            try
            {
                Guid ping = proc.Ping();
                if (ping == Guid.Empty)
                {
                    return ProcessorStateType.SeviceOffline;
                }
                return ProcessorStateType.Online;
            }
            catch (Exception)
            {
            }
            return ProcessorStateType.BohOffline;
        }

        private void ConnectionMonitor()
        {
            Debout.Write("ConnectionMonitor : Entered monitor thread : {0}", InterfaceName);
            MonitorRunning = true;
            try
            {
                // Counts OFFLINE passes since the last successful connection for the log message,
                // and is reset to zero on connect.
                ulong attempts = 0;

                RemoteProcessorInterfaceType proc = null;
                while (!StopMonitor)
                {
                    switch (State)
                    {
                        case InternalState.States.OFFLINE:
                            attempts++;
                            // Both a failed connect and a connected but non-Online ping lead to a
                            // wait of _offlineSleepTime before the next attempt.
                            if (!GetProcessor(ref proc))
                            {
                                Thread.Sleep(_offlineSleepTime);
                            }
                            else
                            {
                                ProcessorStateType procState = GetProcessorState(proc);
                                if (ProcessorStateType.Online == procState)
                                {
                                    // The proxy is stored before State becomes ONLINE, so a caller
                                    // that sees Online as true finds _processor already set.
                                    _processor = proc;
                                    State = InternalState.States.ONLINE;
                                    Debout.Write("ConnectionMonitor : Connected \"{0}\" after {1} attempts", InterfaceName, attempts);
                                    attempts = 0;
                                    FireBackOnline();
                                }
                                else
                                {   // We could not connect because BOH server was offline
                                    Thread.Sleep(_offlineSleepTime);
                                }
                            }
                            break;

                        case InternalState.States.ONLINE:
                            // When this ping fails there is no sleep, so the next pass goes
                            // straight to the OFFLINE branch and tries to reconnect at once.
                            ProcessorStateType state = GetProcessorState(proc);
                            if (ProcessorStateType.Online != state)
                            {
                                State = InternalState.States.OFFLINE;
                                _processor = null;
                                if (ProcessorStateType.SeviceOffline == state)
                                {
                                    Debout.Write(LogSeverityLevel.CRITICAL, "ConnectionMonitor : BOH Connection to Service Provider is Offline (disconnected)");
                                }
                                else
                                {
                                    Debout.Write(LogSeverityLevel.CRITICAL, "ConnectionMonitor : Connection to BOH is Offline (disconnected)");
                                }
                                FireWentOffline();
                            }
                            else
                            {
                                Thread.Sleep(_onlineSleepTime);
                            }
                            break;
                    }
                }
                if (StopMonitor) { Debout.Write("ConnectionMonitor : Monitor stopped normally per request"); }
            }
            catch (Exception error)
            {
                Debout.Write(LogSeverityLevel.ALERT, "ConnectionMonitor : Unexpected termination of monitor thread : {0}", InterfaceName);
                Debout.WriteException("ConnectionMonitor", error);
            }

            // Runs whether the loop ended on request or through an exception, so StartMonitor can
            // launch a fresh thread later.
            MonitorRunning = false;
        }

        /// <summary>
        /// Returns the address from AtgSettings when the settings give a BOH server name, and
        /// otherwise the "server" environment variable. That variable may be null, and any
        /// exception gives an empty string; GetProcessor treats both as no server.
        /// </summary>
        private string GetServerToConnect() 
        {
            try 
            {
                string serverName = string.Empty;
                /* AtgSettings config option specifies the server name. Use this value. */
                if (!string.IsNullOrEmpty(AtgSettings.Instance.BohServerName))
                {
                    serverName = AtgSettings.Instance.ServerAddress;
                }
                else
                {
                    /* The AtgSettings config has not specified the server name.
                     * Use the WSD specified machine name (aka 'server' env var). */
                    serverName = System.Environment.GetEnvironmentVariable("server");
                }
                return serverName;
            }
            catch (Exception error) { Debout.WriteException("ProcessorConnection.GetServerToConnect", error); }
            return string.Empty;
        }

        /// <summary>
        /// Returns true only when Connect gives back a non-null proxy. An empty server or interface
        /// name is logged and gives false, and any exception is swallowed and also gives false, so
        /// the monitor simply waits and retries.
        /// </summary>
        private bool GetProcessor(ref RemoteProcessorInterfaceType processor)
        {
            try 
            {
                if (null == _clientTerminal)
                {
                    _clientTerminal = new TwoWaysClientTerminal();
                }
                // Cleared before each attempt so that a failed attempt does not hand back a proxy
                // from an earlier one.
                processor = null;
                string serverName = GetServerToConnect();
                if (string.IsNullOrEmpty(serverName))
                {
                    Debout.Write(LogSeverityLevel.ALERT, "ProcessorConnection.GetProcessor : Server name is null or empty");
                }
                else if (string.IsNullOrEmpty(InterfaceName))
                {
                    Debout.Write(LogSeverityLevel.ALERT, "ProcessorConnection.GetProcessor : Remote interface name is null or empty");
                }
                else
                {
                    Debout.Write(4, "ProcessorConnection.GetProcessor : Connecting to remote server \"{0}\" interface \"{1}\"", serverName, InterfaceName);
                    // Uses the fixed port 8899 and the "remoting-tcp" channel, with InterfaceName
                    // choosing which remote object to bind.
                    processor = _clientTerminal.Connect<RemoteProcessorInterfaceType>(serverName, 8899, InterfaceName, "remoting-tcp");
                    return (null != processor);
                }
            }
            catch (Exception) { }
            return false;
        }
    }
}
