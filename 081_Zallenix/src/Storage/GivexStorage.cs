/*
 * Reads and writes a check's loyalty values as check attributes through the workstation, all as
 * strings. Numbers are written in invariant form and parsed back the same way. Clearing a value
 * writes an empty string rather than removing the attribute. ClearAllParameters and
 * GetExtensionData walk the same fixed list of four keys. SetAllParameters writes back whatever
 * pairs it receives, so a bag from GetExtensionData restores those values on a check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Aloha;
using TelteBex;
using HeaderCollections;

namespace Storage
{
    /// <summary>
    /// Keeps loyalty values per check as named strings through the workstation's check attributes.
    /// Getters return -1 when a value is missing or does not parse.
    /// </summary>
    internal class GivexStorage
    {
        /// <summary>
        /// These are the only keys that ClearAllParameters clears and GetExtensionData copies. A
        /// key written by a setter but left out of this list would be neither cleared nor copied.
        /// </summary>
        private readonly string[] LookupKeys;
        private ILogWriter m_log;
        private IWorkstation m_Workstation;

        public GivexStorage(IWorkstation workstation, ILogWriter log)
        {
            LookupKeys = new[]
            {
                "giveXmobID",
                "giveXpromo",
                "giveXpay",
                "giveXamt"
            };
            m_Workstation = workstation;
            m_log = log;
        }

        private void SetSessionData(int checkId, string key, string value)
        {
            m_Workstation.SetCheckAttribute(checkId, key, value);
        }

        private void SetSessionData(int checkId, string key, IFormattable value)
        {
            // Invariant culture stores decimal 12.5 as "12.5" whatever the local settings are,
            // which matches the invariant parse in GetDecimalSessionData.
            SetSessionData(checkId, key, value.ToString(null, CultureInfo.InvariantCulture));
        }

        private string GetSessionData(int checkId, string key)
        {
            return m_Workstation.GetCheckAttribute(checkId, key);
        }

        private int? GetIntSessionData(int checkId, string key)
        {
            string value = GetSessionData(checkId, key);
            int intValue;
            // Missing, empty or non-numeric text such as "abc" fails TryParse and gives null,
            // which GetPromoId turns into -1.
            if (int.TryParse(value, out intValue))
                return intValue;
            return null;
        }

        private decimal? GetDecimalSessionData(int checkId, string key)
        {
            string value = GetSessionData(checkId, key);
            decimal decValue;
            // NumberStyles.Number accepts a sign, thousands separators and a decimal point, so
            // "1,234.50" reads as 1234.50. Exponent notation is rejected.
            if (decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out decValue))
                return decValue;
            return null;
        }

        public void SetMobileId(int checkId, string mobileId)
        {
            SetSessionData(checkId, "giveXmobID", mobileId);
        }

        public void ClearMobileId(int checkId)
        {
            // After clearing, GetMobileId returns an empty string, which the promotion lookup
            // treats the same as no mobile id.
            SetSessionData(checkId, "giveXmobID", string.Empty);
        }

        public string GetMobileId(int checkId)
        {
            return GetSessionData(checkId, "giveXmobID");
        }

        public void SetPromoId(int checkId, int promotionId)
        {
            SetSessionData(checkId, "giveXpromo", promotionId);
        }

        public void ClearPromoId(int checkId)
        {
            SetSessionData(checkId, "giveXpromo", string.Empty);
        }

        public int GetPromoId(int checkId)
        {
            int? promotionId = GetIntSessionData(checkId, "giveXpromo");
            return promotionId != null ? promotionId.GetValueOrDefault() : -1;
        }

        public void SetAmount(int checkId, decimal amount)
        {
            SetSessionData(checkId, "giveXamt", amount);
        }

        public void ClearAmount(int checkId)
        {
            SetSessionData(checkId, "giveXamt", string.Empty);
        }

        public decimal GetAmount(int checkId)
        {
            decimal? amount = GetDecimalSessionData(checkId, "giveXamt");
            return amount != null ? amount.GetValueOrDefault() : new decimal(-1);
        }

        public void SetPaid(int checkId)
        {
            SetSessionData(checkId, "giveXpay", "TRUE");
        }

        public void ClearPaid(int checkId)
        {
            SetSessionData(checkId, "giveXpay", string.Empty);
        }

        public bool IsPaid(int checkId)
        {
            var s = GetSessionData(checkId, "giveXpay");
            // The match is exact and case-sensitive, so a stored "true" reads as not paid.
            return s == "TRUE";
        }

        public void ClearAllParameters(int checkId)
        {
            foreach (string key in LookupKeys)
                ClearKey(checkId, key);
        }

        private void ClearKey(int checkId, string key)
        {
            string value = GetSessionData(checkId, key);
            // A key is written only when it currently holds text, so clearing a check that has no
            // values causes no attribute writes.
            if (!NoValue(value))
                SetSessionData(checkId, key, string.Empty);
        }

        private bool NoValue(string value)
        {
            return string.IsNullOrEmpty(value);
        }

        internal IHeaderCollection GetExtensionData(int checkId)
        {
            var r = new ParameterBag();
            string value;
            foreach (string lookupKey in LookupKeys)
            {
                value = GetSessionData(checkId, lookupKey);
                // Only keys with text are added, in list order, so a check with no values gives an
                // empty bag.
                if (!string.IsNullOrEmpty(value))
                {
                    r.Add(lookupKey, value);
                }
            }

            return r;
        }

        internal void SetAllParameters(int checkId, IHeaderCollection extensionData)
        {
            // Each pair is written as given, in enumeration order. Keys are not checked against
            // LookupKeys, and an empty collection writes nothing.
            foreach (KeyValuePair<string, string> entry in extensionData)
            {
                SetSessionData(checkId, entry.Key, entry.Value);
            }
        }

        /// <summary>
        /// A plain list of pairs that keeps insertion order. Add appends and never replaces, so
        /// duplicate keys can occur.
        /// </summary>
        private class ParameterBag : IHeaderCollection,
            IEnumerable<KeyValuePair<string, string>>
        {
            private List<KeyValuePair<string, string>> items;

            public ParameterBag()
            {
                items = new List<KeyValuePair<string, string>>();
            }

            public void Add(string key, string value)
            {
                items.Add(new KeyValuePair<string, string>(key, value));
            }

            public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
            {
                return items.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
    }
}
