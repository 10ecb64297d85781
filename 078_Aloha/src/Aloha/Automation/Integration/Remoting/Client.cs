/*
 * Sends LogEntry objects to a remote server over a socket and returns the server's reply entry.
 * One connection is opened on first use and kept in m_ServerConnection. Any socket error while
 * sending or receiving clears it, so the next attempt reconnects. SendToServer holds a lock around
 * the whole send-and-receive step and hands it to a RetryExecutor. A send failure reports an
 * ExecutionResult failure to that executor, while a receive failure still reports success.
 */
namespace Aloha.Automation.Integration.Remoting
{
    using System;
    using System.Net.Sockets;

    using Reflection;

    using log4net;

    using Serialization;
    using Serialization.TypeSpecific;

    public class Client : IClient
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(Client));
        private readonly int m_Port;
        private readonly RetryExecutor m_RetryExecutor;
        private readonly TimeSpan m_ReceiveTimeout;
        private readonly TimeSpan m_SendTimeout;
        private readonly Function<ISocket> m_SocketCreator;
        private readonly INetworkSerializer m_Serializer;
        private readonly string m_Server;
        private readonly object m_SendLocker = new object();
        /// <summary>
        /// Null means not connected. It is set by ConnectToServer and reset to null after any
        /// SocketException.
        /// </summary>
        private ISocket m_ServerConnection;

        public Client(Function<ISocket> socketCreator, INetworkSerializer serializer, string server, int port, RetryExecutor retryExecutor,
            TimeSpan? sendTimeout = null, TimeSpan? receiveTimeout = null)
        {
            Log.DebugFormat("Creating client to {0} on port {1}", server, port);
            m_SocketCreator = socketCreator;
            m_Serializer = serializer;
            m_Server = server;
            m_Port = port;
            m_RetryExecutor = retryExecutor;
            // A missing timeout becomes zero, which is then passed unchanged to the socket in
            // ConnectToServer.
            m_SendTimeout = sendTimeout ?? TimeSpan.FromMilliseconds(0);
            m_ReceiveTimeout = receiveTimeout ?? TimeSpan.FromMilliseconds(0);
        }

        public string Server
        {
            get { return m_Server; }
        }

        public int Port
        {
            get { return m_Port; }
        }

        public TimeSpan SendTimeout
        {
            get { return m_SendTimeout; }
        }

        public TimeSpan ReceiveTimeout
        {
            get { return m_ReceiveTimeout; }
        }

        public LogEntry SendToServer(LogEntry entry, bool retry = true)
        {
            // The lock keeps one caller's send paired with its own receive on the shared
            // connection, so replies cannot be read by the wrong thread.
            lock (m_SendLocker)
            {
                // The retry flag and the message format go to RetryExecutor, which decides whether
                // to run SendToServerCore again after a failure result.
                return m_RetryExecutor.Execute(() => SendToServerCore(entry), retry, "Sending {0} to {1}:{2}", entry, m_Server, m_Port);
            }
        }

        private ExecutionResult<LogEntry> SendToServerCore(LogEntry entry)
        {
            try
            {
                // The connection is opened lazily here, either on first use or after an earlier
                // error dropped it.
                if (m_ServerConnection == null)
                {
                    ConnectToServer();
                }
                Log.DebugFormat("Sending {0} to {1}:{2}", entry, m_Server, m_Port);
                m_Serializer.Send(m_ServerConnection, entry);

                Log.DebugFormat("Finished receiving {0} from {1}:{2}. Waiting for response", entry, m_Server, m_Port);
            }
            catch (SocketException e)
            {
                LogSocketException(e, "Sending log entry {0}", entry);
                // Clearing the connection forces a fresh connect on the next try. The Failure
                // result lets the executor retry.
                m_ServerConnection = null;

                return ExecutionResult<LogEntry>.Failure();
            }

            // This placeholder is returned if receiving throws, so a lost response still counts as
            // a success to the caller.
            LogEntry response = new LogEntry(true);
            try
            {
                response = m_Serializer.Receive<LogEntry>(m_ServerConnection);
                Log.DebugFormat("Response from {0}:{1} is {2}", m_Server, m_Port, response);
            }
            catch (SocketException e)
            {
                LogSocketException(e, "Receiving response from sending log entry {0}", entry);
                m_ServerConnection = null;
            }

            return ExecutionResult<LogEntry>.Success(response);
        }

        public static void LogSocketException(SocketException e, string description, params object[] formatParameters)
        {
            // The description is formatted first and then embedded, together with the socket and
            // native error codes, in a single warning.
            string msg = string.Format(description, formatParameters);
            Log.Warn(string.Format("A socket exception was thrown while {0}. Error code: {1} ({2}), message: {3}", msg, e.SocketErrorCode, e.NativeErrorCode, e.Message), e);
        }

        private void ConnectToServer()
        {
            Log.DebugFormat("Connecting to {0}:{1}", m_Server, m_Port);
            // The steps run in this order: create the socket, connect, then apply the timeouts.
            // Timeouts therefore apply to later sends and receives but not to Connect itself.
            m_ServerConnection = m_SocketCreator();
            m_ServerConnection.Connect(m_Server, m_Port);
            m_ServerConnection.ReceiveTimeout = ReceiveTimeout;
            m_ServerConnection.SendTimeout = SendTimeout;
            Ensure.VariableIsNotNull(m_ServerConnection, "m_ServerConnection");
        }

        /// <summary>
        /// Wires a TCP socket factory, a NetworkSerializer over a MemorySerializer and a default
        /// RetryExecutor.
        /// </summary>
        public static IClient CreateClient(ISerializer serializer, string machineName, int port, TimeSpan sendTimeout, TimeSpan receiveTimeout)
        {
            IClient client = new Client(SocketBoundary.CreateTcpSocket,
                new NetworkSerializer(new MemorySerializer(serializer)), machineName, port, new RetryExecutor(), sendTimeout, receiveTimeout);

            return client;
        }
    }
}
