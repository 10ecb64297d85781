using System;
using System.Collections.Generic;
using Aloha;
using Zallenix.Loyalty.Givex;
using TelteBex;
using CheckContexts;
using CheckItems;
using HeaderCollections;
using Models;
using Persistence;
using Sessions;
using Storage;

namespace Coupons
{
    internal class SplitCheckCouponService
    {
        private readonly IWorkstation m_Workstation;
        private readonly TableCache m_FohReceiptContextStorage;
        private readonly ILogWriter m_Log;
        private readonly GivexStorage m_Storage;

        public SplitCheckCouponService(IWorkstation workstation, GivexStorage storage, ILogWriter logWriter)
        {
            if (workstation == null)
                throw new ArgumentNullException("workstation");
            if (storage == null)
                throw new ArgumentNullException("storage");
            if (logWriter == null)
                throw new ArgumentNullException("logWriter");
            m_Storage = storage;
            m_Workstation = workstation;
            m_Log = logWriter;
            m_FohReceiptContextStorage = new TableCache(logWriter);
        }

        /// <summary>
        /// ReleaseTable runs in finally so the table is released for this check even when reading
        /// or accepting coupons throws.
        /// </summary>
        public void OnCoupons(CheckContext context, int tableId)
        {
            try
            {
                PromoTable table = GetRcaInquiry(context, tableId);
                AcceptApprovedCoupons(context, table);
            }
            finally
            {
                ClearRcaId(context, tableId);
            }
        }

        private PromoTable GetRcaInquiry(CheckContext context, int tableId)
        {
            return m_FohReceiptContextStorage.GetOrCreateTable(tableId,
                table => StoreReceiptContext(context, tableId, table));
        }

        private void ClearRcaId(CheckContext context, int tableId)
        {
            m_FohReceiptContextStorage.ReleaseTable(tableId, context.GetCheckId());
        }

        /// <summary>
        /// Only the first coupon entry is kept; every later entry is treated as rejected. Stored
        /// loyalty values for the check are cleared first, so with no entries the check ends with
        /// none. A check that is not in the table is left as it is.
        /// </summary>
        private void AcceptApprovedCoupons(CheckContext context, PromoTable table)
        {
            IList<CouponEntry> coupons = table.GetCoupons(context.GetCheckId());
            if (coupons == null)
                return;
            m_Storage.ClearAllParameters(context.GetCheckId());
            if (coupons.Count > 0)
            {
                // Removal runs before acceptance; the check's values are then overwritten by the
                // kept coupon's data.
                RemoveCoupons(System.Linq.Enumerable.Skip(coupons, 1), context);
                AcceptCoupon(coupons[0], context);
            }
        }

        private void AcceptCoupon(CouponEntry coupon, CheckContext context)
        {
            m_Log.Write("AcceptCoupon: Context={0}, Coupon={1}", context, coupon);
            m_Storage.SetAllParameters(context.GetCheckId(), coupon.Data);
        }

        /// <summary>
        /// Removal happens only when Config.RemoveRejectedCoupon is set. A failure on one coupon is
        /// logged and the loop goes on with the rest.
        /// </summary>
        private void RemoveCoupons(IEnumerable<CouponEntry> coupons, CheckContext context)
        {
            if (Config.RemoveRejectedCoupon)
            {
                foreach (CouponEntry coupon in coupons)
                    try
                    {
                        m_Log.Write("RemoveCoupon: Context={0}, Coupon={1}", context, coupon);
                        m_Workstation.DeletePromotion(context.GetCheckId(), coupon.PromoId, context.GetManagerId());
                    }
                    catch (Exception ex)
                    {
                        m_Log.WriteException("RemoveCoupons", ex, "RemoveCoupons", 94);
                    }
            }
        }

        /// <summary>
        /// Called through GetOrCreateTable to fill the table before it is read. Each check on the
        /// table is always added; a coupon is added only for checks with a non-empty mobile id,
        /// using that check's stored promotion and extension data.
        /// </summary>
        private void StoreReceiptContext(CheckContext context, int tableId, PromoTable table)
        {
            if (Config.PassReceiptContext)
            {
                IList<IdCollector> checksOnTable = m_Workstation.GetPromotionsForChecksOnTable(tableId);
                foreach (IdCollector checkPromotions in checksOnTable)
                {
                    int checkId = checkPromotions.CheckId();
                    table.AddCheck(checkPromotions);
                    string mobileId = m_Storage.GetMobileId(checkId);
                    if (!string.IsNullOrEmpty(mobileId))
                    {
                        int promotionId = m_Storage.GetPromoId(checkId);
                        IHeaderCollection extensionData = m_Storage.GetExtensionData(checkId);
                        table.AddCoupon(promotionId, mobileId, extensionData);
                    }
                }
            }
        }
    }
}
