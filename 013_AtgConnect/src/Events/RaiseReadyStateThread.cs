/*
 * Calls one subscriber's ReadyStateChanged handler with its captured arguments as a pool work
 * item, logging the start and end of the call. When the handler throws, the message and any inner
 * message are logged. A full exception dump is added only while the ReadyStateChangedException
 * custom log switch is on. The handler is then removed from the server's ReadyStateChanged event,
 * so it is not called on later raises.
 */
using System;
using TelteBex;

namespace AtgConnect.Events
{
    internal class RaiseReadyStateThread : ThreadedEvent
    {
        private AlohaEntities _server;
        private ReadyStateChangedDel _delegate;
        private ReadyStateChangedArgs _args;
        public RaiseReadyStateThread(AlohaEntities server, ReadyStateChangedDel delegateInstance, ReadyStateChangedArgs args)
        {
            _server = server;
            _delegate = delegateInstance;
            _args = args;
        }

        #region Smart Thread Pool
        /// <summary>
        /// Adapter for the smart thread pool: runs ThreadPoolCallback and returns null because
        /// there is no result.
        /// </summary>
        public override object SmartThreadPoolCallback(object threadContext)
        {
            ThreadPoolCallback(threadContext);
            return null;
        }
        #endregion

        #region QueueUserWorkItem
        public override void ThreadPoolCallback(object threadContext)
        {
            AlohaEntities.Debout.WriteFunctionStartCustom("AlohaEntitiesEvent", "ReadyStateChanged", new object[] { threadContext });
            try
            {
                this._delegate(_args);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteCustom("AlohaEntitiesEvent", string.Format("Exception while raising ReadyStateChanged, likely disconnected client. {0}", ex.Message));
                if (ex.InnerException != null)
                {
                    AlohaEntities.Debout.WriteCustom("AlohaEntitiesEvent", string.Format("Exception while raising ReadyStateChanged, likely disconnected client. Inner{0}", ex.InnerException.Message));
                }
                if (AlohaEntities.Debout.IsCustomDeboutOn("ReadyStateChangedException"))
                 {
                    AlohaEntities.Debout.WriteException("ReadyStateChanged.ThreadPoolCallback", ex, "ThreadPoolCallback", 45  /*line number*/);
                }
                // Removal comes after the logging and the exception is swallowed, so the
                // end-of-call log line still runs.
                _server.ReadyStateChanged -= _delegate;
            }
            AlohaEntities.Debout.WriteFunctionEndCustom("AlohaEntitiesEvent", "ReadyStateChanged");
        }
        #endregion
    }
}
