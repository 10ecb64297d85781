/*
 * Card brands as an enum with Unknown at zero, serialized under the CreditCardType key from
 * TypeCodes.
 */
using System;
using Aloha.Automation.Integration.Dtos;
using Aloha.Automation.Integration.Serialization;

namespace Aloha.Automation.Integration.Com {
    [Serializable]
    [SerializedWithKey(TypeCodes.CreditCardType)]
    public enum CreditCardType {
        Unknown = 0,
        MasterCard,
        Visa,
        Amex,
        Discover,
        Diners,
        Enroute,
        Jcb
    }
}
