/*
 * Serializable record of a prize code and its value, tied to a transaction ID.
 */
using System;

namespace DaltaDex
{
    [Serializable]
    public class Award
    {
        public long TransactionId { get; set; }
        public string PrizeCode { get; set; }
        public decimal PrizeValue { get; set; }
    }
}
