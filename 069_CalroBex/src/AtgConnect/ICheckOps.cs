/*
 * Declares the operations on one check. It exposes read-only check state and lets a caller add,
 * order, hold, void and modify entries, and apply comps and promotions. It also covers taking,
 * adjusting and splitting payments, moving entries, printing, reopening, pre-authorizing, rounding
 * and package promotions. Nearly every action returns an AtgResult, and any data it produces comes
 * back through out or ref parameters, so a caller reads both. Entry, Payment, CheckComp and
 * CheckPromotion objects returned by the getters are the handles passed back into the later calls.
 * Through IOpsBase each check also carries a UUID.
 */
using System;
using System.Collections.Generic;

using TelteBex;

namespace AtgConnect
{
    public interface ICheckOps : ISaveTransData, IOpsBase
    {
        #region Check queries using the Aloha core DB package

		/// <summary>
		/// subQuery defaults to null, so Query() with no argument is a legal call; the result is an
		/// Aloha.CheckDto rather than this interface's own properties.
		/// </summary>
		Aloha.CheckDto Query(string subQuery = null);

		#endregion

        #region Check Properties

        bool Adjusted { get; }
        bool ApplyModeCharge { get; }
        bool AskedForGuestCount { get; }
        int BeginTime { get; }
        int CashierCheckoutNumber { get; }
        bool ChangeToCashCard { get; }
        int CheckoutNumber { get; }
        bool Closed { get; }
        int CloseTime { get; }
        double CompleteTotal { get; }
        int DeliveredTime { get; }
        int DeliveryCustomerId { get; }
        int Deliveryouttime { get; }
        string DeliveryStatus { get; }
        double DriverFee { get; }
        int FirstEntryNumber { get; }
        int FirstOrderTime { get; }
        int FirstPaymentTime { get; }
        bool Gratuity { get; }
        double GratuityAmount { get; }
        double GratuityTax { get; }
        int Guests { get; }
        int Id { get; }
        int LastOrderTime { get; }
        int Lastpaymenttime { get; }
        int Number { get; }
        int OccasionId { get; }
        int OpenTime { get; }
        int OrderAttribute { get; }
        int OrderMode { get; }
        int Period { get; }
        bool Printed { get; }
        string PromiseTime { get; }
        /// <summary>
        /// QueueID is the only property in this block with a setter, so it is the one value a
        /// caller can change by assignment rather than through an AtgResult-returning call.
        /// </summary>
        int QueueID { get; set; }
        int Reason { get; }
        bool Reclaimed { get; }
        bool Refund { get; }
        int RevenueId { get; }
        double RoundingAdjustment { get; }
        int ServerCheckoutNumber { get; }
        int Shift { get; }
        double Subtotal { get; }
        int SurveyTableId { get; }
        int TableId { get; }
        /// <summary>
        /// Could be TableDefinitionId, DeliveryTableDefinitionId, TakeOutTableDefinitionId, WillCallTableDefinitionId
        /// or FloatingTableDefinitionId
        /// </summary>
        int TableDefId { get; }
        double Tax { get; }
        bool TaxExempt { get; }
        string TaxNumber { get; }
        int TerminalId { get; }
        int TippableShift { get; }
        bool Training { get; }

        bool IsAlive { get; }

        #endregion

        #region Checks, Entries, Modifiers, Comps and Promos

        /// <summary>
        /// The Entry objects returned here, or by FindEntry, are the values the void, hold, move,
        /// modify and comment calls below take back.
        /// </summary>
        IList<Entry> GetEntries();
        Entry FindEntry(int entryId);

        /// <summary>
        /// Every AddItem overload reports the new entry's id through entryAdded; the overloads
        /// differ only in whether modifiers, a seat number, or a menu and submenu are supplied.
        /// </summary>
        AtgResult AddItem(Item item, out int entryAdded);
        AtgResult AddItem(Item item, IList<ModifierItem> modifiers, out int entryAdded);
        AtgResult AddItem(Item item, int seatNumber, out int entryAdded);

        /// <summary>
        /// AddOpenItem takes an explicit name and price along with the Item; otherwise its
        /// overloads match those of AddItem.
        /// </summary>
        AtgResult AddOpenItem(Item item, string name, double price, out int entryAdded);
        AtgResult AddOpenItem(Item item, IList<ModifierItem> modifiers, string name, double price, out int entryAdded);
        AtgResult AddOpenItem(Item item, string name, double price, int seatNumber, out int entryAdded);

        /// <summary>
        /// These two overloads take the menu and submenu as objects, while the next two take the
        /// same choice as plain ids.
        /// </summary>
        AtgResult AddItem(Item item, Menu menu, Submenu subMenu, out int entryAdded);
        AtgResult AddItem(Item item, int seatNumber, Menu menu, Submenu subMenu, out int entryAdded);

        AtgResult AddItem(Item item, int menuId, int subMenuId, out int entryAdded);
        AtgResult AddItem(Item item, int seatNumber, int menuId, int subMenuId, out int entryAdded);

        AtgResult OrderItems(OrderMode orderMode);

        AtgResult OrderAllItems(OrderMode orderMode);
        /// <summary>
        /// OrderSelectedItems, HoldItems and RepeatEntries take a concrete List&lt;Entry&gt;, but
        /// GetEntries returns an IList&lt;Entry&gt;, so that result may need wrapping in a List
        /// before it is passed here.
        /// </summary>
        AtgResult OrderSelectedItems(OrderMode orderMode, List<Entry> entries);

        AtgResult HoldAllItems();
        /// <summary>
        /// The parameterless HoldAllItems supplies neither a hold time nor an order mode; this
        /// overload supplies both.
        /// </summary>
        AtgResult HoldAllItems(int holdMinutes, OrderMode orderMode);

        AtgResult HoldItems(List<Entry> entries);
        AtgResult HoldItems(List<Entry> entries, int holdMinutes, OrderMode orderMode);

		AtgResult MoveEntryToNewSeat(Entry entry, int newSeat);
		AtgResult MoveEntriesToNewSeat(IList<Entry> entries, int newSeat);

        /// <summary>
        /// Reports if there is at least one unordered item on the check
        /// that does not have a status of held or on a pre-modifier.
        /// </summary>
        /// <returns>True if there are unordered items, false otherwise</returns>
	    bool AreUnorderedItemsOnCheck();

        /// <summary>
        /// DeleteEntry takes no Reason, whereas each void call requires one; the Mgr variants also
        /// take the approving manager as an Employee.
        /// </summary>
        AtgResult DeleteEntry(Entry entry);

        AtgResult VoidEntry(Entry entry, Reason reason);
        AtgResult VoidEntryMgr(Entry entry, Employee manager, Reason reason);
        AtgResult VoidEntries(IList<Entry> entries, Reason reason);
        AtgResult VoidEntriesMgr(IList<Entry> entries, Employee manager, Reason reason);

        /// <summary>
        /// count is the number of repeats applied to the given entries.
        /// </summary>
        AtgResult RepeatEntries(List<Entry> entries, int count);

        /// <summary>
        /// The Item comes back through an out parameter; ModifyEntry then takes it with the Entry
        /// by ref, so the implementation may replace the caller's Entry variable.
        /// </summary>
        AtgResult GetEntryToModify(Entry entry, out Item item);
        AtgResult ModifyEntry(ref Entry entry, Item item);

        /// <summary>
        /// entry is passed by ref, so after the call the caller's variable can refer to a different
        /// Entry; the second overload also returns the new modifier entry's id.
        /// </summary>
        AtgResult AddModifier(ref Entry entry, ModifierItem newModifier);
        AtgResult AddModifier(ref Entry entry, ModifierItem newModifier, out int newEntryId);

        AtgResult DeleteModifier(Entry entry);

        AtgResult ReplaceModifier(ref Entry entry, ModifierItem newModifier);

        /// <summary>
        /// A comp is given as an amount plus a unit string and a name, applied to the listed
        /// entries; the second overload also returns compId.
        /// </summary>
        AtgResult ApplyComp(CompType comp, Employee manager, double amount, string unit, string name, IList<Entry> entries);
        AtgResult ApplyComp(CompType comp, Employee manager, double amount, string unit, string name, IList<Entry> entries, out int compId);
        /// <summary>
        /// DeleteComp takes a CheckComp of the kind GetComps returns, together with the approving
        /// manager.
        /// </summary>
        AtgResult DeleteComp(CheckComp comp, Employee manager);

        IList<CheckComp> GetComps();

        // Payments 
        IList<Payment> GetPayments();
        /// <summary>
        /// Payment ids are long here, while IPaymentFunctions passes paymentId as an int.
        /// </summary>
        Payment FindPayment(long paymentId);

        //Promotions

        AtgResult ApplyPromotion(PromoType promo, Employee manager, double amount, string ident, IList<Entry> entries);
        /// <summary>
        /// This overload also returns the new promotion's id through promoId.
        /// </summary>
        AtgResult ApplyPromotion(PromoType promo, Employee manager, double amount, string ident, IList<Entry> entries, out int promoId);
        /// <summary>
        /// The BOGO call takes the Entry that receives the discount separately from the list of
        /// qualifying entries.
        /// </summary>
        AtgResult ApplyBOGOPromotion(PromoType promo, Employee manager, double amount, string ident, Entry discount, IList<Entry> entries);
        /// <summary>
        /// It takes exactly ten entry lists, entries0 through entries9, so a combo with more than
        /// ten groups cannot be expressed in one call.
        /// </summary>
        AtgResult ApplyPromotionCombos(PromoType promo, Employee manager, double amount, string ident, IList<Entry> entries0, IList<Entry> entries1, IList<Entry> entries2, IList<Entry> entries3, IList<Entry> entries4, IList<Entry> entries5, IList<Entry> entries6, IList<Entry> entries7, IList<Entry> entries8, IList<Entry> entries9);

        AtgResult DeletePromotion(CheckPromotion promo, Employee manager);

        IList<CheckPromotion> GetPromotions();

        /// <summary>
        /// The out order here is tax, subtotal, total; GetCheckRoundedTotals below uses subtotal,
        /// tax, roundingAdjustment, so the arguments are easy to swap.
        /// </summary>
        AtgResult GetCheckTotals(out double tax, out double subtotal, out double total);
        AtgResult GetCheckBalance(out double balance);
        AtgResult CheckCategoryRequirements(out int result);

        #endregion

        #region Payments

        /// <summary>
        /// Applies a payment to the check.
        /// </summary>
        AtgResult ApplyPayment(Tender tend, double amount, double tip, string cardId, string expirationDate, string trackInfo, string authorizationCode, out Payment payment);
        /// <summary>
        /// Each payment call in this region has a twin whose only difference is a leading
        /// ManagerInfo argument.
        /// </summary>
        AtgResult ApplyPayment(ManagerInfo managerInfo, Tender tend, double amount, double tip, string cardId, string expirationDate, string trackInfo, string authorizationCode, out Payment payment);
        /// <summary>
        /// Without a Tender, the card is given either as cardId plus expirationDate (this overload)
        /// or as trackInfo alone (the overload after next).
        /// </summary>
        AtgResult ApplyPayment(double amount, double tip, string cardId, string expirationDate, out Payment payment);
        AtgResult ApplyPayment(ManagerInfo managerInfo, double amount, double tip, string cardId, string expirationDate, out Payment payment);
        AtgResult ApplyPayment(double amount, double tip, string trackInfo, out Payment payment);
        AtgResult ApplyPayment(ManagerInfo managerInfo, double amount, double tip, string trackInfo, out Payment payment);
        
        /// <summary>
        /// Debit payments take the track data together with a pinBlock.
        /// </summary>
        AtgResult ApplyDebitPayment(double amount, double tip, string trackInfo, string pinBlock, out Payment payment);
        AtgResult ApplyDebitPayment(ManagerInfo managerInfo, double amount, double tip, string trackInfo, string pinBlock, out Payment payment);
        
        /// <summary>
        /// Gift card payments accept either track data or a card id with an expiration date.
        /// </summary>
        AtgResult ApplyGiftCardPayment(double amount, double tip, string trackInfo, out Payment payment);
        AtgResult ApplyGiftCardPayment(ManagerInfo managerInfo, double amount, double tip, string trackInfo, out Payment payment);
        AtgResult ApplyGiftCardPayment(double amount, double tip, string cardId, string expirationDate, out Payment payment);
        AtgResult ApplyGiftCardPayment(ManagerInfo managerInfo, double amount, double tip, string cardId, string expirationDate, out Payment payment);

        /// <summary>
        /// Cash calls take no tip: this overload takes an amount, Exact takes no amount, and Next
        /// takes no amount either.
        /// </summary>
        AtgResult ApplyCashPayment(double amount, out Payment payment);
        AtgResult ApplyCashPayment(ManagerInfo managerInfo, double amount, out Payment payment);
        AtgResult ApplyCashPaymentExact(out Payment payment);
        AtgResult ApplyCashPaymentExact(ManagerInfo managerInfo, out Payment payment);
        AtgResult ApplyCashPaymentNext(out Payment payment);
        AtgResult ApplyCashPaymentNext(ManagerInfo managerInfo, out Payment payment);
        
        /// <summary>
        /// Saved-card payments pass no card data at all, only an optional Tender, an amount and a
        /// tip.
        /// </summary>
        AtgResult ApplyPaymentSavedCard(Tender tend, double amount, double tip, out Payment payment);
        AtgResult ApplyPaymentSavedCard(ManagerInfo managerInfo, Tender tend, double amount, double tip, out Payment payment);
        AtgResult ApplyPaymentSavedCard(double amount, double tip, out Payment payment);
        AtgResult ApplyPaymentSavedCard(ManagerInfo managerInfo, double amount, double tip, out Payment payment);

	    /// <summary>
	    /// AdjustPayment takes the existing Payment and replaces its amount and tip with the values
	    /// given.
	    /// </summary>
	    AtgResult AdjustPayment(Payment payment, double amount, double tip);
		AtgResult AdjustPayment(ManagerInfo managerInfo, Payment payment, double amount, double tip);

	    AtgResult DeletePayment(Payment payment);
		AtgResult DeletePayment(ManagerInfo managerInfo, Payment payment);

        /// <summary>
        /// Applies a payment to the check.
        /// </summary>
        AtgResult ApplyPaymentEx(Tender tend, double amount, double tip, string cardId, string expirationDate, string trackInfo, string authorizationCode, string zipCode, out Payment payment);
        /// <summary>
        /// Each Ex overload matches an ApplyPayment overload with a zipCode added just before the
        /// out Payment.
        /// </summary>
        AtgResult ApplyPaymentEx(ManagerInfo managerInfo, Tender tend, double amount, double tip, string cardId, string expirationDate, string trackInfo, string authorizationCode, string zipCode, out Payment payment);
        AtgResult ApplyPaymentEx(double amount, double tip, string cardId, string expirationDate, string zipCode, out Payment payment);
        AtgResult ApplyPaymentEx(ManagerInfo managerInfo, double amount, double tip, string cardId, string expirationDate, string zipCode, out Payment payment);
        AtgResult ApplyPaymentEx(double amount, double tip, string trackInfo, string zipCode, out Payment payment);
        AtgResult ApplyPaymentEx(ManagerInfo managerInfo, double amount, double tip, string trackInfo, string zipCode, out Payment payment);

        event PaymentCompleteDel PaymentComplete;

        event PaymentDeleteCompleteDel PaymentDeleteComplete;
        #endregion

        #region Split Payment

        /// <summary>
        /// SplitPayment, SetEqualPayGuest and GetEqualPayGuestBalances take the same arguments as
        /// AddEqualPay, SelectEqualPayGuest and nothing else in IOrderEntryFunctions, minus the
        /// terminal and check ids.
        /// </summary>
        AtgResult SplitPayment(int numberOfSplits);
        AtgResult GetNumberOfSplitPayments(out int numberOfSplits);

        AtgResult SetEqualPayGuest(int guestNumber);
        AtgResult GetEqualPayGuestBalances(out IList<double> balances);

        #endregion

        #region Check Moving

        /// <summary>
        /// Entries move to another ICheckOps under a manager; the second overload identifies them
        /// by entry id instead of by object.
        /// </summary>
        AtgResult MoveEntries(Employee manager, ICheckOps toCheck, IList<Entry> entries);
        AtgResult MoveEntries(Employee manager, ICheckOps toCheck, IList<int> entryIds);

        #endregion

        #region Check Updates

        AtgResult RefreshCheckDisplay();
        AtgResult CloseCheck();

        /// <summary>
        /// Reopening comes in three forms: a plain call, a call with a manager password, and a call
        /// with a manager magcard string.
        /// </summary>
        AtgResult ReopenCheck(int employeeId);
        AtgResult ReopenCheckMgrPassword(int employeeId, string managerPassword);
        AtgResult ReopenCheckMgrMagcard(int employeeId, string managerMagCard);

        /// <summary>
        /// Both PMS calls return the response as an XML string through xmlResponse.
        /// </summary>
        AtgResult PMSPostTxn(Tender tender, int PostType, int PaymentId, string AccountID, string Selection, int SelectionNum, double amount, double Tip, out string xmlResponse);
        AtgResult PMSPreauth(string AccountID, double amount, out string xmlResponse);

        /// <summary>
        /// One overload takes no Printer and the other takes a specific one; GetPrintCheck returns
        /// the check as an XML string instead of printing it.
        /// </summary>
        AtgResult PrintCheck();
        AtgResult PrintCheck(Printer printer);
        AtgResult GetPrintCheck(out string xmlValue);

        /// <summary>
        /// The same call both sets and clears tax exemption, depending on exempt.
        /// </summary>
        AtgResult SetTaxExempt(string taxId, bool exempt);

        /// <summary>
        /// The sale returns a giftCardId, but VoidGiftCard below takes the entryId instead.
        /// </summary>
        AtgResult SaleGiftCard(int itemId, String giftCardData, bool isSwipe, double amount, out int giftCardId);

        AtgResult VoidGiftCard(int entryId);

        AtgResult AddGratuity(double gratuityPercent);

        AtgResult DeleteGratuity();
        AtgResult DeleteGratuity(ManagerInfo managerInfo);

        /// <summary>
        /// Besides the member id and track info, the call takes three separate manager ids, one for
        /// each named override.
        /// </summary>
        AtgResult AssignEFreqMember(string eFreqMemberId, string eFreqTrackInfo, int mgrIdOverrideMaxChecks, int mgrIdOverrideMagCardOnly, int mgrIdOverrideSeriesUse);

        AtgResult GetEFreqStatus(out int status);

        AtgResult UnassignEFreqMember();

        AtgResult ReassignEFreqMember();

        AtgResult DeleteEFreqMember();

        /// <summary>
        /// The message attaches to the given Entry; the second overload returns the id of the entry
        /// created for the message.
        /// </summary>
        AtgResult ApplySpecialMessage(Entry entry, string message);
        AtgResult ApplySpecialMessage(Entry entry, string message, out int entryIdOfSpecialMessage);

        #endregion

        #region Perams

        IList<Seat> GetCheckSeats();

        #endregion

        #region Pre Auth

        /// <summary>
        /// The first two overloads carry full card fields and the last two only an amount and track
        /// data; only the overloads with an out Payment return the handle that the follow-up
        /// pre-auth calls take.
        /// </summary>
        AtgResult PreAuth(Tender tender, double amount, string cardId, string expirationDate, string trackInfo, string startDate, string securityCode, string AVS);
        AtgResult PreAuth(Tender tender, double amount, string cardId, string expirationDate, string trackInfo, string startDate, string securityCode, string AVS, out Payment payment);
        AtgResult PreAuth(double amount, string trackInfo);
        AtgResult PreAuth(double amount, string trackInfo, out Payment payment);

        AtgResult IncreasePreAuth(Payment payment, double amount);
        /// <summary>
        /// ClosePreAuth takes the final amount and tip for the pre-authorized Payment.
        /// </summary>
        AtgResult ClosePreAuth(Payment payment, double amount, double tip);
        AtgResult PrintPreAuth(Payment payment, double amount);

        #endregion

        #region Rounding

        bool IsRoundingActive { get; }
        bool IsRoundingAdjustmentDisplayed { get; }

        /// <summary>
        /// This is the rounded counterpart of GetCheckTotals, with a separate rounding adjustment,
        /// and it uses a different out order.
        /// </summary>
        AtgResult GetCheckRoundedTotals(out double subtotal, out double tax, out double roundingAdjustment);

        /// <summary>
        /// Unlike GetCheckBalance, the balance is requested for a specific Tender.
        /// </summary>
        AtgResult GetCheckBalanceForTender(Tender tender, out double balance);

        #endregion

        #region Special Modify

		/// <summary>
		/// units is a double, so weighed quantities can be fractional; isWeight marks which kind of
		/// quantity it is.
		/// </summary>
		AtgResult ApplyItemQuantity(Entry entry, double units, bool isWeight);
		AtgResult ChangeSize(Entry entry, int action);

		#endregion

        #region Package Promotions

        /// <summary>
        /// Package promotions are handled by id; the deletion takes manager and reason ids rather
        /// than the Employee and Reason objects used elsewhere.
        /// </summary>
        AtgResult ApplyPackagePromo(int packagePromoId, int guestCount);
        AtgResult DeletePackagePromo(int packagePromoId, int managerId, int reasonCodeId);

        #endregion

        AtgResult SetInjectingFutureOrderFlag(bool flag);
    }
}
