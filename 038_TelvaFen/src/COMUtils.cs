namespace TelvaFen
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Runtime.InteropServices;
	
	using AlohaFOHLib;
	
	/// <summary>
	/// Class to provide methods accessing Aloha containers and objects.
	/// </summary>
	internal class COMUtils
	{		
		/// <summary>
		/// Returns the list of all item ids for items that are part of the specified menu item category.
		/// </summary>
		/// <param name="depot">A pointer to the Aloha depot.</param>
		/// <param name="categoryId">The id of one specific item category.</param>
		internal static Dictionary<Int32, Boolean> CollectItemIdsFromCategory (FenviviaDepot depot, Int32 categoryId)
		{
			// Every value is true; only the keys matter, so callers test membership with
			// ContainsKey. On any failure the ids found so far are kept and the rest are skipped.
			Dictionary<Int32, Boolean> result = new Dictionary<Int32, Boolean>();
			
			// Retrieve the item category
			try {
				// First() throws when no category carries this id; the catch below then logs it
				// and an empty or partial map is returned.
				FenviviaObject oCategory = depot.FindObjectFromId(750, categoryId).First();
				FenviviaEnum items = oCategory.GetEnum(751);
				foreach (FenviviaObject o in items) {
					Int32 itemId = o.GetLongVal("ID");
					// Add throws on a repeated item id, which ends the loop early through the
					// catch below.
					result.Add(itemId, true);
				}
			}
			catch (System.Exception e) {
				Debout.Log.Write("Unable to evaluate items belonging to category " + categoryId);
				Debout.Log.Write(e.ToString());
			}
			return result;
		}
		
		/// <summary>
		/// Finds all suitable items on the check and collects them in the specified list.
		/// </summary>
		/// <param name="items">The ITEM enum of the selected check</param>
		/// <param name="collector">A reference to a list that shall collect the items.</param>
		internal static void CollectItemEntriesFromCheck(FenviviaEnum items, IList<CheckEntry> collector)
		{
			// Voided items are skipped and items that fail to convert are dropped silently, so the
			// collector only receives usable entries.
			foreach (FenviviaObject o in items) {
				if (!IsItemVoided(o)) {
					CheckEntry entry = CreateCheckEntryFromCheckItem(o);
					if (entry != null) {
						collector.Add(entry);
					}
				}
			}
		}

        /// <summary>
        /// Finds the VM marker item in each promo.
        /// </summary>
        /// <param name="promos">The CHK_PROMOS enum of the selected check</param>
        /// <param name="entryIdToItemDictionary">Mapping of IDs to item entries.</param>
        /// <param name="vmMarkerCategoryItemIds">Dictionary of VM marker items.</param>
        internal static IList<CheckEntry> CollectVmMarkerEntriesFromPromos(FenviviaEnum promos, Dictionary<int, CheckEntry> entryIdToItemDictionary, Dictionary<int, bool> vmMarkerCategoryItemIds, IList<int> promoItemList)
        {
            // Promos without exactly one usable VM marker come back as null and are left out, so
            // this list can be shorter than the promo enum.
            var vmMarkerEntries = new List<CheckEntry>();
            foreach (FenviviaObject o in promos)
            {
                var promoEntry = CreateCheckEntryFromPromo(o, entryIdToItemDictionary, vmMarkerCategoryItemIds, promoItemList);
                if (promoEntry != null)
                {
                    vmMarkerEntries.Add(promoEntry);
                }
            }
            return vmMarkerEntries;
        }

		/// <summary>
		/// Finds all suitable promos on the check and collects them in the specified list.
		/// </summary>
		/// <param name="promos">The CHK_PROMOS enum of the selected check</param>
		/// <param name="entryIdToItemDictionary">Mapping of IDs to item entries.</param>
		/// <param name="vmMarkerCategoryItemIds">Dictionary of VM marker items.</param>
		/// <param name="collector">A reference to a list that shall collect the items.</param>
		internal static void CollectCheckEntriesFromPromos(FenviviaEnum promos, Dictionary<int, CheckEntry> entryIdToItemDictionary, Dictionary<int, Boolean> vmMarkerCategoryItemIds, IList<CheckEntry> collector, IList<int> promoItemList)
		{
			foreach (FenviviaObject o in promos) {
				CheckEntry entry = CreateCheckEntryFromPromo(o, entryIdToItemDictionary, vmMarkerCategoryItemIds, promoItemList);
				if (entry != null) {
					collector.Add(entry);
				}
			}
		}
		
		/// <summary>
		/// Determines whether the item indicated is a voided item
		/// </summary>
		/// <param name="o">The item object</param>
		/// <returns>true in case the item is voided, false otherwise.</returns>
		private static Boolean IsItemVoided(FenviviaObject o) {
			// A MOD_CODE of 8 is the only value treated as voided here.
			Int32 modCode = o.GetLongVal("MOD_CODE");
			return (8 == modCode);				
		}
		
		/// <summary>
		/// Creates a CheckEntry object based on a promo entry on the specified check.
		/// </summary>
		/// <param name="promo">The promo object</param>
		/// <param name="entryIdToItemDictionary">Mapping of IDs to item entries.</param>
		/// <param name="vmMarkerCategoryItemIds">Dictionary of VM marker items.</param>
		/// <returns>The CheckEntry object, or null if it cannot be created.</returns>
		private static CheckEntry CreateCheckEntryFromPromo(FenviviaObject promo, Dictionary<int, CheckEntry> entryIdToItemDictionary, Dictionary<int, Boolean> vmMarkerCategoryItemIds, IList<int> promoItemList)
		{
			CheckEntry entry = new CheckEntry();
			CheckEntry vmMarkerItem = null;

			try {
				// On success the promo's own PROMOTION_ID is replaced by the marker's catalog id
				// further down. Null is returned whenever no marker is found or reading fails.
				entry.EntryId = promo.GetLongVal("ID");
				entry.CatalogId = promo.GetLongVal("PROMOTION_ID");
				entry.ItemCount = 1;

				// Determine promo amount and round it to cents
				Int32 promoAmount = ConversionUtils.AmountToCents(promo.GetDoubleVal("AMOUNT"));
								
				// Walk through all items of the promo and add their original prices
				FenviviaEnum promoItems = promo.GetEnum(621);
				// Sum of the original prices of the promo's items that exist on the check. Items
				// missing from the map add nothing and are only logged.
				Int32 itemTotal = 0;
				foreach (FenviviaObject poItem in promoItems) {
					Int32 itemId = poItem.GetLongVal("ID");
					if (!entryIdToItemDictionary.ContainsKey(itemId)) {
						Debout.Log.Write("Unable to find Promo subentry #" + itemId + " in current check");
						continue;
					}

					// Retrieve the relevant check entry for that promo item id
					// increment the item total by the item's original price
					CheckEntry ce = entryIdToItemDictionary[itemId];
					itemTotal += ce.OriginalPriceCents;
					// Every matched item id is appended, even when this promo is later rejected,
					// so the caller's list can name items of promos that were not returned.
					promoItemList.Add(itemId);
					
					// Determine whether the promo item id has to be part of the Smart Fuel sale item list
					if (vmMarkerCategoryItemIds.ContainsKey(ce.CatalogId)) {
						if (vmMarkerItem != null) {
							Debout.Log.Write(String.Format("In promo {0} are two VM Markers present!", entry.CatalogId));
						}
                        // With two markers in one promo the last one wins; the earlier one is only
                        // logged.
                        vmMarkerItem = ce;
					}
				}
				// Calculate the discounted total
				entry.PriceCents = itemTotal - promoAmount;

				// Now use the catalog id of the VM marker item in transfer.
				if (vmMarkerItem != null) {
					entry.CatalogId = vmMarkerItem.CatalogId;
				}
				else {
					Debout.Log.Write(String.Format("Unable to locate VM Marker item for promo {0}. Check the configuration.", entry.CatalogId));
					entry = null;
				}
			}
			catch (Exception e) {		
				Debout.Log.WriteException("CreateCheckEntryFromPromo", e);
				entry = null;
			}
			return entry;
		}

		/// <summary>
		/// Creates a CheckEntry object based on a valid item entry on the specified check.
		/// </summary>
		/// <param name="o">The item object.</param>
		/// <returns>The CheckEntry object, or null if it cannot be created.</returns>
		private static CheckEntry CreateCheckEntryFromCheckItem(FenviviaObject o)
		{
			// PRICE and OPRICE are both rounded to whole cents; OPRICE is what promo totals are
			// built from.
			CheckEntry entry = new CheckEntry();
			try {
				entry.EntryId = o.GetLongVal("ID");
				entry.CatalogId = o.GetLongVal("DATA");
				entry.ItemCount = o.GetLongVal("QUANTITY");
				decimal val1 = ConversionUtils.AmountToCents(o.GetDoubleVal("PRICE"));
				// AmountToCents already returns Int32, so this decimal round trip leaves the value
				// unchanged.
				entry.PriceCents = decimal.ToInt32(val1);
				decimal val2 = ConversionUtils.AmountToCents(o.GetDoubleVal("OPRICE"));
				entry.OriginalPriceCents = decimal.ToInt32(val2);
			}
			catch (Exception e) {
				Debout.Log.WriteException("CreateSfItemFromCheckItem", e);
				entry = null;
			}
			return entry;
		}
	}
}
