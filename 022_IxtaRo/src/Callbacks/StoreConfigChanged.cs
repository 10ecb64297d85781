/*
 * Declares an internal callback signature that takes a StoreConfiguration and returns nothing.
 */
using Fenvivia.Ixtafen.Loyalty.Server.Api;

namespace Callbacks
{
    internal delegate void StoreConfigChanged(StoreConfiguration config);
}
