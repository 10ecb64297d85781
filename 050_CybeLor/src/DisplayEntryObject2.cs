/*
 * Holds one check entry as a plain value. Because it is a struct, assigning or passing it copies
 * every field, and because it is marked Serializable, a formatter-based serializer writes all of
 * its public fields by name. Nothing here fills or reads the fields, and a default instance has
 * every number zero and every string null.
 */
using System;

namespace CybeLor
{
	/// <summary>
	/// One check entry as the display board shows it: a serializable copy of the POS entry
	/// object (ids and counts unsigned, names and the display price as text).
	/// </summary>
	[Serializable]
	public struct DisplayEntryObject2
	{
		/// <summary>
		/// Ids, counts and flags are all uint and cannot hold negative values; an unchecked cast of
		/// a negative int wraps to a large number, so -1 becomes 4294967295.
		/// </summary>
		public uint Id;
		public uint EmpNumber;
		public uint TypeValue;
		public uint Mode;
		public uint Quantity;
		public uint Level;
		/// <summary>
		/// Fields such as Selected are uint rather than bool, so the struct keeps whatever number
		/// the source gave.
		/// </summary>
		public uint Selected;
		public uint Seat;
		public uint Period;
		public uint Routing;
		public uint VRouting;
		public uint TaxId;
		public uint TaxId2;
		public uint ModCode;
		public uint Menu;
		public uint RevenueId;
		public uint TermId;
		public uint Split;
		public uint Origin;
		/// <summary>
		/// Money values are kept as double; only DisplayPrice holds a price as text.
		/// </summary>
		public double Price;
		public double OPrice;
		public uint Time;
		public uint Changed;
		public uint NoDisplay;
		public uint Stored;
		public uint AffectAvailability;
		public double Weight;
		public uint ItemId;
		/// <summary>
		/// The display texts are references inside the struct, so copying the struct shares the
		/// same strings; strings are immutable, so the copies still cannot affect each other.
		/// </summary>
		public string DisplayName;
		public string DisplayLongName;
		public string DisplayChitName;
		public string DisplayPrice;
		public string ModString;
		public uint ModChanged;
		public uint ModGroupIdx;
		public double XPrice;
		public uint CashcardAlreadySold;
		public uint PrintedOnHardCheck;
		public uint PrintedVoidOnHardCheck;
		public uint Units;
		public double UnitsExtended;
		public uint PromoRealId;
		public double EntryIncGst;
		public double EntryDisc;
		public double EntrySurcharge;
		public double EntrySurchargeUnits;
		public double EntrySurchargeDisc;
		public uint SubtypeValue;
		public uint SubtypeId;
		public uint IsPLU;
		public double amount;
		public double OAmount;
		public double TaxableAmount;
		public double OTaxableAmount;
		public uint StatusMask;
		public double ModAmount;
		public uint ModPosition;
		public uint ExcludeFromDiscount;
		public uint SortLevel;
		public uint ModifierOverride;
		public double OriginalPriceBeforePackagePromo;
		public double OriginalOPriceBeforePackagePromo;
		public double EntryInclusiveTax;
		public double EntryExemptInclusiveTaxable;
		public uint ExemptIncTaxId;
		public uint AutoSendTimeInSecs;
		public uint AutoSendOrderMode;
		public uint PlacedOnHoldCount;
		public uint OriginalTaxId;
		public uint Refill;
		public uint RefillCount;
		public uint PrintRefillCount;
		public uint ModeOfRefillOnHold;
		public uint EntrySplit;
		public uint SKUIndex;
		public uint CourseNumber;
		public uint EntryTime;
		public uint ApplyItmQtyToMods;
		public double ManualWtUnitPrice;
		public uint InclModPriceSubstItemId;
		public double UnsubPrice;
		public uint SurchargeId;
		public uint IsEntryQualifiedInQC;
		public uint GratuityId;
		public uint PercentGratuity;
		public double ItemMultiplier;
		public double DisplayMultiplier;
		public uint IsFamilyStyleAddedItem;
		public uint IsFamilyStyleReorderedItem;
		public uint FamilyStyleAdultCount;
		public uint FamilyStyleChildCount;
		public uint FamilyStyleOrderedAdultCount;
		public uint FamilyStyleOrderedChildCount;
		public uint ReorderApprovalManager;
		public uint ReorderEntryParent;
		public uint FamilyStyleGroupId;
		public uint FamilyStyleSubstituteGroupId;
		public double FamilyStyleMenuItemAdultPrice;
		public double FamilyStyleMenuItemChildPrice;
	}
}
