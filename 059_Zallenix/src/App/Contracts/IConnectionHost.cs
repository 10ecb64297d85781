/*
 * Connects to the POS. It exposes check, terminal and entity operations, peripheral interceptors
 * and check snapshots. BackOnline, WentOffline and ReadyStateChanged report changes in the
 * connection.
 */
using System;
using TelteBex;
using AtgConnect;
using CheckSnapshots;
using LoyaltyIntegration.Logging;

namespace App.Connection
{
    internal interface IConnectionHost
    {
        event RemotingConnection<IAlohaEntities>.BackOnlineEventHandler BackOnline;
        /// <summary>
        /// The status comes back through the out AtgResult together with the returned ops.
        /// </summary>
        ICheckOps GetCheckOps(int checkHandle, out AtgResult result);
        IAlohaEntities GetEntities();
        IPeripheralInterceptorContainer GetPeripheralInterceptors();
        ITerminalOps GetTerminalOps();
        bool IsConnected();
        /// <summary>
        /// options are flags: Entries 1, Promotions 2, Comps 4 and Payments 8. For example,
        /// Entries|Comps = 5 loads entries and comps, RefreshStale = 7, and All = 15 adds payments.
        /// </summary>
        CheckSnapshot GetCheckSnapshot(int checkHandle, CheckOptions options);
        event ReadyStateChangedDel ReadyStateChanged;
        void Initialize();
        event RemotingConnection<IAlohaEntities>.WentOfflineEventHandler WentOffline;
    }
}
