/*
 * Records the outcome of adding one check entry: whether it was applied, its entry id, a message
 * and a minor id as text. Each AddToCollection overload appends only when the response object is
 * the 03 variant with a nonzero MinorID; any other input, including null, is skipped silently. One
 * group of overloads builds a new record. The other group appends a caller-supplied record and
 * fills its MinorId only if it is empty.
 */
using AlroLix.WebReference;
using System.Collections.Generic;
using System.Globalization;

namespace Zallenix.Loyalty.TelteTor.Entities
{
    public class AddEntryInfo
    {
        public bool IsApplied { get; set; }
        /// <summary>
        /// Nullable. CheckAttrHelper.Store stores a missing value under entry 0.
        /// </summary>
        public int? EntryId { get; set; }
        /// <summary>
        /// The minor id as an invariant-culture decimal string.
        /// </summary>
        public string MinorId { get; set; }
        public string Message { get; set; }

        /// <summary>
        /// Example: a ResItem03 with MinorID 12 adds an entry whose MinorId is "12". A base ResItem
        /// or MinorID 0 adds nothing.
        /// </summary>
        public static void AddToCollection(ICollection<AddEntryInfo> collection, bool isApplied, ResItem resItem, int? entryId = null, string message = "")
        {
            if (resItem is ResItem03 && ((ResItem03)resItem).MinorID != 0)
            {
                collection.Add(new AddEntryInfo { MinorId = ((ResItem03)resItem).MinorID.ToString(CultureInfo.InvariantCulture), IsApplied = isApplied, EntryId = entryId, Message = message });
            }
        }

        public static void AddToCollection(ICollection<AddEntryInfo> collection, bool isApplied, ResPromo resPromo, int? entryId = null, string message = "")
        {
            if (resPromo is ResPromo03 && ((ResPromo03)resPromo).MinorID != 0)
            {
                collection.Add(new AddEntryInfo { MinorId = ((ResPromo03)resPromo).MinorID.ToString(CultureInfo.InvariantCulture), IsApplied = isApplied, EntryId = entryId, Message = message });
            }
        }

        public static void AddToCollection(ICollection<AddEntryInfo> collection, bool isApplied, ResComp resComp, int? entryId = null, string message = "")
        {
            if (resComp is ResComp03 && ((ResComp03)resComp).MinorID != 0)
            {
                collection.Add(new AddEntryInfo { MinorId = ((ResComp03)resComp).MinorID.ToString(CultureInfo.InvariantCulture), IsApplied = isApplied, EntryId = entryId, Message = message });
            }
        }

        /// <summary>
        /// The given entryInfo object itself is added, not a copy. A MinorId it already holds wins
        /// over the response's value.
        /// </summary>
        public static void AddToCollection(ICollection<AddEntryInfo> collection, ResItem resItem, AddEntryInfo entryInfo)
        {
            if (resItem is ResItem03 && ((ResItem03)resItem).MinorID != 0)
            {
                if(string.IsNullOrEmpty(entryInfo.MinorId))
                {
                    entryInfo.MinorId = ((ResItem03)resItem).MinorID.ToString(CultureInfo.InvariantCulture);
                }
                collection.Add(entryInfo);
            }
        }

        /// <summary>
        /// Same rule as the item overload, applied to promotions.
        /// </summary>
        public static void AddToCollection(ICollection<AddEntryInfo> collection, ResPromo resPromo, AddEntryInfo entryInfo)
        {
            if (resPromo is ResPromo03 && ((ResPromo03)resPromo).MinorID != 0)
            {
                if (string.IsNullOrEmpty(entryInfo.MinorId))
                {
                    entryInfo.MinorId = ((ResPromo03)resPromo).MinorID.ToString(CultureInfo.InvariantCulture);
                }
                collection.Add(entryInfo);
            }
        }

        /// <summary>
        /// Same rule as the item overload, applied to comps.
        /// </summary>
        public static void AddToCollection(ICollection<AddEntryInfo> collection, ResComp resComp, AddEntryInfo entryInfo)
        {
            if (resComp is ResComp03 && ((ResComp03)resComp).MinorID != 0)
            {
                if (string.IsNullOrEmpty(entryInfo.MinorId))
                {
                    entryInfo.MinorId = ((ResComp03)resComp).MinorID.ToString(CultureInfo.InvariantCulture);
                }
                collection.Add(entryInfo);
            }
        }
    }
}
