namespace TelteBex
{
    /// <summary>The card type of a tender (its CARDTYPE attribute); Unknown when none matches.</summary>
    public enum CardType
    {
        Unknown = 0,
        UNKNOWN = Unknown
    }
}
