/*
 * Wraps a value in a struct, so even a null value gives a non-null key.
 */
namespace LinqBridge
{
    internal struct Key<T>
    {
        public Key(T value)
            : this()
        {
            Value = value;
        }

        public T Value { get; private set; }
    }
}
