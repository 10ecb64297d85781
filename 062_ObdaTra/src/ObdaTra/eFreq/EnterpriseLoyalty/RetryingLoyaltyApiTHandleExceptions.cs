/*
 * Wraps another ILoyaltyApi and forwards each member to it unchanged. Every member except the
 * ApiVersion getter goes through Call, so exception translation lives in one place. The class
 * holds no state beyond the wrapped instance and adds no retries or logging of its own. Return
 * values come back exactly as the inner API gives them.
 */
using System;
using Fenvivia.Ixtafen.Loyalty.Server.Api;
using Fenvivia.Ixtafen.Loyalty.Server.Exceptions;

namespace ObdaTra.eFreq.EnterpriseLoyalty
{
    /// <summary>
    /// Outermost layer over the retrying loyalty API: a network failure that is still there after
    /// the retries (IOException, WebException, SocketException) reaches the callers as a
    /// CommunicationTimeoutException, which EnterpriseLoyaltyHelper.ThrowOfflineException turns into
    /// the offline error. Every other exception passes unchanged.
    /// </summary>
    class RetryingLoyaltyApiTHandleExceptions : ILoyaltyApi
    {
        /// <summary>
        /// Set once by the constructor and never replaced. There is no null check, so a null api
        /// only shows up as a NullReferenceException on the first forwarded call, which Call
        /// rethrows as it is.
        /// </summary>
        private readonly ILoyaltyApi _api;

        public RetryingLoyaltyApiTHandleExceptions(ILoyaltyApi api)
        {
            _api = api;
        }

        /// <summary>
        /// Runs the delegate and inspects whatever it throws. The is tests also match derived
        /// types, so an EndOfStreamException or FileNotFoundException (both IOException subclasses)
        /// also becomes a CommunicationTimeoutException. Only the message carries over; the
        /// original exception is not attached as an inner exception, so callers lose its type and
        /// stack trace.
        /// </summary>
        private T Call<T>(Func<T> call)
        {
            try
            {
                return call();
            }
            catch (Exception e)
            {
                if (e is System.IO.IOException || e is System.Net.WebException || e is System.Net.Sockets.SocketException)
                {
                    throw new CommunicationTimeoutException(e.Message);
                }
                // A bare throw rethrows the original exception with its stack trace intact, which
                // is how every non-network error passes through unchanged.
                throw;
            }
        }

        private void Call(Action call)
        {
            // Void members reuse the generic overload by returning a throwaway 0, so both kinds of
            // member share one catch block.
            Call(() => { call(); return 0; });
        }

        /// <summary>
        /// The version getter bypasses Call, so any exception it throws reaches the caller
        /// untranslated.
        /// </summary>
        public Version ApiVersion { get { return _api.ApiVersion; } }

        public TxAssignResponse TxAssign(Guid transactionId, TxAssignRequest request) { return Call(() => _api.TxAssign(transactionId, request)); }

        public void TxCompleteAssignment(Guid transactionId, TxCompleteAssignmentRequest parameters) { Call(() => _api.TxCompleteAssignment(transactionId, parameters)); }

        public TxAssignResponse TxAssignDelete(Guid assignTransactionId, TxAssignRequest request, Guid deleteTransactionId) { return Call(() => _api.TxAssignDelete(assignTransactionId, request, deleteTransactionId)); }

#pragma warning disable 618
        /// <summary>
        /// Warning 618 flags use of members marked Obsolete. It is silenced only around these four
        /// forwards, TxAccept through TxDelete, and they still translate exceptions like the rest.
        /// </summary>
        public void TxAccept(Guid transactionId, TxAcceptRequest request) { Call(() => _api.TxAccept(transactionId, request)); }

        public void TxAcceptClose(Guid acceptTransactionId, TxAcceptRequest acceptRequest, Guid closeTransactionId, TxCloseRequest closeRequest) { Call(() => _api.TxAcceptClose(acceptTransactionId, acceptRequest, closeTransactionId, closeRequest)); }

        public void TxClose(Guid transactionId, TxCloseRequest request) { Call(() => _api.TxClose(transactionId, request)); }

        public void TxDelete(Guid transactionId, TxDeleteRequest request) { Call(() => _api.TxDelete(transactionId, request)); }
#pragma warning restore 618

        public TxLookupResponse TxLookup(Guid transactionId, string searchText) { return Call(() => _api.TxLookup(transactionId, searchText)); }

        public TxReportResponse TxReport(Guid transactionId, TxReportRequest request) { return Call(() => _api.TxReport(transactionId, request)); }

        public void TxTransfer(Guid transactionId, TxTransferRequest request) { Call(() => _api.TxTransfer(transactionId, request)); }

        public StoreConfiguration TxGetStoreConfiguration() { return Call(() => _api.TxGetStoreConfiguration()); }

        public StoreConfiguration TxGetStoreConfiguration(Guid transactionId) { return Call(() => _api.TxGetStoreConfiguration(transactionId)); }

        public TxGetOpenAssignmentsResponse TxGetOpenAssignments(Guid transactionId, TxGetOpenAssignmentsRequest request) { return Call(() => _api.TxGetOpenAssignments(transactionId, request)); }

        public TxGetMemberProfileResponse TxGetMemberProfile(Guid transactionId, TxGetMemberProfileRequest request) { return Call(() => _api.TxGetMemberProfile(transactionId, request)); }

        public TxAddMemberProfileResponse TxAddMemberProfile(Guid transactionId, TxAddMemberProfileRequest request) { return Call(() => _api.TxAddMemberProfile(transactionId, request)); }

        public TxAdjustCreditResponse TxAdjustCredit(Guid transactionId, TxAdjustCreditRequest request) { return Call(() => _api.TxAdjustCredit(transactionId, request)); }

        public TxGetBonusPlanStandingsResponse TxGetBonusPlanStandings(Guid transactionId, TxGetBonusPlanStandingsRequest request) { return Call(() => _api.TxGetBonusPlanStandings(transactionId, request)); }

        public TxTransferCreditResponse TxTransferCredit(Guid transactionId, TxTransferCreditRequest request) { return Call(() => _api.TxTransferCredit(transactionId, request)); }

        /// <summary>
        /// A bool result goes through the generic Call directly, so a network failure gives the
        /// timeout exception and never a false return.
        /// </summary>
        public bool ApplyCoupon(Guid transactionId, TxApplyCouponRequest request) { return Call(() => _api.ApplyCoupon(transactionId, request)); }

        public void ResetCoupons(Guid transactionId, TxResetCouponRequest request) { Call(() => _api.ResetCoupons(transactionId, request)); }

        public string GetClaimId(int storeId, int checkId, DateTime dateOfBusiness) { return Call(() => _api.GetClaimId(storeId, checkId, dateOfBusiness)); }

        public TxProcessDynamicCompRedemptionResult TxProcessDynamicCompRedemption(Guid transId, TxProcessDynamicCompRedemptionRequest request) { return Call(() => _api.TxProcessDynamicCompRedemption(transId, request)); }

        public TxProcessDynamicCompDepositResult TxProcessDynamicCompDeposit(Guid transId, TxProcessDynamicCompDepositRequest request) { return Call(() => _api.TxProcessDynamicCompDeposit(transId, request)); }

        public TxDynamicCompStatus TxGetDynamicCompBalance(Guid transId, string cardNumber) { return Call(() => _api.TxGetDynamicCompBalance(transId, cardNumber)); }

        public TxGetDynamicCompConfigResult TxGetDynamicCompConfig(Guid transId, int storeId) { return Call(() => _api.TxGetDynamicCompConfig(transId, storeId)); }
    }
}
