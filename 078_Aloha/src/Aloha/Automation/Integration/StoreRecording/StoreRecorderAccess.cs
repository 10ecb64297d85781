/*
 * Runs one action against a Store Recorder reached through a remoting client on the StoreRecorder
 * channel port, using a 30-second send timeout and a 20-second receive timeout. The result is true
 * only when a recorder object was obtained and the action finished without throwing. Any exception
 * from the action is logged and turned into false instead of being passed to the caller.
 */
using System;
using Aloha.Automation.Integration.Remoting;
using Aloha.Automation.Integration.Serialization;
using log4net;

namespace Aloha.Automation.Integration.StoreRecording
{
    public static class StoreRecorderAccess
    {
        static readonly ILog Log = LogManager.GetLogger(typeof(StoreRecorderAccess));

        /// <summary>
        /// Public and not readonly, so replacing the channel also changes the port GetStoreRecorder
        /// connects to.
        /// </summary>
        public static Channel StoreRecorderChannel = new Channel("StoreRecorder", 8195);
        static readonly TimeSpan SendTimeout = TimeSpan.FromSeconds(30.0);
        static readonly TimeSpan ReceiveTimeout = TimeSpan.FromSeconds(20.0);

        public static bool PerformActionOnRemotedStoreRecorder(ISerializer serializer, string shortDescription, 
                                                               Action<IStoreRecorder>action, string machineName = "localhost")
        {
            Log.DebugFormat("{0} the Store Recorder", shortDescription);
            var storeRecorder = GetStoreRecorder(serializer, machineName);

            if (storeRecorder != null)
            {
                try
                {
                    action(storeRecorder);
                }
                catch (Exception ex)
                {
                    // Catching every exception means the caller sees only false; the cause is
                    // visible only in the error log.
                    Log.Error(string.Format("Could not perform action {0} on remoted store recorder because of an unexpected exception", shortDescription), ex);
                    return false;
                }
                Log.DebugFormat("{0} of Store Recorder is complete", shortDescription);
            }
            else
            {
                Log.InfoFormat("Store Recorder could not be found, so {0} could not occur", shortDescription);
                return false;
            }
            return true;
        }

        internal static IStoreRecorder GetStoreRecorder(ISerializer serializer, string machineName = "localhost")
        {
            int port = StoreRecorderChannel.Port;

            // A new client and adapter are built on every call; nothing is cached or reused
            // between calls.
            var client = Client.CreateClient(serializer, machineName, port, SendTimeout, ReceiveTimeout);
            return new StoreRecorderClientAdapter(client);
        }
    }
}
