/*
 * Holds one check line's entry id, catalog id, count and prices in cents.
 */
namespace TelvaFen
{
	internal class CheckEntry
	{
		public int EntryId
		{
			get;
			set;
		}

		public int CatalogId
		{
			get;
			set;
		}

		public int ItemCount
		{
			get;
			set;
		}

		public int PriceCents
		{
			get;
			set;
		}

		public int OriginalPriceCents
		{
			get;
			set;
		}
	}
}
