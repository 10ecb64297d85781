/*
 * Builds the request objects sent to a loyalty web service from the current check, the
 * state-machine context and store settings. BuildRequest picks a builder by message type. Each
 * builder takes one timestamp and uses it for both a request header (new GUID, tax ID, action
 * code) and a transaction header (totals, staff, terminal, store, business date, ten reference
 * values). Most builders then add detail lists of items, promotions and comps read from ICheckOps.
 * Nested check entries are flattened into flat item lists, and amounts are rounded to two
 * decimals. The remove and confirmation builders expect context.AlohaRequest to already hold a
 * request of the matching type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Zallenix.Loyalty.TelteTor;
using Zallenix.Loyalty.TelteTor.Helpers;
using AlohaFOHLib;
using TelteBex;
using AtgConnect;
using ZallenixResult = AtgConnect.AtgResult;
using DrasaRix.StateMachine;
using AlroLix;
using AlroLix.WebReference;
using Item = AlroLix.WebReference.Item;
using AtgConnect.Helpers;

namespace DrasaRix.StateMachine
{
    /// <summary>
    /// Holds only settings read at construction, so one instance can build many messages; each
    /// build reads fresh data from ICheckOps and the context.
    /// </summary>
    class ReqMsgFactory
    {
        /// <summary>
        /// Entry type codes. They are compared with Entry.Type and also choose the branch in
        /// UpdateRemovedEntries.
        /// </summary>
        private const uint EntryTypeItem = 0;
        private const uint EntryTypePromotion = 102;
        private const uint EntryTypeComp = 103;

        private readonly String m_StoreCode;
        private readonly String m_TaxId;
        /// <summary>
        /// Maps an item-data ID to its category. Items with no key here are sent with empty
        /// category ID and name.
        /// </summary>
        private readonly IDictionary<Int64, Category> m_ItemToCatDictionary;

        /// <summary>
        /// The store code and tax ID are read from two ini keys once, here. Settings changed later
        /// are not seen by this instance.
        /// </summary>
        public ReqMsgFactory(IDictionary<Int64, Category> itemToCatDictionary)
        {
            var alohaIniSettings = AtgSettings.Instance.AlohaIniSettings;
            m_StoreCode = alohaIniSettings.GetStringValue("UP2MESTORECODE");
            m_TaxId = alohaIniSettings.GetStringValue("UP2METAXID");
            m_ItemToCatDictionary = itemToCatDictionary;
        }

        public WebServiceRequestWrapper BuildRequest(WebServiceMessageType msgType,
                                    WebServiceCallDefinition wsCallDefinition,
                                    ICheckOps checkOps,
                                    StateContext context)
        {
            // Message types not listed here return null, so callers must check for null before
            // sending. PosMsg03 maps to the close-check builder and ConToken maps to the
            // confirmation builder.
            switch (msgType)
            {
                case WebServiceMessageType.ReqMsg01:
                    return WebServiceRequestWrapper.Wrap(GetReqMsg01(wsCallDefinition, checkOps, context), wsCallDefinition);
                case WebServiceMessageType.ReqMsg02:
                    return WebServiceRequestWrapper.Wrap(GetReqMsg02(wsCallDefinition, checkOps, context), wsCallDefinition);
                case WebServiceMessageType.ReqMsg03:
                    return WebServiceRequestWrapper.Wrap(GetReqMsg03(wsCallDefinition, checkOps, context), wsCallDefinition);
                case WebServiceMessageType.RemMsg03:
                    return WebServiceRequestWrapper.Wrap(GetRemoveMsg(wsCallDefinition, checkOps, context), wsCallDefinition);
                case WebServiceMessageType.PosMsg03:
                    return WebServiceRequestWrapper.Wrap(GetCloseCheck(wsCallDefinition, checkOps, context), wsCallDefinition);
                case WebServiceMessageType.ConToken:
                    return WebServiceRequestWrapper.Wrap(GetConfirmationMsg(wsCallDefinition, checkOps, context), wsCallDefinition);
                default:
                    return null;
            }
        }

        public ReqMsg01 GetReqMsg01(WebServiceCallDefinition wsCallDefinition, ICheckOps checkOps, StateContext context)
        {
            var result = new ReqMsg01();
            // One timestamp is shared by the request and transaction headers, so ReqDt and TrnDt
            // always match within a message.
            var minorFormattedRequestDate = GetMinorFormattedRequestDate();
            result.ReqHdr = CreateRequestHeader(wsCallDefinition, minorFormattedRequestDate);
            result.TrnHdr = CreateTransactionHeader(checkOps, context, minorFormattedRequestDate);
            return result;
        }

        public ReqMsg02 GetReqMsg02(WebServiceCallDefinition wsCallDefinition, ICheckOps checkOps, StateContext context)
        {
            var result = new ReqMsg02();
            var minorFormattedRequestDate = GetMinorFormattedRequestDate();
            result.ReqHdr = CreateRequestHeader(wsCallDefinition, minorFormattedRequestDate);
            result.TrnHdr = CreateTransactionHeader(checkOps, context, minorFormattedRequestDate);
            // ReqMsg02 uses the plain detail types, which have no per-promotion or per-comp entry
            // ID and no MinorID. ReqMsg03 uses the 03 variants, which have both.
            result.TrnDtl = CreateTransactionDetails(checkOps);

            return result;
        }

        public ReqMsg03 GetReqMsg03(WebServiceCallDefinition wsCallDefinition, ICheckOps checkOps, StateContext context)
        {
            var result = new ReqMsg03();
            var minorFormattedRequestDate = GetMinorFormattedRequestDate();
            result.ReqHdr = CreateRequestHeader(wsCallDefinition, minorFormattedRequestDate);
            result.TrnHdr = CreateTransactionHeader(checkOps, context, minorFormattedRequestDate);
            result.TrnDtl = CreateTransactionDetails03(checkOps);

            return result;
        }

        public RemMsg03 GetRemoveMsg(WebServiceCallDefinition wsCallDefinition, ICheckOps checkOps, StateContext context)
        {
            var result = new RemMsg03();
            // A direct cast: if AlohaRequest is not a RemoveEntryRequest, the cast throws
            // InvalidCastException before anything is built.
            var removeRequest = (RemoveEntryRequest)context.AlohaRequest;
            var minorFormattedRequestDate = GetMinorFormattedRequestDate();
            result.ReqHdr = CreateRequestHeader(wsCallDefinition, minorFormattedRequestDate);
            result.TrnHdr = CreateTransactionHeader(checkOps, context, minorFormattedRequestDate);
            // The removed detail is copied from the request as it is, not rebuilt from the check.
            result.RemDtl = removeRequest.RemovedDtl;
            // Replaces the call definition's action code with a workflow ID looked up for the
            // first removed entry. GetRemovedEntryId checks items first, then promotions, then
            // comps.
            result.ReqHdr.ActCd = Zallenix.Loyalty.TelteTor.Helpers
                .CheckAttrHelper.GetWorkflowId(checkOps, GetRemovedEntryId(removeRequest.RemovedDtl));
            return result;
        }

        public ReqMsg03 GetCloseCheck(WebServiceCallDefinition wsCallDefinition, ICheckOps checkOps, StateContext context)
        {
            // Same body as a ReqMsg03. Only the action code changes, and it is set after the
            // header is built so it overrides wsCallDefinition.ActionCode.
            var closeMsg = GetReqMsg03(wsCallDefinition, checkOps, context);
            closeMsg.ReqHdr.ActCd = "CLOSE";
            return closeMsg;
        }

        public PosMsg03 GetConfirmationMsg(WebServiceCallDefinition wsCallDefinition, ICheckOps checkOps, StateContext context)
        {
            var result = new PosMsg03();
            var confirmationRequest = (ConfirmationRequest)context.AlohaRequest;
            // The timeout from the confirmation request is written onto the call definition before
            // the message is built.
            wsCallDefinition.Timeout = confirmationRequest.Timeout;
            var minorFormattedRequestDate = GetMinorFormattedRequestDate();
            result.ReqHdr = CreateRequestHeader(wsCallDefinition, minorFormattedRequestDate);
            result.TrnHdr = CreateTransactionHeader(checkOps, context, minorFormattedRequestDate);
            result.TrnDtl = CreatePosDetail03(checkOps, confirmationRequest.MsgDetails);
            // Action code and request ID are replaced with those of the original message, so this
            // confirmation carries the identity of the request it confirms instead of the fresh
            // GUID.
            result.ReqHdr.ActCd = confirmationRequest.OriginalActCode;
            result.ReqHdr.ReqID = confirmationRequest.OriginalMsgId;

            return result;
        }
        private long GetMinorFormattedRequestDate()
        {
            // Uses local time with an invariant format, giving a 14-digit number ordered year,
            // month, day, hour, minute, second. For example, a time of 14:05:09 ends the number in
            // 140509. Numeric order therefore matches time order.
            var requestDateString = DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            return long.Parse(requestDateString);
        }
        private RequestHeader CreateRequestHeader(WebServiceCallDefinition wsCallDefinition, long minorFormatterdRequestDate)
        {
            // ReqID is a new GUID on every call. Callers that need a specific ID overwrite it
            // afterwards, as GetConfirmationMsg does.
            return new RequestHeader()
            {
                ReqID = Guid.NewGuid().ToString(),
                ReqDt = minorFormatterdRequestDate,
                TxID = m_TaxId,
                ActCd = wsCallDefinition.ActionCode
            };
        }

        private TransactionHeader CreateTransactionHeader(ICheckOps checkOps, StateContext context, long minorFormattedRequestDate)
        {
            // Two steps: the static part needs only the check (and optionally the context), and
            // the instance part adds store settings and context fields.
            var trnHeader = CreateTransactionHeader(checkOps, context);
            return UpdateTransactionHeader(trnHeader, context, minorFormattedRequestDate);
        }

        /// <summary>
        /// Public and static, so it can fill totals without a factory instance. With a null
        /// context, DueAmt always comes from the check balance.
        /// </summary>
        public static TransactionHeader CreateTransactionHeader(ICheckOps checkOps, StateContext context = null)
        {
            var result = new TransactionHeader();
            result.TtlAmt = FormatTwoDecimalNumbers((Decimal)checkOps.CompleteTotal);
            // For a payment request, DueAmt is the amount being paid rather than the check
            // balance.
            if (context != null && context.AlohaRequest is PaymentRequest)
            {
                result.DueAmt = (context.AlohaRequest as PaymentRequest).Amount;
            }
            else
            {
                result.DueAmt = GetCheckBalance(checkOps);
            }

            // Both sources are rounded the same way. For example, a balance of 12.345 becomes
            // 12.34 and 12.355 becomes 12.36 (round half to even).
            result.DueAmt = FormatTwoDecimalNumbers(result.DueAmt);
            // DisAmt is the plain sum of all comp and promotion amounts on the check, rounded to
            // two decimals.
            result.DisAmt = FormatTwoDecimalNumbers(GetCheckTotalDiscount(checkOps));
            result.TrnMd = GetCheckOrderMode(checkOps);
            // ChkNo is the human-readable form of the check ID, written as an invariant-culture
            // string.
            result.ChkNo = Utils.GetHumanReadableId(checkOps.Id).ToString(CultureInfo.InvariantCulture);


            return result;
        }

        private TransactionHeader UpdateTransactionHeader(TransactionHeader trnHeader, StateContext context, long minorFormattedRequestDate)
        {
            trnHeader.TerID = context.TerminalId.ToString();
            trnHeader.StfID = GetStaffId(context);
            // The DOB setting is formatted as yyyyMMdd, giving an 8-digit number.
            var x = AtgSettings.Instance.DOB.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            trnHeader.DOB = long.Parse(x);
            trnHeader.StrCd = m_StoreCode;
            trnHeader.TrnDt = minorFormattedRequestDate;
            // RefValues is read at indexes 0 to 9, so it must have at least ten elements. Null
            // elements are sent as empty strings.
            trnHeader.Ref1 = context.RefValues[0] ?? String.Empty;
            trnHeader.Ref2 = context.RefValues[1] ?? String.Empty;
            trnHeader.Ref3 = context.RefValues[2] ?? String.Empty;
            trnHeader.Ref4 = context.RefValues[3] ?? String.Empty;
            trnHeader.Ref5 = context.RefValues[4] ?? String.Empty;
            trnHeader.Ref6 = context.RefValues[5] ?? String.Empty;
            trnHeader.Ref7 = context.RefValues[6] ?? String.Empty;
            trnHeader.Ref8 = context.RefValues[7] ?? String.Empty;
            trnHeader.Ref9 = context.RefValues[8] ?? String.Empty;
            trnHeader.Ref10 = context.RefValues[9] ?? String.Empty;

            return trnHeader;
        }

        /// <summary>
        /// With no entryId, it collects removed items from the local state; each entry found there
        /// is looked up as an item only. With an entryId, it searches promotions and comps but
        /// never items. The returned arrays may be empty.
        /// </summary>
        public RemoveDetail03 CreateRemovedDetails(ICheckOps checkOps, int? entryId = null)
        {
            var result = new RemoveDetail03();
            var remItms = new List<Item03>();
            var remPromos = new List<Promo03>();
            var remComps = new List<Comp03>();
            if (!entryId.HasValue)
            {
                var fenviviaDepot = AlohaConnectFactory.GetFenviviaDepot();
                var orderEnum = fenviviaDepot.GetEnum((int)FenviviaClasses.LOCALSTATE);
                // Takes the first local-state object and reads the removed-entries enumeration
                // from it. A null enumeration just yields empty lists.
                var order = orderEnum.First();
                var removedEntriesEnum = order.GetEnum(731);
                if (removedEntriesEnum != null)
                {
                    foreach (FenviviaObject obj in removedEntriesEnum)
                    {
                        try
                        {
                            // entryId is reused for each removed entry in turn. After the loop it
                            // holds the last one, but it is not read again.
                            entryId = obj.GetLongVal("ENTRYID");
                            Log.Write(String.Format("Finding object with entryId {0}", entryId));
                            UpdateRemovedEntries(checkOps, entryId.Value, EntryTypeItem, remItms, remPromos, remComps);
                        }
                        catch (Exception exception)
                        {
                            // A failure on one entry is logged and the loop goes on, so one bad
                            // entry does not stop the others from being added.
                            Log.Write(LogSeverityLevel.Error, exception.ToString());
                        }
                    }
                }
            }
            else
            {
                // we don't know what type of entry it was so we try promo first
                UpdateRemovedEntries(checkOps, entryId.Value, EntryTypePromotion, remItms, remPromos, remComps);
                // Runs after the promo search on the same lists. If the ID matches both a promo
                // and a comp, both are added.
                UpdateRemovedEntries(checkOps, entryId.Value, EntryTypeComp, remItms, remPromos, remComps);
            }

            result.Items = remItms.ToArray();
            result.Promos = remPromos.ToArray();
            result.Comps = remComps.ToArray();
            return result;
        }

        private void UpdateRemovedEntries(ICheckOps checkOps, int entryId, uint entryType,
            IList<Item03> remItms, IList<Promo03> remPromos, IList<Comp03> remComps)
        {
            // Each branch appends to the shared lists passed in by the caller rather than
            // returning new ones. An entryType with no case adds nothing.
            switch (entryType)
            {
                case EntryTypeItem:
                    var items = new List<Item03>();
                    var removedItem = checkOps.FindEntry(entryId);
                    // A missing entry, or one that is not an item, adds nothing.
                    if (removedItem == null || removedItem.Type != EntryTypeItem)
                        break;

                    // Flattening includes the item's modifiers. An entry whose modifier code is
                    // BackOut or Void produces no rows at all.
                    CreateItem03(removedItem, items, checkOps);
                    foreach (var item in items)
                    {
                        Log.Write(string.Format("Adding item {0} with entryId {1} to remove message", item.ItmName, item.ItmEntID));

                        remItms.Add(item);
                    }
                    break;
                case EntryTypePromotion:
                    // Builds 03 details for every promotion on the check, then keeps only those
                    // whose entry ID, parsed as an int, equals entryId.
                    var promos = checkOps.GetPromotions();

                    var promoList = CreatePromo03Details(promos, checkOps);
                    foreach (var promo in promoList)
                    {
                        if (int.Parse(promo.ProEntID) == entryId)
                        {
                            Log.Write(String.Format("Adding promo {0} with entryId {1} to remove message", promo.ProNme, promo.ProEntID));

                            remPromos.Add(promo);
                        }
                    }
                    break;
                case EntryTypeComp:
                    // Same filtering as for promotions: build every comp, then keep those whose
                    // ComEntID parses to entryId.
                    var comps = checkOps.GetComps();
                    var compList = CreateComp03Details(comps, checkOps);
                    foreach (var compItem in compList)
                    {
                        if (int.Parse(compItem.ComEntID) == entryId)
                        {
                            Log.Write(String.Format("Adding comp {0} with entryId {1} to remove message", compItem.ComNme, compItem.ComEntID));
                            remComps.Add(compItem);
                        }
                    }
                    break;
            }
        }

        private string GetStaffId(StateContext context)
        {
            // if we have employeeId in the request then we return it
            // else we get the current logged user
            if (context.AlohaRequest.EmployeeId != null)
            {
                return context.AlohaRequest.EmployeeId.Value.ToString(CultureInfo.InvariantCulture);
            }
            // Falls back to the employee record of the first local-state object. If no record is
            // found, the staff ID is "0".
            var fenviviaDepot = AlohaConnectFactory.GetFenviviaDepot();
            var operatorEnum = fenviviaDepot.GetEnum((int)FenviviaClasses.LOCALSTATE);
            var defOperator = operatorEnum.First();
            var loggedOps = defOperator.GetEnum((int)FenviviaMemberIds.LOCALSTATE_EMPLOYEERECORD);
            var loggedOperator = loggedOps.First();
            if (loggedOperator != null)
            {
                var id = loggedOperator.GetLongVal("ID");
                return id.ToString(CultureInfo.InvariantCulture);
            }
            return 0.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// One Comp per check comp, with the IDs of the entries it applies to. Used only by the
        /// ReqMsg02 details.
        /// </summary>
        private Comp[] CreateCompDetails(IList<CheckComp> comps)
        {
            var result = new List<Comp>();
            foreach (var comp in comps)
            {
                var itm = new Comp();
                itm.ComID = comp.CompType.Id.ToString();
                itm.ComNme = comp.Name;
                itm.ComEntIDs = new ItmEntry[comp.EntryIds.Count];
                for (int i = 0; i < itm.ComEntIDs.Length; i++)
                {
                    itm.ComEntIDs[i] = new ItmEntry()
                    {
                        ItmEntID = comp.EntryIds[i],
                    };
                }
                result.Add(itm);
            }

            return result.ToArray();
        }

        /// <summary>
        /// Like CreateCompDetails, but also sets the comp's own entry ID and the MinorID from its
        /// attribute. The MinorID is 0 when the helper returns null.
        /// </summary>
        private Comp03[] CreateComp03Details(IList<CheckComp> comps, ICheckOps checkOps)
        {
            var result = new List<Comp03>();
            foreach (var comp in comps)
            {
                var itm = new Comp03();
                itm.ComID = comp.CompType.Id.ToString();
                itm.ComNme = comp.Name;
                itm.ComEntID = comp.Id.ToString();
                itm.ComEntIDs = new ItmEntry[comp.EntryIds.Count];
                for (int i = 0; i < itm.ComEntIDs.Length; i++)
                {
                    itm.ComEntIDs[i] = new ItmEntry()
                    {
                        ItmEntID = comp.EntryIds[i],
                    };
                }
                itm.MinorID = CheckAttrHelper.GetMinorIdAsInt(checkOps, itm.ComEntID) ?? 0;
                result.Add(itm);
            }

            return result.ToArray();
        }

        /// <summary>
        /// Promotion name comes from the promotion type, not from the promotion itself. Used only
        /// by the ReqMsg02 details.
        /// </summary>
        private Promo[] CreatePromoDetails(IList<CheckPromotion> promos)
        {
            var result = new List<Promo>();
            foreach (var promo in promos)
            {
                var itm = new Promo();
                itm.ProID = promo.PromoType.Id.ToString();
                itm.ProNme = promo.PromoType.Name;
                itm.ProEntIDs = new ItmEntry[promo.EntryIds.Count];
                for (int i = 0; i < itm.ProEntIDs.Length; i++)
                {
                    itm.ProEntIDs[i] = new ItmEntry()
                    {
                        ItmEntID = promo.EntryIds[i],
                    };
                }
                result.Add(itm);
            }
            return result.ToArray();
        }

        private Promo03[] CreatePromo03Details(IList<CheckPromotion> promos, ICheckOps checkOps)
        {
            var result = new List<Promo03>();
            foreach (var promo in promos)
            {
                var itm = new Promo03();
                itm.ProID = promo.PromoType.Id.ToString();
                itm.ProNme = promo.PromoType.Name;
                // ProEntID is the promotion's own ID as a string. UpdateRemovedEntries parses it
                // back to match removed entries, and GetRemovedEntryId parses it too.
                itm.ProEntID = promo.Id.ToString();
                itm.ProEntIDs = new ItmEntry[promo.EntryIds.Count];
                for (int i = 0; i < itm.ProEntIDs.Length; i++)
                {
                    itm.ProEntIDs[i] = new ItmEntry()
                    {
                        ItmEntID = promo.EntryIds[i],
                    };
                }
                // MinorID is looked up by the promotion entry ID and defaults to 0 when no value
                // is found.
                itm.MinorID = CheckAttrHelper.GetMinorIdAsInt(checkOps, itm.ProEntID) ?? 0;

                result.Add(itm);
            }
            return result.ToArray();
        }

        /// <summary>
        /// Create Item message from the entries
        /// </summary>
        /// <param name="entries"></param>
        private Item[] CreateItemDetails(IList<Entry> entries)
        {
            // Each top-level entry adds itself and, recursively, its modifiers, so the array is
            // usually longer than entries.
            var flattenedCheckItems = new List<Item>();
            foreach (var entry in entries)
            {
                CreateItem(entry, flattenedCheckItems);
            }

            return flattenedCheckItems.ToArray();
        }

        /// <summary>
        /// Create Item message from the entries
        /// </summary>
        /// <param name="entries"></param>
        private Item03[] CreateItem03Details(IList<Entry> entries, ICheckOps checkOps)
        {
            var flattenedCheckItems = new List<Item03>();
            foreach (var entry in entries)
            {
                CreateItem03(entry, flattenedCheckItems, checkOps);
            }

            return flattenedCheckItems.ToArray();
        }

        /// <summary>
        /// Recursive function used for instantiating Item type by entry object.
        /// Method has been modified to transform hierarchical entry object into a flat list of items
        /// </summary>
        /// <param name="entry"></param>
        /// <param name="items"></param>
        private void CreateItem(Entry entry, List<Item> items, bool withMods = true)
        {
            // Returning here also skips all of this entry's modifiers, because recursion happens
            // only further down.
            if (IsEntryDeleted(entry))
            {
                // we don't need to add it if it is deleted
                return;
            }

            // Non-item entries are dropped together with their modifiers.
            if (entry.Type != EntryTypeItem)
            {
                return;
            }

            // An entry without item data is logged and left out of the list.
            if (entry.Itemdata == null)
            {
                Log.Write(String.Format("Itemdata for entry is null... EntryId={0} ItemName={1}", entry.Id, entry.DispName));
                return;
            }

            var itm = new Item();
            itm.ItmID = entry.Itemdata.Id.ToString();
            // Every row has quantity 1; a repeated item appears as separate rows, each with its
            // own entry ID.
            itm.ItmQTY = 1;
            itm.ItmAmt = FormatTwoDecimalNumbers((Decimal)entry.Amt);
            itm.ItmDist = FormatTwoDecimalNumbers((Decimal)entry.Entry_disc);
            itm.ItmName = entry.DispName;
            itm.ItmEntID = entry.Id;
            // Top-level entries get empty parent fields. A modifier gets its parent's entry ID and
            // display name, so the flat list still records the tree.
            if (entry.Parent == null)
            {
                itm.PntID = string.Empty;
                itm.PntName = string.Empty;
            }
            else
            {
                itm.PntID = entry.Parent.Id.ToString(CultureInfo.InvariantCulture);
                itm.PntName = entry.Parent.DispName;
            }

            if (m_ItemToCatDictionary.ContainsKey(entry.Itemdata.Id))
            {
                var category = m_ItemToCatDictionary[entry.Itemdata.Id];
                itm.ItmCatID = category.Id.ToString();
                itm.ItmCatName = category.Name;
            }
            else
            {
                itm.ItmCatID = string.Empty;
                itm.ItmCatName = string.Empty;
            }
            items.Add(itm);

            // Rows are added depth first with a parent before its modifiers. For example, a burger
            // with cheese and bacon gives [burger, cheese, bacon], where cheese and bacon carry
            // the burger's ID as PntID. The recursive call uses the default withMods, so every
            // nesting level is included.
            if (withMods && entry.Modifiers != null)
            {
                foreach (var mod in entry.Modifiers)
                {
                    CreateItem(mod, items);
                }
            }
        }

        private void CreateItem03(Entry entry, List<Item03> items, ICheckOps checkOps, bool withMods = true)
        {
            var flatList = new List<Item>();
            // Reuses the plain flattening, then converts each row to Item03, adding a MinorID
            // looked up by that row's entry ID (0 when none).
            this.CreateItem(entry, flatList);
            flatList.ForEach((f) => items.Add(ItemConvert.ToItem03(f, CheckAttrHelper.GetMinorIdAsInt(checkOps, f.ItmEntID.ToString()) ?? 0)));
        }

        private TransactionDetail CreateTransactionDetails(ICheckOps checkOps)
        {
            // Comps, entries and promotions are each read from the check once here and passed on,
            // so one message is built from a single read of each list.
            var comps = checkOps.GetComps();
            IList<Entry> entries = checkOps.GetEntries();
            var promos = checkOps.GetPromotions();
            return CreateTransactionDetails(comps, entries, promos);
        }

        private TransactionDetail CreateTransactionDetails(IList<CheckComp> comps, IList<Entry> entries, IList<CheckPromotion> promos)
        {
            var result = new TransactionDetail();
            result.Comps = CreateCompDetails(comps);
            result.Items = CreateItemDetails(entries);
            result.Promos = CreatePromoDetails(promos);

            return result;
        }

        private TransactionDetail03 CreateTransactionDetails03(ICheckOps checkOps)
        {
            var comps = checkOps.GetComps();
            IList<Entry> entries = checkOps.GetEntries();
            var promos = checkOps.GetPromotions();
            return CreateTransactionDetails03(comps, entries, promos, checkOps);
        }

        /// <summary>
        /// Same shape as CreateTransactionDetails, but uses the 03 builders, which need checkOps to
        /// look up MinorIDs.
        /// </summary>
        private TransactionDetail03 CreateTransactionDetails03(IList<CheckComp> comps, IList<Entry> entries, IList<CheckPromotion> promos, ICheckOps checkOps)
        {
            var result = new TransactionDetail03();
            result.Comps = CreateComp03Details(comps, checkOps);
            result.Items = CreateItem03Details(entries, checkOps);
            result.Promos = CreatePromo03Details(promos, checkOps);

            return result;
        }

        /// <summary>
        /// Builds the same three 03 lists as a ReqMsg03, plus the message details from the
        /// confirmation request, copied into an array.
        /// </summary>
        private PosDetail03 CreatePosDetail03(ICheckOps checkOps, ICollection<MsgDetail> msgDetails)
        {
            var result = new PosDetail03();
            var comps = checkOps.GetComps();
            IList<Entry> entries = checkOps.GetEntries();
            var promos = checkOps.GetPromotions();

            result.Comps = CreateComp03Details(comps, checkOps);
            result.Items = CreateItem03Details(entries, checkOps);
            result.Promos = CreatePromo03Details(promos, checkOps);
            result.MsgDtls = msgDetails.ToArray();
            return result;
        }

        private static decimal GetCheckBalance(ICheckOps checkOps)
        {
            double checkBalance;
            // GetCheckBalance returns its value through an out parameter. The returned result is
            // checked before that value is used.
            var result = checkOps.GetCheckBalance(out checkBalance);
            if (ZallenixResult.Failed(result))
            {
                Log.Write(string.Format("Code {0}, Message {1}", result.Code, result.Message));
                if (COMErrorCodeClass.HResultToCOMErrorCode((int)result.Code) == COMErrorCode.HallTotalsBusy) // hall totals busy. ZallenixConnect don't know about this so we catch it here.
                {
                    // In that case the balance is reported as 0 rather than failing the whole
                    // message.
                    return 0.0m;
                }
                // Any other failure throws. A message whose header needs the check balance then
                // cannot be built.
                throw new Exception("ICheckOps.GetCheckBalance failed.");
            }

            return (Decimal)checkBalance;
        }
        private static decimal GetCheckTotalDiscount(ICheckOps checkOps)
        {
            // Comp and promotion amounts are added as given, with no sign change. Rounding is done
            // by the caller.
            var sum = new decimal(0);
            var checkComps = checkOps.GetComps();
            foreach (var checkComp in checkComps)
            {
                sum += (Decimal)checkComp.Amount;
            }

            var checkPromos = checkOps.GetPromotions();
            foreach (var promo in checkPromos)
            {
                sum += (Decimal)promo.Amount;
            }
            return sum;
        }

        private static string GetCheckOrderMode(ICheckOps checkOps)
        {
            var orderMode = checkOps.OrderMode;
            // Order mode 0 is sent as an empty string; any other value, such as 3, is sent as "3".
            if (orderMode == 0)
            {
                return string.Empty;
            }

            return orderMode.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Takes the first removed item, else the first promotion, else the first comp. At least
        /// one of these arrays must hold an element; an empty comps array, reached when items and
        /// promos are both empty, throws when indexed.
        /// </summary>
        private static Int32 GetRemovedEntryId(RemoveDetail03 removeDetail03)
        {
            if (removeDetail03.Items != null && removeDetail03.Items.Length > 0)
            {
                return removeDetail03.Items[0].ItmEntID;
            }
            if (removeDetail03.Promos != null && removeDetail03.Promos.Length > 0)
            {
                return Int32.Parse(removeDetail03.Promos[0].ProEntID);
            }
            return Int32.Parse(removeDetail03.Comps[0].ComEntID);
        }

        /// <summary>
        /// Public and static; CreateItem uses it to leave out backed-out and voided entries along
        /// with their modifiers.
        /// </summary>
        public static bool IsEntryDeleted(Entry entry)
        {
            return entry.ModifierCode == (uint)ModCodes.BackOut || entry.ModifierCode == (uint)ModCodes.Void;
        }

        private static decimal FormatTwoDecimalNumbers(decimal number)
        {
            // Multiplying by 1.00m raises the decimal scale to at least two, so 5 becomes 5.00.
            // Round then cuts to two places using round half to even, so 2.345 becomes 2.34 and
            // 2.355 becomes 2.36.
            var aux = (number * 1.00m);
            return decimal.Round(aux, 2);
        }
    }
}
