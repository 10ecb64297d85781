namespace CheckSessionCaching
{
    using System.Runtime.CompilerServices;
    using Checkout;

    /// <summary>
    /// A simple store for check session managers keyed on their check ID.
    /// </summary>
    internal class CheckSessionCache
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CheckSessionCache"/> class.
        /// </summary>
        public CheckSessionCache()
        {
            // This single object guards every read and write of entries.
            this.syncRoot = new object();

            // Keys compare and hash by their check ID alone.
            CacheKeyComparer comparer = new CacheKeyComparer();
            this.entries = new System.Collections.Generic.Dictionary<CacheKey, CheckSessionManager>(comparer);
        }

        /// <summary>
        /// Indicates if the entry already exists.
        /// </summary>
        /// <param name="checkId">
        /// The check ID.
        /// </param>
        /// <returns>
        /// True if the entry already exists.
        /// </returns>
        public bool Contains(int checkId)
        {
            var key = CacheKey.FromInt(checkId);
            return this.ContainsKey(ref key);
        }

        /// <summary>
        /// Removes an entry.
        /// </summary>
        /// <param name="checkId">
        /// The check ID to remove.
        /// </param>
        public void Remove(int checkId)
        {
            var key = CacheKey.FromInt(checkId);

            lock (this.syncRoot)
            {
                // Removing a check that has no entry does nothing.
                this.entries.Remove(key);
            }
        }

        /// <summary>
        /// Gets an entry.
        /// </summary>
        /// <param name="checkId">
        /// The check ID to get.
        /// </param>
        /// <returns>
        /// The entry, or null if it doesnt exist.
        /// </returns>
        public CheckSessionManager Get(int checkId)
        {
            var key = CacheKey.FromInt(checkId);

            lock (this.syncRoot)
            {
                // The check and the read happen under one lock, so another thread cannot remove
                // the entry between them. A missing check gives null instead of an exception.
                if (this.entries.ContainsKey(key))
                {
                    return this.entries[key];
                }
            }

            return null;
        }

        /// <summary>
        /// Adds an entry to the store.
        /// </summary>
        /// <param name="checkId">
        /// The check to add.
        /// </param>
        /// <param name="manager">
        /// The entry to add with the specified check ID.
        /// </param>
        public void Set(int checkId, CheckSessionManager manager)
        {
            // A null manager is ignored, leaving any existing entry for that check in place;
            // Remove is the way to clear one.
            if (manager == null)
            {
                return;
            }

            var key = CacheKey.FromInt(checkId);

            lock (this.syncRoot)
            {
                // Indexer assignment replaces an existing entry for the same check, where Add
                // would throw.
                this.entries[key] = manager;
            }
        }

        #endregion

        private bool ContainsKey(ref CacheKey key)
        {
            lock (this.syncRoot)
            {
                return this.entries.ContainsKey(key);
            }
        }

        /// <summary>
        /// Wraps a check ID for use as a dictionary key. Equality comes from CacheKeyComparer.
        /// </summary>
        private struct CacheKey
        {
            public int Key;

            public static CheckSessionCache.CacheKey FromInt(int value)
            {
                return new CheckSessionCache.CacheKey
                {
                    Key = value
                };
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override int GetHashCode()
            {
                // The hash is the check ID itself, so check 12 hashes to 12 and distinct IDs
                // never share a hash code.
                return this.Key;
            }
        }

        private class CacheKeyComparer : System.Collections.Generic.IEqualityComparer<CheckSessionCache.CacheKey>
        {
            /// <summary>
            /// Determines whether the specified objects are equal.
            /// </summary>
            /// <param name="x">
            /// The first object of type <paramref name="x"/> to compare.
            /// </param>
            /// <param name="y">
            /// The second object of type <paramref name="x"/> to compare.
            /// </param>
            /// <returns>
            /// true if the specified objects are equal; otherwise, false.
            /// </returns>
            public bool Equals(CheckSessionCache.CacheKey x, CheckSessionCache.CacheKey y)
            {
                // Two keys are equal exactly when their check IDs match.
                return x.Key == y.Key;
            }

            /// <summary>
            /// Returns a hash code for this instance.
            /// </summary>
            /// <param name="obj">
            /// The object to hash.
            /// </param>
            /// <returns>
            /// A hash code for the specified object.
            /// </returns>
            public int GetHashCode(CheckSessionCache.CacheKey obj)
            {
                return obj.GetHashCode();
            }
        }

        #region Private Fields

        /// <summary>
        /// Dictionary of entries.
        /// </summary>
        private System.Collections.Generic.Dictionary<CacheKey, CheckSessionManager> entries;
        
        /// <summary>
        /// The object to fix threeading issues.
        /// </summary>
        private object syncRoot;

        #endregion
    }
}
