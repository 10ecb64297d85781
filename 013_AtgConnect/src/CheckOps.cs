/*
 * Wraps one check on one terminal of the point-of-sale interface. Its read-only properties pull
 * check fields from the check object on each access, and GetEntries rebuilds the flat entry list
 * as a tree of items with nested modifiers. The add methods call BeginItem or BeginPivotSeatItem,
 * then AddModifiers recursively, then EndItem in a finally block, so a begun item is closed even
 * when a modifier fails. The order methods first set which entries are selected on the terminal
 * and then call OrderItems, so selection is terminal-wide state that they reset before ordering.
 * Add and order failures come back inside an AtgResult rather than as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using AlohaFOHLib;
using TelteBex;
using COMEnums = TelteBex.COMEnums;
using AtgConnect.Helpers;

namespace AtgConnect
{
    internal partial class CheckOps : OpsBase, ICheckOps, ISaveTransData, IOpsBase
    {
        private const int MAX_OBJECT_ATTRIBUTE_NAME = 12;
        private const int MAX_OBJECT_ATTRIBUTE_VALUE = 40;
        private const int PAYMENT_COMPLETE_WAIT_TIME = 300;
        private const int PAYMENT_COMPLETE_SANITY = 40000;
        private const double MAKE_FENVIVIA_FIND_THE_PRICE = -999999999.0;

        /// <summary>
        /// Read from the "AtgConnect" settings entry in the constructor; stays false when that
        /// entry is absent or lacks the key.
        /// </summary>
        private bool _bUseFastObjectAttribute;

        /// <summary>
        /// Terminal this check is worked on; its Id is the first argument of every terminal call
        /// made by the instance methods.
        /// </summary>
        internal TerminalOps _terminal;

        private PaymentCompleteDel _paymentComplete;
        private Payment _paymentResult;
        private PaymentDeleteCompleteDel _paymentDeleteComplete;
        private static int newPrinterId;
        private AutoResetEvent _printToPrinter;
        private string _printXmlstring;
        private AutoResetEvent _printEv;

        /// <summary>
        /// Base id is this check's id under the checks object type. The settings lookup runs once
        /// per instance, so a later settings change does not reach an existing object.
        /// </summary>
        public CheckOps(int id, TerminalOps term)
            : base(id, COMEnums.INTERNAL_CHECKS)
        {
            _terminal = term;

            // Guarding with ContainsSettingKey keeps GetSettingByKey from being asked for a
            // missing entry; without the entry the flag keeps its default of false.
            if (AtgSettings.Instance.ContainsSettingKey("AtgConnect"))
            {
                _bUseFastObjectAttribute = AtgSettings.Instance.GetSettingByKey("AtgConnect").GetBoolValue("UseFastObjectAttribute", false);
            }
        }

        /// <summary>
        /// Initializes the RAD interface for this check's terminal. Any exception is logged and
        /// swallowed, so a caller cannot tell success from failure except through the log.
        /// </summary>
        private void InitRad()
        {
            AlohaEntities.Debout.WriteFunctionStart(2, "InitRad");
            try
            {
                AlohaFOHLib.IARadRit rit = AlohaConnectFactory.GetARadApi<AlohaFOHLib.IARadRit>();
                rit.InitializeRIT(_terminal.Id);
                AlohaEntities.Debout.Write(2, "Initialized RAD for term {0}", _terminal.Id);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("InitRad", ex);
            }
            AlohaEntities.Debout.WriteFunctionEnd(2, "InitRad");
        }

        /// <summary>
        /// Each property reads the check object afresh on every get, with no caching, so two reads
        /// can differ if the check changes in between. Boolean properties are true only when the
        /// stored value is exactly 1; any other nonzero value reads as false.
        /// </summary>
        public int TippableShift { get { return this.GetFenviviaObject().GetLongVal("TIPPABLE_SHIFT"); } }
        public int Shift { get { return this.GetFenviviaObject().GetLongVal("SHIFT"); } }
        public Boolean Training { get { return this.GetFenviviaObject().GetLongVal("TRAINING") == 1; } }
        public int Period { get { return this.GetFenviviaObject().GetLongVal("PERIOD"); } }
        public int RevenueId { get { return this.GetFenviviaObject().GetLongVal("REV_ID"); } }
        public int OccasionId { get { return this.GetFenviviaObject().GetLongVal("OCCASION_ID"); } }
        public int Number { get { return this.GetFenviviaObject().GetLongVal("NUMBER"); } }
        public bool Closed { get { return this.GetFenviviaObject().GetLongVal("CLOSED") == 1; } }
        public double Subtotal { get { return this.GetFenviviaObject().GetDoubleVal("SUBTOTAL"); } }
        public double Tax { get { return this.GetFenviviaObject().GetDoubleVal("TAX"); } }
        public int OpenTime { get { return this.GetFenviviaObject().GetLongVal("OPENTIME"); } }
        public int BeginTime { get { return this.GetFenviviaObject().GetLongVal("BEGINTIME"); } }
        public int CloseTime { get { return this.GetFenviviaObject().GetLongVal("CLOSETIME"); } }
        public int FirstOrderTime { get { return this.GetFenviviaObject().GetLongVal("FIRSTORDERTIME"); } }
        public int LastOrderTime { get { return this.GetFenviviaObject().GetLongVal("LASTORDERTIME"); } }
        public int FirstPaymentTime { get { return this.GetFenviviaObject().GetLongVal("FIRSTPAYMENTTIME"); } }
        public int Lastpaymenttime { get { return this.GetFenviviaObject().GetLongVal("LASTPAYMENTTIME"); } }
        public int Firstbumptime { get { return this.GetFenviviaObject().GetLongVal("FIRSTBUMPTIME"); } }
        public int Lastbumptime { get { return this.GetFenviviaObject().GetLongVal("LASTBUMPTIME"); } }
        public int Deliveryouttime { get { return this.GetFenviviaObject().GetLongVal("DELIVERYOUTTIME"); } }
        public int DeliveredTime { get { return this.GetFenviviaObject().GetLongVal("DELIVEREDTIME"); } }
        public int FirstEntryNumber { get { return this.GetFenviviaObject().GetLongVal("FIRST_ENTRY_NUMBER"); } }
        public bool Printed { get { return this.GetFenviviaObject().GetLongVal("PRINTED") == 1; } }
        /// <summary>
        /// True only for a strictly positive amount, so a zero or negative gratuity reads as no
        /// gratuity.
        /// </summary>
        public bool Gratuity { get { return GratuityAmount > 0; } }
        public double GratuityAmount { get { return this.GetFenviviaObject().GetDoubleVal("GRATUITY_AMOUNT"); } }
        public double GratuityTax { get { return this.GetFenviviaObject().GetDoubleVal("GRATUITY_TAX"); } }
        public bool TaxExempt { get { return this.GetFenviviaObject().GetLongVal("TAX_EXEMPT") == 1; } }
        public string TaxNumber { get { return this.GetFenviviaObject().GetStringVal("TAX_NUMBER"); } }
        public int Guests { get { return this.GetFenviviaObject().GetLongVal("GUESTS"); } }
        public int SurveyTableId { get { return this.GetFenviviaObject().GetLongVal("SURVEY_TABLE_ID"); } }
        public double Fdtotal { get { return this.GetFenviviaObject().GetDoubleVal("FDTOTAL"); } }
        public bool Adjusted { get { return this.GetFenviviaObject().GetLongVal("ADJUSTED") == 1; } }
        public int OrderMode { get { return this.GetFenviviaObject().GetLongVal("ORDERMODE"); } }
        public bool AskedForGuestCount { get { return this.GetFenviviaObject().GetLongVal("ASKEDFORGUESTCOUNT") == 1; } }
        public bool Reclaimed { get { return this.GetFenviviaObject().GetLongVal("RECLAIMED") == 1; } }
        public int DeliveryCustomerId { get { return this.GetFenviviaObject().GetLongVal("DELIVERY_CUSTOMER_ID"); } }
        public bool Refund { get { return this.GetFenviviaObject().GetLongVal("REFUND") == 1; } }
        public int TableId { get { return this.GetFenviviaObject().GetLongVal("TABLE_ID"); } }
        public bool DeferredStoreItems { get { return this.GetFenviviaObject().GetLongVal("DEFERREDSTOREITEMS") == 1; } }
        public int ServerCheckoutNumber { get { return this.GetFenviviaObject().GetLongVal("SERVERCHECKOUTNUM"); } }
        public int CashierCheckoutNumber { get { return this.GetFenviviaObject().GetLongVal("CASHIERCHECKOUTNUM"); } }
        public int Reason { get { return this.GetFenviviaObject().GetLongVal("REASON"); } }
        public bool ApplyModeCharge { get { return this.GetFenviviaObject().GetLongVal("APPLYMODECHARGE") == 1; } }
        public int TerminalId { get { return this.GetFenviviaObject().GetLongVal("TERMINALID"); } }
        public int Perpetualcheckcounter { get { return this.GetFenviviaObject().GetLongVal("PERPETUALCHECKCOUNTER"); } }
        public double RoundingAdjustment { get { return this.GetFenviviaObject().GetDoubleVal("ROUNDINGADJUSTMENT"); } }
        public int OrderAttribute { get { return this.GetFenviviaObject().GetLongVal("ORDERATTRIBUTE"); } }
        public int CheckoutNumber { get { return this.GetFenviviaObject().GetLongVal("CHECKOUTNUMBER"); } }
        public bool Needtogrind { get { return this.GetFenviviaObject().GetLongVal("NEEDTOGRIND") == 1; } }
        public int Statusmask { get { return this.GetFenviviaObject().GetLongVal("STATUSMASK"); } }
        public double DriverFee { get { return this.GetFenviviaObject().GetDoubleVal("DRIVERFEE"); } }
        public string PromiseTime { get { return this.GetFenviviaObject().GetStringVal("PROMISETIME"); } }
        public bool ChangeToCashCard { get { return this.GetFenviviaObject().GetLongVal("CHANGETOCASHCARD") == 1; } }


        /// <summary>
        /// Two lookups: TableId is read from the check, then that id is used to fetch the table
        /// object, whose TABLEDEF_ID is returned.
        /// </summary>
        public int TableDefId { get { return this.GetOtherFenviviaObject(COMEnums.INTERNAL_TABLES, TableId).GetLongVal("TABLEDEF_ID"); } }

        /// <summary>
        /// Alive for exactly as long as the base object has not been disposed.
        /// </summary>
        public bool IsAlive { get { return !Disposed; } }

        /// <summary>
        /// The check total from GetCheckTotals plus the gratuity amount; subtotal and tax come back
        /// from that call but are not used. For example, a total of 25.00 with a gratuity of 4.50
        /// gives 29.50. Every read also writes a log line.
        /// </summary>
        public double CompleteTotal
        {
            get
            {
                double subtotal, tax, total;
                this.GetCheckTotals(out subtotal, out tax, out total);
                var gratuity = GratuityAmount;
                var theTotal = total + gratuity;
                AlohaEntities.Debout.Write("CompleteTotal total: {0}, gratuityAmount: {1}, complete: {2} ",
                    total, gratuity, theTotal);
                return theTotal;
            }
        }

        public string DeliveryStatus { get { return this.GetFenviviaObject().GetStringVal("DELIVERYSTATUS"); } }

        /// <summary>
        /// Fetches the entry tree for this check on this check's terminal; each call makes a new
        /// round trip and builds new Entry objects.
        /// </summary>
        public IList<Entry> GetEntries()
        {
            return GetEntries(_terminal.Id, Id);
        }

        /// <summary>
        /// Turns the flat entry array, where each entry carries a nesting Level, into a tree:
        /// top-level entries go in the returned list and each deeper entry goes into the Modifiers
        /// list of the entry above it. A COM error is swallowed silently and any other exception is
        /// logged. Either way the list holds whatever was built before the failure, so callers can
        /// get a partial tree rather than an error.
        /// </summary>
        internal static IList<Entry> GetEntries(int termId, int checkId)
        {
            List<Entry> entries = new List<Entry>();
            AlohaEntities.Debout.WriteFunctionStart(2, "GetEntries", termId, checkId);
            try
            {
                // The factory result is cast with as, so an interface that lacks the level-23
                // functions yields null here; the resulting exception lands in the general catch
                // and an empty list comes back.
                IARadFenviviaFuncs23 funcs = AlohaConnectFactory.GetARadApi() as IARadFenviviaFuncs23;
                ICheckEntryNewEx[] fenviviaEntries = funcs.GetCheckEntriesNewEx(termId, checkId);
                // A null array from the interface means the check has no entries to report; the
                // empty root list is returned.
                if (fenviviaEntries == null)
                {
                    AlohaEntities.Debout.Write(LogSeverityLevel.Information, "fenviviaEntries is null, returning empty list");
                    return entries;
                }
                if (fenviviaEntries.Length < 0)
                {
                    AlohaEntities.Debout.Write(LogSeverityLevel.Information, "fenviviaEntries has no entries, returning empty list");
                    return entries;
                }
                // curLevel is the Level of the list on top of entryStack. The stack starts with
                // the root list at level 0, so entries with Level 0 land directly in the returned
                // list.
                uint curLevel = 0;
                Stack<IList<Entry>> entryStack = new Stack<IList<Entry>>();
                entryStack.Push(entries);

                Entry lastEntry = null;
                Entry parent = null;
                Entry entry;
                foreach (var fenviviaEntry in fenviviaEntries)
                {
                    entry = new Entry();
                    entry.Id = fenviviaEntry.entryIdEx;
                    entry.Type = fenviviaEntry.entryTypeEx;
                    entry.Mode = fenviviaEntry.modeEx;
                    entry.Quantity = fenviviaEntry.quantityEx;
                    entry.Level = fenviviaEntry.levelEx;
                    entry.Selected = fenviviaEntry.selectedEx != 0;
                    entry.Seat = fenviviaEntry.seatEx;
                    entry.Period = fenviviaEntry.periodEx;
                    entry.TaxId = fenviviaEntry.tax_idEx;
                    // ModCode is the code object looked up from the raw value, while ModifierCode
                    // below keeps the raw value as received.
                    entry.ModCode = AlohaEntities.Instance.FindModifierCode((int)fenviviaEntry.mod_codeEx);
                    entry.Menu = fenviviaEntry.menuEx;
                    entry.RevId = fenviviaEntry.rev_idEx;
                    entry.Origin = fenviviaEntry.originEx;
                    entry.Price = fenviviaEntry.priceEx;
                    entry.Oprice = fenviviaEntry.opriceEx;
                    entry.Changed = fenviviaEntry.changedEx != 0;
                    entry.DispName = fenviviaEntry.displayNameEx;
                    entry.DispLongname = fenviviaEntry.longDisplayNameEx;
                    entry.ApplyItmQtyToMods = fenviviaEntry.bApplyItmQtyToModsEx != 0;
                    entry.ExcludeFromDiscount = fenviviaEntry.bExcludeFromDiscountEx != 0;
                    entry.IsEntryQualifiedInQC = fenviviaEntry.bIsEntryQualifiedInQCEx != 0;
                    entry.IsPLU = fenviviaEntry.bIsPLUEx != 0;
                    entry.ManualWtUnitPrice = fenviviaEntry.bManualWtUnitPriceEx != 0;
                    entry.ModifierOverride = fenviviaEntry.bModifierOverrideEx != 0;
                    entry.PrintedOnHardCheck = fenviviaEntry.bPrintedOnHardCheckEx != 0;
                    entry.PrintedVoidOnHardCheck = fenviviaEntry.bPrintedVoidOnHardCheckEx != 0;
                    entry.Refill = fenviviaEntry.bRefillEx != 0;
                    entry.CashcardAlreadySold = fenviviaEntry.cashcard_already_soldEx;
                    entry.EntryExemptInclusiveTaxable = fenviviaEntry.dEntryExemptInclusiveTaxableEx;
                    entry.EntryInclusiveTax = fenviviaEntry.dEntryInclusiveTaxEx;
                    entry.ModAmts = fenviviaEntry.dModAmtsEx;
                    entry.Entry_disc = fenviviaEntry.entry_discEx;
                    entry.Entry_inc_gst = fenviviaEntry.entry_inc_gstEx;
                    entry.Entry_surcharge_disc = fenviviaEntry.entry_surcharge_discEx;
                    entry.Entry_surcharge_units = fenviviaEntry.entry_surcharge_unitsEx;
                    entry.Entry_surcharge = fenviviaEntry.entry_surchargeEx;
                    entry.ExemptIncTaxId = fenviviaEntry.ExemptIncTaxIdEx;
                    entry.Amt = fenviviaEntry.fAmtEx;
                    entry.OAmt = fenviviaEntry.fOAmtEx;
                    entry.OriginalOPriceBeforePackagePromo = fenviviaEntry.fOriginalOPriceBeforePackagePromoEx;
                    entry.OriginalPriceBeforePackagePromo = fenviviaEntry.fOriginalPriceBeforePackagePromoEx;
                    entry.OTaxableAmt = fenviviaEntry.fOTaxableAmtEx;
                    entry.TaxableAmt = fenviviaEntry.fTaxableAmtEx;
                    entry.MenuItemId = fenviviaEntry.menuItemIdEx;
                    entry.ModChanged = fenviviaEntry.mod_changedEx != 0;
                    entry.ModGroupIdx = fenviviaEntry.modifierGroupIdEx;
                    entry.ModifierCode = fenviviaEntry.modifierCodeEx;
                    entry.AutoSendOrderMode = fenviviaEntry.nAutoSendOrderModeEx;
                    entry.CourseNumber = fenviviaEntry.nCourseNumberEx;
                    entry.ModeOfRefillOnHold = fenviviaEntry.nModeOfRefillOnHoldEx;
                    entry.PlacedOnHoldCount = fenviviaEntry.nPlacedOnHoldCountEx;
                    entry.RefillCount = fenviviaEntry.nRefillCountEx;
                    entry.OriginalId = fenviviaEntry.original_idEx;
                    entry.PrintRefillCount = fenviviaEntry.printRefillCountEx;
                    entry.PromoRealId = fenviviaEntry.promo_real_idEx;
                    entry.Routing = fenviviaEntry.routingEx;
                    entry.Split = fenviviaEntry.splitEx != 0;
                    entry.TermId = fenviviaEntry.term_idEx;
                    entry.Units = fenviviaEntry.unitsEx;
                    entry.XPrice = fenviviaEntry.xpriceEx;
                    // A failed item lookup leaves Itemdata null. FindModiferGroupId then returns 0
                    // for that entry and for any modifier beneath it, instead of the whole build
                    // stopping.
                    try
                    {
                        entry.Itemdata = AlohaEntities.Instance.FindItem(fenviviaEntry.itemIdEx);
                    }
                    catch (Exception)
                    {
                        //do nothing
                    }
                    AlohaEntities.Debout.Write(2, "entry == {0}", entry);
                    AlohaEntities.Debout.Write(2, "entry.Level == {0}, curLevel == {1}", entry.Level, curLevel);
                    // Same level as the previous entry: it is a sibling, so it joins the current
                    // list and keeps the current parent.
                    if (entry.Level == curLevel)
                    {
                        AlohaEntities.Debout.Write(2, "entry.Level == curLevel");
                        entryStack.Peek().Add(entry);
                        entry.Parent = parent;
                        lastEntry = entry;
                        entry.ModifierGroupId = FindModiferGroupId(parent, entry, fenviviaEntry.modifierGroupIdEx);
                    }
                    else if (entry.Level > curLevel)
                    {
                        AlohaEntities.Debout.Write(2, "entry.Level > curLevel");
                        // One level deeper: the previous entry becomes the parent and its
                        // Modifiers list becomes the current list. For levels 0,1,1,2 the first
                        // Level 1 entry opens item A's Modifiers, the second joins it, and the
                        // Level 2 entry opens the second modifier's Modifiers.
                        parent = lastEntry;
                        curLevel = entry.Level;
                        entryStack.Push(lastEntry.Modifiers);
                        entry.Parent = parent;
                        entryStack.Peek().Add(entry);
                        lastEntry = entry;
                        entry.ModifierGroupId = FindModiferGroupId(parent, entry, fenviviaEntry.modifierGroupIdEx);
                    }
                    else
                    {
                        AlohaEntities.Debout.Write(2, "entry.Level < curLevel");
                        // Pops one list per level until the top list matches the entry's Level.
                        // Because each push above happens once per step down, this relies on each
                        // deeper entry being exactly one Level below the entry before it.
                        while (curLevel != entry.Level)
                        {
                            curLevel--;
                            entryStack.Pop();
                        }
                        IList<Entry> levelList = entryStack.Peek();
                        AlohaEntities.Debout.Write(2, "Entry we are checking for parent: {0}",
                            levelList[levelList.Count - 1]);
                        // The new entry shares its parent with the entry currently last in that
                        // list, its nearest earlier sibling. For levels 0,1,2,0 the final entry
                        // pops back to the root list, finds the first item there whose Parent is
                        // null, and so is added as a top-level entry with no parent.
                        parent = levelList[levelList.Count - 1].Parent;
                        entry.Parent = parent;
                        levelList.Add(entry);
                        lastEntry = entry;
                        entry.ModifierGroupId = FindModiferGroupId(parent, entry, fenviviaEntry.modifierGroupIdEx);
                    }
                }
            }
            catch (COMException)
            {
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("CheckOps.GetEntries", ex);
            }
            finally
            {
                AlohaEntities.Debout.WriteFunctionReturning<List<Entry>>(2, "GetEntries", entries);
            }
            return entries;
        }

        /// <summary>
        /// Chooses the modifier group id to record for child. It is 0 for top-level entries and
        /// whenever item data is missing. It is the suggested id when the parent item's
        /// ModifierGroups contain a group with that id. Otherwise it is the first exception group
        /// whose items include the child's item, or 0. For example, with a suggested 12 and parent
        /// groups 10 and 12 the result is 12; if the parent has only group 10 and the child's item
        /// is in exception group 3, the result is 3.
        /// </summary>
        private static int FindModiferGroupId(Entry parent, Entry child, uint _modGroupId)
        {
            int modGroupId = (int)_modGroupId;
            AlohaEntities.Debout.WriteFunctionStart(2, "FindModiferGroupId", parent, child);
            try
            {
                // A null parent means the entry is top level, so there is no group to resolve.
                if (parent == null)
                {
                    AlohaEntities.Debout.Write(2, "parent == null, return 0");
                    return 0;
                }
                if (parent.Itemdata == null)
                {
                    AlohaEntities.Debout.Write(2, "parent.Itemdata == null, return 0");
                    return 0;
                }
                if (parent.Itemdata.ItemModifierGroups == null)
                {
                    AlohaEntities.Debout.Write(2, "parent.Itemdata.ItemModifierGroups == null, return 0");
                    return 0;
                }
                // A child without item data cannot be matched against exception group items, so it
                // is given 0 here before any search.
                if (child.Itemdata == null)
                {
                    AlohaEntities.Debout.Write("Child.Itemdata == null, Special Modifier found");
                    return 0;
                }
                AlohaEntities.Debout.Write(2, "child.ModGroupIdx == {0}, suggested modGroupId == {1}",
                    child.ModGroupIdx, modGroupId);
                foreach (ModifierGroup modGroup in parent.Itemdata.ModifierGroups)
                {
                    if (modGroup.Id == modGroupId)
                    {
                        AlohaEntities.Debout.Write(2, "modGroup.Id == {0} found, returning", modGroupId);
                        return modGroupId;
                    }
                }
                AlohaEntities.Debout.Write(2, "Searching Special Modifiers");
                // Exception groups are searched in their stored order, and the first group holding
                // the child's item id wins, even if a later group also holds it.
                foreach (ModifierGroup modGroup in AlohaEntities.Instance.ExceptionGroups)
                {
                    foreach (ModifierItem item in modGroup.ModifierItems)
                    {
                        if (item.ItemId == child.Itemdata.Id)
                        {
                            AlohaEntities.Debout.Write(2, "Found ExceptionGroup Id {0}", modGroup.Id);
                            return modGroup.Id;
                        }
                    }
                }

                AlohaEntities.Debout.Write(LogSeverityLevel.Information, "child.ModGroupIdx {0} out of bounds",
                    child.ModGroupIdx);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("FindModiferGroupId", ex);
            }
            // Reached both when no group matched and after a logged exception, so 0 does not by
            // itself tell the two cases apart.
            AlohaEntities.Debout.Write(2, "none found or exception called, return 0");
            return 0;
        }

        /// <summary>
        /// Searches only the top-level entries of a freshly fetched tree; ids of modifiers nested
        /// in Modifiers lists are not matched and give null. Each call fetches and rebuilds the
        /// whole entry list.
        /// </summary>
        public Entry FindEntry(int entryId)
        {
            foreach (Entry entry in GetEntries())
            {
                if (entry.Id == entryId)
                    return entry;
            }
            return null;
        }

        /// <summary>
        /// These overloads pass MAKE_FENVIVIA_FIND_THE_PRICE as the price instead of a real amount when
        /// the caller gives none. AddModifiers uses the same value for modifiers whose PriceMethod
        /// is 0.
        /// </summary>
        public AtgResult AddItem(Item item, out int entryAdded)
        {
            return AddOpenItem(item, String.Empty, MAKE_FENVIVIA_FIND_THE_PRICE, out entryAdded);
        }

        public AtgResult AddItem(Item item, IList<ModifierItem> modifiers, out int entryAdded)
        {
            return AddOpenItem(item, modifiers, String.Empty, MAKE_FENVIVIA_FIND_THE_PRICE, out entryAdded);
        }

        public AtgResult AddItem(Item item, int seatNumber, out int entryAdded)
        {
            // Unlike the other two overloads, this one goes through the seat variant, which calls
            // BeginPivotSeatItem and places the item on seatNumber.
            return AddOpenItem(item, String.Empty, MAKE_FENVIVIA_FIND_THE_PRICE, seatNumber, out entryAdded);
        }

        /// <summary>
        /// Modifiers must be added between BeginItem and EndItem, using the entry id that BeginItem
        /// returns as their parent. EndItem runs even if a modifier step throws, so the begun item
        /// is closed. entryAdded may then already hold the new id even though the result reports
        /// failure. COM errors are recorded in the returned result, and other exceptions return a
        /// new failed result.
        /// </summary>
        public AtgResult AddOpenItem(Item item, string name, double price, out int entryAdded)
        {
            AlohaEntities.Debout.WriteFunctionStart(FunctionTracing.Level.Public, "AddOpenItem", item, name, price);
            AtgResult res = new AtgResult();
            // Obtained outside the try block, so a failure in the factory itself reaches the
            // caller as an exception rather than as a failed result.
            IFenviviaFuncs17 funcs = AlohaConnectFactory.GetFenviviaFuncs();
            entryAdded = 0;
            try
            {
                // entryAdded is set as soon as BeginItem returns, so it already holds the new id
                // if a later modifier step fails.
                int entry = funcs.BeginItem(_terminal.Id, Id, (int)item.Id, name, price);
                entryAdded = entry;
                try
                {
                    // This overload adds the modifiers carried on item itself; the overload that
                    // takes a modifiers list uses that list and ignores item.Modifiers.
                    AddModifiers(funcs, entryAdded, item.Modifiers);
                }
                finally
                {
                    funcs.EndItem(_terminal.Id);
                }
            }
            catch (COMException comex)
            {
                // A COM error fills in res and falls through to the traced return below; other
                // exceptions return early with a new result and skip that trace.
                AlohaConnectError.HandleExceptionResult("CheckOps.AddOpenItem", res, comex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("CheckOps.AddOpenItem", ex);
                return new AtgResult(ex);
            }
            return AlohaEntities.Debout.WriteFunctionReturning<AtgResult>(FunctionTracing.Level.Public, "AddOpenItem", res);
        }

        public AtgResult AddOpenItem(Item item, IList<ModifierItem> modifiers, string name, double price, out int entryAdded)
        {
            AlohaEntities.Debout.WriteFunctionStart(FunctionTracing.Level.Public, "AddOpenItem(modifiers)", item, name, price);
            AtgResult res = new AtgResult();
            IFenviviaFuncs17 funcs = AlohaConnectFactory.GetFenviviaFuncs();
            entryAdded = 0;
            try
            {
                int entry = funcs.BeginItem(_terminal.Id, Id, (int)item.Id, name, price);
                entryAdded = entry;
                try
                {
                    // The explicit modifiers list is used here instead of item.Modifiers; a null
                    // list adds no modifiers.
                    AddModifiers(funcs, entryAdded, modifiers);
                }
                finally
                {
                    funcs.EndItem(_terminal.Id);
                }
            }
            catch (COMException comex)
            {
                AlohaConnectError.HandleExceptionResult("CheckOps.AddOpenItem", res, comex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("CheckOps.AddOpenItem", ex);
                return new AtgResult(ex);
            }
            return AlohaEntities.Debout.WriteFunctionReturning<AtgResult>(FunctionTracing.Level.Public, "AddOpenItem(modifiers)", res);
        }

        public AtgResult AddOpenItem(Item item, string name, double price, int seatNumber, out int entryAdded)
        {
            AlohaEntities.Debout.WriteFunctionStart(FunctionTracing.Level.Public, "AddOpenItem(seat)", item, name, price, seatNumber);
            AtgResult res = new AtgResult();
            IFenviviaFuncs17 funcs = AlohaConnectFactory.GetFenviviaFuncs();
            entryAdded = 0;
            try
            {
                // Same begin, modifier and EndItem order as the other overloads, but the item is
                // started through BeginPivotSeatItem so it lands on the given seat.
                int entry = funcs.BeginPivotSeatItem(_terminal.Id, Id, (int)item.Id, name, price, seatNumber);
                entryAdded = entry;
                try
                {
                    AddModifiers(funcs, entryAdded, item.Modifiers);
                }
                finally
                {
                    funcs.EndItem(_terminal.Id);
                }
            }
            catch (COMException comex)
            {
                AlohaConnectError.HandleExceptionResult("CheckOps.AddOpenItem", res, comex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("CheckOps.AddOpenItem", ex);
                return new AtgResult(ex);
            }
            return AlohaEntities.Debout.WriteFunctionReturning<AtgResult>(FunctionTracing.Level.Public, "AddOpenItem(seat)", res);
        }


        /// <summary>
        /// Adds each modifier under parentId and then, recursively, that modifier's own modifiers
        /// under the id it was given, depth first, so a nested modifier is added right after its
        /// owner. A null list adds nothing. Exceptions are not caught here; they reach the calling
        /// AddOpenItem, whose finally still calls EndItem.
        /// </summary>
        private void AddModifiers(IFenviviaFuncs17 funcs, int parentId, IList<ModifierItem> mods)
        {
            AlohaEntities.Debout.WriteFunctionStart(3, "AddModifiers", parentId, mods);
            if (mods != null)
            {
                foreach (ModifierItem mod in mods)
                {
                    // PriceMethod 0 keeps the same constant the AddItem overloads pass; any other
                    // PriceMethod sends the modifier's own Price converted to double.
                    double price = MAKE_FENVIVIA_FIND_THE_PRICE;
                    if (mod.PriceMethod != 0)
                    {
                        price = Convert.ToDouble(mod.Price);
                    }
                    int modId;
                    // Exception modifiers pass their ModGroupId through unchanged; ordinary ones
                    // are checked against the known groups below.
                    if (mod.IsExceptionMod)
                    {
                        AlohaEntities.Debout.Write(4,
                            "ExceptionModItem: parentId: {0}, ModGroupId {1}, ItemId {2}, OpenModName {3}, modPrice {4}, ModCode {5}",
                            parentId, mod.ModGroupId, mod.ItemId, mod.OpenModName, price, mod.ModCode);
                        modId = funcs.ExceptionModItem(_terminal.Id, parentId, mod.ModGroupId, mod.ItemId,
                            mod.OpenModName, price, mod.ModCode);
                    }
                    else
                    {
                        // The group id is kept only when the group exists and contains this item.
                        // For example, a modifier with group 7 and item 150 is sent with group 7
                        // if group 7 lists item 150, and with group 0 if it does not or if group 7
                        // is unknown.
                        int modGroupId = mod.ModGroupId;
                        ModifierGroup modGroup = AlohaEntities.Instance.FindModifierGroup(modGroupId);
                        if (modGroup != null)
                        {
                            ModifierItem moditem = modGroup.FindModifierItem(mod.ItemId);
                            if (moditem == null)
                            {
                                modGroupId = 0;
                            }
                        }
                        else
                        {
                            modGroupId = 0;
                        }
                        AlohaEntities.Debout.Write(4,
                            "ModItemEx: parentId: {0}, ModGroupId {1}, ItemId {2}, OpenModName {3}, modPrice {4}, ModCode {5}",
                            parentId, modGroupId, mod.ItemId, mod.OpenModName, price, mod.ModCode);
                        modId = funcs.ModItemEx(_terminal.Id, parentId, modGroupId, mod.ItemId,
                            mod.OpenModName, price, mod.ModCode);
                    }
                    // modId is the entry id returned for this modifier, so its children are
                    // attached under it rather than under the item.
                    AddModifiers(funcs, modId, mod.Modifiers);
                }
            }
            AlohaEntities.Debout.WriteFunctionEnd(3, "AddModifiers");
        }

        /// <summary>
        /// Orders whatever entries are currently selected on the terminal; it does not change the
        /// selection itself. The table id is read from the check object at call time, and failures
        /// come back in the result.
        /// </summary>
        public AtgResult OrderItems(OrderMode orderMode)
        {
            AlohaEntities.Debout.WriteFunctionStart("OrderItems", orderMode);
            AtgResult res = new AtgResult();
            IFenviviaFuncs funcs = AlohaConnectFactory.GetFenviviaFuncs();

            try
            {
                AlohaEntities.Debout.Write("Trying to order the Items with args termId {0}, TableId {1}, orderModeId {2}", _terminal.Id, TableId, orderMode.Id);
                funcs.OrderItems(_terminal.Id, TableId, orderMode.Id);
            }
            catch (COMException comex)
            {
                AlohaConnectError.HandleExceptionResult("CheckOps.OrderItems", res, comex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("CheckOps.OrderItems", ex);
                res = new AtgResult(ex);
            }
            return AlohaEntities.Debout.WriteFunctionReturning<AtgResult>("OrderItems", res);
        }
        
        /// <summary>
        /// Clears the terminal's selection and then selects every entry on this check, so only this
        /// check's entries are ordered. The table manager is fetched outside the try block, so a
        /// factory failure there reaches the caller.
        /// </summary>
        public AtgResult OrderAllItems(OrderMode orderMode)
        {
            AlohaEntities.Debout.WriteFunctionStart(FunctionTracing.Level.Public, "OrderAllItems", orderMode);
            AtgResult res = new AtgResult();
            IFenviviaFuncs17 funcs = AlohaConnectFactory.GetFenviviaFuncs();
            var tableMgr= AlohaConnectFactory.GetARadApi<SybeDorCheckInteraction>();
            try
            {
                funcs.DeselectAllEntries(_terminal.Id);
                funcs.SelectAllEntriesOnCheck(_terminal.Id, Id);
                // Outside table service, when the table manager is available, ordering goes
                // through AtgOrderItems and returns at once; the OrderItems call below runs only
                // in table service or when no manager was obtained.
                if (!AlohaEntities.Instance.IsTableService && tableMgr!=null)
                {
                    tableMgr.AtgOrderItems(_terminal.Id, TableId, orderMode.Id);
                    return AlohaEntities.Debout.WriteFunctionReturning<AtgResult>(FunctionTracing.Level.Public, "OrderAllItems", res);
                }
                funcs.OrderItems(_terminal.Id, TableId, orderMode.Id);
            }
            catch (COMException comex)
            {
                AlohaConnectError.HandleExceptionResult("CheckOps.OrderAllItems", res, comex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("CheckOps.OrderAllItems", ex);
                res = new AtgResult(ex);
            }
            return AlohaEntities.Debout.WriteFunctionReturning<AtgResult>(FunctionTracing.Level.Public, "OrderAllItems", res);
        }

        /// <summary>
        /// Orders exactly the given entries with their nested modifiers. The selection is cleared
        /// first, so entries selected earlier do not ride along. A null list throws inside the try
        /// block and comes back as a failed result after the deselect has already run.
        /// </summary>
        public AtgResult OrderSelectedItems(OrderMode orderMode, List<Entry> entries)
        {
            AlohaEntities.Debout.WriteFunctionStart(FunctionTracing.Level.Public, "OrderSelectedItems", orderMode, entries);
            AtgResult res = new AtgResult();
            IFenviviaFuncs17 funcs = AlohaConnectFactory.GetFenviviaFuncs();
            try
            {
                funcs.DeselectAllEntries(_terminal.Id);
                foreach (Entry ent in entries)
                {
                    SelectEntry(funcs, ent);
                }

                funcs.OrderItems(_terminal.Id, TableId, orderMode.Id);
            }
            catch (COMException comex)
            {
                AlohaConnectError.HandleExceptionResult("CheckOps.OrderSelectedItems", res, comex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("CheckOps.OrderSelectedItems", ex);
                res = new AtgResult(ex);
            }
            return AlohaEntities.Debout.WriteFunctionReturning<AtgResult>(FunctionTracing.Level.Public, "OrderSelectedItems", res);
        }

        /// <summary>
        /// Selects the entry and then, recursively, every entry in its Modifiers tree, parent
        /// before children, so ordering an item also orders its modifiers at every depth.
        /// </summary>
        private void SelectEntry(IFenviviaFuncs17 funcs, Entry ent)
        {
            funcs.SelectEntry(_terminal.Id, Id, ent.Id);
            foreach (Entry ment in ent.Modifiers)
            {
                SelectEntry(funcs, ment);
            }
        }
    }
}
