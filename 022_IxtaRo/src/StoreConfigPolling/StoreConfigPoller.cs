using System;
using Fenvivia.Ixtafen.Loyalty.Server.Api;
using TelteBex;
using Callbacks;

namespace StoreConfigPolling
{
    /// <summary>
    /// <para>Instead of calling the loyalty server over and over again, this class handles data caching
    /// and retrieval from the loyalty server periodically.</para>
    /// <para>Only one instance should ever be used e.g. as singleton, because caching behavior is undefined
    /// with multiple instances.</para>
    /// </summary>
    internal class StoreConfigPoller
    {
        /// <summary>
        /// Lock object protecting the creation of the poll timer.
        /// </summary>
        private readonly object syncObject;

        /// <summary>
        /// Loyalty server to sync with.
        /// </summary>
        private readonly ILoyaltyApi loyaltyServer;

        /// <summary>
        /// Timer that calls syncing with loyalty server.
        /// </summary>
        private AtgTimer loyaltyServerPollTimer;

        /// <summary>
        /// Last obtained loyalty server configuration.
        /// </summary>
        private StoreConfiguration lastConfiguration;

        #region ConfigurationChanged

        /// <summary>
        /// Raised when a store configuration was received from the loyalty server.
        /// </summary>
        public event StoreConfigChanged ConfigurationChanged = delegate { };

        #endregion

        public StoreConfigPoller(ILoyaltyApi loyaltyServer)
        {
            syncObject = new object();
            this.loyaltyServer = loyaltyServer;
        }

        /// <summary>
        /// Initializes synchronization with server.
        /// </summary>
        public void StartPolling()
        {
            lock (syncObject)
            {
                if (loyaltyServerPollTimer == null)
                {
                    // The lock makes only the first call create the timer; later calls re-raise
                    // the last configuration instead of starting a second timer.
                    loyaltyServerPollTimer = new AtgTimer(new NullLogWriter(), TimeSpan.FromSeconds(120));
                    loyaltyServerPollTimer.TimerEvent += loyaltyServerTimer_TimerEvent;
                    loyaltyServerPollTimer.Start();
                    return;
                }
            }

            // Runs outside the lock and only on repeat calls; before the first configuration
            // arrives, nothing is raised.
            if (lastConfiguration != null)
                FireConfigurationChanged(lastConfiguration);
        }

        /// <summary>
        /// Handles timer event from loyaltyServerPollTimer object.
        /// </summary>
        private void loyaltyServerTimer_TimerEvent()
        {
            try
            {
                StoreConfiguration retrievedConfiguration = loyaltyServer.TxGetStoreConfiguration();

                if (retrievedConfiguration != null)
                {
                    // Once a configuration was obtained, polling stops.
                    lastConfiguration = retrievedConfiguration;
                    // Polling stops after the first non-null configuration, so later server
                    // changes are not picked up by this instance.
                    loyaltyServerPollTimer.Stop();

                    // A null result keeps the timer running and tries again on the next 120-second
                    // tick.
                    FireConfigurationChanged(retrievedConfiguration);
                }

            }
            catch (Exception)
            {
                // Server may be offline; the next timer tick tries again.
            }
        }

        /// <summary>
        /// Fires the configuration changed event.
        /// </summary>
        /// <param name="retrievedConfiguration">The retrieved configuration.</param>
        private void FireConfigurationChanged(StoreConfiguration retrievedConfiguration)
        {
            // Initialized with an empty delegate, so raising the event needs no null check when no
            // one has subscribed.
            ConfigurationChanged(retrievedConfiguration);
        }
    }
}
