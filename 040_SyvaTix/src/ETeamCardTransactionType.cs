namespace SyvaTix
{
    /// <summary>
    /// Explicit numbers, so keep them stable for stored and transmitted transactions.
    /// </summary>
    public enum ETeamCardTransactionType
    {
        Award = 17,
        Redeem = 18,
        Promotion = 19,
        Reversal = 20,
        // 062 sends it with positive points like Award; its number is given nowhere, so it takes the next one.
        SaleManual = 21
    }
}
