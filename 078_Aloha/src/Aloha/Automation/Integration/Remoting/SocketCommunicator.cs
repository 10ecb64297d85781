/*
 * Reads and writes single serialized messages directly on a Socket, with no header. It uses a
 * NetworkStream created with ownsSocket false, so disposing the stream after each call leaves the
 * socket open. Failures are turned into return values: Receive yields default(T), which
 * SubscribingClient treats as the publisher having gone, and Send returns false so callers stop
 * using the connection.
 */
using System;
using System.IO;
using System.Net.Sockets;
using Aloha.Automation.Integration.Serialization;
using log4net;

namespace Aloha.Automation.Integration.Remoting
{
    public class SocketCommunicator
    {
        /// <summary>
        /// Port that SubscribingClient connects to on the resolved host.
        /// </summary>
        public const int PublisherServerPort = 8196;
        private readonly ISerializer m_Serializer;
        private static readonly ILog Log = LogManager.GetLogger(typeof(SocketCommunicator));

        public SocketCommunicator(ISerializer serializer)
        {
            Log.Debug("Creating socket communicator");
            m_Serializer = serializer;
        }

        public T Receive<T>(Socket socket)
        {
            try
            {
                using (var stream = new NetworkStream(socket, false))
                using (var boundary = new BinaryReaderBoundary(new BinaryReader(stream)))
                {
                    Log.Debug("Waiting for message to be read from socket");
                    T result = m_Serializer.ReadFrom<T>(boundary);
                    Log.DebugFormat("Read message {0} from socket", result);
                    return result;
                }
            }
            catch (Exception ex)
            {
                Log.Debug("Exception was thrown when trying to read from socket", ex);
                Log.InfoFormat("Socket exception was unable to read message, so receving null to tell the client that we are done");
                // Every exception ends up here, not only socket errors, so a malformed message
                // looks the same to the caller as a closed connection.
                return default(T);
            }
        }

        public bool Send<T>(T message, Socket socket) where T : class
        {
            try
            {
                // A null message writes nothing but still reports success.
                if (message != null)
                {
                    using (var stream = new NetworkStream(socket, false))
                    using (var boundary = new BinaryWriterBoundary(new BinaryWriter(stream)))
                    {
                        Log.DebugFormat("Writing message {0} to socket", message);
                        m_Serializer.WriteTo(boundary, message);
                        Log.DebugFormat("Finished writing message {0} to socket", message);
                    }
                }
                Log.DebugFormat("Writing was successful, so returing that it can continue");
                return true;
            }
            catch (Exception ex)
            {
                Log.Debug("An exception occurred while writing a message to a socket", ex);
                Log.InfoFormat("Since writing {0} failed, notifying callers that the connection should no longer be used", message);
                return false;
            }
        }
    }
}
