namespace TelteBex
{
    /// <summary>The kind of a discount on a check.</summary>
    public enum DiscountType
    {
        None = 0,
        Comp = 1,
        Promo = 2,
        // An entry that is neither a comp nor a promo.
        Unknown = 3,
        // Discounted by both a comp and a promo.
        Both = 4,
        // The names the eFrequency check detail uses.
        DT_INVALID = None,
        DT_COMP = Comp,
        DT_PROMO = Promo,
        NONE = None, COMP = Comp, PROMO = Promo, Discount = Promo
    }
}
