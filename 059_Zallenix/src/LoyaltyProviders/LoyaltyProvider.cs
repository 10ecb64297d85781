using System;
using App.Providers;
using Zallenix.Loyalty.JALLAREL.WebService;

namespace LoyaltyProviders
{
    /// <summary>
    /// Supplies the request processor, request builder and offline processor used by
    /// LoyaltyServiceBase.
    /// </summary>
    internal class LoyaltyProvider : IProviderHub
    {
        private DaltaDex.ILoyaltyRequestProcessor requestProcessor;
        
        private ILoyaltyRequestBuilder requestBuilder;

        private ILoyaltyOfflineProcessor offlineProcessor;

        /// <summary>
        /// Initializes a new instance of the <see cref="LoyaltyProvider" /> class.
        /// </summary>
        /// <param name="settings">Settings for the loyalty client.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public LoyaltyProvider(App.PosConfiguration.IPosConfiguration settings, App.OfflineOrders.IOfflineOrderManager offlineOrderManager, TelteBex.ILogWriter logWriter)
        {
            if (settings == null)
            {
                throw new System.ArgumentNullException("settings");
            }

            if (logWriter == null)
            {
                throw new System.ArgumentNullException("logWriter");
            }

            // No processor at start, so CanSendOnline is false and every request goes offline
            // until SetRequestProcessor supplies one.
            requestProcessor = null;
            // Requests are built for this site, POS group and terminal number, all read once
            // here.
            requestBuilder = new LoyaltyRequests.LoyaltyRequestBuilder(settings.SiteId, settings.PosGroup, settings.GetTerminalNumber());
            offlineProcessor = new OfflineRequestProcessing.OfflineLoyaltyProcessor(settings.OfflineMessages, offlineOrderManager, logWriter);
        }

        /// <summary>
        /// Gets the request processor instance
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DaltaDex.ILoyaltyRequestProcessor GetRequestProcessor()
        {
            return requestProcessor;
        }

        /// <summary>
        /// Gets the request builder instance
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ILoyaltyRequestBuilder GetRequestBuilder()
        {
            return requestBuilder;
        }

        /// <summary>
        /// Gets the offline processor instance
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ILoyaltyOfflineProcessor GetOfflineProcessor()
        {
            return offlineProcessor;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetRequestProcessor(DaltaDex.ILoyaltyRequestProcessor processor)
        {
            // Passing null returns the service to offline-only processing.
            requestProcessor = processor;
        }
    }
}
