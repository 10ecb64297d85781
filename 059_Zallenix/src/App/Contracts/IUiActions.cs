/*
 * Starts the loyalty screens for a member check. These cover assigning a member by card, phone
 * number or short code, redeeming rewards, balance inquiry, coupons and reopening the check. It
 * can also show a notice or time out all dialogs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Windows.Forms;
using Zallenix.Loyalty.JALLAREL;
using Zallenix.Loyalty.JALLAREL.UI.Forms;
using TelteBex;
using RalreTia;
using WebService = Zallenix.Loyalty.JALLAREL.WebService;

namespace App.UiActions
{
    internal interface IUiActions
    {
        void AssignByLoyaltyCard(MemberCheck.MemberCheckInfo check);
        void PresentRedeemRewardsDialog(MemberCheck.MemberCheckInfo check);
        void AssignByPhoneNumber(MemberCheck.MemberCheckInfo check);
        /// <summary>
        /// Post or Send on the returned SynchronizationContext runs a delegate in that context.
        /// </summary>
        System.Threading.SynchronizationContext GetSyncContext();
        void ShowBalanceInquiry(MemberCheck.MemberCheckInfo check);
        void AssignByShortCode(MemberCheck.MemberCheckInfo check);
        void ShowCoupons(MemberCheck.MemberCheckInfo check);
        void ShowNotice(string message);
        void TimeOutAllDialogs();
        void ReopenCheck(MemberCheck.MemberCheckInfo check);
    }
}
