namespace Checkout.Status
{
    /// <summary>
    /// The open item entry that shows the loyalty member on a check.
    /// </summary>
    internal interface IMemberEntryInfo
    {
        int GetEntryId();
    }
}
