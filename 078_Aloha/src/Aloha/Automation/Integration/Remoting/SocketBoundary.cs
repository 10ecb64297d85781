/*
 * Thin wrapper that exposes a socket through ISocket, so NetworkSerializer and ClientProcessor
 * work against the interface. The constructor is private, so instances come only from
 * CreateTcpSocket, which makes an IPv4 TCP socket, or from Accept, which wraps each incoming
 * connection. Send and Receive pass straight through and return the byte counts that the framing
 * loops depend on.
 */
using System;
using System.Net;
using System.Net.Sockets;
using log4net;

namespace Aloha.Automation.Integration.Remoting
{
    public class SocketBoundary : ISocket
    {
        private readonly Socket m_Socket;
        private static readonly ILog Log = LogManager.GetLogger(typeof(SocketBoundary));

        public static ISocket CreateTcpSocket()
        {
            return new SocketBoundary(new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp));
        }

        private SocketBoundary(Socket socket)
        {
            m_Socket = socket;
        }

        public void Connect(string host, int port)
        {
            m_Socket.Connect(host, port);
        }

        public int Send(byte[] buffer, int offset, int size)
        {
            return m_Socket.Send(buffer, offset, size, SocketFlags.None);
        }

        public int Receive(byte[] buffer, int offset, int size)
        {
            Log.DebugFormat("Receiving message from {0}", m_Socket.RemoteEndPoint);
            return m_Socket.Receive(buffer, offset, size, SocketFlags.None);
        }

        public ISocket Accept()
        {
            // RemoteEndPoint is logged only when Connected is true; for a listening socket that is
            // normally false, and Accept blocks until a client connects.
            if (m_Socket.Connected)
            {
                Log.DebugFormat("Acceping connecttion from {0}", m_Socket.RemoteEndPoint);
            }
            return new SocketBoundary(m_Socket.Accept());
        }

        public void Close()
        {
            if (m_Socket.Connected)
            {
                Log.DebugFormat("Closing socket with remote end point {0}", m_Socket.RemoteEndPoint);
            }
            m_Socket.Close();
        }

        public void Bind(IPEndPoint endPoint)
        {
            m_Socket.Bind(endPoint);
        }

        public void Listen()
        {
            // int.MaxValue asks for the largest queue of pending connections; the operating system
            // caps the backlog at its own limit.
            m_Socket.Listen(int.MaxValue);
        }

        public TimeSpan ReceiveTimeout
        {
            get
            {
                // Socket timeouts are stored as whole milliseconds, where 0 means no timeout; when
                // a timeout elapses, a blocking call throws SocketException.
                return TimeSpan.FromMilliseconds((int)m_Socket.GetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout));
            }
            set
            {
                // The cast truncates fractions, so 1.9 ms is stored as 1 ms.
                m_Socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, (int)value.TotalMilliseconds);
            }
        }

        public TimeSpan SendTimeout
        {
            get
            {
                return TimeSpan.FromMilliseconds((int)m_Socket.GetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout));
            }
            set
            {
                m_Socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, (int)value.TotalMilliseconds);
            }
        }

        public bool ReuseAddress
        {
            get
            {
                return (bool)m_Socket.GetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress);
            }
            set
            {
                m_Socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, value);
            }
        }

        public override string ToString()
        {
            return string.Format("Socket connection with {0}", m_Socket.RemoteEndPoint);
        }
    }
}
