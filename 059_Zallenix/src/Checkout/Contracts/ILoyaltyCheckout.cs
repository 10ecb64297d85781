namespace Checkout.Contracts
{
    /// <summary>
    /// Every operation takes the guest check it acts on. The void operations report their outcomes
    /// through the inherited events.
    /// </summary>
    internal interface ILoyaltyCheckout : Checkout.Events.ICheckoutEvents
    {
        TelteBex.ILogWriter Logger();
        /// <summary>
        /// Add, remove and update share one shape: the check, the number kind, then the number
        /// text.
        /// </summary>
        void AddMemberNumber(MemberCheck.MemberCheckInfo p0, Zallenix.Loyalty.JALLAREL.MemberNumberKind p1, string p2);
        void RemoveMemberNumber(MemberCheck.MemberCheckInfo p0, Zallenix.Loyalty.JALLAREL.MemberNumberKind p1, string p2);
        void UpdateMemberNumber(MemberCheck.MemberCheckInfo p0, Zallenix.Loyalty.JALLAREL.MemberNumberKind p1, string p2);
        void ReleaseAccount(MemberCheck.MemberCheckInfo p0);
        void RegisterMember(MemberCheck.MemberCheckInfo p0, string p1);
        void SubmitOrder(MemberCheck.MemberCheckInfo p0);
        void ApplyOffers(MemberCheck.MemberCheckInfo p0);
        void AssignCardNumber(MemberCheck.MemberCheckInfo p0, string p1);
        void InquireBalance(MemberCheck.MemberCheckInfo p0);
        void UpdateDiscounts(MemberCheck.MemberCheckInfo p0);
        void ChangeCompensation(MemberCheck.MemberCheckInfo p0, DiscountChangeEvents.DiscountChangeEventArgs p1);
        bool CanSplit(MemberCheck.MemberCheckInfo p0);
        void SplitCheck(MemberCheck.MemberCheckInfo p0, int p1);
        void ApplyPaymentMethod(MemberCheck.MemberCheckInfo p0, App.MemberHandlers.MemberInfoHandler p1);
        void RequestPaymentAuthorization(MemberCheck.MemberCheckInfo p0);
        void VoidPayment(MemberCheck.MemberCheckInfo p0);
        /// <summary>
        /// Same name as the one-argument void; this overload differs only by the extra int
        /// argument.
        /// </summary>
        void VoidPayment(MemberCheck.MemberCheckInfo p0, int p1);
        void VoidOrder(MemberCheck.MemberCheckInfo p0);
        void ReopenMobileAssignment(MemberCheck.MemberCheckInfo p0);
        bool IsVoidable(MemberCheck.MemberCheckInfo p0);
        bool IsRefund(MemberCheck.MemberCheckInfo p0);
        bool IsMemberAssigned(MemberCheck.MemberCheckInfo p0);
        /// <summary>
        /// These getters return values directly, unlike the void operations above.
        /// </summary>
        App.ValueProviders.IValueProvider GetValueProvider(MemberCheck.MemberCheckInfo p0);
        MemberBalances.MemberBalance GetPaymentResult(MemberCheck.MemberCheckInfo p0);
        MemberFlags.MemberStatusFlags GetLoyaltyStatus(MemberCheck.MemberCheckInfo p0);
    }
}
