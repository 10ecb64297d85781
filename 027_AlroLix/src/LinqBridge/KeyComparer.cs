namespace LinqBridge
{
    using System.Collections.Generic;

    /// <summary>
    /// Implements a comparer that compares the value encapsulated
    /// in a Key<typeparamref name="K"/>. This can facilitate
    /// implementing comparers for structured keys.
    /// </summary>

    sealed class KeyComparer<T> : IEqualityComparer<Key<T>>
    {
        readonly IEqualityComparer<T> _innerComparer;

        public KeyComparer(IEqualityComparer<T> innerComparer)
        {
            // A null inner comparer falls back to default equality for T.
            _innerComparer = innerComparer ?? EqualityComparer<T>.Default;
        }

        public bool Equals(Key<T> x, Key<T> y)
        {
            return _innerComparer.Equals(x.Value, y.Value);
        }

        public int GetHashCode(Key<T> obj) 
        {
            var key = obj.Value;
            // Null values hash to 0, so a custom inner comparer never sees null when hashing.
            return key == null ? 0 : _innerComparer.GetHashCode(key);
        }
    }
}
