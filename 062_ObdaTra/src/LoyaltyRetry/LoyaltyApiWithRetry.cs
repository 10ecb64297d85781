/*
 * Wraps another ILoyaltyApi so that some of its calls are retried when they fail with certain
 * network or I/O exceptions. Each forwarding method passes a lambda to RetryAction, either
 * directly or through RetryActionVoid. RetryAction runs the lambda under one lock, logs entry and
 * exit through the log writer, and sleeps between failed attempts. Any other exception is rethrown
 * at once. Because the lock is held for the whole sequence, including the sleeps, only one wrapped
 * call runs at a time on a given wrapper instance.
 */
using System;
using System.Threading;

using Fenvivia.Ixtafen.Loyalty.Server.Api;
using Fenvivia.Ixtafen.Loyalty.Server.Exceptions;
using System.Net.Sockets;

using ObdaTra;

namespace LoyaltyRetry
{
    // Implements retry logic around the FENVIVIA.Ixtafen.Loyalty.Server.API calls
    internal class LoyaltyApiWithRetry : Fenvivia.Ixtafen.Loyalty.Server.Api.ILoyaltyApi {

        /// <summary>
        /// The inner API that every retried lambda calls. It is assigned from the constructor
        /// argument without a null check.
        /// </summary>
        public Fenvivia.Ixtafen.Loyalty.Server.Api.ILoyaltyApi _Api;
        /// <summary>
        /// The total number of attempts, not the number of extra tries after the first; the
        /// constructor always overwrites this initial 3. A value of 0 or less means the loop body
        /// never runs, so the inner API is never called and the caller gets default(T).
        /// </summary>
        int _NumberOfRetries = 3;
        /// <summary>
        /// The delay in milliseconds passed to Thread.Sleep after each retryable failure except the
        /// last.
        /// </summary>
        int _RetryInterval;
        /// <summary>
        /// This field is never null after construction, because a null argument is replaced by a
        /// NullLogWriter, so RetryAction can log without checks.
        /// </summary>
        TelteBex.ILogWriter _debug;
        /// <summary>
        /// A per-instance lock that serializes all RetryAction calls on this wrapper.
        /// </summary>
        object m_Lock = new Object();
        public System.Version ApiVersion { get; private set; }

        /// <summary>
        /// The numberOfRetries and retryInterval values are stored as given, with no range checks.
        /// </summary>
        public LoyaltyApiWithRetry(TelteBex.ILogWriter debout, int numberOfRetries, int retryInterval, ILoyaltyApi api){

            _Api = api;
            _NumberOfRetries = numberOfRetries;
            _RetryInterval = retryInterval;
            this._debug = debout;
            if(this._debug == null)
                this._debug = new TelteBex.NullLogWriter();

        }

        /// <summary>
        /// Adapts a void action to RetryAction&lt;int&gt; by returning a dummy 1, which is
        /// discarded, so both kinds of call share one retry loop.
        /// </summary>
        private void RetryActionVoid(string methodName, Action retryOperation) {
            RetryAction<int>(methodName, () => { retryOperation(); return 1; });
        }

        /// <summary>
        /// Returns the first successful result, or rethrows the exception from the failing attempt.
        /// A retryable exception is only rethrown once the attempts are used up; any other
        /// exception is rethrown immediately.
        /// </summary>
        private T RetryAction<T>(string methodName, Func<T> retryOperation) {
            T retVal = default(T);

            // Other threads calling any wrapped method block here for the full duration of this
            // call, including every Thread.Sleep between attempts.
            lock(m_Lock){
                _debug.WriteFunctionEnclosed("LoyaltyWithRetry - " + methodName, true);
                try{

                    // With _NumberOfRetries = 3, attempts are logged as 1, 2 and 3. There is a
                    // sleep after failures on attempts 1 and 2, and a failure on attempt 3 is
                    // rethrown.
                    for (int retries = 0; retries < _NumberOfRetries; retries++) {
                        try{
                            _debug.Write("Trying - count={0} of {1} tries - " + methodName, retries + 1, _NumberOfRetries);
                            retVal = retryOperation();
                            _debug.Write("Loyalty try for {0} Successful", methodName);
                            return retVal;
                        } catch(System.Exception e){
                            // The check compares exact runtime types, so an exception whose type
                            // only derives from IOException, WebException or SocketException is
                            // not retried and is rethrown immediately.
                            if ((e.GetType() == typeof(System.IO.IOException))
                                || (e.GetType() == typeof(System.Net.WebException))
                                || (e.GetType() == typeof(System.Net.Sockets.SocketException))
                                || (e.GetType() == typeof(System.Net.Sockets.SocketException))) {
                                // On the final attempt this test fails, and control falls through
                                // to the rethrow instead of sleeping for nothing.
                                if (_NumberOfRetries > retries + 1) {
                                    // The thread sleeps before the retry is logged, so the log
                                    // line appears only after the delay.
                                    Thread.Sleep(_RetryInterval);
                                    _debug.Write("Got IOException or SocketException..Retrying - " + methodName);
                                    continue;
                                }
                            }
                            _debug.Write("Throwing exception out of Retry - " + methodName);
                            // A bare throw rethrows the original exception object and keeps its
                            // stack trace.
                            throw;
                        }
                    } // retry loop
                } finally{
                    // This closing log marker runs on success and on any rethrow, so each opening
                    // WriteFunctionEnclosed call is paired with a closing one.
                    _debug.WriteFunctionEnclosed("LoyaltyWithRetry - " + methodName, false);
                }
            } // Thread lock

            // Reached only when the loop never runs, that is when _NumberOfRetries is 0 or less,
            // because every iteration either returns, continues or throws.
            return retVal;
        }

        public Fenvivia.Ixtafen.Loyalty.Server.Api.TxAssignResponse TxAssign(System.Guid transactionId, Fenvivia.Ixtafen.Loyalty.Server.Api.TxAssignRequest request) {
            // The lambda captures transactionId and request, so every retry resends the same
            // arguments to the inner API.
            return RetryAction<Fenvivia.Ixtafen.Loyalty.Server.Api.TxAssignResponse>("TxAssign", () => { return _Api.TxAssign(transactionId, request); });
        }

        public void TxCompleteAssignment(System.Guid transactionId, Fenvivia.Ixtafen.Loyalty.Server.Api.TxCompleteAssignmentRequest parameters) {
            throw new NotImplementedException();
        }

        public Fenvivia.Ixtafen.Loyalty.Server.Api.TxAssignResponse TxAssignDelete(System.Guid assignTransactionId, Fenvivia.Ixtafen.Loyalty.Server.Api.TxAssignRequest request, System.Guid deleteTransactionId) {
            throw new NotImplementedException();
        }

        public void TxAccept(System.Guid transactionId, Fenvivia.Ixtafen.Loyalty.Server.Api.TxAcceptRequest request) {
            // Void calls go through RetryActionVoid, so a retried TxAccept is sent to the inner
            // API again with the same transaction id.
            RetryActionVoid("TxAccept", () => { _Api.TxAccept(transactionId, request); });
        }

        public void TxAcceptClose(System.Guid acceptTransactionId, Fenvivia.Ixtafen.Loyalty.Server.Api.TxAcceptRequest acceptRequest, System.Guid closeTransactionId, Fenvivia.Ixtafen.Loyalty.Server.Api.TxCloseRequest closeRequest) {
            // A retry repeats the whole combined call, with both transaction ids and both
            // requests. It does not resume from partway through the call.
            RetryActionVoid("TxAcceptClose", ()=> { _Api.TxAcceptClose(acceptTransactionId, acceptRequest, closeTransactionId, closeRequest); });
        }


        public void TxClose(System.Guid transactionId, Fenvivia.Ixtafen.Loyalty.Server.Api.TxCloseRequest request) {
            // Same pattern as TxAccept: a retryable failure resends the identical close request
            // after the retry interval.
            RetryActionVoid("TxClose", ()=> { _Api.TxClose(transactionId, request); });
        }

        public void TxDelete(System.Guid transactionId, Fenvivia.Ixtafen.Loyalty.Server.Api.TxDeleteRequest request) {
            RetryActionVoid("TxDelete", () => { _Api.TxDelete(transactionId, request); });
        }

        public Fenvivia.Ixtafen.Loyalty.Server.Api.TxLookupResponse TxLookup(System.Guid transactionId, string searchText) {
            throw new NotImplementedException();
        }

        public Fenvivia.Ixtafen.Loyalty.Server.Api.TxReportResponse TxReport(System.Guid transactionId, Fenvivia.Ixtafen.Loyalty.Server.Api.TxReportRequest request) {
            // The report response is returned unchanged from the first successful attempt.
            return RetryAction<Fenvivia.Ixtafen.Loyalty.Server.Api.TxReportResponse>("TxReport", () => { return _Api.TxReport(transactionId, request); });
        }

        public void TxTransfer(System.Guid transactionId, Fenvivia.Ixtafen.Loyalty.Server.Api.TxTransferRequest request) {
            throw new NotImplementedException();
        }

        public Fenvivia.Ixtafen.Loyalty.Server.Api.StoreConfiguration TxGetStoreConfiguration() {
            // The type argument is inferred from the lambda's return type, unlike the explicit
            // forms used elsewhere.
            return RetryAction("TxGetStoreConfiguration", () => { return _Api.TxGetStoreConfiguration(); });
        }

        public Fenvivia.Ixtafen.Loyalty.Server.Api.StoreConfiguration TxGetStoreConfiguration(System.Guid transactionId) {
            throw new NotImplementedException();
        }

        public Fenvivia.Ixtafen.Loyalty.Server.Api.TxGetOpenAssignmentsResponse TxGetOpenAssignments(System.Guid transactionId, Fenvivia.Ixtafen.Loyalty.Server.Api.TxGetOpenAssignmentsRequest request) {
            // A failure with a non-retryable exception reaches the caller on the first attempt,
            // without any delay.
            return RetryAction<Fenvivia.Ixtafen.Loyalty.Server.Api.TxGetOpenAssignmentsResponse>("TxGetOpenAssignments", () => { return _Api.TxGetOpenAssignments(transactionId, request); });
        }

        public Fenvivia.Ixtafen.Loyalty.Server.Api.TxGetMemberProfileResponse TxGetMemberProfile(System.Guid transactionId, Fenvivia.Ixtafen.Loyalty.Server.Api.TxGetMemberProfileRequest request) {
            // The member profile request is passed through unchanged, and the retry count comes
            // from the constructor argument.
            return RetryAction<Fenvivia.Ixtafen.Loyalty.Server.Api.TxGetMemberProfileResponse>("TxGetMemberProfile", () => { return _Api.TxGetMemberProfile(transactionId, request); });
        }

        public Fenvivia.Ixtafen.Loyalty.Server.Api.TxAddMemberProfileResponse TxAddMemberProfile(System.Guid transactionId, Fenvivia.Ixtafen.Loyalty.Server.Api.TxAddMemberProfileRequest request) {
            throw new NotImplementedException();
        }

        public Fenvivia.Ixtafen.Loyalty.Server.Api.TxAdjustCreditResponse TxAdjustCredit(System.Guid transactionId, Fenvivia.Ixtafen.Loyalty.Server.Api.TxAdjustCreditRequest request) {
            throw new NotImplementedException();
        }

        public Fenvivia.Ixtafen.Loyalty.Server.Api.TxGetBonusPlanStandingsResponse TxGetBonusPlanStandings(System.Guid transactionId, Fenvivia.Ixtafen.Loyalty.Server.Api.TxGetBonusPlanStandingsRequest request) {
            // This call is forwarded like the other read calls, under the shared lock, so it waits
            // for any wrapped call already running on this instance.
            return RetryAction<Fenvivia.Ixtafen.Loyalty.Server.Api.TxGetBonusPlanStandingsResponse>("TxGetBonusPlanStandings", () => { return _Api.TxGetBonusPlanStandings(transactionId, request); });
        }

        public Fenvivia.Ixtafen.Loyalty.Server.Api.TxTransferCreditResponse TxTransferCredit(System.Guid transactionId, Fenvivia.Ixtafen.Loyalty.Server.Api.TxTransferCreditRequest request) {
            throw new NotImplementedException();
        }

        public bool ApplyCoupon(System.Guid transactionId, Fenvivia.Ixtafen.Loyalty.Server.Api.TxApplyCouponRequest request) {
            throw new NotImplementedException();
        }

        public void ResetCoupons(System.Guid transactionId, Fenvivia.Ixtafen.Loyalty.Server.Api.TxResetCouponRequest request) {
            throw new NotImplementedException();
        }

        public string GetClaimId(int storeId, int checkId, System.DateTime dateOfBusiness) {
            throw new NotImplementedException();
        }

        public Fenvivia.Ixtafen.Loyalty.Server.Api.TxProcessDynamicCompRedemptionResult TxProcessDynamicCompRedemption(System.Guid transId, Fenvivia.Ixtafen.Loyalty.Server.Api.TxProcessDynamicCompRedemptionRequest request) {
            throw new NotImplementedException();
        }

        public Fenvivia.Ixtafen.Loyalty.Server.Api.TxProcessDynamicCompDepositResult TxProcessDynamicCompDeposit(System.Guid transId, Fenvivia.Ixtafen.Loyalty.Server.Api.TxProcessDynamicCompDepositRequest request) {
            throw new NotImplementedException();
        }

        public Fenvivia.Ixtafen.Loyalty.Server.Api.TxDynamicCompStatus TxGetDynamicCompBalance(System.Guid transId, string cardNumber) {
            throw new NotImplementedException();
        }

        public Fenvivia.Ixtafen.Loyalty.Server.Api.TxGetDynamicCompConfigResult TxGetDynamicCompConfig(System.Guid transId, int storeId) {
            throw new NotImplementedException();
        }

        public Fenvivia.Ixtafen.Loyalty.Server.Api.TxAssignResponse TxSimulateAssign(System.Guid tranId, Fenvivia.Ixtafen.Loyalty.Server.Api.TxAssignRequest assignRequest) {
            throw new NotImplementedException();
        }
    }
}
