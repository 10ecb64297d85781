/*
 * Wraps another loyalty API and sends each call except ApiVersion through Retry, which reruns the
 * call on the calling thread until it succeeds, the tries run out or a failure is not
 * network-related. Calls that return nothing go through the Action overload, so one loop serves
 * every member. The network test is the same one LoyaltyConnectionManager.IsNetworkProblem
 * applies, and the last failure is rethrown unchanged, so a caller using that test still sees it
 * as a network problem. Fields are set once in the constructor and no state is kept between calls.
 */
using System;
using System.Threading;
using Fenvivia.Ixtafen.Loyalty.Server.Api;
using IxtaRo.OfflineManagement;
using TelteBex;

namespace LoyaltyRetry
{
    /// <summary>
    /// Tries each loyalty server call up to the given number of times, pausing the given number of
    /// milliseconds between tries, while it fails for a network reason; any other failure, or the
    /// last one, goes to the caller.
    /// </summary>
    public class RetryingLoyaltyApi : ILoyaltyApi
    {
        private readonly ILogWriter log;
        /// <summary>
        /// Total attempts, not extra retries: a value of 1 or less means the first failure is
        /// thrown at once, with no log line and no pause.
        /// </summary>
        private readonly int tries;
        /// <summary>
        /// Milliseconds passed to Thread.Sleep, so it should be zero or more: -1 waits forever and
        /// other negatives make Sleep throw.
        /// </summary>
        private readonly int interval;
        private readonly ILoyaltyApi api;

        public RetryingLoyaltyApi(ILogWriter log, int tries, int interval, ILoyaltyApi api)
        {
            this.log = log;
            this.tries = tries;
            this.interval = interval;
            this.api = api;
        }

        /// <summary>
        /// Example with tries 3 and interval 500: attempts 1 and 2 fail and each logs "try 2 of 3"
        /// or "try 3 of 3" and sleeps 500 ms; attempt 3 fails and is thrown, after three calls and
        /// one second of waiting.
        /// </summary>
        private T Retry<T>(string name, Func<T> call)
        {
            // The loop has no exit test; it leaves only by returning a result or by throwing.
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    return call();
                }
                catch (Exception e)
                {
                    // A bare throw rethrows the original exception with its stack trace, so
                    // callers see the server's error rather than a wrapper.
                    if (attempt >= tries || !LoyaltyConnectionManager.IsNetworkProblem(e))
                        throw;
                    // attempt + 1 is the number of the try about to follow the pause, not the one
                    // that failed.
                    log.Write("{0} failed ({1}), try {2} of {3} in {4} ms", name, e.Message, attempt + 1, tries, interval);
                    // Blocks the calling thread for the whole pause, so a slow server can hold the
                    // caller for about tries times interval plus the time of each call.
                    Thread.Sleep(interval);
                }
            }
        }

        private void Retry(string name, Action call)
        {
            // The action is wrapped in a function returning 0 only so the generic loop can run it;
            // the 0 is discarded.
            Retry(name, () => { call(); return 0; });
        }

        /// <summary>
        /// Read straight from the wrapped API, with no retry.
        /// </summary>
        public Version ApiVersion { get { return api.ApiVersion; } }
        /// <summary>
        /// The lambda captures the arguments, so every retry resends the same transaction id and
        /// the same request object.
        /// </summary>
        public TxAssignResponse TxAssign(Guid transactionId, TxAssignRequest request) { return Retry("TxAssign", () => api.TxAssign(transactionId, request)); }
        public void TxCompleteAssignment(Guid transactionId, TxCompleteAssignmentRequest parameters) { Retry("TxCompleteAssignment", () => api.TxCompleteAssignment(transactionId, parameters)); }
        public TxAssignResponse TxAssignDelete(Guid assignTransactionId, TxAssignRequest request, Guid deleteTransactionId) { return Retry("TxAssignDelete", () => api.TxAssignDelete(assignTransactionId, request, deleteTransactionId)); }
        public void TxAccept(Guid transactionId, TxAcceptRequest request) { Retry("TxAccept", () => api.TxAccept(transactionId, request)); }
        public void TxAcceptClose(Guid acceptTransactionId, TxAcceptRequest acceptRequest, Guid closeTransactionId, TxCloseRequest closeRequest) { Retry("TxAcceptClose", () => api.TxAcceptClose(acceptTransactionId, acceptRequest, closeTransactionId, closeRequest)); }
        public void TxClose(Guid transactionId, TxCloseRequest request) { Retry("TxClose", () => api.TxClose(transactionId, request)); }
        public void TxDelete(Guid transactionId, TxDeleteRequest request) { Retry("TxDelete", () => api.TxDelete(transactionId, request)); }
        public TxLookupResponse TxLookup(Guid transactionId, string searchText) { return Retry("TxLookup", () => api.TxLookup(transactionId, searchText)); }
        public TxReportResponse TxReport(Guid transactionId, TxReportRequest request) { return Retry("TxReport", () => api.TxReport(transactionId, request)); }
        public void TxTransfer(Guid transactionId, TxTransferRequest request) { Retry("TxTransfer", () => api.TxTransfer(transactionId, request)); }
        public StoreConfiguration TxGetStoreConfiguration() { return Retry("TxGetStoreConfiguration", () => api.TxGetStoreConfiguration()); }
        /// <summary>
        /// Both store configuration overloads log under the same name, so log lines alone do not
        /// show which one was retried.
        /// </summary>
        public StoreConfiguration TxGetStoreConfiguration(Guid transactionId) { return Retry("TxGetStoreConfiguration", () => api.TxGetStoreConfiguration(transactionId)); }
        public TxGetOpenAssignmentsResponse TxGetOpenAssignments(Guid transactionId, TxGetOpenAssignmentsRequest request) { return Retry("TxGetOpenAssignments", () => api.TxGetOpenAssignments(transactionId, request)); }
        public TxGetMemberProfileResponse TxGetMemberProfile(Guid transactionId, TxGetMemberProfileRequest request) { return Retry("TxGetMemberProfile", () => api.TxGetMemberProfile(transactionId, request)); }
        public TxAddMemberProfileResponse TxAddMemberProfile(Guid transactionId, TxAddMemberProfileRequest request) { return Retry("TxAddMemberProfile", () => api.TxAddMemberProfile(transactionId, request)); }
        public TxAdjustCreditResponse TxAdjustCredit(Guid transactionId, TxAdjustCreditRequest request) { return Retry("TxAdjustCredit", () => api.TxAdjustCredit(transactionId, request)); }
        public TxGetBonusPlanStandingsResponse TxGetBonusPlanStandings(Guid transactionId, TxGetBonusPlanStandingsRequest request) { return Retry("TxGetBonusPlanStandings", () => api.TxGetBonusPlanStandings(transactionId, request)); }
        public TxTransferCreditResponse TxTransferCredit(Guid transactionId, TxTransferCreditRequest request) { return Retry("TxTransferCredit", () => api.TxTransferCredit(transactionId, request)); }
        public bool ApplyCoupon(Guid transactionId, TxApplyCouponRequest request) { return Retry("ApplyCoupon", () => api.ApplyCoupon(transactionId, request)); }
        public void ResetCoupons(Guid transactionId, TxResetCouponRequest request) { Retry("ResetCoupons", () => api.ResetCoupons(transactionId, request)); }
        public string GetClaimId(int storeId, int checkId, DateTime dateOfBusiness) { return Retry("GetClaimId", () => api.GetClaimId(storeId, checkId, dateOfBusiness)); }
        public TxProcessDynamicCompRedemptionResult TxProcessDynamicCompRedemption(Guid transId, TxProcessDynamicCompRedemptionRequest request) { return Retry("TxProcessDynamicCompRedemption", () => api.TxProcessDynamicCompRedemption(transId, request)); }
        public TxProcessDynamicCompDepositResult TxProcessDynamicCompDeposit(Guid transId, TxProcessDynamicCompDepositRequest request) { return Retry("TxProcessDynamicCompDeposit", () => api.TxProcessDynamicCompDeposit(transId, request)); }
        public TxDynamicCompStatus TxGetDynamicCompBalance(Guid transId, string cardNumber) { return Retry("TxGetDynamicCompBalance", () => api.TxGetDynamicCompBalance(transId, cardNumber)); }
        public TxGetDynamicCompConfigResult TxGetDynamicCompConfig(Guid transId, int storeId) { return Retry("TxGetDynamicCompConfig", () => api.TxGetDynamicCompConfig(transId, storeId)); }
    }
}
