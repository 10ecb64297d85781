using Aloha.Automation.Integration.Dtos;
using Aloha.Automation.Integration.Remoting;
using Aloha.Automation.Integration.Serialization.TypeSpecific;
using log4net;

namespace Aloha.Automation.Integration.StoreRecording
{
    /// <summary>
    /// Maps each IStoreRecorder call onto one LogEntry message sent to the server.
    /// </summary>
    public class StoreRecorderClientAdapter : IStoreRecorder, IRemotedService
    {
        static readonly ILog Log = LogManager.GetLogger(typeof(StoreRecorderClientAdapter));

        readonly IClient m_Client;

        public StoreRecorderClientAdapter(IClient client)
        {
            Log.Debug("Creating store recorder client adapter");
            m_Client = client;
        }

        /// <summary>
        /// Sends the ping request to the server and be allowed to block
        /// </summary>
        public void Ping()
        {
            Log.DebugFormat("Pinging server");
            // The string "Ping" is the command; the server decides what to do by the entry value.
            m_Client.SendToServer(new LogEntry("Ping"), true);
        }
        /// <summary>
        /// Asks the store recorder to record an event with the specified parameters.
        /// </summary>
        /// <returns>
        /// Whether or not the store recorder was recording everything at the time.
        /// </returns>
        public bool Record(System.Collections.Generic.ICollection<EventDto> events)
        {
            Log.Debug("Sending recorded event to server from client");
            // A null or non-boolean reply is handled by ClientAdapterHelper.
            var logEntry = m_Client.SendToServer(new LogEntry(events), true);
            Log.Debug("Finished sending recorded event to server from client");

            return ClientAdapterHelper.ConvertLogEntryValueToBool(logEntry);
        }

        /// <summary>
        /// Request the store recorder to stop recording
        /// </summary>
        public void StopRecording()
        {
            Log.Debug("Stopping recording");
            // Sent with false, unlike Ping and Record, which pass true.
            m_Client.SendToServer(new LogEntry("Stop"), false);
        }

        public StoreRecorderStatus ProvideStatus()
        {
            Log.Debug("Providing status");
            var logEntry = m_Client.SendToServer(new LogEntry("Status"), false);
            // The default status is used only when no reply comes back.
            var statusReport = new StoreRecorderStatus( new AVersion() );
            if (logEntry != null)
            {
                // A reply whose value is not a StoreRecorderStatus turns the result into null, not
                // the default.
                statusReport = logEntry.Value as StoreRecorderStatus;
            }
            Log.DebugFormat("Providing status {0}", statusReport);
            return statusReport;
        }

        public void RecordAnnotation(AnnotationDto annotationDto)
        {
            Log.DebugFormat("Recording annotation {0}", annotationDto);
            m_Client.SendToServer(new LogEntry(annotationDto), true);
        }
    }
}
