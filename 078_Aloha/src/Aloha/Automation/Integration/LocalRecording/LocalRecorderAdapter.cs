using System;
using Aloha.Automation.Integration.Dtos;
using Aloha.Automation.Integration.Remoting;
using Aloha.Automation.Integration.Serialization;
using Aloha.Automation.Integration.Serialization.TypeSpecific;
using log4net;

namespace Aloha.Automation.Integration.LocalRecording
{
    /// <summary>
    ///   Adapts a local recorder into something that the terminal recorder can use
    /// </summary>
    public class LocalRecorderAdapter : RecorderAdapter
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(LocalRecorderAdapter));
        private readonly ILocalRecorder m_LocalRecordingClient;

        /// <summary>
        /// A builder for the recorder adapter
        /// </summary>
        /// <param name="serializer">The serializer to use when talking to the local recorder</param>
        /// <returns>Returns a new instance of the builder</returns>
        public static LocalRecorderAdapter CreateRecorderAdapter(ISerializer serializer = null)
        {
            // The connection may be null if creating it failed. The adapter then reports the
            // recorder as unavailable instead of throwing.
            return new LocalRecorderAdapter(CreateLocalRecorderConnection(serializer), new Environment());
        }

        /// <summary>
        ///   Creates a new LocalRecordingClientAdapter
        /// </summary>
        /// <param name = "localRecordingClient">The client doing the recording in the local domain</param>
        /// <param name="environment">Allows access to the environment</param>
        public LocalRecorderAdapter(ILocalRecorder localRecordingClient, IEnvironment environment)
            : base(environment, "Local Recorder", localRecordingClient != null, CanConnect(localRecordingClient), string.Format("Unable to retrieve Local Recorder when starting up the Terminal Recorder, so no veryfing will occur on this Terminal until it is restarted.  Make sure that this Terminal can talk to the Automation Agent on port {0}", PublishingServer.LocalRecorderPort))
        {
            Log.DebugFormat("Creating local recording client");
            m_LocalRecordingClient = localRecordingClient;
        }

        /// <summary>
        /// Whether there is a local recorder to record to
        /// </summary>
        public override bool IsRecorderAvaliable
        {
            get
            {
                // Availability only means a client object exists. It does not mean the last ping
                // succeeded.
                bool available = m_LocalRecordingClient != null;
                return available;
            }
        }

        /// <summary>
        ///   The method that is called in order to determine whether the given local recorder can be connected to or not
        /// </summary>
        public static bool CanConnect(ILocalRecorder localRecordingClient)
        {
            Log.Debug("Determining whether the given local recorder can be connected to");
            // A null client short-circuits to false before any ping is sent.
            bool canConnect = localRecordingClient != null && localRecordingClient.Ping();
            Log.DebugFormat("Result of whether the given local recorder can be connected to is {0}", canConnect);
            return canConnect;
        }

        /// <summary>
        ///   Processes the events that are occurring on the local client 
        /// </summary>
        protected override bool ProcessOnClient(params EventDto[] eventsOccurred)
        {
            Ensure.ArgumentIsNotNull(eventsOccurred, "eventsOccurred");
            Log.DebugFormat("Sending {0} events to the local recorder", eventsOccurred.Length);
            // If the client is null this throws. The base class is expected to call this only
            // while recording.
            var recordISucceed = m_LocalRecordingClient.Record(eventsOccurred);
            Log.DebugFormat("Result of sending {0} events to the local recorder is {1}", eventsOccurred.Length, recordISucceed);
            return recordISucceed;
        }

        /// <summary>
        /// Processes the exception that occurred while recording locally by just not recording anymore
        /// </summary>
        /// <param name="e">The exception that occurred</param>
        protected override void ProcessException(Exception e)
        {
            Log.Debug("Processing exception by not recording anymore", e);
            // After any failure, recording stays off for the life of this adapter; nothing here
            // turns it back on.
            IsRecording = false;
        }

        private static ILocalRecorder CreateLocalRecorderConnection(ISerializer serializer = null)
        {
            Log.Debug("Creating local recorder connection");
            // CompositeSerializer is the default when no serializer is passed.
            serializer = serializer ?? new CompositeSerializer();
            try
            {
                return new LocalRecorderClientAdapter(
                    Remoting.Client.CreateClient(serializer, "localhost", PublishingServer.LocalRecorderPort,
                                                 LocalRecorderClientAdapter.SendTimeout, LocalRecorderClientAdapter.ReceiveTimeout));

            }
            catch (Exception e)
            {
                // in this circumstance, we have no connection so return null
                Log.Warn("Exception thrown while creating connection to store recorder", e);
                // Returning null instead of throwing lets the terminal start without the local
                // recorder.
                return null;
            }
        }
    }
}
