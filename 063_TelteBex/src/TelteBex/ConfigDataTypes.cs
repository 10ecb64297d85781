namespace TelteBex
{
    /// <summary>The kinds of POS configuration object whose change is announced to the parts.</summary>
    public enum ConfigDataTypes
    {
        Item,
        CompType,
        PromoType,
        CompMethod,
        PromoMethod,
        OrderMode,
        Submenu,
        HOUSE_ACCOUNT_INFO,
        SYSTEM_UNITS,
        PRODUCTINFO
    }
}
