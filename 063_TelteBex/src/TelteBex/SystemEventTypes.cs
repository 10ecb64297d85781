namespace TelteBex
{
    /// <summary>The system events the POS raises when its configuration changes; None is no event.</summary>
    public enum SystemEventTypes
    {
        None = 0,
        PromoChanged,
        CompTypeChanged,
        ItemChanged,
        ItemAvailabilityChanged,
        OrderMode,
        SubmenuChanged,
        DeboutLevelChanged,
        OperationLevelDetailChanged,
        TransactionLevelDetailChanged
    }
}
