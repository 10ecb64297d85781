/*
 * Numeric card-type codes: 1 through 13 are credit and private types, and 20 through 27 are debit,
 * gift-card and other types.
 */
namespace PrivoZo.Core
{
    public enum EdcCardType
    {
        /// <summary>
        /// Zero is the default for an unset field of this enum, so unset reads as no card type.
        /// </summary>
        EDC_CARDTYPE_NONE = 0,
        EDC_CARDTYPE_MC = 1,
        EDC_CARDTYPE_VISA = 2,
        EDC_CARDTYPE_AMEX = 3,
        EDC_CARDTYPE_DINERS = 4,
        EDC_CARDTYPE_DISCOVER = 5,
        EDC_CARDTYPE_ENROUTE = 6,
        EDC_CARDTYPE_JCB = 7,
        EDC_CARDTYPE_MILITARY = 8,
        EDC_CARDTYPE_PRIVATE1 = 9,
        EDC_CARDTYPE_PRIVATE2 = 10,
        EDC_CARDTYPE_PRIVATE3 = 11,
        EDC_CARDTYPE_PRIVATE4 = 12,
        EDC_CARDTYPE_PRIVATE5 = 13,
        /// <summary>
        /// Numbering jumps from 13 to 20, so casting 14 through 19 to this enum gives unnamed
        /// values.
        /// </summary>
        EDC_CARDTYPE_DEBIT = 20,
        EDC_CARDTYPE_GC_PAYMENTECH = 21,
        EDC_CARDTYPE_GC_VALUELINK = 22,
        EDC_CARDTYPE_GC_STOREDVALUESYSTEMS = 23,
        EDC_CARDTYPE_GC_FIFTHTHIRDBANK = 24,
        EDC_CARDTYPE_CHIPPIN = 25,
        EDC_CARDTYPE_CANADIAN_DEBIT = 26,
        EDC_CARDTYPE_GC_PRIVATE_LABEL = 27,
    }
}
