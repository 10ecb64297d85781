/*
 * Converts loyalty server assign responses and their reward details into the EL-prefixed types,
 * and turns EL accepted and rejected rewards back into server types. It also builds result objects
 * from exceptions and maps specific exception types onto AssignAbortException or OfflineException.
 * When a response field is null, the mapping takes the value from the eFreq transaction data or
 * uses an empty string. Each Throw helper returns normally when the exception is not its exact
 * type, so callers can chain several of them on one caught exception. Because both the
 * not-authorized helper and ThrowOfflineException react to EFreqApiNotAuthorizedException,
 * whichever the caller runs first decides which exception is raised.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using DaltaDex;
using DaltaDex.eFreq.EnterpriseLoyalty;
using Fenvivia.Ixtafen.Loyalty.Server.Api;
using Fenvivia.Ixtafen.Loyalty.Server.Exceptions;

#endregion

namespace ObdaTra.eFreq.EnterpriseLoyalty
{
    #region EnterpriseLoyaltyHelper classes

    public static class EnterpriseLoyaltyHelper
    {
        /// <summary>
        /// Fills a new ELTxAssignResponse field by field, and args supplies fallbacks for card
        /// number, member text and other-voucher text. An exception inside the try is logged and
        /// the partly filled object is still returned, so the fields after the failing line keep
        /// their defaults. A null txAssignResponse therefore yields an empty object rather than an
        /// exception.
        /// </summary>
        public static ELTxAssignResponse FromTxAssignResponse(eFreqTransactionData args, TxAssignResponse txAssignResponse)
        {
            ELTxAssignResponse elTxAssignResponse = new ELTxAssignResponse();

            try
            {
                // For example, a null cardNumber in the response makes the result carry
                // args.CardNumber.
                elTxAssignResponse.cardNumber = txAssignResponse.cardNumber ?? args.CardNumber;
                elTxAssignResponse.headCheckText = txAssignResponse.headCheckText ?? string.Empty;
                elTxAssignResponse.maximumRewardsToAccept = txAssignResponse.maximumRewardsToAccept;
                elTxAssignResponse.memberText = txAssignResponse.memberText ?? args.MemberText;
                elTxAssignResponse.printAsVoucher = txAssignResponse.printAsVoucher;
                elTxAssignResponse.printRewardCheckText = txAssignResponse.printRewardCheckText;
                elTxAssignResponse.rejectedHeadCheckText = txAssignResponse.rejectedHeadCheckText ?? string.Empty;
                elTxAssignResponse.rejectedTailCheckText = txAssignResponse.rejectedTailCheckText ?? string.Empty;
                elTxAssignResponse.rewards = FromRewardDetails(txAssignResponse.rewards);
                // Copied without substitution, so a null tail text stays null, unlike the head and
                // rejected texts.
                elTxAssignResponse.tailCheckText = txAssignResponse.tailCheckText;
                elTxAssignResponse.ImmediateVoucherText = txAssignResponse.immediateVoucherText ?? string.Empty;
                // The right side of ?? only runs when otherVoucherText is null, so
                // GetVoucherTextToPrint is called only in that case.
                elTxAssignResponse.OtherVoucherText = txAssignResponse.otherVoucherText ?? args.GetVoucherTextToPrint();
                elTxAssignResponse.FullVoucherText = txAssignResponse.voucherText ?? string.Empty;
            }
            catch (Exception ex)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("FromTxAssignResponse", ex, "FromTxAssignResponse", 201);
            }
            return elTxAssignResponse;
        }

        /// <summary>
        /// Null input gives an empty list. Each reward gets its own discount list, which is empty
        /// but never null when the source has no discounts. If an exception occurs, it is logged
        /// and the rewards converted so far are returned.
        /// </summary>
        private static List<ELRewardDetails> FromRewardDetails(IEnumerable<RewardDetails> rewardDetails)
        {
            List<ELRewardDetails> rewardDetailsReturn = new List<ELRewardDetails>();
            try
            {
                if (rewardDetails != null)
                {
                    foreach (RewardDetails detail in rewardDetails)
                    {
                        ELRewardDetails elrewardDetails = new ELRewardDetails();

                        List<ELCheckItemDiscount> elcheckItemDiscounts = new List<ELCheckItemDiscount>();

                        if (detail.checkItemDiscounts != null)
                        {
                            foreach (CheckItemDiscount discounts in detail.checkItemDiscounts)
                            {
                                ELCheckItemDiscount elcheckItemDiscount = new ELCheckItemDiscount
                                {
                                    checkItemID = discounts.checkItemID,
                                    discount = discounts.discount
                                };
                                elcheckItemDiscounts.Add(elcheckItemDiscount);
                            }
                        }

                        elrewardDetails.checkItemDiscounts = elcheckItemDiscounts;
                        elrewardDetails.autoRejectReward = detail.autoRejectReward;
                        elrewardDetails.checkText = detail.checkText;
                        elrewardDetails.discountID = detail.discountID;
                        elrewardDetails.discountText = detail.discountText;
                        elrewardDetails.discountUpToDiscountAmount = detail.discountUpToDiscountAmount;
                        elrewardDetails.hstRewardProgramID = detail.hstRewardProgramID;
                        elrewardDetails.iteration = detail.iteration;
                        elrewardDetails.printOnVoucher = detail.printOnVoucher;
                        elrewardDetails.rewardProgramID = detail.rewardProgramID;
                        elrewardDetails.rewardType = detail.rewardType;
                        elrewardDetails.tierID = detail.tierID;
                        elrewardDetails.tierName = detail.tierName;
                        elrewardDetails.voucherText1 = detail.voucherText1;

                        rewardDetailsReturn.Add(elrewardDetails);
                    }
                }
            }
            catch (Exception ex)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("FromRewardDetails", ex, "FromRewardDetails", 255);
            }

            return rewardDetailsReturn;
        }

        /// <summary>
        /// Null input gives an empty list, and order is preserved. There is no try here, so an
        /// exception from a null element reaches the caller.
        /// </summary>
        public static List<AcceptedReward> FromELAcceptedReward(IList<ELAcceptedReward> elAcceptedRewards)
        {
            var acceptedRewards = new List<AcceptedReward>();

            if (elAcceptedRewards != null)
            {
                foreach (ELAcceptedReward elAcceptedReward in elAcceptedRewards)
                {
                    AcceptedReward acceptedReward = new AcceptedReward();
                    acceptedReward.discountAmount = elAcceptedReward.discountAmount;
                    acceptedReward.hstRewardProgramID = elAcceptedReward.hstRewardProgramID;
                    acceptedReward.iteration = elAcceptedReward.iteration;
                    acceptedReward.rewardProgramID = elAcceptedReward.rewardProgramID;
                    acceptedReward.tierID = elAcceptedReward.tierID;
                    acceptedRewards.Add(acceptedReward);
                }
            }
			return acceptedRewards;
        }

        /// <summary>
        /// Works the same way as FromELAcceptedReward: null gives an empty list, order is kept, and
        /// exceptions propagate.
        /// </summary>
        public static List<RejectedReward> FromELRejectedReward(IList<ELRejectedReward> elRejectedRewards)
        {
            var rejectedRewards = new List<RejectedReward>();

            if (elRejectedRewards != null)
            {
                foreach (ELRejectedReward eLRejectedReward in elRejectedRewards)
                {
                    RejectedReward rejectedReward = new RejectedReward();
                    rejectedReward.hstRewardProgramID = eLRejectedReward.hstRewardProgramID;
                    rejectedReward.iteration = eLRejectedReward.iteration;
                    rejectedReward.rejectionReason = eLRejectedReward.rejectionReason;
                    rejectedReward.rewardProgramID = eLRejectedReward.rewardProgramID;
                    rejectedReward.tierID = eLRejectedReward.tierID;
                    rejectedRewards.Add(rejectedReward);
                }
            }
            return rejectedRewards;
        }

        /// <summary>
        /// A null error gives an empty failureReason and error code 0. Otherwise the exception
        /// message and its converted code are used.
        /// </summary>
        public static ELoyaltyResult MakeLoyaltyResult(object data, Exception error)
        {
            string errorMessage = error != null ? error.Message : string.Empty;
            return new ELoyaltyResult { failureReason = errorMessage, errorCode = ConvertErrorCode(error) };
        }

        /// <summary>
        /// A null exception gives 0, and an EFreqApiException or any subclass (matched with is)
        /// gives its own ErrorCode. Any other exception gives -1, so an InvalidOperationException,
        /// for example, yields -1.
        /// </summary>
        public static int ConvertErrorCode(Exception ex)
        {
            if (ex == null)
            {
                return 0;
            }

            if (ex is EFreqApiException)
            {
                int errorCode = ((EFreqApiException)ex).ErrorCode;

                if (errorCode != 0)
                    return errorCode;
                else
                    return 0;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// The check uses an exact type, so subclasses of EFreqApiAbortException do not match and
        /// the method just returns. A matching exception is logged and rethrown as
        /// AssignAbortException with the same message.
        /// </summary>
        public static void ThrowAssignAbortFromEFreqApiAbortException(Exception ex)
        {
            if (ex.GetType() == typeof(EFreqApiAbortException))
            {
                var apiAbortException = (EFreqApiAbortException)ex;
                int errorCode = apiAbortException.ErrorCode;
                // Replaces a zero code so that AssignAbortException never receives 0 from this
                // path.
                if (errorCode == 0)
                {
                    errorCode = 32512;
                }
                global::ObdaTra.LoyaltyLog.Writer.Write("AssignImpl- ErrorCode ={0}, ErrorMessage={1}", errorCode,
                    apiAbortException.Message);
                throw new AssignAbortException(errorCode, apiAbortException.Message);
            }
        }

        /// <summary>
        /// Mirrors the abort helper for the exact type EFreqApiNotAuthorizedException, including
        /// the replacement of a zero code before logging and throwing.
        /// </summary>
        public static void ThrowAssignAbortFromEFreqApiNotAuthorizedException(Exception ex)
        {
            if (ex.GetType() == typeof(EFreqApiNotAuthorizedException))
            {
                var apiAbortException = (EFreqApiNotAuthorizedException)ex;
                int errorCode = apiAbortException.ErrorCode;
                if (errorCode == 0)
                {
                    errorCode = 32512;
                }
                global::ObdaTra.LoyaltyLog.Writer.Write("EFreqApiNotAuthorizedException ErrorCode ={0}, ErrorMessage={1}", errorCode,
                    apiAbortException.Message);
                throw new AssignAbortException(errorCode, apiAbortException.Message);
            }
        }

        /// <summary>
        /// Unlike the other two assign helpers, this one passes ErrorCode through unchanged, even
        /// when it is 0.
        /// </summary>
        public static void ThrowAssignAbortFromEFreqApiResponseException(Exception ex)
        {
            if (ex.GetType() == typeof(EFreqApiResponseException))
            {
                var apiAbortException = (EFreqApiResponseException)ex;
                global::ObdaTra.LoyaltyLog.Writer.Write("AssignImpl- ErrorCode ={0}, ErrorMessage={1}", apiAbortException.ErrorCode,
                    apiAbortException.Message);
                throw new AssignAbortException(apiAbortException.ErrorCode, apiAbortException.Message);
            }
        }

        /// <summary>
        /// Only the four listed exact types trigger the throw. The original message goes to the log
        /// only, and the caller gets a fixed message with code -101.
        /// </summary>
        public static void ThrowOfflineException(string functionName, Exception ex)
        {
            if (ex.GetType() == typeof(NotStartedException) || ex.GetType() == typeof(NotBouncedException) ||
                ex.GetType() == typeof(EFreqApiNotAuthorizedException) || ex.GetType() == typeof(CommunicationTimeoutException))
            {
                global::ObdaTra.LoyaltyLog.Writer.Write(functionName, ex.Message);

                const string offlineMessage = "Loyalty host is not reachable";
                throw new OfflineException(-101, offlineMessage);
            }
        }

        /// <summary>
        /// Always throws after logging, so the code after a call to it never runs.
        /// </summary>
        public static void ThrowOfflineDueToConfigException(string functionName)
        {
            const string offlineMessage = "Loyalty configuration error. Unable to initialize communication with Loyalty server";
            global::ObdaTra.LoyaltyLog.Writer.Write(functionName + ", " + offlineMessage);

            throw new OfflineException(-101, offlineMessage);
        }
    }

    #endregion
}
