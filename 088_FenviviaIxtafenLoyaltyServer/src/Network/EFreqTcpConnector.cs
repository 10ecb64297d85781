/*
 * Opens one TCP session at a time to the configured host and port and hands back its stream.
 * Connect first closes any client it stored earlier, so calling it again replaces the session, and
 * Disconnect and IsConnected only look at the client stored last.
 */
using System;
using System.IO;
using System.Net.Sockets;
using Fenvivia.Ixtafen.Loyalty.Server.Exceptions;

namespace Fenvivia.Ixtafen.Loyalty.Server.Network
{
    /// <summary>
    /// Opens the TCP connection to the loyalty server. Timeouts are in milliseconds.
    /// </summary>
    internal sealed class EFreqTcpConnector : ISessionStreamConnector
    {
        private readonly string _serverName;
        private readonly int _port;
        private readonly int _connectionTimeout;
        private readonly int _receiveTimeout;
        private TcpClient _client;

        public EFreqTcpConnector(string serverName, int port, int connectionTimeout, int receiveTimeout)
        {
            _serverName = serverName;
            _port = port;
            _connectionTimeout = connectionTimeout;
            _receiveTimeout = receiveTimeout;
        }

        public Stream Connect()
        {
            Disconnect();
            var client = new TcpClient();
            var pending = client.BeginConnect(_serverName, _port, null, null);
            // WaitOne returns false when the timeout passes before the connect finishes. The
            // half-open client is then closed so its socket is not left behind, and _client stays
            // null.
            if (!pending.AsyncWaitHandle.WaitOne(_connectionTimeout))
            {
                client.Close();
                throw new CommunicationTimeoutException(String.Format("Timed out connecting to {0}:{1}", _serverName, _port));
            }
            client.EndConnect(pending);
            client.ReceiveTimeout = _receiveTimeout;
            // The send timeout reuses the receive timeout, since no separate value is kept.
            client.SendTimeout = _receiveTimeout;
            _client = client;
            return client.GetStream();
        }

        public void Disconnect()
        {
            if (_client != null)
            {
                _client.Close();
                _client = null;
            }
        }

        public bool IsConnected()
        {
            return _client != null && _client.Connected;
        }
    }
}
