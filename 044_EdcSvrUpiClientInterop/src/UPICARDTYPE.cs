/*
 * Maps card type names to explicit integer codes. Codes 0 to 13 run without a break, 14 to 19 have
 * no name, and 20 to 31 resume the sequence, including the entries written in hex.
 */
namespace EdcSvr.UpiClient.Interop
{
    public enum UPICARDTYPE
    {
        None = 0,
        MC = 1,
        VISA = 2,
        AMEX = 3,
        Diners = 4,
        Discover = 5,
        Enroute = 6,
        JCB = 7,
        Military = 8,
        PrivateLabelCard1 = 9,
        PrivateLabelCard2 = 10,
        PrivateLabelCard3 = 11,
        PrivateLabelCard4 = 12,
        PrivateLabelCard5 = 13,
        /// <summary>
        /// Casting an int from 14 to 19 to this enum is still legal, but Enum.IsDefined returns
        /// false for it.
        /// </summary>
        Debit = 20,
        PaymentechGiftCard = 21,
        ValuelinkGiftCard = 22,
        StoredValueSystemsGiftCard = 0x17,
        FifthThirdBankGiftCard = 0x18,
        ChipPin = 0x19,
        CanadianDebit = 0x1a,
        PrivateLabelGiftCard = 0x1b,
        EBTFoodStamp = 0x1c,
        EBTCashBenefit = 0x1d,
        P2PESolution = 30,
        CampusCardSmith = 0x1f
    }
}
