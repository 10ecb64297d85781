/*
 * Declares the loyalty operations a checkout exposes, each taking a MemberCheck.MemberCheckInfo
 * that identifies the check it acts on. Because it inherits ICheckoutEvents, anyone holding this
 * interface can both call these operations and subscribe to the checkout events. Most members
 * return void; the rest are bool queries or lookups of payment, mobile payment and status records.
 */
namespace Checkout.Contracts
{
    internal interface ILoyaltyCheckout : Checkout.Events.ICheckoutEvents
    {
        /// <summary>
        /// Logger is declared as a method rather than a property, returning a TelteBex.ILogWriter.
        /// </summary>
        TelteBex.ILogWriter Logger();
        /// <summary>
        /// Add, remove and update of member numbers share one signature: the check, a
        /// MemberNumberKind and the number string.
        /// </summary>
        void AddMemberNumber(MemberCheck.MemberCheckInfo check, Zallenix.Loyalty.JALLAREL.MemberNumberKind kind, string number);
        void RemoveMemberNumber(MemberCheck.MemberCheckInfo check, Zallenix.Loyalty.JALLAREL.MemberNumberKind kind, string number);
        void UpdateMemberNumber(MemberCheck.MemberCheckInfo check, Zallenix.Loyalty.JALLAREL.MemberNumberKind kind, string number);
        void ReleaseAccount(MemberCheck.MemberCheckInfo check);
        void RegisterMember(MemberCheck.MemberCheckInfo check, string memberNumber);
        void SubmitOrder(MemberCheck.MemberCheckInfo check);
        void ApplyOffers(MemberCheck.MemberCheckInfo check);
        void AssignCardNumber(MemberCheck.MemberCheckInfo check, string discountCode);
        void InquireBalance(MemberCheck.MemberCheckInfo check);
        void UpdateDiscounts(MemberCheck.MemberCheckInfo check);
        void ChangeCompensation(MemberCheck.MemberCheckInfo check, DiscountChangeEvents.DiscountChangeEventArgs change);
        bool IsMemberAssigned(MemberCheck.MemberCheckInfo check);
        void SplitCheck(MemberCheck.MemberCheckInfo check, int tableId);
        void ApplyPaymentMethod(MemberCheck.MemberCheckInfo check, App.MemberHandlers.MemberInfoHandler handler);
        void RequestPaymentAuthorization(MemberCheck.MemberCheckInfo check);
        /// <summary>
        /// VoidPayment is overloaded: this form takes only the check, while the next one also takes
        /// a paymentId naming one payment.
        /// </summary>
        void VoidPayment(MemberCheck.MemberCheckInfo check);
        void VoidPayment(MemberCheck.MemberCheckInfo check, int paymentId);
        void VoidOrder(MemberCheck.MemberCheckInfo check);
        void ReopenMobileAssignment(MemberCheck.MemberCheckInfo check);
        bool ApplyOrderMode(MemberCheck.MemberCheckInfo check);
        bool IsRefund(MemberCheck.MemberCheckInfo check);
        bool IsCheckEmpty(MemberCheck.MemberCheckInfo check);
        App.MobilePayments.IMobilePaymentInfo GetMobilePaymentInfo(MemberCheck.MemberCheckInfo check);
        StoredMemberPayments.MemberPaymentRecord GetMemberPaymentRecord(MemberCheck.MemberCheckInfo check);
        MemberFlags.MemberStatusFlags GetLoyaltyStatus(MemberCheck.MemberCheckInfo check);
    }
}
