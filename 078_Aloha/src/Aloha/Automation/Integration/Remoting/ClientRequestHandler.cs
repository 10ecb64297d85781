/*
 * Handles a single request on an already connected TcpClient. StartReceivingRequest stores the
 * callback and the client's stream, then reads one LogEntry with the serializer, passes it to the
 * callback in EntryReceivedEventArgs, and writes args.Response back over the same stream. Unlike
 * the NetworkSerializer path, data goes straight through the binary reader and writer boundaries
 * with no length header, so both ends must agree on the serializer's own format.
 */
using System;
using System.IO;
using System.Net.Sockets;
using Aloha.Automation.Integration.Serialization;
using Aloha.Automation.Integration.Serialization.TypeSpecific;
using log4net;

namespace Aloha.Automation.Integration.Remoting
{
    public class ClientRequestHandler
    {
        private readonly TcpClient m_ConnectedClient;
        private readonly ISerializer m_Serializer;
        private NetworkStream m_NetworkStream;
        private Action<EntryReceivedEventArgs> m_EntryProcessor;
        private static readonly ILog Log = LogManager.GetLogger(typeof (ClientRequestHandler));

        public ClientRequestHandler(TcpClient connectedClient, ISerializer serializer)
        {
            Log.Debug("Creating client request handler");
            m_ConnectedClient = connectedClient;
            m_Serializer = serializer;
        }

        /// <summary>
        /// This must be the entry point, because ReceiveClientPayload relies on the callback and
        /// stream fields set here; each call handles one request.
        /// </summary>
        public void StartReceivingRequest(Action<EntryReceivedEventArgs> entryProcessor)
        {
            Log.Debug("Starting to receive request from server");
            m_EntryProcessor = entryProcessor;
            m_NetworkStream = m_ConnectedClient.GetStream();
            ReceiveClientPayload();
        }

        private void ReceiveClientPayload()
        {
            using (var reader = new BinaryReaderBoundary(new BinaryReader(m_NetworkStream)))
            {
                Log.Debug("Reading data from client");
                LogEntry entry = m_Serializer.ReadFrom<LogEntry>(reader);
                Log.DebugFormat("Read in data: {0}", entry);
                var args = new EntryReceivedEventArgs(entry);
                Log.DebugFormat("Processing data");
                m_EntryProcessor(args);
                Log.DebugFormat("Response: {0}", args.Response);
                Ensure.That(args.Response != null, "Expecting a response to entry being processed: {0}", entry);
                // The writer is opened inside the reader's using block, so the response is written
                // before the reader boundary is disposed.
                using (var writer = new BinaryWriterBoundary(new BinaryWriter(m_NetworkStream)))
                {
                    Log.DebugFormat("Writing response of {0} back to client", args.Response);
                    m_Serializer.WriteTo(writer, args.Response);
                    Log.DebugFormat("Finished writing response {0} to client", args.Response);
                }
            }
        }
    }
}
