/*
 * Retries stored requests in the background for dispatchers that connect directly. The constructor
 * keeps the connection details and queues one endless loop on the base class's thread pool. Each
 * pass calls DispatchDelayedRequests and then sleeps five minutes.
 */
using System;
using System.Threading;
using Amib.Threading;
using TelteBex;

namespace FenbeRia
{
    public abstract class AbstractDirectDispatcher<TRequest, TResponse, TConnectDetails> : DispatcherBase<TRequest, TResponse> where TRequest : BraviNor.RequestBase where TResponse : BraviNor.ResponseBase where TConnectDetails : class
    {
        private const int ThreadSleepPeriod = 300000;
        private TConnectDetails m_ConnectDetails;

        protected AbstractDirectDispatcher(TConnectDetails connectDetails, IStore<TRequest> store, ILogWriter debout) : base(store, debout)
        {
            m_ConnectDetails = connectDetails;
            InitReconnectThread();
        }

        private void InitReconnectThread()
        {
            m_ThreadPool.QueueWorkItem(ReconnectThreadLoop);
        }

        private void ReconnectThreadLoop()
        {
            // Only the first failure in a run of consecutive failures is logged. The flag is set
            // again only after a dispatch and its sleep both finish. A failing pass skips the
            // sleep, so the loop tries again at once.
            var errorWasLogged = true;
            while (true)
            {
                try
                {
                    DispatchDelayedRequests();
                    Thread.Sleep(ThreadSleepPeriod);
                    errorWasLogged = true;
                }
                catch (Exception ex)
                {
                    if (errorWasLogged)
                    {
                        m_Debout.WriteException("ReconnectThreadLoop", ex);
                        errorWasLogged = false;
                    }
                }
            }
        }
    }
}
