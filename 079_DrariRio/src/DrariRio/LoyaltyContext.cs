/*
 * Groups the check id, employee id and check data for loyalty operations.
 */
namespace DrariRio
{
    public class LoyaltyContext
    {
        public int CheckId { get; set; }

        public int EmployeeId { get; set; }

        public CheckData CheckData { get; set; }
    }
}
