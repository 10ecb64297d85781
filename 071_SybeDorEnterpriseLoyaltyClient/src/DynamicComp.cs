using TelteBex;
using System;

namespace SybeDorEnterpriseLoyaltyClient
{
    [Serializable]
    public class CompReason
    {
        /// <summary>
        /// Serializable so that comp reasons can travel inside DynamicCompConfig.
        /// </summary>
        public int ActivationId;
        public string ActivationReason;
    }

    [Serializable]
    public class DynamicCompConfig
    {
        public string CardSeries;
        public decimal MaxBalance;
        /// <summary>
        /// MaxBalance counts only when this flag is true. A zero MaxBalance with the flag false is
        /// not a limit.
        /// </summary>
        public bool MaxBalanceSpecified;
        public decimal MaxPerTransaction;
        /// <summary>
        /// MaxPerTransaction counts only when this flag is true.
        /// </summary>
        public bool MaxPerTransactionSpecified;
        public CompReason[] CompReasons;
    }

    /// <summary>
    /// DynamicCompProcessResult
    /// </summary>
    [Serializable]
    public class DynamicCompProcessResult
    {
        /// <summary>
        /// Card Number
        /// </summary>
        public string CardNumber;

        /// <summary>
        /// The comp card balance
        /// </summary>
        public decimal CardBalance;

        /// <summary>
        /// Specifies the previously added amount if the same code has been called multiple times
        /// </summary>
        public decimal AmountAdded;
    }
}
