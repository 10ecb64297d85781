/*
 * Accepts TCP client connections and raises EntryReceived for each LogEntry that a client sends.
 * Start binds and listens on the caller's thread, then runs an accept loop in the background. Each
 * accepted socket gets its own background task, with a ClientProcessor and a fresh repeating
 * processor. Dispose closes the listening socket.
 */
namespace Aloha.Automation.Integration.Remoting
{
    using System;
    using System.Net;

    using Reflection;

    using log4net;

    using Serialization;

    public class Server : IServer, IDisposable
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(Server));
        private readonly IPEndPoint m_EndPoint;
        private readonly ISocket m_Listener;
        private readonly INetworkSerializer m_Serializer;
        private readonly IBackgroundProcessor m_BackgroundProcessor;
        /// <summary>
        /// Called once for the accept loop and once for each client, so each loop gets its own
        /// processor instance.
        /// </summary>
        private readonly Function<IRunRepeatedlyProcessor> m_RunIndefinitelyProcessorCreator;

        public Server(ISocket listener, IPEndPoint endPoint, INetworkSerializer serializer, IBackgroundProcessor backgroundProcessor,
            Function<IRunRepeatedlyProcessor> runIndefinitelyProcessorCreator)
        {
            Log.DebugFormat("Creating server listening on port {0}", endPoint.Port);
            m_Serializer = serializer;
            m_BackgroundProcessor = backgroundProcessor;
            m_RunIndefinitelyProcessorCreator = runIndefinitelyProcessorCreator;
            m_Listener = listener;
            // Address reuse is set in the constructor so that it is already in effect when Start
            // binds.
            m_Listener.ReuseAddress = true;
            m_EndPoint = endPoint;
        }

        public IPEndPoint EndPoint
        {
            get { return m_EndPoint; }
        }

        public void Dispose()
        {
            m_Listener.Close();
        }

        public bool Start()
        {
            try
            {
                Log.Debug("Starting listening for requests");
                // Bind must come before Listen. The accept loop is started only after both
                // succeed, and a socket failure in either one makes Start return false.
                m_Listener.Bind(m_EndPoint);
                m_Listener.Listen();
                // Start returns as soon as the loop is scheduled, without waiting for a client.
                m_BackgroundProcessor.RunInBackground(a => AcceptClientConnections());

                return true;
            }
            catch (System.Net.Sockets.SocketException e)
            {
                Client.LogSocketException(e, "Listening to {0}", m_EndPoint);
                return false;
            }
        }

        private void AcceptClientConnections()
        {
            m_RunIndefinitelyProcessorCreator().Start(
                b =>
                {
                    // Accept blocks until a client connects. Handing the socket to its own
                    // background task lets the loop return to Accept right away.
                    ISocket clientSocket = m_Listener.Accept();
                    m_BackgroundProcessor.RunInBackground(a => ReceiveClientRequests(clientSocket));
                });
        }

        public event EventHandler<EntryReceivedEventArgs> EntryReceived;

        private void ReceiveClientRequests(ISocket clientSocket)
        {
            // OnEntryReceived is passed as the callback, so every client's entries go through the
            // same event on this server.
            ClientProcessor processor = new ClientProcessor(m_RunIndefinitelyProcessorCreator(), clientSocket, m_Serializer, OnEntryReceived);
            processor.ProcessClientRequests();
        }

        protected virtual void OnEntryReceived(EntryReceivedEventArgs args)
        {
            Log.DebugFormat("Entry received: {0}", args.Entry);
            // Copying the delegate first means an unsubscribe on another thread between the null
            // check and the call cannot cause a null invocation.
            EventHandler<EntryReceivedEventArgs> handler = EntryReceived;

            if (handler != null)
            {
                handler(this, args);
            }

            // Subscribers may fill args.Response, and it is logged after they have run.
            Log.DebugFormat("Response: {0}", args.Response);
        }

        public static Server CreateServer(CompositeSerializer serializer, int port)
        {
            // IPAddress.Any accepts connections on every local interface at the given port.
            Server server = new Server(SocketBoundary.CreateTcpSocket(), new IPEndPoint(IPAddress.Any, port),
                new NetworkSerializer(new MemorySerializer(serializer)), new BackgroundProcessor(), () => new RunRepeatedlyProcessor());

            return server;
        }
    }
}
