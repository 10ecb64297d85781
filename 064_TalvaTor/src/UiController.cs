/*
 * Drives the customer list and profile panes for a POS check, switching between them and passing
 * discount and usual-order actions on to the POS client. Selecting a customer reads the check's
 * stored binding. An unbound check is renamed and bound to the customer, and a matching binding
 * resumes with the stored redeemed count. A different binding raises a yes/no prompt whose OK
 * result clears comps and rebinds. Applying or resetting discounts writes the customer id,
 * redeemed count and name back to the check.
 */
using RalreTia;
using Dialogs;
using Logging;
using AtgUX;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Linq;

namespace TalvaTor
{
    public class UiController :ICustomerProfileController
    {
        private ObservableCollection<Customer> customers;
        
        private ScrollableCustomerList customerList;

        private CustomerProfile customerProfile;
        
        private PosClient posClient;
        
        /// <summary>
        /// A plain SynchronizationContext, whose Send runs the delegate synchronously on the
        /// calling thread.
        /// </summary>
        private SynchronizationContext context;

        private Customer currentCustomer;

        /// <summary>
        /// Raised by OnLogOut; each rebind prompt subscribes its PosForcedTimeOut to it so a forced
        /// logout can close the prompt.
        /// </summary>
        private event PosForcedLogOut OnForcedLogOut;

        /// <summary>
        /// The profile gets this as its controller and starts hidden; the list is bound to the
        /// shared collection, shown, and routes selections into the binding logic.
        /// </summary>
        public UiController(ObservableCollection<Customer> customers, ScrollableCustomerList customerList, CustomerProfile customerProfile, PosClient posClient)
        {
            this.context = new SynchronizationContext();
            this.customers = customers;
            this.customerProfile = customerProfile;
            this.customerProfile.SetController(this);
            this.customerProfile.Visibility = Visibility.Collapsed;
            this.customerList = customerList;
            
            this.customerList.DataContext = customers;
            this.customerList.SelectionChanged += OnCustomerListSelectionChanged;
            this.customerList.Visibility = Visibility.Visible;

            this.posClient = posClient;
        }

        /// <summary>
        /// The POS sizes the discount from the customer's free-drink count, the customer records
        /// the value the POS returns, and then the new redeemed count is stored on the check.
        /// </summary>
        public void ApplyDiscount(Customer customer)
        {
            int appliedDiscount = this.posClient.ApplyLoyaltyDiscount(customer.FreeDrinksCount);
            customer.ApplyDiscount(appliedDiscount);
                
            this.posClient.StoreTransactionDetails(customer.Id, customer.DrinksRedeemed, customer.GetFullName());

            RefreshCustomerProfileView(customer);
        }

        /// <summary>
        /// Discounts are cleared on the POS before the customer, so the stored redeemed count
        /// reflects the reset.
        /// </summary>
        public void ResetDiscounts(Customer customer)
        {
            this.posClient.ResetDiscounts();

            customer.ResetDiscount();

            this.posClient.StoreTransactionDetails(customer.Id, customer.DrinksRedeemed, customer.GetFullName());

            RefreshCustomerProfileView(customer);
        }

        /// <summary>
        /// Drops comps, the check's customer binding and its order name, then wipes the customer's
        /// session data; no transaction details are stored here.
        /// </summary>
        public void UnassignCustomer(Customer customer)
        {
            this.posClient.ResetDiscounts();
            
            this.posClient.UnassignCustomer();
            this.posClient.UpdateOrderName(string.Empty);
            customer.ResetSessionData();

            CloseCustomerProfile();
        }

        public void OnCloseCustomerProfile()
        {
            CloseCustomerProfile();
        }

        /// <summary>
        /// Clearing currentCustomer stops OnAddItem from applying employee discounts after the
        /// profile closes.
        /// </summary>
        private void CloseCustomerProfile()
        {
            this.currentCustomer = null;
            this.customerProfile.SetCustomer(null);
            this.customerProfile.Visibility = Visibility.Collapsed;
            this.customerList.Visibility = Visibility.Visible;
        }

        private void OpenCustomerProfile(Customer customer)
        {
            this.currentCustomer = customer;
            this.customerList.Visibility = Visibility.Collapsed;
            this.customerProfile.SetCustomer(customer);
            this.customerProfile.Visibility = Visibility.Visible;
        }

        public void ApplyUsualOrder(Customer customer, ItemOrder order)
        {
            customer.CurrentUsualOrder = order;
            
            this.posClient.ApplyUsualOrder(customer, order);
            
            RefreshCustomerProfileView(customer);
        }

        /// <summary>
        /// Assigning the same object again would not count as a change, so setting null first makes
        /// the bindings re-read the updated customer.
        /// </summary>
        private void RefreshCustomerProfileView(Customer c)
        {
            customerProfile.DataContext = null;
            customerProfile.DataContext = c;
        }

        /// <summary>
        /// Only an OK result acts. Tag holds the RebindRequest that QueryForCheckRebind passed
        /// through context.Send.
        /// </summary>
        private void ConfirmDialogDone(AtgDialogDoneArgs args)
        {
            LogProvider.GetLogWriter().WriteFunctionStart("ConfirmDialogDone", new object[] { args });

            if (args.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                RebindRequest ctx = args.Tag as RebindRequest;

                // Comps from the previous binding are removed before binding the new customer, as
                // the prompt warns. The check keeps its stored customer, now with none redeemed,
                // until the POS takes the new order name.
                this.posClient.ResetDiscounts();
                ctx.TargetCustomer.ResetDiscount();
                string boundId, boundName;
                int boundRedeemed;
                // The previously bound customer is stored again with zero redeemed. A failed read
                // or an empty id skips this step.
                if (this.posClient.RestoreTransactionDetails(out boundId, out boundRedeemed, out boundName) && !string.IsNullOrEmpty(boundId))
                {
                    this.posClient.StoreTransactionDetails(boundId, 0, boundName);
                }
                SetupForNewTransaction(ctx.TargetCustomer);
            }
            LogProvider.GetLogWriter().WriteFunctionEnd("ConfirmDialogDone");
        }

        /// <summary>
        /// Returns early unless exactly one item was added, the check can be modified and its
        /// stored details can be read.
        /// </summary>
        private void OnCustomerListSelectionChanged(object sender, SelectionChangedEventArgs args)
        {
            if(args.AddedItems.Count != 1)
                return;

            if (!posClient.IsCheckModifiable())
            {
                return;
            }

            string checkStoredCustomerId;
            int sessionDrinksServed;
            string storedCustomerDetails;

            OrderMode orderMode = posClient.GetCheckOrderMode();
            if (!posClient.RestoreTransactionDetails(out checkStoredCustomerId, out sessionDrinksServed, out storedCustomerDetails))
            {
                return;
            }
            
            Customer customer = args.AddedItems[0] as Customer;
            // Picks the first usual order whose Mode matches the check's order mode only when none
            // is set; if none matches, it stays null, and a failure is logged without stopping the
            // selection.
            if (customer.CurrentUsualOrder == null)
            {
                try
                {
                    customer.CurrentUsualOrder = customer.UsualOrders.Where(c => c.Mode == orderMode).FirstOrDefault();
                }
                catch (Exception ex)
                {
                    LogProvider.GetLogWriter().WriteException("OnCustomerListSelectionChanged", ex);
                }

            }
            // if current check has no customer binding 
            if (String.IsNullOrEmpty(checkStoredCustomerId))
            {
                this.SetupForNewTransaction(customer);
                return;
            }

            // if new customer assignment will be different from what check had stored
            if (!customer.Id.Equals(checkStoredCustomerId))
            {
                // Passes zero redeemed and uses the stored customer details text as the name shown
                // for the current binding.
                this.QueryForCheckRebind(customer, 0, storedCustomerDetails);
                return;
            }

            // if new customer assignment is the same as what check had stored
            // continue from where we need to
            customer.DrinksRedeemed = sessionDrinksServed;
            this.OpenCustomerProfile(customer);
        }

        /// <summary>
        /// Acts only while an employee's profile is open; if the POS call returns true, the binding
        /// is stored again with the current redeemed count.
        /// </summary>
        public void OnAddItem(int checkId, int entryId)
        {
            if(currentCustomer == null ||
                !currentCustomer.IsEmployee)
            {
                return;
            }

            bool usualOrderAssigned = this.posClient.ApplyEmployeeDiscountIfApplicable();
            if(usualOrderAssigned)
            {
                this.posClient.StoreTransactionDetails(currentCustomer.Id, currentCustomer.DrinksRedeemed, currentCustomer.GetFullName());
            }
        }
        private void QueryForCheckRebind(Customer newCustomer, int sessionDrinksServed, string currentCheckName)
        {
            LogProvider.GetLogWriter().WriteFunctionStart("QueryForCheckRebind", new object[] { newCustomer, sessionDrinksServed, currentCheckName });

            var ctx = new RebindRequest();
            ctx.TargetCustomer = newCustomer;
            ctx.RedeemCount = sessionDrinksServed;

            // Send hands ctx to the delegate as its argument, and it becomes the dialog Tag read
            // back in ConfirmDialogDone.
            this.context.Send(delegate(object context)
            {
                string errorMsg_1 = string.Format("This check is already bound to user '{0}'", currentCheckName);
                string errorMsg_2 = string.Format("Are you sure you want to bind it with '{0}'?", newCustomer.GetFullName());
                string errorMsg_3 = string.Format("If you proceed, all hot drink comps will be removed from the check.");

                AtgConfirmDlg confirmDlg = MessageDialogs.CreateConfirmDialog(errorMsg_1, errorMsg_2, errorMsg_3);
                confirmDlg.DialogDone += ConfirmDialogDone;
                this.OnForcedLogOut += confirmDlg.PosForcedTimeOut;
                confirmDlg.Tag = context;

                confirmDlg.Show();
            },
            ctx);

            LogProvider.GetLogWriter().WriteFunctionEnd("QueryForCheckRebind");
        }

        /// <summary>
        /// The customer is bound only if the POS accepts the new order name. If the rename fails,
        /// nothing is stored, the counters are left as they were and the list stays showing.
        /// </summary>
        private void SetupForNewTransaction(Customer customer)
        {
            bool success = this.posClient.UpdateOrderName(customer.GetFullName());
            if(success)
            {
                this.posClient.StoreTransactionDetails(customer.Id, 0, customer.GetFullName());
                customer.DrinksRedeemed = 0;
                customer.FreeDrinksCount = 0;

                if(customer.IsEmployee)
                {
                    this.posClient.ApplyEmployeeDiscountIfApplicable();
                }

                this.OpenCustomerProfile(customer);
            }
        }

        /// <summary>
        /// Closes any rebind prompt still open when the POS forces a logout.
        /// </summary>
        public void OnLogOut( )
        {
            //We need to close the confirmation dialog here
            if(this.OnForcedLogOut != null)
            {
                this.OnForcedLogOut();
            }
        }

        /// <summary>
        /// Per-prompt state carried through the dialog Tag.
        /// </summary>
        private class RebindRequest
        {
            public Customer TargetCustomer;
            public int RedeemCount;
        }
    }
}
