/*
 * Reads and caches data from the Aloha front-of-house COM interfaces that AlohaFOHFactory hands
 * out: check entries, promotions and comps, external display definitions, item alternate names,
 * check totals, object attributes and the current employee. Most methods follow one pattern: get
 * the interface, make a single call, return the result, and on an empty result or any exception
 * write to the shared log writer and return null, false, an empty value or a default. Display
 * boards, display terminals and items are read from the depot once and kept in static fields for
 * the life of the process. Some methods build on others: the modifier scan uses
 * GetEntryObjectsOnCheck, the promo-id dictionary calls GetPromoItemIds for each promotion entry,
 * and GetBalanceAndTax is derived from GetCheckTotal.
 */
using System.Collections.Generic;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using AlohaFOHLib;
using TelteBex;


namespace RendaTro
{
    /// <summary>
    /// Static, so every cache and the log writer below are shared by all callers in the process,
    /// and a cache stays filled until the process ends.
    /// </summary>
    [ComVisible(false)]
    static class AlohaFOHObject
    {

        /////////////////////////////////////////////
        //
        //  Debug Stuff
        //
        /////////////////////////////////////////////

        private static TelteBex.ILogWriter _debout = null;

        /// <summary>
        /// Creates the writer on the first call and returns that same instance on every later call,
        /// so all callers log to one writer; className plays no part in which writer is returned.
        /// </summary>
        public static TelteBex.ILogWriter GetDebout(string className)
        {
            if (_debout == null)
            {
                _debout = TelteBex.DeboutWriter.ProvideLogWriter("RendaTro", "DEBOUT.RendaTro");
            }

            return _debout;
        }

        /////////////////////////////////////////////
        //
        //  END : Debug Stuff
        //
        /////////////////////////////////////////////
        
       
        private static TelteBex.ILogWriter _writer
        {
            // Resolves through GetDebout the first time it is read; because GetDebout also caches,
            // this property and _debout end up holding the same writer.
            get
            {
                if (_writer_value == null)
                {
                    _writer_value = GetDebout("RendaTro.AlohaFOHObject");
                }

                return _writer_value;
            }
        }

        /// <summary>
        /// Backing store for the _writer property; it stays null until the first log write.
        /// </summary>
        private static TelteBex.ILogWriter _writer_value = null;

        /// <summary>
        /// Get EntryObjects of Specified Terminal and Check with no filtering
        /// </summary>
        /// <param name="terminal">Terminal Id</param>
        /// <param name="checkId">Check Id</param>
        /// <returns>The check entries.<br/>null if found no entries for given Terminal and CheckId or throws Exception</returns>
        public static EntryObject3[] GetEntryObjectsOnCheck(int terminal, int checkId)
        {
            // The API array is returned only when it has at least one element; a null or empty
            // array is logged at debug level and any exception is logged with its call text, and
            // both end in null, so callers need only a null check.
            EntryObject3[] entries;
            string method;
            SybeDorAlohaBusinessObjects3 radApifuncs;
            try
            {
                // If the factory's object does not implement SybeDorAlohaBusinessObjects3, the cast
                // yields null. The next call then throws, and the catch logs it and returns null.
                radApifuncs = AlohaFOHFactory.GetARadApi() as SybeDorAlohaBusinessObjects3;

                // No need to filter out voids and combo voids.
                entries = radApifuncs.GetEntryObjects3OnCheck(terminal, checkId);

                // Values that IsNullOrEmpty flags fall through to the debug log and then to the
                // null return after the try block.
                if (!entries.IsNullOrEmpty())
                    return entries;

                // The arguments are passed check id first, so {0} takes the check id and {1} the
                // terminal, matching the labels in the text.
                _writer.Write(TelteBex.LogSeverityLevel.ATG_LOG_DEBUG,
                    "radApifuncs.GetEntryObjects3OnCheck(Terminal = {1}, CheckId = {0}) : No check entries found for check",
                    checkId.ToString("D"), terminal.ToString("D"));
            }
            catch (Exception x)
            {
                // The call description is formatted only on the failure path and handed to
                // WriteException along with the exception.
                method = string.Format("GetEntryObjects3OnCheck(Terminal = {0}, CheckId = {1})",
                    terminal.ToString("D"), checkId.ToString("D"));
                _writer.WriteException(method, x, "GetEntryObjectsOnCheck", 64);
            }
            return null;
        }

        /// <summary>
        /// Get EntryObjects 3 of Specified Terminal, Check and EntryID with no filtering
        /// </summary>
        /// <param name="terminal">Terminal Id</param>
        /// <param name="checkId">Check Id</param>
        /// <returns>The check entries.<br/>null if found no entries for given Terminal, CheckId and EntryId or throws Exception</returns>
        public static EntryObject3[] GetEntryObject(int terminal, int checkId, int entryId)
        {
            // Same flow as GetEntryObjectsOnCheck but narrowed to one entry id; the API still
            // answers with an array, which is returned as is when it is non-empty.
            EntryObject3[] entries;
            string method;
            SybeDorAlohaBusinessObjects3 radApifuncs;
            try
            {
                radApifuncs = AlohaFOHFactory.GetARadApi() as SybeDorAlohaBusinessObjects3;

                // No need to filter out voids and combo voids.
                entries = radApifuncs.GetEntryObject3(terminal, checkId, entryId);

                if (!entries.IsNullOrEmpty())
                    return entries;

                _writer.Write(TelteBex.LogSeverityLevel.ATG_LOG_DEBUG,
                    "radApifuncs.GetEntryObject3(Terminal = {0}, CheckId = {1}, EntryId = {2}) : Entry ID was not found check",
                    terminal.ToString("D"), checkId.ToString("D"), entryId.ToString("D"));
            }
            catch (Exception x)
            {
                method = string.Format("GetEntryObject3(Terminal = {0}, CheckId = {1}, EntryId = {2})",
                    terminal.ToString("D"), checkId.ToString("D"), entryId.ToString("D"));
                _writer.WriteException(method, x, "GetEntryObject", 90);
            }
            return null;
        }

        /// <summary>
        /// Get Modifier EntryObjects of Specified Terminal, Check and Entry ID 
        /// </summary>
        /// <param name="terminal">Terminal Id</param>
        /// <param name="checkId">Check Id</param>
        /// <param name="parentEntryId"></param>
        /// <returns>The check entries.<br/>null if found no entries for given Terminal, CheckId and EntryId or throws Exception</returns>
        public static IList<EntryObject3> GetEntryObjectModifiers(int terminal, int checkId, int parentEntryId)
        {
            // Collects the entries that directly follow parentEntryId in check order and sit
            // exactly one level below it, and returns them as a read-only list.
            var retVal = new List<EntryObject3>();
            // Zero means the parent has not been reached yet; any other value is the Level a child
            // must have to be collected.
            uint state = 0;
            EntryObject3 entry;
            
            // Relies on the order of the array from GetEntryObjectsOnCheck; a null there, from no
            // entries or from an error, gives an empty list rather than null.
            var entries = AlohaFOHObject.GetEntryObjectsOnCheck(terminal, checkId);
            if (entries != null)
            {
                foreach (var chkEntry in entries)
                {
                    entry = chkEntry;

                    switch (state)
                    {
                        // Entries before the parent are skipped; when the id matches, state
                        // becomes the parent's level plus one, so a parent at level 0 makes state
                        // 1 and a parent at level 1 makes state 2.
                        case 0:
                            //Looking for the Main Parent
                            if (parentEntryId == entry.Id)
                            {
                                //Now the are WITHIN this entry to write out its child Modifier Entries
                                state = 1 + entry.Level;
                            }
                            break;

                        // Example: levels [0 (id 5), 1, 1, 2, 1, 0] with parentEntryId 5 collect
                        // the two level-1 entries and return at the level-2 entry, so any entry at
                        // another level, deeper or shallower, ends the scan.
                        default:
                            // Potential Child, as long as the Y position is GREATER than our main, but still on the same level
                            if (entry.Level == state)
                            {
                                retVal.Add(entry);
                            }
                            else
                            {
                                // Otherwise then break out of our loop because we are no longer dealing with Modifiers
                                return retVal.AsReadOnly();
                            }
                            break;
                    }
                }
            }

            // Reached when the parent is never found, when it is the last entry, or when its
            // children run to the end of the array.
            return retVal.AsReadOnly();
        }

        /// <summary>
        /// Gets the promo objects on check.
        /// </summary>
        /// <param name="terminal">The terminal.</param>
        /// <param name="checkId">The check identifier.</param>
        /// <returns></returns>
        public static PromoObject[] GetPromoObjectsOnCheck(int terminal, int checkId)
        {
            // Same null-on-empty-or-error contract as the entry lookups, except that failures are
            // logged at warning severity through the other WriteException overload.
            PromoObject[] promoEntries;
            string method;
            SybeDorAlohaBusinessObjects3 radApifuncs;
            try
            {
                radApifuncs = AlohaFOHFactory.GetARadApi() as SybeDorAlohaBusinessObjects3;
                promoEntries = radApifuncs.GetPromoObjectsOnCheck(terminal, checkId);
                if (!promoEntries.IsNullOrEmpty())
                    return promoEntries;

                _writer.Write(TelteBex.LogSeverityLevel.ATG_LOG_DEBUG,
                    "radApifuncs.GetPromoObjectsOnCheck(Terminal = {0}, CheckId = {1}) : No promo entries found on Check",
                    terminal.ToString("D"), checkId.ToString("D"));
            }
            catch (Exception x)
            {
                method = string.Format("GetPromoObjectsOnCheck(Terminal = {0}, CheckId = {1})",
                    terminal.ToString("D"), checkId.ToString("D"));
                _writer.WriteException(TelteBex.LogSeverityLevel.ATG_LOG_WARNING, method, x);
            }
            return null;
        }


        /// <summary>
        /// Repeats the promo lookup of GetPromoObjectsOnCheck inline and copies each PromoObject
        /// into a CybeLor.DisplayPromoObject; on no promos or an error it logs and returns null.
        /// </summary>
        public static CybeLor.DisplayPromoObject[] GetDisplayPromoObjectsOnCheck(int terminal, int checkId)
        {
            PromoObject[] promoEntries;
            string method;
            SybeDorAlohaBusinessObjects3 radApifuncs;
            try
            {
                radApifuncs = AlohaFOHFactory.GetARadApi() as SybeDorAlohaBusinessObjects3;
                promoEntries = radApifuncs.GetPromoObjectsOnCheck(terminal, checkId);
                if (!promoEntries.IsNullOrEmpty())
                {
                    // The result has exactly one slot per source promo, kept in the same order,
                    // and each slot is filled in place field by field.
                    var result = new CybeLor.DisplayPromoObject[promoEntries.Length];
                    for (int i = 0; i < promoEntries.Length; i++)
                    {
                        result[i].Id = promoEntries[i].Id;
                        result[i].PromotionId = promoEntries[i].PromotionId;
                        result[i].amount = promoEntries[i].amount;
                        result[i].Nr = promoEntries[i].Nr;
                        result[i].Temp = promoEntries[i].Temp;
                        result[i].Original = promoEntries[i].Original;
                        result[i].Ident = promoEntries[i].Ident;
                        result[i].NumItems = promoEntries[i].NumItems;
                        result[i].TimeApplied = promoEntries[i].TimeApplied;
                        result[i].MangerNumber = promoEntries[i].MangerNumber;
                        result[i].QuickComboLevel = promoEntries[i].QuickComboLevel;
                    }
                    return result;
                }
                
                _writer.Write(TelteBex.LogSeverityLevel.ATG_LOG_DEBUG,
                    "radApifuncs.GetDisplayPromoObjectsOnCheck(Terminal = {0}, CheckId = {1}) : No promo entries found on Check",
                    terminal.ToString("D"), checkId.ToString("D"));
            }
            catch (Exception x)
            {
                method = string.Format("GetDisplayPromoObjectsOnCheck(Terminal = {0}, CheckId = {1})",
                    terminal.ToString("D"), checkId.ToString("D"));
                _writer.WriteException(TelteBex.LogSeverityLevel.ATG_LOG_WARNING, method, x);
            }
            return null;
        }

        /// <summary>
        /// Gets the promo item ids.
        /// </summary>
        /// <param name="termId">The term id.</param>
        /// <param name="checkId">The check id</param>
        /// <param name="promoId">The promo id.</param>
        /// <returns></returns>
        public static int[] GetPromoItemIds(int termId, int checkId, int promoId)
        {
            // Returns the item ids the API links to one promotion on a check, or null when there
            // are none or the call throws; GetAllDisplayPromoItemIds treats that null as "skip
            // this promotion".
            int[] promoItemIds;
            string method;
            SybeDorAlohaBusinessObjects3 radApifuncs;
            try
            {
                radApifuncs = AlohaFOHFactory.GetARadApi() as SybeDorAlohaBusinessObjects3;
                promoItemIds = radApifuncs.GetPromoItemIds(termId, checkId, promoId);
                if (!promoItemIds.IsNullOrEmpty())
                    return promoItemIds;

                _writer.Write(TelteBex.LogSeverityLevel.ATG_LOG_DEBUG,
                    "radApifuncs.GetPromoItemIds(TermID = {0}, CheckID = {1}, PromoID = {2}) : No promo entries found on check",
                    termId.ToString("D"), checkId.ToString("D"), promoId.ToString("D"));
            }
            catch (Exception x)
            {
                method = string.Format("GetPromoItemIds(TermID = {0}, CheckID = {1}, PromoID = {2})",
                    termId.ToString("D"), checkId.ToString("D"), promoId.ToString("D"));
                _writer.WriteException(TelteBex.LogSeverityLevel.ATG_LOG_WARNING, method, x);
            }
            return null;
        }

        /// <summary>
        /// Gets the promo item ids.
        /// </summary>
        /// <param name="checkEntries">The check entries.</param>
        /// <param name="terminal">The terminal.</param>
        /// <param name="checkId">The check identifier.</param>
        /// <returns></returns>
        public static IDictionary<int, IList<int>> GetAllDisplayPromoItemIds(
            this CybeLor.DisplayEntryObject2[] checkEntries, int terminal, int checkId)
        {
            // Extension on the display entry array; a null array returns null, while an array with
            // no promotion entries returns an empty dictionary.
            if (checkEntries == null) return null;
            
            var retVal = new Dictionary<int, IList<int>>();
            // Finds the first entry whose TypeValue equals the promotion entry type, compared as
            // uint because TypeValue is unsigned here.
            int index = checkEntries.FindIndex(i => i.TypeValue == (uint)EntryTypes.EntryPromotion);
            // The loop runs while the search finds a match; for promotion entries at indexes 2 and
            // 6 it visits 2, then 6, and stops once the search from 7 returns a negative index.
            while (0 <= index)
            {
                int promoRealId = (int)checkEntries[index].PromoRealId;
                // One API call per promotion entry; when that call yields null, the promotion is
                // left out, so the dictionary can have fewer keys than there are promotion
                // entries.
                var promoItemIds = GetPromoItemIds(terminal, checkId, promoRealId);
                if (promoItemIds != null)
                {
                    var promoItemIdList = new List<int>(promoItemIds);
                    // Keys are the PromoRealId values; Dictionary.Add throws ArgumentException if
                    // two promotion entries carry the same id, and this method does not catch it.
                    retVal.Add(promoRealId, promoItemIdList);
                }
                // Resumes the search just after the current match so that no entry is visited
                // twice.
                index = checkEntries.FindIndex(index + 1, i => i.TypeValue == (uint)EntryTypes.EntryPromotion);
            }
            return retVal;
        }


        /// <summary>
        /// Get Comp objects in the check.
        /// </summary>
        /// <param name="termId">The Terminal</param>
        /// <param name="checkId">The check id.</param>
        /// <returns></returns>
        public static CompObject[] GetCompObjectOnCheck(int termId, int checkId)
        {
            // Returns the comp records on the check, or null when there are none or the call
            // throws, after logging at debug or warning level.
            CompObject[] compObjs;
            string method;
            SybeDorAlohaBusinessObjects3 radApifuncs;
            try
            {
                radApifuncs = AlohaFOHFactory.GetARadApi() as SybeDorAlohaBusinessObjects3;
                compObjs = radApifuncs.GetCompObjectOnCheck(termId, checkId);
                if (!compObjs.IsNullOrEmpty())
                    return compObjs;

                _writer.Write(TelteBex.LogSeverityLevel.ATG_LOG_DEBUG,
                    "radApifuncs.GetCompObjectOnCheck(Terminal = {0}, CheckId = {1}) : No comp entries found on check",
                    termId.ToString("D"), checkId.ToString("D"));
            }
            catch (Exception x)
            {
                method = string.Format("GetCompObjectOnCheck(Terminal = {0}, CheckId = {1})",
                    termId.ToString("D"), checkId.ToString("D"));
                _writer.WriteException(TelteBex.LogSeverityLevel.ATG_LOG_WARNING, method, x);
            }
            return null;
        }

        
        /// <summary>
        /// Repeats the comp lookup inline and copies each CompObject into a
        /// CybeLor.DisplayCompObject in the same order; null on no comps or an error.
        /// </summary>
        public static CybeLor.DisplayCompObject[] GetDisplayCompObjectOnCheck(int termId, int checkId)
        {
            CompObject[] compObjs;
            string method;
            SybeDorAlohaBusinessObjects3 radApifuncs;
            try
            {
                radApifuncs = AlohaFOHFactory.GetARadApi() as SybeDorAlohaBusinessObjects3;
                compObjs = radApifuncs.GetCompObjectOnCheck(termId, checkId);
                if (!compObjs.IsNullOrEmpty())
                {
                    // One result slot per source comp, filled in place field by field.
                    var result = new CybeLor.DisplayCompObject[compObjs.Length];
                    for (int i = 0; i < compObjs.Length; i++)
                    {
                        result[i].Id = compObjs[i].Id;
                        result[i].CompTypeId = compObjs[i].CompTypeId;
                        result[i].amount = compObjs[i].amount;
                        result[i].Temp = compObjs[i].Temp;
                        result[i].Original = compObjs[i].Original;
                        result[i].Unit = compObjs[i].Unit;
                        result[i].Name = compObjs[i].Name;
                        result[i].NumItems = compObjs[i].NumItems;
                        result[i].TimeApplied = compObjs[i].TimeApplied;
                        result[i].ManagerNumber = compObjs[i].ManagerNumber;
                    }
                    return result;
                }

                _writer.Write(TelteBex.LogSeverityLevel.ATG_LOG_DEBUG,
                    "radApifuncs.GetDisplayCompObjectOnCheck(Terminal = {0}, CheckId = {1}) : No comp entries found on Check",
                    termId, checkId);
            }
            catch (Exception x)
            {
                method = string.Format("GetDisplayCompObjectOnCheck(Terminal = {0}, CheckId = {1})",
                    termId, checkId);
                _writer.WriteException(TelteBex.LogSeverityLevel.ATG_LOG_WARNING, method, x);
            }
            return null;
        }


        /// <summary>
        /// Display board cache filled by GetDisplayBoardData; it stays null until one load
        /// completes without an exception.
        /// </summary>
        private static IList<DisplayBoardData> _dBoards = null;

        /// <summary>
        /// Display terminal cache filled by GetDisplayTerminalData under the same rule as _dBoards.
        /// </summary>
        private static IList<DisplayTerminalData> _termdata = null;

        /// <summary>
        /// Id, priority and alternate names of one item, read from the FOHITEMS table by
        /// GetItemList.
        /// </summary>
        public struct Item
        {
            public int id;
            public int priority;
            public string altLongName;
            public string altChitName;
        }

        /// <summary>
        /// Get the Aloha Display Definations.
        /// </summary>
        /// <returns>List of  Display board information</returns>
        public static IList<DisplayBoardData> GetDisplayBoardData()
        {
            // The first successful call reads every EXTERNALDISPLAYDEFN record into a list and
            // caches it; later calls return the cached list without touching the depot, so changes
            // to the definitions made afterwards are not seen.
            try
            {
                if (_dBoards == null)
                {
                    // Fenvivia Depot, Get the Database
                    IFenviviaDepot fenviviaDepot = AlohaFOHFactory.GetFenviviaDepot();
                    IFenviviaEnum ibers = fenviviaDepot.GetEnum((int)FenviviaClasses.EXTERNALDISPLAYDEFN);
                    List<DisplayBoardData> displayBoards = new List<DisplayBoardData>();

                    foreach (FenviviaObject fenvivia in ibers)
                    {
                        DisplayBoardData boardData = new DisplayBoardData();
                        boardData.id = fenvivia.GetLongVal("ID");
                        boardData.owner_id = fenvivia.GetLongVal("OWNERID");
                        boardData.usernumber = fenvivia.GetLongVal("USERNUMBER");
                        boardData.port = fenvivia.GetLongVal("PORT");
                        // The raw number is cast to the enum without a range check, so a value
                        // that has no named member is kept as it is.
                        boardData.type = (TelteBex.DisplayBoardTypes)fenvivia.GetLongVal("TYPE");
                        boardData.terminal = fenvivia.GetLongVal("TERMINAL");
                        // GetBoolVal returns a number, and any nonzero value is taken as true.
                        boardData.is_active = (0 != fenvivia.GetBoolVal("ISACTIVE"));
                        boardData.display_prices = (0 != fenvivia.GetBoolVal("DISPLAYPRI"));
                        // InitCtrlTerm is read only when the POS version is below the auto-routing
                        // threshold; otherwise the field keeps whatever DisplayBoardData gives it
                        // by default.
                        if (false == IsAutoRoutingSupported())
                        {
                            boardData.InitCtrlTerm = fenvivia.GetLongVal("INITCTLTRM");
                        }
                        boardData.bConsolidateItems = (0 != fenvivia.GetBoolVal("CONSOLIDAT")); // Consolidate Likegoods
                        displayBoards.Add(boardData);
                    }
                    // The cache is assigned only after the whole loop succeeds, so an exception
                    // part way through leaves it null, this call returns null, and the next call
                    // tries again.
                    _dBoards = displayBoards;
                }
            }
            catch (Exception x)
            {
                _writer.WriteException("GetDisplayBoardData", x, "GetDisplayBoardData", 371);
            }
            return _dBoards;
        }

        /// <summary>
        /// Get the Aloha Display Definations.
        /// </summary>
        /// <returns>BoardData Object for the received terminal</returns>
        public static DisplayBoardData GetDisplayBoardData(int terminal)
        {
            // Looks up one board in the cached list and falls back to a freshly constructed
            // DisplayBoardData, not null, when nothing matches or the lookup throws.
            DisplayBoardData boardData = new DisplayBoardData();
            try
            {
                IList<DisplayBoardData> displayBoards = GetDisplayBoardData();
                foreach (DisplayBoardData dBoard in displayBoards)
                {
                    // The match is made on the board's id field, not on its terminal field.
                    if (dBoard.id == terminal)
                    {
                        boardData = dBoard;
                        break;
                    }
                }
            }
            catch (Exception x)
            {
                // A null list from GetDisplayBoardData makes the foreach throw; that exception is
                // logged here and the default board is returned.
                _writer.WriteException("GetDiplayBoardId", x, "GetDisplayBoardData", 393);
            }
            return boardData;
        }

        /// <summary>
        /// The POS runs in the Meteor environment when aloha.ini sets METEOR.
        /// </summary>
        public static bool IsMeteorEnv()
        {
            // A missing METEOR key counts as false.
            return TelteBex.AtgSettings.Instance.AlohaIniSettings.GetBoolValue("METEOR", false);
        }

        public static bool IsAutoRoutingSupported()
        {
            Version supportedAlohaFOHVersion = new Version(12, 2, 0, 768);
            var currentFohVersion = TelteBex.AtgSettings.Instance.POSVersion;
            return currentFohVersion.CompareTo(supportedAlohaFOHVersion) >= 0;
        }

        /// <summary>
        /// Get Aloha External Terminal Intialize Control Terminal ID
        /// </summary>
        /// <returns>Return the List of Aloha Terminal with Control Terminal.</returns>
        public static IList<DisplayTerminalData> GetDisplayTerminalData()
        {
            // Reads display id and initial control terminal from every EXTERNALDISPLAYTERMINAL
            // record once and caches the list, with the same retry-on-failure behaviour as
            // GetDisplayBoardData.
            try
            {
                if (_termdata == null)
                {
                    IFenviviaDepot fenviviaDepot = AlohaFOHFactory.GetFenviviaDepot();
                    IFenviviaEnum displayTeriminals = fenviviaDepot.GetEnum((int)FenviviaClasses.EXTERNALDISPLAYTERMINAL);
                    var lstDislayTerminal = new List<DisplayTerminalData>();
                    foreach (FenviviaObject disTerm in displayTeriminals)
                    {
                        // Only these two fields are filled; any other member of
                        // DisplayTerminalData keeps its default.
                        var displayTermData = new DisplayTerminalData
                        {
                                DisplayID = disTerm.GetLongVal("DSPLYID"),
                                InitCtrlTerm = disTerm.GetLongVal("INITCTLTRM")
                        };

                        lstDislayTerminal.Add(displayTermData);
                    }
                    _termdata = lstDislayTerminal;
                }
            }
            catch (Exception x)
            {
                _writer.WriteException("GetDisplayTerminalData", x, "GetDisplayTerminalData", 435);
            }
            return _termdata;
        }

        /// <summary>
        /// Get the total excluding discounts and tax for the check.
        /// </summary>
        /// <returns>Return the total sales excluding discounts and tax.</returns>
        public static bool GetCheckTotal(int checkId, out double subtotal, out double tax)
        {
            // Both outputs start at zero so they are always assigned; the return value is true
            // only if the depot call completes, and callers should check it before using the
            // numbers.
            subtotal = 0.0;
            tax = 0.0;
            try
            {
                IFenviviaFuncs17 fenviviaFunc = AlohaFOHFactory.GetFenviviaFuncs();
                // The call takes only the check id, with no terminal.
                fenviviaFunc.GetCheckTotal(checkId, out subtotal, out tax);
                return true;
            }
            catch (Exception x)
            {
                _writer.WriteException("GetCheckTotal", x,  "GetCheckTotal", 452);
            }
            return false;
        }

        /// <summary>
        /// Get the current balance of the check.
        /// </summary>
        /// <returns>Return the total balance of the check.</returns>
        public static bool GetCheckBalance(int terminal, int checkId, out double balance)
        {
            // Balance starts at zero and the method returns false after logging if the call
            // throws.
            balance = 0.0;
            try
            {
                IFenviviaFuncs17 fenviviaFunc = AlohaFOHFactory.GetFenviviaFuncs();
                balance = fenviviaFunc.GetCheckBalance(terminal, checkId);
                return true;
            }
            catch (Exception x)
            {
                _writer.WriteException("GetCheckBalance", x, "GetCheckBalance", 468);
            }
            return false;
        }

        public static bool GetBalanceAndTax(int checkId, out double balance, out double tax)
        {
            // Adds tax to the subtotal from GetCheckTotal rather than calling GetCheckBalance, so
            // no terminal is needed; a subtotal of 10.00 with tax 0.80 gives a balance of 10.80.
            balance = 0.0;
            tax = 0.0;
            try
            {
                double subtotal = 0.0;
                if (GetCheckTotal(checkId, out subtotal, out tax))
                {
                    // Reached only when GetCheckTotal succeeds; when it returns false, its own
                    // failure is already logged and both outputs stay at zero.
                    balance = subtotal + tax;
                    return true;
                }
            }
            catch (Exception x)
            {
                _writer.WriteException("GetBalanceAndTax", x, "GetBalanceAndTax", 488);
            }
            return false;
        }

        /// <summary>
        /// Method to show message on FOH.
        /// </summary>
        /// <param name="sMessage">Message need to display on FOH.</param>
        public static void ShowMessageOnAloha(string sMessage)
        {
            try
            {
                // Logs each attempt at result level before the call; a failure is logged and
                // swallowed, and with no return value the caller cannot tell whether the message
                // was shown.
                _writer.Write(TelteBex.LogSeverityLevel.ATG_LOG_RESULT, "ShowMessageOnAloha called");
                IFenviviaFuncs17 fenviviaFunc = AlohaFOHFactory.GetFenviviaFuncs();
                fenviviaFunc.DisplayMessage(sMessage);
            }
            catch (Exception x)
            {
                _writer.WriteException("ShowMessageOnAloha", x, "ShowMessageOnAloha", 503);
            }
        }

        private static IList<Item> _itemList = null;

        /// <summary>
        /// Get the Aloha Alt Item Names.
        /// </summary>
        /// <returns>Returns list of Items with Alt Name info</returns>
        public static IList<Item> GetItemList()
        {
            // Built on the first call and returned unchanged afterwards.
            if (_itemList == null)
            {
                _writer.Write("GetItemList called");
                // The list is assigned before loading, so a load that throws or finds nothing
                // still leaves a non-null cache, and later calls return that same list without
                // reading the depot again.
                _itemList = new List<Item>();
                // Any exception during the read ends loading without a log entry; items read
                // before it stay in the list.
                try
                {
                    IFenviviaDepot fenviviaDepot = AlohaFOHFactory.GetFenviviaDepot();
                    IFenviviaEnum items = fenviviaDepot.GetEnum((int)FenviviaClasses.FOHITEMS);

                    foreach (FenviviaObject item in items)
                    {
                        // A struct local must have every field set before it is added to the list,
                        // which is why all four fields are assigned.
                        Item itm;
                        itm.id = item.GetLongVal("ID");
                        itm.priority = item.GetLongVal("PRIORITY");
                        itm.altLongName = item.GetStringVal("LONGNAME2");
                        itm.altChitName = item.GetStringVal("CHITNAME2");
                        _itemList.Add(itm);
                    }
                }
                catch (Exception) { }

                // An empty list is reported at debug level and with a second plain message, but it
                // is still cached and returned.
                if (_itemList.Count < 1)
                {
                    _writer.Write(TelteBex.LogSeverityLevel.ATG_LOG_DEBUG, "GetItemList is returning an Empty item list");
                    _writer.Write("How can you possibly have no items listed in the database?");
                }
            }

            return _itemList;
        }

        /// <summary>
        /// Set the Aloha Object Attribute.
        /// </summary>
        /// <param name="objectClassId">The object class id.</param>
        /// <param name="objectId">The object id.</param>
        /// <param name="name">The attribara name.</param>
        /// <param name="value">The attrbute value.</param>
        /// <returns>True if success else false.</returns>
        public static bool SetObjectAttribute(int objectClassId, int objectId, string name, string value)
        {
            // The requested class, id, name and value are logged before the call, so the entry
            // appears even when the call then fails.
            _writer.Write("SetObjectAttribute({0}, {1}, \"{2}\", \"{3}\")",
                objectClassId.ToString(), objectId.ToString(), name, value);
            try
            {
                IFenviviaFuncs17 fenviviaFunc = AlohaFOHFactory.GetFenviviaFuncs();
                fenviviaFunc.SetObjectAttribute((int)objectClassId, objectId, name, value);
                return true;
            }
            catch (Exception x)
            {
                _writer.WriteException("AlohaFOHObject.SetObjectAttribute()", x, "SetObjectAttribute", 565);
            }
            return false;
        }

        /// <summary>
        /// Get the Aloha Object Attribute.
        /// </summary>
        /// <param name="objectClassId">The object class id. </param>
        /// <param name="objectId">The object identifier. </param>
        /// <param name="name">The name. </param>
        /// <param name="value">The value. </param>
        /// <returns>True if success else false.</returns>
        public static bool GetObjectAttribute(int objectClassId, int objectId, string name, out string value)
        {
            // Value starts as an empty string and is replaced only by a successful call; one log
            // line records the arguments, the success flag and the value for both outcomes.
            value = string.Empty;
            bool success = false;
            try
            {
                IFenviviaFuncs17 fenviviaFunc = AlohaFOHFactory.GetFenviviaFuncs();
                value = fenviviaFunc.GetObjectAttribute(objectClassId, objectId, name);
                success = true;
            }
            catch (Exception x)
            {
                _writer.WriteException("AlohaFOHObject.GetObjectAttribute()", x, "GetObjectAttribute", 583);
            }
            _writer.Write("GetObjectAttribute({0}, {1}, \"{2}\") returning = {3}, Value = \"{4}\"",
                objectClassId.ToString(), objectId.ToString(), name, success.ToString(), value);
            return success;
        }

        /// <summary>
        /// Get the Aloha Terminal Name.
        /// </summary>
        /// <returns>Aloha Terminal Name.</returns>
        public static string GetTermStr()
        {
            // Environment.GetEnvironmentVariable returns null when TERMSTR is not set, so the
            // result can be null even though it starts as an empty string.
            string sTermStr = string.Empty;
            try
            {
                sTermStr = Environment.GetEnvironmentVariable("TERMSTR");
            }
            catch (Exception x)
            {
                _writer.WriteException("AlohaFOHObject.GetTermStr()", x, "GetTermStr", 601);
            }
            return sTermStr;
        }

        /// <summary>
        /// Identifies the received termId is Interface terminal or not
        /// </summary>
        /// <param name="termId"></param>
        /// <returns></returns>
        public static bool IsInterfaceTerminal(int termId)
        {
            // Finds the TERMINALS record for termId and reads its EXTTERM flag, where nonzero
            // means true.
            try
            {
                IFenviviaDepot fenviviaDepot = AlohaFOHFactory.GetFenviviaDepot();
                IFenviviaEnum terms = fenviviaDepot.FindObjectFromId((int)FenviviaClasses.TERMINALS, termId);
                FenviviaObject term = terms.First();
                return 0 != term.GetBoolVal("EXTTERM");
            }
            catch (Exception x)
            {
                // Any exception, from the lookup, from taking the first record or from reading the
                // flag, is logged and reported as false, the same answer as for a terminal that is
                // not an interface terminal.
                _writer.WriteException("IsInterfaceTerminal", x, "IsInterfaceTerminal", 623);
            }

            return false;
        }

        /// <summary>
        /// Get EntryObjects2 of Specified Terminal and Check with no filtering
        /// </summary>
        /// <param name="terminal">Terminal Id</param>
        /// <param name="checkId">Check Id</param>
        /// <returns>The check entries.<br/>null if found no entries for given Terminal and CheckId or throws Exception</returns>
        public static CybeLor.DisplayEntryObject2[] GetDisplayEntryObjects2OnCheck(int terminal, int checkId)
        {
            // Takes the same unfiltered entry list as GetEntryObjectsOnCheck and copies each
            // EntryObject3 into a CybeLor.DisplayEntryObject2, keeping the order; null on no
            // entries or an error.
            try
            {
                SybeDorAlohaBusinessObjects3 radApifuncs = AlohaFOHFactory.GetARadApi() as SybeDorAlohaBusinessObjects3;

                // No need to filter out voids and combo voids.
                AlohaFOHLib.EntryObject3[] entries = radApifuncs.GetEntryObjects3OnCheck(terminal, checkId);

                if (!entries.IsNullOrEmpty())
                {
                    //need to manually copy AlohaFOHLib.Atg.EntryObject3 to CybeLor.DisplayEntryObject2
                    var result = new CybeLor.DisplayEntryObject2[entries.Length];
                    // Fields are copied one by one into the slot with the same index; TypeValue
                    // and PromoRealId copied here are what GetAllDisplayPromoItemIds reads to find
                    // promotion entries.
                    for (int i = 0; i < entries.Length; i++)
                    {
                        result[i].Id = entries[i].Id;
                        result[i].EmpNumber = entries[i].EmpNumber;
                        result[i].TypeValue = entries[i].TypeValue;
                        result[i].Mode = entries[i].Mode;
                        result[i].Quantity = entries[i].Quantity;
                        result[i].Level = entries[i].Level;
                        result[i].Selected = entries[i].Selected;
                        result[i].Seat = entries[i].Seat;
                        result[i].Period = entries[i].Period;
                        result[i].Routing = entries[i].Routing;
                        result[i].VRouting = entries[i].VRouting;
                        result[i].TaxId = entries[i].TaxId;
                        result[i].TaxId2 = entries[i].TaxId2;
                        result[i].ModCode = entries[i].ModCode;
                        result[i].Menu = entries[i].Menu;
                        result[i].RevenueId = entries[i].RevenueId;
                        result[i].TermId = entries[i].TermId;
                        result[i].Split = entries[i].Split;
                        result[i].Origin = entries[i].Origin;
                        result[i].Price = entries[i].Price;
                        result[i].OPrice = entries[i].OPrice;
                        result[i].Time = entries[i].Time;
                        result[i].Changed = entries[i].Changed;
                        result[i].NoDisplay = entries[i].NoDisplay;
                        result[i].Stored = entries[i].Stored;
                        result[i].AffectAvailability = entries[i].AffectAvailability;
                        result[i].Weight = entries[i].Weight;
                        result[i].ItemId = entries[i].ItemId;
                        result[i].DisplayName = entries[i].DisplayName;
                        result[i].DisplayLongName = entries[i].DisplayLongName;
                        result[i].DisplayChitName = entries[i].DisplayChitName;
                        result[i].DisplayPrice = entries[i].DisplayPrice;
                        result[i].ModString = entries[i].ModString;
                        result[i].ModChanged = entries[i].ModChanged;
                        result[i].ModGroupIdx = entries[i].ModGroupIdx;
                        result[i].XPrice = entries[i].XPrice;
                        result[i].CashcardAlreadySold = entries[i].CashcardAlreadySold;
                        result[i].PrintedOnHardCheck = entries[i].PrintedOnHardCheck;
                        result[i].PrintedVoidOnHardCheck = entries[i].PrintedVoidOnHardCheck;
                        result[i].Units = entries[i].Units;
                        result[i].UnitsExtended = entries[i].UnitsExtended;
                        result[i].PromoRealId = entries[i].PromoRealId;
                        result[i].EntryIncGst = entries[i].EntryIncGst;
                        result[i].EntryDisc = entries[i].EntryDisc;
                        result[i].EntrySurcharge = entries[i].EntrySurcharge;
                        result[i].EntrySurchargeUnits = entries[i].EntrySurchargeUnits;
                        result[i].EntrySurchargeDisc = entries[i].EntrySurchargeDisc;
                        result[i].SubtypeValue = entries[i].SubtypeValue;
                        result[i].SubtypeId = entries[i].SubtypeId;
                        result[i].IsPLU = entries[i].IsPLU;
                        result[i].amount = entries[i].amount;
                        result[i].OAmount = entries[i].OAmount;
                        result[i].TaxableAmount = entries[i].TaxableAmount;
                        result[i].OTaxableAmount = entries[i].OTaxableAmount;
                        result[i].StatusMask = entries[i].StatusMask;
                        result[i].ModAmount = entries[i].ModAmount;
                        result[i].ModPosition = entries[i].ModPosition;
                        result[i].ExcludeFromDiscount = entries[i].ExcludeFromDiscount;
                        result[i].SortLevel = entries[i].SortLevel;
                        result[i].ModifierOverride = entries[i].ModifierOverride;
                        result[i].OriginalPriceBeforePackagePromo = entries[i].OriginalPriceBeforePackagePromo;
                        result[i].OriginalOPriceBeforePackagePromo = entries[i].OriginalOPriceBeforePackagePromo;
                        result[i].EntryInclusiveTax = entries[i].EntryInclusiveTax;
                        result[i].EntryExemptInclusiveTaxable = entries[i].EntryExemptInclusiveTaxable;
                        result[i].ExemptIncTaxId = entries[i].ExemptIncTaxId;
                        result[i].AutoSendTimeInSecs = entries[i].AutoSendTimeInSecs;
                        result[i].AutoSendOrderMode = entries[i].AutoSendOrderMode;
                        result[i].PlacedOnHoldCount = entries[i].PlacedOnHoldCount;
                        result[i].OriginalTaxId = entries[i].OriginalTaxId;
                        result[i].Refill = entries[i].Refill;
                        result[i].RefillCount = entries[i].RefillCount;
                        result[i].PrintRefillCount = entries[i].PrintRefillCount;
                        result[i].ModeOfRefillOnHold = entries[i].ModeOfRefillOnHold;
                        result[i].EntrySplit = entries[i].EntrySplit;
                        result[i].SKUIndex = entries[i].SKUIndex;
                        result[i].CourseNumber = entries[i].CourseNumber;
                        result[i].EntryTime = entries[i].EntryTime;
                        result[i].ApplyItmQtyToMods = entries[i].ApplyItmQtyToMods;
                        result[i].ManualWtUnitPrice = entries[i].ManualWtUnitPrice;
                        result[i].InclModPriceSubstItemId = entries[i].InclModPriceSubstItemId;
                        result[i].UnsubPrice = entries[i].UnsubPrice;
                        result[i].SurchargeId = entries[i].SurchargeId;
                        result[i].IsEntryQualifiedInQC = entries[i].IsEntryQualifiedInQC;
                        result[i].GratuityId = entries[i].GratuityId;
                        result[i].PercentGratuity = entries[i].PercentGratuity;
                        result[i].ItemMultiplier = entries[i].ItemMultiplier;
                        result[i].DisplayMultiplier = entries[i].DisplayMultiplier;
                        result[i].IsFamilyStyleAddedItem = entries[i].IsFamilyStyleAddedItem;
                        result[i].IsFamilyStyleReorderedItem = entries[i].IsFamilyStyleReorderedItem;
                        result[i].FamilyStyleAdultCount = entries[i].FamilyStyleAdultCount;
                        result[i].FamilyStyleChildCount = entries[i].FamilyStyleChildCount;
                        result[i].FamilyStyleOrderedAdultCount = entries[i].FamilyStyleOrderedAdultCount;
                        result[i].FamilyStyleOrderedChildCount = entries[i].FamilyStyleOrderedChildCount;
                        result[i].ReorderApprovalManager = entries[i].ReorderApprovalManager;
                        result[i].ReorderEntryParent = entries[i].ReorderEntryParent;
                        result[i].FamilyStyleGroupId = entries[i].FamilyStyleGroupId;
                        result[i].FamilyStyleSubstituteGroupId = entries[i].FamilyStyleSubstituteGroupId;
                        result[i].FamilyStyleMenuItemAdultPrice = entries[i].FamilyStyleMenuItemAdultPrice;
                        result[i].FamilyStyleMenuItemChildPrice = entries[i].FamilyStyleMenuItemChildPrice;
                    }

                    return result;
                }

                // Here the check id fills {0} and the terminal fills {1}, matching the order of
                // the labels in the text.
                _writer.Write(TelteBex.LogSeverityLevel.ATG_LOG_DEBUG,
                    "radApifuncs.GetEntryObjects3OnCheck : No check entries found for Check {0} on Terminal {1}",
                    checkId.ToString("D"), terminal.ToString("D"));
            }
            catch (Exception x)
            {
                _writer.WriteException("GetEntryObjects3OnCheck", x, "GetDisplayEntryObjects2OnCheck", 753);
            }
            return null;
        }

        public static FenviviaObject GetLocalState()
        {
            // Returns the first LOCALSTATE record, or null after logging if the depot lookup or
            // taking the first record throws.
            FenviviaObject localState = null;
            try
            {
                IFenviviaDepot fenviviaDepot = AlohaFOHFactory.GetFenviviaDepot();
                IFenviviaEnum ibers = fenviviaDepot.GetEnum((int)FenviviaClasses.LOCALSTATE);
                localState = ibers.First();
            }
            catch (Exception x)
            {
                _writer.WriteException("GetLocalState", x, "GetLocalState", 770);
            }
            return localState;
        }

        public static int GetLocalStateEmployeeId()
        {
            // Value returned when the employee cannot be read for any reason.
            int currentEmployeeID = 9999;
            try
            {
                // A null local state makes the next line throw NullReferenceException, which the
                // general catch logs while the default id is returned.
                FenviviaObject localState = AlohaFOHObject.GetLocalState();
                IFenviviaEnum fenviviaEmployeeRecords = localState.GetEnum((int)FenviviaMemberIds.LOCALSTATE_EMPLOYEERECORD);
                // Takes the first employee record under the local state and reads its USERNUMBER.
                FenviviaObject currEmployee = fenviviaEmployeeRecords.First();
                currentEmployeeID = currEmployee.GetLongVal("USERNUMBER");
            }
            catch (COMException x)
            {
                // Exception Code is defined as HRESULT = 0x80004005 
                // if employee is not found.
                const int alohaFoh_PersonnelRecNotFound = unchecked((int)0x80004005);

                // The matching HRESULT is logged only as a warning without exception details; any
                // other COM error is logged in full, and both paths return the default id.
                if (x.ErrorCode == alohaFoh_PersonnelRecNotFound)
                {
                    _writer.Write(TelteBex.LogSeverityLevel.ATG_LOG_WARNING,
                        "GetLocalStateEmployeeId : Could not find current Employee");
                }
                else
                {
                    _writer.WriteException("GetLocalStateEmployeeId", x,
                        "GetLocalStateEmployeeId", 795);
                }
            }
            catch (Exception x)
            {
                // Non-COM exceptions, such as the null local state case, are logged in full and
                // also return the default id.
                _writer.WriteException("GetLocalStateEmployeeId", x, "GetLocalStateEmployeeId", 800);
            }
            return currentEmployeeID;
        }
    }
}
