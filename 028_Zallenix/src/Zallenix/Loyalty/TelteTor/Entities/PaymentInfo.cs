/*
 * Plain data holder for a payment: terminal, employee, check, tender and amount.
 */
namespace Zallenix.Loyalty.TelteTor.Entities
{
    public class PaymentInfo
    {
        public int TerminalId { get; set; }
        public int EmployeeId { get; set; }
        public int CheckId { get; set; }
        public int TenderId { get; set; }
        public decimal Amount { get; set; }
    }
}
