/*
 * Connects to the local publishing server and registers this module by sending a LogEntry built
 * from it. It then listens on a thread-pool thread, raising EntryReceived for each LogEntry the
 * server pushes. Connect returns false if connecting or registering fails, and true as soon as the
 * listener is queued, without waiting for any message. The listener ends when
 * SocketCommunicator.Receive returns null, which covers both a disconnect and any read error.
 * Handlers run on that pool thread, and any Response they set is not sent back to the server.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Aloha.Automation.Integration.Serialization;
using Aloha.Automation.Integration.Serialization.TypeSpecific;
using log4net;

namespace Aloha.Automation.Integration.Remoting
{
    public class SubscribingClient : ISubscribingClient
    {
        private readonly SocketCommunicator m_SocketCommunicator;
        private readonly Module m_Product;
        private static readonly ILog Log = LogManager.GetLogger(typeof(SubscribingClient));

        public SubscribingClient(Module product, ISerializer serializer)
        {
            Log.DebugFormat("Creating subscribing client for product {0}", product);
            m_Product = product;
            m_SocketCommunicator = new SocketCommunicator(serializer);
        }

        public bool Connect()
        {
            // The endpoint lookup sits outside the try, so a DNS failure propagates as an
            // exception instead of making Connect return false.
            IPEndPoint endPoint = GetRemoteEndpoint();
            var clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            Log.DebugFormat("Connecting to publishing server at {0}", endPoint);
            try
            {
                clientSocket.Connect(endPoint);
            }
            catch (Exception ex)
            {
                Log.Info("Could not connect to publishing server because of exception: ", ex);
                return false;
            }

            Log.DebugFormat("Registering with server that this is {0}", m_Product);
            bool registered = m_SocketCommunicator.Send(new LogEntry(m_Product), clientSocket);
            if (!registered)
            {
                Log.Info("Could not establish a connection with the server, so we will not process any more");
                return false;
            }
            
            ThreadPool.QueueUserWorkItem(state =>
            {
                ReadMessagesFrom(clientSocket);
            }
            );
            return true;
        }

        private void ReadMessagesFrom(Socket socket)
        {
            LogEntry entry;
            do
            {
                Log.DebugFormat("Waiting to receive the next message from the publishing server");
                entry = m_SocketCommunicator.Receive<LogEntry>(socket);
                Log.DebugFormat("Received {0}.  Notifying subscribers.", entry);
                // The loop breaks before the event is raised, so handlers never receive a null
                // entry.
                if (entry == null) break; // the publisher disconnected: nothing to play
                OnEntryReceived(new EntryReceivedEventArgs(entry));
                Log.DebugFormat("Finished notifying subscribers that {0} was sent from the publishing server", entry);
            }
            while (entry != null);
            Log.Info("Server disconnected so not listening anymore");
        }

        public event EventHandler<EntryReceivedEventArgs> EntryReceived;

        protected virtual void OnEntryReceived(EntryReceivedEventArgs e)
        {
            // Copying the delegate first keeps the null check and the call on the same handler
            // list even if a handler unsubscribes on another thread.
            EventHandler<EntryReceivedEventArgs> handler = EntryReceived;
            if (handler != null)
            {
                Log.DebugFormat("Publishing that an entry {0} was received", e.Entry);
                handler(this, e);
                Log.DebugFormat("Finished publishing that the entry {0} was received", e.Entry);
            }
        }

        private IPEndPoint GetRemoteEndpoint(string machineName = "localhost")
        {
            Log.DebugFormat("Getting remote endpoint for machine {0}", machineName);
            IPHostEntry host = Dns.GetHostEntry(machineName);
            // AddressList[0] is the fallback, for example an IPv6 loopback when no IPv4 address is
            // listed; an empty list throws IndexOutOfRangeException here.
            IPAddress ipAddress = host.AddressList[0];
            foreach (IPAddress address in host.AddressList)
            {
                if (address.AddressFamily == AddressFamily.InterNetwork)
                {
                    ipAddress = address;
                    break;
                }
            }
            // The first IPv4 address is preferred because Connect creates its client socket for
            // AddressFamily.InterNetwork.
            var endPoint = new IPEndPoint(ipAddress, SocketCommunicator.PublisherServerPort);
            Log.DebugFormat("Remote enpoint for {0} is {1}", machineName, endPoint);
            return endPoint;
        }
    }
}
