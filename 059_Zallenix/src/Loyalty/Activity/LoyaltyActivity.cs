/*
 * Connects POS checks to a loyalty service. It signs members in by phone number, loyalty card or
 * short code, attaches them to checks, applies offers and discount codes back onto the check, and
 * submits or voids orders. It also authorizes mobile-app payments and applies them as tenders, and
 * carries members across a check split. Each check's member state lives in two places: an
 * in-memory CheckSessionManager cache, and per-check values persisted through CheckSessionStorage.
 * GetCheckSession reads the cache first and rebuilds a session from storage by signing in again.
 * Most operations follow the same order: resolve the session, take a check snapshot, call
 * UpdateCheck before building or reading the order, call the service, write the response back
 * through UpdateOrder, and dispose the snapshot or close the check ops in a finally block.
 * Outcomes reach callers through the inherited Raise methods.
 */
using System;
using System.Collections.Generic;
using TelteBex;
using AtgConnect;
using Zallenix.Loyalty.JALLAREL;
using Zallenix.Loyalty.JALLAREL.WebService;
using Zallenix.Loyalty.JALLAREL.Helpers;
using Zallenix.Loyalty.JALLAREL.Client;
using App.Connection;
using App.DiscountAddedEvents;
using App.DiscountAppliers;
using App.DiscountKinds;
using App.DiscountRemovedEvents;
using App.MemberEntries;
using App.MemberHandlers;
using App.PosConfiguration;
using App.Promotions;
using App.MobilePayments;
using CheckSession;
using CheckSnapshots;
using Checkout;
using Checkout.Contracts;
using Checkout.Events;
using Checkout.Payments;
using Checkout.Status;
using CompDiscounts;
using DiscountChangeEvents;
using DiscountRules;
using Errors;
using Checkout.Results;
using Loyalty.Client;
using Loyalty.SplitMembers;
using LoyaltyDiscounts;
using LoyaltyIntegration.Logging;
using LoyaltyOrderMapping;
using StoredMemberPayments;
using MemberCheck;
using MemberFlags;
using MemberProfiles;
using OfferApplication;
using CheckSessionCaching;
using SplitCheck;

namespace Loyalty.Activity
{
    /// <summary>
    /// Each public operation takes a MemberCheckInfo context that carries the check id and employee
    /// ids. Most service calls sit between RaiseLengthyOperationBegan and
    /// RaiseLengthyOperationEnded inside try/finally, so the end call runs even when the service
    /// throws. Only ServiceResultException is caught around service calls. Other exception types
    /// pass through to the caller after the finally blocks run.
    /// </summary>
    internal class LoyaltyActivity : LoyaltyServiceClient, ILoyaltyCheckout, ICheckoutEvents
    {
        #region Fields

        /// <summary>
        /// A zero-length array built once in the constructor. GetLoyaltyDiscounts returns it when
        /// the member has no available discounts at all, so callers get an empty list instead of
        /// null.
        /// </summary>
        private readonly Zallenix.Loyalty.JALLAREL.WebService.DiscountItem[] emptyDiscounts;

        /// <summary>
        /// In-memory map from check id to its CheckSessionManager. Assignment, restore and split
        /// set entries. SubmitOrder, ReleaseAccount and RemoveMemberAssignment remove them, which
        /// forces the next GetCheckSession to rebuild from storage.
        /// </summary>
        private CheckSessionCache checkSessionCache;

        /// <summary>
        /// Holds the per-table data collected while a check split is in progress. SplitCheck
        /// removes this check's entry for the old table in its finally block.
        /// </summary>
        private SplitCheckCache splitCheckCache;

        /// <summary>
        /// Not used directly here. It is handed to every CheckSessionManager that
        /// CreateCheckSession builds.
        /// </summary>
        private OrderBuilder orderBuilder;

        /// <summary>
        /// Persisted per-check values: member account, member number and kind, POS payment id,
        /// order id, order reference, do-not-submit mark and mobile member backup. It is built over
        /// an AtgAttributeStore for the current terminal number. Because it outlives the cache,
        /// GetCheckSession can rebuild a session from the member number stored here.
        /// </summary>
        private CheckSessionStorage checkSessionStorage;

        /// <summary>
        /// The loyalty web service. Sign-in, registration, offers, order submit and void, and the
        /// payment calls all go through it.
        /// </summary>
        private Zallenix.Loyalty.JALLAREL.WebService.ILoyaltyService loyaltyService;

        /// <summary>
        /// Source of check snapshots, check ops, terminal ops and configured entities such as
        /// tenders and order modes.
        /// </summary>
        private IConnectionHost connectionHost;

        /// <summary>
        /// Supplies the default discount kind, user-facing texts, the mobile tender id, and the
        /// registration and auto-close switches.
        /// </summary>
        private IPosConfiguration posConfiguration;

        /// <summary>
        /// Tracks and shows the member entry on a check. It is built as OpenItemEntries with the
        /// configured open item id.
        /// </summary>
        private IMemberEntries memberEntries;

        /// <summary>
        /// Shared by every CheckSessionManager. ApplyOffersWithDiscounts also uses it directly to
        /// strip loyalty discounts from a fallback order.
        /// </summary>
        private LoyaltyDiscountProcessor discountProcessor;

        /// <summary>
        /// Either a comp or a promotion applier, chosen once by InitializeDiscountApplier. Its add
        /// and remove events are routed to the matching On handlers.
        /// </summary>
        private IDiscountApplier<DiscountSession> discountApplier;

        private TelteBex.ILogWriter logger;

        #endregion

        #region Constructor

        /// <summary>
        /// The assignment order matters. The applier constructors receive the posConfiguration
        /// field, not the parameter, so that field must be set before InitializeDiscountApplier
        /// runs. The processor and applier must both exist before any session is created. An
        /// unsupported default comp type throws NotSupportedException from here, so no instance is
        /// produced.
        /// </summary>
        public LoyaltyActivity(IConnectionHost connectionHost, Zallenix.Loyalty.JALLAREL.WebService.ILoyaltyService loyaltyService, IPosConfiguration posConfiguration, OrderBuilder orderBuilder, TelteBex.ILogWriter logger)
        {
            emptyDiscounts = new Zallenix.Loyalty.JALLAREL.WebService.DiscountItem[0];
            SetLogger(logger);
            this.connectionHost = connectionHost;
            this.loyaltyService = loyaltyService;
            this.posConfiguration = posConfiguration;
            this.orderBuilder = orderBuilder;
            checkSessionCache = new CheckSessionCache();
            splitCheckCache = new SplitCheckCache(logger);
            // Storage is scoped to this terminal by passing TelteBex.AtgSettings.Instance.TermNum,
            // and it shares the host and logger given to this constructor.
            checkSessionStorage = new CheckSessionStorage(new Loyalty.AtgAttributes.AtgAttributeStore(connectionHost, logger), TelteBex.AtgSettings.Instance.TermNum, logger);
            memberEntries = new Terminal.Entries.OpenItemEntries(connectionHost, posConfiguration.OpenItemId, logger);
            SetDiscountProcessor(new LoyaltyDiscountProcessor(logger));
            // Must stay after the posConfiguration assignment above, because the appliers are
            // constructed from that field.
            InitializeDiscountApplier(connectionHost, posConfiguration, logger);
        }

        #endregion

        #region Nested Classes (Sorted by Name)

        /// <summary>
        /// Validation result for a mobile-app payment. The checks run in order, and the first
        /// failing one sets the message, which is null when valid.
        /// </summary>
        private class MobilePaymentInfo : IMobilePaymentInfo
        {
            /// <summary>
            /// The checks short-circuit in a fixed order. For example, with an order mode applied,
            /// a balance of 0.0 and payment id 0, the balance test fails and the message becomes
            /// MobilePaymentCheckIsAlreadyTendered. With a balance of 25.0 and payment id 7, the
            /// third test sets MobilePaymentAlreadyAppliedToCheck. Only a mode, a positive balance
            /// and payment id 0 or below reach SetIsValid(true).
            /// </summary>
            public MobilePaymentInfo(bool orderModeApplied, long posPaymentId, double balance, IPosConfiguration configuration)
            {
                SetOrderModeApplied(orderModeApplied);

                SetPosPaymentId(posPaymentId);

                SetBalance(balance);

                // Starts out invalid, so every early return below leaves IsValid false along with
                // the message it set.
                SetIsValid(false);

                if (!orderModeApplied)
                {
                    SetMessage(configuration.GetTexts().NoOrderModeHasBeenApplied);
                    return;
                }

                // The balance goes through TelteBex.FloatComparison rather than a plain <= on the
                // double, and a negative balance fails the same way as zero.
                if (TelteBex.FloatComparison.LessThanOrEquals(balance, 0d))
                {
                    SetMessage(configuration.GetTexts().MobilePaymentCheckIsAlreadyTendered);
                    return;
                }

                if (posPaymentId > 0)
                {
                    SetMessage(configuration.GetTexts().MobilePaymentAlreadyAppliedToCheck);
                    return;
                }

                SetIsValid(true);
            }

            #region Properties (ordered by name)

            public bool IsOrderModeApplied()
            {
                return orderModeApplied;
            }

            /// <summary>
            /// Every setter is private and called only from the constructor, so a MobilePaymentInfo
            /// does not change after it is built.
            /// </summary>
            private void SetOrderModeApplied(bool value)
            {
                orderModeApplied = value;
            }

            public long GetPosPaymentId()
            {
                return posPaymentId;
            }

            private void SetPosPaymentId(long value)
            {
                posPaymentId = value;
            }

            public double GetBalance()
            {
                return balance;
            }

            private void SetBalance(double value)
            {
                balance = value;
            }

            public string GetMessage()
            {
                return message;
            }

            private void SetMessage(string value)
            {
                message = value;
            }

            public bool IsValid()
            {
                return isValid;
            }

            private void SetIsValid(bool value)
            {
                isValid = value;
            }

            #endregion

            #region Fields

            private bool orderModeApplied;

            private long posPaymentId;

            private double balance;

            private string message;

            private bool isValid;

            #endregion

        }

        #endregion

        #region Methods: Private

        private LoyaltyDiscountProcessor GetDiscountProcessor()
        {
            return discountProcessor;
        }

        private void SetDiscountProcessor(LoyaltyDiscountProcessor value)
        {
            discountProcessor = value;
        }

        private IDiscountApplier<DiscountSession> GetDiscountApplier()
        {
            return discountApplier;
        }

        private void SetDiscountApplier(IDiscountApplier<DiscountSession> value)
        {
            discountApplier = value;
        }

        /// <summary>
        /// Public, unlike the other accessors. Every log call in this class goes through it.
        /// </summary>
        public TelteBex.ILogWriter Logger()
        {
            return logger;
        }

        private void SetLogger(TelteBex.ILogWriter value)
        {
            logger = value;
        }

        /// <summary>
        /// Maps the configured default kind to an applier and wires its events. Comp leads to
        /// CompDiscountApplier with OnCompAdded and OnCompRemoved, which raise compensation
        /// changes. Promo leads to PromotionDiscountApplier with the promotion handlers. Any other
        /// value throws.
        /// </summary>
        private void InitializeDiscountApplier(IConnectionHost host, IPosConfiguration configuration, TelteBex.ILogWriter writer)
        {
            switch (configuration.GetDefaultCompType())
            {
                case DiscountKind.Comp:
                    SetDiscountApplier(new CompDiscountApplier(host, posConfiguration, writer));
                    GetDiscountApplier().DiscountAddedToCheck += new DiscountAddedHandler<DiscountSession>(OnCompAdded);
                    GetDiscountApplier().DiscountRemovedFromCheck += new DiscountRemovedHandler<DiscountSession>(OnCompRemoved);
                    break;
                case DiscountKind.Promo:
                    SetDiscountApplier(new PromotionDiscountApplier(host, posConfiguration, writer));
                    GetDiscountApplier().DiscountAddedToCheck += new DiscountAddedHandler<DiscountSession>(OnPromotionAdded);
                    GetDiscountApplier().DiscountRemovedFromCheck += new DiscountRemovedHandler<DiscountSession>(OnPromotionRemoved);
                    break;
                default:
                    throw (new NotSupportedException("Discount type is not supported: " + (configuration.GetDefaultCompType())));
            }

            // Logs the chosen applier's DiscountTypeName once the switch has succeeded.
            writer.Write(LogSeverityLevel.Info, "Loyalty discount will be " + (GetDiscountApplier().DiscountTypeName));
        }

        #endregion

        #region Methods: Public

        /// <summary>
        /// Identifies the given member in the give service.
        /// </summary>
        /// <param name="context">Context information about the client performing this operation.</param>
        /// <param name="numberKind">the kind of member number</param>
        /// <param name="numberValue">The member number string value.</param>
        public void AddMemberNumber(MemberCheckInfo context, Zallenix.Loyalty.JALLAREL.MemberNumberKind numberKind, string numberValue)
        {
            // The member number is written to the log only in masked form.
            Logger().WriteFunctionStart("AssignMember", new object[]{context, numberKind, TelteBex.Utils.MaskCreditCardNumber(numberValue)});

            // True only in training mode when the check has no entries, whether the entry list is
            // null or empty. In that case the member is not attached. The request goes to
            // RemoveMemberNumber instead, which signs in and reports a balance without touching
            // the check.
            bool onlyMobileAssignment = posConfiguration.IsTrainingMode() && TelteBex.Utils.IsNullOrEmpty<AtgConnect.Entry>(connectionHost.GetTerminalOps().GetCheckEntries(context.GetCheckId()));

            if (onlyMobileAssignment)
            {
                RemoveMemberNumber(context, numberKind, numberValue);
            }
            else
            {
                // The normal path signs the member in, shows the summary on the check, and caches
                // and stores the session.
                AssignMemberInternal(context, numberKind, numberValue, true);
            }

            Logger().WriteFunctionEnd("LoyaltyActivity.xxx");
        }

        /// <summary>
        /// Signs the member in and reports the gift card balance.
        /// </summary>
        /// <param name="context">Context information about the client performing this operation.</param>
        /// <param name="numberKind">the kind of member number</param>
        /// <param name="numberValue">The member number string value.</param>
        public void RemoveMemberNumber(MemberCheckInfo context, Zallenix.Loyalty.JALLAREL.MemberNumberKind numberKind, string numberValue)
        {
            // Signs in, asks for the gift card balance, then reports both through
            // RaiseBalanceInquiryCompleted. Nothing is written to the check, the cache or storage.
            // For a ServiceResultException on an unregistered loyalty card, the
            // card-not-registered event is raised only when AllowRegistrationOnBalanceInquiry is
            // set. Otherwise the failure is raised.
            try
            {
                Logger().WriteFunctionStart("LoyaltyActivity.BalanceInquiry", new object[]{context, numberKind, numberValue});

                RaiseLengthyOperationBegan("BalanceInquiry");

                Zallenix.Loyalty.JALLAREL.WebService.IMemberSession memberSession = SignIn(context.GetEmployeeId(), numberKind, numberValue);

                int walletBalance = loyaltyService.Payments.GiftCardBalanceInquiry(memberSession, context.GetEmployeeId());

                // The copy gets the member number and kind and replaces the context, so the
                // caller's original object is left unchanged.
                MemberCheckInfo contextMemberInfo = new MemberCheckInfo(context);
                contextMemberInfo.SetMemberNumber(numberValue);
                contextMemberInfo.SetNumberKind(numberKind);
                context = contextMemberInfo;

                // SubmitOrderResult serves only as a carrier for member details and the wallet
                // balance. No order is submitted here.
                Zallenix.Loyalty.JALLAREL.WebService.SubmitOrderResult submitOrderResult = new Zallenix.Loyalty.JALLAREL.WebService.SubmitOrderResult()
                {
                    LoyaltyPointsBalance = memberSession.LoyaltyPointsBalance,
                    MemberFirstName = memberSession.FirstName,
                    MemberLastName = memberSession.LastName,
                    MemberStatus = memberSession.AccountStatus,
                    LoginType = memberSession.MemberIdType,
                    WalletBalance = walletBalance
                };

                RaiseBalanceInquiryCompleted(context, submitOrderResult);
            }
            catch (ServiceResultException ex)
            {
                if (posConfiguration.AllowRegistrationOnBalanceInquiry && IsUnregisteredLoyaltyCard(numberKind, ex))
                {
                    RegisterUnknownCard(context, numberKind, numberValue);
                }
                else
                    HandleServiceError(ex, "BalanceInquiry");
            }
            finally
            {
                RaiseLengthyOperationEnded("BalanceInquiry");
                Logger().WriteFunctionEnd("LoyaltyActivity.BalanceInquiry");
            }
        }

        /// <summary>
        /// Re-Creates the mobile check session in case a mistake happened while trying to attach the check.
        /// </summary>
        /// <param name="context">Context information about the client performing this operation.</param>
        /// <param name="numberKind">the kind of member number</param>
        /// <param name="numberValue">The member number string value.</param>
        public void UpdateMemberNumber(MemberCheckInfo context, Zallenix.Loyalty.JALLAREL.MemberNumberKind numberKind, string numberValue)
        {
            // Rebuilds the check session from the given member number with rethrow set, so a
            // service error reaches the catch below and ends up as success false. Exceptions other
            // than ServiceResultException escape after the finally block, and then no reopen
            // result is raised.
            Logger().WriteFunctionStart("LoyaltyActivity.ReopenMobileAssignment", new object[]{context, numberKind, numberValue});

            bool success = false;
            try
            {
                RaiseLengthyOperationBegan("ReopenMobileAssignment");

                CheckSessionManager checkSession = RestoreCheckSession(context.GetCheckId(), context.GetEmployeeId(), false, true, numberKind, numberValue);

                // For a non-short-code sign-in, discounts are recomputed first. Then the session
                // member switches to short-code login and that account is persisted. A short-code
                // sign-in skips all three steps.
                if (checkSession != null && numberKind != Zallenix.Loyalty.JALLAREL.MemberNumberKind.ShortCode)
                {
                    UpdateDiscounts(context);
                    checkSession.Member.SwitchToShortCodeLogin();
                    checkSessionStorage.StoreMemberAccount(context.GetCheckId(), checkSession.Member);
                }

                // Success means only that a session was rebuilt. A null from RestoreCheckSession,
                // for example an offline short-code member, reports false.
                success = (checkSession != null);
            }
            catch (ServiceResultException ex)
            {
                HandleServiceError(ex, "ReopenMobileAssignment");
            }
            finally
            {
                RaiseLengthyOperationEnded("ReopenMobileAssignment");
                Logger().WriteFunctionEnd("LoyaltyActivity.ReopenMobileAssignment");
            }

            // Raised after the finally block, so the lengthy-operation end fires before the result
            // event.
            var result = new MobileReopenResult { Succeeded = success };
            RaiseMobileAssignmentReopenCompleted(context, result);
        }

        /// <summary>
        /// Moves the member account of the check to the mobile backup and clears it.
        /// </summary>
        /// <param name="context">Context for the operation.</param>
        public void ReleaseAccount(MemberCheckInfo context)
        {
            // The cache entry is dropped before anything else, so the next GetCheckSession
            // rebuilds from storage, or finds nothing once the account is cleared.
            Logger().WriteFunctionStart("LoyaltyActivity.ForgetMobileAssignment", new object[]{context});

            checkSessionCache.Remove(context.GetCheckId());

            string memberAccount = checkSessionStorage.LoadValue<string>(context.GetCheckId(), Zallenix.Loyalty.JALLAREL.Client.CheckSessionValue.MemberAccount, string.Empty);

            // With no stored account, nothing is moved and the backup is left as it was.
            if (string.IsNullOrEmpty(memberAccount))
            {
                return;
            }

            // The backup is written before the account is blanked, so the value is never held in
            // neither place. GetLoyaltyStatus later reads this backup and reports an unlocked
            // ShortCode status.
            checkSessionStorage.StoreValue<string>(context.GetCheckId(), memberAccount, Zallenix.Loyalty.JALLAREL.Client.CheckSessionValue.MobileMemberAccountBackup);
            checkSessionStorage.StoreValue<string>(context.GetCheckId(), string.Empty, Zallenix.Loyalty.JALLAREL.Client.CheckSessionValue.MemberAccount);

            Logger().WriteFunctionEnd("LoyaltyActivity.ForgetMobileAssignment");
        }

        /// <summary>
        /// Registers a member in the server and assigns to the check session.
        /// </summary>
        /// <param name="context">Context for the operation</param>
        /// <param name="memberNumberValue">The member number</param>
        public void RegisterMember(MemberCheckInfo context, string memberNumberValue)
        {
            Logger().WriteFunctionStart("LoyaltyActivity.RegisterMember", new object[]{context, memberNumberValue});

            try
            {
                RaiseLengthyOperationBegan("RegisterMember");

                // Registers the number with the service, passing null for its two optional
                // arguments. On success the same number is assigned as a LoyaltyCard member.
                loyaltyService.Members.RegisterMember(memberNumberValue, null, null, context.GetEmployeeId());

                // AssignMemberInternal catches its own ServiceResultException and raises its own
                // lengthy-operation pair. The catch here therefore sees only registration
                // failures.
                AssignMemberInternal(context, Zallenix.Loyalty.JALLAREL.MemberNumberKind.LoyaltyCard, memberNumberValue, false);
            }
            catch (ServiceResultException ex)
            {
                HandleServiceError(ex, "RegisterMember");
            }
            finally
            {
                RaiseLengthyOperationEnded("RegisterMember");
                Logger().WriteFunctionEnd("LoyaltyActivity.RegisterMember");
            }
        }

        /// <summary>
        /// Applies the submit order back to the check.
        /// </summary>
        /// <param name="context">Context for the operation.</param>
        public void SubmitOrder(MemberCheckInfo context)
        {
            // The completion event is raised from the finally block, so it fires on every path. A
            // null result is reported when submission is not allowed, when the snapshot or session
            // is missing, or when the service fails.
            Logger().WriteFunctionStart("SubmitOrder", new object[]{context});

            Zallenix.Loyalty.JALLAREL.WebService.SubmitOrderResult submitOrderResult = null;
            CheckSnapshot checkSnapshot = null;

            try
            {
                int checkId = context.GetCheckId();

                // Returning here still runs the finally block, which raises SubmitOrderCompleted
                // with a null result.
                if (!CanSubmit(checkId))
                {
                    return;
                }

                CheckSessionManager checkSession = GetCheckSession(context);

                // Takes a snapshot with CheckOptions.All. UpdateCheck must load it into the
                // session before BuildOrder(true) builds the order.
                checkSnapshot = GetCheckSnapshot(checkId, CheckOptions.All);

                if (checkSnapshot != null && checkSession != null)
                {
                    checkSession.UpdateCheck(checkSnapshot, context.GetEmployeeIdAlias());

                    Zallenix.Loyalty.JALLAREL.WebService.Order order = checkSession.BuildOrder(true);

                    // The transaction time is set on the built order just before it is sent.
                    order.PosTransactionTime = GetPosTransactionTime();

                    submitOrderResult = loyaltyService.SubmitOrder(order, checkSession.Member, context.GetEmployeeId());

                    // The service's wallet balance is replaced with the card balance the session
                    // holds, for example one recorded by a mobile payment authorization.
                    submitOrderResult.WalletBalance = checkSession.CardBalance();

                    // The loyalty order id is persisted so VoidOrder can find it later.
                    checkSessionStorage.StoreValue<long>(checkId, submitOrderResult.LoyaltyOrderID, Zallenix.Loyalty.JALLAREL.Client.CheckSessionValue.OrderId);

                    LoyaltyLogger.LogOrderSubmitResult(Logger(), submitOrderResult);

                    checkSession.Member.UpdatePoints(submitOrderResult, checkId);

                    // After a successful submit the cached session is dropped, and the next access
                    // rebuilds it from storage.
                    checkSessionCache.Remove(checkId);
                }
            }
            catch (ServiceResultException ex)
            {
                HandleServiceError(ex, "SubmitOrder");
            }
            finally
            {
                if (checkSnapshot != null)
                    checkSnapshot.Dispose();

                RaiseSubmitOrderCompleted(context, submitOrderResult);

                Logger().WriteFunctionEnd("SubmitOrder");
            }

        }

        /// <summary>
        /// Requires a stored member account first. Because of &amp;&amp;, ClearDoNotSubmit is
        /// called only when an account exists, and its result decides the rest.
        /// ReopenMobileAssignment sets the mark that this call consults.
        /// </summary>
        private bool CanSubmit(int checkId)
        {
            return HasMemberAccount(checkId) && checkSessionStorage.ClearDoNotSubmit(checkId);
        }

        /// <summary>
        /// Asking backoffice to update the discounts based on item removal.
        /// </summary>
        /// <param name="context">Context for the operation.</param>
        public void InquireBalance(MemberCheckInfo context)
        {
            Logger().WriteFunctionStart("LoyaltyActivity.UpdateDiscountsDueToItemRemove", new object[]{context});

            IMemberEntries memberEntries = GetMemberEntries();

            // A check whose member entry is gone loses its member assignment. Otherwise its discounts are reapplied.
            if (memberEntries.ClearInvalidMemberAccount(context.GetCheckId()))
            {
                // The employee id alias is passed where RemoveMemberAssignment expects an employee
                // id, and it is used for any sign-in needed to rebuild the session. No check ops
                // are supplied.
                RemoveMemberAssignment(context.GetCheckId(), context.GetEmployeeIdAlias(), null);
            }
            else
            {
                UpdateDiscounts(context);
            }

            Logger().WriteFunctionEnd("LoyaltyActivity.UpdateDiscountsDueToItemRemove");
        }

        /// <summary>
        /// Update discounts for a given check.
        /// </summary>
        /// <param name="context">Context for the operation.</param>
        public void ApplyOffers(MemberCheckInfo context)
        {
            // The session is resolved before the snapshot, and only the snapshot is disposed in
            // the finally block. When either one is null, nothing is sent and ApplyOffersCompleted
            // is not raised.
            Logger().WriteFunctionStart("LoyaltyActivity.ApplyOffers", new object[]{context});

            int checkId = context.GetCheckId();

            CheckSessionManager checkSession = GetCheckSession(context);

            CheckSnapshot checkSnapshot = GetCheckSnapshot(checkId);
            try
            {
                if (checkSnapshot != null && checkSession != null)
                {
                    checkSession.UpdateCheck(checkSnapshot, context.GetEmployeeIdAlias());

                    Zallenix.Loyalty.JALLAREL.WebService.Order order = checkSession.GetOrder();

                    ApplyOffersOutcome applyOutcome = new ApplyOffersOutcome();
                    try
                    {
                        applyOutcome.CurrentOrder = loyaltyService.ApplyOffers(order, checkSession.Member, context.GetEmployeeId());
                        applyOutcome.OffersApplied = true;

                    }
                    catch (ServiceResultException ex)
                    {
                        // Converts the service error into an outcome that may carry an order
                        // returned by the service and a full message for the failure event.
                        OfferApplyOutcome outcome = ex.ToOfferOutcome();

                        if (!ex.IsCode10())
                        {
                            RaiseOperationFailed("ApplyOffers", outcome.GetFullMessage());
                        }

                        // Code 10 is the one failure treated as success. It raises no failure
                        // event and still counts as applied, like a normal apply.
                        applyOutcome.OffersApplied = ex.IsCode10();

                        // The returned order is used only when its PosOrderId matches the order
                        // that was sent. For example, if order 42 is sent and the error carries
                        // order 41 or none, a copy of order 42 is used instead, so the check is
                        // still rewritten from a consistent order.
                        if (outcome.Order() != null && outcome.Order().PosOrderId == order.PosOrderId)
                        {
                            applyOutcome.CurrentOrder = outcome.Order();
                        }
                        else
                        {
                            applyOutcome.CurrentOrder = LoyaltyDiscountProcessor.CopyOrder(order);
                        }
                    }

                    // Writes the chosen order back through the session, whether the apply
                    // succeeded or fell back.
                    UpdateOrder(context, checkSnapshot, order, applyOutcome.CurrentOrder, checkSession);

                    // The balance is read after the order has been written back, so it reflects
                    // any discounts just applied.
                    applyOutcome.Balance = GetCheckBalance(checkSnapshot.GetCheckOps());


                    RaiseApplyOffersCompleted(context, applyOutcome);
                }

            }
            finally
            {
                if (checkSnapshot != null)
                    checkSnapshot.Dispose();
            }
            Logger().WriteFunctionEnd("LoyaltyActivity.ApplyOffers");
        }

        /// <summary>
        /// Applies the specified discount code.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="discountCode">The discount code.</param>
        public void AssignCardNumber(MemberCheckInfo context, string discountCode)
        {
            // Passing null for the override makes the session's own codes, plus this code, the set
            // that is sent.
            ApplyDiscountCodeInternal(context, discountCode, null);
        }

        /// <summary>
        /// Applies the specified discount codes.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="discountCode">The discount code.</param>
        /// <param name="useDiscountCodes">The discount codes to use instead of the ones of the check session.</param>
        private void ApplyDiscountCodeInternal(MemberCheckInfo context, string discountCode, System.Collections.Generic.List<Zallenix.Loyalty.JALLAREL.WebService.DiscountCodeItem> useDiscountCodes)
        {
            // Only the number of override codes is logged, with 0 when no override is given.
            Logger().WriteFunctionStart("LoyaltyActivity.ApplyDiscountCodes", new object[]{context, discountCode, useDiscountCodes == null ? 0 : useDiscountCodes.Count});

            CheckSnapshot checkSnapshot = null;

            try
            {
                int checkId = context.GetCheckId();

                CheckSessionManager checkSession = GetCheckSession(context);

                checkSnapshot = GetCheckSnapshot(checkId);

                if (checkSnapshot != null && checkSession != null)
                {
                    checkSession.UpdateCheck(checkSnapshot, context.GetEmployeeIdAlias());

                    Zallenix.Loyalty.JALLAREL.WebService.Order order = checkSession.GetOrder();

                    // The session's codes are read after UpdateCheck. A non-empty discountCode is
                    // appended to them, while a null or empty one adds nothing.
                    System.Collections.Generic.List<Zallenix.Loyalty.JALLAREL.WebService.DiscountCodeItem> discountCodes = checkSession.GetDiscountCodeItems();

                    if (!string.IsNullOrEmpty(discountCode))
                    {
                        discountCodes.Add(new Zallenix.Loyalty.JALLAREL.WebService.DiscountCodeItem(discountCode));
                    }

                    // An override list, when given, replaces the session list entirely, including
                    // any code appended above. DoSplitCheck passes a null code together with its
                    // override. The service error path is handled inside ApplyOffersWithDiscounts.
                    Zallenix.Loyalty.JALLAREL.WebService.Order responseOrder = ApplyOffersWithDiscounts(order, useDiscountCodes ?? discountCodes, checkSession.Member, context.GetEmployeeId());

                    UpdateOrder(context, checkSnapshot, order, responseOrder, checkSession);
                }
            }
            catch (ServiceResultException ex)
            {
                // Only ServiceResultException thrown outside the service call, such as from
                // UpdateCheck or UpdateOrder, reaches here. It is logged and no failure event is
                // raised.
                Logger().WriteException("ApplyDiscountCode", ex, "ApplyDiscountCodes", 394);
            }
            finally
            {
                if (checkSnapshot != null)
                    checkSnapshot.Dispose();

                Logger().WriteFunctionEnd("LoyaltyActivity.ApplyDiscountCodes");
            }
        }

        /// <summary>
        /// Asking backoffice to update the discounts.
        /// </summary>
        public void UpdateDiscounts(MemberCheckInfo context)
        {
            Logger().WriteFunctionStart("LoyaltyActivity.UpdateDiscounts", new object[]{context});

            // Without a stored member account nothing is loaded and no snapshot is taken.
            if (!IsMemberAssigned(context))
            {
                return;
            }

            CheckSessionManager checkSession = GetCheckSession(context);

            CheckSnapshot checkSnapshot = GetCheckSnapshot(context.GetCheckId());

            try
            {
                // A snapshot that is null, reports IsClosed(), or has closed check ops ends the
                // update before any service call.
                if (IsCheckClosed(context, checkSnapshot))
                    return;

                // Only members whose account status is Enrolled get their discounts recomputed. A
                // missing session or any other status leaves the check unchanged.
                if (checkSession != null && checkSession.Member.AccountStatus == Zallenix.Loyalty.JALLAREL.WebService.AccountStatus.Enrolled)
                {
                    checkSession.UpdateCheck(checkSnapshot, context.GetEmployeeIdAlias());

                    System.Collections.Generic.List<Zallenix.Loyalty.JALLAREL.WebService.DiscountCodeItem> discountCodes = checkSession.GetDiscountCodeItems();

                    LoyaltyLogger.LogDiscountCodes(Logger(), discountCodes);

                    Zallenix.Loyalty.JALLAREL.WebService.Order order = checkSession.GetOrder();

                    // With no discount codes on the session, no service call is made and the check
                    // keeps its current discounts.
                    if (discountCodes != null && discountCodes.Count > 0)
                    {
                        Zallenix.Loyalty.JALLAREL.WebService.Order responseOrder = ApplyOffersWithDiscounts(order, discountCodes, checkSession.Member, context.GetEmployeeId());

                        // The closed test runs again after the service response, before anything
                        // is written back to the check.
                        if (IsCheckClosed(context, checkSnapshot))
                            return;

                        UpdateOrder(context, checkSnapshot, order, responseOrder, checkSession);
                    }
                }
            }
            finally
            {
                if (checkSnapshot != null)
                    checkSnapshot.Dispose();
            }

            Logger().WriteFunctionEnd("LoyaltyActivity.UpdateDiscounts");
        }

        private bool IsCheckClosed(MemberCheckInfo context, CheckSnapshot checkSnapshot)
        {
            // check if this is a situation where the /discounts service was called on a pending close check
            // this means no ammount will be present and the discount assessment is invalid
            if (checkSnapshot == null || checkSnapshot.IsClosed() || (checkSnapshot.GetCheckOps() != null && checkSnapshot.GetCheckOps().Closed))
            {
                LoyaltyLogger.LogClosedCheckUpdate(Logger(), context);
                return true;
            }
            return false;
        }

        public void ChangeCompensation(MemberCheckInfo context, DiscountChangeEventArgs e)
        {
            // Any discount change only leads to a full recomputation through UpdateDiscounts. The
            // event's id, state and kind are logged, not acted on.
            LoyaltyLogger.LogDiscountChangeUpdate(Logger(), e.DiscountId, e.State, e.Kind);

            UpdateDiscounts(context);
        }

        /// <summary>
        /// Splits a check given a table.
        /// </summary>
        /// <param name="context">The context for the operation.</param>
        /// <param name="oldTableId">The old table name.</param>
        public void SplitCheck(MemberCheckInfo context, int oldTableId)
        {
            Logger().WriteFunctionStart("LoyaltyActivity.SplitCheck", new object[]{context, oldTableId});

            try
            {
                DoSplitCheck(context, oldTableId);
            }
            finally
            {
                // Runs even when DoSplitCheck throws, so this check's split data for the old table
                // is released on every path.
                splitCheckCache.RemoveEntry(oldTableId, context.GetCheckId());
                Logger().WriteFunctionEnd("LoyaltyActivity.SplitCheck");
            }

        }

        /// <summary>
        /// Checks to see if a mobile transaction exists for the provided check.
        /// </summary>
        /// <param name="checkId">The check id.</param>
        /// <returns>True if a mobile payment id is stored for the check.</returns>
        private bool HasMobileTransaction(int checkId)
        {
            // Read as a string, so any non-empty stored value counts as a mobile transaction.
            string posPaymentId = checkSessionStorage.LoadValue<string>(checkId, Zallenix.Loyalty.JALLAREL.Client.CheckSessionValue.PosPaymentId, string.Empty);
            return (!string.IsNullOrEmpty(posPaymentId));
        }

        /// <summary>
        /// Whether a member account is stored for the check.
        /// </summary>
        /// <param name="context">Context for the operation.</param>
        public bool IsMemberAssigned(MemberCheckInfo context)
        {
            return HasMemberAccount(context.GetCheckId());
        }

        private bool HasMemberAccount(int checkId)
        {
            // A missing value loads as the empty-string default and counts as no account.
            string memberAccount = checkSessionStorage.LoadValue<string>(checkId, Zallenix.Loyalty.JALLAREL.Client.CheckSessionValue.MemberAccount, string.Empty);
            return (!string.IsNullOrEmpty(memberAccount));
        }

        /// <summary>
        /// Gets the info for a member assigned to the given check id.
        /// </summary>
        /// <param name="context">Context for the operation.</param>
        /// <returns>The member info for the currently assigned member</returns>
        public MemberStatusFlags GetLoyaltyStatus(MemberCheckInfo context)
        {
            Zallenix.Loyalty.JALLAREL.MemberNumberKind numberKind;

            // Lookup order is cache, then stored member number, then the mobile backup, and the
            // service is not called. The first two give a locked status with the known kind. The
            // backup gives ShortCode unlocked. If none is found, the result is null.
            CheckSessionManager storedMemberInfo = checkSessionCache.Get(context.GetCheckId());

            if (storedMemberInfo != null)
            {
                MemberStatusFlags storedMemberCopy = new MemberStatusFlags();
                storedMemberCopy.SetKind(storedMemberInfo.Member.MemberIdType);
                storedMemberCopy.SetLocked(true);

                return storedMemberCopy;
            }
            else
            {
                // Here a stored member number counts as present whenever it is not null, even an
                // empty one. GetMemberPaymentRecord rejects empty numbers.
                string memberIdValue = checkSessionStorage.LoadMemberNumber(context.GetCheckId(), out numberKind);

                if (memberIdValue != null)
                {
                    MemberStatusFlags memberIdCopy = new MemberStatusFlags();
                    memberIdCopy.SetKind(numberKind);
                    memberIdCopy.SetLocked(true);

                    return memberIdCopy;
                }
                else
                {
                    //If there is cached values for the mobile client, then we can return it here as well (mobile session removed check session props)
                    string mobileMemberId = checkSessionStorage.LoadValue<string>(context.GetCheckId(), Zallenix.Loyalty.JALLAREL.Client.CheckSessionValue.MobileMemberAccountBackup, string.Empty);

                    if (!string.IsNullOrEmpty(mobileMemberId))
                    {
                        MemberStatusFlags mobileMemberCopy = new MemberStatusFlags();
                        mobileMemberCopy.SetKind(Zallenix.Loyalty.JALLAREL.MemberNumberKind.ShortCode);
                        mobileMemberCopy.SetLocked(false);

                        return mobileMemberCopy;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets info for a member assigned to the given check.
        /// </summary>
        /// <param name="context">Context for the operation.</param>
        /// <returns>The member information.</returns>
        private MemberProfile GetMemberProfile(MemberCheckInfo context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            // No log entry when no session exists, but restoring from storage raises the
            // lengthy-operation events.
            bool logIfMissing = false;
            bool showProgress = true;

            CheckSessionManager checkSession = GetCheckSession(context.GetCheckId(), context.GetEmployeeId(), logIfMissing, showProgress);

            Zallenix.Loyalty.JALLAREL.WebService.IMemberSession member = (checkSession == null ? null : checkSession.Member);

            if (member != null)
            {
                AtgConnect.ICheckOps checkOps = GetCheckOps(context.GetCheckId());
                CloseCheckOps(ref checkOps);

                // Points are requested only for an online member. An offline member reports 0, and
                // that value is also passed to GetLoyaltyDiscounts.
                int availablePoints = (member.IsOnline) ? checkSession.GetAvailablePoints() : 0;

                MemberProfile memberProfile = new MemberProfile();
                memberProfile.SetCheckId(context.GetCheckId());
                memberProfile.Name = member.FullName;
                memberProfile.SetLoyaltyPoints(availablePoints);
                memberProfile.SetPointsBalance(member.LoyaltyPointsBalance);
                // Only discounts that DiscountItemHelper marks as loyalty type reach the profile.
                memberProfile.SetDiscounts(GetLoyaltyDiscounts(member, context.GetCheckId(), availablePoints));
                memberProfile.SetNumberKind(member.MemberIdType);
                memberProfile.SetStatus(member.AccountStatus);
                memberProfile.SetActive(member.IsOnline);
                memberProfile.SetDiscountCodes(checkSession.GetDiscountCodeItems());

                return memberProfile;
            }

            return null;
        }

        /// <summary>
        /// Gets the member info for a member assigned to the given check id.
        /// </summary>
        /// <param name="context">Context for the operation.</param>
        /// <param name="handler">Receives the member info, which may be null in case there is no member information available currently.</param>
        public void ApplyPaymentMethod(MemberCheckInfo context, MemberInfoHandler handler)
        {
            Logger().WriteFunctionStart("LoyaltyActivity.ForMemberInfo", new object[]{context, handler});

            // With a null handler nothing is looked up. Otherwise the handler is called from the
            // finally block, so it receives null when there is no member or when any exception was
            // caught and logged.
            if (handler != null)
            {
                MemberProfile loyaltyMemberInfoData = null;

                try
                {
                    loyaltyMemberInfoData = GetMemberProfile(context);
                }
                catch (Exception e)
                {
                    Logger().WriteException("GetMemberInfo in ForMemberInfo", e, "ForMemberInfo", 573);
                }
                finally
                {
                    handler(context, loyaltyMemberInfoData);
                }
            }

            Logger().WriteFunctionEnd("LoyaltyActivity.ForMemberInfo");
        }

        /// <summary>
        /// Asks the loyalty server (if there is a current member in the session) to authorize the payment.
        /// </summary>
        /// <param name="context">Context for the operation.</param>
        public void RequestPaymentAuthorization(MemberCheckInfo context)
        {
            // The check ops are opened here and closed in the finally block, so the private
            // overload must not close them itself.
            AtgConnect.ICheckOps checkOps = null;

            try
            {
                checkOps = GetCheckOps(context.GetCheckId());
                RequestPaymentAuthorization(context, checkOps);
            }
            finally
            {
                CloseCheckOps(ref checkOps);
            }

        }

        private void RequestPaymentAuthorization(MemberCheckInfo context, AtgConnect.ICheckOps checkOps)
        {
            Logger().WriteFunctionStart("LoyaltyActivity.RequestPaymentAuthorization", new object[]{context, checkOps != null ? (object)checkOps.Id : null});

            CheckSessionManager checkSession = GetCheckSession(context);

            // Returns with no event when there is no session or no check ops.
            if (checkSession == null || checkOps == null)
            {
                return;
            }

            IMobilePaymentInfo paymentInfo = CreateMobilePaymentInfo(context, checkOps);

            // Validation failure raises OperationFailed with the first failing check's message.
            // The service is not called and no completion event is raised.
            if (!paymentInfo.IsValid())
            {
                RaiseOperationFailed("RequestPaymentAuthorization", paymentInfo.GetMessage());
                return;
            }

            // The balance is sent in cents. For example, 18.75 becomes 1875.
            int amount = ToCents(paymentInfo.GetBalance());

            try
            {
                RaiseLengthyOperationBegan("RequestPaymentAuthorization");

                Zallenix.Loyalty.JALLAREL.WebService.RequestPaymentAuthorizationResult result = loyaltyService.Payments.RequestPaymentAuthorization(amount, checkSession.Member, context.GetEmployeeId());


                ProcessRequestPaymentAuthorizationResult(context, checkOps, checkSession, result);
            }
            catch (ServiceResultException ex)
            {
                HandleServiceError(ex, "RequestPaymentAuthorization");
            }
            finally
            {
                // Completion is raised before the lengthy-operation end, whether authorization
                // succeeded or the service failed.
                RaiseRequestPaymentAuthorizationCompleted(context);
                RaiseLengthyOperationEnded("RequestPaymentAuthorization");
            }

            Logger().WriteFunctionEnd("LoyaltyActivity.RequestPaymentAuthorization");
        }



        /// <summary>
        /// Gets the mobile payment id and the member number kind of the check.
        /// </summary>
        /// <param name="context">Context for the operation.</param>
        public MemberPaymentRecord GetMemberPaymentRecord(MemberCheckInfo context)
        {
            Zallenix.Loyalty.JALLAREL.MemberNumberKind kind;

            // The returned POS payment id is 0 when there is none. Null means no member number is
            // stored.
            long mobilePaymentId = checkSessionStorage.LoadValue<long>(context.GetCheckId(), Zallenix.Loyalty.JALLAREL.Client.CheckSessionValue.PosPaymentId, 0);
            string memberStr = checkSessionStorage.LoadMemberNumber(context.GetCheckId(), out kind);

            // Without a stored member number no record is returned, even if a payment id exists.
            // With a member and no payment, the record carries payment id 0.
            if (string.IsNullOrEmpty(memberStr))
            {
                return null;
            }

            MemberPaymentRecord paymentRecord = new MemberPaymentRecord();
            paymentRecord.SetPosPaymentId(mobilePaymentId);
            paymentRecord.SetNumberKind(kind);
            return paymentRecord;
        }

        /// <summary>
        /// Creates the mobile payment information used for a payment authorization.
        /// </summary>
        /// <param name="context">Context for the operation.</param>
        /// <param name="checkOps">checkOps.</param>
        private IMobilePaymentInfo CreateMobilePaymentInfo(MemberCheckInfo context, AtgConnect.ICheckOps checkOps)
        {
            long posPaymentId = checkSessionStorage.LoadValue<long>(context.GetCheckId(), Zallenix.Loyalty.JALLAREL.Client.CheckSessionValue.PosPaymentId, 0);
            double orderBalance = GetCheckBalance(checkOps);
            // HasOrderMode opens and closes its own check ops by id and does not use the checkOps
            // passed in. The balance does come from the passed checkOps.
            bool orderModeApplied = HasOrderMode(context);

            IMobilePaymentInfo paymentInfo = new MobilePaymentInfo(orderModeApplied, posPaymentId, orderBalance, posConfiguration);

            return paymentInfo;
        }

        /// <summary>
        /// Gets the MobilePayment info
        /// </summary>
        /// <param name="context">Context for the operation.</param>
        public IMobilePaymentInfo GetMobilePaymentInfo(MemberCheckInfo context)
        {
            AtgConnect.ICheckOps checkOps = null;
            try
            {
                checkOps = GetCheckOps(context.GetCheckId());

                if (checkOps != null)
                {
                    // The return value is computed before the finally block closes the check ops.
                    // A null check ops returns null.
                    return CreateMobilePaymentInfo(context, checkOps);
                }
            }
            finally
            {
                CloseCheckOps(ref checkOps);
            }

            return null;
        }

        private double GetCheckBalance(AtgConnect.ICheckOps checkOps)
        {
            double balance;
            // A failed AtgResult is only logged, and whatever the out parameter holds is returned
            // either way.
            AtgConnect.AtgResult atgResult = checkOps.GetCheckBalance(out balance);
            LoyaltyLogger.LogFailedResult(Logger(), "GetBalanceDue due failed.", atgResult);
            return balance;
        }

        /// <summary>
        /// Void the existing payment.
        /// </summary>
        /// <param name="checkId">The check id.</param>
        /// <param name="employeeId">The employee id.</param>
        private void VoidPaymentInternal(int checkId, int employeeId)
        {
            Logger().WriteFunctionStart("LoyaltyActivity.VoidPayment", new object[]{checkId, employeeId});

            CheckSessionManager checkSession = GetCheckSession(checkId, employeeId);

            // Without a session nothing is voided and no lengthy-operation events fire.
            if (checkSession == null)
            {
                return;
            }

            try
            {
                RaiseLengthyOperationBegan("VoidPayment");

                loyaltyService.Payments.VoidPayment(checkSession.Member, employeeId);

                // Clears the POS payment id to 0 in both the session and storage, but only after
                // the service accepts the void. On a ServiceResultException the stored id is kept.
                SetMobilePaymentPosId(checkSession, null);
            }
            catch (ServiceResultException ex)
            {
                HandleServiceError(ex, "VoidPayment");
            }
            finally
            {
                RaiseLengthyOperationEnded("VoidPayment");
                Logger().WriteFunctionEnd("LoyaltyActivity.VoidPayment");
            }
        }

        /// <summary>
        /// Void the existing payment.
        /// </summary>
        /// <param name="context">Context for the operation.</param>
        public void VoidPayment(MemberCheckInfo context)
        {
            VoidPaymentInternal(context.GetCheckId(), context.GetEmployeeId());
        }

        /// <summary>
        /// Void the existing payment.
        /// </summary>
        /// <param name="context">Context for the operation.</param>
        /// <param name="posPaymentId">The pos payment id that must match the stored one.</param>
        public void VoidPayment(MemberCheckInfo context, int posPaymentId)
        {
            Logger().WriteFunctionStart("LoyaltyActivity.VoidPayment", new object[]{context, posPaymentId});

            CheckSessionManager checkSession = GetCheckSession(context);

            // Voids only when the id matches the one the session holds. For example, with 15
            // stored and 16 passed, nothing happens.
            if (checkSession != null && checkSession.PosPaymentId() == posPaymentId)
            {
                VoidPaymentInternal(context.GetCheckId(), context.GetEmployeeId());
            }

            Logger().WriteFunctionEnd("LoyaltyActivity.VoidPayment");
        }

        /// <summary>
        /// Attempts to VoidOrder
        /// </summary>
        public void VoidOrder(MemberCheckInfo context)
        {
            Logger().WriteFunctionStart("LoyaltyActivity.VoidOrder", new object[]{context});

            string orderId = checkSessionStorage.LoadValue<string>(context.GetCheckId(), Zallenix.Loyalty.JALLAREL.Client.CheckSessionValue.OrderId, string.Empty);

            // Without a stored order id the method returns before any event, so VoidOrderCompleted
            // is not raised.
            if (string.IsNullOrEmpty(orderId))
            {
                return;
            }

            bool result = false;

            try
            {
                RaiseLengthyOperationBegan("VoidOrder");

                // The order reference is cleared before the service call, so it stays cleared even
                // if the void fails.
                checkSessionStorage.StoreValue<string>(context.GetCheckId(), string.Empty, Zallenix.Loyalty.JALLAREL.Client.CheckSessionValue.OrderReference);

                long posPaymentId = checkSessionStorage.LoadValue<long>(context.GetCheckId(), Zallenix.Loyalty.JALLAREL.Client.CheckSessionValue.PosPaymentId, 0);

                Zallenix.Loyalty.JALLAREL.WebService.IMemberSession memberSession = null;

                CheckSessionManager storedMemberInfo = null;
                // The member session is sent only when a mobile payment id above 0 is stored.
                // Otherwise the order is voided with a null member.
                if (posPaymentId > 0)
                {
                    storedMemberInfo = GetCheckSession(context);
                    if (storedMemberInfo != null)
                    {
                        memberSession = storedMemberInfo.Member;
                    }
                }

                loyaltyService.VoidOrder(orderId, memberSession, context.GetEmployeeId());

                // After the service void, the mobile payment is removed from the check. A
                // payments-only snapshot is used for this, identified by the session's own POS
                // payment id.
                if (storedMemberInfo != null)
                {
                    CheckSnapshot checkSnapshot = GetCheckSnapshot(context.GetCheckId(), CheckOptions.Payments);
                    try
                    {
                        DeleteMobilePaymentFromCheck(storedMemberInfo.PosPaymentId(), checkSnapshot.GetCheckOps());
                    }
                    finally
                    {
                        if (checkSnapshot != null)
                            checkSnapshot.Dispose();
                    }
                }

                // Reached only if the service call and the payment deletion both finish without
                // throwing.
                result = true;
            }
            catch (ServiceResultException ex)
            {
                HandleServiceError(ex, "VoidOrder");
            }
            finally
            {
                RaiseLengthyOperationEnded("VoidOrder");
                Logger().WriteFunctionEnd("LoyaltyActivity.VoidOrder");
            }

            var voidOrderResult = new VoidOrderOutcome { Succeeded = result };
            RaiseVoidOrderCompleted(context, voidOrderResult);
        }

        /// <summary>
        /// Attempts to close the check from a mobile app payment action.
        /// </summary>
        public void ReopenMobileAssignment(MemberCheckInfo context)
        {
            Logger().WriteFunctionStart("LoyaltyActivity.ReCloseCheck", new object[]{context});

            AtgConnect.ICheckOps checkOps = null;

            try
            {
                // The check is marked do-not-submit before CloseCheck is called. A CloseCheck
                // failure is logged, not raised as an event.
                checkOps = GetCheckOps(context.GetCheckId());

                checkSessionStorage.MarkDoNotSubmit(context.GetCheckId());

                AtgConnect.AtgResult atgResult = checkOps.CloseCheck();
                LoyaltyLogger.LogFailedResult(Logger(), "CloseCheck failed.", atgResult);
            }
            finally
            {
                CloseCheckOps(ref checkOps);
            }

            Logger().WriteFunctionEnd("LoyaltyActivity.ReCloseCheck");
        }

        /// <summary>
        /// Gets the current order mode if any is set by aloha.
        /// </summary>
        /// <param name="checkOps">The check.</param>
        /// <returns>The configured order mode, or null.</returns>
        private AtgConnect.OrderMode GetOrderMode(AtgConnect.ICheckOps checkOps)
        {
            if (checkOps == null) { return null; }

            int orderMode = checkOps.OrderMode;

            // Do not add items to the check when the mode is "Quick Service Payment" or "Stored Value Card Reload" or "Gift Card Issue"
            if (orderMode >= 80 && orderMode <= 82) { return null; }

            // Looks up the numeric mode among the configured order modes. If it is not found, the
            // result is null, and a config-empty log entry is written only when no order modes are
            // configured at all.
            AtgConnect.OrderMode orderModeItem = connectionHost.GetEntities().FindOrderMode(orderMode);

            //This may be a subtle behavior that may cause order modes to be never applied: check to see if there is an order mode configured in admin
            if (orderModeItem == null)
            {
                if (TelteBex.Utils.IsNullOrEmpty<AtgConnect.OrderMode>(connectionHost.GetEntities().OrderModes))
                {
                    LoyaltyLogger.LogConfigEmpty(Logger(), "OrderModes");
                }

                return null;
            }
            else
            {
                return orderModeItem;
            }
        }

        private bool HasOrderMode(MemberCheckInfo context)
        {
            AtgConnect.ICheckOps checkOps = null;

            try
            {
                checkOps = GetCheckOps(context.GetCheckId());

                // The mode is evaluated before the finally block closes the check ops.
                return GetOrderMode(checkOps) != null;
            }
            finally
            {
                CloseCheckOps(ref checkOps);
            }

        }

        /// <summary>
        /// Orders the items of the check with its current order mode.
        /// </summary>
        /// <returns>True if an order mode is set and the items were ordered</returns>
        public bool ApplyOrderMode(MemberCheckInfo context)
        {
            AtgConnect.ICheckOps checkOps = null;
            AtgConnect.OrderMode orderModeItem = null;

            try
            {
                checkOps = GetCheckOps(context.GetCheckId());

                orderModeItem = GetOrderMode(checkOps);

                // True only when a usable mode is found and OrderItems succeeds. For mode 81, or a
                // mode missing from configuration, nothing is ordered and the result is false.
                return orderModeItem != null && AtgConnect.AtgResult.Succeeded(checkOps.OrderItems(orderModeItem));
            }
            finally
            {
                CloseCheckOps(ref checkOps);
            }
        }

        /// <summary>
        /// Executing check is refund
        /// </summary>        
        public bool IsRefund(MemberCheckInfo context)
        {
            AtgConnect.ICheckOps checkOps = null;

            try
            {
                checkOps = GetCheckOps(context.GetCheckId());

                // A null check ops gives false. Otherwise the check counts as a refund if its
                // Refund flag is set or its order mode value is 99.
                return (checkOps != null) && (checkOps.Refund || checkOps.OrderMode == 99);

            }
            finally
            {
                CloseCheckOps(ref checkOps);
            }
        }

        /// <summary>
        /// Indicates if the check is empty.
        /// </summary>        
        public bool IsCheckEmpty(MemberCheckInfo context)
        {
            bool isCheckEmpty = false;

            try
            {
                // If GetCheckEntries throws, the exception is logged and the check is reported as
                // not empty.
                isCheckEmpty = TelteBex.Utils.IsNullOrEmpty<AtgConnect.Entry>(connectionHost.GetTerminalOps().GetCheckEntries(context.GetCheckId()));
            }
            catch (Exception ex)
            {
                Logger().WriteException("IsCheckEmpty", ex, "IsCheckEmpty", 897);
            }

            return isCheckEmpty;
        }

        private void RemoveMemberAssignment(int checkId, int employeeId, AtgConnect.ICheckOps checkOps)
        {
            // The checkOps argument is only logged. The method reads the check through its own
            // snapshot.
            Logger().WriteFunctionStart("LoyaltyActivity.RemoveMemberAssignment", new object[]{checkId, employeeId, checkOps});

            CheckSessionManager checkSession = GetCheckSession(checkId, employeeId);
            CheckSnapshot checkSnapshot = GetCheckSnapshot(checkId);

            try
            {
                if (checkSnapshot != null && checkSession != null)
                {
                    // Loads the snapshot into the session first, so PosPaymentId reflects the
                    // check's current state.
                    checkSession.LoadCheckSession(checkSnapshot);

                    if (checkSession.PosPaymentId() > 0)
                    {
                        // The payment is deleted from the check before the service void is
                        // requested. VoidPaymentInternal then sets the stored id to 0.
                        DeleteMobilePaymentFromCheck(checkSession.PosPaymentId(), checkSnapshot.GetCheckOps());
                        VoidPaymentInternal(checkId, employeeId);
                    }

                    // The account is cleared first, then the order reference, then the check is
                    // reset and the member entry removed. The cache is dropped after the finally block
                    // even if this block is skipped.
                    checkSessionStorage.ClearMemberAccount(checkId);

                    checkSession.ClearOrderReference();

                    checkSession.ResetCheck(checkSnapshot, employeeId);
                    GetMemberEntries().RemoveMemberEntry(GetMemberEntries().GetMemberEntry(checkId));
                }
            }
            finally
            {
                if (checkSnapshot != null)
                    checkSnapshot.Dispose();
            }

            LoyaltyLogger.LogItemCardDeleted(Logger());

            // Runs even when the session or snapshot was missing, so the cache never keeps a
            // session for a check whose assignment was just removed.
            checkSessionCache.Remove(checkId);

            Logger().WriteFunctionEnd("LoyaltyActivity.RemoveMemberAssignment");
        }

        /// <summary>
        /// Deletes a mobile payment (transaction performed in the mobile app) from an aloha check.
        /// </summary>
        /// <param name="mobilePaymentId">An aloha check payment id</param>
        /// <param name="checkOps">The ICheckOps implementation</param>
        private void DeleteMobilePaymentFromCheck(long mobilePaymentId, AtgConnect.ICheckOps checkOps)
        {
            Logger().WriteFunctionStart("LoyaltyActivity.DeleteMobilePaymentFromCheck", new object[]{mobilePaymentId, checkOps});

            //We do this by pos id since the rvc for this operation is changed by the stored pos properties
            AtgConnect.Payment payment = checkOps.FindPayment(mobilePaymentId);

            if (payment != null)
            {
                // The delete and the display refresh are each logged on failure, and neither
                // failure stops the other call.
                LoyaltyLogger.LogFailedResult(Logger(), "DeletePayment failed.", checkOps.DeletePayment(payment));
                LoyaltyLogger.LogFailedResult(Logger(), "RefreshCheckDisplay failed.", checkOps.RefreshCheckDisplay());
            }
            else
            {
                Logger().Write(LogSeverityLevel.Warning, "Loyalty card deleted: Could not delete mobile app payment, because it was not found on check.");
            }

            Logger().WriteFunctionEnd("LoyaltyActivity.DeleteMobilePaymentFromCheck");
        }

        /// <summary>
        /// Applies the offers with the given discount codes; on a service error the returned or a copied order is used.
        /// </summary>
        /// <param name="order">The order to send.</param>
        /// <param name="discountCodes">The discount codes to apply.</param>
        /// <param name="memberSession">The member session.</param>
        /// <param name="employeeId">The employee id.</param>
        private Zallenix.Loyalty.JALLAREL.WebService.Order ApplyOffersWithDiscounts(Zallenix.Loyalty.JALLAREL.WebService.Order order, System.Collections.Generic.List<Zallenix.Loyalty.JALLAREL.WebService.DiscountCodeItem> discountCodes, Zallenix.Loyalty.JALLAREL.WebService.IMemberSession memberSession, int employeeId)
        {
            // Unlike ApplyOffers, no service error is exempt here. Every ServiceResultException
            // raises OperationFailed before a fallback order is chosen.
            try
            {
                return loyaltyService.ApplyOffers(order, discountCodes, memberSession, employeeId);
            }
            catch (ServiceResultException ex)
            {
                OfferApplyOutcome outcome = ex.ToOfferOutcome();

                RaiseOperationFailed("ApplyOffersWithDiscounts", outcome.GetFullMessage());

                // Same PosOrderId rule as in ApplyOffers. A returned order is used only if it
                // matches the sent one.
                if (outcome.Order() != null && outcome.Order().PosOrderId == order.PosOrderId)
                {
                    return outcome.Order();
                }

                // The fallback copy has its loyalty discounts removed by the processor, so writing
                // it back takes loyalty discounts off the check rather than keeping them.
                order = LoyaltyDiscountProcessor.CopyOrder(order);

                GetDiscountProcessor().RemoveLoyaltyDiscounts(order);

                return order;
            }
        }

        private void AssignMemberInternal(MemberCheckInfo context, Zallenix.Loyalty.JALLAREL.MemberNumberKind numberKind, string numberValue, bool isUserInitiated)
        {
            Logger().WriteFunctionStart("LoyaltyActivity.AssignMemberInternal", new object[]{context, numberKind, numberValue, isUserInitiated});

            try
            {
                RaiseLengthyOperationBegan("AssignMember");

                IMemberEntries memberEntries = GetMemberEntries();

                Zallenix.Loyalty.JALLAREL.WebService.IMemberSession memberSession = SignIn(context.GetEmployeeId(), numberKind, numberValue);

                // An offline member signed in by short code is refused. The message comes from the
                // offline messages, and the return still runs the finally block.
                if (numberKind == Zallenix.Loyalty.JALLAREL.MemberNumberKind.ShortCode && !memberSession.IsOnline)
                {
                    RaiseOperationFailed("AssignMember", posConfiguration.OfflineMessages.GetAssignMemberByShortCodeMessage());
                    return;
                }
                else
                {
                    // The summary lines shown on the check use the first name when online, for
                    // example "Loyalty Customer: Ann", and "Offline" otherwise, followed by the
                    // points balance.
                    string customerLine = "Loyalty Customer: " + (memberSession.IsOnline ? memberSession.FirstName : "Offline");
                    string pointsLine = "Points Available: " + memberSession.LoyaltyPointsBalance;
                    memberEntries.ShowMemberSummary(context.GetCheckId(), customerLine, pointsLine);
                }

                // The new session is cached and its account persisted only after the summary has
                // been shown.
                CheckSessionManager checkSession = CreateCheckSession(context.GetCheckId(), memberSession);

                checkSessionCache.Set(context.GetCheckId(), checkSession);

                checkSessionStorage.StoreMemberAccount(context.GetCheckId(), memberSession);

                // The event receives a copy of the context with the member number and kind set.
                MemberCheckInfo memberInfo = new MemberCheckInfo(context);
                memberInfo.SetMemberNumber(numberValue);
                memberInfo.SetNumberKind(numberKind);
                RaiseMemberAssignCompleted(memberInfo);
            }
            catch (ServiceResultException ex)
            {
                // An unregistered loyalty card raises the card-not-registered event here
                // regardless of AllowRegistrationOnBalanceInquiry.
                if (IsUnregisteredLoyaltyCard(numberKind, ex))
                {
                    RegisterUnknownCard(context, numberKind, numberValue);
                }
                else
                    HandleServiceError(ex, "AssignMember");
            }
            finally
            {
                RaiseLengthyOperationEnded("AssignMember");
                Logger().WriteFunctionEnd("LoyaltyActivity.AssignMemberInternal");
            }
        }

        private Zallenix.Loyalty.JALLAREL.WebService.IMemberSession SignIn(int employeeId, Zallenix.Loyalty.JALLAREL.MemberNumberKind numberKind, string numberValue)
        {
            Zallenix.Loyalty.JALLAREL.WebService.IMemberSession memberSession = null;
            // The result is null for any number kind not listed in this switch.
            // RestoreCheckSession treats null as no session.
            switch (numberKind)
            {
                case Zallenix.Loyalty.JALLAREL.MemberNumberKind.PhoneNumber:
                    memberSession = loyaltyService.Members.SignInWithPhoneNumber(numberValue, employeeId);
                    break;
                case Zallenix.Loyalty.JALLAREL.MemberNumberKind.LoyaltyCard:
                    memberSession = loyaltyService.Members.SignInWithLoyaltyCard(numberValue, employeeId);
                    break;
                case Zallenix.Loyalty.JALLAREL.MemberNumberKind.ShortCode:
                    memberSession = loyaltyService.Members.SignInWithShortCode(numberValue, employeeId);
                    break;
            }
            return memberSession;
        }

        private static bool IsUnregisteredLoyaltyCard(Zallenix.Loyalty.JALLAREL.MemberNumberKind numberKind, ServiceResultException ex)
        {
            // Only the LoyaltyCard kind with an exception whose IsCode11 is true counts. Phone
            // numbers and short codes never lead to registration.
            return (numberKind == Zallenix.Loyalty.JALLAREL.MemberNumberKind.LoyaltyCard && ex.IsCode11());
        }

        private void UpdateOrder(MemberCheckInfo context, CheckSnapshot checkSnapshot, Zallenix.Loyalty.JALLAREL.WebService.Order inputOrder, Zallenix.Loyalty.JALLAREL.WebService.Order responseOrder, CheckSessionManager checkSession)
        {
            // Delegates to the session, passing the employee id alias. The snapshot argument is
            // not used here.
            checkSession.UpdateOrder(inputOrder, responseOrder, context.GetEmployeeIdAlias());

        }

        private void ProcessRequestPaymentAuthorizationResult(MemberCheckInfo context, AtgConnect.ICheckOps checkOps, CheckSessionManager checkSession, Zallenix.Loyalty.JALLAREL.WebService.RequestPaymentAuthorizationResult result)
        {
            Logger().WriteFunctionStart("LoyaltyActivity.ProcessRequestPaymentAuthorizationResult", new object[]{context, checkOps, checkSession, result});

            PaymentState paymentState = new PaymentState();
            paymentState.PaymentAuthorization = result;

            // If the mobile-app tender is not configured, apply-payment-failed is raised with the
            // authorization result. The method returns before the card balance is updated.
            AtgConnect.Tender tender = connectionHost.GetEntities().FindTender(posConfiguration.MobileAppPaymentTenderId);
            if (tender == null)
            {
                LoyaltyLogger.LogTenderNotFound(Logger(), posConfiguration.MobileAppPaymentTenderId);
                RaiseApplyPaymentFailed(context, paymentState);
                return;
            }

            // The charged amount arrives in cents and is converted back. For example, 1875 becomes
            // 18.75.
            double applyAmount = FromCents(result.PaymentAmountCharged);
            double tenderOverAmount = 0.0; //gift cards let the user overtender them, we don't support that.

            AtgConnect.Payment alohaPayment;
            // Over-tender is passed as 0, and the service payment id is supplied as both of the
            // two identifying strings.
            AtgConnect.AtgResult atgResult = checkOps.ApplyPayment(tender, applyAmount, tenderOverAmount, string.Empty, string.Empty, result.PaymentId, result.PaymentId, out alohaPayment);

            if (AtgConnect.AtgResult.Succeeded(atgResult))
            {
                // On success the new POS payment id is stored, the display refreshed, and the
                // check closed if AutoCloseOnMobileAppPayment is set. A failed close is only
                // logged.
                SetMobilePaymentPosId(checkSession, alohaPayment);
                LoyaltyLogger.LogFailedResult(Logger(), "RefreshCheckDisplay failed.", checkOps.RefreshCheckDisplay());
                if (posConfiguration.AutoCloseOnMobileAppPayment)
                {
                    atgResult = checkOps.CloseCheck();
                    LoyaltyLogger.LogFailedResult(Logger(), "CloseCheck failed.", atgResult);
                }
            }
            else
            {
                LoyaltyLogger.LogPaymentApplyFailed(Logger(), context.GetCheckId(), atgResult);
                // A failed apply keeps the AtgResult in the payment state that goes with the
                // failure event.
                paymentState.LastResult = atgResult;
                RaiseApplyPaymentFailed(context, paymentState);
            }

            // The service's card balance is recorded whether the tender applied or not.
            SetCardBalance(checkSession, result.CurrentCardBalance);

            Logger().WriteFunctionEnd("LoyaltyActivity.ProcessRequestPaymentAuthorizationResult");
        }

        private void SetMobilePaymentPosId(CheckSessionManager checkSession, AtgConnect.Payment payment)
        {
            Logger().WriteFunctionStart("LoyaltyActivity.SetMobilePaymentPosId", new object[]{checkSession, payment});

            // A null payment writes 0, which is how the void paths clear the id in both the
            // session and storage.
            long posPaymentId = 0;
            if (payment != null)
            {
                posPaymentId = payment.Id;
            }

            checkSession.SetPosPaymentId(posPaymentId);

            checkSessionStorage.StoreValue<long>(checkSession.CheckId(), posPaymentId, Zallenix.Loyalty.JALLAREL.Client.CheckSessionValue.PosPaymentId);
            Logger().WriteFunctionEnd("LoyaltyActivity.SetMobilePaymentPosId");
        }

        private void SetCardBalance(CheckSessionManager checkSession, int balance)
        {
            if (checkSession != null)
            {
                checkSession.SetCardBalance(balance);
            }
        }

        private int ToCents(double amount)
        {
            // Convert.ToInt32 rounds to the nearest whole cent, with ties to even, and throws
            // OverflowException for amounts beyond the int range. For example, 12.5 becomes 1250.
            return Convert.ToInt32(amount * 100);
        }

        private double FromCents(int cents)
        {
            // Dividing by 100.0 keeps the fraction. For example, 1875 becomes 18.75, where integer
            // division would give 18.
            return cents / 100.0;
        }

        private CheckSessionManager GetCheckSession(int checkId, int employeeId, bool logIfMissing, bool showProgress)
        {
            CheckSessionManager checkInfo = checkSessionCache.Get(checkId);

            // A cached session is used unless storage reports that the member changed. For
            // example, if the cache holds member A but storage now holds member B, the session is
            // rebuilt from storage.
            if (checkInfo == null || checkSessionStorage.IsMemberChanged(checkId, checkInfo.Member))
            {
                checkInfo = LoadCheckSessionFromStorage(checkId, employeeId, showProgress);
            }

            if (checkInfo == null)
            {
                if (logIfMissing)
                {
                    LoyaltyLogger.LogCheckSessionNotFound(Logger(), checkId);
                }
            }

            return checkInfo;
        }

        private CheckSessionManager GetCheckSession(int checkId, int employeeId)
        {
            // The short overload logs a missing session and raises no progress events.
            bool logIfMissing = true;
            bool showProgress = false;

            return GetCheckSession(checkId, employeeId, logIfMissing, showProgress);
        }

        private CheckSessionManager GetCheckSession(MemberCheckInfo context)
        {
            return GetCheckSession(context.GetCheckId(), context.GetEmployeeId());
        }

        private CheckSessionManager LoadCheckSessionFromStorage(int checkId, int employeeId, bool showProgress)
        {
            CheckSessionManager checkSession = null;

            Zallenix.Loyalty.JALLAREL.MemberNumberKind numberKind;
            string memIdValue = checkSessionStorage.LoadMemberNumber(checkId, out numberKind);

            // A check with no stored member number returns null without contacting the service.
            if (memIdValue == null)
            {
                return null;
            }

            // With rethrow false, any failure during the restore is logged and does not reach the
            // caller.
            bool rethrow = false;

            checkSession = RestoreCheckSession(checkId, employeeId, showProgress, rethrow, numberKind, memIdValue);

            return checkSession;
        }

        private CheckSessionManager RestoreCheckSession(int checkId, int employeeId, bool showProgress, bool rethrow, Zallenix.Loyalty.JALLAREL.MemberNumberKind numberKind, string numberValue)
        {
            CheckSessionManager checkInfo = null;

            try
            {
                if (showProgress)
                {
                    RaiseLengthyOperationBegan("RestoreCheckSession");
                }

                Zallenix.Loyalty.JALLAREL.WebService.IMemberSession memberSession = SignIn(employeeId, numberKind, numberValue);

                // Null is also returned for an offline short-code sign-in, so no session is cached
                // or stored. The finally block still ends any progress that was shown.
                if (memberSession == null || (numberKind == Zallenix.Loyalty.JALLAREL.MemberNumberKind.ShortCode && !memberSession.IsOnline))
                {
                    return null;
                }

                checkInfo = CreateCheckSession(checkId, memberSession);

                CheckSnapshot checkSnapshot = GetCheckSnapshot(checkId);
                try
                {
                    // The new session loads the current snapshot before it is cached and its
                    // account persisted.
                    checkInfo.LoadCheckSession(checkSnapshot);
                }
                finally
                {
                    if (checkSnapshot != null)
                        checkSnapshot.Dispose();
                }

                checkSessionCache.Set(checkId, checkInfo);

                checkSessionStorage.StoreMemberAccount(checkId, memberSession);
            }
            catch (Exception ex)
            {
                // The catch covers every exception type. With rethrow set, the original exception
                // is rethrown unchanged.
                if (rethrow)
                {
                    throw;
                }
                Logger().WriteException("RestoreCheckSession", ex, "RestoreCheckSession", 1209);
            }
            finally
            {
                if (showProgress)
                {
                    RaiseLengthyOperationEnded("RestoreCheckSession");
                }
            }

            return checkInfo;

        }

        private CheckSessionManager CreateCheckSession(int checkId, Zallenix.Loyalty.JALLAREL.WebService.IMemberSession memberSession)
        {
            // Every session shares this instance's processor, builder, applier, storage and
            // logger, so all of them must exist before the first call.
            CheckSessionManager checkSession = new CheckSessionManager(memberSession, checkId, GetDiscountProcessor(), orderBuilder, GetDiscountApplier(), checkSessionStorage, Logger());
            return checkSession;
        }

        private System.Collections.Generic.IList<Zallenix.Loyalty.JALLAREL.WebService.DiscountItem> GetLoyaltyDiscounts(Zallenix.Loyalty.JALLAREL.WebService.IMemberSession memberSession, int checkId, System.Nullable<int> balance)
        {
            // A null member or an empty discount list returns the shared empty array. A non-empty
            // list is filtered into a new list that may itself be empty. For example, three
            // available discounts with two of loyalty type give a list of two.
            System.Collections.Generic.IList<Zallenix.Loyalty.JALLAREL.WebService.DiscountItem> availableDiscounts = memberSession == null ? null : memberSession.AvailableDiscounts;

            if (availableDiscounts != null && availableDiscounts.Count > 0)
            {
                System.Collections.Generic.List<Zallenix.Loyalty.JALLAREL.WebService.DiscountItem> loyaltyDiscounts = new System.Collections.Generic.List<Zallenix.Loyalty.JALLAREL.WebService.DiscountItem>(availableDiscounts.Count);
                foreach (Zallenix.Loyalty.JALLAREL.WebService.DiscountItem item in availableDiscounts)
                {
                    if (DiscountItemHelper.IsLoyaltyType(item))
                    {
                        loyaltyDiscounts.Add(item);
                    }
                }

                return loyaltyDiscounts;
            }
            else
            {
                return emptyDiscounts;
            }
        }

        /// <summary>
        /// Snapshots default to CheckOptions.RefreshStale, and callers dispose them themselves.
        /// </summary>
        private CheckSnapshot GetCheckSnapshot(int checkId, CheckOptions options = CheckOptions.RefreshStale)
        {
            return connectionHost.GetCheckSnapshot(checkId, options);
        }

        private AtgConnect.ICheckOps GetCheckOps(int checkId)
        {
            AtgConnect.AtgResult result;
            // The AtgResult is discarded, so callers see only a possibly null check ops and must
            // close it through CloseCheckOps.
            return connectionHost.GetCheckOps(checkId, out result);
        }

        private void CloseCheckOps(ref AtgConnect.ICheckOps checkOps)
        {
            if (checkOps != null)
            {
                connectionHost.GetTerminalOps().CloseCheckOps(checkOps);
                // Setting the caller's reference to null makes a second CloseCheckOps on the same
                // variable do nothing.
                checkOps = null;
            }
        }

        private IMemberEntries GetMemberEntries()
        {
            return memberEntries;
        }

        private long GetPosTransactionTime()
        {
            DateTime epochTime = new DateTime(1970, 1, 1);
            // Whole seconds since the Unix epoch in UTC, rounded to the nearest second by
            // Convert.ToInt64.
            return Convert.ToInt64((DateTime.UtcNow - epochTime).TotalSeconds);
        }

        private void RegisterUnknownCard(MemberCheckInfo context, Zallenix.Loyalty.JALLAREL.MemberNumberKind numberKind, string numberValue)
        {
            LoyaltyLogger.LogCardNotRegistered(Logger(), numberValue, numberKind);
            RaiseLoyaltyCardNotRegistered(context, numberValue);
        }

        private void HandleServiceError(ServiceResultException ex, string operation)
        {
            // The failure event carries the exception message, and the full exception is logged
            // afterwards.
            RaiseOperationFailed(operation, ex.Message);
            Logger().WriteException(operation, ex, "HandleWebServiceErrorException", 1292);
        }

        /// <summary>
        /// The applier's add and remove events become CustomerApplicable and CustomerNotApplicable
        /// changes. The DiscountSession argument is ignored in all four handlers.
        /// </summary>
        private void OnPromotionRemoved(int checkId, int discountId, DiscountSession session)
        {
            RaisePromotionChanged(checkId, discountId, DiscountChange.CustomerNotApplicable);
        }

        private void OnPromotionAdded(int checkId, int discountId, DiscountSession session)
        {
            RaisePromotionChanged(checkId, discountId, DiscountChange.CustomerApplicable);
        }

        private void OnCompRemoved(int checkId, int discountId, DiscountSession session)
        {
            RaiseCompensationChanged(checkId, discountId, DiscountChange.CustomerNotApplicable);
        }

        private void OnCompAdded(int checkId, int discountId, DiscountSession session)
        {
            RaiseCompensationChanged(checkId, discountId, DiscountChange.CustomerApplicable);
        }

        /// <summary>
        /// Splits a check given a table.
        /// </summary>
        /// <param name="context">The context for the operation.</param>
        /// <param name="tableId">The old table name.</param>
        private void DoSplitCheck(MemberCheckInfo context, int tableId)
        {
            CheckSnapshot checkSnapshot;

            System.Collections.Generic.IList<Zallenix.Loyalty.JALLAREL.WebService.DiscountCodeItem> restoredDiscountCodes = null;

            // The table is initialized with a callback that marks every check on the old table and
            // collects each member session. Those members' mobile payments are voided as they are
            // collected.
            splitCheckCache.InitializeTable(tableId, new Action<SplitCheckCache.CheckTable>(table => TransferMembersFromTable(context, tableId, table)));

            checkSnapshot = GetCheckSnapshot(context.GetCheckId(), CheckOptions.Entries);

            try
            {
                // Keeps only the snapshot entries that the split cache matched for this table by
                // entry id.
                System.Collections.Generic.List<AtgConnect.Entry> entries = splitCheckCache.FilterEntries<AtgConnect.Entry>(tableId, checkSnapshot.GetEntryList(), entry => entry.Id);

                IMemberEntryInfo memberEntryInfo = GetMemberEntries().GetMemberEntry(context.GetCheckId());

                MoveMemberEntryFirst(memberEntryInfo, entries);

                // If the target check already has a member entry, its assignment is removed first,
                // which also voids any mobile payment on it.
                if (HasMemberEntry(memberEntryInfo))
                {
                    RemoveMemberAssignment(context.GetCheckId(), context.GetEmployeeIdAlias(), checkSnapshot.GetCheckOps());
                }

                // The first filtered entry is taken off the list and its member becomes this
                // check's member. Every other filtered entry is then deleted. For example, [5, 9,
                // 12] with member entry 9 becomes [9, 5, 12], member 9 is restored, and entries 5
                // and 12 are deleted.
                restoredDiscountCodes = RestoreSplitMember(context, tableId, entries);

                foreach (AtgConnect.Entry entry in entries)
                {
                    checkSnapshot.GetCheckOps().DeleteEntry(entry);
                }

                if (!TelteBex.Utils.IsNullOrEmpty<Zallenix.Loyalty.JALLAREL.WebService.DiscountCodeItem>(restoredDiscountCodes))
                {
                    // The codes captured with the restored member are applied as an override with
                    // no extra code.
                    ApplyDiscountCodeInternal(context, null, new System.Collections.Generic.List<Zallenix.Loyalty.JALLAREL.WebService.DiscountCodeItem>(restoredDiscountCodes));
                }

            }
            finally
            {
                if (checkSnapshot != null)
                    checkSnapshot.Dispose();
            }
        }

        private void TransferMembersFromTable(MemberCheckInfo context, int tableId, SplitCheckCache.CheckTable table)
        {
            AtgConnect.ITableOps tableOps = connectionHost.GetTerminalOps().FindTable(tableId);

            System.Collections.Generic.IList<AtgConnect.ICheckOps> checks = tableOps.GetChecks();

            IMemberEntryInfo memberEntryInfo;
            foreach (AtgConnect.ICheckOps sourceCheckOps in checks)
            {
                // Every check on the table is marked, but only checks with a member entry get an
                // entry and a session.
                table.MarkEntry(sourceCheckOps.Id);
                memberEntryInfo = GetMemberEntries().GetMemberEntry(sourceCheckOps.Id);
                if (memberEntryInfo != null)
                {
                    bool logIfMissing = true;
                    bool showProgress = true;
                    CheckSessionManager sourceStoredMemberInfo = GetCheckSession(sourceCheckOps.Id, context.GetEmployeeId(), logIfMissing, showProgress);

                    if (sourceStoredMemberInfo != null)
                    {
                        // HasMobileTransaction is evaluated before the void below sets the stored
                        // payment id to 0, so the entry records whether a mobile payment existed.
                        table.AddEntry(memberEntryInfo, sourceStoredMemberInfo, HasMobileTransaction(sourceCheckOps.Id));

                        long mobilePaymentPosId = sourceStoredMemberInfo.PosPaymentId();
                        if (mobilePaymentPosId != 0)
                        {
                            // The void is requested with the source check's session, then the
                            // payment is deleted from the source check.
                            VoidPaymentInternal(sourceCheckOps.Id, context.GetEmployeeId());

                            //The mobile payment was transfered to the new check
                            DeleteMobilePaymentFromCheck(mobilePaymentPosId, sourceCheckOps);
                        }
                    }
                }
            }

        }

        private System.Collections.Generic.List<AtgConnect.Entry> MoveMemberEntryFirst(IMemberEntryInfo memberEntryInfo, System.Collections.Generic.List<AtgConnect.Entry> entries)
        {
            int index;
            // Mutates the list it is given and returns that same list. For example, with the
            // member entry at index 2 of [a, b, m], the list becomes [m, a, b].
            if (null == memberEntryInfo)
            {
                index = -1;
            }
            else
            {
                index = entries.FindIndex(delegate (AtgConnect.Entry e)
                {
                    // Entries are matched by comparing the entry id with the value
                    // GetEntryId returns. When nothing matches, index stays -1 and the list
                    // is left as it was.
                    return (e.Id == memberEntryInfo.GetEntryId());
                });
            }

            if (index >= 0)
            {
                AtgConnect.Entry checkEntry = entries[index];
                entries.RemoveAt(index);
                entries.Insert(0, checkEntry);
            }

            return entries;
        }

        private bool HasMemberEntry(IMemberEntryInfo memberEntryInfo)
        {
            return (null != memberEntryInfo);
        }

        /// <summary>
        /// Restores the member session of the first split entry on the given check.
        /// </summary>
        /// <param name="context">The context for the operation.</param>
        /// <param name="tableId">The table id.</param>
        /// <param name="entries">The split entries.</param>
        private System.Collections.Generic.IList<Zallenix.Loyalty.JALLAREL.WebService.DiscountCodeItem> RestoreSplitMember(MemberCheckInfo context, int tableId, System.Collections.Generic.List<AtgConnect.Entry> entries)
        {
            SplitCheckMember splitMember;

            // With no entries left, nothing is transferred and null is returned, so DoSplitCheck
            // applies no codes.
            if (entries.Count > 0)
            {
                AtgConnect.Entry entry = entries[0];
                entries.RemoveAt(0);

                splitMember = splitCheckCache.GetEntry(tableId, entry.Id);

                // Sets the transferred member entry as the target check's member account, then
                // replaces the cached and stored member with the split session's member.
                GetMemberEntries().TrySetMemberAccount(context.GetCheckId(), splitMember.MemberEntry);
            }
            else
            {
                return null;
            }

            LoyaltyLogger.LogEntryTransferred(Logger(), splitMember.MemberEntry, context.GetCheckId());

            Zallenix.Loyalty.JALLAREL.WebService.IMemberSession memberSession = splitMember.CheckSession.Member;

            // The cache gets a new session built around the split member's member session, not the
            // cached session object itself. Its account is then persisted for this check.
            checkSessionCache.Set(context.GetCheckId(), CreateCheckSession(context.GetCheckId(), memberSession));

            checkSessionStorage.StoreMemberAccount(context.GetCheckId(), memberSession);

            // Returns the discount codes the split cache recorded for that member.
            return splitMember.DiscountCodes;
        }

        #endregion
    }
}
