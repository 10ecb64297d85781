/*
 * Remoting-facing singleton that forwards card checks, transaction posts and pings to one
 * TeamCardLoyaltyService built together with the proxy. Offline and other exceptions from that
 * service pass through unchanged.
 */
using System;
using TelteBex;
using SybeDorCommon;
using SyvaTix;

namespace ObdaTra
{
    [SybeDorServiceProxy.ZallenixRemoteSingletonAttribute("ObdaTra.TeamCardLoyaltyService.rem", "ZallenixTeamCardLoyalty")]
    public class TeamCardLoyaltyServiceProxy : MarshalByRefObject, ITeamCardLoyaltyService, SybeDorServiceBase
    {
        private static ITeamCardLoyaltyService s_theSingletonInstance;
        /// <summary>
        /// Creates the instance on the first call and returns that same one after it.
        /// </summary>
        public static ITeamCardLoyaltyService CreateObject()
        {
            if (s_theSingletonInstance == null)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteFunctionStart("TeamCardLoyaltyServiceProxy: CreateObject");
                s_theSingletonInstance = new TeamCardLoyaltyServiceProxy();
                global::ObdaTra.LoyaltyLog.Writer.WriteFunctionEnd("TeamCardLoyaltyServiceProxy: CreateObject");
            }
            return s_theSingletonInstance;
        }

        public override object InitializeLifetimeService()
        {
            // A null lease means .NET Remoting never expires this object, so the singleton lives
            // as long as its host process.
            return null;
        }

        readonly TeamCardLoyaltyService _teamCardTransactionProxy;

        protected TeamCardLoyaltyServiceProxy()
        {
            global::ObdaTra.LoyaltyLog.Writer.Write("TeamCardLoyaltyServiceProxy: Initialize");
            // Building the service reads the TeamCard settings and creates its XML-RPC proxy.
            _teamCardTransactionProxy = new TeamCardLoyaltyService();
        }

        public Guid Ping()
        {
            return _teamCardTransactionProxy.Ping();
        }

        public TeamCardCheckResponse CheckCard(TeamCardCheckRequest request)
        {
            return _teamCardTransactionProxy.CheckCard(request);
        }

        public TeamCardPostTransactionsResponse PostTransactions(TeamCardPostTransactionsRequest request)
        {
            return _teamCardTransactionProxy.PostTransactions(request);
        }

    }
}
