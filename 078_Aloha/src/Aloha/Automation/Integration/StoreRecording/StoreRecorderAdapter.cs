/*
 * Sends recorded events to a store-wide recorder found through the SERVER environment variable.
 * The factory opens the connection and returns null if the variable is missing or empty or if any
 * exception occurs. The constructor tells the base class whether a recorder exists and whether its
 * status says it is recording. ProcessOnClient stamps each event with the product and forwards the
 * batch. After a SocketException the reference is dropped, and IsRecorderAvaliable turns false.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Reflection;
using Aloha.Automation.Integration.Dtos;
using Aloha.Automation.Integration.Serialization;
using Aloha.Automation.Integration.WinForms;
using log4net;

namespace Aloha.Automation.Integration.StoreRecording
{
    public class StoreRecorderAdapter : RecorderAdapter
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof (StoreRecorderAdapter));
        private IStoreRecorder m_StoreRecorder;

        public override bool IsRecorderAvaliable
        {
            get { return m_StoreRecorder != null; }
        }

        /// <summary>
        /// A null serializer is allowed, because CreateStoreRecorderConnection replaces it with a
        /// default one.
        /// </summary>
        public static StoreRecorderAdapter CreateRecorderAdapter(ISerializer serializer = null)
        {
            return new StoreRecorderAdapter(CreateStoreRecorderConnection(serializer), new Environment());
        }

        /// <summary>
        /// CanConnect runs in the base constructor call, before the body stores m_StoreRecorder,
        /// which is why it is static and takes the recorder as an argument.
        /// </summary>
        public StoreRecorderAdapter(IStoreRecorder storeRecorder, IEnvironment environment)
            : base(environment, "Store Recorder", storeRecorder != null, CanConnect(storeRecorder),
                   string.Format("Unable to retrieve Store Activity Recorder when starting up the Terminal Recorder, so no recording will occur on this Terminal until it is restarted.  Make sure that this Terminal can talk to the Back of House File server on port {0}",
                   StoreRecorderAccess.StoreRecorderChannel.Port))
        {
            Log.Debug("Creating store recorder adapter");
            m_StoreRecorder = storeRecorder;
        }

        /// <summary>
        /// Returns false for a null recorder, a null status, or an exception from ProvideStatus.
        /// Otherwise it returns the status's IsRecording.
        /// </summary>
        public static bool CanConnect(IStoreRecorder storeRecorder)
        {
            var isRecording = false;

            if (storeRecorder != null)
            {
                try
                {
                    var recorderStatus = storeRecorder.ProvideStatus();
                    Log.DebugFormat("Status from store recorder is {0}", recorderStatus);
                    if (recorderStatus != null)
                    {
                        isRecording = recorderStatus.IsRecording;
                    }
                }
                catch (Exception e)
                {
                    Log.Warn("Exception thrown while getting status from store recorder", e);
                    isRecording = false;
                }
            }

            Log.DebugFormat("Result of whether can connect to store recorder is {0}", isRecording);
            return isRecording;
        }

        protected override bool ProcessOnClient(params EventDto[] eventsOccurred)
        {
            Ensure.ArgumentIsNotNull(eventsOccurred, "eventsOccurred");
            
            // Product is the value the Recorder constructor assigned to this adapter.
            SetProductForEachEvent(eventsOccurred);
            Log.DebugFormat("Sending {0} events to the store recorder", eventsOccurred.Length);
            return m_StoreRecorder.Record(eventsOccurred);
        }

        protected override void ProcessException(Exception e)
        {
            // Only a SocketException clears the recorder. Other exceptions leave the connection in
            // use.
            if (e is SocketException)
            {
                m_StoreRecorder = null;
            }
        }

        private void SetProductForEachEvent(IEnumerable<EventDto> eventsOccurred)
        {
            foreach (var eventDto in eventsOccurred)
            {
                // Events whose activity does not implement IProductSpecificActivity are forwarded
                // unchanged.
                var activity = eventDto.Activity as IProductSpecificActivity;
                if (activity != null)
                {
                    Log.DebugFormat("Setting product of {0} to {1}", activity, Product);
                    activity.OriginatingProduct = Product;
                }
            }
        }

        private static IStoreRecorder CreateStoreRecorderConnection(ISerializer serializer = null)
        {
            serializer = serializer ?? new CompositeSerializer(new Assembly[0]);
            try
            {
                var serverName = System.Environment.GetEnvironmentVariable("SERVER");
                if (string.IsNullOrEmpty(serverName))
                {
                    return null;
                }

                Log.DebugFormat("Getting a store recorder connection from {0}", serverName);
                return StoreRecorderAccess.GetStoreRecorder(serializer, serverName);
            }
            catch (Exception e)
            {
                Log.Warn("Exception thrown while creating connection to store recorder", e);
                return null;
            }
        }
    }
}
