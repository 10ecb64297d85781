namespace WelnoTix
{
    /// <summary>
    /// The promotion kinds (the KIND field of a promo record) that the promo screen can apply.
    /// </summary>
    public enum PromoTypes
    {
        Discount,
        Price_Points,
        Buy1Get1,
        Combo,
        Custom,
        Buy2Get1
    }
}
