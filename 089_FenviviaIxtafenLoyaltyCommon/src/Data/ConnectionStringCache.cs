using System;
using System.Collections.Generic;
using System.Linq;
using Fenvivia.Ixtafen.Loyalty.Common.Data;

namespace Fenvivia.Ixtafen.Loyalty.Common.Data
{
    /// <summary>
    /// Provides a caching mechanism for providing connection strings for a database provider.  This class is somewhat
    /// of a minor wrapper on a Dictionary of string key/DalConnectionString values; it does not inherit but rather contains
    /// the Dictionary so we can do it the connection string caching in a thread-safe manner (given Dictionary is not 'safe
    /// as-is') and we can override the behavior the *instance* of a call to Get to handle a cache miss and go back to disk
    /// for the info rather than returning null as the original impl would.
    /// </summary>
    public class ConnectionStringCache
    {
        private IConnectionStringSource _source;
        private Dictionary<string, DalConnectionString> _cache = new Dictionary<string, DalConnectionString>();
        private readonly object _lockObj;

        public ConnectionStringCache(IConnectionStringSource source)
        {
            if (source == null)
                throw new DalException("A null value cannot be specified for the connection string source");

            _source = source;
            _lockObj = new object();
        }

        /// <summary>
        /// Null is ignored. The stored entry is a clone, so later changes to the argument do not
        /// reach the cache.
        /// </summary>
        public void Set(DalConnectionString connectionString)
        {
            if (connectionString == null)
                return;

            CheckName(connectionString.Name);

            lock (_lockObj)
            {
                if (_cache.ContainsKey(connectionString.Name))
                {
                    _cache.Remove(connectionString.Name);
                }

                _cache.Add(connectionString.Name, Clone(connectionString));
            }
        }

        /// <summary>
        /// Reads under the lock. A hit returns the cached instance itself, while a miss returns a
        /// clone. A name that the source does not know yields null, and that miss goes to the
        /// source again on every call.
        /// </summary>
        public DalConnectionString Get(string name)
        {
            CheckName(name);
            DalConnectionString conn;

            // Try the primary cache first
            lock (_lockObj)
                _cache.TryGetValue(name, out conn);

            // If we get something back, simply return it
            if (conn != null)
                return (conn);

            // Otherwise, handle a cache miss
            CacheMiss(name);

            // and finish by re-attempting retrieval
            lock (_lockObj)
                _cache.TryGetValue(name, out conn);

            return (Clone(conn));
        }

        public void Remove(string name)
        {
            CheckName(name);

            lock (_lockObj)
            {
                if (_cache.ContainsKey(name))
                {
                    _cache.Remove(name);
                }
            }
        }

        /// <summary>
        /// Setting "" is a no-op. The default entry stores the same instance as the named entry,
        /// not a separate copy.
        /// </summary>
        public void SetDefault(string name)
        {
            CheckName(name);

            if (name == "")
                return;

            // Get the requested name.  If the requested name does not exist, throw an exception as
            // we cannot set a connection string that doesn't exist as default
            DalConnectionString connectionString = Get(name);

            if (connectionString == null)
                throw new DalException(string.Format("Unable to set '{0}' as the default connection string because it does not exist in the cache", name));

            // remove the existing empty string (default) entry
            Remove("");

            // and add the requested name in its place
            lock (_lockObj)
            {
                if (!_cache.ContainsKey(""))
                    _cache.Add("", connectionString);
            }
        }

        private DalConnectionString Clone(DalConnectionString input)
        {
            if (input == null)
                return (null);

            return new DalConnectionString(input.Name, input.ConnectionString, input.ProviderName);
        }

        /// <summary>
        /// When the name is "" and the source returns nothing, the default name is resolved through
        /// AddDefaultToCache. That path calls SetDefault and then Get again, which recurses back
        /// here only if the name is still missing.
        /// </summary>
        private void CacheMiss(string name)
        {
            DalConnectionString connectionString = RetrieveFromProvider(name);

            if (connectionString != null)
            {
                lock (_lockObj)
                {
                    if (!_cache.ContainsKey(name))
                        _cache.Add(name, Clone(connectionString));
                }
            }

            // if the requested name was empty, the default bit is set, so go handle that
            else if (name == "")
                AddDefaultToCache();
        }

        private void AddDefaultToCache()
        {
            string name = RetrieveDefaultName();

            if (name == null)
                return;

            // if the providers default is an empty string, we've have nothing to do as
            // this means there is no default name...unless we already had a request that
            // put a name in it before, which will be corrected here anyway, but its a side
            // effect
            if (name == "")
                return;

            // go digest the specified name
            CacheMiss(name);

            // if the name is now in the cache, set the default to match
            bool cached;
            lock (_lockObj)
                cached = _cache.ContainsKey(name);
            if (cached)
                SetDefault(name);
        }

        private DalConnectionString RetrieveFromProvider(string name)
        {
            return _source.Get(name);
        }

        /// <summary>
        /// A source that returns a null name throws NullReferenceException on Trim before this
        /// check runs. A name that is empty or only whitespace throws DalException.
        /// </summary>
        private string RetrieveDefaultName()
        {
            // get the default name from source; ensure is valid
            string name = _source.GetDefaultName();

            if (string.IsNullOrEmpty(name.Trim()))
                throw new DalException("The 'default' name specified by the connection string source cannot be null");

            return name;
        }
        
        private void CheckName(string name)
        {
            if (name == null)
                throw new DalException("A null value was specified for a connection string.  Each connection string must have a valid name");
        }
    }
}
