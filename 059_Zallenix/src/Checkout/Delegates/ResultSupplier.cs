/*
 * Declares a parameterless delegate that returns an AtgConnect.AtgResult.
 */
namespace Checkout.Delegates
{
    internal delegate AtgConnect.AtgResult ResultSupplier();
}
