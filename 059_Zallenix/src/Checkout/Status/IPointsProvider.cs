namespace Checkout.Status
{
    /// <summary>
    /// The int return means the balance is in whole points, with no fractions.
    /// </summary>
    internal interface IPointsProvider
    {
        int GetPointsBalance();
    }
}
