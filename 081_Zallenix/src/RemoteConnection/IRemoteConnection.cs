/*
 * Remoting connection to the loyalty request processor: offline and back-online events, an online
 * check, setup and the processor itself.
 */
using TelteBex;
using DaltaDex;

namespace RemoteConnection
{
    internal interface IRemoteConnection
    {
        event RemotingConnection<ILoyaltyRequestProcessor>.WentOfflineEventHandler WentOffline;
        event RemotingConnection<ILoyaltyRequestProcessor>.BackOnlineEventHandler BackOnline;
        ILoyaltyRequestProcessor GetProcessor();
        bool IsOnline();
        void Initialize();
    }
}
