/*
 * Frames messages over an ISocket. Send serializes an object to bytes, writes a 12-byte header
 * carrying the byte count, then writes the payload. Receive reverses this: it reads the header,
 * then exactly that many bytes, then deserializes them. Both directions loop because a single
 * socket Send or Receive call may move fewer bytes than asked. A call that moves zero bytes stops
 * its loop with a warning instead of throwing, so a truncated message can be sent, or a partly
 * filled buffer used, without an exception from this class.
 */
using System;
using System.IO;
using System.Net.Sockets;
using log4net;

namespace Aloha.Automation.Integration.Remoting
{
    public class NetworkSerializer : INetworkSerializer
    {
        /// <summary>
        /// Upper bound on the buffer for one Receive call; larger payloads are read in pieces of at
        /// most this size.
        /// </summary>
        private const int ReceiveChunkSize = 81920;
        private readonly IMemorySerializer m_Serializer;
        private static readonly ILog Log = LogManager.GetLogger(typeof(NetworkSerializer));

        public NetworkSerializer(IMemorySerializer serializer)
        {
            m_Serializer = serializer;
        }

        public void Send(ISocket to, object entry)
        {
            var due = string.Format("send {0} to {1}", entry, to);
            Log.DebugFormat("Starting {0}", due);

            var bytesToSend = m_Serializer.Serialize(entry);
            NetworkMessageHeader header = NetworkMessageHeader.ForLogEntry(bytesToSend);
            byte[] headerBytes = header.ToBytes();

            // The header goes first so the receiver learns the payload length before it reads the
            // payload.
            SendToSocket(to, headerBytes, "header {0}", header);
            SendToSocket(to, bytesToSend, "entry {0}", entry);

            Log.DebugFormat("Finished sending {0} to {1}", entry, to);
        }

        private static void SendToSocket(ISocket destination, byte[] bytes, string description, params object[] formatParameters)
        {
            string due = string.Format(description, formatParameters);
            Log.DebugFormat("Sending {0} ({1} bytes)", due, bytes.Length);
            int bytesSent = 0;
            while (bytesSent < bytes.Length)
            {
                int sent;
                // Socket.Send may accept only part of the remaining bytes, so the offset advances
                // by what was sent. A return of 0 means nothing more can go out and ends the loop
                // early.
                if ((sent = destination.Send(bytes, bytesSent, bytes.Length - bytesSent)) == 0)
                {
                    Log.WarnFormat("Could not {0} because the connection did not allow sending the full message to it", due);
                    break;
                }
                Log.DebugFormat("Sent {0} bytes out of {1} to {2}", sent, bytesSent, destination);
                bytesSent += sent;
            }
            Log.DebugFormat("Finished {0} ({1} bytes out of {2} sent to {3})", due, bytesSent, bytes.Length, destination);
        }

        public T Receive<T>(ISocket source)
        {
            Log.DebugFormat("Receiving message from {0}", source);
            var headerData = new byte[NetworkMessageHeader.HeaderLength];
            // If the peer closes mid-header, the unread tail of headerData stays zero. If nothing
            // was read at all, the header parses as length 0 and an empty array is deserialized.
            ReceiveFromSocket(source, headerData, "header");
            NetworkMessageHeader header = NetworkMessageHeader.CreateFromBytes(headerData);
            byte[] data = ReceiveEntryData(source, header.DataLength);
            T result = m_Serializer.Deserialize<T>(data);
            Log.DebugFormat("Received message {0} ({1} bytes) from {2}", result, data.Length, source);
            return result;
        }

        private static byte[] ReceiveEntryData(ISocket from, int length)
        {
            Ensure.That(length >= 0, "Expecting entry length to be at least 0 bytes but it is {0}", length);
            Log.DebugFormat("Receiving entry ({0} bytes) from {1}", length, from);
            // Example: length 200000 allocates an 81920-byte chunk, and the calls ask for at most
            // 81920, 81920 and then 36160 bytes, since toReceive caps the last read at what is
            // still missing. Length 0 allocates an empty chunk, skips the loop and returns an
            // empty array.
            var chunk = new byte[Math.Min(length, ReceiveChunkSize)];
            using (var stream = new MemoryStream())
            {
                while (stream.Length < length)
                {
                    int toReceive = (int)Math.Min(chunk.Length, length - stream.Length);
                    int received = from.Receive(chunk, 0, toReceive);
                    // Socket.Receive returns 0 once the peer has shut down its side, so the bytes
                    // gathered so far are returned as they are.
                    if (received == 0)
                    {
                        Log.WarnFormat("Could not receive entry because {0} did not send the full message ({1} bytes) to it. This may be because {0} is on a different version than this", from, length);
                        break;
                    }
                    stream.Write(chunk, 0, received);
                }
                Log.DebugFormat("Finished receiving entry ({0} bytes out of {1}) from {2}", stream.Length, length, from);
                return stream.ToArray();
            }
        }

        private static void ReceiveFromSocket(ISocket from, byte[] buffer, string description, params object[] formatParameters)
        {
            string due = string.Format(description, formatParameters);
            Log.DebugFormat("Receiving {0} ({1} bytes) from {2}", due, buffer.Length, from);
            int bytesReceived = 0;
            while (bytesReceived < buffer.Length)
            {
                int received;
                if ((received = @from.Receive(buffer, bytesReceived, buffer.Length - bytesReceived)) == 0)
                {
                    Log.WarnFormat("Could not receive {0} because {1} did not send the full message ({2} bytes) to it. This may be because {1} is on a different version than this", due, from, buffer.Length);
                    break;
                }
                Log.DebugFormat("Receiving {0} bytes out of {1} from {2}", received, bytesReceived, from);
                bytesReceived += received;
            }
            Log.DebugFormat("Finished receiving {0} ({1} bytes out of {2}) from {3}", due, bytesReceived, buffer.Length, from);
        }
    }
}
