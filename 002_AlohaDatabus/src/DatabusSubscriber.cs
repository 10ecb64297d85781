using System;
using System.Diagnostics;
using System.Net;
using System.IO;
using System.Threading;
using Aloha.Platform;
using Aloha.Platform.Discovery;
namespace Aloha.Databus
{
    /// <summary>
    /// Handler for a message received; may return a response.
    /// </summary>
    public delegate DatabusMessage DatabusMessageHandler(DatabusMessage message);

    /// <summary>
    /// Publisher ID conflict.
    /// </summary>
    /// <param name="conflictingId"></param>
    public delegate void PublisherConflictHandler(int conflictingId);

    /// <summary>
    /// Databus disconnect while trying to subscribe..
    /// </summary>
    public delegate void PublisherDisconnectHandler();

    /// <summary>
    /// Called from ProcessMessages, on the main thread, after the connection has been lost for
    /// longer than the connection timeout.
    /// </summary>
    public delegate void ConnectionTimeoutHandler();

    /// <summary>
    /// Databus subscriber.
    /// </summary>
    public class DatabusSubscriber
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="conversation">Conversation for filtering discovery.</param>
        /// <param name="application">Application for filtering discovery.</param>
        /// <param name="discoveryPort">UDP port for discovery messages.</param>
        /// <param name="messageHandler">
        ///     Delegate to receive messages.
        /// </param>
        public DatabusSubscriber(string conversation, string application,
            int discoveryPort, DatabusMessageHandler messageHandler)
            : this(conversation, application,
                   discoveryPort, messageHandler, null)
        {
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="conversation">Conversation for filtering discovery.</param>
        /// <param name="application">Application for filtering discovery.</param>
        /// <param name="discoveryPort">UDP port for discovery messages.</param>
        /// <param name="messageHandler">
        ///     Delegate to receive messages.
        /// </param>
        /// <param name="localIPAddress">Local interface IP to bind with for multicast discovery.</param>
        public DatabusSubscriber(string conversation, string application,
            int discoveryPort, DatabusMessageHandler messageHandler, IPAddress localIPAddress)
        {
            // Start, SendRequest, SendMessage and ProcessMessages must run on the constructing
            // thread. A background thread handles discovery and connecting, while handlers run
            // only inside ProcessMessages on that thread.
            Conversation = conversation;
            Application = application;
            DiscoveryPort = discoveryPort;
            ApplicationMessageHandler = messageHandler;
            LocalIPAddress = localIPAddress;

            ShuttingDown = false;
            // A timeout of zero means never give up reconnecting. The heartbeat interval is in
            // seconds.
            ConnectionTimeout = 0;
            HeartbeatInterval = 3;
            TimeoutHandler = null;
            NotifyDisconnect = false;
            WasConnected = false;
            // Captured here, so construct the subscriber on the thread that will call Start and
            // ProcessMessages.
            MainThread = Thread.CurrentThread;
            Formatter = new DatabusStandardFormatter();
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="conversation">Conversation for filtering discovery.</param>
        /// <param name="application">Application for filtering discovery.</param>
        /// <param name="discoveryPort">UDP port for discovery messages.</param>
        /// <param name="messageHandler">
        ///     Delegate to receive messages.
        /// </param>
        /// <param name="connectionTimeout">Timeout for connections.</param>
        /// <param name="timeoutHandler">Delegate to respond to timeout (or null)</param>
        /// <param name="disconnectHandler">Delegate to respond to disconnect (or null)</param>
        public DatabusSubscriber(string conversation, string application,
            int discoveryPort, DatabusMessageHandler messageHandler,
            int connectionTimeout, ConnectionTimeoutHandler timeoutHandler,
            PublisherDisconnectHandler disconnectHandler)
            : this(conversation, application,
            discoveryPort, messageHandler)
        {
            // This chain goes through the four-argument constructor, which passes no local IP
            // address.
            ConnectionTimeout = connectionTimeout;
            TimeoutHandler = timeoutHandler;
            DisconnectHandler = disconnectHandler;
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="conversation">Conversation for filtering discovery.</param>
        /// <param name="application">Application for filtering discovery.</param>
        /// <param name="discoveryPort">UDP port for discovery messages.</param>
        /// <param name="messageHandler">
        ///     Delegate to receive messages.
        /// </param>
        /// <param name="connectionTimeout">Timeout for connections.</param>
        /// <param name="timeoutHandler">Delegate to respond to timeout (or null)</param>
        /// <param name="disconnectHandler">Delegate to respond to disconnect (or null)</param>
        /// <param name="heartbeatInterval">Heartbeat to maintain connection.</param>
        public DatabusSubscriber(string conversation, string application,
            int discoveryPort, DatabusMessageHandler messageHandler,
            int connectionTimeout, ConnectionTimeoutHandler timeoutHandler,
            PublisherDisconnectHandler disconnectHandler, int heartbeatInterval)
            : this(conversation, application,
            discoveryPort, messageHandler, connectionTimeout, timeoutHandler, disconnectHandler)
        {
            HeartbeatInterval = heartbeatInterval;
        }
        /// <summary>
        /// Start the subscriber.  This will commence the process of
        /// discovery and connection to a publisher.
        /// </summary>
        public void Start()
        {
            EnsureThreadSafety();
            if (IsRunning)
                return;

            // Let any earlier connection thread finish before running again.
            if (UpdateConnectionThreadObject != null)
                UpdateConnectionThreadObject.Join();
            IsShutdownInProgress = false;
            ShuttingDown = false;

            // Both clocks start now, so the connection timeout and discovery freshness count from
            // this Start and not an earlier run. LastDiscoveryMessageTime is not reset, so the
            // first pass usually sends a discovery request at once.
            LastDisconnectTime = Environment.TickCount;
            LastDiscoveryResponseTime = Environment.TickCount;

            try
            {
                BroadcastManager = new BroadcastManager(DiscoveryPort, 
                    DiscoveryMulticastAddress, DiscoveryMulticastTtl, 
                    LocalIPAddress != null ? LocalIPAddress.ToString() : null,
                    "DatabusSubscriber");
                // The thread sets IsRunning as its first step, and the wait below depends on that.
                UpdateConnectionThreadObject = new Thread(UpdateConnectionThread);
                UpdateConnectionThreadObject.Name = "DatabusSubscriber";
                UpdateConnectionThreadObject.Priority = ThreadPriority.AboveNormal;
                UpdateConnectionThreadObject.Start();

                // Wait until thread running.
                while (!IsRunning)
                    Thread.Sleep(5);
            }
            catch(Exception)
            {
                // Releases the broadcast manager if the thread could not be started.
                Shutdown();
                throw;
            }
        }
        /// <summary>
        /// Thread to handle updating our connection.
        /// </summary>
        void UpdateConnectionThread()
        {
            IsRunning = true;

            // About every 100 ms, each pass drains all pending discovery broadcasts before
            // updating the connection, so the endpoint used reflects the latest responses.
            while (!IsShutdownInProgress)
            {
                if (BroadcastManager != null)
                {
                    try
                    {
                        ReceivedBroadcastMessage receivedMessage;
                        while (BroadcastManager.ReceiveMessage(out receivedMessage))
                        {
                            // A malformed broadcast throws out of ProcessBroadcastMessage and ends
                            // this pass's draining. The loop resumes on the next pass.
                            ProcessBroadcastMessage(receivedMessage);
                        }
                    }
                    catch (Exception e) 
                    {
                        Logger.Error("DatabusPublisher discovery exception: ", e);
                        ExceptionHandler.RethrowIfCritical(e);
                    }
                }

                try
                {
                    UpdateConnection(PublisherIPEndpoint);
                }
                catch (Exception e)
                {
                    Logger.Error("DatabusSubscriber: connection error: ", e);
                    ExceptionHandler.RethrowIfCritical(e);
                }
                Thread.Sleep(100);
            }
            IsRunning = false;
        }
        /// <summary>
        /// Update our connection in each thread loop update.
        /// </summary>
        void UpdateConnection(IPEndPoint publisherIPEndpoint)
        {
            // With no fresh discovery response for more than HeartbeatInterval whole seconds (4 s
            // or more with the default of 3), the connection is dropped even if it is still up. It
            // is rebuilt after rediscovery.
            if ((Client != null) && (SecondsSinceLastDiscoveryResponse > HeartbeatInterval))
            {
                Client.Shutdown();
                Client = null;
            }

            // Update connection to a publisher if we know it.  We rediscover periodically,
            // to respond as needed to a disconnected publisher.
            if (!IsConnected)
            {
                // WasConnected makes the disconnect handler fire once per lost connection. It runs
                // later in ProcessMessages on the main thread.
                if (WasConnected)
                {
                    WasConnected = false;
                    NotifyDisconnect = true;
                    LastDisconnectTime = Environment.TickCount;
                }

                // Don't continue to reconnect if disconnected because of shutdown.
                if (ShuttingDown)
                    return;

                // Check disconnected timeout.
                if (ConnectionTimeout > 0 && SecondsSinceDisconnect > ConnectionTimeout)
                {
                    // Only flags the timeout. Shutdown and the timeout handler run from
                    // ProcessMessages on the main thread.
                    ShuttingDown = true;
                    return;
                }

                // If it is time to refresh discovery, send a discovery message.
                if (SecondsSinceLastDiscoveryMessage > HeartbeatInterval)
                {
                    // Sending discovery uses up this pass, and connecting waits for the next one
                    // about 100 ms later.
                    SendDiscoveryRequest();
                    return;
                }
                if ((publisherIPEndpoint != null) && (SecondsSinceLastDiscoveryResponse <= HeartbeatInterval))
                {
                    // Close an existing connection to the wrong publisher.
                    if ((Client != null) && (!Client.ServerEndPoint.Equals(publisherIPEndpoint)))
                    {
                        Client.Shutdown();
                        Client = null;
                    }

                    // Initiate a new connection to this publisher as needed.
                    if (((Client == null) || (SecondsSinceLastConnectionAttempt >= 1)))
                    {
                        if (Client == null)
                        {
                            Client = new DatabusClient(publisherIPEndpoint);
                        }
                        LastConnectTime = Environment.TickCount;
                        if (Client.Connect())
                        {
                            LastConnectTime = Environment.TickCount;
                            // Refreshed on success so the staleness check at the top of this
                            // method does not drop the new connection straight away.
                            LastDiscoveryResponseTime = Environment.TickCount;
                            WasConnected = true;
                        }
                        LastConnectionAttemptTime = Environment.TickCount;
                    }
                }
            }
        }
        /// <summary>
        /// Send a message to our publisher.
        /// </summary>
        /// <returns>True if sent successfully.</returns>
        public bool Send(DatabusMessage message)
        {
            // Unlike the other entry points, this does not check the calling thread. True only
            // means the client accepted the message.
            if (!IsRunning)
                throw new ApplicationException("DatabusSubscriber is not started");

            if ((Client == null) ||  (!Client.IsConnected))
                return false;

            return Client.Send(message);
        }
        public DatabusMessage SendRequest(DatabusMessage message, int timeout)
        {
            EnsureThreadSafety();
            if (!IsRunning)
                throw new ApplicationException("DatabusSubscriber is not started");

            if ((Client == null) || (!Client.IsConnected))
                return null;

            // The reply must carry this RequestId back. A responder built on this class copies it
            // in ProcessMessages.
            var requestId = Guid.NewGuid();
            message.SetAttribute("RequestId", requestId);

            if (!Send(message))
            {
                return null;
            }

            var timer = new Stopwatch();
            timer.Start();

            // The timeout is in milliseconds. While waiting, other incoming messages go to the
            // application handler on this thread. After a timeout, a late reply reaches the
            // handler like any other message.
            while (timer.ElapsedMilliseconds < timeout)
            {
                var receivedMessage = ProcessMessages(requestId);
                if (receivedMessage != null)
                {
                    return receivedMessage;
                }
                Thread.Sleep(30);
            }

            // Failure.
            return null;
        }
        public bool SendMessage(DatabusMessage message)
        {
            EnsureThreadSafety();
            if (!IsRunning)
                throw new ApplicationException("DatabusSubscriber is not started");

            if ((Client == null) || (!Client.IsConnected))
                return false;

            return Send(message);
        }
        /// <summary>
        /// Process messages received to be handled on the calling thread.
        /// </summary>
        public void ProcessMessages()
        {
            EnsureThreadSafety();

            // Shutdown timeout.
            if (ShuttingDown)
            {
                // Once the connection timeout has passed, no further messages are processed, and
                // the handler runs after shutdown.
                Shutdown();
                if (TimeoutHandler != null)
                    TimeoutHandler.Invoke();
                return;
            }

            // Notify of disconnect.
            if (NotifyDisconnect)
            {
                // Called before any queued messages are handled.
                if (DisconnectHandler != null)
                    DisconnectHandler.Invoke();
                NotifyDisconnect = false;
            }

            ProcessMessages(null);
        }
        /// <summary>
        /// Process messages received to be handled on the calling thread.
        /// </summary>
        /// <param name="requestId">Request ID this call is waiting for, or null if no request.</param>
        /// <returns>Return message, or null if no matching response.</returns>
        DatabusMessage ProcessMessages(Guid? requestId)
        {
            // Copied locally because the update thread may set Client to null at any time.
            var client = Client;
            if (client != null)
                for (DatabusMessage message = client.GetNextReceivedMessage(); message != null; message = client.GetNextReceivedMessage())
                {
                    try
                    {
                        if (requestId != null && (message.GetGuidAttribute("RequestId") == requestId.Value))
                        {
                            // The matching reply goes to the caller and not to the handler.
                            // Messages still queued stay for the next call.
                            return message;
                        }
                    }
                    catch (Exception e)
                    {
                        // A message whose RequestId cannot be read is still passed to the handler.
                        Logger.Error("DatabusPublisher bad GUID exception: ", e);
                        ExceptionHandler.RethrowIfCritical(e);
                    }
                    if (ApplicationMessageHandler != null)
                    {
                        DatabusMessage response = ApplicationMessageHandler(message);
                        if (response != null && message.SourceConnection != null)
                        {
                            // Copies the request's RequestId into the response so the sender's
                            // SendRequest can match it. The response goes back on the connection
                            // the request came in on.
                            var requestGuid = message.GetGuidAttribute("RequestId");
                            if (requestGuid != Guid.Empty)
                            {
                                response.SetAttribute("RequestId", requestGuid);
                            }
                            message.SourceConnection.Send(response);
                        }
                    }
                }
            return null;
        }

        /// <summary>
        /// Handle processing a broadcast message received.
        /// </summary>
        void ProcessBroadcastMessage(ReceivedBroadcastMessage broadcastMessage)
        {
            var stream = new MemoryStream(broadcastMessage.Data);
            var reader = new BinaryReader(stream);
            // Formatter is used only on the update thread, here and in SendDiscoveryRequest, so
            // its reused buffers are never touched by two threads.
            DatabusMessage message = Formatter.ReadMessage(reader);
            
            // Check if it is of the correct type.
            if (message.Type == "Discovery")
            {
                // Check if it is our conversation.
                string conversation = message.GetAttribute("Conversation");
                if (conversation == null || conversation != Conversation)
                    return;

                // Check if it is our application.
                string application = message.GetAttribute("Application");
                if (application == null || application != Application)
                    return;

                // Check if it is a response.
                // Requests are sent by us, so ignore.
                var action = message.GetAttribute("Action");
                // Requests are ignored, including our own broadcasts heard back.
                if (action != "Response")
                    return;

                ProcessDiscoveryResponse(message);
            }
        }
        /// <summary>
        /// Handle discovery response received.
        /// </summary>
        void ProcessDiscoveryResponse(DatabusMessage message)
        {
            string name = message.GetAttribute("Name");
            string ipAddress = message.GetAttribute("IPAddress");
            string port = message.GetAttribute("Port");
            if (ipAddress != null && port != null)
            {
                IPEndPoint endpoint;
                try
                {
                    // An address or port that does not parse is logged, and the response is
                    // dropped.
                    endpoint = new IPEndPoint(IPAddress.Parse(ipAddress), int.Parse(port));
                }
                catch (Exception e)
                {
                    Logger.Error("Error parsing publisher address and port: {0} {1}", ipAddress, port);
                    ExceptionHandler.RethrowIfCritical(e);
                    return;
                }

                // The selected publisher is replaced only when none is selected or its responses
                // are stale. While it keeps answering, responses from others do not take over.
                if (PublisherIPEndpoint == null || 
                    (SecondsSinceLastDiscoveryResponse > HeartbeatInterval))
                {
                    // On from a new publisher.
                    if (PublisherIPEndpoint == null || 
                        !PublisherIPEndpoint.Address.Equals(endpoint))
                    {
                        Logger.Info("Discovered databus publisher {0} {1}:{2} for {3}", name, ipAddress, port, Application);
                        PublisherIPEndpoint = endpoint;
                    }
                }

                // If the response is from the selected publisher, update 
                // the response time for freshness.
                if (PublisherIPEndpoint != null && PublisherIPEndpoint.Equals(endpoint))
                {
                    // Only responses from the selected endpoint keep it fresh.
                    LastDiscoveryResponseTime = Environment.TickCount;
                }
            }
        }
        /// <summary>
        /// Send a discovery request.
        /// </summary>
        void SendDiscoveryRequest()
        {
            var message = new DatabusMessage("Discovery");
            message.SetAttribute("Conversation", Conversation);
            message.SetAttribute("Action", "Request");
            message.SetAttribute("Application", Application);
            // The stream is fixed to the 1024-byte buffer and cannot grow, so an encoded request
            // longer than that throws. Position gives the number of bytes actually written.
            var stream = new MemoryStream(_sendBuffer);
            var writer = new BinaryWriter(stream);
            Formatter.WriteMessage(writer, message);
            BroadcastManager.BroadcastMessage((int)stream.Position, _sendBuffer);

            // Update the time we sent the request.
            LastDiscoveryMessageTime = Environment.TickCount;
        }
        /// <summary>
        /// Shutdown.
        /// </summary>
        public void Shutdown()
        {
            // Re-entrancy prevention.
            IsShutdownInProgress = true;

            // Setting the flag first ends the update thread's loop. Shutdown does not wait for
            // that thread; the next Start joins it before starting again.
            if (BroadcastManager != null)
            {
                BroadcastManager.Shutdown();
                BroadcastManager = null;
            }
            if (Client != null)
            {
                Client.Shutdown();
                Client = null;
            }
            IsRunning = false;
        }
        private void EnsureThreadSafety()
        {
            if (Thread.CurrentThread != MainThread)
                throw new ApplicationException("DatabusSubscriber: Illegal access outside of main thread");
        }

        ~DatabusSubscriber()
        {
            Shutdown();
        }

        private bool IsRunning { get; set; }
        private bool IsShutdownInProgress { get; set; }
        private string Conversation { get; set; }
        private string Application { get; set; }
        private string _discoveryMulticastAddress = null;
        /// <summary>
        /// Multicast address to use for discovery. If unspecified, UDP broadcast will be used.
        /// </summary>
        public string DiscoveryMulticastAddress
        {
            get { return _discoveryMulticastAddress; }
            set
            {
                // The multicast settings are read only when Start creates the broadcast manager,
                // so changes are refused while running.
                if (IsRunning)
                    throw new InvalidOperationException("Cannot change property while running.");
                _discoveryMulticastAddress = value;
            }
        }
        private int _discoveryMulticastTtl = -1;
        /// <summary>
        /// Multicast TTL (time to live, ie. how many router hops, defaults to 1, use when MulticastAddress is specified).
        /// </summary>
        public int DiscoveryMulticastTtl
        {
            get { return _discoveryMulticastTtl; }
            set
            {
                if (IsRunning)
                    throw new InvalidOperationException("Cannot change property while running.");
                _discoveryMulticastTtl = value;
            }
        }
        private int DiscoveryPort { get; set; }
        private IPAddress LocalIPAddress { get; set; }
        private BroadcastManager BroadcastManager { get; set; }
        public bool IsConnected { get { return Client != null && Client.IsConnected; } }
        private DatabusClient Client { get; set; }
        private Thread MainThread { get; set; }
        private DatabusMessageHandler ApplicationMessageHandler { get; set; }
        private DatabusStandardFormatter Formatter { get; set; }
        private int LastDiscoveryMessageTime { get; set; }
        private int SecondsSinceLastDiscoveryMessage
        {
            // Counts whole seconds, truncated. While LastDiscoveryMessageTime is still 0, this
            // counts from the TickCount origin.
            get { return (Environment.TickCount - LastDiscoveryMessageTime)/1000; }
        }
        private int LastDiscoveryResponseTime { get; set; }
        private int SecondsSinceLastDiscoveryResponse
        {
            get { return (Environment.TickCount - LastDiscoveryResponseTime) / 1000; }
        }
        private int LastConnectionAttemptTime { get; set; }
        private int SecondsSinceLastConnectionAttempt
        {
            get { return (Environment.TickCount - LastConnectionAttemptTime) / 1000; }
        }
        private IPEndPoint PublisherIPEndpoint { get; set; }
        private Thread UpdateConnectionThreadObject { get; set; }
        private bool ShuttingDown { get; set; }
        private int ConnectionTimeout { get; set; }
        private ConnectionTimeoutHandler TimeoutHandler { get; set; }
        private PublisherDisconnectHandler DisconnectHandler { get; set; }
        private int LastDisconnectTime { get; set; }
        public int SecondsSinceDisconnect
        {
            get { return (Environment.TickCount - LastDisconnectTime) / 1000; }
        }
        private int LastConnectTime { get; set; }
        public int SecondsSinceConnect
        {
            get { return (Environment.TickCount - LastConnectTime) / 1000; }
        }
        private bool WasConnected { get; set; }
        private bool NotifyDisconnect { get; set; }
        private int HeartbeatInterval { get; set; }

        private readonly byte[] _sendBuffer = new byte[1024];

        protected static readonly ILogger Logger = TraceLogger.GetNewLogger("Aloha.Databus");
    }
}
