/*
 * Keeps a lazily built remoting proxy to one object on the back-office server and, on a background
 * thread, probes the server's port to track whether it is reachable. Remote builds the proxy on
 * first use, and ResetRemoteObject or Abort clears it so the next read builds a new one.
 * StartMonitor launches the probe loop, which flips Online and raises BackOnline or WentOffline on
 * each change. StopMonitor and Dispose only clear the flag the loop checks.
 */
using System;
using System.Net.Sockets;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;

namespace TelteBex
{
    /// <summary>
    /// A .NET remoting client of one object that the back-office server publishes
    /// (tcp://ServerAddress:port/uri). A monitor thread watches whether the server answers and
    /// raises WentOffline and BackOnline when that changes.
    /// </summary>
    public class RemotingConnection<T> : IDisposable
    {
        public delegate void WentOfflineEventHandler(object sender);
        public delegate void BackOnlineEventHandler(object sender);

        public event WentOfflineEventHandler WentOffline;
        public event BackOnlineEventHandler BackOnline;

        /// <summary>
        /// This is a static in a generic class, so it is shared by instances with the same T, while
        /// instances with a different T use a different lock.
        /// </summary>
        private static readonly object channelLock = new object();
        private readonly string uri;
        private readonly int port;
        private readonly ILogWriter log;
        private Thread monitor;
        /// <summary>
        /// The field is volatile so the monitor thread sees the flag once StopMonitor clears it
        /// from another thread.
        /// </summary>
        private volatile bool runMonitor;
        private T remote;

        public RemotingConnection(string uri, int port, ILogWriter log)
        {
            this.uri = uri;
            this.port = port;
            this.log = log ?? new NullLogWriter();
            ServerAddress = AtgSettings.Instance.ServerAddress;
            OnlineSleepTime = 10000;
            OfflineSleepTime = 2000;
        }

        /// <summary>The back-office server, from the settings.</summary>
        public string ServerAddress { get; set; }

        /// <summary>Milliseconds between checks while online.</summary>
        public int OnlineSleepTime { get; set; }

        /// <summary>Milliseconds between checks while offline.</summary>
        public int OfflineSleepTime { get; set; }

        public bool Online { get; private set; }

        public bool MonitorRunning
        {
            get { return monitor != null && monitor.IsAlive; }
        }

        /// <summary>The proxy of the remote object.</summary>
        public T Remote
        {
            get
            {
                if (remote == null)
                {
                    EnsureChannel();
                    string url = string.Format("tcp://{0}:{1}/{2}", ServerAddress, port, uri);
                    log.Write("RemotingConnection connecting to {0}", url);
                    // Activator.GetObject builds the proxy without contacting the server, so a
                    // wrong address only fails on the first call made through it.
                    remote = (T)Activator.GetObject(typeof(T), url);
                }
                return remote;
            }
        }

        public void ResetRemoteObject() { remote = default(T); }
        public void Abort(bool stopMonitor) { if (stopMonitor) StopMonitor(); remote = default(T); }
        public void StartMonitor()
        {
            if (MonitorRunning)
            {
                return;
            }
            runMonitor = true;
            monitor = new Thread(MonitorLoop);
            monitor.IsBackground = true;
            monitor.Start();
        }

        public void StopMonitor()
        {
            // The loop checks the flag only at the top of each pass, so the thread may keep
            // running for up to one sleep interval plus one connect attempt.
            runMonitor = false;
        }

        public void Dispose()
        {
            StopMonitor();
        }

        private void MonitorLoop()
        {
            while (runMonitor)
            {
                bool answers = ServerAnswers();
                // Online starts false, so a server that answers the first probe raises BackOnline,
                // while one that does not answer raises nothing until it has been online.
                if (answers != Online)
                {
                    Online = answers;
                    log.Write(LogSeverityLevel.Info, "RemotingConnection {0} on {1}:{2} is {3}", uri, ServerAddress, port, answers ? "online" : "offline");
                    try
                    {
                        if (answers && BackOnline != null)
                        {
                            BackOnline(this);
                        }
                        else if (!answers && WentOffline != null)
                        {
                            WentOffline(this);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Handler exceptions are caught so that one failing subscriber does not
                        // end the monitor thread.
                        log.WriteException("RemotingConnection.MonitorLoop", ex);
                    }
                }
                // With the defaults, the loop probes every 2000 ms while offline, so a recovery is
                // noticed soon, and every 10000 ms while online.
                Thread.Sleep(Online ? OnlineSleepTime : OfflineSleepTime);
            }
        }

        private bool ServerAnswers()
        {
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    // Only a TCP connect to the port is tried, so success shows the server is
                    // listening, not that the published object exists.
                    client.Connect(ServerAddress, port);
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static void EnsureChannel()
        {
            lock (channelLock)
            {
                foreach (IChannel channel in ChannelServices.RegisteredChannels)
                {
                    // A TcpChannel registered for serving also carries outgoing calls, so no
                    // second channel is added next to it.
                    if (channel is TcpChannel || channel is TcpClientChannel)
                    {
                        return;
                    }
                }
                ChannelServices.RegisterChannel(new TcpClientChannel(), false);
            }
        }
    }
}
