using System.Collections.Generic;
using System.Linq;

namespace LinqBridge
{
	/// <summary>
	/// Adapts a Func to IComparer&lt;T&gt; so the composed index comparisons below can be passed to
	/// Array.Sort.
	/// </summary>
	internal sealed class DelegatingComparer<T> : IComparer<T>
	{
		readonly System.Func<T, T, int> _comparer;

		public DelegatingComparer(System.Func<T, T, int> comparer)
		{
			if (comparer == null)
				throw new System.ArgumentNullException("comparer");
			_comparer = comparer;
		}

		public int Compare(T x, T y)
		{
			return _comparer(x, y);
		}
	}

	/// <summary>
	/// The struct wrapper is never null, so a Key holding a null value can still be used where a
	/// non-null key is required.
	/// </summary>
	internal struct Key<T>
	{
		public Key(T value) : this() { Value = value; }
		public T Value { get; private set; }
	}

	internal sealed class KeyComparer<T> : IEqualityComparer<Key<T>>
	{
		readonly IEqualityComparer<T> _innerComparer;

		public KeyComparer(IEqualityComparer<T> innerComparer)
		{
			_innerComparer = innerComparer ?? System.Collections.Generic.EqualityComparer<T>.Default;
		}

		public bool Equals(Key<T> x, Key<T> y)
		{
			return _innerComparer.Equals(x.Value, y.Value);
		}

		public int GetHashCode(Key<T> obj)
		{
			// A null value hashes to 0 without calling the inner comparer.
			return obj.Value == null ? 0 : _innerComparer.GetHashCode(obj.Value);
		}
	}

	/// <summary>
	/// The sort is deferred until enumeration. Each ThenBy level is layered under its parent's
	/// comparison, so the earlier keys stay primary.
	/// </summary>
	internal sealed class OrderedEnumerable<T, K> : IOrderedEnumerable<T>
	{
		readonly System.Collections.Generic.IEnumerable<T> _source;
		readonly System.Func<T[] /* item */, System.Collections.Generic.IComparer<int> /* next */, System.Collections.Generic.IComparer<int>> _comparerComposer;

		public OrderedEnumerable(System.Collections.Generic.IEnumerable<T> source, System.Func<T, K> keySelector, System.Collections.Generic.IComparer<K> comparer, bool descending)
			: this(source, 
				// final comparer that composition is built on
				// provides indexer the order of which match the 
				// sequence items
				(items, next) => next,
				keySelector, comparer, descending) {}

		OrderedEnumerable(System.Collections.Generic.IEnumerable<T> source,
			System.Func<T[] /* item */, System.Collections.Generic.IComparer<int> /* next */, System.Collections.Generic.IComparer<int>> parent,
			System.Func<T, K> keySelector, System.Collections.Generic.IComparer<K> comparer, bool descending)
		{
			// Arguments are checked here, so a bad call fails at OrderBy time rather than on first
			// enumeration.
			if (source == null)
				throw new System.ArgumentNullException("source");
			if (keySelector == null)
				throw new System.ArgumentNullException("keySelector");

			_source = source;
			comparer = comparer ?? System.Collections.Generic.Comparer<K>.Default;
			// For example, comparing 3 with 5 gives -1 ascending and 1 descending.
			var direction = descending ? -1 : 1;

			// fist build comparer composition function to be called
			// for every item of the source sequence when the sequence
			// is about to be iterated
			_comparerComposer = (items, next) =>
			{
				// capture keys used for comparison for each item since
				// they are calculated typically and we want to avoid
				// invoking keySelector more than one time per item
				var keys = new K[items.Length];
				for(int i = 0; i < items.Length; i++)
					keys[i] = keySelector(items[i]);

				// then build composition that is used to build a 
				// comparer to sort indices relative to items
				return parent(items, 
					new DelegatingComparer<int>((i, j) =>
					{
						// Ties fall through to next. That is either the next key level or the
						// final index comparison, which keeps equal items in source order even
						// though Array.Sort alone is unstable.
						var c = direction * comparer.Compare(keys[i], keys[j]);
						return c == 0 ? next.Compare(i, j) : c;
					}));
			};
		}

		public IOrderedEnumerable<T> CreateOrderedEnumerable<KK>(
			System.Func<T, KK> keySelector, System.Collections.Generic.IComparer<KK> comparer, bool descending)
		{
			// The child shares the same source and extends the parent's composer, so the parent's
			// key is still compared first.
			return new OrderedEnumerable<T, KK>(_source,
				_comparerComposer /* 1) use current comparer composition
				                      as parent to extend on */,
				keySelector, comparer, descending);
		}

		/// <summary>
		/// Each enumeration re-reads the source and re-runs every key selector.
		/// </summary>
		public System.Collections.Generic.IEnumerator<T> GetEnumerator()
		{
			// 2) collect source sequence items into an array for sorting
			var items = _source.ToArray();

			// 3) initialize comparer composition with a default comparer
			// that compares the indices themselves
			var comparer = _comparerComposer(items, 
				new DelegatingComparer<int>((i, j) => i.CompareTo(j)));

			// 4) create indices into the source array to perform sort
			// of indices regarding actual items
			var indices = new int[items.Length];
			for (var i = 0; i < indices.Length; i++)
				indices[i] = i;

			// 5) and sort indices and array using the comparer
			System.Array.Sort(indices, items, comparer);
			// items was reordered in step with indices and now holds the sorted sequence. keys
			// stays indexed by original position, so the comparer's lookups stay valid while
			// indices move.
			return items.AsEnumerable().GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
