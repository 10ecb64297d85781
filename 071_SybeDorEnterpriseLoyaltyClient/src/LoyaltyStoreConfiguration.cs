namespace SybeDorEnterpriseLoyaltyClient
{
    /// <summary>
    /// Store-specific configuration data
    /// </summary>
    public class LoyaltyStoreConfiguration
    {
    }
}
