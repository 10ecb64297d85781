namespace TelteBex
{
    /// <summary>The kind of a discount on a check.</summary>
    public enum DiscountType
    {
        None = 0,
        Comp = 1,
        Promo = 2,
        // An entry that is neither a comp nor a promo.
        Unknown = 3
    }
}
