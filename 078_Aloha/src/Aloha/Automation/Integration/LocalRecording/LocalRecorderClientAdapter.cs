using System;

using Aloha.Automation.Integration.Remoting;
using Aloha.Automation.Integration.Serialization.TypeSpecific;
using log4net;

namespace Aloha.Automation.Integration.LocalRecording
{
    /// <summary>
    ///   Adapts the complicated RemotingClient interface into the method exposed by all local recorders
    /// </summary>
    public class LocalRecorderClientAdapter : ILocalRecorder
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(LocalRecorderClientAdapter));
        /// <summary>
        /// These public fields are read when a connection is created, so changing them later
        /// affects only new clients.
        /// </summary>
        public static TimeSpan SendTimeout = TimeSpan.FromSeconds(5);
        public static TimeSpan ReceiveTimeout = TimeSpan.FromSeconds(2);

        private readonly IClient m_Client;

        /// <summary>
        ///   Constructs a new LocalRecorderClientAdapter an adapter which communicates with the local domain the simple operations to record, list, etc.
        /// </summary>
        /// <param name = "client">Remoting client which is the entire mechanism that offers these opperations</param>
        public LocalRecorderClientAdapter(IClient client)
        {
            Log.DebugFormat("Creating local recorder client adapter");
            m_Client = client;
        }

        /// <summary>
        ///   A method to determine whether or not the local client is alive and pingable from the outside domain.  This is so that when the store recorder is initializing we can know whether or not we should use the local recorder, or the remote recorder. 
        /// </summary>
        /// <returns>Returns true if it can be pinged; otherwise false</returns>
        public bool Ping()
        {
            Log.Debug("Ping server from client");
            // The second argument is passed as true, the same as for Record.
            LogEntry pingResult = m_Client.SendToServer(new LogEntry("Ping"), true);
            Log.Debug("Finished ping to server from client");
            // The reply is turned into a bool by a shared helper, so Ping and Record read replies
            // the same way.
            return ClientAdapterHelper.ConvertLogEntryValueToBool(pingResult);
        }

        /// <summary>
        ///   Informs the local recorder client that the event must be recorded in storage
        /// </summary>
        public bool Record(System.Collections.Generic.IEnumerable<Dtos.EventDto> evt)
        {
            Log.Debug("Sending recorded event to server from client");
            // just record
            LogEntry recordEventResult = m_Client.SendToServer(new LogEntry(evt), true);
            Log.Debug("Finished sending recorded event to server from client");
            return ClientAdapterHelper.ConvertLogEntryValueToBool(recordEventResult);
        }
    }
}
