using System;
using System.Collections;
using System.Collections.Generic;

namespace Fenvivia.Ixtafen.Loyalty.Common.Collections
{
    /// <summary>
    /// Bi-directional dictionary that allows mappings between two distinct object types to be described.
    /// Mapping can be specified as default for Item1 and/or Item2, providing behavior for missing values.
    /// If no default is provided, a KeyNotFoundException is thrown.
    /// </summary>
    public class Map<T1, T2> : IEnumerable
    {
        /// <summary>
        /// Both indexes must hold the same pairs; Add writes to each so lookups work in either
        /// direction.
        /// </summary>
        private Dictionary<T1, T2> _item1Index = new Dictionary<T1, T2>();
        private Dictionary<T2, T1> _item2Index = new Dictionary<T2, T1>();

        private bool _useItem1Default = false;
        private T1 _item1Default;
        public T1 Item1Default { 
            get {
                return _item1Default;
            }
            set { 
                // Assigning any value, even default(T1), turns on the fallback, and nothing turns
                // it off again.
                _useItem1Default = true;
                _item1Default = value; 
            }
        }

        private bool _useItem2Default = false;
        private T2 _item2Default;
        public T2 Item2Default { 
            get {
                return _item2Default;
            }
            set { 
                _useItem2Default = true;
                _item2Default = value; 
            }
        }

        public Map()
        {
            _item1Index = new Dictionary<T1, T2>();
            _item2Index = new Dictionary<T2, T1>();
        }

        public Map(IEqualityComparer<T1> item1Comparer, IEqualityComparer<T2> item2Comparer)
        {
            // A null comparer keeps the default-comparer dictionary created by the field
            // initializer.
            if (item1Comparer != null)
                _item1Index = new Dictionary<T1, T2>(item1Comparer);

            if (item2Comparer != null)
                _item2Index = new Dictionary<T2, T1>(item2Comparer);
        }

        /// <summary>
        /// Add a pair of item mappings.
        /// </summary>
        public void Add(T1 item1, T2 item2)
        {
            // A duplicate item1 throws here before anything is written. A duplicate item2 throws
            // on the next line after item1 is already stored, leaving the two indexes out of step.
            _item1Index.Add(item1, item2);
            _item2Index.Add(item2, item1);
        }

        /// <summary>
        /// Get the value of Item2 given the value of Item1.
        /// If item not found, then use default if set, otherwise throw KeyNotFoundException.
        /// </summary>
        public T2 GetItem2(T1 item1)
        {
            T2 result;
            // A null key makes Dictionary.TryGetValue throw ArgumentNullException before the
            // default is considered.
            if (_item1Index.TryGetValue(item1, out result)) 
                return result;
            else if (_useItem2Default) 
                return _item2Default;
            else 
                throw new KeyNotFoundException();
        }

        /// <summary>
        /// Get the value of Item1 given the value of Item2.
        /// If item not found, then use default if set, otherwise throw KeyNotFoundException.
        /// </summary>
        public T1 GetItem1(T2 item2)
        {
            T1 result;
            if (_item2Index.TryGetValue(item2, out result))
                return result;
            else if (_useItem1Default)
                return _item1Default;
            else
                throw new KeyNotFoundException();
        }

        /// <summary>
        /// Returns list of all pairs.
        /// </summary>
        public IEnumerable<Tuple<T1,T2>> ItemList
        {
            get {
                // Pairs come only from the item1 index, in dictionary order, which is not
                // guaranteed to be insertion order.
                foreach (var k in _item1Index)
                {
                    yield return new Tuple<T1,T2>(k.Key, k.Value);
                }
            }
        }

        public IEnumerator GetEnumerator()
        {
            foreach (var k in _item1Index)
            {
                yield return new Tuple<T1,T2>(k.Key, k.Value);
            }
        }
    }
}
