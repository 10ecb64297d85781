/*
 * Reads a check's payments and promotions, applies promotions and payments to it, and reports its
 * totals, balance, seats and category-requirement result through the Fenvivia function interfaces.
 * Payments and promotions come from a deserialized CheckDto when a serializer supplies one, and
 * otherwise from the check's FenviviaObject enumerations. Both sources are converted into Payment
 * or CheckPromotion objects, with tender and promo types resolved through AlohaEntities.Instance.
 * Each promotion method calls StoreItems, clears the terminal's entry selection and selects the
 * chosen entries before ApplyPromo. Action methods put COM failures into the returned AtgResult
 * and turn other exceptions into a new AtgResult.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using AlohaFOHLib;
using TelteBex;
using AtgConnect.Helpers;
using System.Runtime.InteropServices;
using Aloha;
using SybeDorServiceProxy;

namespace AtgConnect
{
	/// <summary>
	/// Provides access to a check
	/// </summary>
	internal partial class CheckOps : OpsBase, ICheckOps, ISaveTransData
	{
		#region Payments

		/// <summary>
		/// Copies each named field of a Fenvivia payment object into a Payment. COMPLETE and
		/// SETTLED become true only when the stored value is exactly 1, so 0 or 2 both give false.
		/// IDENT is masked with Utils.MaskCreditCardNumber before it is stored, so the full card
		/// number never reaches the Payment.
		/// </summary>
		internal static Payment GetPayment(FenviviaObject paymentObject)
		{
			Payment p = new Payment()
			                 	{
			                 		Id = paymentObject.GetLongVal("ID"),
			                 		Amount = paymentObject.GetDoubleVal("AMOUNT"),
			                 		AmountFc = paymentObject.GetDoubleVal("AMOUNT_FC"),
			                 		Arbalance = paymentObject.GetDoubleVal("ARBALANCE"),
			                 		Arprintdata = paymentObject.GetStringVal("ARPRINTDATA"),
			                 		ArReference = paymentObject.GetStringVal("AR_REFERENCE"),
			                 		Auth = paymentObject.GetStringVal("AUTH"),
			                 		Authamount = paymentObject.GetDoubleVal("AUTHAMOUNT"),
			                 		AuthCode = (Payment.AuthType) paymentObject.GetLongVal("AUTH_CODE"),
			                 		CashcardCardId = paymentObject.GetStringVal("CASHCARD_CARD_ID"),
			                 		CashcardDeviceId = paymentObject.GetLongVal("CASHCARD_DEVICE_ID"),
                                    Complete = paymentObject.GetLongVal("COMPLETE") == 1,
			                 		Exp = paymentObject.GetStringVal("EXP"),
			                 		Gcamount = paymentObject.GetDoubleVal("GCAMOUNT"),
			                 		Gcredeem = paymentObject.GetDoubleVal("GCREDEEM"),
			                 		Gctype = paymentObject.GetStringVal("GCTYPE"),
			                 		HouseId = paymentObject.GetLongVal("HOUSE_ID"),
                                    Ident = Utils.MaskCreditCardNumber(paymentObject.GetStringVal("IDENT")),
			                 		LastTransactionType = paymentObject.GetLongVal("LAST_TRANSACTION_TYPE"),
			                 		MgrNumber = paymentObject.GetLongVal("MGR_NUMBER"),
			                 		Name = paymentObject.GetStringVal("NAME"),
			                 		Nr = paymentObject.GetDoubleVal("NR"),
			                 		PmsId = paymentObject.GetLongVal("PMS_ID"),
			                 		RefId = paymentObject.GetLongVal("REF_ID"),
                                    Settled = paymentObject.GetLongVal("SETTLED") == 1,
			                 		Termid = paymentObject.GetLongVal("TERMID"),
			                 		Time = paymentObject.GetLongVal("TIME"),
			                 		Tip = paymentObject.GetDoubleVal("TIP"),
			                 		TipFc = paymentObject.GetDoubleVal("TIP_FC"),
			                 		Trackinfo = paymentObject.GetStringVal("TRACKINFO"),
									TenderId = paymentObject.GetLongVal("TENDER_ID"),
			                 	};
			// The tender is looked up after the initializer because it needs TenderId, which the
			// initializer has just set.
			p.Tender = AlohaEntities.Instance.FindTender(p.TenderId);
			return p;
		}
		/// <summary>
		/// Builds a Payment from a serialized PaymentDto. Only the listed fields are filled;
		/// Arbalance, Auth, Exp, Trackinfo, Settled and the other Fenvivia-only fields keep their
		/// defaults. Surcharge is set only on this path. Ids are narrowed by casts, and Gctype is
		/// the enum value's name as text.
		/// </summary>
		internal Payment GetPayment(Aloha.PaymentDto paymentDto)
		{
			Payment p = new Payment()
			{
				Id = (long)paymentDto.Id,
				Amount = paymentDto.Amount,
				AmountFc = paymentDto.AmountForeignCurrency,
				Authamount = paymentDto.AuthorizedAmount,
				AuthCode = (Payment.AuthType)paymentDto.AuthorizationStatus,
				Complete = paymentDto.IsComplete,
				Gcamount = paymentDto.GiftCertificateAmount,
				Gcredeem = paymentDto.GiftCertificateRedeem,
				Gctype = paymentDto.GiftCertificateType.ToString(), //GC type is enum in Serialization and String in Legacy?
				HouseId = (int) paymentDto.HouseId,
				Ident = Utils.MaskCreditCardNumber(paymentDto.Identifier),
				MgrNumber = (int) paymentDto.ManagerId,
				Name = paymentDto.Name,
				Surcharge = paymentDto.Surcharge,
				Termid = (int) paymentDto.TerminalId,
				Time = paymentDto.Time,
				Tip = paymentDto.Tip,
				TipFc = paymentDto.TipForeignCurrency,
				TenderId = (int) paymentDto.TenderId,
				
			};
			p.Tender = AlohaEntities.Instance.FindTender(p.TenderId);
			return p;
		}

		/// <summary>
		/// Prefers the serialized check when a serializer exists and it holds at least one payment,
		/// returning those. If there is no serializer, or it holds no payments, reads the check's
		/// tender enumeration instead. The result is a read-only wrapper over the list.
		/// </summary>
		public IList<Payment> GetPayments()
		{
			AlohaEntities.Debout.WriteCustom("Payments","/ GetPayments");
			var list = new List<Payment>();
			try
			{
				IAlohaData serializer = AlohaEntities.Instance.AlohaData;
				if (serializer != null)
				{

					// Deserializes this check, by its Id, from the serializer's object for that
					// query string.
					CheckDto serializedCheck = CheckDto.Deserialize(serializer.GetObjectById("Check[.payments]", this.Id));
					// With zero serialized payments the method falls through to the enumeration
					// path rather than returning an empty list.
					if (serializedCheck.Payments.Count > 0)
					{
						foreach (PaymentDto payment in serializedCheck.Payments)
						{
							Payment p = GetPayment(payment);
							list.Add(p);
						}
						AlohaEntities.Debout.WriteCustom("Payments","\\ GetPayments " + list.AsReadOnly().ToString());
						return list.AsReadOnly();
					}
				}
              
				// Payments are read from the Fenvivia object's enumeration 543, one FenviviaObject per
				// payment.
				var objs = GetFenviviaObject().GetEnum((int)COMEnums.COMCHECK_TENDERS);
				foreach (FenviviaObject o in objs)
				{
					Payment p = GetPayment(o);
					list.Add(p);
				}
			}
			catch (COMException ex)
			{
				// Any COM failure ends reading; the method then returns the payments collected
				// before it, which may be none.
				uint errorCode = (uint)ex.ErrorCode;
				if (errorCode != 0x80040005)
					ex.ErrorCode.ToString("X2");
			}
			catch (Exception ex)
			{
				// Other exceptions are logged, and the list gathered so far is still returned.
				AlohaEntities.Debout.WriteException("CheckOps.GetPayments", ex);
			}
			AlohaEntities.Debout.WriteCustom("Payments","\\ GetPayments " + list.AsReadOnly().ToString());
			return list.AsReadOnly();
		}

		/// <summary>
		/// Reloads every payment through GetPayments and searches them by id, narrowed to int.
		/// </summary>
		public Payment FindPayment(long paymentId)
		{
			return HelperFunctions.FindPaymentById((int) paymentId, GetPayments());
		}

		#endregion

		#region Promotions

		/// <summary>
		/// Convenience overload that discards the new promotion id.
		/// </summary>
		public AtgResult ApplyPromotion(PromoType promo, Employee manager, double amount, string ident, IList<Entry> entries)
		{
			int promoId;
			return ApplyPromotion(promo, manager, amount, ident, entries, out promoId);
		}

		/// <summary>
		/// Stores pending items, clears the terminal's entry selection, selects each given entry on
		/// this check and then applies the promotion, so the selection holds only these entries
		/// when ApplyPromo runs. On success promoId holds the id that ApplyPromo returns.
		/// </summary>
		public AtgResult ApplyPromotion(PromoType promo, Employee manager, double amount, string ident, IList<Entry> entries, out int promoId)
		{
			AlohaEntities.Debout.WriteFunctionStart(FunctionTracing.Level.Public, "ApplyPromotion",promo,manager,amount,ident,entries);
			var effRes = new AtgResult();
			IFenviviaFuncs17 funcs = AlohaConnectFactory.GetFenviviaFuncs();
			// Set before the try so the out parameter has a value, 0, on every failure path.
			promoId = 0;
			try
			{
				StoreItems();
				
				// Clearing first keeps entries selected by earlier calls out of this promotion.
				funcs.DeselectAllEntries(_terminal.Id);
				foreach (Entry e in entries)
				{
					funcs.SelectEntry(_terminal.Id, Id, e.Id);
				}

				promoId = funcs.ApplyPromo(_terminal.Id, manager.Id, Id, promo.Id, amount, ident);
			}
			catch (COMException ex)
			{
				// COM failures are written into effRes, and that result is returned by the logging
				// call below.
				AlohaConnectError.HandleExceptionResult("CheckOps.ApplyPromotion", effRes, ex);
			}
			catch (Exception ex)
			{
				AlohaEntities.Debout.WriteException("CheckOps.ApplyPromotion", ex);
				// Non-COM exceptions return a fresh AtgResult built from the exception and skip
				// the return logging.
				return new AtgResult(ex);
			}
			return AlohaEntities.Debout.WriteFunctionReturning(FunctionTracing.Level.Public, "ApplyPromotion", effRes);
		}

		/// <summary>
		/// Same sequence as ApplyPromotion, but every entry in entries is selected with value 0 and
		/// the discount entry is then selected with value 1. The id returned by ApplyPromo is not
		/// kept.
		/// </summary>
		public AtgResult ApplyBOGOPromotion(PromoType promo, Employee manager, double amount, string ident, Entry discount, IList<Entry> entries)
		{
			AlohaEntities.Debout.WriteFunctionStart(FunctionTracing.Level.Public, "ApplyBOGOPromotion",promo,manager,amount,ident,discount,entries);
			var effRes = new AtgResult();
			IFenviviaFuncs17 funcs = AlohaConnectFactory.GetFenviviaFuncs();

			try
			{
				StoreItems();

				funcs.DeselectAllEntries(_terminal.Id);
				foreach (Entry e in entries)
				{
					// Value 0 marks these as the ordinary entries of the promotion.
					funcs.SelectEntryWithValue(_terminal.Id, Id, e.Id, 0);
				}

				//This should be the discount item id
				funcs.SelectEntryWithValue(_terminal.Id, Id, discount.Id, 1);

				funcs.ApplyPromo(_terminal.Id, manager.Id, Id, promo.Id, amount, ident);
			}
			catch (COMException ex)
			{
				AlohaConnectError.HandleExceptionResult("CheckOps.ApplyBOGOPromotion", effRes, ex);
			}
			catch (Exception ex)
			{
				AlohaEntities.Debout.WriteException("CheckOps.ApplyBOGOPromotion", ex);
				return new AtgResult(ex);
			}
			return AlohaEntities.Debout.WriteFunctionReturning(FunctionTracing.Level.Public, "ApplyBOGOPromotion", effRes);
		}

		/// <summary>
		///	Applies the promotion to this check.
		/// Ignores item selection since the fenvivia functions override item selection in the Check object
		/// This version of the promotion accepts UP TO 10 separate item sets, 0-9.
		/// To not use an item id set, pass in null.
		/// </summary>
		/// <returns>
		/// An <see cref="AtgResult"/> object that represents the result of the transaction.
		/// </returns>
		/// <param name="promo">Promotion to be applied</param>
		/// <param name="manager">Manager authorizing the promotion</param>
		/// <param name="amount">Amount of promotion to apply</param>
		/// <param name="ident">Identifier associated with the promotion (coupon code, gift card #, etc.)</param>
		/// <param name="entries0">First list of entries with discount of value 0</param>
		/// <param name="entries1">Second list of entries with discount of value 1</param>
		/// <param name="entries2">Third list of entries with discount of value 2</param>
		/// <param name="entries3">Fourth list of entries with discount of value 3</param>
		/// <param name="entries4">Fifth list of entries with discount of value 4</param>
		/// <param name="entries5">Sixth list of entries with discount of value 5</param>
		/// <param name="entries6">Seventh list of entries with discount of value 6</param>
		/// <param name="entries7">Eighth list of entries with discount of value 7</param>
		/// <param name="entries8">Ninth list of entries with discount of value 8</param>
		/// <param name="entries9">Tenth list of entries with discount of value 9</param>
		public AtgResult ApplyPromotionCombos(PromoType promo, Employee manager, double amount, string ident,
												IList<Entry> entries0,
												IList<Entry> entries1, 
												IList<Entry> entries2, 
												IList<Entry> entries3, 
												IList<Entry> entries4, 
												IList<Entry> entries5, 
												IList<Entry> entries6, 
												IList<Entry> entries7, 
												IList<Entry> entries8, 
												IList<Entry> entries9)
		{
			// Each of the ten lists is selected with the value equal to its position, so entries3
			// gets value 3. A null list is skipped. The entry lists are not passed to the
			// start-of-function log.
			AlohaEntities.Debout.WriteFunctionStart(FunctionTracing.Level.Public, "ApplyPromotionCombos",promo,manager,amount,ident);
			var effRes = new AtgResult();
			IFenviviaFuncs17 funcs = AlohaConnectFactory.GetFenviviaFuncs();
			try
			{
				StoreItems();
				// Clearing first means only the entries in the ten lists below are selected when
				// the promotion is applied.
				funcs.DeselectAllEntries(_terminal.Id);

				// Lists are selected in order from 0 to 9 after the clear and before ApplyPromo.
				SelectWithValue(entries0, 0);
				SelectWithValue(entries1, 1);
				SelectWithValue(entries2, 2);
				SelectWithValue(entries3, 3);
				SelectWithValue(entries4, 4);
				SelectWithValue(entries5, 5);
				SelectWithValue(entries6, 6);
				SelectWithValue(entries7, 7);
				SelectWithValue(entries8, 8);
				SelectWithValue(entries9, 9);
				funcs.ApplyPromo(_terminal.Id, manager.Id, Id, promo.Id, amount, ident);
			}
			catch (COMException ex)
			{
				AlohaConnectError.HandleExceptionResult("CheckOps.ApplyPromotionCombos", effRes, ex);
			}
			catch (Exception ex)
			{
				AlohaEntities.Debout.WriteException("CheckOps.ApplyPromotionCombos", ex);
				return new AtgResult(ex);
			}
			
			return AlohaEntities.Debout.WriteFunctionReturning(FunctionTracing.Level.Public, "ApplyPromotionCombos", effRes);
		}

		/// <summary>
		/// Selects every entry of the list on this check and terminal with the given value. A null
		/// list selects nothing, and an empty list does the same. It fetches its own Fenvivia
		/// function interface.
		/// </summary>
		private void SelectWithValue(IList<Entry> entries, int value)
		{
			AlohaEntities.Debout.WriteFunctionStart(FunctionTracing.Level.Verbose, "SelectWithValue");
		    IFenviviaFuncs17 funcs = AlohaConnectFactory.GetFenviviaFuncs();
			if(entries != null)
				foreach (Entry e in entries)
				{
					funcs.SelectEntryWithValue(_terminal.Id, this.Id, e.Id, value);
				}
			AlohaEntities.Debout.WriteFunctionEnd(FunctionTracing.Level.Verbose,"SelectWithValue");
		}

		/// <summary>
		/// Removes a promotion from this check under the given manager. The promotion id is
		/// narrowed to int; no items are stored and no selection is changed first.
		/// </summary>
		public AtgResult DeletePromotion(CheckPromotion promo, Employee manager)
		{
			AlohaEntities.Debout.WriteFunctionStart(FunctionTracing.Level.Public, "DeletePromotion",promo,manager);
			var effRes = new AtgResult();
			IFenviviaFuncs17 funcs = AlohaConnectFactory.GetFenviviaFuncs();
			try
			{
				funcs.DeletePromo(_terminal.Id, manager.Id, this.Id, (int)promo.Id);
			}
			catch (COMException ex)
			{
				AlohaConnectError.HandleExceptionResult("CheckOps.DeletePromotion", effRes,ex);
			}
			catch (Exception ex)
			{
				AlohaEntities.Debout.WriteException("CheckOps.DeletePromotion", ex);
				return new AtgResult(ex);
			}
			return AlohaEntities.Debout.WriteFunctionReturning(FunctionTracing.Level.Public, "DeletePromotion", effRes);
		}
		#endregion

		#region Get Checks Totals, Subtotals, Taxes, etc...

		/// <summary>
		/// Finds this check's Fenvivia object in the depot and reads its promotions. If the depot
		/// yields no object, First throws before any try block, so the exception reaches the
		/// caller.
		/// </summary>
		internal static IList<CheckPromotion> GetPromotions(int checkId)
		{
			var checkObject = AlohaEntities.Instance.FenviviaDepot.FindObjectFromId(FenviviaDataType.Check, checkId).First();
			return GetPromotions(checkObject, checkId);
		}

		/// <summary>
		/// Returns the first PromoDto whose Id equals promoId cast to uint, for example promoId 5
		/// matches Id 5. A null check, null promo list or empty list returns null, as does a
		/// missing id.
		/// </summary>
		private static PromoDto FindPromoOnCheck(CheckDto check, long promoId)
		{
			if (check == null || check.Promos == null || check.Promos.Count == 0)
			{
				return null;
			}

			foreach (var promo in check.Promos)
			{
				if (promo.Id == (uint)promoId)
				{
					return promo;
				}
			}
			return null;
		}
		/// <summary>
		/// Tries the serializer first; if it is missing or deserialization throws, serializedCheck
		/// stays null and promotions are read from the check object's enumeration. The serialized
		/// path carries each promotion's PackageGroupSize, and the enumeration path leaves it at
		/// its default. Other failures leave whatever promotions were collected before them.
		/// </summary>
		private static IList<CheckPromotion> GetPromotions(FenviviaObject checkObj, int checkId)
		{
			AlohaEntities.Debout.WriteFunctionStart(FunctionTracing.Level.Public, "GetPromotions",checkObj, checkId);
			var list = new List<CheckPromotion>();
			try
			{
				CheckDto serializedCheck = null;
				var serializer = AlohaConnectFactory.GetAlohaData();
				// Without the serializer, serializedCheck stays null and the promotions are read
				// from the check object instead, with no guest count.
				if (serializer == null)
				{
					AlohaEntities.Debout.Write(LogSeverityLevel.Info,"Serialization disabled or not supported; package promo guest count will be 0");
				}
				else
				{
					AlohaEntities.Debout.Write(FunctionTracing.Level.Public, "GetPromotions: Loaded AlohaData interface.");
					try
					{
						// A deserialization error is logged here and not rethrown, so the method
						// can still use the enumeration path.
						serializedCheck = CheckDto.Deserialize(serializer.GetObjectById("Check[Promo]", checkId));
						AlohaEntities.Debout.Write(FunctionTracing.Level.Public, "GetPromotions: Deserialized check {0} correctly.", checkId);
					}
					catch (Exception ex)
					{
						AlohaEntities.Debout.Write(LogSeverityLevel.Error, "Exception in GetPromotions while deserializing check contents.  Guest Count will be 0");
						AlohaEntities.Debout.WriteException("GetPromotions", ex);
					}
					
				}
				
				//get promos
				if (serializedCheck == null)
				{
					// The enumeration path passes no CheckDto, so BuildPromotion skips its
					// group-size lookup.
					foreach (FenviviaObject promoObject in checkObj.GetEnum((int)COMEnums.COMCHECK_PROMOS))
					{
						list.Add(BuildPromotion(promoObject, null));
					}
				}
				else
				foreach (var promo in serializedCheck.Promos)
				{
					// Each serialized promotion is converted directly, including its group size
					// and entry ids.
					CheckPromotion checkPromo = BuildPromotion(promo);
					list.Add(checkPromo);
				}
			}
			catch (COMException ex)
			{
				uint errorCode = (uint)ex.ErrorCode;
				if (errorCode != 0x80040005)
					ex.ErrorCode.ToString("X2");
			}
			catch (Exception ex)
			{
				AlohaEntities.Debout.WriteException("CheckOps.GetPromotions", ex);
				
			}
			return AlohaEntities.Debout.WriteFunctionReturning(FunctionTracing.Level.Public, "GetPromotions", list.AsReadOnly());
		}


		/// <summary>
		/// Copies the promotion fields from a Fenvivia object, resolves its promotion type and
		/// reads its entry ids. When a CheckDto is supplied, the PromoDto with the same Id supplies
		/// PackageGroupSize. Without one, or without a match, the size keeps its default.
		/// </summary>
		private static CheckPromotion BuildPromotion(FenviviaObject promoObject, CheckDto checkWithPromos)
		{
			CheckPromotion checkPromo = new CheckPromotion();

			checkPromo.Amount = promoObject.GetDoubleVal("AMOUNT");
			checkPromo.Id = promoObject.GetLongVal("ID");
			checkPromo.Ident = promoObject.GetStringVal("IDENT");
			checkPromo.MgrNumber = promoObject.GetLongVal("MGR_NUMBER");
			checkPromo.NotRedeemedAmount = promoObject.GetDoubleVal("NR");
			checkPromo.NumItems = promoObject.GetLongVal("NUM_ITEMS");
			checkPromo.Original = promoObject.GetDoubleVal("ORIGINAL");
			// PROMOTION_ID is the promotion type's id, which is different from ID, the id of this
			// promotion on the check.
			int promoId = promoObject.GetLongVal("PROMOTION_ID");
			checkPromo.PromoType = AlohaEntities.Instance.FindPromo(promoId);
			checkPromo.QuickComboLevel = promoObject.GetLongVal("QCOMBO_LEVEL");
			checkPromo.Time = promoObject.GetLongVal("TIME");
			checkPromo.EntryIds = GetInternalItemIds(promoObject, COMEnums.IMAGENUM_PROMO_ITEM_ID);


			if (checkWithPromos != null)
			{
				var promo = FindPromoOnCheck(checkWithPromos, checkPromo.Id);
				if (promo != null)
				{
					AlohaEntities.Debout.Write(FunctionTracing.Level.Public,"Found promoDto for id {0}, setting guest count to {1}", promo.Id, promo.PackageGroupSize);
					checkPromo.PackageGroupSize = (int)promo.PackageGroupSize;
				}
				else
				{
					AlohaEntities.Debout.Write(LogSeverityLevel.Info,"Could not find promo with id {0} on deserialized check.",checkPromo.Id);
				}
			}
		
			return checkPromo;

		}

		
		/// <summary>
		/// Converts a PromoDto into a CheckPromotion. A null PromoDto yields a CheckPromotion with
		/// default values, and that is logged. NumItems is the number of entry ids, and each entry
		/// id is narrowed from uint to int and appended to EntryIds.
		/// </summary>
		private static CheckPromotion BuildPromotion(PromoDto promoObject)
		{
			CheckPromotion checkPromo = new CheckPromotion();

			if (promoObject != null)
			{

				checkPromo.Amount = promoObject.Amount;
				checkPromo.Id = promoObject.Id;
				checkPromo.Ident = promoObject.Identifier;
				checkPromo.MgrNumber = (int) promoObject.ManagerId;
				checkPromo.NotRedeemedAmount = promoObject.NotRedeemed;
				checkPromo.NumItems = promoObject.EntryIds.Count;
				int promoId = (int) promoObject.PromoTypeId;
				checkPromo.PromoType = AlohaEntities.Instance.FindPromo(promoId);
				checkPromo.QuickComboLevel = promoObject.QuickComboLevel;
				checkPromo.Time = (int) promoObject.Time;
				checkPromo.PackageGroupSize = (int)promoObject.PackageGroupSize;
				foreach (uint entryId in promoObject.EntryIds)
				{
					checkPromo.EntryIds.Add((int) entryId);	
				}
				AlohaEntities.Debout.Write("BuildPromotions: Promo added with Id: {0}, Amount {1}, NumItems {2}, Groupsize: {3}, Promo Entry Ids Count :{4}", checkPromo.Id, checkPromo.Amount, checkPromo.NumItems, checkPromo.PackageGroupSize, checkPromo.EntryIds.Count);
			}
			else
			{
				AlohaEntities.Debout.Write(LogSeverityLevel.Info, "Could not find promo on deserialized check.");
			}

			return checkPromo;

		}
		/// <summary>
		/// Reads promotions for this check using its own Fenvivia object.
		/// </summary>
		public IList<CheckPromotion> GetPromotions()
		{
			return GetPromotions(this.GetFenviviaObject(), this.Id);
		}

		public AtgResult GetCheckTotals(out double tax, out double subtotal, out double total)
		{
			return GetCheckTotals(this.Id, out tax, out subtotal, out total);
		}

		/// <summary>
		/// All three outputs are zeroed first, so a failed call reports 0. The total is derived as
		/// subtotal plus tax, for example a subtotal of 10.00 and tax of 0.80 give a total of
		/// 10.80.
		/// </summary>
		internal static AtgResult GetCheckTotals(int checkId, out double tax, out double subtotal, out double total)
		{
			AlohaEntities.Debout.WriteFunctionStart(FunctionTracing.Level.Public, "GetCheckTotals",checkId);
			var effRes = new AtgResult();
			
			subtotal = 0.0;
			tax = 0.0;
			total = 0.0;
			IFenviviaFuncs funcs = AlohaConnectFactory.GetFenviviaFuncs();
			try
			{
				funcs.GetCheckTotal(checkId, out subtotal, out tax);
				total = subtotal + tax;
                AlohaEntities.Debout.Write(FunctionTracing.Level.Verbose, "GetCheckTotals returns subtotal: {0}, tax: {1}, total: {2}", subtotal, tax, total);
			}
			catch (COMException ex)
			{
				AlohaConnectError.HandleExceptionResult("CheckOps.GetCheckTotals", effRes, ex);
			}
			catch (Exception ex)
			{
				AlohaEntities.Debout.WriteException("CheckOps.GetCheckTotals", ex);
				return new AtgResult(ex);
			}
			return AlohaEntities.Debout.WriteFunctionReturning(FunctionTracing.Level.Public,"GetCheckTotals",effRes);
		}
		
		/// <summary>
		/// Reads the balance of this check on this check's terminal.
		/// </summary>
		public AtgResult GetCheckBalance(out double balance)
		{
			return GetCheckBalance(_terminal.Id,this.Id,out balance);
		}

		/// <summary>
		/// balance is 0 when the call fails. The timing is logged on the success and COM-failure
		/// paths; the other-exception path returns before it.
		/// </summary>
		internal static AtgResult GetCheckBalance(int termId, int checkId, out double balance)
		{
            DateTime start = DateTime.Now;
			AlohaEntities.Debout.WriteFunctionStart(FunctionTracing.Level.Public, "CheckOps GetCheckBalance",termId,checkId);
			var effRes = new AtgResult();

			balance = 0.0;
			IFenviviaFuncs funcs = AlohaConnectFactory.GetFenviviaFuncs();
			try
			{
				balance = funcs.GetCheckBalance(termId, checkId);
                AlohaEntities.Debout.Write(FunctionTracing.Level.Verbose, "GetCheckBalance balance == {0}", balance);
			}
			catch (COMException ex)
			{
				AlohaConnectError.HandleExceptionResult("CheckOps.GetCheckBalance", effRes, ex);
			}
			catch (Exception ex)
			{
				AlohaEntities.Debout.WriteException("CheckOps.GetCheckBalance", ex);
				return new AtgResult(ex);
			}
            AlohaEntities.Debout.WriteTiming("CheckOps GetCheckBalance", start);
            return AlohaEntities.Debout.WriteFunctionReturning(FunctionTracing.Level.Public, "CheckOps GetCheckBalance", effRes);
		}

		/// <summary>
		/// Gets a list of all the seats for this check and the balances attached to them.
		/// </summary>
		public IList<Seat> GetCheckSeats()
		{
			// Returns an empty list when the seat API cannot be obtained or it returns no seat
			// data. Otherwise each seat record is copied field by field into a new Seat. An
			// exception is logged and the seats gathered so far are returned.
			AlohaEntities.Debout.WriteFunctionStart(FunctionTracing.Level.Public, "GetCheckSeats");
			var seats = new List<Seat>();
			try
			{
				//The request flow is CheckOps (internal) -> GetCheckData(aka Atg (internal)) -> Aloha seat APIs
				var getCheckData = AlohaConnectFactory.GetARadApi<SybeDorGetCheckData>();
				// A null API means no seat data is available, so the empty list is returned at
				// once.
				if (getCheckData == null)
				{
					AlohaEntities.Debout.Write("CheckOps.GetCheckSeats getCheckData is null");
					return AlohaEntities.Debout.WriteFunctionReturning(FunctionTracing.Level.Public, "GetCheckSeats", seats);
				}
				var getSeatData = getCheckData.AtgGetSeatData(this.Id);
				if (getSeatData == null || getSeatData.Length == 0)
				{
					return AlohaEntities.Debout.WriteFunctionReturning(FunctionTracing.Level.Public, "GetCheckSeats null or empty", seats);
				}
				foreach (var seatData in getSeatData)
				{
					var newSeat = new Seat
					{
						SeatId = seatData.SeatId,
					};
					AlohaEntities.Debout.WriteCustom("Seats","CheckOps.GetCheckOps added SeatId {0} SeatTotal {1} Tax {2}", seatData.SeatId, seatData.SeatSubtotal, seatData.SeatTax);
					newSeat.SeatAdditionalCharge = seatData.SeatAdditionalCharge;
					newSeat.SeatDiscount = seatData.SeatDiscount;
					newSeat.SeatGratuity = seatData.SeatGratuity;
					newSeat.SeatOrderModeCharge = seatData.SeatOrderModeCharge;
					newSeat.SeatSecondaryTax = seatData.SeatSecondaryTax;
					newSeat.SeatSubtotal = seatData.SeatSubtotal;
					newSeat.SeatSurcharge = seatData.SeatSurcharge;
					newSeat.SeatTax = seatData.SeatTax;
					newSeat.SeatTotal = seatData.SeatTotal;
					seats.Add(newSeat);
				}
				AlohaEntities.Debout.WriteCustom("Seats","CheckOps.GetCheckSeats returning {0} Seats", seats.Count);
			}
			catch (Exception ex)
			{
				AlohaEntities.Debout.WriteException("CheckOps.GetCheckSeats",ex);
			}
			
			return AlohaEntities.Debout.WriteFunctionReturning(FunctionTracing.Level.Public, "GetCheckSeats",seats);
		}

		/// <summary>
		/// result is 0 on failure. Every exception, COM or not, becomes a new AtgResult built from
		/// it, so this method does not use HandleExceptionResult as the others do.
		/// </summary>
		public AtgResult CheckCategoryRequirements(out int result)
		{
			AlohaEntities.Debout.WriteFunctionStart(FunctionTracing.Level.Public, "CheckCategoryRequirements");
			var effRes = new AtgResult();
			IFenviviaFuncs16 funcs = AlohaConnectFactory.GetFenviviaFuncs();
			result = 0;
			try
			{
				result = funcs.CheckCategoryRequirements(_terminal.Id, this.Id);
                AlohaEntities.Debout.Write(FunctionTracing.Level.Verbose, "CheckCategoryRequirements result == {0}", result);
			}
			catch (Exception ex)
			{	
				effRes = new AtgResult(ex);
			}
			return AlohaEntities.Debout.WriteFunctionReturning(FunctionTracing.Level.Public, "CheckCategoryRequirements",effRes);
		}
		#endregion


		#region Apply Payment
		/// <summary>
		/// Changes amount only when the tender has a surcharge with a positive amount. The terminal
		/// computes the surcharge for the given amount and it is added in place, for example 20.00
		/// with a computed surcharge of 0.60 becomes 20.60.
		/// </summary>
		private void ApplyTenderSurcharge(Tender tender, ref double amount)
		{
			if (tender.Surcharge != null && tender.Surcharge.Amount > 0)
			{
				double surchargeAmount;
				this._terminal.GetTenderSurcharge(tender.Id, amount, out surchargeAmount);
				amount += surchargeAmount;
			}
		}

		/// <summary>
		/// Overload with no manager, so no override authorization is sent.
		/// </summary>
		public AtgResult ApplyPayment(Tender tend, double amount, double tip, string cardId, string expirationDate, string trackInfo, string authorizationCode, out Payment payment)
		{
			return ApplyPayment(null, tend, amount, tip, cardId, expirationDate, trackInfo, authorizationCode,
			                    out payment);
		}

		//Server requires passing in manager ID or magcard before applying payment.  Client should check isAuthorized and prompt for manager and call this if not authorized.
		private void AuthorizeManager(IFenviviaFuncs17 funcs, ManagerInfo managerInfo)
		{
			// With no manager info nothing is sent. A password takes precedence over a magcard,
			// and whichever is not used is sent as an empty string.
			if (managerInfo != null)
			{
				AlohaEntities.Debout.Write("Passing Manager override");
				var password = string.Empty;
				var magcard = string.Empty;
				int empId = managerInfo.Id;
				if (!string.IsNullOrEmpty(managerInfo.Password))
				{
					string maybeEmpId;
					// The password is split into an optional employee id part and the password
					// itself. The id part is used only when managerInfo.Id is 0, so Id 0 with an
					// id part of 123 sends 123. Convert.ToInt32 throws on non-numeric text, and
					// that exception reaches the caller's catch.
					TerminalOps.SplitEmployeePassword(managerInfo.Password, out maybeEmpId, out password);
					if (!string.IsNullOrEmpty(maybeEmpId) && empId == 0)
					{
						empId = Convert.ToInt32(maybeEmpId);
					}
					// The password and magcard are masked before they are logged.
					AlohaEntities.Debout.Write("password == {0}", Utils.MaskCardTrack(password));
				} 
				else if (!string.IsNullOrEmpty(managerInfo.Magcard))
				{
					magcard = managerInfo.Magcard;
					AlohaEntities.Debout.Write("magcard == {0}", Utils.MaskCardTrack(magcard));
				}
				AlohaEntities.Debout.Write("empId == {0}", empId);
				funcs.AuthorizeOverrideMgr(_terminal.Id, empId, password, magcard);
			}
		}

		/// <summary>
		/// Authorizes the optional manager, applies the payment and looks up the new Payment by its
		/// returned id. It then starts a thread that polls for completion and returns without
		/// waiting for that thread. The card id, track data and authorization code are masked in
		/// the log, and payment stays null when any step fails.
		/// </summary>
		public AtgResult ApplyPayment(ManagerInfo managerInfo, Tender tend, double amount, double tip, string cardId, string expirationDate, string trackInfo, string authorizationCode, out Payment payment)
		{
			AlohaEntities.Debout.WriteFunctionStart(FunctionTracing.Level.Public, "ApplyPayment(tender)",managerInfo, tend, amount, tip, Utils.MaskCardTrack(cardId),
			                                        expirationDate, Utils.MaskCardTrack(trackInfo), Utils.MaskCardTrack(authorizationCode));
			var effRes = new AtgResult();
			IFenviviaFuncs17 funcs = AlohaConnectFactory.GetFenviviaFuncs();
			// Fetched on every call but used only for gift card tenders.
			var upi = AlohaConnectFactory.GetUpiFohUtil();
			payment = null;
			try
			{
				AuthorizeManager(funcs, managerInfo);
				int paymentId;
				
				// Gift card tenders go through the UPI interface and every other tender goes
				// through the Fenvivia functions. Only the Fenvivia path passes authorizationCode.
				if (tend.GiftCard)
				{
					if (upi == null)
					{
						// A gift card tender without the UPI interface fails here; the general
						// catch below turns this into the returned AtgResult.
						throw new Exception("IUpiFohUtil interface not found, Fenvivia version is wrong!");
					}
					paymentId = upi.ApplyGiftCardPayment(_terminal.Id, Id, tend.Id, amount, tip, cardId, expirationDate, trackInfo);
				}
				else
				{
					AlohaEntities.Debout.Write("Going to apply payment for Fenvivia");
					paymentId = funcs.ApplyPayment(_terminal.Id, Id, tend.Id, amount, tip, cardId, expirationDate, trackInfo, authorizationCode);
					AlohaEntities.Debout.Write("The paymentId is {0}", paymentId);
				}

				// Re-reads all payments of the check to find the one just created.
				payment = FindPayment(paymentId); 
				// PollPaymentComplete runs on a separate thread and receives the payment id as its
				// start argument.
				Thread watcher = new Thread(PollPaymentComplete);
				watcher.Start(paymentId);
			}
			catch (COMException ex)
			{
				AlohaConnectError.HandleExceptionResult("CheckOps.ApplyPayment(tender)", effRes, ex);
			}
			catch (Exception ex)
			{
				AlohaEntities.Debout.WriteException("CheckOps.ApplyPayment(tender)", ex);
				return new AtgResult(ex);
			}
			return AlohaEntities.Debout.WriteFunctionReturning(FunctionTracing.Level.Public, "ApplyPayment(tender)", effRes);
		}

		/// <summary>
		/// Overload with no manager that also passes a zip code to ApplyPaymentEx.
		/// </summary>
		public AtgResult ApplyPaymentEx(Tender tend, double amount, double tip, string cardId, string expirationDate, string trackInfo, string authorizationCode, string zipCode, out Payment payment)
		{
			return ApplyPaymentEx(null, tend, amount, tip, cardId, expirationDate, trackInfo, authorizationCode, zipCode, out payment);
		}

		#endregion
	}
}
