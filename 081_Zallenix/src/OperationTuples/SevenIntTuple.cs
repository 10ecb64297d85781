/*
 * Holds seven integer ids as one value that cannot change after construction.
 */
namespace SevenIntTypes
{
    /// <summary>
    /// The ids of one host event, in the order the plug-in passes them.
    /// </summary>
    internal sealed class SevenIntTuple
    {
        /// <summary>
        /// Every parameter is an int, so arguments given out of order still compile and land in the
        /// wrong properties.
        /// </summary>
        public SevenIntTuple(int managerId, int employeeId, int queueId, int tableId, int checkId, int promotionId, int promoId)
        {
            ManagerId = managerId;
            EmployeeId = employeeId;
            QueueId = queueId;
            TableId = tableId;
            CheckId = checkId;
            // promotionId and promoId are stored as two separate values.
            PromotionId = promotionId;
            PromoId = promoId;
        }

        public int ManagerId { get; }
        public int EmployeeId { get; }
        public int QueueId { get; }
        public int TableId { get; }
        public int CheckId { get; }
        public int PromotionId { get; }
        public int PromoId { get; }
    }
}
