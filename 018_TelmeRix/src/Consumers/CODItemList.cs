/*
 * Holds the flattened entries under a "$Values" key. The list stays null until the first Add, so
 * an order with no entries has no list at all.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace TelmeRix.Consumers
{
    public class CODItemList
    {
        private List<CODEntry> _items = null;

        [JsonProperty("$Values")]
        public List<CODEntry> Items
        {
            get
            {
                return _items;
            }
        }

        public void Add(CODEntry codEntry)
        {
            if (_items == null)
            {
                _items = new List<CODEntry>();
            }
            _items.Add(codEntry);
        }
    }
}
