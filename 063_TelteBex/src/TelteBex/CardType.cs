namespace TelteBex
{
    /// <summary>The card type of a tender (its CARDTYPE attribute); Unknown when none matches.</summary>
    public enum CardType
    {
        Unknown = 0,
        UNKNOWN = Unknown,
        // The credit card brands, numbered as the automation SDK's CreditCardType.
        MasterCard = 1,
        Visa = 2,
        Amex = 3,
        Discover = 4,
        Diners = 5,
        Enroute = 6,
        Jcb = 7
    }
}
