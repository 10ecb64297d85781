namespace Fenvivia.Ixtafen.Loyalty.Common
{
    /// <summary>
    /// Stands in as a type argument where a generic type needs one but no data is passed.
    /// </summary>
    public class VoidClass
    {
        // used as argument on a generic class that requires no parameters
    }
}
