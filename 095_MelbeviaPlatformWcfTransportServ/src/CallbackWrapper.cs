namespace Melbevia.Platform.WcfTransport.Server
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.Security;
    using System.Threading;

    using Melbevia.Platform.Logging;
    using Melbevia.Platform.WcfTransport.Common;

    /// <summary>
    /// The CallbackWrapper class based on typeparam TInterfaceType supports callback in any Proxy implementation.
    /// It spawns threads and waits for the callback to complete, logging an error if the client does not
    /// respond back before the timeout period
    /// </summary>
    /// <typeparam name="TInterfaceType">Callback Interface to support callback being performed</typeparam>
    public class CallbackWrapper<TInterfaceType>
    {
        /// <summary>
        /// The delegate runs once per selected client, on a pool or dedicated thread, and receives
        /// that client's callback object. Timeouts are only logged, never thrown.
        /// </summary>
        private CallbackMethodDelegate<TInterfaceType> _cbDelegate;
        /// <summary>
        /// Created lazily by the Log property on first use.
        /// </summary>
        private ILogger _logger;

        /// <summary>
        /// Constructor saves method delegate to perform callback when invoke is called
        /// </summary>
        /// <param name="cbDelegate">This delegate which takes an instance of the Callback interface is called to perform the callback</param>
        public CallbackWrapper(CallbackMethodDelegate<TInterfaceType> cbDelegate)
        {
            _cbDelegate = cbDelegate;
        }

        /// <summary>
        /// Invokes callback using default 30 second timeout for all subscribers
        /// </summary>
        public void Invoke()
        {
            // 30000 ms is the 30 second default used by every overload without a timeout argument.
            InvokeCallbacks(30000, CallbackBehavior.AllClients, true);
        }
        
        /// <summary>
        /// Invokes callback using default specified timeout for all subscribers
        /// </summary>
        /// <param name="timeoutMilliseconds">Timeout after which waiting stops and an error is logged</param>
        public void Invoke(int timeoutMilliseconds)
        {
            InvokeCallbacks(timeoutMilliseconds, CallbackBehavior.AllClients, true);
        }

        /// <summary>
        /// Invokes callback using default 30 second timeout for the originating client
        /// </summary>
        public void InvokeOriginatingClient()
        {
            InvokeCallbacks(30000, CallbackBehavior.OriginatingClient, true);
        }

        /// <summary>
        /// Invokes callback using default specified timeout for the originating client
        /// </summary>
        /// <param name="timeoutMilliseconds">Timeout after which waiting stops and an error is logged</param>
        public void InvokeOriginatingClient(int timeoutMilliseconds)
        {
            InvokeCallbacks(timeoutMilliseconds, CallbackBehavior.OriginatingClient, true);
        }

        /// <summary>
        /// Invokes callback using default 30 second timeout for any client not the originating client
        /// </summary>
        public void InvokeNotOriginatingClient()
        {
            InvokeCallbacks(30000, CallbackBehavior.NotOriginatingClient, true);
        }

        /// <summary>
        /// Invokes callback using default specified timeout for any client not the originating client
        /// </summary>
        /// <param name="timeoutMilliseconds">Timeout after which waiting stops and an error is logged</param>
        public void InvokeNotOriginatingClient(int timeoutMilliseconds)
        {
            InvokeCallbacks(timeoutMilliseconds, CallbackBehavior.NotOriginatingClient, true);
        }

        /// <summary>
        /// Invokes callback for the specific client id using default 30 second timout
        /// </summary>
        public void InvokeClient(Guid clientId)
        {
            InvokeCallback(clientId, 30000, true);
        }

        /// <summary>
        /// Invokes callback for the specific client id using the specified timout
        /// </summary>
        /// <param name="timeoutMilliseconds">Timeout after which waiting stops and an error is logged</param>
        public void InvokeClient(Guid clientId, int timeoutMilliseconds)
        {
            InvokeCallback(clientId, timeoutMilliseconds, true);
        }

        /// <summary>
        /// Invokes callback for the specific client tag using default 30 second timout
        /// </summary>
        public void InvokeClient(string clientTag)
        {
            InvokeCallback(clientTag, 30000, true);
        }

        /// <summary>
        /// Invokes callback for the specific client tag using the specified timout
        /// </summary>
        /// <param name="timeoutMilliseconds">Timeout after which waiting stops and an error is logged</param>
        public void InvokeClient(string clientTag, int timeoutMilliseconds)
        {
            InvokeCallback(clientTag, timeoutMilliseconds, true);
        }

        /// <summary>
        /// Begins an asynchronous invocation using all clients with 30 second default time out.
        /// </summary>
        /// <remarks>This method does not wait for callbacks to complete and will not return a 
        /// timeout exception.</remarks>
        public void BeginInvoke()
        {
            InvokeCallbacks(30000, CallbackBehavior.AllClients, false);
        }

        /// <summary>
        /// Begins an asynchronous invocation using all clients with specified time out.
        /// </summary>
        /// <param name="timeoutMilliseconds"></param>
        /// <remarks>This method does not wait for callbacks to complete and will not return a 
        /// timeout exception.</remarks>
        public void BeginInvoke(int timeoutMilliseconds)
        {
            InvokeCallbacks(timeoutMilliseconds, CallbackBehavior.AllClients, false);
        }

        /// <summary>
        /// Begins an asynchronous invocation using the originating client with 30 second default time out.
        /// </summary>
        /// <remarks>This method does not wait for callbacks to complete and will not return a 
        /// timeout exception.</remarks>
        public void BeginInvokeOriginatingClient()
        {
            InvokeCallbacks(30000, CallbackBehavior.OriginatingClient, false);
        }

        /// <summary>
        /// Begins an asynchronous invocation using the originating clients with specified time out.
        /// </summary>
        /// <param name="timeoutMilliseconds"></param>
        /// <remarks>This method does not wait for callbacks to complete and will not return a 
        /// timeout exception.</remarks>
        public void BeginInvokeOriginatingClient(int timeoutMilliseconds)
        {
            InvokeCallbacks(timeoutMilliseconds, CallbackBehavior.OriginatingClient, false);
        }

        /// <summary>
        /// Begins an asynchronous invocation using any client besides the originating client.
        /// </summary>
        /// <remarks>This method does not wait for callbacks to complete and will not return a 
        /// timeout exception.</remarks>
        public void BeginInvokeNotOriginatingClient()
        {
            InvokeCallbacks(30000, CallbackBehavior.NotOriginatingClient, false);
        }

        /// <summary>
        /// Begins an asynchronous invocation using any client besides the originating client with specified timeout.
        /// </summary>
        /// <param name="timeoutMilliseconds"></param>
        /// <remarks>This method does not wait for callbacks to complete and will not return a 
        /// timeout exception.</remarks>
        public void BeginInvokeNotOriginatingClient(int timeoutMilliseconds)
        {
            InvokeCallbacks(timeoutMilliseconds, CallbackBehavior.NotOriginatingClient, false);
        }

        /// <summary>
        /// Begins an asynchronous invocation using specific client id with default 30 second time out.
        /// </summary>
        /// <param name="clientId"></param>
        /// <remarks>This method does not wait for callbacks to complete and will not return a 
        /// timeout exception.</remarks>
        public void BeginInvokeClient(Guid clientId)
        {
            InvokeCallback(clientId, 30000, false);
        }

        /// <summary>
        /// Begins an asynchronous invocation using specific client id with specified time out.
        /// </summary>
        /// <param name="clientId"></param>
        /// <param name="timeoutMilliseconds"></param>
        /// <remarks>This method does not wait for callbacks to complete and will not return a 
        /// timeout exception.</remarks>
        public void BeginInvokeClient(Guid clientId, int timeoutMilliseconds)
        {
            InvokeCallback(clientId, timeoutMilliseconds, false);
        }

        /// <summary>
        /// Begins an asynchronous invocation using specific client tag with 30 second default time out.
        /// </summary>
        /// <param name="clientTag"></param>
        /// <remarks>This method does not wait for callbacks to complete and will not return a 
        /// timeout exception.</remarks>
        public void BeginInvokeClient(string clientTag)
        {
            InvokeCallback(clientTag, 30000, false);
        }

        /// <summary>
        /// Begins an asynchronous invocation using specific client tag with specified time out.
        /// </summary>
        /// <param name="clientTag"></param>
        /// <param name="timeoutMilliseconds"></param>
        /// <remarks>This method does not wait for callbacks to complete and will not return a 
        /// timeout exception.</remarks>
        public void BeginInvokeClient(string clientTag, int timeoutMilliseconds)
        {
            InvokeCallback(clientTag, timeoutMilliseconds, false);
        }

        /// <summary>
        /// Handles calling each callback behaviour as specified in parameters
        /// </summary>
        /// <param name="timeoutMilliseconds"></param>
        /// <param name="behavior"></param>
        private void InvokeCallbacks(int timeoutMilliseconds, CallbackBehavior behavior, bool waitForCallbacks)
        {
            // One event per queued callback, kept so the finally block can close every one, even
            // after a timeout or an exception.
            List<WaitHandle> threads = new List<WaitHandle>();
            try
            {
                // Read on the calling thread before any work is queued, because it comes from the
                // current operation context. Outside an operation, or without a client id header,
                // it is Guid.Empty. Then OriginatingClient matches only a subscription keyed by
                // Guid.Empty, and NotOriginatingClient matches all others.
                Guid originatingClientId = ServerTransportOperations.CurrentClientId;
                foreach (KeyValuePair<Guid,object> callback in SubscriptionManager.Instance.GetEnumerator(typeof(TInterfaceType)))
                {
                    // Null callback objects queue no work and add no handle.
                    if (callback.Value != null)
                    {
                        switch (behavior)
                        {
                            case CallbackBehavior.OriginatingClient:
                                // The cast throws InvalidCastException if the stored object is not
                                // a TInterfaceType. It is logged and rethrown below, after earlier
                                // callbacks have already been queued.
                                if (callback.Key == originatingClientId)
                                    threads.Add(QueueCallback(callback.Key, (TInterfaceType)callback.Value, waitForCallbacks));
                                break;
                            case CallbackBehavior.NotOriginatingClient:
                                if (callback.Key != originatingClientId)
                                    threads.Add(QueueCallback(callback.Key, (TInterfaceType)callback.Value, waitForCallbacks));
                                break;
                            // Covers AllClients.
                            default:
                                threads.Add(QueueCallback(callback.Key, (TInterfaceType)callback.Value, waitForCallbacks));
                                break;
                        }
                    }
                }

                // In the BeginInvoke path nothing waits, and the finally block closes the handles
                // right away; workers never set them in that case.
                if (waitForCallbacks && threads.Count > 0)
                {
                    DateTime deadline = DateTime.UtcNow.AddMilliseconds(timeoutMilliseconds);
                    // WaitHandle.WaitAll accepts at most 64 handles, so they are waited on in
                    // batches: 150 handles give batches of 64, 64 and 22.
                    for (int start = 0; start < threads.Count; start += 64)
                    {
                        WaitHandle[] handles = new WaitHandle[Math.Min(64, threads.Count - start)];
                        threads.CopyTo(start, handles, 0, handles.Length);
                        // All batches share one deadline. With a 30000 ms timeout and a first
                        // batch that takes 25000 ms, the second gets about 5000 ms; once past the
                        // deadline it gets 0 and only polls. A negative timeout such as
                        // Timeout.Infinite passes through unchanged and waits without limit.
                        int remaining = timeoutMilliseconds < 0 ? timeoutMilliseconds : Math.Max(0, (int)(deadline - DateTime.UtcNow).TotalMilliseconds);
                        if (!WaitHandle.WaitAll(handles, remaining, false))
                        {
                            Log.Error("Timeout in WaitAll during callbacks. One or more handles did not signal completion");
                            // Later batches are not waited on, and the caller still returns
                            // normally.
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Logged with the inner exception chain, then rethrown to the caller; the finally
                // block still closes all handles.
                this.LogException(e, "InvokeCallbacks");
                throw (e);
            }
            finally
            {
                // Handles are closed even if their callbacks are still running; a late Set on a
                // closed handle is swallowed in CallbackThreadProc.
                if (threads.Count > 0)
                    foreach (WaitHandle handle in threads)
                        handle.Close();
            }
        }

        /// <summary>
        /// Handles calling the callback for the client with the given id
        /// </summary>
        /// <param name="clientId"></param>
        /// <param name="timeoutMilliseconds"></param>
        private void InvokeCallback(Guid clientId, int timeoutMilliseconds, bool waitForCallback)
        {
            try
            {
                // A null callback from the lookup is passed on and simply queues nothing.
                TInterfaceType callback = (TInterfaceType)SubscriptionManager.Instance[clientId, typeof(TInterfaceType)];
                InvokeCallback(clientId, callback, timeoutMilliseconds, waitForCallback);
            }
            catch (Exception e)
            {
                this.LogException(e, "InvokeCallback");
                throw;
            }
        }

        /// <summary>
        /// Handles calling the callback for the client with the given tag
        /// </summary>
        /// <param name="clientTag"></param>
        /// <param name="timeoutMilliseconds"></param>
        private void InvokeCallback(string clientTag, int timeoutMilliseconds, bool waitForCallback)
        {
            try
            {
                CallbackInfo info = SubscriptionManager.Instance.GetCallbackInfoForClient(clientTag, typeof(TInterfaceType));
                InvokeCallback(info.ClientId, (TInterfaceType)info.CallbackObject, timeoutMilliseconds, waitForCallback);
            }
            catch (Exception e)
            {
                this.LogException(e, "InvokeCallback");
                throw;
            }
        }

        /// <summary>
        /// Handles calling a single callback and optionally waiting for it
        /// </summary>
        /// <param name="clientId"></param>
        /// <param name="callback"></param>
        /// <param name="timeoutMilliseconds"></param>
        private void InvokeCallback(Guid clientId, TInterfaceType callback, int timeoutMilliseconds, bool waitForCallback)
        {
            WaitHandle handle = null;
            try
            {
                // With a null callback no work is queued and nothing is waited on.
                if (callback != null)
                    handle = QueueCallback(clientId, callback, waitForCallback);

                // A timeout only logs. The callback keeps running, and its later Set hits the
                // closed handle, which CallbackThreadProc ignores.
                if (waitForCallback && handle != null && !handle.WaitOne(timeoutMilliseconds, false))
                    Log.Error("Timeout in Wait during callback. The callback handle did not signal completion");

            }
            catch (Exception e)
            {
                this.LogException(e, "InvokeCallback");
                throw;
            }
            finally
            {
                if (handle != null)
                    handle.Close();
            }
        }

        /// <summary>
        /// Handles logging exceptions, including logging inner exceptions
        /// </summary>
        /// <param name="e"></param>
        private void LogException(Exception e, string message)
        {
            // Only messages are logged, one line per level of the InnerException chain; stack
            // traces are not.
            if (e != null)
            {
                Log.Error("Exception in {0}: {1}", message, e.Message);
                Exception inner = e.InnerException;
                while (inner != null)
                {
                    Log.Error("InnerException in {0}: {1}", message, inner.Message);
                    inner = inner.InnerException;
                }
            }
        }

        /// <summary>
        /// Queues a threadpool thread to perform a single callback
        /// A thread is spawned if the thread pool is about to run out of threads
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private WaitHandle QueueCallback(Guid key, TInterfaceType value, bool waitForCallbacks)
        {
            int workerThreads = 0;
            int completionPortThreads = 0;
            // Snapshot of free pool worker threads, used only to choose between the pool and a
            // dedicated thread.
            ThreadPool.GetAvailableThreads(out workerThreads,out completionPortThreads);
            Log.Debug("About to queue callback for interface {0}, client {1}, workerThreads={2}", value, key.ToString(), workerThreads);
    
            // Starts unsignaled. The worker sets it when the callback finishes or fails, and the
            // caller owns and closes it.
            ManualResetEvent mre = new ManualResetEvent(false);
            try
            {
                // With more than 15 free workers the callback goes to the pool. At 15 or fewer, a
                // dedicated thread runs it, so slow callbacks do not take the last pool threads.
                if (workerThreads > 15)
                {
                    // A false return is only logged. The returned event is then never set, so a
                    // waiting caller runs into its timeout.
                    if (!ThreadPool.QueueUserWorkItem(new WaitCallback(this.CallbackThreadProc), new CallbackParameters(key, value, mre, waitForCallbacks)))
                        Log.Error("QueueUserWorkItem returned false for interface {0}, client {1}", value, key.ToString());
                }
                else
                {
                    Log.Warn("QueueCallback - Thread pool count is getting low ({0}). Spawning thread to handle callback.", workerThreads);
                    // A new Thread is a foreground thread by default, so it keeps the process
                    // alive until the callback returns.
                    Thread thread = new Thread(new ParameterizedThreadStart(this.CallbackThreadProc));
                    thread.Start(new CallbackParameters(key, value, mre, waitForCallbacks));                    
                }

                ThreadPool.GetAvailableThreads(out workerThreads, out completionPortThreads);
                Log.Debug("Queued callback for interface {0}, client {1}, workerThreads={2}", value, key.ToString(), workerThreads);

            }
            catch (Exception e)
            {
                this.LogException(e, "QueueCallback");
                throw (e);
            }
            
            return mre;
        }

        /// <summary>
        /// Threadpool thread proc that actually performs the callback
        /// If an exception is detected, the client subscription so far is removed since there is a problem with that callback client
        /// </summary>
        /// <param name="data"></param>
        private void CallbackThreadProc(object data)
        {
            CallbackParameters parms = data as CallbackParameters;
            if (parms != null)
            {
                try
                {
                    int workerThreads = 0;
                    int completionPortThreads = 0;
                    ThreadPool.GetAvailableThreads(out workerThreads, out completionPortThreads);
                    Log.Debug("About to invoke callback for interface {0}, client {1}, workerThreads={2}", parms.Callback, parms.ClientId.ToString(), workerThreads);

                    // Any exception from the delegate is caught below and unsubscribes this
                    // client.
                    this._cbDelegate(parms.Callback);

                    ThreadPool.GetAvailableThreads(out workerThreads, out completionPortThreads);
                    Log.Debug("Returned from callback for interface {0}, client {1}, workerThreads={2}", parms.Callback, parms.ClientId.ToString(), workerThreads);

                }
                catch (Exception e)
                {
                    this.LogException(e, "CallbackThreadProc");
                    // If anything goes wrong, delete the client
                    lock (SubscriptionManager.Instance)
                        SubscriptionManager.Instance.RemoveClient(parms.ClientId);
                }
                finally
                {
                    try
                    {
                        // Set only when a caller waits; in the BeginInvoke path the caller has
                        // already closed the event.
                        if (parms.WaitForCallbacks)
                            parms.Wait.Set();
                    }
                    catch
                    {
                        // There are cases where the "caller" cannot process the wait set completion as, for example,
                        // if the WaitOne() times out in the calling thread.  There this catch(){} block handles that
                        // exception of set'ing a stale event handle
                    }
                }
            }
        }

        #region Private class to support thread passing parameters
        /// <summary>
        /// Bundles the per-callback state because WaitCallback and ParameterizedThreadStart each
        /// pass a single object.
        /// </summary>
        private class CallbackParameters
        {
            public bool WaitForCallbacks
            {
                get { return _waitForCallbacks; }
                set { _waitForCallbacks = value; }
            }
            private bool _waitForCallbacks;
            private Guid _clientId;
            private TInterfaceType _callback;
            private ManualResetEvent _wait;
            public CallbackParameters(Guid clientId, TInterfaceType callback, ManualResetEvent wait, bool waitForCallbacks)
            {
                this._clientId = clientId;
                this._callback = callback;
                this._wait = wait;
                this._waitForCallbacks = waitForCallbacks;
            }
            public Guid ClientId
            {
                get { return _clientId; }
                set { _clientId = value; }
            }
            public TInterfaceType Callback
            {
                get { return _callback; }
                set { _callback = value; }
            }
            public ManualResetEvent Wait
            {
                get { return _wait; }
                set { _wait = value; }
            }
        }
        #endregion

        /// <summary>
        /// Initiates the logger as needed
        /// </summary>
        private ILogger Log
        {
            get 
            {
                if (_logger == null)
                    _logger = LoggingFactory.GetLogger();
                return _logger;
            }
        }

        // Type of callback operations available
        private enum CallbackBehavior
        {
            AllClients,
            OriginatingClient,
            NotOriginatingClient
        }

    }
}
