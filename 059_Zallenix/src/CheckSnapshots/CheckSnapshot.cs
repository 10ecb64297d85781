/*
 * Captures one check's state from an ICheckOps handle: the constructor copies the id, order mode,
 * closed flag and totals, and takes the tax and order mode tables from the entities. Entries,
 * promotions, comps and payments are fetched only when the matching Load method is called. The
 * Load methods return the same instance so calls can be chained. The Find and IndexOf lookups
 * search whichever lists have been loaded and treat an unloaded list as having no match. Once
 * Dispose has cleared the handle, every Load call throws ObjectDisposedException.
 */
using System.Collections.Generic;
using TelteBex;
using AtgConnect;

namespace CheckSnapshots
{
    class CheckSnapshot : System.IDisposable
    {
        public ILogWriter LogWriter;
        private ICheckOps checkOps;

        private IList<CheckPromotion> promotions;
        private IList<CheckComp> comps;
        private IList<Entry> entries;
        private IList<Payment> payments;
        private IList<Tax> taxes;
        private IList<OrderMode> orderModes;

        private double subtotal;
        private double taxTotal;
        private double grandTotal;

        private int orderModeId;
        private int checkId;
        private bool isClosed;

        public ICheckOps GetCheckOps() { return checkOps; }
        private void SetCheckOps(ICheckOps value) { checkOps = value; }

        public double GetSubtotal() { return subtotal; }
        private void SetSubtotal(double value) { subtotal = value; }

        public double GetTaxTotal() { return taxTotal; }
        private void SetTaxTotal(double value) { taxTotal = value; }

        public double GetGrandTotal() { return grandTotal; }
        private void SetGrandTotal(double value) { grandTotal = value; }

        public int GetOrderModeId() { return orderModeId; }
        private void SetOrderModeId(int value) { orderModeId = value; }

        public int GetCheckId() { return checkId; }
        private void SetCheckId(int value) { checkId = value; }

        public bool IsClosed() { return isClosed; }
        private void SetClosed(bool value) { isClosed = value; }

        /// <summary>
        /// Logs through LoyaltyLogger when a table is missing or has no rows; a null list, as
        /// happens when the constructor gets no entities, is logged the same as an empty one.
        /// </summary>
        private void LogIfEmpty<T>(IList<T> list, string message)
        {
            if (list == null
                || list.Count == 0)
            {
                LoyaltyIntegration.Logging.LoyaltyLogger.LogConfigEmpty(LogWriter, message);
            }
        }

        /// <summary>
        /// Takes the check's id, order mode, closed flag and totals from the ops, and the tax and
        /// order mode tables from the entities.
        /// </summary>
        public CheckSnapshot(ICheckOps checkOps, IAlohaEntities entities, ILogWriter logWriter)
        {
            LogWriter = logWriter;
            SetCheckOps(checkOps);
            SetCheckId(checkOps.Id);
            SetOrderModeId(checkOps.OrderMode);
            SetClosed(checkOps.Closed);
            double tax, subtotal, total;
            // Totals are set only when GetCheckTotals reports success; otherwise subtotal, tax
            // total and grand total stay at 0.
            if (AtgResult.Succeeded(checkOps.GetCheckTotals(out tax, out subtotal, out total)))
            {
                SetSubtotal(subtotal);
                SetTaxTotal(tax);
                SetGrandTotal(total);
            }
            // With no entities both tables stay null, so GetTaxList, GetOrderModeList and FindTax
            // then return null.
            if (entities != null)
            {
                taxes = entities.Taxes;
                orderModes = entities.OrderModes;
            }
            LogIfEmpty(taxes, "Taxes");
            LogIfEmpty(orderModes, "OrderModes");
        }

        public CheckSnapshot LoadEntries()
        {
            // Dispose nulls the ops, so this check stops reads against a released handle.
            if (GetCheckOps() == null)
                throw new System.ObjectDisposedException("CheckSnapshot");

            entries = GetCheckOps().GetEntries();
            return this;
        }
        public CheckSnapshot LoadPromotions()
        {
            if (GetCheckOps() == null)
                throw new System.ObjectDisposedException("CheckSnapshot");

            promotions = GetCheckOps().GetPromotions();
            return this;
        }
        public CheckSnapshot LoadComps()
        {
            if (GetCheckOps() == null)
                throw new System.ObjectDisposedException("CheckSnapshot");

            comps = GetCheckOps().GetComps();
            return this;
        }
        public CheckSnapshot LoadPayments()
        {
            if (GetCheckOps() == null)
                throw new System.ObjectDisposedException("CheckSnapshot");

            payments = GetCheckOps().GetPayments();
            return this;
        }

        /// <summary>
        /// Payments are not part of this chain; callers that need them must call LoadPayments as
        /// well.
        /// </summary>
        public CheckSnapshot LoadAll()
        {
            return LoadEntries().LoadPromotions().LoadComps();
        }

        /// <summary>
        /// These return the list references held in the fields, which are null until the matching
        /// Load call.
        /// </summary>
        public IList<CheckPromotion> GetPromotionList() { return promotions; }
        public IList<CheckComp> GetCompList() { return comps; }
        public IList<Entry> GetEntryList() { return entries; }
        public IList<Payment> GetPaymentList() { return payments; }
        public IList<Tax> GetTaxList() { return taxes; }
        public IList<OrderMode> GetOrderModeList() { return orderModes; }
        /// <summary>
        /// Returns null when entries have not been loaded; otherwise returns what FindFirst gives
        /// for an entry whose Id matches.
        /// </summary>
        public Entry FindEntry(int entryId)
        {
            var entries = GetEntryList();
            return entries != null ? TelteBex.Utils.FindFirst(entries, entry => entry.Id == entryId) : null;
        }

        public CheckPromotion FindPromotion(int promoId)
        {
            var promos = GetPromotionList();
            return promos != null ? TelteBex.Utils.FindFirst(promos, promo => promo.Id == promoId) : null;
        }

        public Tax FindTax(int taxId)
        {
            var taxes = GetTaxList();
            return taxes != null ? TelteBex.Utils.FindFirst(taxes, tax => tax.Id == taxId) : null;
        }

        /// <summary>
        /// Returns the position of the first entry with the given Id, or -1 when entries are not
        /// loaded or none matches; e.g. Ids [7, 9, 9] and entryId 9 give 1.
        /// </summary>
        public int IndexOfEntry(int entryId)
        {
            var entries = GetEntryList();
            if (entries != null) 
            {
                for (int i = 0; i < entries.Count; i++) 
                {
                    if (entries[i].Id == entryId)
                        return i;
                }
            }
            return -1;
        }

        public void Dispose()
        {
            // The handle is disposed and cleared only while IsAlive is true; ops that do not
            // implement IDisposable are still cleared.
            if (GetCheckOps() != null && GetCheckOps().IsAlive)
            {
                var disposable = GetCheckOps() as System.IDisposable;

                if (disposable != null)
                    disposable.Dispose();

                SetCheckOps(null);
            }
        }
    }
}
