/*
 * Hands out the offline processor, request builder and request processor. The request processor
 * can also be set from outside.
 */
using System;
using Zallenix.Loyalty.JALLAREL.WebService;

namespace App.Providers
{
    internal interface IProviderHub
    {
        ILoyaltyOfflineProcessor GetOfflineProcessor();
        ILoyaltyRequestBuilder GetRequestBuilder();
        DaltaDex.ILoyaltyRequestProcessor GetRequestProcessor();
        void SetRequestProcessor(DaltaDex.ILoyaltyRequestProcessor processor);
    }
}
