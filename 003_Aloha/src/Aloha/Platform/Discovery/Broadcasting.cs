/*
 * Sends and receives small UDP datagrams on one port, over IPv4 broadcast and an IP multicast
 * group, on each usable local address of the host. A static constructor resolves the default group
 * address, multicast TTL and local address once per process, and command-line values win over
 * environment values. Each instance opens sending and receiving sockets per transport and local
 * address, and records the sending ones by address. It then starts a thread that polls the
 * receiving sockets and queues copies of incoming datagrams. Callers read with ReceiveMessage,
 * send with BroadcastMessage, and call Shutdown or Dispose to stop the thread before the sockets
 * close.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using Aloha.Platform;

namespace Aloha.Platform.Discovery
{
    /// <summary>
    /// An instance starts listening as soon as its constructor returns. It holds sockets and a
    /// running thread until Shutdown or Dispose is called.
    /// </summary>
    public class BroadcastManager : IDisposable
    {
        #region Configurable defaults
        /// <summary>
        /// Used by the static constructor and helpers, which run before any instance's Logger
        /// exists.
        /// </summary>
        protected static readonly ILogger CommonLogger = TraceLogger.GetNewLogger("BroadcastManager");
        protected static readonly IPAddress DefaultMulticastAddress = IPAddress.Parse(@"225.0.0.37");
        protected static readonly int DefaultMulticastTtl = 30;
        /// <summary>
        /// Assigned only in the static constructor, after the multicast address, because its
        /// wildcard default depends on the group's address family.
        /// </summary>
        protected static readonly IPAddress DefaultLocalAddress;

        /// <summary>
        /// Runs once per process before first use. Each setting starts from a default, then takes
        /// the environment value, then the command-line value, so the command line wins when both
        /// parse.
        /// </summary>
        static BroadcastManager()
        {
            //Default is the value above.  If the environment variable is set and parses correctly, it overrides this the default
            string envMulticastAddress = FenvivanEnvironment.GetEnvironmentVariable("ALOHAMULTICASTADDRESS");
            // An empty or unparsable value leaves the previous value in place without logging.
            OverrideDefaultIPAddress(ref DefaultMulticastAddress, envMulticastAddress);
            //If the commandLine argument is set and parses correctly, it overrides this the default
            string cmdMulticastAddress = CommandLine.GetParameter("/multicastAddress");
            OverrideDefaultIPAddress(ref DefaultMulticastAddress, cmdMulticastAddress);

            //Default TTL value of 30
            DefaultMulticastTtl = 30;

            //Override the default multicast TTL with the environment configuration
            string envMulticastTtl = FenvivanEnvironment.GetEnvironmentVariable("ALOHAMULTICASTTTL");
            // Values outside 0 to 255 are logged and ignored. Non-numeric values are ignored
            // silently.
            OverrideDefaultTtl(ref DefaultMulticastTtl, envMulticastTtl);
            //Override the default multicast TTL with the command line argument
            string cmdMulticastTtl = CommandLine.GetParameter("/multicastTtl");
            OverrideDefaultTtl(ref DefaultMulticastTtl, cmdMulticastTtl);

            //Default will listen on all IP addresses on the platform
            DefaultLocalAddress = GetAnyByAddressFamily(DefaultMulticastAddress.AddressFamily);
            //This can be overriden with the environment variable first
            string envLocalAddress = FenvivanEnvironment.GetEnvironmentVariable("ALOHAUSELOCALADDRESS");
            OverrideDefaultIPAddress(ref DefaultLocalAddress, envLocalAddress);
            //The default local address (or environment variable, if exists) can be overriden by the command line
            string cmdLocalAddress = CommandLine.GetParameter("/useLocalAddress");
            OverrideDefaultIPAddress(ref DefaultLocalAddress, cmdLocalAddress);

            // Sockets can only join a group of their own family. For example, an IPv4 group with
            // an IPv6 local override falls back to IPAddress.Any.
            if (DefaultMulticastAddress.AddressFamily != DefaultLocalAddress.AddressFamily)
            {
                CommonLogger.Error("Default multicast address {0} has different address family than default local address {1}.  Resetting default local address to {2}.", DefaultMulticastAddress, DefaultLocalAddress, GetAnyByAddressFamily(DefaultMulticastAddress.AddressFamily));
                DefaultLocalAddress = GetAnyByAddressFamily(DefaultMulticastAddress.AddressFamily);
            }

            CommonLogger.Debug("Default multicast address = {0}", DefaultMulticastAddress);
            CommonLogger.Debug("Default multicast TTL     = {0}", DefaultMulticastTtl);
            CommonLogger.Debug("Default local address     = {0}", DefaultLocalAddress);
        }

        /// <summary>
        /// Leaves field unchanged for null, empty or unparsable input. For example, "not-an-ip"
        /// throws FormatException, which is swallowed, so the earlier default survives.
        /// </summary>
        private static void OverrideDefaultIPAddress(ref IPAddress field, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                try
                {
                    field = IPAddress.Parse(value);
                }
                catch (FormatException)
                {
                }
            }
        }

        /// <summary>
        /// Only whole numbers 0 through 255 replace field. For example, "300" parses but is logged
        /// and rejected, "abc" throws FormatException, and "99999999999" throws OverflowException;
        /// both exceptions are swallowed and field stays as it was.
        /// </summary>
        private static void OverrideDefaultTtl(ref int field, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                try
                {
                    int i = int.Parse(value);
                    if (i >= 0 && i <= 255)
                    {
                        field = i;
                    }
                    else
                    {
                        CommonLogger.Error("Invalid default TTL value provided: {0}", value);
                    }
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }
        }

        /// <summary>
        /// Any family other than InterNetwork maps to the IPv6 wildcard.
        /// </summary>
        private static IPAddress GetAnyByAddressFamily(AddressFamily addressFamily)
        {
            return addressFamily == AddressFamily.InterNetwork ? IPAddress.Any : IPAddress.IPv6Any;
        }

        #endregion

        /// <summary>
        /// Filled by the receiver thread and drained by callers. Every access locks on this queue.
        /// </summary>
        private readonly Queue<ReceivedBroadcastMessage> _receivedMessages = new Queue<ReceivedBroadcastMessage>();
        private readonly IList<Socket> _sendingSockets = new List<Socket>();
        private readonly IList<Socket> _receivingSockets = new List<Socket>();
        /// <summary>
        /// Filled only on Unix, for receiving multicast sockets bound to the group address. It maps
        /// each such socket to the interface endpoint it stands for.
        /// </summary>
        private readonly IDictionary<Socket, IPEndPoint> _receivingLocalEndPoints = new Dictionary<Socket, IPEndPoint>();
        /// <summary>
        /// Holds only addresses that got at least one sending socket. BroadcastMessage and
        /// AllLocalAddresses read from it.
        /// </summary>
        private readonly IDictionary<IPAddress, SocketsOnLocalAddress> _socketsFromLocalAddress = new Dictionary<IPAddress, SocketsOnLocalAddress>();
        /// <summary>
        /// Taken from the final multicast address. Local addresses of any other family get no
        /// sockets.
        /// </summary>
        private readonly AddressFamily _usedAddressFamily;
        private readonly IPAddress _multicastAddress;
        private readonly int _multicastTtl;
        private readonly IPAddress _localAddress;
        /// <summary>
        /// Volatile so the receiver thread sees the flag that Shutdown sets on another thread.
        /// </summary>
        private volatile bool _shutdownInProgress;
        private readonly Thread _receiverThread;

        /// <summary>
        /// Replaced in the main constructor, which may add a name suffix.
        /// </summary>
        protected readonly ILogger Logger = TraceLogger.GetNewLogger("BroadcastManager");

        public BroadcastManager(int port)
            : this(port, null)
        {
        }

        public BroadcastManager(int port, string multicastAddress)
            : this(port, multicastAddress, -1)
        {
        }

        /// <summary>
        /// Null or empty strings and a TTL of -1 select the static defaults. All shorter
        /// constructors funnel into the five-argument one.
        /// </summary>
        public BroadcastManager(int port, string multicastAddress, int multicastTtl)
            : this(port, multicastAddress, multicastTtl, null)
        {
        }

        public BroadcastManager(int port, string multicastAddress, int multicastTtl, string localAddress)
            : this(port, multicastAddress, multicastTtl, localAddress, null)
        {
        }

        /// <summary>
        /// Validates each argument and falls back to the matching default, with an error log, when
        /// one cannot be used. It then opens sockets and starts the receiver thread, so
        /// construction has network side effects and can take a port.
        /// </summary>
        public BroadcastManager(int port, string multicastAddress, int multicastTtl, string localAddress, string loggerNameExt)
        {
            if (string.IsNullOrEmpty(loggerNameExt))
            {
                Logger = TraceLogger.GetNewLogger("BroadcastManager");
            }
            else
            {
                Logger = TraceLogger.GetNewLogger("BroadcastManager." + loggerNameExt);
            }

            BroadcastPort = port;
            if (string.IsNullOrEmpty(multicastAddress))
            {
                _multicastAddress = DefaultMulticastAddress;
                Logger.Info("Using default multicast address {0}.", _multicastAddress);
            }
            else
            {
                try
                {
                    _multicastAddress = IPAddress.Parse(multicastAddress);
                    Logger.Info("Using provided multicast address {0}.", _multicastAddress);
                }
                catch (FormatException)
                {
                    _multicastAddress = DefaultMulticastAddress;
                    Logger.Error("Unable to parse provided multicast address '{0}'.  Using default multicast address {1}.", multicastAddress, _multicastAddress);
                }
            }
            // Every later family check compares against this value, including skipping local
            // addresses and choosing IPv4 or IPv6 socket options.
            _usedAddressFamily = _multicastAddress.AddressFamily;

            // -1 selects the default. 0 through 254 is used as given. Anything else, such as 255
            // or -5, logs an error and falls back to the default.
            if (multicastTtl == -1)
            {
                _multicastTtl = DefaultMulticastTtl;
                Logger.Info("Using default multicast TTL of {0}", _multicastTtl);
            }
            else if (multicastTtl >= 0 && multicastTtl < 255)
            {
                _multicastTtl = multicastTtl;
                Logger.Info("Using multicast TTL of {0}", _multicastTtl);
            }
            else
            {
                _multicastTtl = DefaultMulticastTtl;
                Logger.Error("Invalid multicast TTL of {0} was provided.  Using default multicast TTL of {1}.", multicastTtl, _multicastTtl);
            }

            if (string.IsNullOrEmpty(localAddress))
            {
                _localAddress = DefaultLocalAddress;
                Logger.Info("Using default local address {0}.", _localAddress);
            }
            else
            {
                try
                {
                    _localAddress = IPAddress.Parse(localAddress);
                    Logger.Info("Using provided local address {0}.", _localAddress);
                }
                catch (FormatException)
                {
                    _localAddress = DefaultLocalAddress;
                    Logger.Error("Unable to parse provided local address '{0}'.  Will try to fall back on the default address {1}.", localAddress, _localAddress);
                }
            }
            // Same reconciliation as in the static constructor. It covers a provided local address
            // whose family differs from the chosen group.
            if (_multicastAddress.AddressFamily != _localAddress.AddressFamily)
            {
                Logger.Error("Multicast address {0} has different address family than selected local address {1}.  Resetting default local address to {2}.", _multicastAddress, _localAddress, GetAnyByAddressFamily(_multicastAddress.AddressFamily));
                _localAddress = GetAnyByAddressFamily(_multicastAddress.AddressFamily);
            }
            
            // Must run before the thread starts. The thread checks the receiving-socket count once
            // at startup and exits at once if it is zero.
            CreateSockets();
            // A new Thread is a foreground thread by default, so the process cannot end until
            // Shutdown stops this loop.
            _receiverThread = new Thread(ReceiverThread);
            _receiverThread.Name = "BroadcastManager";
            _receiverThread.Start();
        }

        /// <summary>
        /// Tries loopback first, then every address the host name resolves to.
        /// CreateSocketsOnLocalAddress filters each one by the chosen local address and family.
        /// </summary>
        private void CreateSockets()
        {
            //Create limited broadcast socket on loopback interface
            CreateSocketsOnLocalAddress(_usedAddressFamily == AddressFamily.InterNetwork ? IPAddress.Loopback : IPAddress.IPv6Loopback);

            string hostName = Dns.GetHostName();
            foreach (IPAddress localAddress in Dns.GetHostEntry(hostName).AddressList)
            {
                CreateSocketsOnLocalAddress(localAddress);
            }
        }

        private void CreateSocketsOnLocalAddress(IPAddress localAddress)
        {
            if (!_localAddress.Equals(IPAddress.Any) && !_localAddress.Equals(IPAddress.IPv6Any) && !_localAddress.Equals(localAddress))
            {
                //We're instructed to use only a specific local address, and this is not it
                return;
            }

            if (localAddress.AddressFamily != _usedAddressFamily)
            {
                Logger.Debug("Skipping address {0} (different address family).", localAddress);
                return;
            }

             SocketsOnLocalAddress socketsOnLocalAddress= new SocketsOnLocalAddress();
            // The broadcast and multicast attempts are separate, so a failure in one still lets
            // the other run. For IPv6 the broadcast attempt always throws
            // BroadcastManagerException, which logs only its message.
            try
            {
                // The sending socket goes into both the holder and the close list at once. If
                // creating the receiving socket then throws, that sending socket stays in use.
                _sendingSockets.Add(socketsOnLocalAddress.SendingBroadcastSocket = CreateBroadcastSocket(localAddress, true));
                _receivingSockets.Add(CreateBroadcastSocket(localAddress, false));
            }
            catch (BroadcastManagerException ex)
            {
                Logger.Error("CreateBroadcastSocket: {0}", ex.Message);
            }
            catch (Exception ex)
            {
                Logger.Error("CreateBroadcastSocket: ", ex);
                ExceptionHandler.RethrowIfCritical(ex);
            }
            try
            {
                _sendingSockets.Add(socketsOnLocalAddress.SendingMulticastSocket = CreateMulticastSocket(localAddress, true));
                _receivingSockets.Add(CreateMulticastSocket(localAddress, false));
            }
            catch (BroadcastManagerException ex)
            {
                Logger.Error("CreateMulticastSocket: {0}", ex.Message);
            }
            catch (Exception ex)
            {
                Logger.Error("CreateMulticastSocket: ", ex);
                ExceptionHandler.RethrowIfCritical(ex);
            }

            // Addresses with no sending socket are not registered, so BroadcastMessage never
            // targets them.
            if (socketsOnLocalAddress.SendingBroadcastSocket != null || socketsOnLocalAddress.SendingMulticastSocket != null)
            {
                if (_socketsFromLocalAddress.ContainsKey(localAddress))
                {
                    Logger.Warning("Multiple interfaces with the same IP address {0}, that is unusual.", localAddress);
                }
                // A duplicate address replaces the earlier holder. The earlier sockets remain in
                // the lists and are closed at shutdown, but they are no longer used for sending.
                _socketsFromLocalAddress[localAddress] = socketsOnLocalAddress;
            }
        }

        /// <summary>
        /// Throws BroadcastManagerException for non-IPv4 addresses, because only IPv4 has a
        /// broadcast address.
        /// </summary>
        private Socket CreateBroadcastSocket(IPAddress localAddress, bool sending)
        {
            if (localAddress.AddressFamily != AddressFamily.InterNetwork)
            {
                throw new BroadcastManagerException(string.Format("Broadcast is supported only on IPv4 and will not be enabled on {0}", localAddress));
            }

            Logger.Debug("Creating {0} UDP socket on {1}:{2}", sending ? "sending" : "receiving", localAddress, BroadcastPort);
            Socket socket = new Socket(localAddress.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
            // Sending and receiving sockets bind the same address and port, and so may other
            // instances. Without ReuseAddress the second Bind would fail.
            socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            IPEndPoint endPoint = new IPEndPoint(localAddress, BroadcastPort);

            socket.Bind(endPoint); //Can be set per local address on a machine with multiple network addresses or during receive to listen on all local addresses

            if (sending)
            {
                // Sending to IPAddress.Broadcast is refused unless this option is set.
                socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, true);
                endPoint = new IPEndPoint(IPAddress.Broadcast, BroadcastPort);
                // Connecting fixes the destination, so later Send calls need no endpoint.
                // Receiving sockets are left unconnected so they accept datagrams from any sender.
                socket.Connect(endPoint); //Can be done per-port only (no address components)
            }

            return socket;
        }

        /// <summary>
        /// Builds a group-joined UDP socket on localAddress. Sending sockets are also connected to
        /// the group with the configured TTL.
        /// </summary>
        private Socket CreateMulticastSocket(IPAddress localAddress, bool sending)
        {
            Logger.Debug("Creating {0} UDP multicast socket on {1}:{2} for multicast address {3}", sending ? "sending" : "receiving", localAddress, BroadcastPort, _multicastAddress);
            Socket socket = new Socket(localAddress.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
            socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);

            SocketOptionLevel socketOptionLevel;
            object multicastOption;
            if (_multicastAddress.AddressFamily == AddressFamily.InterNetwork)
            {
                socketOptionLevel = SocketOptionLevel.IP;
                // IPv4 membership names the interface by its address. IPv6 needs an interface
                // index, so it is looked up from the matching network interface.
                multicastOption = new MulticastOption(_multicastAddress, localAddress);
            }
            else
            {
                socketOptionLevel = SocketOptionLevel.IPv6;
                // Throws BroadcastManagerException when no interface carries localAddress or the
                // interface lacks multicast support. The caller logs that and skips multicast on
                // that address.
                multicastOption = new IPv6MulticastOption(_multicastAddress, GetMulticastInterfaceProperties(localAddress).GetIPv6Properties().Index);
            }

            IPEndPoint endPoint = new IPEndPoint(localAddress, BroadcastPort);
            // Linux delivers group datagrams only to sockets bound to the group or the wildcard
            // address, so there a receiving socket binds the group and keeps its local address for
            // the messages it receives.
            if (!sending && Environment.OSVersion.Platform == PlatformID.Unix)
            {
                // Records the interface endpoint before the bind target is replaced by the group,
                // so received messages still report which local address they arrived on.
                _receivingLocalEndPoints[socket] = endPoint;
                endPoint = new IPEndPoint(_multicastAddress, BroadcastPort);
            }
            socket.Bind(endPoint); //Can be set per local address on a machine with multiple network addresses

            // Both sending and receiving sockets join the group on this interface.
            socket.SetSocketOption(socketOptionLevel, SocketOptionName.AddMembership, multicastOption);

            if (sending)
            {
                socket.SetSocketOption(socketOptionLevel, SocketOptionName.MulticastTimeToLive, _multicastTtl);
                // With loopback on, this host's own receiving sockets, including this instance's,
                // also get what it sends.
                socket.SetSocketOption(socketOptionLevel, SocketOptionName.MulticastLoopback, 1);     

                endPoint = new IPEndPoint(_multicastAddress, BroadcastPort);
                socket.Connect(endPoint);   //Can be done per-port only (no address components)                
            }

            return socket;
        }

        /// <summary>
        /// Returns the properties of the first interface whose unicast addresses include
        /// localAddress. It throws BroadcastManagerException if that interface cannot do multicast
        /// or no interface matches.
        /// </summary>
        private IPInterfaceProperties GetMulticastInterfaceProperties(IPAddress localAddress)
        {
            foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                foreach (UnicastIPAddressInformation address in networkInterface.GetIPProperties().UnicastAddresses)
                {
                    if (localAddress.Equals(address.Address))
                    {
                        if (!networkInterface.SupportsMulticast)
                        {
                            throw new BroadcastManagerException(string.Format("Network interface for local address {0} does not support multicast.", localAddress));
                        }
                        if (localAddress.AddressFamily != _multicastAddress.AddressFamily)
                        {
                            throw new BroadcastManagerException(string.Format("Network interface for local address {0} is of different address family than multicast address {1}.", localAddress, _multicastAddress));
                        }

                        return networkInterface.GetIPProperties();
                    }
                }
            }

            throw new BroadcastManagerException(string.Format("No network interface found for local address {0}.", localAddress));
        }

        public void Dispose()
        {
            Shutdown();
        }

        /// <summary>
        /// Returns at once on repeat calls. Otherwise it blocks until the receiver thread ends,
        /// which can take up to about one Select timeout of one second, then closes every socket.
        /// </summary>
        public void Shutdown()
        {
            if (_shutdownInProgress)
            {
                return;
            }
            _shutdownInProgress = true;

            // Waiting first means the sockets are no longer in Select or ReceiveFrom on that
            // thread when they are closed.
            while (_receiverThread != null && _receiverThread.IsAlive)
            {
                Thread.Sleep(10);
            }

            // Each Close has its own try, so one failure does not leave the remaining sockets
            // open.
            foreach (Socket socket in _sendingSockets)
            {
                try
                {
                    socket.Close();
                }
                catch (Exception ex)
                {
                    Logger.Error("BroadcastManager.Shutdown(): ", ex);
                    ExceptionHandler.RethrowIfCritical(ex);
                }
            }
            foreach (Socket socket in _receivingSockets)
            {
                try
                {
                    socket.Close();
                }
                catch (Exception ex)
                {
                    Logger.Error("BroadcastManager.Shutdown(): ", ex);
                    ExceptionHandler.RethrowIfCritical(ex);
                }
            }

            // After clearing, BroadcastMessage finds no sockets and sends nothing, and
            // AllLocalAddresses is empty.
            _sendingSockets.Clear();
            _receivingSockets.Clear();
            _socketsFromLocalAddress.Clear();
        }

        /// <summary>
        /// Runs on its own thread until _shutdownInProgress is set. Each pass waits for readable
        /// sockets, reads one datagram from each, and queues a copy.
        /// </summary>
        private void ReceiverThread()
        {
            Thread.CurrentThread.Priority = ThreadPriority.AboveNormal;

            // One buffer is reused for every read. ReceivedBroadcastMessage copies out the bytes,
            // so queued messages stay intact.
            byte[] buffer = new byte[MaxMessageSize];

            // Checked only here. Sockets that fail to be created never start this loop.
            if (_receivingSockets.Count == 0)
            {
                Logger.Error("No receiving sockets created, ReceiverThread will shut down.");
                return;
            }

            while (!_shutdownInProgress)
            {
                //We need a new list every time because select shortens the provided list to only those sockets that have data
                List<Socket> readSockets = new List<Socket>(_receivingSockets);
                // The timeout is in microseconds, so 1000000 is one second. An idle loop rechecks
                // the shutdown flag at least that often.
                Socket.Select(readSockets, null, null, 1000000);
                foreach (Socket socket in readSockets)
                {
                    // Stops partway through a batch so Shutdown does not wait for the remaining
                    // reads.
                    if (_shutdownInProgress)
                    {
                        break;
                    }

                    try
                    {
                        // ReceiveFrom needs an endpoint of the socket's family; it overwrites this
                        // one with the sender's address.
                        EndPoint remoteEndPoint = new IPEndPoint(_usedAddressFamily == AddressFamily.InterNetwork ? IPAddress.Any : IPAddress.IPv6Any, 0);
                        int length = socket.ReceiveFrom(buffer, 0, MaxMessageSize, SocketFlags.None, ref remoteEndPoint);
                        IPEndPoint localEndPoint;
                        // On Unix, group-bound sockets report the interface endpoint saved at
                        // creation. Otherwise the socket's own bound endpoint is used.
                        if (!_receivingLocalEndPoints.TryGetValue(socket, out localEndPoint))
                        {
                            localEndPoint = socket.LocalEndPoint as IPEndPoint;
                        }
                        // Zero-length datagrams are logged rather than queued.
                        if (length > 0)
                        {
                            lock (_receivedMessages)
                            {
                                _receivedMessages.Enqueue(new ReceivedBroadcastMessage(localEndPoint, remoteEndPoint as IPEndPoint, buffer, length));
                            }
                        }
                        else
                        {
                            Logger.Info("Receive returned " + length);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure on one socket is logged and the loop goes on. Only a critical
                        // exception escapes, and that ends the thread.
                        Logger.Error("ReceiverThread: ", ex);
                        ExceptionHandler.RethrowIfCritical(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Does not block. It returns false and sets message to null when the queue is empty, and
        /// otherwise dequeues the oldest message.
        /// </summary>
        public bool ReceiveMessage(out ReceivedBroadcastMessage message)
        {
            message = null;

            lock (_receivedMessages)
            {
                if (_receivedMessages.Count > 0)
                {
                    message = _receivedMessages.Dequeue();
                }
            }

            return message != null;
        }

        public void ClearReceivedMessages()
        {
            lock(_receivedMessages)
            {
                _receivedMessages.Clear();
            }
        }

        /// <summary>
        /// The size limit applies to the UTF-8 byte count, not the character count. For example,
        /// 1000 characters that each encode to two bytes make 2000 bytes and throw.
        /// </summary>
        public void BroadcastMessage(string message)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(message);
            BroadcastMessage(bytes.Length, bytes, null);
        }

        public void BroadcastMessage(string message, IPAddress localAddress)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(message);
            BroadcastMessage(bytes.Length, bytes, localAddress);
        }

        public void BroadcastMessage(byte[] message)
        {
            BroadcastMessage(message.Length, message, null);
        }

        public void BroadcastMessage(byte[] message, IPAddress localAddress)
        {
            BroadcastMessage(message.Length, message, localAddress);
        }

        public void BroadcastMessage(int length, byte[] message)
        {
            BroadcastMessage(length, message, null);
        }

        public void BroadcastMessage(int length, byte[] message, IPAddress localAddress)
        {
            // Checks the length argument, not message.Length. Only the first length bytes are
            // sent.
            if (length > MaxMessageSize)
            {
                throw new ApplicationException("Cannot broadcast messages larger than " + MaxMessageSize + " bytes");
            }

            // A null address sends on every registered address. An address that is not registered
            // sends nothing and raises no error.
            if (localAddress == null)
            {
                foreach (KeyValuePair<IPAddress, SocketsOnLocalAddress> keyValuePair in _socketsFromLocalAddress)
                {
                    BroadcastOnLocalAddress(length, message, keyValuePair.Value);
                }
            }
            else if (_socketsFromLocalAddress.ContainsKey(localAddress))
            {
                BroadcastOnLocalAddress(length, message, _socketsFromLocalAddress[localAddress]);
            }
        }

        /// <summary>
        /// Sends the same bytes over broadcast first, then multicast, skipping whichever socket is
        /// null.
        /// </summary>
        private void BroadcastOnLocalAddress(int length, byte[] message, SocketsOnLocalAddress socketsOnLocalAddress)
        {
            if (socketsOnLocalAddress.SendingBroadcastSocket != null)
            {
                BroadcastViaSocket(length, message, socketsOnLocalAddress.SendingBroadcastSocket);
            }
            if (socketsOnLocalAddress.SendingMulticastSocket != null)
            {
                BroadcastViaSocket(length, message, socketsOnLocalAddress.SendingMulticastSocket);
            }
        }

        /// <summary>
        /// Sends on a connected socket, so the destination was fixed at creation. A short send is
        /// only logged, and non-critical errors are logged and swallowed.
        /// </summary>
        protected void BroadcastViaSocket(int length, byte[] message, Socket socket)
        {
            try
            {
                int bytesSent = socket.Send(message, length, SocketFlags.None);
                if (bytesSent != length)
                {
                    Logger.Info("BroadcastMessage: Send on socket {0}/{1} returned {2}, expected {3}", socket.LocalEndPoint, socket.RemoteEndPoint, bytesSent, length);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("BroadcastMessage: Send on socket {0}/{1}: ", socket.LocalEndPoint, socket.RemoteEndPoint), ex);
                ExceptionHandler.RethrowIfCritical(ex);
            }
        }

        /// <summary>
        /// Returns the dictionary's live key collection, so it reflects later changes such as
        /// Shutdown's Clear.
        /// </summary>
        public IEnumerable<IPAddress> AllLocalAddresses
        {
            get
            {
                return _socketsFromLocalAddress.Keys;
            }
        }

        /// <summary>
        /// Set once in the constructor. Every socket, broadcast or multicast, binds and sends to
        /// this port.
        /// </summary>
        public int BroadcastPort { get; private set; }

        public int MaxMessageSize
        {
            get
            {
                return 1500;
            }
        }

        /// <summary>
        /// Either field may be null when creating that transport failed for the address.
        /// </summary>
        private class SocketsOnLocalAddress
        {
            public Socket SendingBroadcastSocket;
            public Socket SendingMulticastSocket;
        }

        /// <summary>
        /// Marks expected per-address setup failures, which the caller logs by message alone
        /// instead of with the full exception.
        /// </summary>
        private class BroadcastManagerException : Exception
        {
            public BroadcastManagerException(string message)
                : base(message)
            {
            }
        }
    }

    /// <summary>
    /// An immutable record of one datagram: the local endpoint it arrived on, the sender, and its
    /// own copy of the bytes.
    /// </summary>
    public class ReceivedBroadcastMessage
    {
        public ReceivedBroadcastMessage(IPEndPoint localEndPoint, IPEndPoint remoteEndPoint, byte[] buffer, int length)
        {
            LocalEndPoint = localEndPoint;
            RemoteEndPoint = remoteEndPoint;
            // Copies exactly length bytes out of the shared receive buffer, so reusing that buffer
            // does not change Data.
            Data = new byte[length];
            Buffer.BlockCopy(buffer, 0, Data, 0, length);
        }

        public IPEndPoint LocalEndPoint { get; private set; }

        public IPEndPoint RemoteEndPoint { get; private set; }

        public byte[] Data { get; private set; }
    }
}
