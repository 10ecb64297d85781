/*
 * Event arguments that carry the customer for a voucher print.
 */
namespace RalriNix {
    using DaltaDex;
    using System;

    // EventArgs for Voucher
    public class VoucherPrintArgs : EventArgs {
        public DalrorexCustomer Customer { get; set; }

        public VoucherPrintArgs(DalrorexCustomer customer) {
            this.Customer = customer;
        }
    }
}
