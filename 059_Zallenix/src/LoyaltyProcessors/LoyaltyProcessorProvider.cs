namespace LoyaltyProcessors
{
    using System;
    using App.PosConfiguration;
    using TelteBex;
    using DaltaDex;

    /// <summary>
    /// Represents a client communication interface for the loyalty processor.
    /// </summary>
    internal class LoyaltyProcessorProvider : App.RequestHosting.IRequestProcessorHost
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LoyaltyProcessorProvider"/> class.
        /// </summary>
        /// <param name="debugLog">
        /// The debug log to use.
        /// </param>
        /// <param name="config">
        /// The configuration.
        /// </param>
        /// <param name="maxThreads">
        /// The max Threads.
        /// </param>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown as follows:
        /// <list type="Bullet">
        /// <item><c>debugLog</c> is null (Nothing in Visual Basic)</item>
        /// </list>
        /// </exception>
        public LoyaltyProcessorProvider(ILogWriter debugLog, IPosConfiguration config, int maxThreads)
        {
            // Only debugLog is checked because every method writes to it directly. config may be
            // null; Initialize tests it before use.
            if (debugLog == null)
            {
                throw new ArgumentNullException("debugLog");
            }

            this.debugLog = debugLog;
            this.config = config;
            this.maxThreads = maxThreads;
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when we are no longer able to talk the to the back-end application.
        /// </summary>
        public event RemotingConnection<ILoyaltyRequestProcessor>.WentOfflineEventHandler WentOffline
        {
            // Lock-free subscribe: snapshot the field, build the combined delegate, then swap it
            // in only if the field still holds the snapshot. This keeps a handler from being lost
            // when two threads subscribe at once.
            add
            {
                RemotingConnection<ILoyaltyRequestProcessor>.WentOfflineEventHandler wentOfflineEventHandler;
                RemotingConnection<ILoyaltyRequestProcessor>.WentOfflineEventHandler newWentOfflineEventHandler;
                RemotingConnection<ILoyaltyRequestProcessor>.WentOfflineEventHandler combinedEventHandler;

                wentOfflineEventHandler = this.wentOffline;

                do
                {
                    newWentOfflineEventHandler = wentOfflineEventHandler;
                    combinedEventHandler = (RemotingConnection<ILoyaltyRequestProcessor>.WentOfflineEventHandler)Delegate.Combine(newWentOfflineEventHandler, value);
                    // CompareExchange returns the value the field held before the call. If that
                    // differs from the snapshot, another thread changed the list in between, so
                    // the loop retries with the newer value.
                    wentOfflineEventHandler = System.Threading.Interlocked.CompareExchange(ref this.wentOffline, combinedEventHandler, newWentOfflineEventHandler);
                }
                while (wentOfflineEventHandler != newWentOfflineEventHandler);
            }

            // Same retry loop as add. Delegate.Remove drops the last occurrence of value, and
            // removing a handler that is not present leaves the list unchanged.
            remove
            {
                RemotingConnection<ILoyaltyRequestProcessor>.WentOfflineEventHandler wentOfflineEventHandler;
                RemotingConnection<ILoyaltyRequestProcessor>.WentOfflineEventHandler newWentOfflineEventHandler;
                RemotingConnection<ILoyaltyRequestProcessor>.WentOfflineEventHandler reducedEventHandler;

                wentOfflineEventHandler = this.wentOffline;

                do
                {
                    newWentOfflineEventHandler = wentOfflineEventHandler;
                    reducedEventHandler = (RemotingConnection<ILoyaltyRequestProcessor>.WentOfflineEventHandler)Delegate.Remove(newWentOfflineEventHandler, value);
                    wentOfflineEventHandler = System.Threading.Interlocked.CompareExchange(ref this.wentOffline, reducedEventHandler, newWentOfflineEventHandler);
                }
                while (wentOfflineEventHandler != newWentOfflineEventHandler);
            }
        }

        /// <summary>
        /// Occurs when we are once again able to talk the to the back-end application.
        /// </summary>
        public event RemotingConnection<ILoyaltyRequestProcessor>.BackOnlineEventHandler BackOnline
        {
            // Same compare-and-swap subscribe pattern as WentOffline, applied to the back-online
            // field.
            add
            {
                RemotingConnection<ILoyaltyRequestProcessor>.BackOnlineEventHandler backOnlineEventHandler;
                RemotingConnection<ILoyaltyRequestProcessor>.BackOnlineEventHandler newinitializeEventHandler;
                RemotingConnection<ILoyaltyRequestProcessor>.BackOnlineEventHandler combinedEventHandler;

                backOnlineEventHandler = this.backOnline;

                do
                {
                    newinitializeEventHandler = backOnlineEventHandler;
                    combinedEventHandler = (RemotingConnection<ILoyaltyRequestProcessor>.BackOnlineEventHandler)Delegate.Combine(newinitializeEventHandler, value);
                    backOnlineEventHandler = System.Threading.Interlocked.CompareExchange(ref this.backOnline, combinedEventHandler, newinitializeEventHandler);
                }
                while (backOnlineEventHandler != newinitializeEventHandler);
            }

            remove
            {
                RemotingConnection<ILoyaltyRequestProcessor>.BackOnlineEventHandler backOnlineEventHandler;
                RemotingConnection<ILoyaltyRequestProcessor>.BackOnlineEventHandler newinitializeEventHandler;
                RemotingConnection<ILoyaltyRequestProcessor>.BackOnlineEventHandler reducedEventHandler;

                backOnlineEventHandler = this.backOnline;

                do
                {
                    newinitializeEventHandler = backOnlineEventHandler;
                    reducedEventHandler = (RemotingConnection<ILoyaltyRequestProcessor>.BackOnlineEventHandler)Delegate.Remove(newinitializeEventHandler, value);
                    backOnlineEventHandler = System.Threading.Interlocked.CompareExchange(ref this.backOnline, reducedEventHandler, newinitializeEventHandler);
                }
                while (backOnlineEventHandler != newinitializeEventHandler);
            }
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// 
        /// <remarks>
        /// Creates the remoting connection to the back-end processor and
        /// starts monitoring it. The monitor raises the went-offline and
        /// back-online notifications whenever the connection state changes.
        /// </remarks>
        public void Initialize()
        {
            this.debugLog.WriteFunctionStart("LoyaltyProcessorProvider.Initialize");

            try
            {
                this.connection = new RemotingConnection<ILoyaltyRequestProcessor>("DaltaDex.EMN8LoyaltyRequestProcessor.rem", 8899, this.debugLog);
                // Both handlers are attached before StartMonitor, so the first state change the
                // monitor reports already reaches this class.
                this.connection.WentOffline += new RemotingConnection<ILoyaltyRequestProcessor>.WentOfflineEventHandler(this.OnConnectionWentOffline);
                this.connection.BackOnline += new RemotingConnection<ILoyaltyRequestProcessor>.BackOnlineEventHandler(this.OnConnectionBackOnline);

                // Without configuration the connection keeps its own polling intervals.
                if (this.config != null)
                {
                    this.connection.OnlineSleepTime = this.config.RemoteConnStatusOnlineSleepTime;
                    this.connection.OfflineSleepTime = this.config.RemoteConnStatusOfflineSleepTime;
                }

                // Any failure in this block is logged and swallowed, so callers never see an
                // exception. IsReady is the way to learn whether the link came up.
                this.connection.StartMonitor();
            }
            catch (Exception ex)
            {
                this.debugLog.WriteException("LoyaltyProcessorProvider.Initialize", ex, "Initialize", 98);
            }

            this.debugLog.WriteFunctionEnd("LoyaltyProcessorProvider.Initialize");
        }

        /// <summary>
        /// Initializes the entities.
        /// </summary>
        /// <returns>True if connected.</returns>
        /// 
        /// <remarks>
        /// This will always return true if nothing when wrong connecting to the
        /// back-end machine. 
        /// </remarks>
        private bool InitEntities()
        {
            // A processor is acquired only when none is held. If one is already stored, the method
            // returns true without checking the link.
            if (this.GetProcessor() == null)
            {
                this.debugLog.Write("Using LoyaltyRequestProcessor on terminal {0}", this.connection.ServerAddress);

                try
                {
                    // Checked before reading Remote, so an offline link yields false rather than
                    // an exception.
                    if (!this.connection.Online)
                    {
                        this.debugLog.Write("LoyaltyRequestProcessor is not on-line");
                        return false;
                    }

                    this.SetProcessor(this.connection.Remote);

                    // The processor is stored before Connect. If Connect throws, the catch must
                    // clear it; otherwise a processor without a session would stay set and later
                    // calls would skip connecting.
                    this.GetProcessor().Connect("JALLAREL", -1);
                }
                catch (Exception ex)
                {
                    this.debugLog.WriteException("InitEntities() threw while trying to connect to LoyaltyRequestProcessor", ex, "InitEntities", 122);
                    this.SetProcessor(null);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Called when back online.
        /// </summary>
        /// <param name="context">
        /// The context.
        /// </param>
        private void OnConnectionBackOnline(object context)
        {
            this.debugLog.WriteFunctionStart("LoyaltyProcessorProvider.OnConnectionBackOnline");

            try
            {
                // Subscribers hear back-online only after the processor session is in place. If
                // InitEntities fails, the event is not raised at all.
                if (this.InitEntities() && this.backOnline != null)
                {
                    this.backOnline(context);
                }
            }
            catch (Exception ex)
            {
                this.debugLog.WriteException("LoyaltyProcessorProvider.OnConnectionBackOnline", ex, "OnConnectionBackOnline", 180);
            }

            this.debugLog.WriteFunctionEnd("LoyaltyProcessorProvider.OnConnectionBackOnline");
        }

        /// <summary>
        /// Occurs when went offline.
        /// </summary>
        /// <param name="context">
        /// The context.
        /// </param>
        private void OnConnectionWentOffline(object context)
        {
            this.debugLog.WriteFunctionStart("LoyaltyProcessorProvider.OnConnectionWentOffline");

            try
            {
                // The processor is cleared before notifying, so handlers see GetProcessor return
                // null. This also makes the next back-online call Connect again.
                this.SetProcessor(null);

                // A handler that throws stops the rest of the invocation list. The exception is
                // logged here and does not reach the connection raising the event.
                if (this.wentOffline != null)
                {
                    this.wentOffline(context);
                }
            }
            catch (Exception ex)
            {
                this.debugLog.WriteException("LoyaltyProcessorProvider.OnConnectionWentOffline", ex, "OnConnectionWentOffline", 221);
            }

            this.debugLog.WriteFunctionEnd("LoyaltyProcessorProvider.OnConnectionWentOffline");
        }

        #endregion


        #region Properties

        /// <summary>
        /// Gets the loyalty request processor.
        /// </summary>
        /// 
        /// <value>The loyalty request processor.</value>
        public ILoyaltyRequestProcessor GetProcessor()
        {
            // Returns null before the first successful back-online and after each went-offline.
            return this.processor;
        }

        /// <summary>
        /// Sets the loyalty request processor.
        /// </summary>
        /// 
        /// <value>The loyalty request processor.</value>
        private void SetProcessor(ILoyaltyRequestProcessor value)
        {
            this.processor = value;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is connected.
        /// </summary>
        /// 
        /// <value>
        /// <c>true</c> if this instance is connected; otherwise, <c>false</c>.
        /// </value>
        public bool GetIsStarted()
        {
            return this.isStarted;
        }

        /// <summary>
        /// Sets a value indicating whether this instance is connected.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is connected; otherwise, <c>false</c>.
        /// </value>
        private void SetIsStarted(bool value)
        {
            this.isStarted = value;
        }

        /// <summary>
        /// Gets a value indicating whether we are connected to a remote
        /// processor or not.
        /// </summary>
        /// <value>
        /// <c>true</c> if online; otherwise, <c>false</c>.
        /// </value>
        public bool IsReady()
        {
            // Reports only the link state, not whether a processor session exists. If reading
            // Online throws, that counts as not ready.
            try
            {
                return (this.connection != null) && this.connection.Online;
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #region Private fields

        /// <summary>
        /// The remoting connection to the back-end processor.
        /// </summary>
        private RemotingConnection<ILoyaltyRequestProcessor> connection;

        /// <summary>
        /// The debug log to use.
        /// </summary>
        private ILogWriter debugLog;

        /// <summary>
        /// The configuration.
        /// </summary>
        private IPosConfiguration config;

        /// <summary>
        /// The max Threads.
        /// </summary>
        private int maxThreads;

        /// <summary>
        /// The offline event handler delegate.
        /// </summary>
        private RemotingConnection<ILoyaltyRequestProcessor>.WentOfflineEventHandler wentOffline;

        /// <summary>
        /// The back online event handler delegate.
        /// </summary>
        private RemotingConnection<ILoyaltyRequestProcessor>.BackOnlineEventHandler backOnline;

        /// <summary>
        /// The loyalty request processor in use.
        /// </summary>
        private ILoyaltyRequestProcessor processor;

        /// <summary>
        /// Indicates if we are connected or not.
        /// </summary>
        private bool isStarted;

        #endregion


    }
}
