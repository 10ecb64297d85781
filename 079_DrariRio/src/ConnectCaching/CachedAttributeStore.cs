using System;
using System.Collections.Generic;
using TelteBex;
using RalreTia;
using DrariRio;
using AttributeStores;

namespace ConnectCaching
{
    internal class CachedAttributeStore : IAttributeStore
    {
        private SybeDorConnectProvider m_atgConnect;
        private ILogWriter m_logWriter;
        private Dictionary<string, string> m_cachedData;
        private int m_checkId;

        public CachedAttributeStore(SybeDorConnectProvider atgConnect, Int32 checkId, Dictionary<string, string> cachedData, ILogWriter logWriter)
        {
            if (atgConnect == null)
                throw new ArgumentNullException("atgConnect");
            if (logWriter == null)
                throw new ArgumentNullException("logWriter");

            m_atgConnect = atgConnect;
            m_logWriter = logWriter;

            // Copies the input with case-insensitive keys, so "Points" and "points" are the same
            // attribute and later changes do not touch the caller's dictionary.
            m_cachedData = new Dictionary<string, string>(cachedData, StringComparer.OrdinalIgnoreCase);
            m_checkId = checkId;
        }

        public bool IsProviderReady
        {
            get { return m_atgConnect.IsReady; }
        }

        public string GetAttribute(string name)
        {
            string value;
            if (m_cachedData.TryGetValue(name, out value))
                return value;

            // A missing attribute reads as an empty string, never null.
            return string.Empty;
        }

        public bool SetAttribute(string name, string value)
        {
            // Null is stored as an empty string, matching what GetAttribute returns for a missing
            // name.
            value = value ?? string.Empty;
            string oldValue;
            // An unchanged value skips the host write; otherwise the cache is updated once the
            // value is written to the check, so a write that throws is tried again next time.
            if (m_cachedData.TryGetValue(name, out oldValue) && value == oldValue)
                return true;

            m_atgConnect.SetObjectAttribute(StorageObject.Check, m_checkId, name, value);
            m_cachedData[name] = value;
            // Always returns true, whether or not a write took place.
            return true;
        }
    }
}
