using System.Collections.Generic;
using Zallenix.Loyalty.JALLAREL.WebService;
using TelteBex;
using App.DiscountAppliers;
using CheckSession;
using LineKeys;
using LoyaltyDiscounts;
using RegionalCaching;
using Storage;

namespace Checkout
{
    /// <summary>
    /// The session of one check: its member, the stored payment id and order reference, and the
    /// loyalty item ids of its lines (kept in the regional cache between requests).
    /// </summary>
    internal partial class CheckSessionManager
    {
        public CheckSessionManager(IMemberSession member, int checkId, LoyaltyDiscountProcessor discountProcessor, LoyaltyOrderMapping.OrderBuilder orderBuilder,
            IDiscountApplier<DiscountSession> discountApplier, CheckSessionStorage checkSessionStorage, ILogWriter logger)
        {
            this.Member = member;
            this.SetCheckId(checkId);
            this.DiscountProcessor = discountProcessor;
            this.OrderBuilder = orderBuilder;
            this.DiscountApplier = discountApplier;
            this.checkSessionStorage = checkSessionStorage;
            this.Logger = logger;
            this.appliedDiscounts = new List<DiscountSession>();
            this.regionalCache = new RegionalCache();
            this.posPaymentId = new TrackedValue<long>(0);
            this.orderReference = new TrackedValue<string>(string.Empty);
        }

        /// <summary>
        /// The loyalty item id cached for a POS discount of the given region, or null.
        /// </summary>
        private string GetDiscountItemId(CacheRegion region, int discountId)
        {
            return this.regionalCache[region, LineKey.ForUniform(discountId)];
        }

        /// <summary>
        /// Remembers the loyalty item id the host gave a line.
        /// </summary>
        private void SetOrderItemValuesToCheckSession(OrderItem item)
        {
            if (!string.IsNullOrEmpty(item.Id))
            {
                this.regionalCache[item] = item.Id;
            }
        }

        /// <summary>
        /// Gives a line the loyalty item id remembered for it, if any.
        /// </summary>
        private void SetOrderItemValuesFromCheckSession(OrderItem item)
        {
            string id = this.regionalCache[item];
            if (!string.IsNullOrEmpty(id))
            {
                item.Id = id;
            }
        }
    }
}
