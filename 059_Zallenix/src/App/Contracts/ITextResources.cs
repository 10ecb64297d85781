/*
 * Gives the display texts for the loyalty dialogs. Three come from methods: default, member
 * summary and error. The rest are read-only properties: entry prompts and headers for card, phone,
 * short code and coupon. They also hold notices about mobile payment, order mode, refund mode,
 * registration and the service not being ready.
 */
using System.Runtime.CompilerServices;
using CheckoutMessages;

namespace App.Texts
{
    /// <summary>
    /// Prompts come in text and header pairs, such as EnterShortCode with EnterShortCodeHeader, for
    /// the two strings an input dialog takes.
    /// </summary>
    internal interface ITextResources
    {
        string GetDefaultText();
        string GetMemberSummaryText();
        string GetErrorText();
        string AtgIsNotReady { get; }
        string CardIsNotRegisteredToLoyalty { get; }
        string ContinueToPayment { get; }
        string CouldNotApplyOrderMode { get; }
        string EnterCouponCodeText { get; }
        string EnterCouponCodeTextHeader { get; }
        string EnterLoyaltyCardNumber { get; }
        string EnterLoyaltyCardNumberHeader { get; }
        string EnterPhoneNumberText { get; }
        string EnterPhoneNumberTextHeader { get; }
        string EnterShortCode { get; }
        string EnterShortCodeHeader { get; }
        string MobilePaymentAlreadyAppliedToCheck { get; }
        string MobilePaymentCheckIsAlreadyTendered { get; }
        string NoOrderModeHasBeenApplied { get; }
        string RefundModeIsNotSupported { get; }
        string ReplaceShortCodeByText { get; }
        string WouldYouLikeToRegisterLoyaltyCardQuestion { get; }
    }
}
