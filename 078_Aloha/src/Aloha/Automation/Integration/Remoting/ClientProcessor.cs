/*
 * Serves one connected client socket in a blocking loop. Each pass reads a framed LogEntry through
 * the network serializer, lets the supplied callback fill in a response on EntryReceivedEventArgs,
 * and writes that response back. The repeating processor drives the loop, so ProcessClientRequests
 * does not return until Stop is called. Any exception in a pass closes the socket and stops the
 * processor, which ends the loop after that pass. A socket error is logged through
 * Client.LogSocketException; any other exception is logged at error level.
 */
using System;
using System.Net.Sockets;
using Aloha.Automation.Integration.AutomationClientCommands;
using Aloha.Automation.Integration.Framework;
using Aloha.Automation.Integration.Serialization.TypeSpecific;
using log4net;

namespace Aloha.Automation.Integration.Remoting
{
    public class ClientProcessor
    {
        private readonly IRunRepeatedlyProcessor m_RunIndefinitelyProcessor;
        private readonly ISocket m_ClientSocket;
        private readonly INetworkSerializer m_Serializer;
        private readonly Action<EntryReceivedEventArgs> m_EntryReceivedProcessor;
        private static readonly ILog Log = LogManager.GetLogger(typeof(ClientProcessor));

        public ClientProcessor(IRunRepeatedlyProcessor runIndefinitelyProcessor, ISocket clientSocket, INetworkSerializer serializer,
            Action<EntryReceivedEventArgs> entryReceivedProcessor)
        {
            m_RunIndefinitelyProcessor = runIndefinitelyProcessor;
            m_ClientSocket = clientSocket;
            m_Serializer = serializer;
            m_EntryReceivedProcessor = entryReceivedProcessor;
        }

        public void ProcessClientRequests()
        {
            // The lambda's argument is ignored; each iteration handles exactly one request and its
            // response.
            m_RunIndefinitelyProcessor.Start(a => ProcessClientRequest());
        }

        public void ProcessClientRequest()
        {
            try
            {
                Log.DebugFormat("Starting to receive request from {0}", m_ClientSocket);
                LogEntry entry = m_Serializer.Receive<LogEntry>(m_ClientSocket);
                Log.DebugFormat("Read in data: {0}", entry);
                var args = new EntryReceivedEventArgs(entry);
                Log.DebugFormat("Processing data");
                m_EntryReceivedProcessor(args);
                Log.DebugFormat("Response: {0}", args.Response);
                // Response starts as a non-null default and its setter refuses null, so the
                // callback only has to assign it when it wants a different reply.
                Ensure.That(args.Response != null, "Expecting a response to entry being processed: {0}", entry);
                m_Serializer.Send(m_ClientSocket, args.Response);
                Log.DebugFormat("Finished sending response: {0}", args.Response);
            }
            catch (SocketException ex)
            {
                Client.LogSocketException(ex, "process client request from {0}", m_ClientSocket);
                Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Could not process client request from {0} because of exception, so the connection will be closed", m_ClientSocket), ex);
                Dispose();
            }
        }

        private void Dispose()
        {
            m_ClientSocket.Close();
            m_RunIndefinitelyProcessor.Stop();
        }
    }
}
