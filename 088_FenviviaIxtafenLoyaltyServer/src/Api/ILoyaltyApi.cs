using System;

namespace Fenvivia.Ixtafen.Loyalty.Server.Api
{
    /// <summary>
    /// The Loyalty API interface
    /// </summary>
    public interface ILoyaltyApi
    {
        /// <summary>
        /// Get the API version
        /// </summary>
        Version ApiVersion { get; }

        /// <summary>
        /// Assign supported programs to the check.
        /// </summary>
        /// <param name="transactionId">Id of the requested transaction</param>
        /// <param name="request">TxAssign request</param>
        /// <returns>TxAssign response</returns>
        TxAssignResponse TxAssign(Guid transactionId, TxAssignRequest request);

        /// <summary>
        /// Complete program assignment by accepting assignment or dropping assignment
        /// </summary>
        /// <param name="transactionId">Id of the transaction that assigned the program</param>
        /// <param name="parameters">TxCompleteAssignment request</param>
        void TxCompleteAssignment(Guid transactionId, TxCompleteAssignmentRequest parameters);

        /// <summary>
        /// Drop all assignments for the check on a request for a tender/payment type program's assignment and assign supported programs to the check.
        /// POS must call this API before calling TxDelete for assigned programs.
        /// </summary>
        /// <param name="assignTransactionId">Id of the transaction which assigned programs</param>
        /// <param name="request">TxAssign request</param>
        /// <param name="deleteTransactionId">Id of the transaction which deleted the assigned programs</param>
        /// <returns></returns>
        TxAssignResponse TxAssignDelete(Guid assignTransactionId, TxAssignRequest request, Guid deleteTransactionId);

        /// <summary>
        /// Complete the comp check with or without issuance of the comp(s).
        /// </summary>
        /// <param name="transactionId">Id of the transaction that assigned the program</param>
        /// <param name="request">TxAccept request</param>
        [Obsolete("TxAccept is deprecated. Please use TxCompleteAssignment instead")]
        void TxAccept(Guid transactionId, TxAcceptRequest request);

        /// <summary>
        /// Complete the comp check with or without issuance of the comp(s) and Close the check or void it.
        /// </summary>
        /// <param name="acceptTransactionId">Id of the accept transaction</param>
        /// <param name="acceptRequest">TxAccept request</param>
        /// <param name="closeTransactionId">Id of the CheckOpen transaction</param>
        /// <param name="closeRequest">TxClose request</param>
        [Obsolete("TxAcceptClose is deprecated. Please use TxCompleteAssignment instead")]
        void TxAcceptClose(Guid acceptTransactionId, TxAcceptRequest acceptRequest, Guid closeTransactionId, TxCloseRequest closeRequest);

        /// <summary>
        /// Close the check or void it
        /// </summary>
        /// <param name="transactionId">Id of the CheckOpen transaction</param>
        /// <param name="request">TxClose request</param>
        [Obsolete("TxClose is deprecated. Please Use TxCompleteAssignment instead")]
        void TxClose(Guid transactionId, TxCloseRequest request);

        /// <summary>
        /// Drop all assignments for the check.
        /// </summary>
        /// <param name="transactionId">Id of the transaction that assigned the program</param>
        /// <param name="request">TxDelete request</param>
        [Obsolete("TxDelete is deprecated. Please use TxCompleteAssignment with TxCompleteAssignmentRequest.discard=true")]
        void TxDelete(Guid transactionId, TxDeleteRequest request);

        /// <summary>
        /// Perform a text search and return a matching cardholder profile
        /// </summary>
        /// <param name="transactionId">Id of the request</param>
        /// <param name="searchText">Text to search</param>
        /// <returns>TxLookup response</returns>
        TxLookupResponse TxLookup(Guid transactionId, string searchText);

        /// <summary>
        /// Query for loyalty hardware information. Availability is depends on the implementation.
        /// </summary>
        /// <param name="transactionId">Id of the request</param>
        /// <param name="request">TxReport request</param>
        /// <returns>TxReport response</returns>
        TxReportResponse TxReport(Guid transactionId, TxReportRequest request);

        /// <summary>
        /// Transfers a comp check from one POS to another. Availability is depends on the implementation.
        /// </summary>
        /// <param name="transactionId">Id of the transfer check transaction</param>
        /// <param name="request">TxTransfer request</param>
        void TxTransfer(Guid transactionId, TxTransferRequest request);

        /// <summary>
        /// Resolve the store configuration for the host POS store. This method should be used after API initialization.
        /// To look up the store configuration API internally connects to the SiteController Utility Server service.
        /// </summary>
        /// <returns>StoreConfiguration</returns>
        StoreConfiguration TxGetStoreConfiguration();
        
         /// <summary>
        /// Resolve the store configuration for the host POS store. This method should be used after API initialization.
        /// To look up the store configuration API internally connects to the SiteController Utility Server service.
        /// </summary>
        /// <returns>StoreConfiguration</returns>
        StoreConfiguration TxGetStoreConfiguration(Guid transactionId);
        
        /// <summary>
        /// Queries the interface for outstanding assignments on a POS check
        /// </summary>
        /// <param name="transactionId">Id of the transaction that assigned the programs</param>
        /// <param name="request">TxQueryAssignMents request</param>
        TxGetOpenAssignmentsResponse TxGetOpenAssignments(Guid transactionId, TxGetOpenAssignmentsRequest request);
        /// <summary>
        /// Queries the interface for a members profile details
        /// </summary>
        /// <param name="transactionId">The Transaction ID</param>
        /// <param name="request">The request parameters</param>
        TxGetMemberProfileResponse TxGetMemberProfile(Guid transactionId, TxGetMemberProfileRequest request);
        /// <summary>
        /// Creates a new member profile
        /// </summary>
        /// <param name="request">The request parameters</param>
        /// <param name="transactionId">The Transaction ID</param>
        TxAddMemberProfileResponse TxAddMemberProfile(Guid transactionId, TxAddMemberProfileRequest request);
        /// <summary>
        /// Adjusts a balance amount (credits).
        /// </summary>
        /// <param name="transactionId">The Transaction ID</param>
        /// <param name="request">The Transaction detail</param>
        TxAdjustCreditResponse TxAdjustCredit(Guid transactionId, TxAdjustCreditRequest request);
        /// <summary>
        /// Queries a members current bonus plan standings
        /// </summary>
        /// <param name="transactionId">The Transaction ID</param>
        /// <param name="request">The request parameters</param>
        TxGetBonusPlanStandingsResponse TxGetBonusPlanStandings(Guid transactionId, TxGetBonusPlanStandingsRequest request);
        /// <summary>
        /// Transfers a balance amount (credits).
        /// </summary>
        /// <param name="transactionId">The Transaction ID</param>
        /// <param name="request">The request parameters</param>
        TxTransferCreditResponse TxTransferCredit(Guid transactionId, TxTransferCreditRequest request);
        /// <summary>
        /// Apply a coupon to the host system.
        /// </summary>
        /// <param name="request">The coupon request contains coupon details</param>
        /// <returns>True if coupon sucessfully applied</returns>
        bool ApplyCoupon(Guid transactionId, TxApplyCouponRequest request);

        /// <summary>
        /// Reset(logically void) coupons on a check. The void lists offer codes to be voided, or empty lists to 
        /// void the whole check
        /// </summary>
        /// <param name="transactionId">The transaction for the operation</param>
        /// <param name="request">The request param conatining check details and offers to be voided. Empty lists mean void the entire check</param>
        void ResetCoupons(Guid transactionId, TxResetCouponRequest request);

        /// <summary>
        /// Resolves the receipt claim code for a check.
        /// </summary>
        /// <param name="storeId">Store Id</param>
        /// <param name="checkId">Check Id</param>
        /// <param name="dateOfBusiness">Date of business of the check</param>
        /// <returns>Receipt claim Id</returns>
        string GetClaimId(int storeId, int checkId, DateTime dateOfBusiness);

        /// <summary>
        /// Process loyalty DC redemption. Server must support advanced API.
        /// </summary>
        /// <param name="transId">Transaction Id</param>
        /// <param name="request">Request parameter</param>
        /// <returns>Response</returns>
        TxProcessDynamicCompRedemptionResult TxProcessDynamicCompRedemption(Guid transId, TxProcessDynamicCompRedemptionRequest request);
        /// <summary>
        /// Process loyalty DC deposit. Server must support advanced API.
        /// </summary>
        /// <param name="transId">Transaction Id</param>
        /// <param name="request">Request parameter</param>
        /// <returns>Response</returns>
        TxProcessDynamicCompDepositResult TxProcessDynamicCompDeposit(Guid transId, TxProcessDynamicCompDepositRequest request);
        /// <summary>
        /// Returns loyalty DC balance Amount. Server must support advanced API.
        /// </summary>
        /// <param name="transId">Transaction Id</param>
        /// <param name="cardNumber">Card Number</param>
        /// <returns>The balance amount or -1 if there is any error while executing the transaction</returns>
        TxDynamicCompStatus TxGetDynamicCompBalance(Guid transId, string cardNumber);
        /// <summary>
        /// Returns loyalty DC program configurations. Server must support advanced API.
        /// </summary>
        /// <param name="transId">Transaction Id</param>
        /// <param name="storeId">Store Id</param>
        /// <returns>Response</returns>
        TxGetDynamicCompConfigResult TxGetDynamicCompConfig(Guid transId, int storeId);
    }
}
