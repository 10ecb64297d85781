/*
 * One stored submit as written to JSON: the order, the member's login and its kind for sign-in,
 * the employee, and the check id.
 */
using System;

namespace Zallenix.Loyalty.JALLAREL.WebService.OfflineTransactions
{
    [Serializable()]
    class OfflineSubmitOrderTransaction
    {
        public Order Order { get; set; }
        public string AccountLogin { get; set; }
        public Zallenix.Loyalty.JALLAREL.MemberNumberKind LoginType { get; set; }
        public int EmployeeId { get; set; }
        public int CheckId { get; set; }
    }
}
