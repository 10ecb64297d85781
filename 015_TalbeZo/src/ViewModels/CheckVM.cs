using AtgConnect;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using AtgUX;
using TalbeZo.Commands;

namespace TalbeZo.ViewModels
{   
    /// <summary>
    /// View model for a check in the table
    /// </summary>
    class CheckVM : TreeViewItem<CheckVM, TableVM, IEntryVM>
    {
        /// <summary>
        /// The check model
        /// </summary>
        private ICheckOps _checkOps;

        /// <summary>
        /// Constructs a new instance of CheckVM
        /// </summary>
        /// <param name="parent">The Table that the check belongs to</param>
        /// <param name="checkOps">The Check Model</param>
        public CheckVM(TableVM parent, ICheckOps checkOps)
            : base(parent, false)
        {
            _checkOps = checkOps;
            LoadChildren();
        }

        /// <summary>
        /// Gets the underlying data
        /// </summary>
        public ICheckOps CheckOps
        {
            get 
            {
                return _checkOps;
            }
        }

        /// <summary>
        /// Gets the Check number for the check
        /// </summary>
        public int Id
        {
            get 
            {
                return _checkOps.Id;
            }
        }

        /// <summary>
        /// Loads the children
        /// </summary>
        protected override void LoadChildren()
        {
            // Rebuilt in a fixed order: entries with modifiers, comps, promotions, totals,
            // gratuity, payments, then closed state or balance.
            Children.Clear();
            LoadEntries(_checkOps.GetEntries());
            foreach (CheckComp comp  in _checkOps.GetComps())
            {
                Children.Add(new CompVM(this, comp));
            }
            foreach (CheckPromotion promo in _checkOps.GetPromotions())
            {
                Children.Add(new PromoVM(this, promo));
            }
            double tax;
            double subtotal;
            double total;
            // SetAtgResult records the call so LastResultOK refers to this call; totals are shown
            // only if it succeeded.
            TestWindowVM.SetAtgResult("ICheckOps.GetCheckTotals", _checkOps.GetCheckTotals(out tax, out subtotal, out total));
            if (TestWindowVM.LastResultOK)
            {
                Children.Add(new CosmeticVM(this, string.Format("SubTotal: {0:C}", subtotal), string.Format("Tax: {0:C}", tax), string.Format("Total: {0:C}", total)));
            }
            if (_checkOps.Gratuity)
            {
                double gratuity = _checkOps.GratuityAmount;
                Children.Add(new CosmeticVM(this, string.Format("Gratuity: {0:C}", gratuity), string.Format("CompleteTotal: {0:C}", _checkOps.CompleteTotal)));
            }
            foreach (Payment payment in _checkOps.GetPayments())
            {
                // A payment that fails to build a view model is dropped silently so the rest of
                // the check still shows.
                try
                {
                    Children.Add(new PaymentVM(this, payment));
                }
                catch (Exception)
                {
                } 
            }
            if (_checkOps.Closed)
            {
                Children.Add(new CosmeticVM(this, "Check is Closed", null));
            }
            else
            {
                double notPaid;
                TestWindowVM.SetAtgResult("ICheckOps.GetCheckBalance", _checkOps.GetCheckBalance(out notPaid));
                if (TestWindowVM.LastResultOK)
                {
                    // A negative balance means overpayment, shown as positive change; for example
                    // -2.50 shows "Change Due $2.50".
                    if (notPaid < 0)
                    {
                        Children.Add(new CosmeticVM(this, string.Format("Change Due {0:C}", -notPaid)));
                    }
                    else
                    {
                        Children.Add(new CosmeticVM(this, string.Format("Balance Due {0:C}", notPaid)));
                    }
                }
            }
        }

        /// <summary>
        /// Loads in the children for a list of entries
        /// </summary>
        /// <param name="entries">List of entries</param>
        /// <remarks>
        /// This method is recursive
        /// </remarks>
        private void LoadEntries(IList<Entry> entries)
        {
            // Modifiers are added right after their parent entry, depth first, so children appear
            // flat in check order.
            if (entries != null)
            {
                foreach (Entry entry in entries)
                {
                    try
                    {
                        // If an entry fails, its modifiers are skipped as well, because the
                        // recursive call is inside the same try.
                        Children.Add(new EntryVM(this, entry));
                        LoadEntries(entry.Modifiers);
                    }
                    catch (Exception)
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the list of entries
        /// </summary>
        public void UpdateEntries()
        {
            // LoadChildren clears Children itself, so this clear is repeated.
            Children.Clear();
            LoadChildren();
            RaisePropertyChanged(() => Children);
        }

        /// <summary>
        /// Gets the indexes of the selected entries
        /// </summary>
        /// <returns>A list of the indexes of the entries passed in</returns>
        /// <remarks>
        /// The indexes will be ordered by the way the items appear in the list
        /// </remarks>
        public IList<int> GetSelectedEntryIndexList(IList<IEntryVM> entries)
        {
            // Indexes are positions in Children, which also holds comps, promotions and totals
            // rows, not positions among entries only.
            List<int> idxList = new List<int>();
            for (int i = 0; i < Children.Count; i++)
            {
                IEntryVM entry = Children[i];
                if (entries.Contains(entry))
                {
                    idxList.Add(i);
                }
            }
            return idxList.AsReadOnly();
        }
    }
}
