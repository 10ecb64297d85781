/*
 * Wraps one value so KeyComparer can compare it with an inner comparer.
 */
namespace LinqBridge
{
    struct Key<T>
    {
        public Key(T value) : this() { Value = value; }
        public T Value { get; private set; }
    }
}
