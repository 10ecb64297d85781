/*
 * Keeps a two-way mapping between values of type A and values of type B in two dictionaries of
 * lists, which Add and Remove always update together so each side mirrors the other. Callers read
 * partners of a key through the indexers, which return live read-only views, or through nested
 * helper objects that the association creates lazily and that give list copies or single
 * counterparts. The graceful flag, chosen at construction, decides whether a missing key throws or
 * yields an empty or default result. Because the class has Add(A, B) and implements IEnumerable,
 * it can be filled with collection-initializer braces and then locked with the chainable
 * SetReadOnly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Aloha.Platform.Serialization;

namespace GuestManagerCommon
{
    public class Association<A, B> : IEnumerable
    {
        /// <summary>
        /// ForEachRelation takes this two-argument form and calls it once for each (a, b) pair.
        /// </summary>
        public delegate void MultiAction<X, Y>(X x, Y y);
        public delegate void MultiAction<X, Y, Z>(X x, Y y, Z z);

        /// <summary>
        /// Invariant: b is in _ALookup[a] exactly when a is in _BLookup[b]. No list holds
        /// duplicates, and Remove drops a key once its list is empty.
        /// </summary>
        Dictionary<A, List<B>> _ALookup = new Dictionary<A, List<B>>();
        Dictionary<B, List<A>> _BLookup = new Dictionary<B, List<A>>();

        private bool _Graceful;	//Indicates whether lookups will hit a KeyNotFoundException or not
        /// <summary>
        /// Add and Remove check this flag. Once SetReadOnly sets it, no method clears it again.
        /// </summary>
        private bool _ReadOnly;

        /// <summary>
        /// _BAssociationType says how many B values one a may have and is checked by
        /// GetCounterpart(A); _AAssociationType does the same for GetCounterpart(B). Both start as
        /// Many, so GetCounterpart throws until SetAssociationType marks a side One. Add does not
        /// enforce these counts.
        /// </summary>
        private AssociationType _AAssociationType = AssociationType.Many;
        private AssociationType _BAssociationType = AssociationType.Many;

        /// <summary>
        /// These three views and _CounterpartCollection are created on first use by their
        /// properties, then reused. Each one holds only a reference back to this association.
        /// </summary>
        private ListCopyCollection _ListCopy;
        private SingleListCopyCollectionA _ListCopyA;
        private SingleListCopyCollectionB _ListCopyB;

        private CounterpartCollection _CounterpartCollection;

        /// <summary>
        /// true = no KeyNotFound errors for lookups, but empty list instead
        /// </summary>
        /// <param name="Graceful"></param>
        public Association(bool Graceful = false)
        {
            _Graceful = Graceful;
        }

        protected bool HasRelationalType
        {
            get { return false; }
        }

        /// <summary>
        /// Returns this, so it can close a chain after a collection initializer. The initializer's
        /// Add calls run first, which is why they do not hit the read-only check.
        /// </summary>
        public Association<A, B> SetReadOnly()
        {
            _ReadOnly = true;
            return this;
        }

        /// <summary>
        /// Only records the two counts. Pairs that already exist are not checked against them.
        /// </summary>
        public Association<A, B> SetAssociationType(AssociationType aType, AssociationType bType)
        {
            _AAssociationType = aType;
            _BAssociationType = bType;
            return this;
        }

        /// <summary>
        /// Collection-initializer entries such as { a, b } compile to calls of this method.
        /// Duplicates are skipped with List.Contains, which compares with Equals. For example,
        /// Add(x, 1) done twice leaves _ALookup[x] = [1] and _BLookup[1] = [x].
        /// </summary>
        public void Add(A a, B b)
        {
            if (_ReadOnly)
            {
                throw new Exception("This association is read-only");
            }
            if (!_ALookup.ContainsKey(a))
            {
                _ALookup[a] = new List<B>();
            }
            if (!_ALookup[a].Contains(b))
            {
                _ALookup[a].Add(b);
            }

            if (!_BLookup.ContainsKey(b))
            {
                _BLookup[b] = new List<A>();
            }
            if (!_BLookup[b].Contains(a))
            {
                _BLookup[b].Add(a);
            }
        }

        /// <summary>
        /// Empties both sides. Read-only views handed out earlier still wrap the old lists, so they
        /// keep showing their old contents.
        /// </summary>
        public void Clear()
        {
            _ALookup.Clear();
            _BLookup.Clear();
        }

        /// <summary>
        /// Removing a pair that is not present changes nothing. Removing the last partner of a key
        /// also removes the key itself, so ContainsKey turns false.
        /// </summary>
        public void Remove(A a, B b)
        {
            if (_ReadOnly)
            {
                throw new Exception("This association is read-only");
            }
            //
            //Remove the b side of the relationship
            //
            if (_ALookup.ContainsKey(a))
            {
                _ALookup[a].RemoveAll(item => item.Equals(b));
                //
                //Has the a side been unreferenced?
                //
                if (_ALookup[a].Count == 0)
                {
                    _ALookup.Remove(a);
                }
            }

            //
            //Now do it the other way
            //
            if (_BLookup.ContainsKey(b))
            {
                _BLookup[b].RemoveAll(item => item.Equals(a));
                //
                //Has the b side been unreferenced?
                //
                if (_BLookup[b].Count == 0)
                {
                    _BLookup.Remove(b);
                }
            }
        }

        /// <summary>
        /// a -> b[]
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        public ReadOnlyCollection<B> this[A a]
        {
            get
            {
                if (_Graceful)
                {
                    if (ContainsKey(a))
                    {
                        return _ALookup[a].AsReadOnly();
                    }
                    else
                    {
                        return new List<B>().AsReadOnly();
                    }
                }
                else
                {
                    return _ALookup[a].AsReadOnly();
                }
            }
        }

        /// <summary>
        /// b -> a[]
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        public ReadOnlyCollection<A> this[B b]
        {
            get
            {
                if (_Graceful)
                {
                    if (ContainsKey(b))
                    {
                        return _BLookup[b].AsReadOnly();
                    }
                    else
                    {
                        return new List<A>().AsReadOnly();
                    }
                }
                else
                {
                    return _BLookup[b].AsReadOnly();
                }
            }
        }

        /// <summary>
        /// Its indexers copy the parent's read-only view into a new List. Callers can change that
        /// list without affecting the association, and missing keys behave as the parent's graceful
        /// flag dictates.
        /// </summary>
        public ListCopyCollection ListCopy
        {
            get
            {
                if (_ListCopy == null)
                {
                    _ListCopy = new ListCopyCollection(this);
                }
                return _ListCopy;
            }
        }

        /// <summary>
        /// Indexed by a B key, it yields a fresh copy of that key's A list.
        /// </summary>
        public SingleListCopyCollectionA ListCopyFromA
        {
            get
            {
                if (_ListCopyA == null)
                {
                    _ListCopyA = new SingleListCopyCollectionA(this);
                }
                return _ListCopyA;
            }
        }
        /// <summary>
        /// Indexed by an A key, it yields a fresh copy of that key's B list.
        /// </summary>
        public SingleListCopyCollectionB ListCopyFromB
        {
            get
            {
                if (_ListCopyB == null)
                {
                    _ListCopyB = new SingleListCopyCollectionB(this);
                }
                return _ListCopyB;
            }
        }

        /// <summary>
        /// True only while a has at least one partner, because Remove deletes keys whose lists
        /// become empty.
        /// </summary>
        public bool ContainsKey(A a)
        {
            return _ALookup.ContainsKey(a);
        }

        public bool ContainsKey(B b)
        {
            return _BLookup.ContainsKey(b);
        }

        /// <summary>
        /// Checks only the A side, which is enough because Add and Remove keep both sides in step.
        /// </summary>
        public bool ContainsAssociation(A a, B b)
        {
            return _ALookup.ContainsKey(a) && _ALookup[a].Contains(b);
        }

        /// <summary>
        /// The B side must be set to One, otherwise this throws whatever a is. When graceful, a
        /// missing a gives default(B). Otherwise the dictionary throws. It returns the first entry
        /// of the list, for example Counterpart[AttributeFunction.Vip] on
        /// PartyAttributeConstants.BitflagAttributeFunctions gives WellKnownAttributes.VIPVisit.
        /// </summary>
        public B GetCounterpart(A a)
        {
            if (_BAssociationType != AssociationType.One)
            {
                throw new Exception(String.Format("GetSingleAssociation(): failed: Type {0} in this association is {1}", typeof(B), _BAssociationType));
            }
            else
            {
                if (_Graceful)
                {
                    if (_ALookup.ContainsKey(a) == false ||
                        _ALookup[a].Count == 0)
                    {
                        return default(B);
                    }
                }
                return _ALookup[a][0];
            }
        }
        /// <summary>
        /// Mirror of GetCounterpart(A). It needs the A side set to One and returns the first A
        /// stored for b.
        /// </summary>
        public A GetCounterpart(B b)
        {
            if (_AAssociationType != AssociationType.One)
            {
                throw new Exception(String.Format("GetSingleAssociation(): failed: Type {0} in this association is {1}", typeof(A), _AAssociationType));
            }
            else
            {
                if (_Graceful)
                {
                    if (_BLookup.ContainsKey(b) == false ||
                        _BLookup[b].Count == 0)
                    {
                        return default(A);
                    }
                }
                return _BLookup[b][0];
            }
        }

        /// <summary>
        /// Both of its indexers forward to GetCounterpart, so they throw or return defaults in the
        /// same cases.
        /// </summary>
        public CounterpartCollection Counterpart
        {
            get
            {
                if (_CounterpartCollection == null)
                {
                    _CounterpartCollection = new CounterpartCollection(this);
                }
                return _CounterpartCollection;
            }
        }

        /// <summary>
        /// Chooses the side by comparing T with A first, then with B. The cast goes through object
        /// because C# cannot convert a generic A straight to T. Since T equals that side's type at
        /// run time, the unboxing cast succeeds. The result is a new list, so changing it leaves
        /// the association alone.
        /// </summary>
        public List<T> GetKeys<T>()
        {
            if (typeof(T) == typeof(A))
            {
                return (new List<A>(_ALookup.Keys)).ConvertAll<T>(a => (T)(object)a);
            }
            else if (typeof(T) == typeof(B))
            {
                return (new List<B>(_BLookup.Keys)).ConvertAll<T>(b => (T)(object)b);
            }
            else
            {
                throw new Exception(String.Format("{0} is not a type in this association.", typeof(T)));
            }
        }

        /// <summary>
        /// Visits every pair once, grouped by A key. TryGetValue always succeeds here because the
        /// key comes from the same dictionary. Operation should not call Add or Remove, since that
        /// would change the dictionary and lists while they are being enumerated.
        /// </summary>
        public void ForEachRelation(MultiAction<A, B> Operation)
        {
            List<B> BCollection;
            foreach (A a in _ALookup.Keys)
            {
                if (_ALookup.TryGetValue(a, out BCollection))
                {
                    foreach (B b in BCollection)
                    {
                        Operation(a, b);
                    }
                }
            }
        }

        #region IEnumerable Members

        /// <summary>
        /// Implementing IEnumerable alongside Add(A, B) is what lets the tables in
        /// PartyAttributeConstants use collection-initializer braces.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return new Enumerator(this);
        }

        #endregion
        /// <summary>
        /// Its constructor is internal, so outside code gets instances only through ListCopy. Each
        /// read returns a new list.
        /// </summary>
        public class ListCopyCollection
        {
            private Association<A, B> _Parent;
            internal ListCopyCollection(Association<A, B> Parent)
            {
                _Parent = Parent;
            }
            public List<B> this[A a]
            {
                get
                {
                    return new List<B>(_Parent[a]);
                }
            }
            public List<A> this[B b]
            {
                get
                {
                    return new List<A>(_Parent[b]);
                }
            }
        }

        public class SingleListCopyCollectionA
        {
            private Association<A, B> _Parent;
            internal SingleListCopyCollectionA(Association<A, B> Parent)
            {
                _Parent = Parent;
            }
            public List<A> this[B BSideKey]
            {
                get
                {
                    return new List<A>(_Parent[BSideKey]);
                }
            }
        }

        public class SingleListCopyCollectionB
        {
            private Association<A, B> _Parent;
            internal SingleListCopyCollectionB(Association<A, B> Parent)
            {
                _Parent = Parent;
            }
            public List<B> this[A ASideKey]
            {
                get
                {
                    return new List<B>(_Parent[ASideKey]);
                }
            }
        }

        /// <summary>
        /// A thin view over one association: [a] calls GetCounterpart(a) and [b] calls
        /// GetCounterpart(b).
        /// </summary>
        public class CounterpartCollection
        {
            private Association<A, B> _ParentAssociation;
            internal CounterpartCollection(Association<A, B> ParentAssociation)
            {
                _ParentAssociation = ParentAssociation;
            }
            public B this[A a]
            {
                get
                {
                    return _ParentAssociation.GetCounterpart(a);
                }
            }
            public A this[B b]
            {
                get
                {
                    return _ParentAssociation.GetCounterpart(b);
                }
            }
        }

        private class Enumerator : IEnumerator
        {
            private Association<A, B> _Target;
            private Boolean initialized = false;
            public Enumerator(Association<A, B> Target)
            {
                _Target = Target;
            }

            #region IEnumerator Members

            public object Current
            {
                get
                {
                    if (!initialized)
                    {
                        Reset();
                    }
                    throw new NotSupportedException();
                }
            }

            public bool MoveNext()
            {
                throw new NotSupportedException();
            }

            public void Reset()
            {
                throw new NotSupportedException();
            }

            #endregion
        }
    }
}
