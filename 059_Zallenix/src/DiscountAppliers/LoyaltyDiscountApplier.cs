/*
 * Drives adding and removing loyalty discounts on a POS check, and leaves the POS-specific lookups
 * and check operations to subclasses. To apply, each loyalty discount is mapped to a POS discount
 * type id through the configuration, and its type and check entries are resolved before it is
 * applied. Only after the whole list has been processed is each applied discount marked with the
 * kind, and the added event raised for it. To remove, each discount is looked up among those on
 * the check by its stored discount id; the removed event is raised and then the discount is
 * deleted.
 */
namespace DiscountAppliers {
    using System;
    using System.Collections.Generic;
    using App.Connection;
    using App.DiscountAddedEvents;
    using App.DiscountAppliers;
    using App.DiscountKinds;
    using Zallenix.Loyalty.JALLAREL;
    using App.DiscountRemovedEvents;
    using App.Discounts;
    using App.PosConfiguration;
    using TelteBex;
    using AtgConnect;
    using CheckSnapshots;
    using LoyaltyIntegration.Logging;
    
    /// <summary>
    /// TLoyaltyDiscount carries the ids that link both sides: the loyalty id and discount code used
    /// to pick the POS type, and the POS discount id that is written back after a successful apply
    /// and read again on removal.
    /// </summary>
    internal abstract class LoyaltyDiscountApplier<TDiscountType, TCheckDiscount, TLoyaltyDiscount> : IDiscountApplier<TLoyaltyDiscount> where TLoyaltyDiscount : IDiscount {
        /// <summary>
        /// A checkpromotion was removed from the POSLink check
        /// </summary>
        public event DiscountRemovedHandler<TLoyaltyDiscount> DiscountRemovedFromCheck;
        /// <summary>
        /// A promotion was added to the POSLink check
        /// </summary>
        public event DiscountAddedHandler<TLoyaltyDiscount> DiscountAddedToCheck;

        /// <summary>
        /// Source of the entity lookups for employees and discount types; subclasses reach it
        /// through GetAtgConnect.
        /// </summary>
        private readonly IConnectionHost atgConnect;

        private readonly ILogWriter logWriter;

        /// <summary>
        /// Holds the discount code and promotion mappings and the fallback comp ids that
        /// GetPosDiscountId reads.
        /// </summary>
        private readonly IPosConfiguration settings;

        /// <summary>
        /// Each dependency is required. The first null one throws ArgumentNullException, checked in
        /// the order atgConnect, settings, logWriter.
        /// </summary>
        public LoyaltyDiscountApplier(IConnectionHost atgConnect, IPosConfiguration settings, ILogWriter logWriter) {
            if (atgConnect == null) {
                throw new ArgumentNullException("atgConnect");
            }
            if (settings == null) {
                throw new ArgumentNullException("settings");
            }
            if (logWriter == null) {
                throw new ArgumentNullException("logWriter");
            }
            this.atgConnect = atgConnect;
            this.settings = settings;
            this.logWriter = logWriter;
        }

        /// <summary>
        /// Removes discounts from a check
        /// </summary>
        /// <param name="check">Check to remove discounts from</param>
        /// <param name="loyaltyDiscounts">Loyalty discounts to remove</param>
        /// <param name="empId">The employee id of the user removing the item</param>
        public void RemoveDiscountsFromCheck(CheckSnapshot check, IList<TLoyaltyDiscount> loyaltyDiscounts, int empId) {
            int checkId = check.GetCheckId();

            // A null or empty list returns before the employee or the check's discounts are looked
            // up.
            if (loyaltyDiscounts == null || loyaltyDiscounts.Count == 0) {
                return;
            }

            Employee employee = this.GetEmployee(empId);
            // If the subclass cannot list the check's discounts, the whole removal is logged and
            // abandoned rather than reporting every discount as not found.
            IList<TCheckDiscount> posDiscounts = this.GetDiscountsOnCheck(check);
            if (posDiscounts == null) {
                LoyaltyLogger.LogListNull(logWriter, typeof(TCheckDiscount), checkId);
                return;
            }

            foreach (TLoyaltyDiscount discount in loyaltyDiscounts) {
                // ApplyDiscountTypeToCheck stores this id only when the apply succeeds. A zero id
                // has nothing on the check to match, so the discount is logged and skipped.
                if (discount.GetDiscountId() == 0) {
                    LogMissingDiscountId(discount);
                    continue;
                }

                TCheckDiscount discountOnCheck = FindCheckDiscount(posDiscounts, discount.GetDiscountId());
                if (discountOnCheck == null) {
                    LogDiscountNotFound(checkId, discount);
                    continue;
                }

                // The removed event is raised before the delete is attempted, so listeners are
                // notified even when the delete then fails. A failure is only logged, and the loop
                // moves on to the next discount.
                if (this.DiscountRemovedFromCheck != null) {
                    this.DiscountRemovedFromCheck(checkId, this.GetPosDiscountInstanceId(discountOnCheck), discount);
                }
                AtgResult result = this.RemoveDiscountFromCheck(check, discountOnCheck, employee);

                if (AtgResult.Failed(result)) {
                    LogRemoveFailed(checkId, discount.GetDiscountId(), result);
                }
            }
        }

        /// <summary>
        /// Get the pos discount instance id
        /// </summary>
        /// <param name="posDiscount"></param>
        /// <returns></returns>
        protected abstract int GetPosDiscountInstanceId(TCheckDiscount posDiscount);

        /// <summary>
        /// Applies discounts to a check
        /// </summary>
        /// <param name="check">Check to apply discounts to</param>
        /// <param name="discountList">Promotions to apply</param>
        /// <param name="empId">The employee id of the user applying the item</param>
        public IList<TLoyaltyDiscount> ApplyDiscountsToCheck(CheckSnapshot check, IList<TLoyaltyDiscount> discountList, int empId) {
            Employee employee = this.GetEmployee(empId);
            // discountList must not be null, because its count sizes the result list.
            List<TLoyaltyDiscount> appliedDiscounts = new List<TLoyaltyDiscount>(discountList.Count + 1);
            foreach (TLoyaltyDiscount discount in discountList) {
                // The POS type id comes from the configured mappings and fallbacks. A discount
                // whose type cannot be resolved is logged and left out of the result.
                int posDiscountId = GetPosDiscountId(discount);
                TDiscountType posDiscount = this.FindDiscountTypeEntity(posDiscountId);
                if (posDiscount == null) {
                    LogDiscountTypeNotFound(discount.GetLoyaltyId(), posDiscountId);
                    continue;
                }
                if (this.ApplyDiscountTypeToCheck(check, employee, discount, posDiscount)) {
                    appliedDiscounts.Add(discount);
                }
            }
            // Kinds are set and added events raised only after every discount has been tried.
            // Listeners therefore see only discounts whose apply succeeded, each already carrying
            // its POS discount id.
            if (appliedDiscounts.Count > 0) {
                foreach (TLoyaltyDiscount discount in appliedDiscounts) {
                    discount.SetDiscountType(DiscountType);
                    if (this.DiscountAddedToCheck != null) {
                        this.DiscountAddedToCheck(check.GetCheckId(), discount.GetDiscountId(), discount);
                    }
                }
                return appliedDiscounts;
            }
            // When nothing was applied, an empty array is returned rather than null.
            return new TLoyaltyDiscount[0];
        }

        protected abstract IList<int> GetEntryIdsFromDiscount(TCheckDiscount posDiscount);

        /// <summary>
        /// Get the Name for this type of discount e.g. "Comp"
        /// </summary>
        public abstract string DiscountTypeName { get; }

        public abstract DiscountKind DiscountType { get; }

        /// <summary>
        /// Entries and discount id are stored on the discount only when the apply succeeds, and
        /// true is returned only then.
        /// </summary>
        protected virtual bool ApplyDiscountTypeToCheck(CheckSnapshot check, Employee employee, TLoyaltyDiscount discount, TDiscountType discountType) {
            // A null entry list means no target was found, and the apply fails. An empty list is
            // allowed and is passed through to the POS operation.
            IList<Entry> entryList = this.FindEntriesOnCheck(check, discount);
            if (entryList == null) {
                LogNoEntries(discount);
                return false;
            }
            int discountId;
            AtgResult result = this.ApplyDiscountToCheck(check, discountType, discount, employee, entryList, out discountId);
            if (AtgResult.Succeeded(result)) {
                discount.SetEntries(entryList);
                discount.SetDiscountId(discountId);
                return true;
            }
            // Only the first entry, or null for an empty list, is included in the failure log.
            LogApplyFailed(discountType, entryList.Count > 0 ? entryList[0] : null, result);
            return false;
        }

        protected virtual IList<Entry> FindEntriesOnCheck(CheckSnapshot check, TLoyaltyDiscount discount) {
            // By default this finds a single check entry whose id equals the discount's POS
            // discount id. Subclasses override it to resolve several entries.
            Entry checkEntry = check.FindEntry(discount.GetPosDiscountId());
            if (checkEntry != null) {
                return new [] { checkEntry };
            }
            return null;
        }

        protected abstract IList<TCheckDiscount> GetDiscountsOnCheck(CheckSnapshot check);

        protected abstract TDiscountType FindDiscountTypeEntity(int posDiscountId);

        protected abstract AtgResult ApplyDiscountToCheck(CheckSnapshot check, TDiscountType posDiscountType, TLoyaltyDiscount discount, Employee employee, IList<Entry> entryList, out int discountId);

        protected abstract AtgResult RemoveDiscountFromCheck(CheckSnapshot check, TCheckDiscount posDiscount, Employee employee);

        #region Logger helpers

        protected IConnectionHost GetAtgConnect() {
            return this.atgConnect;
        }

        protected ILogWriter GetLogWriter() {
            return logWriter;
        }

        protected IPosConfiguration GetSettings() {
            return settings;
        }

        private void LogRemoveFailed(int checkID, int posLinkDiscountId, AtgResult atgResult) {
            LoyaltyLogger.LogItemDeleteFailed(logWriter, checkID, posLinkDiscountId, DiscountTypeName, atgResult);
        }

        private void LogDiscountNotFound(int checkID, TLoyaltyDiscount loyaltyDiscount) {
            LoyaltyLogger.LogCompNotFoundById(logWriter, checkID, loyaltyDiscount.GetDiscountId(), loyaltyDiscount.GetPosDiscountId());
        }

        private void LogMissingDiscountId(TLoyaltyDiscount loyaltyDiscount) {
            LoyaltyLogger.LogZeroInternalIdFromCode(logWriter, loyaltyDiscount.GetLoyaltyId(), loyaltyDiscount.GetDiscountCode(), loyaltyDiscount.GetPosDiscountId());
        }

        private void LogApplyFailed(TDiscountType discountType, Entry entry, AtgResult atgResult) {
            LoyaltyLogger.LogDiscountApplyFailed(logWriter, discountType, entry, atgResult);
        }

        private void LogNoEntries(TLoyaltyDiscount discount) {
            LoyaltyLogger.LogMissingEntry(logWriter, discount.GetPosDiscountId(), string.Empty);
        }

        private void LogDiscountTypeNotFound(string benifitid, int posDiscountId) {
            LoyaltyLogger.LogEntityNotFound(logWriter, this.DiscountTypeName, benifitid, posDiscountId);
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// A linear scan that returns the first discount whose instance id equals the given id, or
        /// the default value of TCheckDiscount when none matches.
        /// </summary>
        private TCheckDiscount FindCheckDiscount(IList<TCheckDiscount> checkPromotionList, int posLinkId) {
            TCheckDiscount promotion = default(TCheckDiscount);
            foreach (TCheckDiscount checkPromotion in checkPromotionList) {
                if (GetPosDiscountInstanceId(checkPromotion) == posLinkId) {
                    promotion = checkPromotion;
                    break;
                }
            }
            return promotion;
        }

        /// <summary>
        /// Gets the POSLink Promotion ID from the Discount DTO
        /// </summary>
        /// <param name="discount">Discount</param>
        /// <returns>POSLink Promotion ID</returns>
        private int GetPosDiscountId(TLoyaltyDiscount discount) {
            // Resolution order: the discount code mapping first, then the promotion mapping, then
            // the item or order fallback comp id when it is configured above zero, and finally the
            // loyalty id parsed as an integer.
            string benefitId = discount.GetDiscountCode();
            string promotionId = discount.GetLoyaltyId();
            int posDiscountId;
            if (!string.IsNullOrEmpty(benefitId) && settings.DiscountCodeMapping.TryGetValue(benefitId, out posDiscountId)) {
                return posDiscountId;
            }
            if ((!string.IsNullOrEmpty(promotionId)) && (settings.PromotionMapping.TryGetValue(promotionId, out posDiscountId)))
            {
                return posDiscountId;
            }
            if (discount.GetCategory() == DiscountScope.Item && settings.ItemDiscountCompId > 0) {
                return settings.ItemDiscountCompId;
            }
            if (discount.GetCategory() == DiscountScope.Order && settings.OrderDiscountCompId > 0) {
                return settings.OrderDiscountCompId;
            }
            // Example: the code and loyalty id are absent from both mappings, the scope is Order
            // and OrderDiscountCompId is 0. A loyalty id of "42" then yields 42, while a
            // non-numeric one makes TryParse set 0, which FindDiscountTypeEntity then receives.
            int.TryParse(promotionId, out posDiscountId);
            return posDiscountId;
        }

        /// <summary>
        /// Called once per batch. The employee found here is passed to every apply or remove call
        /// in that batch.
        /// </summary>
        private Employee GetEmployee(int empid) {
            return this.GetAtgConnect().GetEntities().FindEmployee(empid);
        }
        #endregion
    }
}
