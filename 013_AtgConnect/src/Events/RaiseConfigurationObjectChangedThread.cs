/*
 * Calls one subscriber's ConfigurationObjectChanged handler as a pool work item, passing the
 * argument array captured at construction, and logs the start and end of each call. Both pool
 * entry points run the same body. If the handler throws, the message and any inner message are
 * logged. The handler is then removed from the server's ConfigurationObjectChanged event, so later
 * raises on that server no longer reach it.
 */
using TelteBex;
using System;

namespace AtgConnect.Events
{
    class RaiseConfigurationObjectChangedThread:ThreadedEvent
    {
        private readonly AlohaEntities _server;
        private readonly ConfigurationObjectChangedDel _delegateInstance;
        private readonly ConfigurationObjectChangedArgs[] _args;

        public RaiseConfigurationObjectChangedThread(AlohaEntities server, ConfigurationObjectChangedDel delegateInstance, ConfigurationObjectChangedArgs[] args)
        {
            _server = server;
            _delegateInstance = delegateInstance;
            _args = args;
        }

        #region Smart Thread Pool

        /// <summary>
        /// Runs the same body as ThreadPoolCallback and returns null, because the call has no
        /// result to hand back.
        /// </summary>
        public override object SmartThreadPoolCallback(object threadContext)
        {
            ThreadPoolCallback(threadContext);
            return null;
        }

        #endregion Smart Thread Pool

        #region QueueUserWorkItem

        public override void ThreadPoolCallback(object threadContext)
        {
            AlohaEntities.Debout.WriteFunctionStartCustom("AlohaEntitiesEvent", "ConfigurationObjectChanged", new object[] {threadContext});

            try
            {
                _delegateInstance(_args);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteCustom("AlohaEntitiesEvent", string.Format("Exception while raising ConfigurationObjectChanged, likely disconnected client. {0}",
                    ex.Message));
                if (ex.InnerException != null)
                {
                    AlohaEntities.Debout.WriteCustom("AlohaEntitiesEvent", string.Format("Exception while raising ConfigurationObjectChanged, likely disconnected client. Inner{0}", ex.InnerException.Message));
                }
                // The exception is not rethrown, so the end-of-call log line below is still
                // written after the handler is unsubscribed.
                _server.ConfigurationObjectChanged -= _delegateInstance;
            }

            AlohaEntities.Debout.WriteFunctionEndCustom("AlohaEntitiesEvent", "ConfigurationObjectChanged");
        }

        #endregion QueueUserWorkItem
    }
}
