// Stand-in for the TCPProxyServer library: a TCP port forwarder. It listens on a local port, opens a
// connection to the forward host for each client, and moves the bytes both ways through the
// IMessageStrategy (inbound: from the client, outbound: from the forward host). Only the members
// that AtgProxy calls.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using Amib.Threading;
using TelteBex;

namespace TCPProxyServer
{
    public delegate void MessageIntercept(byte[] data, bool inbound);

    public delegate void TcpServerConnectionChanged(TcpServerConnection connection);

    public delegate void TcpServerError(TcpProxyServer server, Exception exception);

    /// <summary>Reads what is waiting on one side and returns the bytes to send to the other.</summary>
    public interface IMessageStrategy
    {
        byte[] InterceptData(NetworkStream data, bool inbound);
    }

    /// <summary>One client and its connection to the forward host.</summary>
    public class TcpServerConnection
    {
        internal TcpServerConnection(TcpClient client, TcpClient remote)
        {
            Client = client;
            Remote = remote;
        }

        internal TcpClient Client { get; private set; }
        internal TcpClient Remote { get; private set; }

        public override string ToString()
        {
            return Client.Client.RemoteEndPoint + " -> " + Remote.Client.RemoteEndPoint;
        }
    }

    public class TcpProxyServer
    {
        private readonly ILogWriter debout;
        private readonly int port;
        private readonly IPAddress host;
        private readonly int localPort;
        private readonly IPAddress bindAddress;
        private readonly IMessageStrategy strategy;
        private readonly SmartThreadPool pool;
        private TcpListener listener;

        public TcpProxyServer(ILogWriter debout, int port, IPAddress host, int localPort, IPAddress bindAddress, IMessageStrategy strategy, SmartThreadPool pool)
        {
            this.debout = debout;
            this.port = port;
            this.host = host;
            this.localPort = localPort;
            this.bindAddress = bindAddress;
            this.strategy = strategy;
            this.pool = pool;
            Connections = new List<TcpServerConnection>();
        }

        public event TcpServerConnectionChanged OnConnect;

        public event TcpServerError OnError;

        /// <summary>The clients connected now.</summary>
        public List<TcpServerConnection> Connections { get; private set; }

        /// <summary>Opens the local port; a port already in use throws here.</summary>
        public void Start()
        {
            listener = new TcpListener(bindAddress, localPort);
            listener.Start();
            debout.Write("TcpProxyServer: {0}:{1} forwards to {2}:{3}", bindAddress, localPort, host, port);
            listener.BeginAcceptTcpClient(Accept, null);
        }

        private void Accept(IAsyncResult result)
        {
            TcpClient client;
            try
            {
                client = listener.EndAcceptTcpClient(result);
                listener.BeginAcceptTcpClient(Accept, null);
            }
            catch (Exception e)
            {
                Error(e);
                return;
            }
            try
            {
                TcpClient remote = new TcpClient();
                remote.Connect(host, port);
                TcpServerConnection connection = new TcpServerConnection(client, remote);
                lock (Connections)
                {
                    Connections.Add(connection);
                }
                if (OnConnect != null)
                {
                    OnConnect(connection);
                }
                pool.QueueWorkItem(() => Forward(connection));
            }
            catch (Exception e)
            {
                client.Close();
                Error(e);
            }
        }

        /// <summary>Moves the bytes both ways until either side closes.</summary>
        private void Forward(TcpServerConnection connection)
        {
            try
            {
                NetworkStream client = connection.Client.GetStream();
                NetworkStream remote = connection.Remote.GetStream();
                while (true)
                {
                    List<Socket> readable = new List<Socket> { connection.Client.Client, connection.Remote.Client };
                    Socket.Select(readable, null, null, 500000);
                    if (readable.Exists(socket => socket.Available == 0))
                    {
                        break;
                    }
                    if (readable.Contains(connection.Client.Client))
                    {
                        byte[] data = strategy.InterceptData(client, true);
                        remote.Write(data, 0, data.Length);
                    }
                    if (readable.Contains(connection.Remote.Client))
                    {
                        byte[] data = strategy.InterceptData(remote, false);
                        client.Write(data, 0, data.Length);
                    }
                }
            }
            catch (Exception e)
            {
                Error(e);
            }
            finally
            {
                connection.Client.Close();
                connection.Remote.Close();
                lock (Connections)
                {
                    Connections.Remove(connection);
                }
            }
        }

        private void Error(Exception e)
        {
            if (OnError != null)
            {
                OnError(this, e);
            }
        }
    }
}
