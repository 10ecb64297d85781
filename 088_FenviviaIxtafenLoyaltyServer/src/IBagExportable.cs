using Fenvivia.Ixtafen.Loyalty.Common.PropBag;

namespace Fenvivia.Ixtafen.Loyalty.Server
{
    /// <summary>
    /// Basic interface for all objects that can be converted to a property bag
    /// </summary>
    public interface IBagExportable
    {
        /// <summary>
        /// Returns the object as a PropertyBag.
        /// </summary>
        PropertyBag ToBag();
    }
}
