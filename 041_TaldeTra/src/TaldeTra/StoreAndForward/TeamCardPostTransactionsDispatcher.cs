/*
 * Connects the generic remoting dispatcher to the loyalty service's PostTransactions call. The
 * constructor passes the connection, request store and log to the base class, and SendRequest
 * forwards each request over the remote proxy.
 */
namespace TaldeTra.StoreAndForward {
    using TelteBex;
    using FenbeRia;
    using SyvaTix;

    public class TeamCardPostTransactionsDispatcher : AbstractRemotingDispatcher<TeamCardPostTransactionsRequest, TeamCardPostTransactionsResponse, ITeamCardLoyaltyService> {
        public TeamCardPostTransactionsDispatcher(RemotingConnection<ITeamCardLoyaltyService> remotingConnection, IStore<TeamCardPostTransactionsRequest> store, ILogWriter debout)
                : base(remotingConnection, store, debout) {
        }
        
        protected override TeamCardPostTransactionsResponse SendRequest(TeamCardPostTransactionsRequest request) {
 	        return m_RemotingConnection.Remote.PostTransactions(request);
        }
    }
}
