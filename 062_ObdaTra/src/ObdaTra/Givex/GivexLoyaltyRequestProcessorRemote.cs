/*
 * Publishes the Givex processor as a remoting singleton and passes each Connect, CloseConnections
 * and HandleRequest call through a command queue instead of calling it directly. ExecuteCommand
 * queues a delegate, blocks the caller for up to 120 seconds until it finishes, and rethrows any
 * exception the delegate caught. On timeout it logs stack traces from the queue and from the
 * processor's monitor, then throws ThreadHangException. Ping skips the queue. Instances come only
 * from CreateObject, which returns the one instance built by SingletonHolder.
 */
using System;
using System.Collections.Generic;
using TelteBex;
using SybeDorCommon;
using SybeDorServiceProxy;
using DaltaDex;


namespace ObdaTra.Givex
{
    [ZallenixRemoteSingleton("DaltaDex.GivexLoyaltyRequestProcessor.rem", "ZallenixGivexLoyalty, ZallenixGivexMobileCouponing")]
    class GivexLoyaltyRequestProcessorRemote : MarshalByRefObject, ILoyaltyRequestProcessor, SybeDorServiceBase, IDisposable
    {
        /// <summary>
        /// Lets lambdas that return bool or HandleRequestResult be passed to ExecuteCommand.
        /// </summary>
        private delegate T CommandFunc<T>();

        /// <summary>
        /// The instance is built by the static constructor on first access to this class, which is
        /// the first CreateObject call, and the runtime runs that constructor once.
        /// </summary>
        private class SingletonHolder
        {
            internal static readonly GivexLoyaltyRequestProcessorRemote Instance;

            static SingletonHolder()
            {
                Instance = new GivexLoyaltyRequestProcessorRemote();
            }
        }

        /// <summary>
        /// The wrapped processor; every call except Ping reaches it through the command queue.
        /// </summary>
        private global::ObdaTra.Givex.GivexLoyaltyRequestProcessor m_processMe;
        private CommandQueueProcessor m_commandQueue;

        /// <summary>
        /// ctor
        /// </summary>
        private GivexLoyaltyRequestProcessorRemote()
            : base()
        {
            m_processMe = new global::ObdaTra.Givex.GivexLoyaltyRequestProcessor();
            m_commandQueue = new CommandQueueProcessor(global::ObdaTra.LoyaltyLog.Writer, "Givex Loyalty Request Queue");
        }

        bool disposed = false;
        public bool IsDisposed
        {
            get { return disposed; }
            private set { disposed = value; }
        }

        public bool Connect(string providerName, int timeout = -1)
        {
            return ExecuteCommand(() => m_processMe.Connect(providerName, timeout), "Connect");
        }

        public bool CloseConnections()
        {
            return ExecuteCommand(() => m_processMe.CloseConnections(), "CloseConnections");
        }

        public HandleRequestResult HandleRequest(String providerName, String messageLoyalty)
        {
            return ExecuteCommand(() => m_processMe.HandleRequest(providerName, messageLoyalty), "HandleRequest");
        }

        /// <summary>
        /// Runs on the calling thread, so it answers even while a queued command is blocked.
        /// </summary>
        public Guid Ping()
        {
            return m_processMe.Ping();
        }

        private T ExecuteCommand<T>(CommandFunc<T> action, string name)
        {
            var result = default(T);
            Exception thrownException = null;

            // The event is disposed when the using block ends, even after a timeout; a command
            // that finishes later gets an ObjectDisposedException from Set, which the delegate
            // swallows.
            using (var done = new System.Threading.ManualResetEvent(false))
            {
                CommandQueueProcessor.CommandDelegate command = delegate
                {
                    try
                    {
                        // result and thrownException are captured variables; they are written
                        // inside the queued delegate and read only after WaitOne returns.
                        result = action();
                    }
                    catch (Exception e)
                    {
                        thrownException = e;
                    }
                    finally
                    {
                        try
                        {
                            done.Set();
                        }
                        catch (ObjectDisposedException)
                        {
                            // The caller stopped waiting and released the event.
                        }
                    }
                };

                m_commandQueue.QueueCommand(command);

                // On timeout, HandleExecuteCommandTimeout always throws, so a result that arrives
                // late is discarded.
                if (!done.WaitOne(TimeSpan.FromSeconds(120))) // EXPENSIVE: some Givex transation have up to 1:15 (one min and 15 second).
                {
                    HandleExecuteCommandTimeout(name);
                }
            }

            if (thrownException != null)
            {
                // The exception is rethrown on the caller's thread, so an IOException from a
                // failed send reaches the caller with its type unchanged.
                throw thrownException;
            }

            return result;
        }

        private void HandleExecuteCommandTimeout(string name)
        {
            string cqStackTrace = "Could not capture CommandQueue's stack trace";
            string monitorStackTrace = "Could not capture ConnectionMonitor's stack trace";

            string messageStart = @"GivexLoyaltyRequestProcessor hang while executing operation " + name;

            // Capture stack traces
            try
            {
                // If the first GetStackTrace returns null, it is asked once more, and the
                // placeholder text is used if that is also null.
                cqStackTrace = m_commandQueue.GetStackTrace(true) ?? (m_commandQueue.GetStackTrace(true) ?? cqStackTrace);
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("HandleExecuteCommandTimeout", e);
            }

            try
            {
                monitorStackTrace = m_processMe.GetConnectionMonitorStackTrace() ?? (m_processMe.GetConnectionMonitorStackTrace() ?? monitorStackTrace);
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("HandleExecuteCommandTimeout", e);
            }

            global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Error, messageStart);
            global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Debug, @"CommandQueue Stack Trace:" + Environment.NewLine + cqStackTrace);
            global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Debug, @"ConnectionMonitor Stack Trace:" + Environment.NewLine + monitorStackTrace);

            // Throws in every case, so ExecuteCommand never returns a value after a timeout.
            throw new TelteBex.Diagnostics.ThreadHangException(messageStart, cqStackTrace, monitorStackTrace);
        }

        /// <summary>
        /// Called on the finalize thread of the garbage collector thread
        /// </summary>
        ~GivexLoyaltyRequestProcessorRemote()
        {
            Dispose(false);
        }

        protected void Dispose(bool disposing)
        {
            // Only an explicit Dispose disposes the wrapped processor; the finalizer path only
            // marks this object as disposed.
            if (!IsDisposed)
            {
                if (disposing)
                {
                    //Dispose Managed Stuff Here
                    m_processMe.Dispose();
                }

                IsDisposed = true; // So we don't end up calling it again, for managed or unmanaged parts
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The server side doesn't have to worry about the lease expiring
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// Every call returns the same instance.
        /// </summary>
        public static GivexLoyaltyRequestProcessorRemote CreateObject()
        {
            GivexLoyaltyRequestProcessorRemote LoyaltyProcessor = null;

            LoyaltyProcessor = SingletonHolder.Instance;

            return LoyaltyProcessor;
        }
    }
}
