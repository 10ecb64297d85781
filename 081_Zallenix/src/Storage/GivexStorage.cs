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
        private readonly string[] LookupKeys;
        private ILogWriter m_log;
        private IWorkstation m_m_AlohaController;

        public GivexStorage(IWorkstation m_AlohaController, ILogWriter log)
        {
            // Order matters only for GetExtensionData, which returns values in this order;
            // ClearAllParameters clears exactly these keys.
            LookupKeys = new[]
            {
                "giveXmobID",
                "giveXpromo",
                "giveXpay",
                "giveXamt"
            };
            m_m_AlohaController = m_AlohaController;
            m_log = log;
        }

        private void SetSessionData(int tableId, string key, string value)
        {
            m_m_AlohaController.SetCheckAttribute(tableId, key, value);
        }

        /// <summary>
        /// Formatted with the invariant culture so GetDecimalSessionData and GetIntSessionData can
        /// parse it back, e.g. 12.5 stays "12.5" and never "12,5".
        /// </summary>
        private void SetSessionData(int tableId, string key, IFormattable value)
        {
            SetSessionData(tableId, key, value.ToString(null, CultureInfo.InvariantCulture));
        }

        private string GetSessionData(int tableId, string key)
        {
            return m_m_AlohaController.GetCheckAttribute(tableId, key);
        }

        private int? GetIntSessionData(int tableId, string key)
        {
            string value = GetSessionData(tableId, key);
            int intValue;
            // Parsed with the current culture, unlike the decimal read.
            if (int.TryParse(value, out intValue))
                return intValue;
            return null;
        }

        private decimal? GetDecimalSessionData(int tableId, string key)
        {
            string value = GetSessionData(tableId, key);
            decimal decValue;
            if (decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out decValue))
                return decValue;
            return null;
        }

        public void SetMobileId(int tableId, string receiptId)
        {
            SetSessionData(tableId, "giveXmobID", receiptId);
        }

        public void ClearMobileId(int tableId)
        {
            SetSessionData(tableId, "giveXmobID", string.Empty);
        }

        public string GetMobileId(int tableId)
        {
            return GetSessionData(tableId, "giveXmobID");
        }

        public void SetPromoId(int tableId, int promotionId)
        {
            SetSessionData(tableId, "giveXpromo", promotionId);
        }

        public void ClearPromoId(int tableId)
        {
            SetSessionData(tableId, "giveXpromo", string.Empty);
        }

        public int GetPromoId(int tableId)
        {
            int? promotionId = GetIntSessionData(tableId, "giveXpromo");
            // -1 means no promotion stored or unparsable text.
            return promotionId != null ? promotionId.GetValueOrDefault() : -1;
        }

        public void SetAmount(int tableId, decimal amount)
        {
            SetSessionData(tableId, "giveXamt", amount);
        }

        public void ClearAmount(int tableId)
        {
            SetSessionData(tableId, "giveXamt", string.Empty);
        }

        public decimal GetAmount(int tableId)
        {
            decimal? amount = GetDecimalSessionData(tableId, "giveXamt");
            // -1 means no amount stored or unparsable text, so a stored -1 cannot be told apart
            // from a missing one.
            return amount != null ? amount.GetValueOrDefault() : new decimal(-1);
        }

        public void SetPaid(int tableId)
        {
            SetSessionData(tableId, "giveXpay", "TRUE");
        }

        public void ClearPaid(int tableId)
        {
            SetSessionData(tableId, "giveXpay", string.Empty);
        }

        public bool IsPaid(int tableId)
        {
            var s = GetSessionData(tableId, "giveXpay");
            // Only the exact text "TRUE" counts as paid; an empty or cleared value reads as not
            // paid.
            return s == "TRUE";
        }

        public void ClearAllParameters(int tableId)
        {
            foreach (string key in LookupKeys)
                ClearKey(tableId, key);
        }

        /// <summary>
        /// Writes only when a value is present, so keys that are already empty are not written
        /// again.
        /// </summary>
        private void ClearKey(int tableId, string key)
        {
            string value = GetSessionData(tableId, key);
            if (!NoValue(value))
                SetSessionData(tableId, key, string.Empty);
        }

        private bool NoValue(string value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// Keys with empty values are left out, so the result may hold fewer than four entries or
        /// none.
        /// </summary>
        internal IHeaderCollection GetExtensionData(int tableId)
        {
            var r = new ParameterBag();
            string value;
            foreach (string lookupKey in LookupKeys)
            {
                value = GetSessionData(tableId, lookupKey);
                if (!string.IsNullOrEmpty(value))
                {
                    r.Add(lookupKey, value);
                }
            }

            return r;
        }

        /// <summary>
        /// Writes every entry as given, including keys outside LookupKeys; keys missing from the
        /// collection keep their current value.
        /// </summary>
        internal void SetAllParameters(int tableId, IHeaderCollection extensionData)
        {
            foreach (KeyValuePair<string, string> entry in extensionData)
            {
                SetSessionData(tableId, entry.Key, entry.Value);
            }
        }

        /// <summary>
        /// A simple ordered list of pairs; duplicate keys are kept as separate entries.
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
