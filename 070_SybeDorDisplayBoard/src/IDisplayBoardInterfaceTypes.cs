/*
 * Declares the events an order point raises (start, update, end and cancel of an order, plus
 * terminal log-in and log-out), the terminal state it exposes, and the serializable payloads those
 * events carry. Start, end and update handlers each receive a DisplayUpdateData, which bundles a
 * check's entries, promos, comps, a promo-to-entry id map, subtotal, tax and the check, terminal
 * and employee ids. Cancel handlers receive only terminal and check ids, and log-in and log-out
 * handlers only the terminal id. Comp and promo details travel as plain value structs.
 */
using System;
using System.Collections.Generic;

using SybeDorCommon;
using CybeLor;


namespace SybeDorDisplayBoard
{
	public interface SybeDorOrderPointEvents : SybeDorServiceBase
	{
		event StartOrderDel StartOrderEvent;
        event EndOrderDel EndOrderEvent;
        event UpdateOrderDel UpdateOrderEvent;
        event OrderCancelDel CancelOrderEvent;
        event OrderTerminalDel LogInEvent;
        event OrderTerminalDel LogOutEvent;

		int TerminalId { get; }
		bool DrivesDisplayBoard { get; }
		bool IsLoggedIn { get; }
	}
	[Serializable] public delegate void StartOrderDel(DisplayUpdateData data);
    [Serializable] public delegate void EndOrderDel(DisplayUpdateData data);
	[Serializable] public delegate void UpdateOrderDel(DisplayUpdateData data);
	[Serializable] public delegate void OrderCancelDel(int terminalId, int checkId);
	[Serializable] public delegate void OrderTerminalDel(int terminalId);
	[Serializable] public delegate void OrderActionDel();


	[Serializable]
	public class DisplayUpdateData
	{
		public List<DisplayEntryObject2> CheckEntries { get; set; }
		public List<DisplayPromoObject> CheckPromos { get; set; }
		public List<DisplayCompObject> CheckComps { get; set; }
		public Dictionary<int, List<int>> PromoItemIds { get; set; }

		public double SubTotal { get; set; }
		public double Tax { get; set; }

		public int CheckId { get; set; }
		public int TerminalId { get; set; }
		public int EmployeeId { get; set; }

		public DisplayUpdateData() { }

		public DisplayUpdateData(
			DisplayEntryObject2[] checkEntries,
			DisplayPromoObject[] checkPromos,
			DisplayCompObject[] checkComps,
			Dictionary<int, List<int>> promoIds,
			double subTotal, double tax,
			int checkId, int terminal, int employeeId)
		{
			// Each array is copied into a new list; a null array leaves its list property null
			// rather than empty, so readers must check for null.
			if (checkEntries != null)
			{
				CheckEntries = new List<DisplayEntryObject2>(checkEntries);
			}
			if (checkPromos != null)
			{
				CheckPromos = new List<DisplayPromoObject>(checkPromos);
			}
			if (checkComps != null)
			{
				CheckComps = new List<DisplayCompObject>(checkComps);
			}

			// The map is kept by reference, so later AddPromoItemId calls also change the caller's
			// dictionary.
			PromoItemIds = promoIds;

			SubTotal = subTotal;
			Tax = tax;

			CheckId = checkId;
			TerminalId = terminal;
			EmployeeId = employeeId;
		}

		/// <summary>
		/// Groups entry ids under a promo id, creating the map and the list on first use; for
		/// example, calls (5,10) then (5,11) give {5: [10, 11]}, and a repeated pair is stored
		/// twice.
		/// </summary>
		public void AddPromoItemId(int promoId, int entryId)
		{
			if (PromoItemIds == null)
			{
				PromoItemIds = new Dictionary<int, List<int>>();
			}
			if (!PromoItemIds.ContainsKey(promoId))
			{
				PromoItemIds[promoId] = new List<int>();
			}
			PromoItemIds[promoId].Add(entryId);
		}
	}

	[Serializable]
	public struct DisplayCompObject
	{
		public UInt32 Id;
		public UInt32 CompTypeId;
		public double amount;
		public double Temp;
		public double Original;
		public string Unit;
		public string Name;
		public UInt32 NumItems;
		public UInt32 TimeApplied;
		public UInt32 ManagerNumber;
	}
	[Serializable]
	public struct DisplayPromoObject
	{
		public UInt32 Id;
		public UInt32 PromotionId;
		public double amount;
		public double Nr;
		public double Temp;
		public double Original;
		public string Ident;
		public UInt32 NumItems;
		public UInt32 TimeApplied;
		public UInt32 MangerNumber;
		public UInt32 QuickComboLevel;
	}
}
