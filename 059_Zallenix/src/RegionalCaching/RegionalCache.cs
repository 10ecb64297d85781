/*
 * Keeps string values in three dictionaries, one per region, keyed by LineKey. Region values 1 to
 * 3 map to array slots 0 to 2; any other region reads as null and ignores writes. A region's
 * dictionary is created on its first write, and values live in CacheEntry objects so an existing
 * entry's dirty flag follows changes. One indexer takes a region and key directly, the other
 * derives both from an OrderItem.
 */
namespace RegionalCaching
{
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using CacheEntries;
    using Zallenix.Loyalty.JALLAREL.WebService;

    internal class RegionalCache
    {
        private const int RegionCount = 3;

        /// <summary>
        /// Returns the live array, so slots for regions never written to are null.
        /// </summary>
        public IList<Dictionary<LineKeys.LineKey, CacheEntries.CacheEntry>>
            GetAllRegions()
        {
            return regions;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private CacheEntry FindEntry(CacheRegion region, ref
            LineKeys.LineKey key)
        {
            // E.g. region value 2 maps to slot 1, while 0 gives -1 and is rejected.
            var index = (int)region - 1;
            if (index < 0 || index >= RegionCount ||
                regions[index] == null)
            {
                return null;
            }
            CacheEntry entry;
            // TryGetValue leaves entry null when the key is absent.
            regions[index].TryGetValue(key, out entry);
            return entry;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetValue(CacheRegion region, ref LineKeys.LineKey key)
        {
            var entry = FindEntry(region, ref key);
            if (entry != null)
            {
                return entry.ReadValue();
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetEntry(CacheRegion region, ref LineKeys.LineKey key, CacheEntry entry)
        {
            var index = (int)region - 1;
            if (index < 0 || index >= RegionCount)
            {
                return;
            }
            if (regions[index] == null)
            {
                // Created on first write with ItemIdentityComparer, so lookups match keys by that
                // comparer.
                regions[index] =
                    new Dictionary<LineKeys.LineKey, CacheEntry>(
                        ItemIdentityComparers.ItemIdentityComparer.Instance());
            }
            regions[index][key] = entry;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetValue(CacheRegion region, ref LineKeys.LineKey
            key, string value)
        {
            // An existing entry keeps its ids; only its value changes, and it is marked dirty only
            // if the text differs.
            var entry = FindEntry(region, ref key);
            if (entry != null)
            {
                entry.WriteValue(value);
                return;
            }
            // For an absent key a null or empty value creates nothing, so a later read still
            // returns null.
            if (!string.IsNullOrEmpty(value))
            {
                // The new entry takes its id from the key's ActiveValue and starts dirty.
                SetEntry(region, ref key, new CacheEntry(key.ActiveValue(), value));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RegionalCache()
        {
            regions =
                new Dictionary<LineKeys.LineKey, CacheEntry>[
                    RegionCount];
        }

        public string this[CacheRegion region, LineKeys.LineKey key]
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetValue(region, ref key); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(region, ref key, value); }
        }

        public string this[Zallenix
            .Loyalty.JALLAREL.WebService.OrderItem item]
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Region and key both come from the item, so this reaches the same entry as the
                // two-argument indexer given the same pair.
                var key = item.GetLinkedRecord();
                return GetValue(item.PricingDetail, ref key);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                var key = item.GetLinkedRecord();
                SetValue(item.PricingDetail, ref key, value);
            }
        }

        private Dictionary<LineKeys.LineKey, CacheEntry>[] regions;
    }
}
