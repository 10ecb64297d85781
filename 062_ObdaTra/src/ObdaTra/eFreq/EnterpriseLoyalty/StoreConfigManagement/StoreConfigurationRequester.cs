/*
 * Polls ILoyaltyApi.TxGetStoreConfiguration on a System.Timers.Timer until it returns a non-null
 * StoreConfiguration, then caches the result, stops the timer and raises SuccessfulConfigFound.
 * BeginConfigurationRequest starts polling on its first call. Later calls raise the event again
 * with the cached result once one exists.
 */
using System;
using System.Threading;
using System.Timers;
using Aloha.Automation.Integration;
using Fenvivia.Ixtafen.Loyalty.Server.Api;
using Timer = System.Timers.Timer;

namespace ObdaTra.eFreq.EnterpriseLoyalty.StoreConfigManagement
{
    internal class StoreConfigurationRequester
    {
        private readonly object _syncRoot;
        private readonly ILoyaltyApi _loyaltyApi;
        private System.Timers.Timer _requestTimer;
        private Fenvivia.Ixtafen.Loyalty.Server.Api.StoreConfiguration _storeConfiguration;

        public event Action<Fenvivia.Ixtafen.Loyalty.Server.Api.StoreConfiguration> SuccessfulConfigFound;

        public StoreConfigurationRequester(ILoyaltyApi loyaltyApi)
        {
            _syncRoot = new object();
            if (SuccessfulConfigFound == null)
            {
                // No handler can be subscribed yet inside the constructor, so this always installs
                // a no-op handler. That lets RaiseSuccessfulConfigFound invoke the event without a
                // null check.
                SuccessfulConfigFound = delegate { };
            }
            _loyaltyApi = loyaltyApi;
        }

        public void BeginConfigurationRequest()
        {
            Monitor.Enter(_syncRoot);
            try
            {
                if (_requestTimer == null)
                {
                    // Interval in seconds: 1200 in playback mode, otherwise 120. The next line
                    // turns it into milliseconds, so 120 becomes 120000. The first poll happens
                    // only after one full interval.
                    var timeInterval = AutomationClient.IsInPlaybackMode ? TimeSpan.FromMinutes(20).TotalSeconds : 120;
                    _requestTimer = new Timer(timeInterval * 1000);
                    _requestTimer.Elapsed += RequestTimerOnTimerEvent;
                    _requestTimer.Start();
                    // The first call returns here without raising the event.
                    return;
                }
            }
            finally
            {
                Monitor.Exit(_syncRoot);
            }

            // Reached only once the timer exists. Until a configuration has arrived, such a call
            // does nothing.
            if (_storeConfiguration != null)
            {
                RaiseSuccessfulConfigFound(_storeConfiguration);
            }
        }

        private void RequestTimerOnTimerEvent(object sender, ElapsedEventArgs args)
        {
            // API exceptions are swallowed and the timer keeps running, so the next tick retries.
            try
            {
                var storeConfiguration = _loyaltyApi.TxGetStoreConfiguration();
                if (storeConfiguration != null)
                {
                    _storeConfiguration = storeConfiguration;
                    // AutoReset stays at its default of true, so without this Stop the timer would
                    // keep firing. Elapsed runs on a pool thread, so the event handlers run on
                    // that thread too.
                    _requestTimer.Stop();
                    RaiseSuccessfulConfigFound(storeConfiguration);
                }
            }
            catch (Exception)
            {
            }
        }

        private void RaiseSuccessfulConfigFound(Fenvivia.Ixtafen.Loyalty.Server.Api.StoreConfiguration config)
        {
            SuccessfulConfigFound(config);
        }
    }
}
