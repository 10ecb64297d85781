/*
 * Carries the card number, amount and reason id of a dynamic comp request as three plain get/set
 * properties, matching the parameters of LoyaltyClientProxy.ProcessDynamicComp.
 */
namespace DrariRio
{
    using System.Runtime.CompilerServices;

    /// <summary>
    /// No validation is done: CardNumber may be null, Amount may be zero or negative, and ReasonId
    /// stays 0 until it is set.
    /// </summary>
    public class ProcessDynamicCompArgs
    {
        private string cardNumber;
        private decimal amount;
        private int reasonId;

        public string CardNumber
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.cardNumber;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.cardNumber = value;
            }
        }

        public decimal Amount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.amount;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.amount = value;
            }
        }

        public int ReasonId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.reasonId;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.reasonId = value;
            }
        }
    }
}
