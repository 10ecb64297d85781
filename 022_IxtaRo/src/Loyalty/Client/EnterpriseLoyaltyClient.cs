/*
 * Forwards loyalty requests from the caller to a LoyaltyClientService, mostly by queuing each one
 * on a SmartThreadPool and returning at once. Each queued call runs its service method on a pool
 * thread, catches any exception, and logs it at a severity picked from the loyalty error code. It
 * then raises LoyaltyOperationResultEvent with the caller's requestId and a LoyaltyResult holding
 * the data, the message and an error code. Two queries, SupportedLookupTypes and
 * GetForgottenCardId, run synchronously and return their value, while six interface members throw
 * NotSupportedException. Configuration changes reported by the service are passed on through the
 * ConfigurationUpdated event.
 */
using System;
using System.Collections.Generic;
using TelteBex;
using LoyaltyService;
using IxtaRo.Interfaces;
using SybeDorEnterpriseLoyaltyClient;
using Fenvivia.Ixtafen.Loyalty.Server.Api;
using Amib.Threading;
using Fenvivia.Ixtafen.Loyalty.Server.Exceptions;
using Fenvivia.Ixtafen.Loyalty.Common.Constants;
using StoreConfigFile;

namespace Loyalty.Client
{
    /// <summary>
    /// Implements both loyalty interfaces over one LoyaltyClientService, so internal and external
    /// callers share the same service, pool and log.
    /// </summary>
    class EnterpriseLoyaltyClient: InternalLoyaltyInterface, ExternalLoyaltyInterface
    {
        /// <summary>
        /// Created by the constructor from the injected dependencies; every forwarding method in
        /// the class reaches the loyalty back end through this instance.
        /// </summary>
        private LoyaltyClientService m_oService;
        /// <summary>
        /// The same pool instance is also handed to the service, so the service's own work and the
        /// requests queued here share one pool.
        /// </summary>
        private SmartThreadPool m_oThreadPool;
        private ILogWriter m_oLog;

        public EnterpriseLoyaltyClient(ILogWriter log, ILoyaltyApi loyaltyApi, ILoyaltyDataAccess dataAccess, SmartThreadPool threadPool, StoreConfigFileManager configFileManager)
        {
            // The service is built here rather than injected, so this client owns it together with
            // its ConfigurationChanged subscription.
            m_oService = new LoyaltyClientService(log, loyaltyApi, dataAccess, configFileManager, threadPool);
            m_oThreadPool = threadPool;
            m_oLog = log;
            // The lambda reads the ConfigurationUpdated field each time it fires, so handlers
            // subscribed after construction still receive changes; the field's empty default
            // delegate means invoking it never meets null.
            m_oService.ConfigurationChanged += (data, cached) => ConfigurationUpdated(data, cached);
        }

        #region ExternalLoyaltyInterface Members

        /// <summary>
        /// Starts with an empty delegate so the worker in QueueAsyncWorkItem can raise it without a
        /// null check even when no one has subscribed.
        /// </summary>
        public event LoyaltyOperationResult LoyaltyOperationResultEvent = delegate(string requestId, LoyaltyResult result) {};

        #region PerformLookUp
        /// <summary>
        /// Returns before the lookup runs; the caller matches the later LoyaltyOperationResultEvent
        /// to this call by requestId.
        /// </summary>
        public void PerformLookUp(string requestId, string[] searchText, MemberLookupType lookupType = MemberLookupType.Generic)
        {
            m_oLog.WriteFunctionStart("PerformLookUp", requestId, searchText);

            // The closure captures searchText and lookupType, so the array is read on the pool
            // thread when the item runs, not when this call is made.
            QueueAsyncWorkItem(
                "PerformLookUp",
                requestId,
                reqId => m_oService.LookupMember(reqId, searchText, lookupType));

            m_oLog.WriteFunctionEnd("PerformLookUp");
        }
        #endregion

        #region SupportedLookupTypes
        /// <summary>
        /// Runs on the caller's thread with no queuing; WriteFunctionReturning logs the array and
        /// hands the same value back as the return value.
        /// </summary>
        public MemberLookupType[] SupportedLookupTypes()
        {
            m_oLog.WriteFunctionStart("SupportedLookupTypes");

            MemberLookupType[] lookupTypes = m_oService.GetLookupTypes();

            return m_oLog.WriteFunctionReturning("SupportedLookupTypes", lookupTypes);
        }
        #endregion

        #region GetBonusPlanStandings
        /// <summary>
        /// The two flags are passed to the service unchanged; this method only queues the call and
        /// logs its arguments.
        /// </summary>
        public void GetBonusPlanStandings(string requestId, string memberId, bool availableItemsReturn, bool purchasedItemsReturn)
        {
            m_oLog.WriteFunctionStart(
                "GetBonusPlanStandings",
                requestId,
                memberId,
                availableItemsReturn,
                purchasedItemsReturn);

            QueueAsyncWorkItem(
                "GetBonusPlanStandings",
                requestId,
                reqId => m_oService.GetBonusPlanStandings(reqId, memberId, availableItemsReturn, purchasedItemsReturn));

            m_oLog.WriteFunctionEnd("GetBonusPlanStandings");
        }
        #endregion

        #region AssignCard
        public void AssignCard(
            string requestId, 
            int checkId, 
            string cardId, 
            int empId, 
            LoyaltyManagerApproval mgrApproval, 
            IList<int> entries, 
            bool redeemRewards)
        {
            // Only requestId and checkId are logged here; the card number, approval and entries go
            // to the service without being written to the log.
            m_oLog.WriteFunctionStart("AssignCard", requestId, checkId);

            QueueAsyncWorkItem(
                "AssignCard",
                requestId,
                reqId => m_oService.AssignCardByNumber(reqId, checkId, cardId, empId, mgrApproval, entries, redeemRewards));

            m_oLog.WriteFunctionEnd("AssignCard");
        }
        #endregion

        #region AssignMagCard
        /// <summary>
        /// Same flow as AssignCard, but the magCard string goes to AssignCardFromTrack instead of
        /// AssignCardByNumber.
        /// </summary>
        public void AssignMagCard(
            string requestId, 
            int checkId, 
            string magCard, 
            int empId, 
            LoyaltyManagerApproval mgrApproval, 
            IList<int> entries, 
            bool redeemRewards)
        {
            m_oLog.WriteFunctionStart("AssignMagCard", requestId, checkId);

            QueueAsyncWorkItem(
                "AssignMagCard",
                requestId,
                reqId => m_oService.AssignCardFromTrack(reqId, checkId, magCard, empId, mgrApproval, entries, redeemRewards));

            m_oLog.WriteFunctionEnd("AssignMagCard");
        }
        #endregion

        #region AssignCardToLoyalty
        public void AssignCardToLoyalty(
            string requestId, 
            int checkId, 
            string cardId, 
            int empId, 
            LoyaltyManagerApproval mgrApproval, 
            AssignOptions options)
        {
            m_oLog.WriteFunctionStart("AssignCardToLoyalty", requestId, checkId, cardId, empId, mgrApproval, options);

            QueueAsyncWorkItem(
                "AssignCardToLoyalty",
                requestId,
                reqId => m_oService.AssignCardToLoyalty(reqId, checkId, cardId, empId, mgrApproval, options));

            m_oLog.WriteFunctionEnd("AssignCardToLoyalty");
        }
        #endregion

        #region AssignCardsToCheck
        /// <summary>
        /// The whole cardsInfos array goes to the service as one queued request, so one result
        /// event is raised for the batch.
        /// </summary>
        public void AssignCardsToCheck(string requestId, int checkId, int empId, LoyaltyAssignmentInfo[] cardsInfos)
        {
            m_oLog.WriteFunctionStart("AssignCardsToCheck", requestId, checkId, empId, cardsInfos);

            QueueAsyncWorkItem(
                "AssignCardsToCheck",
                requestId,
                reqId => m_oService.AssignCards(reqId, checkId, empId, cardsInfos));

            m_oLog.WriteFunctionEnd("AssignCardsToCheck");
        }
        #endregion

        #region GetForgottenCardId
        /// <summary>
        /// Synchronous: returns whatever GetClaimId yields for the check, including null, without
        /// going through the thread pool.
        /// </summary>
        public string GetForgottenCardId(int checkId)
        {
            m_oLog.WriteFunctionStart("GetForgottenCardId", checkId);

            string cardId = m_oService.GetClaimId(checkId);

            return m_oLog.WriteFunctionReturning("GetForgottenCardId", cardId);
        }
        #endregion

        #region DeleteCardFromLoyalty
        /// <summary>
        /// Goes to DeleteCheckCard with assignmentIndex, while DeleteCard below uses employee and
        /// manager approval instead of an index.
        /// </summary>
        public void DeleteCardFromLoyalty(string requestId, int checkId, string cardId, int assignmentIndex)
        {
            m_oLog.WriteFunctionStart("DeleteCardFromLoyalty", requestId, checkId, cardId, assignmentIndex);

            QueueAsyncWorkItem(
                "DeleteCardFromLoyalty",
                requestId,
                reqId => m_oService.DeleteCheckCard(reqId, checkId, cardId, assignmentIndex));

            m_oLog.WriteFunctionEnd("DeleteCardFromLoyalty");
        }
        #endregion

        #region DeleteCard
        public void DeleteCard(string requestId, int checkId, string cardId, int empId, LoyaltyManagerApproval mgrApproval)
        {
            m_oLog.WriteFunctionStart("DeleteCard", requestId, checkId, cardId, empId, mgrApproval);

            QueueAsyncWorkItem(
                "DeleteCard",
                requestId,
                reqId => m_oService.DeleteCard(reqId, checkId, cardId, empId, mgrApproval));

            m_oLog.WriteFunctionEnd("DeleteCard");
        }
        #endregion

        #region AcceptRewards
        public void AcceptRewards(
            string requestId, 
            int checkId, 
            IList<LoyaltyAcceptedReward> acceptedRewards, 
            IList<LoyaltyRejectedReward> rejectedAwards)
        {
            // Thrown straight to the caller; no work item is queued and no result event is raised
            // for this requestId.
            throw new NotSupportedException();
        }
        #endregion
        #region AddForgottenCard
        public void AddForgottenCard(string requestId, int checkId, int empId, LoyaltyManagerApproval mgrApproval, IList<int> entries)
        {
            m_oLog.WriteFunctionStart("AddForgottenCard", requestId, checkId);

            QueueAsyncWorkItem(
                "AddForgottenCard",
                requestId,
                reqId => m_oService.AssignForgottenCard(reqId, checkId, empId, mgrApproval, entries));

            m_oLog.WriteFunctionEnd("AddForgottenCard");
        }
        #endregion
        #region ApplyCouponToCheck
        public void ApplyCouponToCheck(
            string requestId,
            int checkId, 
            int compTypeId, 
            double amount, 
            int employeeId, 
            string cardNumber, 
            IList<int> entryIds,
            bool queued)
        {
            // Unlike most methods here, every argument is logged, the card number and entry ids
            // included.
            m_oLog.WriteFunctionStart("ApplyCouponToCheck", requestId, checkId, compTypeId, amount, employeeId, cardNumber, entryIds, queued);

            QueueAsyncWorkItem(
                "ApplyCouponToCheck",
                requestId,
                reqId => m_oService.ApplyCouponToEntries(reqId, checkId, compTypeId, amount, employeeId, cardNumber, entryIds, queued));

            m_oLog.WriteFunctionEnd("ApplyCouponToCheck");
        }
        #endregion
        #region ApplyCoupon
        public void ApplyCoupon(string requestId, int checkId, LoyaltyCouponInfo coupon, string messageFlag, bool queued)
        {
            m_oLog.WriteFunctionStart("ApplyCoupon", requestId, checkId, coupon, messageFlag, queued);

            QueueAsyncWorkItem(
                "ApplyCoupon",
                requestId,
                reqId => m_oService.SubmitCouponApplication(reqId, checkId, coupon, messageFlag, queued));

            m_oLog.WriteFunctionEnd("ApplyCoupon");
        }
        #endregion
        #region ResetCoupon
        public void ResetCoupon(string requestId, int checkId, LoyaltyCouponInfo coupon, string messageFlag, bool queued)
        {
            throw new NotSupportedException();
        }
        #endregion
        #region RequestLoyaltyStatus
        public int RequestLoyaltyStatus(int checkId, string cardId)
        {
            throw new NotSupportedException();
        }
        #endregion
        #region ResetCouponForCheck
        public void ResetCouponForCheck(string requestId, int checkId, LoyaltyCouponInfo coupon, string messageFlag, bool queued)
        {
            throw new NotSupportedException();
        }
        #endregion
        #region CarryoverCard
        /// <summary>
        /// Goes to the service's TransferCard; only the check and card ids are passed.
        /// </summary>
        public void CarryoverCard(string requestId, int checkId, string cardId)
        {
            m_oLog.WriteFunctionStart("CarryoverCard", requestId, checkId, cardId);

            QueueAsyncWorkItem(
                "CarryoverCard",
                requestId,
                reqId => m_oService.TransferCard(reqId, checkId, cardId));

            m_oLog.WriteFunctionEnd("CarryoverCard");
        }
        #endregion
        #region GetMemberProfile
        public void GetMemberProfile(string requestId, string cardId)
        {
            m_oLog.WriteFunctionStart("GetMemberProfile", requestId, cardId);

            QueueAsyncWorkItem(
                "GetMemberProfile",
                requestId,
                reqId => m_oService.GetMemberProfile(reqId, cardId));

            m_oLog.WriteFunctionEnd("GetMemberProfile");
        }
        #endregion
        #region GetReport
        public void GetReport(string requestId, string cardId)
        {
            m_oLog.WriteFunctionStart("GetReport", requestId, cardId);

            QueueAsyncWorkItem(
                "GetReport",
                requestId,
                reqId => m_oService.GetReport(reqId, cardId));

            m_oLog.WriteFunctionEnd("GetReport");
        }
        #endregion
        #region AssignMemberless
        public void AssignMemberless(string requestId, int checkId, int employeeId)
        {
            m_oLog.WriteFunctionStart("AssignMemberless", requestId, checkId);

            QueueAsyncWorkItem(
                "AssignMemberless",
                requestId,
                reqId => m_oService.AssignMemberlessCard(reqId, checkId, employeeId));

            m_oLog.WriteFunctionEnd("AssignMemberless");
        }
        #endregion
        #region GetLoyaltyCheckInfo
        public LoyaltyMemberCheckInfo[] GetLoyaltyCheckInfo(int checkId, int empId)
        {
            throw new NotSupportedException();
        }
        #endregion

        #region LoyaltyCallbackEvent

        public event LoyaltyCallbackDelegate LoyaltyCallbackEvent;

        #endregion

        #region LoyaltyCallbackComplete
        public void LoyaltyCallbackComplete(LoyaltyCallbackResponse response)
        {
            throw new NotSupportedException();
        }
        #endregion

        #region GetDynamicCompConfig
        public void GetDynamicCompConfig(string requestId)
        {
            m_oLog.WriteFunctionStart("GetDynamicCompConfig", requestId);

            QueueAsyncWorkItem(
                "GetDynamicCompConfig",
                requestId,
                reqId => m_oService.GetDynamicCompConfig(reqId));

            m_oLog.WriteFunctionEnd("GetDynamicCompConfig");
        }
        #endregion

        #region GetDynamicCompBalance
        public void GetDynamicCompBalance(string requestId, string cardId)
        {
            m_oLog.WriteFunctionStart("GetDynamicCompBalance", requestId, cardId);

            QueueAsyncWorkItem(
                "GetDynamicCompBalance",
                requestId,
                reqId => m_oService.GetDynamicCompBalance(reqId, cardId));

            m_oLog.WriteFunctionEnd("GetDynamicCompBalance");
        }
        #endregion

        #region ProcessDynamicComp
        /// <summary>
        /// Only requestId and cardId are logged; amount and reasonId go to the service without
        /// being written to the log.
        /// </summary>
        public void ProcessDynamicComp(string requestId, string cardId, decimal amount, int reasonId)
        {
            m_oLog.WriteFunctionStart("ProcessDynamicComp", requestId, cardId);

            QueueAsyncWorkItem(
                "ProcessDynamicComp",
                requestId,
                reqId => m_oService.ProcessDynamicComp(reqId, cardId, amount, reasonId));

            m_oLog.WriteFunctionEnd("ProcessDynamicComp");
        }
        #endregion

        /// <summary>
        /// Every async public method funnels through here: T is inferred from the service method's
        /// return type, the caller returns once the item is queued, and the result event is raised
        /// after both success and failure, with any exception turned into data on the
        /// LoyaltyResult.
        /// </summary>
        private void QueueAsyncWorkItem<T>(string methodName, string reqId, ResultProducer<T> asyncOperation)
        {
            m_oThreadPool.QueueWorkItem(
                delegate
                {
                    // Both locals start empty so that after a failure the event still gets a
                    // result: ex holds the error and data stays default(T).
                    Exception ex = null;
                    T data = default(T);

                    try
                    {
                        // The lambda receives the same reqId passed in, so the service sees the
                        // caller's requestId.
                        data = asyncOperation(reqId);
                    }
                    catch (EFreqApiException efx)
                    {
                        // This clause must come before the general Exception clause; C# rejects a
                        // specific catch placed after a broader one.
                        ex = efx;

                        // For example, a MemberIdNotFound failure maps to Warning, so only the
                        // message is logged and not the full exception.
                        LogSeverityLevel severityLevel = GetEFreqExceptionSeverityLevel(efx);

                        if ( severityLevel == LogSeverityLevel.Error)
                            m_oLog.WriteException(methodName, efx, "Async");
                        else
                            m_oLog.Write(severityLevel, "{0}: {1}",methodName, efx.Message);
                    }
                    catch (Exception x)
                    {
                        ex = x;
                        // Any other exception is always logged in full, and MakeResult will map it
                        // to ZallenixError.
                        m_oLog.WriteException(methodName, x, "Async");
                    }

                    // For a value-type T, data is never null, so the log reports not null even
                    // when the operation failed.
                    m_oLog.Write("Raising {0}ResultEvent for GUID {1}, results: {2}, exception: {3}",
                        methodName,
                        reqId,
                        data == null ? "null" : "not null",
                        ex == null ? "none" : ex.Message);

                    // Raised on the pool thread, so subscribers run there and not on the thread
                    // that made the original request.
                    LoyaltyOperationResultEvent(reqId, MakeResult(data, ex));
                });
        }

        /// <summary>
        /// Takes the request id and returns the service's result; it exists so each call site can
        /// be written as a lambda over reqId.
        /// </summary>
        private delegate T ResultProducer<T>(string reqId);

        /// <summary>
        /// On success failureReason is an empty string and exception is null; data is boxed to
        /// object, so callers must cast it back to the service's result type.
        /// </summary>
        private static LoyaltyResult MakeResult(object data, Exception e)
        {
            // The exception message becomes the failure reason, so callers see the same text that
            // was logged.
            string reason = e != null ? e.Message : string.Empty;

            return new LoyaltyResult()
            {
                failureReason = reason,
                exception = e,
                data = data,
                errorCode = GetErrorCodeFromException(e)
            };
        }
        /// <summary>
        /// Maps the caught exception to the code in the result: null gives OK, an EFreqApiException
        /// with a nonzero code is cast straight to ErrorCodes, and anything else gives
        /// ZallenixError.
        /// </summary>
        private static ErrorCodes GetErrorCodeFromException(Exception exception)
        {
            if (exception == null) return ErrorCodes.OK;

            if (exception is EFreqApiException)
            {
                var code = (exception as EFreqApiException).ErrorCode;
                // The cast keeps the raw number even when ErrorCodes has no member with that
                // value, so both enums must share numbering for the code to mean anything; for
                // example, code 5 becomes (ErrorCodes)5.
                if (code != 0)
                    return (ErrorCodes)code;

                // A zero code from the API is reported as UnknownLoyaltyError instead of being
                // cast through as zero.
                return ErrorCodes.UnknownLoyaltyError;
            }


            return ErrorCodes.ZallenixError;
        }

        private static LogSeverityLevel GetEFreqExceptionSeverityLevel(EFreqApiException ex)
        {
            // The code is read as LoyaltyErrorCodes here, a different enum from the ErrorCodes
            // used for the result, so the same number is checked against two lists.
            switch ((LoyaltyErrorCodes)ex.ErrorCode)
            {
                // Lookup misses and card check-digit failures are expected user input errors, so
                // they are logged as warnings only.
                case LoyaltyErrorCodes.MemberIdNotFound:
                case LoyaltyErrorCodes.CardIntChkDigValidationFailed:
                case LoyaltyErrorCodes.SearchUnableToCompleteSearch:
                    return LogSeverityLevel.Warning;

                // An existing memberless reservation is logged at Normal_High, below Warning and
                // Error.
                case LoyaltyErrorCodes.MemberlessReservationAlreadyExists:
                    return LogSeverityLevel.Normal_High;

                // Any code not listed, zero included, is treated as an error and logged with the
                // full exception.
                default:
                    return LogSeverityLevel.Error;
            }
        }
        #endregion

        #region ConfigurationUpdated Event
        /// <summary>
        /// The empty default delegate lets the constructor's forwarding lambda invoke this event
        /// without a null check.
        /// </summary>
        public event ConfigurationUpdated ConfigurationUpdated = delegate(IDictionary<string, string> data, bool cached) { };
        /// <summary>
        /// Runs the request on the caller's thread through the service, not through the thread
        /// pool.
        /// </summary>
        public void RequestStoreConfiguration()
        {
            m_oService.RequestStoreConfiguration();
        }
        #endregion
    }
}
