using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using TelteBex;
using AtgConnect;
using AtgConnect.Helpers;
using AlohaFOHLib;

using Dialogs;
using Logging;

namespace TalvaTor
{
    /// <summary>
    /// This client wraps Aloha PWS ATG API calls. Provides a simpler interface
    /// for Chiller.
    /// NOTE: Most exceptions are logged and not propagated to the caller.
    /// </summary>
    public class PosClient
    {
        // The access object to PWS ATG API
        IAlohaEntities mAlohaEntities;
        // Loyalty promo ID
        int mLoyaltyPromoId;
        // The loyalty promo, discounts are obtained through it
        PromoType mLoyaltyPromo;
        // employee comp ID
        int mEmployeeCompId;

        // Employee comp (that will be applied to check)
        CompType mEmployeeComp;

        // Local terminal ID
        int mLocalTerminalId;

        /// <summary>
        /// Menu category ID, the category of discountable items
        /// </summary>
        int mCategoryId;

        /// <summary>
        /// IDs of all items in category above
        /// </summary>
        Dictionary<long, bool> mVenues = new Dictionary<long, bool>();

        /// <summary>
        /// Map of ID to items. While Aloha assigns int IDs, when ordering
        /// external POS assigns long values to items.
        /// </summary>
        Dictionary<long, Item> mItems = new Dictionary<long, Item>();

        /// <summary>
        /// Maps from order mode IDs to OrderMode enum
        /// </summary>
        Dictionary<int, OrderMode> mOrderModes;

        // Will be set to true once PWS configuration is loaded into this object
        bool mConfigurationLoaded = false;

        /// <summary>
        /// Creates the client. The POS configuration is loaded on first use.
        /// </summary>
        public PosClient(int localTerminalId, int loyaltyPromoId, int employeeCompId, int categoryId,
            int orderModeTakeAwayId, int orderModeDineInId)
        {

            mLoyaltyPromoId = loyaltyPromoId;
            mEmployeeCompId = employeeCompId;
            mCategoryId = categoryId;
            mLocalTerminalId = localTerminalId;

            // Set up a mapping table of order mode to order mode enum (used by GetCheckOrderMode)
            mOrderModes = new Dictionary<int,OrderMode>();
            // If the take-away and dine-in IDs are equal, this second assignment wins and the mode
            // maps to DI.
            mOrderModes[orderModeTakeAwayId] = OrderMode.TA;
            mOrderModes[orderModeDineInId] = OrderMode.DI;

            mAlohaEntities = AlohaEntitiesFactory.GetAlohaEntities();
        }


        /// <summary>
        /// Maps the open check's order mode to TA or DI. Any failure falls back to DI.
        /// </summary>
        public OrderMode GetCheckOrderMode()
        {
            LogProvider.GetLogWriter().WriteFunctionStart("GetCheckOrderMode");

            try
            {
                // Passing false means a service that is not ready is only logged, and no dialog is
                // shown.
                ICheckOps lCheckOps = GetCurrentCheckOps(false);
                // An order mode ID that is not in the map throws here, and the catch below turns
                // that into DI.
                return mOrderModes[lCheckOps.OrderMode];
            }
            catch (Exception e)
            {
                LogProvider.GetLogWriter().WriteException("GetCheckOrderMode", e);
                // Just return DI - not great but will at least raise the question
                return OrderMode.DI;
            }
        }

        /// <summary>
        /// Applies loyalty discounts to the passed number of drinks
        /// </summary>
        /// <param name="freeDrinksCount"></param>
        public int ApplyLoyaltyDiscount(int freeDrinksCount)
        {
            LogProvider.GetLogWriter().WriteFunctionStart("ApplyDiscount", freeDrinksCount);

            try
            {
                return TryDiscountCurrentCheck(freeDrinksCount);
            }
            catch (Exception e)
            {
                LogProvider.GetLogWriter().WriteException("ApplyDiscount", e);
                // Will return 0
                return 0;
            }
        }

        /// <summary>
        /// Revert back.
        /// </summary>
        /// <returns></returns>
        public int ResetDiscounts()
        {
            LogProvider.GetLogWriter().WriteFunctionStart("ResetDiscount");

            try
            {
                return DoRemoveDiscounts();
            }
            catch (Exception e)
            {
                LogProvider.GetLogWriter().WriteException("ResetDiscount", e);
            }

            LogProvider.GetLogWriter().WriteFunctionEnd("ResetDiscount");
            return 0;
        }

        public void RefreshCheckDisplay()
        {
            LogProvider.GetLogWriter().WriteFunctionStart("RefreshCheckDisplay");

            try
            {
                ICheckOps lCheckOps = GetCurrentCheckOps();
                lCheckOps.RefreshCheckDisplay();
            }
            catch (Exception e)
            {
                LogProvider.GetLogWriter().WriteException("RefreshCheckDisplay", e);
            }

            LogProvider.GetLogWriter().WriteFunctionEnd("RefreshCheckDisplay");
        }

        public bool UpdateOrderName(string newOrderName)
        {
            LogProvider.GetLogWriter().WriteFunctionStart("UpdateOrderName", newOrderName);

            bool lUpdated = false;
            try
            {
                ICheckOps lCheckOps = GetCurrentCheckOps(true);
                // A closed check is left unchanged and reports false.
                if (lCheckOps.Closed) return false;  // If check already closed do nothing

                lUpdated = DoUpdateOrderName(newOrderName);
                if (lUpdated)
                {
                    // The display is refreshed only after a successful rename.
                    lCheckOps.RefreshCheckDisplay();
                }
            }
            catch (Exception e)
            {
                LogProvider.GetLogWriter().WriteException("UpdateOrderName", e);
            }

            LogProvider.GetLogWriter().WriteFunctionEnd("UpdateOrderName");
            return lUpdated;
        }

        /// <summary>
        /// Updates the check name of the current open order
        /// </summary>
        /// <param name="pNewOrderName"></param>
        bool DoUpdateOrderName(string pNewOrderName)
        {
            // Verify ATG service is ready
            VerifyServiceReady();

            int lTableId = GetCurrentTableId();

            // A rename goes through the table, not the check, so the current table ID from the
            // terminal info is used.
            ITableOps lTable = mAlohaEntities.FindTerminalOps(mLocalTerminalId).FindTable(lTableId);
            AtgResult lResult = lTable.Rename(pNewOrderName);

            if (lResult.Code != 0)
            {
                LogProvider.GetLogWriter().WriteCustom("DoUpdateOrderName", string.Format(
                    "Unable to change order name of table {0} to {1}. Will try again",
                    lTableId, pNewOrderName));
            }

            return (lResult.Code == 0); // Returns true if rename happened successfully
        }
        /// <summary>
        /// This method should always be called before using IAlohaEntities object
        /// </summary>
        void VerifyServiceReady(bool pShouldNotify = true)
        {
            // When the service is not ready, this throws, after showing a dialog unless
            // pShouldNotify is false. Callers rely on their own catch blocks to absorb it.
            if (!mAlohaEntities.IsReady)
            {
                string lErrMsg = "The ATG service is not ready yet";
                if (pShouldNotify)
                {
                    MessageDialogs.ShowMessage(lErrMsg, "");
                }
                throw new Exception(lErrMsg);
            }
        }


        /// <summary>
        /// Copies a bartenders usual into the current check.
        /// </summary>
        /// <param name="order"></param>
        public void ApplyUsualOrder(Customer customer, ItemOrder order)
        {
            LogProvider.GetLogWriter().WriteFunctionStart("ApplyUsualOrder", customer, order);
            try
            {
                DoApplyUsualOrder(customer, order);
            }
            catch (Exception e)
            {
                LogProvider.GetLogWriter().WriteException("ApplyUsualOrder", e);
            }
            LogProvider.GetLogWriter().WriteFunctionEnd("ApplyUsualOrder");
        }

        /// <summary>
        /// Copies a bartenders usual into the current check.
        /// </summary>
        /// <param name="o"></param>
        void DoApplyUsualOrder(Customer c, ItemOrder o)
        {
            int cRetries = 20;
            int iRetryWaitTime = 400; // In ms, ought to be enough
            // Each pass fetches the check again, because its state can change between attempts. At
            // most 20 attempts 400 ms apart means up to about 8 seconds of waiting. If every
            // attempt hits the busy code, the loop ends and the method returns without adding the
            // item or raising an error.
            while (cRetries-- > 0)
            {
                // This call comes before the lookup in mItems because it loads the POS
                // configuration on first use. Before that load, mItems is still empty.
                ICheckOps lCheckOps = GetCurrentCheckOps(true);
                if (!mItems.ContainsKey(o.ItemId))
                {
                    MessageDialogs.ShowMessage("Invalid usual order!", "");
                    return;
                }
                Item lOriginalItem = mItems[o.ItemId];
                // The item sent to the check is a fresh object carrying only the ID and the
                // requested modifiers. This keeps the converted modifiers off the shared item
                // cached in mItems.
                Item lItem = new Item();
                lItem.Id = lOriginalItem.Id;
                lItem.Modifiers = ConvertModifiers(o.Modifiers);

                int lCheckEntryId;
                AtgResult lResult = lCheckOps.AddItem(lItem, out lCheckEntryId);
                switch (lResult.Code)
                {
                    case 0L:
                        return;     // Success!
                    // Only this result code is retried. Any other non-zero code throws, and
                    // ApplyUsualOrder logs it.
                    case -1073315706L:
                        // Check not in valid state, wait...
                        Thread.Sleep(iRetryWaitTime);
                        break;
                    default:
                        throw new Exception(lResult.Message);
                }
                // Repeat the while loop
            }
        }

        /// <summary>
        /// Converts modifiers from Chiller format into AtgConnect format
        /// </summary>
        /// <param name="modifiers"></param>
        /// <returns></returns>
        List<ModifierItem> ConvertModifiers(IList<Modifier> modifiers)
        {
            List<ModifierItem> lModifierItems = new List<ModifierItem>();



            foreach (Modifier chillerModifier in modifiers)
            {
                // Modifiers with unknown item IDs are dropped with a log line, so the usual order
                // is still added with the modifiers that remain.
                if (!mItems.ContainsKey(chillerModifier.ModItemId))
                {
                    LogProvider.GetLogWriter().Write("CreateModifierGroups: modifier [{0}] not found in items.", chillerModifier.ModItemId);
                    continue;
                }
                Item modifierItem = mItems[chillerModifier.ModItemId];

                ModifierItem lModifierItem = new ModifierItem();
                lModifierItem.ItemId = chillerModifier.ModItemId;
                lModifierItem.ModGroupId = chillerModifier.ModGroupId; // Not needed, but setting it anyway
                lModifierItem.ModCode = 1;         // "Add" - i.e. not a sub or remove. Add is the default too
                lModifierItem.PriceMethod = 0;     // "Normal" i.e. pricing = regular
                lModifierItem.OpenModName = "";    // Not an open modifier anyway, dunno if the field is required

                lModifierItems.Add(lModifierItem);
            }

            return lModifierItems;
        }


        /// <summary>
        /// Returns the total amount for the current cleared order
        /// </summary>
        /// <returns></returns>
        public decimal GetCurrentCheckTotal()
        {
            LogProvider.GetLogWriter().WriteFunctionStart("GetCurrentCheckTotal");

            ICheckOps lCheckOps = GetCurrentCheckOps(true);
            // This has no catch, unlike the other public calls. A service that is not ready, or a
            // missing check, reaches the caller as an exception.
            return Convert.ToDecimal(lCheckOps.CompleteTotal);
        }

        /// <summary>
        /// Returns number of drinks on the check.
        /// </summary>
        /// <returns></returns>
        public int GetNumberOfDrinks()
        {
            LogProvider.GetLogWriter().WriteFunctionStart("GetNumberOfDrinks");

            try
            {
                ICheckOps lCheckOps = GetCurrentCheckOps();
                List<Entry> allVenues = GetVenues(lCheckOps);
                // This counts every drink in the venue category, including drinks that already
                // carry the loyalty promo.
                return allVenues.Count;
            }
            catch (Exception e)
            {
                LogProvider.GetLogWriter().WriteException("GetNumberOfDrinks", e);
            }

            LogProvider.GetLogWriter().WriteFunctionEnd("GetNumberOfDrinks");
            return 0;
        }

        /// <summary>
        /// Persist some data about the customer (the ID and the drinks redeemed)
        /// </summary>
        /// <param name="customerId"></param>
        /// <param name="drinksRedeemed"></param>
        /// <remarks>Saves the customer ID under CustId1 if it fits there.
        /// Else, it will save the first 40 chars under CustId1, and
        /// what's left over under CustId2.</remarks>
        public bool StoreTransactionDetails(string customerId,
            int drinksRedeemed, string name)
        {
            LogProvider.GetLogWriter().WriteFunctionStart("StoreTransactionDetails", customerId, drinksRedeemed, name);

            bool hasStored = false;
            try
            {
                ICheckOps lCheckOps = GetCurrentCheckOps();
                // Example: for a 50-character ID, the first 40 characters go to CustId1 and the
                // last 10 to CustId2. An ID of 40 or fewer characters writes only CustId1.
                if (customerId.Length > 40)
                {
                    lCheckOps.SaveTrans("CustId1", customerId.Substring(0, 40));
                    lCheckOps.SaveTrans("CustId2", customerId.Substring(40));
                }
                else
                {
                    lCheckOps.SaveTrans("CustId1", customerId);
                }
                lCheckOps.SaveTrans("DrinksRed", drinksRedeemed);
                // The name is cut to at most 15 characters, and shorter names are kept whole. A
                // null customerId or name throws inside the try, which makes the method return
                // false.
                string truncatedName = name.Substring(0, Math.Min(15, name.Length));
                lCheckOps.SaveTrans("CustName", truncatedName);

                hasStored = true;
            }
            catch (Exception e)
            {
                LogProvider.GetLogWriter().WriteException("StoreTransactionDetails", e);
            }

            LogProvider.GetLogWriter().WriteFunctionEnd("StoreTransactionDetails");
            return hasStored;
        }

        /// <summary>
        /// Retrieves the customer id and drinks redeemed so far in this transaction
        /// </summary>
        /// <param name="customerId"></param>
        /// <param name="drinksRedeemed"></param>
        /// <returns></returns>
        /// <remarks>Does the opposite thing wrt. saving the customer id as
        /// StoreTransactionDetails, see above</remarks>
        public bool RestoreTransactionDetails(out string customerId, out int drinksRedeemed, out string name)
        {
            LogProvider.GetLogWriter().WriteFunctionStart("RestoreTransactionDetails");

            // The outputs are set before the try so that callers get empty or zero values when the
            // restore fails. They may still hold partly restored values if a later RestoreTrans
            // call throws.
            customerId = string.Empty;
            drinksRedeemed = 0;
            name = string.Empty;
            try
            {
                ICheckOps lCheckOps = GetCurrentCheckOps();
                lCheckOps.RestoreTrans("CustId1", out customerId);
                string moreCustomerId;
                lCheckOps.RestoreTrans("CustId2", out moreCustomerId);
                // The second part is appended only when both parts are non-empty, which reverses
                // the 40-character split in StoreTransactionDetails.
                if (!String.IsNullOrEmpty(customerId) && !String.IsNullOrEmpty(moreCustomerId))
                {
                    customerId += moreCustomerId;
                }
                lCheckOps.RestoreTrans("DrinksRed", out drinksRedeemed);
                lCheckOps.RestoreTrans("CustName", out name);
                return true;
            }
            catch (Exception e)
            {
                LogProvider.GetLogWriter().WriteException("RestoreTransactionDetails", e);
                return false;
            }
            finally
            {
                LogProvider.GetLogWriter().WriteFunctionEnd("RestoreTransactionDetails");
            }
        }

        /// <summary>
        /// Remove customer link
        /// </summary>
        public void UnassignCustomer()
        {
            LogProvider.GetLogWriter().WriteFunctionStart("UnassignCustomer");
            try
            {
                ICheckOps lCheckOps = GetCurrentCheckOps();
                // All four fields written by StoreTransactionDetails are blanked, so a later
                // restore finds no customer.
                lCheckOps.SaveTrans("CustId1", string.Empty);
                lCheckOps.SaveTrans("CustId2", string.Empty);
                lCheckOps.SaveTrans("DrinksRed", 0);
                lCheckOps.SaveTrans("CustName", string.Empty);
            }
            catch (Exception e)
            {
                LogProvider.GetLogWriter().WriteException("UnassignCustomer", e);
            }
            finally
            {
                LogProvider.GetLogWriter().WriteFunctionEnd("UnassignCustomer");
            }
        }

        /// <summary>
        /// Return a reference to ICheckOps interface of current check. Loads the
        /// POS configuration first if it has not been loaded yet.
        /// </summary>
        ICheckOps GetCurrentCheckOps(bool pShouldNotifyAdmin = true)
        {
            VerifyServiceReady(pShouldNotifyAdmin);

            // The configuration is loaded lazily on first use, after the readiness check, because
            // loading goes through mAlohaEntities.
            if (!mConfigurationLoaded)
            {
                LoadPwsConfiguration();
            }

            int lCheckId = GetCurrentCheckId();
            ICheckOps lCheckOps;

            AtgResult lResult = mAlohaEntities.FindTerminalOps(mLocalTerminalId).GetCheckOps(lCheckId, out lCheckOps);
            // A non-zero code means no usable check handler. The exception carries the check ID,
            // the code and the message.
            if (lResult == null || lResult.Code != 0)
            {
                throw new Exception(String.Format("Could not obtain handler for check, checkid={0},  errorCode={1}, errorMessage={2}",
                                            lCheckId, lResult.Code, lResult.Message));
            }

            return lCheckOps;
        }

        int GetCurrentCheckId()
        {
            return GetComputerInfo(COMEnums.AtgCheckID);
        }

        int GetCurrentTableId()
        {
            return GetComputerInfo(COMEnums.AtgTableID);
        }

        //Returns terminal infos from fenvivia object
        int GetComputerInfo(COMEnums pType)
        {
            IFenviviaDepot lDepot = AlohaConnectFactory.GetFenviviaDepot();
            // The terminal info enum is read on every call rather than cached, so the current
            // check and table IDs are picked up each time.
            FenviviaEnum cVarsEnum = lDepot.GetEnum((int)COMEnums.COMLOCAL_STATE_ENUM); //Term Info has id 800
            FenviviaObject cVars = cVarsEnum.First();
            FenviviaEnum enm = cVars.GetEnum((int)pType); //uses provided COMEnums param to determine what was requested as the return
            FenviviaObject val = enm.First();
            // The ID is read as a long value and returned as an int.
            return val.GetLongVal("ID");
        }

        /// <summary>
        /// Performs the discount on the currently open check.
        /// Applies the loyalty promo to the entries picked by the bouncer rules.
        /// </summary>
        /// <param name="pCount">Number of products to apply</param>
        int TryDiscountCurrentCheck(int pCount)
        {
            // A zero count returns before the POS is touched at all. A negative count reaches
            // ApplyBouncerPriceRules, which then picks no entries.
            if (pCount == 0) return 0;

            ICheckOps lCheckOps = GetCurrentCheckOps();
            List<Entry> lDiscountableEntries = GetDiscountableEntries(lCheckOps, pCount);
            int nDiscountable = lDiscountableEntries.Count;

            // Apply the loyalty promo
            Employee lEmployee = GetLocalizedEmployee();
            AtgResult lResult = lCheckOps.ApplyPromotion(mLoyaltyPromo, lEmployee, 0, string.Empty, lDiscountableEntries);
            // On success this reports how many entries were actually picked, which can be fewer
            // than requested. Example: if 3 drinks are requested but only 2 undiscounted drinks
            // are on the check, it returns 2. Any failure code returns 0.
            int nDiscounted = (lResult.Code == 0 ? nDiscountable : 0);

            return nDiscounted;
        }

        /// <summary>
        /// Adds all entries that have modifiers to a list of all modifiers
        /// </summary>
        /// <param name="pEntry"></param>
        /// <param name="pModCollector"></param>
        void BuildModifiers(Entry pEntry, IList<Entry> pModCollector)
        {
            foreach (Entry lMod in pEntry.Modifiers)
            {
                pModCollector.Add(lMod);
                BuildModifiers(lMod, pModCollector);    // recurse
            }
        }

        /// <summary>
        /// Returns a list of all entries on the check that have already been
        /// discounted by previous loyalty operations.
        /// </summary>
        /// <remarks>The returned map associates id with arbitrary values, so
        /// the map returned should only be used with ContainsKey() calls</remarks>
        /// <returns></returns>
        IDictionary<int, bool> GetDiscountedEntries(ICheckOps pCheckOps)
        {
            IDictionary<int, bool> lRet = new Dictionary<int, bool>();
            IList<CheckPromotion> lPromotions = pCheckOps.GetPromotions();
            foreach (CheckPromotion lPromo in lPromotions)
            {
                if (IsLoyaltyPromo(lPromo.PromoType.Id))
                {
                    IList<int> entryIds = lPromo.EntryIds;
                    foreach (int entryId in entryIds)
                    {
                        // Only the keys are used. The true values carry no meaning.
                        lRet.Add(entryId, true);
                    }
                }
            }
            return lRet;
        }

        bool IsLoyaltyPromo(int promoTypeId) { return promoTypeId == mLoyaltyPromoId; }

        bool IsEmployeeComp(int pCompTypeId) { return pCompTypeId == mEmployeeCompId; }
        /// <summary>
        /// Removes loyalty promos and employee comps from the check
        /// </summary>
        int DoRemoveDiscounts()
        {
            ICheckOps lCheckOps = GetCurrentCheckOps();

            int nDiscounts = 0;

            // The returned total is the item count of every loyalty promo and employee comp that
            // was deleted. Other promos and comps stay on the check.
            IList<CheckPromotion> lPromotions = lCheckOps.GetPromotions();
            foreach (CheckPromotion lPromo in lPromotions)
            {
                if (IsLoyaltyPromo(lPromo.PromoType.Id))
                {
                    nDiscounts += TryDeletePromo(lCheckOps, lPromo);
                }
            }

            // Delete employee comps too while we're at it
            IList<CheckComp> lComps = lCheckOps.GetComps();
            foreach (CheckComp lComp in lComps)
            {
                if (IsEmployeeComp(lComp.CompType.Id))
                {
                    nDiscounts += TryDeleteComp(lCheckOps, lComp);
                }
            }

            return nDiscounts;
        }

        int TryDeleteComp(ICheckOps pCheckOps, CheckComp pComp)
        {
            try
            {
                // NumItems is read before the delete, so the count reflects the comp as it was. A
                // failed delete contributes 0.
                int nInPromo = pComp.NumItems;
                Employee lEmployee = GetLocalizedEmployee();
                pCheckOps.DeleteComp(pComp, lEmployee);
                return nInPromo;
            }
            catch (Exception e)
            {
                // Comp may have been deleted already, log ex and move on
                LogProvider.GetLogWriter().WriteException("TryDeleteComp", e);
            }
            return 0;
        }

        /// <summary>
        /// Attempts to delete the passed promo from the passed check operations. No big deal
        /// if this operation fails due to some error.
        /// </summary>
        /// <param name="pCheckOps"></param>
        /// <param name="pLoyaltyPromo"></param>
        int TryDeletePromo(ICheckOps pCheckOps, CheckPromotion pLoyaltyPromo)
        {
            try
            {
                // NumItems is read before the delete. A failed delete counts 0, and the remaining
                // promos are still processed.
                int nInPromo = pLoyaltyPromo.NumItems;
                Employee lEmployee = GetLocalizedEmployee();
                pCheckOps.DeletePromotion(pLoyaltyPromo, lEmployee);
                return nInPromo;
            }
            catch (Exception e)
            {
                // Promo may have been deleted already, log ex and move on
                LogProvider.GetLogWriter().WriteException("TryDeletePromo", e);
            }
            return 0;
        }


        /// <summary>
        /// Builds a candidate list of entries that are allowed to be discounted per
        /// the bouncer rules.
        /// </summary>
        /// <param name="pCheckOps"></param>
        /// <param name="pCount">Requested discount count</param>
        /// <returns></returns>
        List<Entry> GetDiscountableEntries(ICheckOps pCheckOps, int pCount)
        {
            // Grab already discounted items and all venues on the check
            IDictionary<int, bool> lAlreadyDiscountedEntries = GetDiscountedEntries(pCheckOps);
            List<Entry> lAllEntries = GetVenues(pCheckOps);

            // Remove already discounted products from the list
            RemoveModifiers(lAllEntries, lAlreadyDiscountedEntries);

            List<Entry> lDiscountableEntries = ApplyBouncerPriceRules(lAllEntries, pCount);
            return lDiscountableEntries;
        }

        /// <summary>
        /// Get an internal employee object with employee id 0.
        /// </summary>
        /// <returns></returns>
        Employee GetLocalizedEmployee()
        {
            Employee employee = new Employee();
            // Every promo and comp call here uses a new employee object with ID 0.
            employee.Id = 0;

            return employee;
        }


        /// <summary>
        /// Removes all entries that have already been discounted.
        /// </summary>
        /// <param name="pEntries"></param>
        /// <param name="pDiscountedEntries"></param>
        void RemoveModifiers(List<Entry> pEntries, IDictionary<int, bool> pDiscountedEntries)
        {
            Entry[] entriesArray = pEntries.ToArray();
            foreach (Entry lEntry in entriesArray)
            {
                // Remove entries already discounted
                if (pDiscountedEntries.ContainsKey(lEntry.Id))
                {
                    pEntries.Remove(lEntry);
                }
            }
        }


        /// <summary>
        /// Fetches and returns all venues on the check.
        /// Venues are defined as products in the category referenced by mCategoryId.
        /// </summary>
        List<Entry> GetVenues(ICheckOps pCheckOps)
        {
            List<Entry> lRet = new List<Entry>();

            foreach (Entry lEntry in pCheckOps.GetEntries())
            {
                // Entries with no item data are skipped, so only category items are counted or
                // discounted.
                if (lEntry.Itemdata != null && mVenues.ContainsKey(lEntry.Itemdata.Id))
                {
                    lRet.Add(lEntry);
                }
            }
            return lRet;
        }

        /// <summary>
        /// This method applies bouncing rule set and picks up to the passed number
        /// of entries to discount
        /// </summary>
        /// <param name="candidates"></param>
        /// <param name="pCount"> Requested discount count</param>
        /// <returns>List of discountable entries</returns>
        List<Entry> ApplyBouncerPriceRules(List<Entry> candidates, int pCount)
        {
            // This sorts the caller's list in place.
            candidates.Sort(SortByRelativePrice);   // cost of modifiers is influential in sorting
            List<Entry> lRet = new List<Entry>();
            // The pick is capped at the number of candidates, so asking for more drinks than the
            // check holds picks them all.
            int toDiscount = Math.Min(pCount, candidates.Count);
            for (int i = 0; i < toDiscount; i++)
            {
                lRet.Add(candidates[i]);
            }
            return lRet;
        }

        /// <summary>
        /// Called when the current check is first accessed
        /// </summary>
        void LoadPwsConfiguration()
        {
            LoadLoyaltyPromo();
            LoadEmployeeComp();
            LoadItems();
            LoadItemCategory();
            // The flag is set only after all four loads succeed, so a load that throws is
            // attempted again on the next call.
            mConfigurationLoaded = true;
        }

        /// <summary>
        /// Loads loyalty promo into memory
        /// </summary>
        void LoadLoyaltyPromo()
        {
            mLoyaltyPromo = mAlohaEntities.FindPromo(mLoyaltyPromoId);
            if (mLoyaltyPromo == null)
            {
                throw new Exception(String.Format("Unable to find loyalty promo ID [{0}] in POS configuration",
                    mLoyaltyPromoId));
            }
        }

        /// <summary>
        /// Loads employee comp into memory
        /// </summary>
        void LoadEmployeeComp()
        {
            mEmployeeComp = mAlohaEntities.FindComp(mEmployeeCompId);
            if (mEmployeeComp == null)
            {
                throw new Exception(String.Format("Unable to find employee comp ID [{0}] in POS configuration",
                    mEmployeeCompId));
            }
        }

        /// <summary>
        /// Loads list of items that are eligible to be discounted
        /// </summary>
        void LoadItemCategory()
        {
            Category lCategory = mAlohaEntities.FindCategory(mCategoryId);
            if (lCategory == null)
            {
                throw new Exception(String.Format("Unable to find category ID [{0}] in POS configuration",
                    mCategoryId));
            }
            mVenues.Clear();
            foreach (Item item in lCategory.Items)
            {
                // Adding the same item ID twice throws, which stops the configuration load.
                mVenues.Add(item.Id, true);
            }
        }

        /// <summary>
        /// Loads all available items in our custom collection into memory
        /// </summary>
        void LoadItems()
        {
            IList<Item> items = mAlohaEntities.Items;
            mItems.Clear();
            foreach (Item item in items)
            {
                mItems.Add(item.Id, item);
            }
        }

        #region Business rules

        /// <summary>
        /// Applies the employee comp to the check, if it has not been applied yet.
        /// </summary>
        /// <returns>True, if comp applied. False otherwise.</returns>
        internal bool ApplyEmployeeDiscountIfApplicable()
        {
            try
            {
                return DoApplyEmployeeDiscount();
            }
            catch (Exception e)
            {
                LogProvider.GetLogWriter().WriteException("ApplyEmployeeDiscountIfApplicable", e);
            }

            // default to false
            return false;
        }

        bool DoApplyEmployeeDiscount()
        {
            ICheckOps lCheckOps = GetCurrentCheckOps(false);

            IList<CheckComp> lComps = lCheckOps.GetComps();
            foreach (CheckComp lComp in lComps)
            {
                // Only the first comp of the configured type matters. If one is already present,
                // nothing is applied and false is returned, so repeat calls do not stack comps.
                if (IsEmployeeComp(lComp.CompType.Id))
                {
                    // Employee comp already on the check, do not apply again
                    return false;
                }
            }

            return ApplyComp(lCheckOps);
        }

        //Applies found comp to pCheckOps
        private bool ApplyComp(ICheckOps pCheckOps)
        {
            Employee lEmployee = GetLocalizedEmployee();
            // The comp is applied with an empty entry list, and its name is used as the comp text.
            AtgResult lResult = pCheckOps.ApplyComp(mEmployeeComp, lEmployee, 0, string.Empty, mEmployeeComp.Name,
                new List<Entry>());
            if (lResult.Code != 0)
            {
                LogProvider.GetLogWriter().WriteCustom("DoApplyEmployeeDiscount",
                    String.Format("Unable to apply employee comp to check {0}", pCheckOps.Id));
            }
            return (lResult.Code == 0);
        }

        /// <summary>
        /// Returns true if the currently open check can be modified (ie, is not closed).
        /// </summary>
        internal bool IsCheckModifiable()
        {
            try
            {
                ICheckOps lCheckOps = GetCurrentCheckOps(true);
                // Any failure, including a service that is not ready, is reported as not
                // modifiable.
                return !lCheckOps.Closed;
            }
            catch (Exception e)
            {
                LogProvider.GetLogWriter().WriteException("IsCurrentCheckModifiable", e);
                return false;
            }
        }

        /// <summary>
        /// Used for sorting candidate entries. Returns the one with higher
        /// relative price first.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        int SortByRelativePrice(Entry a, Entry b)
        {
            List<Entry> aModifiers = new List<Entry>();
            List<Entry> bModifiers = new List<Entry>();
            // The list named bModifiers collects a's modifiers and aModifiers collects b's, and
            // each cost below adds the matching list, so each cost is the entry's own price plus
            // all its nested modifier prices. Example: a at 3.00 with a 0.50 syrup costs 3.50, and
            // b at 3.20 with no modifiers costs 3.20, so a sorts first.
            BuildModifiers(a, bModifiers);
            BuildModifiers(b, aModifiers);
            double aCost = a.Price + bModifiers.Select(c => c.Price).Sum();
            double bCost = b.Price + aModifiers.Select(c => c.Price).Sum();
            // Comparing b against a gives a descending order, so the dearest drinks come first and
            // are the ones picked for the discount.
            return bCost.CompareTo(aCost);
        }
        #endregion
    }
}
