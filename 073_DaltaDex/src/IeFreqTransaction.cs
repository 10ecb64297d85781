/*
 * Declares member lookup, card assignment, reporting and coupon calls, each returning a
 * ZallenixLoyaltyResult. Each group is declared next to its events: LookUpMember with the lookup
 * complete and abort events, ReportEFreqMember with the member report event, and the coupon calls
 * with the action abort event.
 */
using System;
using TelteBex;

namespace DaltaDex
{
    public interface IeFreqTransaction
    {
        ZallenixLoyaltyResult GetMemberInfo(string cardNumber, out MemberInfo memberInfo);
        ZallenixLoyaltyResult GetMemberProfile(string cardNumber, out LoyaltyMemberProfile memberProfile);

        event LookupCompleteDelegate LookupCompleteEvent;
        event LookupAbortDelegate LookupAbortEvent;

        ZallenixLoyaltyResult AssignCard(string cardNumber, int checkId);
        ZallenixLoyaltyResult DeleteCard(int checkId);
        /// <summary>
        /// Besides the check id, this overload also takes the business date, assign id and card
        /// number.
        /// </summary>
        ZallenixLoyaltyResult DeleteCard(int checkId, DateTime dateOfBusiness, int assignId, string cardNumber);
        ZallenixLoyaltyResult CloseCard(int checkId);
        /// <summary>
        /// The claim id comes back through the out parameter, and the returned result reports the
        /// outcome.
        /// </summary>
        ZallenixLoyaltyResult GetClaimId(int checkId, DateTime dateOfBusiness, out string claimId);
        ZallenixLoyaltyResult LookUpMember(int lookUpReqId, string lookupValue);

        event eFreqMemberReportDelegate eFreqMemberReportEvent;
        ZallenixLoyaltyResult ReportEFreqMember(int checkId, DateTime dateOfBusiness);
        ZallenixLoyaltyResult ReportEFreqMember(int checkId, DateTime dateOfBusiness, string cardNumber);

        event eFreqActionAbortDelegate eFreqActionAbortEvent;
        ZallenixLoyaltyResult ApplyCoupon(string cardNumber, int checkId);
        ZallenixLoyaltyResult ResetCoupon(string cardNumber, int checkId);

        bool Ping();
    }
}
