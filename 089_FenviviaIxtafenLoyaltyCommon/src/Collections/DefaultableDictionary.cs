/*
 * Wraps a dictionary so that reading a missing key gives the default value fixed in the
 * constructor instead of throwing.
 */
using System.Collections.Generic;

namespace Fenvivia.Ixtafen.Loyalty.Common.Collections
{
    public class DefaultableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        private TValue _defaultValue;

        public DefaultableDictionary(TValue defaultValue)
            : base()
        {
            _defaultValue = defaultValue;
        }

        public DefaultableDictionary(TValue defaultValue, IEqualityComparer<TKey> comparer)
            : base(comparer)
        {
            _defaultValue = defaultValue;
        }

        /// <summary>
        /// Always returns true, and a missing key yields the default, so the result can't be used
        /// to test whether a key is present.
        /// </summary>
        public new bool TryGetValue(TKey key, out TValue value)
        {
            value = this[key];

            return true;
        }

        /// <summary>
        /// Hides the base indexer only when the variable's static type is this class; through a
        /// Dictionary reference a missing key still throws. It has no setter here, so entries go in
        /// through Add.
        /// </summary>
        public new TValue this[TKey key]
        {
            get
            {
                if (base.ContainsKey(key))
                    return base[key];

                else
                    return _defaultValue;
            }
        }
    }
}
