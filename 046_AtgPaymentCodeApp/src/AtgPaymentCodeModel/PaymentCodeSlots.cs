/*
 * Holds four integer values in public fields and has no behaviour.
 */
namespace AtgPaymentCodeModel
{
    internal class PaymentCodeSlots
    {
        public int FirstValue;
        public int SecondValue;
        public int ThirdValue;
        public int FourthValue;
    }
}
