using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Xml.Serialization;

namespace CybeLor
{
	[Serializable]
	public class DisplayCancelData
	{
		public int CheckId { get; set; }
		public int TerminalId { get; set; }
		public DisplayCancelData() { }
		/// <summary>
		/// Arguments come terminal first, check second, the reverse of the property order, so
		/// positional calls must match.
		/// </summary>
		public DisplayCancelData(int terminal, int checkId)
		{
			CheckId = checkId;
			TerminalId = terminal;
		}
	}

	// DisplayUpdateData
	//
	//	entries containes all exploded check entries in long form
	//	promos container promo objects
	//	comps container comp objects
	//	promoIds is a dictionary keyed by promoId to an array of per-entry promo ids
	[Serializable]
	public class DisplayUpdateData
	{
		public IList<DisplayEntryObject2> CheckEntries { get; private set; }
		public IList<DisplayPromoObject> CheckPromos { get; private set; }
		public IList<DisplayCompObject> CheckComps { get; private set; }

		public IDictionary<int, IList<int>> PromoItemIds { get; private set; }
		public double SubTotal { get; private set; }
		public double Tax { get; private set; }
		public int CheckId { get; private set; }
		public int TerminalId { get; private set; }
		public int EmployeeId { get; private set; }

		/// <summary>
		/// Parameterless constructor leaves every list and the dictionary null; it exists for
		/// serializers that need one.
		/// </summary>
		public DisplayUpdateData() { }

		public DisplayUpdateData(
			DisplayEntryObject2[] checkEntries,
			DisplayPromoObject[] checkPromos,
			DisplayCompObject[] checkComps, 
			IDictionary<int, IList<int>> promoIds, 
			double subTotal, 
			double tax, 
			int checkId,
			int terminal,
			int employeeId)
		{
			// A null array leaves the list null rather than empty, so readers must check
			// CheckEntries, CheckPromos and CheckComps for null.
			if (checkEntries != null) CheckEntries = new List<DisplayEntryObject2>(checkEntries);
			if (checkPromos != null) CheckPromos  = new List<DisplayPromoObject>(checkPromos);
			if (checkComps != null) CheckComps = new List<DisplayCompObject>(checkComps);
			
			// The dictionary is stored as passed, not copied, so later changes by the caller show
			// through and a null stays null.
			PromoItemIds = promoIds;
			SubTotal = subTotal;
			Tax = tax;
			CheckId = checkId;
			TerminalId = terminal;
			EmployeeId = employeeId;
		}
	}

	/// <summary>
	/// As a struct it is copied on every read from a list, so changing a field of an element does
	/// not change the stored one.
	/// </summary>
	[Serializable]
	public struct DisplayCompObject
	{
		// IDs
		public uint Id;
		public uint CompTypeId;

		public double amount;
		public double Temp;
		public double Original;

		// strings
		public string Unit;
		public string Name;

		// ints
		public uint NumItems;
		public uint TimeApplied;
		public uint ManagerNumber;
	}

	[Serializable]
	public struct DisplayPromoObject
	{
		// we carry promoid because we need to name the promo
		public uint Id;				// this is an internal id to order the array list
		public uint PromotionId;	// this is the promo id

		public double amount;
		public double Nr;
		public double Temp;
		public double Original;

		public string Ident;
		public uint NumItems;
		public uint TimeApplied;
		public uint MangerNumber;
		public uint QuickComboLevel;
	}
}
