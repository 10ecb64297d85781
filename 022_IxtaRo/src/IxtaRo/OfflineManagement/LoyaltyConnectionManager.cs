using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Fenvivia.Ixtafen.Loyalty.Server.Api;
using Fenvivia.Ixtafen.Loyalty.Server.Exceptions;
using IxtaRo.Interfaces;
using TelteBex;

namespace IxtaRo.OfflineManagement
{
    /// <summary>
    /// Stands between the loyalty client and the loyalty server. Calls go to the server; an assign,
    /// close, accept-and-close, delete or transfer that fails for a network reason, or that belongs
    /// to a check already flagged offline, is written to the action queue instead and the check is
    /// flagged offline, so the POS carries on. TryToReconnect replays the queue.
    /// </summary>
    public class LoyaltyConnectionManager : ILoyaltyApi
    {
        private readonly ILogWriter log;
        private readonly ILoyaltyApi api;
        private readonly ILoyaltyDataAccess data;
        private readonly LoyaltyActionQueue queue;

        public LoyaltyConnectionManager(ILogWriter log, ILoyaltyApi api, ILoyaltyDataAccess data, LoyaltyActionQueue queue)
        {
            this.log = log;
            this.api = api;
            this.data = data;
            this.queue = queue;
        }

        /// <summary>
        /// A failure to reach the server (socket, stream, web or timeout), also when it is the
        /// inner exception of another one.
        /// </summary>
        public static bool IsNetworkProblem(Exception e)
        {
            for (; e != null; e = e.InnerException)
            {
                if (e is SocketException || e is IOException || e is WebException || e is CommunicationTimeoutException || e is TimeoutException)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Replays the queued actions; runs from the offline timer.
        /// </summary>
        public void TryToReconnect()
        {
            try
            {
                if (queue.Count > 0)
                {
                    log.Write("Trying to process {0} queued loyalty actions", queue.Count);
                    queue.TryToProcessQueue(api);
                }
            }
            catch (Exception e)
            {
                log.WriteException("TryToReconnect", e);
            }
        }

        private bool IsCheckOffline(int checkId)
        {
            return !data.CheckFlagsManager.GetCheckOnlineFlag((uint)checkId);
        }

        /// <summary>
        /// Sends the call unless the check is offline; queues it when the check is offline or the
        /// server cannot be reached, and then flags the check offline.
        /// </summary>
        private void SendOrQueue(string name, int checkId, Action send, Action enqueue)
        {
            if (!IsCheckOffline(checkId))
            {
                try
                {
                    send();
                    return;
                }
                catch (Exception e)
                {
                    if (!IsNetworkProblem(e))
                        throw;
                    log.WriteException(name, e);
                }
                data.CheckFlagsManager.SetCheckOnlineFlag((uint)checkId, false);
            }
            log.Write("{0} for check {1} queued for later", name, checkId);
            enqueue();
        }

        public Version ApiVersion { get { return api.ApiVersion; } }

        /// <summary>
        /// Offline, the assign is queued and answered with no rewards; the card is flagged as
        /// assigned offline.
        /// </summary>
        public TxAssignResponse TxAssign(Guid transactionId, TxAssignRequest request)
        {
            TxAssignResponse response = null;
            SendOrQueue("TxAssign", request.checkID, () => response = api.TxAssign(transactionId, request), () =>
            {
                queue.QueueAssign(transactionId, request);
                data.CheckFlagsManager.SetCardAssignedOnlineFlag((uint)request.checkID, request.cardNumber, false);
                response = new TxAssignResponse { cardNumber = request.cardNumber };
            });
            return response;
        }

        /// <summary>
        /// The accept of an offline assign is made when the queued assign is replayed, so it is
        /// not sent for an offline check.
        /// </summary>
        public void TxAccept(Guid transactionId, TxAcceptRequest request)
        {
            if (IsCheckOffline(request.checkID))
            {
                log.Write("TxAccept for offline check {0} is made when its assign is replayed", request.checkID);
                return;
            }
            api.TxAccept(transactionId, request);
        }

        public void TxAcceptClose(Guid acceptTransactionId, TxAcceptRequest acceptRequest, Guid closeTransactionId, TxCloseRequest closeRequest)
        {
            SendOrQueue("TxAcceptClose", closeRequest.checkID, () => api.TxAcceptClose(acceptTransactionId, acceptRequest, closeTransactionId, closeRequest),
                () => queue.QueueAcceptClose(acceptTransactionId, acceptRequest, closeTransactionId, closeRequest));
        }

        public void TxClose(Guid transactionId, TxCloseRequest request)
        {
            SendOrQueue("TxClose", request.checkID, () => api.TxClose(transactionId, request), () => queue.QueueClose(transactionId, request));
        }

        public void TxDelete(Guid transactionId, TxDeleteRequest request)
        {
            SendOrQueue("TxDelete", request.checkID, () => api.TxDelete(transactionId, request), () => queue.QueueDelete(transactionId, request));
        }

        public void TxTransfer(Guid transactionId, TxTransferRequest request)
        {
            SendOrQueue("TxTransfer", request.oldCheckID, () => api.TxTransfer(transactionId, request), () => queue.QueueTransfer(transactionId, request));
        }

        public void TxCompleteAssignment(Guid transactionId, TxCompleteAssignmentRequest parameters) { api.TxCompleteAssignment(transactionId, parameters); }
        public TxAssignResponse TxAssignDelete(Guid assignTransactionId, TxAssignRequest request, Guid deleteTransactionId) { return api.TxAssignDelete(assignTransactionId, request, deleteTransactionId); }
        public TxLookupResponse TxLookup(Guid transactionId, string searchText) { return api.TxLookup(transactionId, searchText); }
        public TxReportResponse TxReport(Guid transactionId, TxReportRequest request) { return api.TxReport(transactionId, request); }
        public StoreConfiguration TxGetStoreConfiguration() { return api.TxGetStoreConfiguration(); }
        public StoreConfiguration TxGetStoreConfiguration(Guid transactionId) { return api.TxGetStoreConfiguration(transactionId); }
        public TxGetOpenAssignmentsResponse TxGetOpenAssignments(Guid transactionId, TxGetOpenAssignmentsRequest request) { return api.TxGetOpenAssignments(transactionId, request); }
        public TxGetMemberProfileResponse TxGetMemberProfile(Guid transactionId, TxGetMemberProfileRequest request) { return api.TxGetMemberProfile(transactionId, request); }
        public TxAddMemberProfileResponse TxAddMemberProfile(Guid transactionId, TxAddMemberProfileRequest request) { return api.TxAddMemberProfile(transactionId, request); }
        public TxAdjustCreditResponse TxAdjustCredit(Guid transactionId, TxAdjustCreditRequest request) { return api.TxAdjustCredit(transactionId, request); }
        public TxGetBonusPlanStandingsResponse TxGetBonusPlanStandings(Guid transactionId, TxGetBonusPlanStandingsRequest request) { return api.TxGetBonusPlanStandings(transactionId, request); }
        public TxTransferCreditResponse TxTransferCredit(Guid transactionId, TxTransferCreditRequest request) { return api.TxTransferCredit(transactionId, request); }
        public bool ApplyCoupon(Guid transactionId, TxApplyCouponRequest request) { return api.ApplyCoupon(transactionId, request); }
        public void ResetCoupons(Guid transactionId, TxResetCouponRequest request) { api.ResetCoupons(transactionId, request); }
        public string GetClaimId(int storeId, int checkId, DateTime dateOfBusiness) { return api.GetClaimId(storeId, checkId, dateOfBusiness); }
        public TxProcessDynamicCompRedemptionResult TxProcessDynamicCompRedemption(Guid transId, TxProcessDynamicCompRedemptionRequest request) { return api.TxProcessDynamicCompRedemption(transId, request); }
        public TxProcessDynamicCompDepositResult TxProcessDynamicCompDeposit(Guid transId, TxProcessDynamicCompDepositRequest request) { return api.TxProcessDynamicCompDeposit(transId, request); }
        public TxDynamicCompStatus TxGetDynamicCompBalance(Guid transId, string cardNumber) { return api.TxGetDynamicCompBalance(transId, cardNumber); }
        public TxGetDynamicCompConfigResult TxGetDynamicCompConfig(Guid transId, int storeId) { return api.TxGetDynamicCompConfig(transId, storeId); }
    }
}
