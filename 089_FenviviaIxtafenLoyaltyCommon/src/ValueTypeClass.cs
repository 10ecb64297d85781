namespace Fenvivia.Ixtafen.Loyalty.Common
{
    /// <summary>
    /// A simple class wrapper for a value type
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ValueTypeClass<T>
    {
        /// <summary>
        /// Wrapping a value type in a class lets it be shared and changed by reference.
        /// </summary>
        public T Value { get; set; }
    }
}
