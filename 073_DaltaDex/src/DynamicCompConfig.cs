/*
 * Serializable comp setup for a card series; each limit is paired with a flag that marks whether
 * it was given.
 */
using System;

namespace DaltaDex
{
    [Serializable]
   public class DynamicCompConfig
    {
        public string CardSeries;
        public CompReason[] CompReasons;
        public double MaxBalance;
        public bool MaxBalanceSpecified;
        public double MaxPerTransaction;
        public bool MaxPerTransactionSpecified;
    }
}
