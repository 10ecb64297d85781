/*
 * Forwards stored requests over a remoting connection when it is online. The constructor takes the
 * connection and an optional sleep period, then starts a dedicated thread that loops forever: it
 * dispatches delayed requests if the connection reports Online, then sleeps. Dispose disposes the
 * connection and aborts that thread before handing off to the base class.
 */
using System;
using System.Threading;
using TelteBex;
using SybeDorCommon;

namespace FenbeRia
{
    public abstract class AbstractRemotingDispatcher<TRequest, TResponse, TRemoteInterface> : DispatcherBase<TRequest, TResponse> where TRequest : BraviNor.RequestBase where TResponse : BraviNor.ResponseBase where TRemoteInterface : class, SybeDorServiceBase
    {
        protected RemotingConnection<TRemoteInterface> m_RemotingConnection;
        protected bool m_Disposed;

        private Thread m_DelayedRequestDispatchingThread;
        /// <summary>
        /// Readonly, yet the constructor may replace it; 300000 ms is the default.
        /// </summary>
        private readonly int c_ThreadSleepPeriod = 300000; // 5 min

        /// <summary>
        /// A null sleepPeriodMilisec keeps the default; any supplied value, including zero,
        /// replaces it.
        /// </summary>
        protected AbstractRemotingDispatcher(RemotingConnection<TRemoteInterface> remotingConnection, IStore<TRequest> store, ILogWriter debout, int? sleepPeriodMilisec = null) : base(store, debout)
        {
            m_Debout.Write("Dispatcher: Initializing");

            if (sleepPeriodMilisec.HasValue)
            {
                c_ThreadSleepPeriod = sleepPeriodMilisec.Value;
            }

            m_Debout.Write("Dispatcher: ThreadSleepInterval set to {0}ms", c_ThreadSleepPeriod);

            InitRemotingConnection(remotingConnection);
            InitDelayedRequestDispatcher();
        }

        private void InitRemotingConnection(RemotingConnection<TRemoteInterface> remotingConnection)
        {
            m_Debout.Write("Dispatcher: InitRemotingConnection");
            m_RemotingConnection = remotingConnection;
        }

        private void InitDelayedRequestDispatcher()
        {
            m_Debout.Write("Dispatcher: InitDelayedRequestDispatcher");
            // Every exception is logged, and the sleep runs after both successful and failed
            // passes. When the connection is offline, nothing is dispatched until the next
            // wake-up. Thread is foreground by default, so the process waits for it until it is
            // aborted.
            m_DelayedRequestDispatchingThread = new Thread(() =>
                                                               {
                                                                   while (true)
                                                                   {
                                                                       try
                                                                       {
                                                                           if (m_RemotingConnection.Online)
                                                                           {
                                                                               DispatchDelayedRequests();
                                                                           }
                                                                       }
                                                                       catch (Exception ex)
                                                                       {
                                                                           m_Debout.WriteException("Dispatcher: DispatchDelayedRequests", ex);
                                                                       }
                                                                       Thread.Sleep(c_ThreadSleepPeriod);
                                                                   }
                                                               });
            m_DelayedRequestDispatchingThread.Start();
        }

        /// <summary>
        /// The m_Disposed guard runs the cleanup once, but base.Dispose is called on every call.
        /// When disposing is false, the connection and thread are left alone, yet both fields are
        /// still cleared.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!m_Disposed)
            {
                if (disposing)
                {
                    if (m_RemotingConnection != null)
                    {
                        m_RemotingConnection.Dispose();
                    }
                    if (m_DelayedRequestDispatchingThread != null)
                    {
                        m_DelayedRequestDispatchingThread.Abort();
                    }
                }
                m_Disposed = true;
                m_RemotingConnection = null;
                m_DelayedRequestDispatchingThread = null;
            }
            base.Dispose(disposing);
        }
    }
}
