/*
 * Remoting connection state: back-online and ready-state events, connected and online queries,
 * setup, and the workstation accessor.
 */
using TelteBex;
using AtgConnect;

namespace ConnectionState
{
    internal interface IConnectionStatus
    {
        event RemotingConnection<IAlohaEntities>.BackOnlineEventHandler BackOnline;
        event ReadyStateChangedDel ReadyStateChanged;
        bool IsConnected();
        bool IsOnline();
        void Initialize();
        Aloha.IWorkstation GetWorkstation();
    }
}
