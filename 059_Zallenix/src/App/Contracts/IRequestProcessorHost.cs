/*
 * Hosts the remote request processor. It initializes the host, returns the processor, and raises
 * BackOnline and WentOffline when the connection changes.
 */
using System;
using App.PosConfiguration;
using TelteBex;
using DaltaDex;

namespace App.RequestHosting
{
    internal interface IRequestProcessorHost
    {
        event RemotingConnection<ILoyaltyRequestProcessor>.BackOnlineEventHandler BackOnline;
        ILoyaltyRequestProcessor GetProcessor();
        void Initialize();
        event RemotingConnection<ILoyaltyRequestProcessor>.WentOfflineEventHandler WentOffline;
    }
}
