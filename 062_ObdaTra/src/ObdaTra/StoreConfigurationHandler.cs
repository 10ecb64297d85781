/*
 * Declares a callback that hands a StoreConfiguration to its handlers.
 */
namespace ObdaTra
{
    using Fenvivia.Ixtafen.Loyalty.Server.Api;

    /// <summary>
    /// Handlers receive the configuration as their only argument and return nothing.
    /// </summary>
    internal delegate void StoreConfigurationHandler(StoreConfiguration config);
}
