/*
 * Declares a callback that receives only an EdcLoyaltySender, with no event arguments.
 */
namespace ObdaTra
{
    /// <summary>
    /// Handlers return nothing.
    /// </summary>
    internal delegate void EdcLoyaltySenderEventHandler(EdcLoyaltySender sender);
}
