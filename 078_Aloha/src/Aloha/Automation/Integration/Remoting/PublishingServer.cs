/*
 * Accepts TCP subscribers and pushes messages to them, keeping one socket per Module. Start binds
 * a listener and begins an asynchronous accept loop. Each accepted client must first send a
 * LogEntry whose Value is the Module it subscribes to, and its socket is stored under that Module.
 * SendMessage wraps an object in a LogEntry and writes it to that Module's socket through the
 * shared SocketCommunicator. Accept callbacks run on other threads than senders, so every access
 * to the socket dictionary happens under m_PublishingServerLock.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using Aloha.Automation.Integration.Serialization;
using Aloha.Automation.Integration.Serialization.TypeSpecific;
using log4net;

namespace Aloha.Automation.Integration.Remoting
{
    public class PublishingServer : IPublishingServer
    {
        public const int LocalRecorderPort = 8197;

        private readonly SocketCommunicator m_SocketCommunicator;
        /// <summary>
        /// Holds at most one socket per subscribed Module, because a newer subscription for the
        /// same Module replaces the older one.
        /// </summary>
        private readonly IDictionary<Module, Socket> m_SocketsByAddress = new Dictionary<Module, Socket>();
        private static readonly ILog Log = LogManager.GetLogger(typeof(PublishingServer));
        /// <summary>
        /// Guards m_SocketsByAddress across accept callbacks and callers of SendMessage and
        /// CloseAllConnections.
        /// </summary>
        private readonly object m_PublishingServerLock = new object();

        public PublishingServer(ISerializer serializer)
        {
            Log.DebugFormat("Creating publishing server");
            m_SocketCommunicator = new SocketCommunicator(serializer);
        }

        public void Start()
        {
            Log.DebugFormat("Starting publishing messages");
            // Listens on every local IPv4 interface at the port that SocketCommunicator defines
            // for the publisher.
            var ipLocal = new IPEndPoint(IPAddress.Any, SocketCommunicator.PublisherServerPort);
            var listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            listener.Bind(ipLocal);
            listener.Listen(5000);
            listener.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            StartAcceptingClientConnections(listener);
        }

        private void StartAcceptingClientConnections(Socket listener)
        {
            Log.Debug("Listening for more product subscription requests");
            // Only one accept is pending at a time, and AcceptCallback issues the next one when it
            // finishes.
            listener.BeginAccept(AcceptCallback, listener);
        }

        private void AcceptCallback(IAsyncResult ar)
        {
            var listener = (Socket)ar.AsyncState;
            Socket handler = null;
            try
            {
                handler = listener.EndAccept(ar);

                Log.DebugFormat("Receiving a log entry from the client");
                // A client's first message must be a LogEntry naming its Module. If it fails to
                // arrive or the cast to Module fails, the catch closes the connection.
                LogEntry entry = m_SocketCommunicator.Receive<LogEntry>(handler);
                var product = (Module)entry.Value;
                Log.InfoFormat("Product {0} subscribed to this publisher", entry);
                lock (m_PublishingServerLock)
                {
                    // When a subscriber reconnects for the same Module, the old socket is
                    // disconnected and removed first, so Add does not throw on a duplicate key.
                    if (m_SocketsByAddress.ContainsKey(product))
                    {
                        Log.DebugFormat("A subscriber for this product already exists, so disconnecting");
                        m_SocketsByAddress[product].Disconnect(true);
                        m_SocketsByAddress.Remove(product);
                    }
                    m_SocketsByAddress.Add(product, handler);
                }
            }
            catch (Exception ex)
            {
                Log.Info("The client did not subscribe a product, so closing its connection", ex);
                if (handler != null)
                {
                    handler.Close();
                }
            }
            // Runs after both success and failure, so one bad client never stops the accept loop.
            StartAcceptingClientConnections(listener);
        }

        public bool CanSendMessageTo(Module product)
        {
            bool result;
            lock (m_PublishingServerLock)
            {
                result = m_SocketsByAddress.ContainsKey(product);
            }
            Log.DebugFormat("Publishing server {0} send message to {1}", result ? "can" : "cannot", product);
            return result;
        }

        public void SendMessage(Module product, object message)
        {
            lock (m_PublishingServerLock)
            {
                // CanSendMessageTo takes the same lock again, and Monitor locks are reentrant, so
                // this nested acquire does not block.
                if (CanSendMessageTo(product))
                {
                    var entry = new LogEntry(message);
                    Socket destination = m_SocketsByAddress[product];
                    Log.DebugFormat("Sending {0} to client at address {1}", entry, product);
                    bool success = m_SocketCommunicator.Send(entry, destination);
                    if (success)
                    {
                        Log.DebugFormat("Finished sending message to {0}", product);
                    }
                    else
                    {
                        Log.InfoFormat("Sending failed, so we will no longer send");
                        // A failed send drops the Module from the dictionary, so later sends are
                        // skipped until that Module subscribes again.
                        m_SocketsByAddress.Remove(product);
                    }
                }
                else
                {
                    Log.DebugFormat("There is no client connected at address '{0}', so message '{1}' cannot be sent", product, message);
                }
            }
        }

        public void CloseAllConnections()
        {
            lock (m_PublishingServerLock)
            {
                foreach (KeyValuePair<Module, Socket> pair in m_SocketsByAddress)
                {
                    // Shuts down both directions on each subscriber socket, while the entries
                    // themselves stay in the dictionary.
                    pair.Value.Shutdown(SocketShutdown.Both);
                }
            }
        }
    }
}
