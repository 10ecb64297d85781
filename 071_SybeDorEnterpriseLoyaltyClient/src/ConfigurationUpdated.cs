using System.Collections.Generic;

namespace SybeDorEnterpriseLoyaltyClient
{
    /// <summary>
    /// Occurs when the configuration is updated
    /// </summary>
    /// <param name="loyaltyConfigData">The new configuration </param>
    /// <param name="cached">Whether the new configuration represents a cached store configuration</param>
    public delegate void ConfigurationUpdated(IDictionary<string, string> loyaltyConfigData, bool cached);
}
