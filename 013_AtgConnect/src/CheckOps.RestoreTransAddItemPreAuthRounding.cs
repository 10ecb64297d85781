/*
 * Reads values saved as text attributes on this check and turns them back into typed values, and
 * runs check actions: adding items with menu-level pricing, card pre-authorizations, rounding
 * queries, item quantity and size changes, and package promos. Long strings are kept as numbered
 * chunks behind an index attribute. RestoreTransItems restores many keys at once through a batched
 * attribute interface when one is available and enabled, or one key at a time through the typed
 * RestoreTrans overloads otherwise. Each method logs its start and return and turns caught
 * exceptions into an AtgResult. Adding an item opens it, attaches modifiers, then closes it, in
 * that order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

using Atg = AlohaFOHLib;
using AlohaFOHLib;

using AtgConnect;
using TelteBex;
using AtgConnect.Helpers;

namespace AtgConnect
{
    internal partial class CheckOps : OpsBase, ICheckOps
    {
        #region ITransDataOps Members
 
        #region ISaveTransData Members

        /// <summary>
        /// Reads the attribute stored under key for this check and parses it with
        /// Convert.ToBoolean, which accepts "True" or "False" in any letter case. Any other text
        /// throws a FormatException, which the catch turns into an exception result. A missing or
        /// empty attribute gives code 1 and leaves value false.
        /// </summary>
        public AtgResult RestoreTrans(string key, out bool value)
        {
            // The out value is set before anything else, so callers get a default even when the
            // read fails or throws.
            value = false;
            Debout.WriteFunctionStart(TraceLevels.TraceL3, "RestoreTrans(bool)", new object[] { key });
            AtgResult result = new AtgResult();
            try
            {
                IFenviviaFuncs4 fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();
                // Attributes are addressed by object class, object id and key; here the class is
                // check and the id is this check's Id, so keys are scoped to this check.
                string valueString = fenviviaFuncs.GetObjectAttribute((int)ObjectClassEnum.check, Id, key);
                if (!string.IsNullOrEmpty(valueString))
                {
                    value = Convert.ToBoolean(valueString);
                }
                else
                {
                   // Code 1 marks a value that was never stored, as distinct from an exception
                   // result; RestoreTransItems treats any non-zero code as not found.
                   result = new AtgResult(1, "Value Not set", "Value Not Set", false);
                }
           }
            catch (Exception e)
            {
                Debout.WriteException("RestoreTrans(bool)", e);
                result = new AtgResult(e);
            }
            return Debout.WriteFunctionReturning<AtgResult>(TraceLevels.TraceL3, "RestoreTrans(bool)", result);
        }
        /// <summary>
        /// Returns the stored text unchanged. An attribute stored as an empty string cannot be told
        /// apart from one that was never set, because both give code 1.
        /// </summary>
        public AtgResult RestoreTrans(string key, out string value)
        {
            value = string.Empty;
            Debout.WriteFunctionStart(TraceLevels.TraceL3, "RestoreTrans(string)", new object[] { key });
            AtgResult result = new AtgResult();

            try
            {
                IFenviviaFuncs4 fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();
                string valueString = fenviviaFuncs.GetObjectAttribute((int)ObjectClassEnum.check, Id, key);
                if (!string.IsNullOrEmpty(valueString))
                {
                    value = valueString;
                }
                else
                {
                    result = new AtgResult(1, "Value Not set", "Value Not Set", false);
               }
            }
            catch (Exception e)
            {
                Debout.WriteException("RestoreTrans(string)", e);
                result = new AtgResult(e);
            }
            return Debout.WriteFunctionReturning<AtgResult>(TraceLevels.TraceL3, "RestoreTrans(string)", result);
        }
        public AtgResult RestoreTrans(string key, out double value)
        {
            value = 0;
            Debout.WriteFunctionStart(TraceLevels.TraceL3, "RestoreTrans(double)", new object[] { key });
            AtgResult result = new AtgResult();

            try
            {
                IFenviviaFuncs4 fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();
                string valueString = fenviviaFuncs.GetObjectAttribute((int)ObjectClassEnum.check, Id, key);
                if (!string.IsNullOrEmpty(valueString))
                {
                    value = Convert.ToDouble(valueString);
                }
                else
                {
                    result = new AtgResult(1, "Value Not set", "Value Not Set", false);
                }
            }
            catch (Exception e)
            {
                Debout.WriteException("RestoreTrans(double)", e);
                result = new AtgResult(e);
            }
            return Debout.WriteFunctionReturning<AtgResult>(TraceLevels.TraceL3, "RestoreTrans(double)", result);
        }
        /// <summary>
        /// The nullable result stays null when the key is not set or when Convert.ToDateTime
        /// throws. The caught exception then becomes the result.
        /// </summary>
        public AtgResult RestoreTrans(string key, out DateTime? value)
        {
            value = null;
            Debout.WriteFunctionStart(TraceLevels.TraceL3, "RestoreTrans(DateTime)", new object[] { key });
            AtgResult result = new AtgResult();

            try
            {
                IFenviviaFuncs4 fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();
                string valueString = fenviviaFuncs.GetObjectAttribute((int)ObjectClassEnum.check, Id, key);
                if (!string.IsNullOrEmpty(valueString))
                {
                    // The raw text is logged before conversion, so the trace still shows the input
                    // when the parse throws.
                    Debout.Write(TraceLevels.TraceL4, "Date Time string: {0}", valueString);
                    value = Convert.ToDateTime(valueString);
                    Debout.Write(TraceLevels.TraceL4, "Converted value: {0}", value);
                }
                else
                {
                     result = new AtgResult(1, "Value Not set", "Value Not Set", false);
                }
            }
            catch (Exception e)
            {
                Debout.WriteException("RestoreTrans(DateTime)", e);
                result = new AtgResult(e);
            }
            return Debout.WriteFunctionReturning<AtgResult>(TraceLevels.TraceL3, "RestoreTrans(DateTime)", result);
        }
        /// <summary>
        /// Rebuilds a string split over several attributes. For keyBase "Note", attribute "Note000"
        /// holds the index text, whose first field is the chunk count. Attributes "Note001",
        /// "Note002" and so on hold the chunks, which are joined in number order. With an index of
        /// "3:..." the result is Note001 + Note002 + Note003.
        /// </summary>
        public AtgResult RestoreLongString(string keyBase, out string value)
        {
            value = string.Empty;
            Debout.WriteFunctionStart(TraceLevels.TraceL3, "RestoreLongString", new object[] { keyBase });
            AtgResult result = new AtgResult();

            try
            {
                IFenviviaFuncs4 fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();
                // The format "{1:000}" pads the number to three digits, so 0 becomes "000" and 7
                // becomes "007". Numbers above 999 simply take more digits.
                string indexKey = string.Format("{0}{1:000}", keyBase, 0);
                string indexValue = fenviviaFuncs.GetObjectAttribute((int)ObjectClassEnum.check, Id, indexKey);

                if (!string.IsNullOrEmpty(indexValue))
                {
                    // parse idexValue which is a string of the form "NUMCHUNKS:TOTALLEN"
                    string[] words = indexValue.Split(new char[] { ':' });

                    // A non-numeric count throws and becomes an exception result. A count of 0
                    // gives an empty string with a success result.
                    int numberChunks = Convert.ToInt32(words[0]);
                    StringBuilder valueSB = new StringBuilder();

                    // find out if IARadObjectAttribute is supported
                    IARadObjectAttribute attribute = AlohaConnectFactory.GetARadApi() as IARadObjectAttribute;
                    if ((null != attribute) && _bUseFastObjectAttribute)
                    {
                        Debout.Write(TraceLevels.TraceL3, "Using IARadObjectAttribute for long string.");

                        // Construct array of items to be restored.
                        IKeyValuePair[] keyValuePairs = new IKeyValuePair[numberChunks];

                        // Array slot ixKey holds chunk number ixKey + 1, because number 000 is
                        // taken by the index attribute.
                        for (int ixKey = 0; ixKey < numberChunks; ixKey++)
                        {
                            IKeyValuePair keyValue = new IKeyValuePair();
                            // Each request carries Guid.Empty as text plus the same class, object
                            // id and key used by the single-value reads.
                            keyValue.m_Guid = Guid.Empty.ToString();
                            keyValue.m_ObjectClass = (int)ObjectClassEnum.check;
                            keyValue.m_ObjectId = Id;
                            keyValue.m_Key = string.Format("{0}{1:000}", keyBase, ixKey + 1);
                            keyValuePairs[ixKey] = keyValue;
                        }

                        // Fetch all the items
                        attribute.GetObjectAttributes(_terminal.Id, ref keyValuePairs);

                        // Concatenate them to get the full string
                        for (int ixLongStr = 0; ixLongStr < numberChunks; ixLongStr++)
                        {
                            // Chunks are appended in array order, and m_Key is only logged, not
                            // compared.
                            IKeyValuePair pair = keyValuePairs[ixLongStr];
                            Debout.Write(TraceLevels.TraceL4, "key = {0}, chunk = {1}", pair.m_Key, pair.m_Value);
                            valueSB.Append(pair.m_Value);
                        }
                    }
                    else
                    {
                        Debout.Write(TraceLevels.TraceL3, "Using FenviviaFuncs for long string");
                        // The loop runs from 1 up to and including numberChunks, making one
                        // attribute read per chunk.
                        for (int ixChunk = 1; ixChunk <= numberChunks; ixChunk++)
                        {
                            string chunkKey = string.Format("{0}{1:000}", keyBase, ixChunk);
                            string chunkValue = fenviviaFuncs.GetObjectAttribute((int)ObjectClassEnum.check, Id, chunkKey);
                            Debout.Write(TraceLevels.TraceL4, "key = {0}, chunk = {1}", chunkKey, chunkValue);
                            // Appending a null chunk adds nothing, so a missing chunk shortens the
                            // result without failing it.
                            valueSB.Append(chunkValue);
                        }
                    }
                    value = valueSB.ToString();
                    Debout.Write(TraceLevels.TraceL4, "Value == {0}", value);
                }
                else
                {
                    result = new AtgResult(1, "Value Not set", "Value Not Set", false);
                }
            }
            catch (Exception e)
            {
                Debout.WriteException("RestoreLongString", e);
                result = new AtgResult(e);
            }
            return Debout.WriteFunctionReturning<AtgResult>(TraceLevels.TraceL3, "RestoreLongString", result);
        }

        /// <summary>
        /// Fills each item's Data and WasFound from the attribute named by its Key, choosing the
        /// conversion by DataType. Items are changed in place in the caller's array.
        /// </summary>
        public AtgResult RestoreTransItems(ref TransDataItem[] items)
        {
            Debout.WriteFunctionStart(TraceLevels.TraceL3, "RestoreTransItems");
            AtgResult result = new AtgResult();
            try
            {
                // The batch path needs both the ARad object to implement the interface and
                // _bUseFastObjectAttribute to be set; otherwise each item is read on its own.
                IARadObjectAttribute attribute = AlohaConnectFactory.GetARadApi() as IARadObjectAttribute;
                if ((null != attribute) && _bUseFastObjectAttribute)
                {
                    Debout.Write(TraceLevels.TraceL3, "Using IARadObjectAttribute for RestoreTransItems.");
                    List<IKeyValuePair> keyValuePairList = new List<IKeyValuePair>();
                    for (int ixMain = 0; ixMain < items.Length; ixMain++)
                    {
                        // A long string needs its index read first and then its chunks, so it
                        // cannot go in the single batch; RestoreLongString restores it right away
                        // instead.
                        if (TransDataItemType.AtgLongString == items[ixMain].DataType)
                        {
                            // This is not handled by fenviviaFuncs.GetObjectAttributes, so handle it now
                            string restoredString;
                            // This result is overwritten later on. A failed long-string restore
                            // only shows up as WasFound false on that item.
                            result = RestoreLongString(items[ixMain].Key, out restoredString);
                            if (result.Code != 0)
                            {
                                items[ixMain].WasFound = false;
                                continue;
                            }
                            items[ixMain].WasFound = true;
                            items[ixMain].Data = restoredString;
                            continue;
                        }

                        Debout.Write(TraceLevels.TraceL4, "Adding restore chunk for key {0}", items[ixMain].Key);

                        // One request is built for each item that is not a long string, in item
                        // order, so the list is a subsequence of items.
                        IKeyValuePair pair = new IKeyValuePair();
                        pair.m_Guid = Guid.Empty.ToString();
                        pair.m_ObjectClass = (int)ObjectClassEnum.check;
                        pair.m_ObjectId = Id;
                        pair.m_Key = items[ixMain].Key;
                        keyValuePairList.Add(pair);
                    }
                    IKeyValuePair[] restoreItems = keyValuePairList.ToArray();
                    // All the remaining keys are fetched in one round trip, and the values come
                    // back in the ref array.
                    attribute.GetObjectAttributes(_terminal.Id, ref restoreItems);

                    // Assign results in restore items array to the cooresponding job array item
                    // we could do this easier by having a match between indexes in the two arrays,
                    // but the DataType.AtgLongString messes that up.
                    for (int ixNew = 0, ixAtg = 0; ixAtg < items.Length; ixAtg++)
                    {
                        // Long-string items were filled in during the first loop and have no entry
                        // in restoreItems, so they are skipped while ixAtg moves on.
                        if (TransDataItemType.AtgLongString == items[ixAtg].DataType)
                        {
                            continue;
                        }
                        // Searches forward from ixNew for the matching key and never moves back.
                        // For items [A, Long, B], the list is [A, B]: A matches at 0, Long is
                        // skipped, and B moves ixNew from 0 to 1. A repeated key matches the same
                        // entry again, because ixNew does not advance after a match.
                        while (items[ixAtg].Key != restoreItems[ixNew].m_Key)
                        {
                            ixNew++;
                        }
                        Debout.Write("Restoring key {0} with data {1}", items[ixAtg].Key, restoreItems[ixNew].m_Value == null ? "<null>" : restoreItems[ixNew].m_Value);
                        // The raw attribute text, or null when nothing came back, goes to SetData,
                        // which handles conversion by type.
                        items[ixAtg].SetData(restoreItems[ixNew].m_Value);
                    }
                }
                else
                {
                    // Without the batch interface, each item is read through the RestoreTrans
                    // overload or RestoreLongString that matches its DataType.
                    Debout.Write(TraceLevels.TraceL3, "Using FenviviaFuncs for RestoreTransItems");
                    for (int ix = 0; ix < items.Length; ix++)
                    {
                        // Each item starts as found and is marked not found when its read returns
                        // a non-zero code.
                        items[ix].WasFound = true;
                        switch (items[ix].DataType)
                        {
                            case TransDataItemType.AtgBool:
                                bool boolVal;
                                result = RestoreTrans(items[ix].Key, out boolVal);
                                if (result.Code != 0)
                                {
                                    items[ix].WasFound = false;
                                }
                                // Data is assigned even on a miss, taking the overload's default
                                // (false, empty string, 0 or null), so callers need WasFound to
                                // tell a stored default from a missing value.
                                items[ix].Data = boolVal;
                                break;
                            case TransDataItemType.AtgString:
                                string stringVal;
                                result = RestoreTrans(items[ix].Key, out stringVal);
                                if (result.Code != 0)
                                {
                                    items[ix].WasFound = false;
                                }
                                items[ix].Data = stringVal;
                                break;
                            case TransDataItemType.AtgLongString:
                                result = RestoreLongString(items[ix].Key, out stringVal);
                                if (result.Code != 0)
                                {
                                    items[ix].WasFound = false;
                                }
                                items[ix].Data = stringVal;
                                break;
                            case TransDataItemType.AtgInt:
                                int iVal;
                                // Reads through the int overload of RestoreTrans, with the same
                                // found and not-found handling as the other cases.
                                result = RestoreTrans(items[ix].Key, out iVal);
                                if (result.Code != 0)
                                {
                                    items[ix].WasFound = false;
                                }
                                items[ix].Data = iVal;
                                break;
                            case TransDataItemType.AtgDouble:
                                double dVal;
                                result = RestoreTrans(items[ix].Key, out dVal);
                                if (result.Code != 0)
                                {
                                    items[ix].WasFound = false;
                                }
                                items[ix].Data = dVal;
                                break;
                            case TransDataItemType.AtgDateTime:
                                DateTime? dtValue;
                                result = RestoreTrans(items[ix].Key, out dtValue);
                                if (result.Code != 0)
                                {
                                    items[ix].WasFound = false;
                                }

                                Debout.Write(TraceLevels.TraceL4, "RestoreTrans dtValue {0}", dtValue);

                                items[ix].Data = dtValue;

                                // Logs the item's converted date after assignment, so it can be
                                // compared with the nullable value logged just before.
                                Debout.Write(TraceLevels.TraceL4, "Restore Date Time Setting {0}", items[ix].DateTimeValue());


                                break;
                            // Any other DataType keeps WasFound true and leaves Data as it was.
                            default:
                                break;
                        }
                    }
                }
                // assume success unless we get an exception
                result = new AtgResult();
            }
            catch (Exception e)
            {
                Debout.WriteException("RestoreTransItems", e);
                result = new AtgResult(e);
            }
            finally
            {
                // Logging sits in finally, so the final result is always traced. That result is
                // reset to success after either path, so a per-item miss never shows in the
                // returned code; only an exception does.
                Debout.WriteFunctionReturning<AtgResult>(TraceLevels.TraceL3, "RestoreTransItems", result);
            }
            return result;
        }

        #endregion
        #endregion

        protected override void Dispose(bool disposing)
        {
            // Logs the check id in both raw and readable form before the base class releases its
            // resources.
            Debout.Write(TraceLevels.TraceL3, "CheckOps Disposing {0}, {1}", Id, TelteBex.Utils.GetHumanReadableId(Id));
            base.Dispose(disposing);
        }

        /// <summary>
        /// Reads and writes go through a TableOps built for this check's TableId. Each get or set
        /// creates its own instance and disposes it at the end of the using block.
        /// </summary>
        public int QueueID
        {
            get
            {
                using (TableOps table = new TableOps(TableId,_terminal))
                {
                    return table.QueueID;
                }
            }
            set
            {
                using (TableOps table = new TableOps(TableId,_terminal))
                {
                    table.QueueID = value;
                }
            }
        }

        // use param name/value to support named params and get rid of the overload warning from 'Code Correctness' compile tools.
        public AtgResult AddItem(Item item, Menu menu, Submenu subMenu, out int entryAdded)
        {
            // Takes the menu and submenu ids from the objects; a null menu or submenu throws here,
            // before any POS call.
            return AddItem(item, menu.Id, subMenu.Id, out entryAdded);
        }
        // use param name/value to support named params and get rid of the overload warning from 'Code Correctness' compile tools.
        public AtgResult AddItem(Item item, int seatNumber, Menu menu, Submenu subMenu, out int entryAdded)
        {
            return AddItem(item, seatNumber, menu.Id, subMenu.Id, out entryAdded);
        }
        // added as copy of AddItem(Item item, int seatNumber, int menuId, int subMenuId, out int entryAdded)
        // The reason behind this is for compatibility of some 3rd party partners that uses third party integration
        public AtgResult AddItem(Item item, int menuId, int subMenuId, out int entryAdded)
        {
            // Checks for the interface that accepts menu and submenu. Without it, the item is
            // added through the plain overload, and menu-specific prices cannot be applied.
            SybeDorBeginItems atgBeginItems = AlohaConnectFactory.GetARadApi<SybeDorBeginItems>();
            if (null == atgBeginItems)
            {
                Debout.Write(LogSeverityLevel.Critical, "Could not find SybeDorBeginItems interface, wrong Fenvivia version installed");
                Debout.Write(LogSeverityLevel.Critical, "Falling back to AddItem call without menu information.  Prices may be looked up incorrectly!");
                return AddItem(item, out entryAdded);
            }
            else
            {
                // Passes -1 as the seat number to the menu-aware overload.
                return AddItem(item, -1, menuId, subMenuId, out entryAdded);
            }
        }
        // created as copy of AddItem(Item item, int seatNumber, out int entryAdded) WITH added support for menu and submenu in order to support
        //   pricing where the same item is on multiple menu levels, with potentially difference prices
        public AtgResult AddItem(Item item, int seatNumber, int menuId, int subMenuId, out int entryAdded)
        {
            // Opens the item through BeginItem with the menu context, attaches its modifiers to
            // the new entry, and then closes it with EndItem. The item must still be open while
            // modifiers are added.
            Debout.WriteFunctionStart(TraceLevels.TraceL2, "AddItem(seat)", new object[] { item, menuId, subMenuId, seatNumber });
            AtgResult result = new AtgResult();

            IFenviviaFuncs17 fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();
            SybeDorBeginItems atgBeginItems = AlohaConnectFactory.GetARadApi<SybeDorBeginItems>();
            if (null == atgBeginItems)
            {
                Debout.Write(LogSeverityLevel.Critical, "Could not find SybeDorBeginItems interface, wrong Fenvivia version installed");
                Debout.Write(LogSeverityLevel.Critical, "Falling back to AddItem call without menu information.  Prices may be looked up incorrectly!");
                // The fallback overload sets entryAdded itself, so this return comes before the
                // assignment below.
                return AddItem(item, seatNumber, out entryAdded);
            }
            // entryAdded stays 0 if BeginItem throws.
            entryAdded = 0;
            try
            {
                // The price argument asks Fenvivia to look up the price itself, using the given menu
                // and submenu, so the same item can price differently on different menu levels.
                int newEntryId = atgBeginItems.BeginItem(_terminal.Id, Id, (int)item.Id, string.Empty, MAKE_FENVIVIA_FIND_THE_PRICE, seatNumber, menuId, subMenuId);
                // The new entry id returned by BeginItem is both the out value and the parent for
                // the modifiers added next.
                entryAdded = newEntryId;

                try
                {
                    AddModifiers(fenviviaFuncs, entryAdded, item.Modifiers);
                }
                finally
                {
                    // EndItem runs even when adding a modifier throws, so the item is not left
                    // open. The modifier exception then reaches the outer catch blocks.
                    fenviviaFuncs.EndItem(_terminal.Id);
                }
            }
            catch (System.Runtime.InteropServices.COMException comException)
            {
                // A COM error is written into result and the method goes on to the normal logged
                // return. Any other exception returns at once, without the return trace.
                AlohaConnectError.HandleExceptionResult("CheckOps.AddItem", result, comException);
           }
            catch (Exception e)
            {
                Debout.WriteException("CheckOps.AddItem", e);
                return new AtgResult(e);
            }

            return Debout.WriteFunctionReturning<AtgResult>(TraceLevels.TraceL2, "AddItem(seat)", result);
        }

        /// <summary>
        /// A convenience overload that runs the full pre-auth and throws away the resulting
        /// payment.
        /// </summary>
        public AtgResult PreAuth(Tender tender, double amount, string cardId, string expirationDate, string trackInfo, string startDate, string securityCode, string AVS)
        {
            Payment newPayment;
            return PreAuth(tender, amount, cardId, expirationDate, trackInfo, startDate, securityCode, AVS, out newPayment);
        }

        public AtgResult PreAuth(Tender tender, double amount, string cardId, string expirationDate, string trackInfo, string startDate, string securityCode, string AVS, out Payment payment)
        {
            // The card number is masked before it is logged.
            Debout.WriteFunctionStart(TraceLevels.TraceL2, "PreAuth", new object[] { tender.Id, amount, TelteBex.Utils.MaskCreditCardNumber(cardId) });
            AtgResult result = new AtgResult();
            // The 'as' cast gives null if the utility object lacks this interface. The call inside
            // try then throws, and that becomes an exception result.
            IUpiFohUtil3 upi = AlohaConnectFactory.GetUpiFohUtil() as IUpiFohUtil3;
            payment = null;
            try
            {
                // ApplyPreAuth returns the id of the new payment, which is used for both polling
                // and the lookup below.
                int paymentId = upi.ApplyPreAuth(_terminal.Id, Id, tender.Id, amount, cardId, expirationDate, trackInfo, startDate, securityCode, AVS);

                // poll to see when the payment is completed
                Thread threadPoll = new Thread(PollPaymentComplete);
                // The payment id is passed to PollPaymentComplete on a separate thread. This
                // method does not wait for that thread, so it returns while polling may still be
                // running.
                threadPoll.Start(paymentId);

                // The check's payments are reloaded before searching, so the new payment id can be
                // found.
                GetPayments();

                payment = FindPayment(paymentId);
            }
            catch (System.Runtime.InteropServices.COMException comException)
            {
                AlohaConnectError.HandleExceptionResult("CheckOps.PreAuth", result, comException);
            }
            catch (Exception e)
            {
                Debout.WriteException("CheckOps.PreAuth", e);
                result = new AtgResult(e);
            }

            return Debout.WriteFunctionReturning<AtgResult>(TraceLevels.TraceL2, "PreAuth", result);
        }

        /// <summary>
        /// Pre-authorizes using only track data. It reads the card number from the track, finds its
        /// card type, picks a tender for that type, and hands the track to the full overload.
        /// </summary>
        public AtgResult PreAuth(double amount, string trackInfo, out Payment payment)
        {
            Debout.WriteFunctionStart(TraceLevels.TraceL2, "PreAuth", new object[] { amount });
            AtgResult result = new AtgResult();
            payment = null;
            try
            {
                string cardId = Utils.GetCardNumberFromTrack(trackInfo);
                if (string.IsNullOrEmpty(cardId))
                {
                    Debout.Write(LogSeverityLevel.Warning, "CardId was not found");
                    // An unreadable card number gives code -1 with a message the user can see.
                    result.Code = -1;
                    result.Message = "CardId not found from track";
                    result.UserMessage = "Card could not be read";
                    return Debout.WriteFunctionReturning<AtgResult>(TraceLevels.TraceL2, "Preauth(trackInfo)", result);

                }
                CardType cardTypeFromTrack = Utils.FindCardTypeFromCardNumber(cardId);
                if (CardType.Unknown == cardTypeFromTrack)
                {
                    // An unrecognized card type gets its own code, -407, which sets it apart from
                    // the -1 failures.
                    result.Code = -407;
                    result.Message = "Payment Card Type Not Found";
                    result.UserMessage = "Payment Card Type Not Found";
                    return Debout.WriteFunctionReturning<AtgResult>(TraceLevels.TraceL2, "Preauth(trackInfo)", result);
                }
                Tender tender = null;
                // The first tender, in the order AlohaEntities.Instance.Tenders lists them, whose
                // Cardtype equals the detected type is used.
                foreach (Tender t in AlohaEntities.Instance.Tenders)
                {
                    if (t.Cardtype == (int)cardTypeFromTrack)
                    {
                        tender = t;
                        break;
                    }
                }
                if (null == tender)
                {
                    Debout.Write(LogSeverityLevel.Warning, "No tender found for card type {0}", cardTypeFromTrack);
                    result.Code = -1;
                    result.Message = "No Tender found for card type " + cardTypeFromTrack.ToString();
                    result.UserMessage = "Unsupported card type";
                    return Debout.WriteFunctionReturning<AtgResult>(TraceLevels.TraceL2, "Preauth(trackInfo)", result);
                }
                // Card number, expiry, start date, security code and AVS are passed as empty
                // strings, so trackInfo is the only card data sent.
                return PreAuth(tender, amount, "", "", trackInfo, "", "", "", out payment);
            }
            catch (Exception e)
            {
                Debout.WriteException("CheckOps.Preauth(trackInfo)", e);
                // Exceptions here return without the function-return trace, unlike the early-exit
                // paths above.
                return new AtgResult(e);
            }
        }
        public AtgResult PreAuth(double amount, string trackInfo)
        {
            Payment newPayment;
            return PreAuth(amount, trackInfo, out newPayment);
        }
        /// <summary>
        /// Asks for more on an existing pre-authorized payment of this check, then polls that
        /// payment on a background thread without waiting.
        /// </summary>
        public AtgResult IncreasePreAuth(Payment payment, double amount)
        {
            Debout.WriteFunctionStart(TraceLevels.TraceL2, "IncreasePreAuth", new object[] { payment.Id, amount });
            AtgResult result = new AtgResult();
            IUpiFohUtil3 upi = AlohaConnectFactory.GetUpiFohUtil() as IUpiFohUtil3;
            try
            {
                // The argument order here is terminal, check, amount, then payment id, which
                // differs from ApplyPreAuth.
                upi.IncreasePreAuth(_terminal.Id, Id, amount, (int)payment.Id);
                // poll to see when the payment is completed
                Thread threadPoll = new Thread(PollPaymentComplete);
                threadPoll.Start((int)(payment.Id));

            }
            catch (System.Runtime.InteropServices.COMException comException)
            {
                AlohaConnectError.HandleExceptionResult("CheckOps.IncreasePreAuth", result, comException);
            }
            catch (Exception e)
            {
                Debout.WriteException("CheckOps.IncreasePreAuth", e);
                result = new AtgResult(e);
            }

            return Debout.WriteFunctionReturning<AtgResult>(TraceLevels.TraceL2, "IncreasePreAuth", result);
        }
        /// <summary>
        /// Closes a pre-authorized payment with the final amount and tip, then polls that payment
        /// on a background thread, as IncreasePreAuth does.
        /// </summary>
        public AtgResult ClosePreAuth(Payment payment, double amount, double tip)
        {
            Debout.WriteFunctionStart(TraceLevels.TraceL2, "ClosePreAuth", new object[] { payment.Id, amount, tip });
            AtgResult result = new AtgResult();
            IUpiFohUtil3 upi = AlohaConnectFactory.GetUpiFohUtil() as IUpiFohUtil3;
            try
            {
                 upi.ClosePreAuth(_terminal.Id, Id, amount, tip, (int)payment.Id);
                 // poll to see when the payment is completed
                 Thread threadPoll = new Thread(PollPaymentComplete);
                 threadPoll.Start((int)(payment.Id));

            }
            catch (System.Runtime.InteropServices.COMException comException)
            {
                AlohaConnectError.HandleExceptionResult("CheckOps.ClosePreAuth", result, comException);
            }
            catch (Exception e)
            {
                Debout.WriteException("CheckOps.ClosePreAuth", e);
                result = new AtgResult(e);
            }

            return Debout.WriteFunctionReturning<AtgResult>(TraceLevels.TraceL2, "ClosePreAuth", result);
        }
        /// <summary>
        /// Sends the pre-auth print request for the payment and amount. Unlike the other pre-auth
        /// calls, it starts no polling thread.
        /// </summary>
        public AtgResult PrintPreAuth(Payment payment, double amount)
        {
            Debout.WriteFunctionStart(TraceLevels.TraceL2, "PrintPreAuth", new object[] { payment.Id, amount });
            AtgResult result = new AtgResult();
            IUpiFohUtil3 upi = AlohaConnectFactory.GetUpiFohUtil() as IUpiFohUtil3;
            try
            {
                 upi.PrintPreAuth(_terminal.Id, Id, amount, (int)payment.Id);
            }
            catch (System.Runtime.InteropServices.COMException comException)
            {
                AlohaConnectError.HandleExceptionResult("CheckOps.PrintPreAuth", result, comException);
            }
            catch (Exception e)
            {
                Debout.WriteException("CheckOps.PrintPreAuth", e);
                result = new AtgResult(e);
            }

            return Debout.WriteFunctionReturning<AtgResult>(TraceLevels.TraceL2, "PrintPreAuth", result);
        }

        public bool IsRoundingActive
        {
            get
            {
                bool result = false;

                // This method supported in Fenvivia 1.1 and newer
                try
                {
                    // This interface exists only on newer Fenvivia; when absent, rounding counts as
                    // inactive, and any exception also leaves the result false.
                    IARadCheckRounding fenviviaCheckRounding = AlohaConnectFactory.GetARadApi<IARadCheckRounding>();
                   if (null != fenviviaCheckRounding)
                    {
                        // Asks the POS whether rounding is active for this check's Id.
                        result = fenviviaCheckRounding.IsRoundingActive(Id);
                    }
                    else
                    {
                        Debout.Write(LogSeverityLevel.Warning, "IsRoundingActive called but Fenvivia does not support it.");
                        result = false;
                    }
                }
                catch (Exception e)
                {
                    Debout.WriteException("IsRoundingActive", e);
                }

                return result;
            }
        }
        /// <summary>
        /// True only when rounding is active and the POS also reports the adjustment as displayed.
        /// A missing interface or an exception gives false.
        /// </summary>
        public bool IsRoundingAdjustmentDisplayed
        {
            get
            {
                bool result = false;

                // This method supported in Fenvivia 1.1 and newer
                try
                {
                    IARadCheckRounding fenviviaCheckRounding = AlohaConnectFactory.GetARadApi<IARadCheckRounding>();
                    if (null != fenviviaCheckRounding)
                    {
                        // Because of short-circuiting, when IsRoundingActive is false the display
                        // query is never made. IsRoundingActive looks up the interface again on
                        // its own.
                        result = (IsRoundingActive) && fenviviaCheckRounding.IsRoundingAdjustmentDisplayed(Id);
                    }
                    else
                    {
                        Debout.Write(LogSeverityLevel.Warning, "IsRoundingAdjustmentDisplayed called but Fenvivia does not support it.");
                        result = false;
                    }
                }
                catch (Exception e)
                {
                    Debout.WriteException("IsRoundingActive", e);
                }

                return result;
            }
        }
        /// <summary>
        /// Gets the rounded subtotal, tax and rounding adjustment for this check in one call. All
        /// three out values start at 0 and stay 0 when the interface is missing or the call fails.
        /// </summary>
        public AtgResult GetCheckRoundedTotals(out double subtotal, out double tax, out double roundingAdjustment)
        {
            Debout.WriteFunctionStart("GetCheckRoundedTotals");
            AtgResult result = new AtgResult();

            subtotal = tax = roundingAdjustment = 0;
            // This method supported in Fenvivia 1.1 and newer
            IARadCheckRounding fenviviaCheckRounding;
            try
            {
                fenviviaCheckRounding = AlohaConnectFactory.GetARadApi<IARadCheckRounding>();
                if (null != fenviviaCheckRounding)
                {
                    fenviviaCheckRounding.GetCheckTotals(Id, out subtotal, out tax, out roundingAdjustment);
                    Debout.Write("subtotal = {0}, tax = {1}, roundingAdjustment = {2}", subtotal, tax, roundingAdjustment);

                }
                else
                {
                    Debout.Write(LogSeverityLevel.Warning, "GetCheckRoundedTotals called but Fenvivia does not support it.");
                    // A missing rounding interface gives code -1 and not an exception result, so
                    // callers can tell an unsupported POS from a failed call.
                    result = new AtgResult(-1, "Method not supported on this version of Fenvivia", "Method not supported on this version of Fenvivia", false);
                }
            }
            catch (System.Runtime.InteropServices.COMException comException)
            {
                AlohaConnectError.HandleExceptionResult("CheckOps.GetCheckRoundedTotals", result, comException);
            }
            catch (Exception e)
            {
                Debout.WriteException("CheckOps.GetCheckRoundedTotals", e);
                result = new AtgResult(e);
            }
            return Debout.WriteFunctionReturning<AtgResult>(TraceLevels.TraceL2, "GetCheckRoundedTotals", result);
        }
        /// <summary>
        /// Asks the rounding interface for this check's balance when paid with the given tender;
        /// balance stays 0 and the code is -1 if the interface is absent.
        /// </summary>
        public AtgResult GetCheckBalanceForTender(Tender tender, out double balance)
        {
            // tender.Id is read here, before the try, so a null tender throws to the caller.
            Debout.WriteFunctionStart("GetCheckBalanceForTender", tender.Id);
            AtgResult result = new AtgResult();

            balance = 0;

            // This method supported in Fenvivia 1.1 and newer
            try
            {
                IARadCheckRounding fenviviaCheckRounding = AlohaConnectFactory.GetARadApi<IARadCheckRounding>();
                if (null != fenviviaCheckRounding)
                {
                     balance = fenviviaCheckRounding.GetCheckBalance(Id, tender.Id);
                     Debout.Write("balance == {0}", balance);
                }
                else
                {
                    Debout.Write(LogSeverityLevel.Warning, "GetCheckBalanceForTender called but Fenvivia does not support it.");
                    result = new AtgResult(-1, "Method not supported on this version of Fenvivia", "Method not supported on this version of Fenvivia", false);
                }
            }
            catch (System.Runtime.InteropServices.COMException comException)
            {
                AlohaConnectError.HandleExceptionResult("CheckOps.GetCheckBalanceForTender", result, comException);
            }
            catch (Exception e)
            {
                Debout.WriteException("CheckOps.GetCheckBalanceForTender", e);
                result = new AtgResult(e);
            }
            return Debout.WriteFunctionReturning<AtgResult>(TraceLevels.TraceL2, "GetCheckBalanceForTender", result);

        }

        /// <summary>
        /// Sends a quantity or weight, as chosen by isWeight, for an existing entry. If the API
        /// object is not IARadApi4, the cast gives null, and the call throws and becomes an
        /// exception result.
        /// </summary>
        public AtgResult ApplyItemQuantity(Entry entry, double units, bool isWeight)
        {
            Debout.WriteFunctionStart("ApplyItemQuantity", entry.Id, units, isWeight);
            AtgResult result = new AtgResult();

            try
            {
                IARadApi4 fenviviaApi = AlohaConnectFactory.GetARadApi() as IARadApi4;
                fenviviaApi.QuantityPriceItem(_terminal.Id, entry.Id, units, isWeight);

            }
            catch (System.Runtime.InteropServices.COMException comException)
            {
                AlohaConnectError.HandleExceptionResult("CheckOps.ApplyItemQuantity", result, comException);
            }
            catch (Exception e)
            {
                Debout.WriteException("CheckOps.ApplyItemQuantity", e);
                result = new AtgResult(e);
            }

            return Debout.WriteFunctionReturning<AtgResult>(TraceLevels.TraceL2, "ApplyItemQuantity", result);
        }

      #region ICheckOps Members


        /// <summary>
        /// This command applies larger size of item.
        /// For example, small pizza price changed to large pizza price.
        /// </summary>
        /// <param name="entry">Entry</param>
        /// <param name="action">Action</param>
        /// <returns>AtgResult</returns>
        public AtgResult ChangeSize(Entry entry, int action)
        {
            Debout.WriteFunctionStart(TraceLevels.TraceL2, "ChangeSize", entry, action);
            AtgResult result = new AtgResult();

            // Get the Fenvivia 1.2 interface, not available until 1.2
            IARadCheckItems ip = AlohaConnectFactory.GetARadApi<IARadCheckItems>();
            try
            {
                // ip is fetched before the try. If the interface is absent, ip is null, this call
                // throws a NullReferenceException, and the general catch returns it as an
                // exception result.
                ip.ChangeSize(_terminal.Id, Id, entry.Id, action);
            }
            catch (System.Runtime.InteropServices.COMException comException)
            {
                // COM errors fill result and go on to the logged return; other exceptions return
                // at once.
                AlohaConnectError.HandleExceptionResult("CheckOps.ChangeSize", result, comException);
            }
            catch (Exception e)
            {
                Debout.WriteException("CheckOps.ChangeSize not supported in this version of POS", e);
                return new AtgResult(e);
            }

            return Debout.WriteFunctionReturning<AtgResult>(TraceLevels.TraceL2, "ChangeSize", result);
        }
#endregion

        #region ICheckOps Members


        /// <summary>
        /// Applies a package promo for the given guest count to this check. Every exit, including a
        /// missing interface and an exception, returns through the function-return trace.
        /// </summary>
        public AtgResult ApplyPackagePromo(int packagePromoId, int guestCount)
        {
            Debout.WriteFunctionStart(TraceLevels.TraceL2, "ApplyPackagePromo", packagePromoId, guestCount);

            try
            {
                IARadPackagePromo ip = AlohaConnectFactory.GetARadApi<IARadPackagePromo>();
                // Older Fenvivia without the package promo interface gets code -1 instead of an
                // exception.
                if (null == ip)
                {
                    return Debout.WriteFunctionReturning<AtgResult>(TraceLevels.TraceL2, "ApplyPackagePromo", new AtgResult(-1, "Invalid Fenvivia Version", "The requested command is not available in this version of Fenvivia", false));
                }
                ip.ApplyPackagePromo(_terminal.Id, Id, packagePromoId, guestCount);
                return Debout.WriteFunctionReturning<AtgResult>(TraceLevels.TraceL2, "ApplyPackagePromo", new AtgResult());
            }
            catch (Exception e)
            {
                Debout.WriteException("ApplyPackagePromo", e);
                return Debout.WriteFunctionReturning<AtgResult>(TraceLevels.TraceL2, "ApplyPackagePromo", new AtgResult(e));
            }
        }



        public AtgResult DeletePackagePromo(int packagePromoId, int managerId, int reasonCodeId)
        {
            Debout.WriteFunctionStart(TraceLevels.TraceL2, "DeletePackagePromo", packagePromoId, managerId, reasonCodeId);

            try
            {
                IARadPackagePromo ip = AlohaConnectFactory.GetARadApi<IARadPackagePromo>();
                if (null == ip)
                {
                    return Debout.WriteFunctionReturning<AtgResult>(TraceLevels.TraceL2, "DeletePackagePromo", new AtgResult(-1, "Invalid Fenvivia Version", "The requested command is not available in this version of Fenvivia", false));
                }
                // The manager id comes before the check id in this call, and the reason code comes
                // last.
                ip.DeletePackagePromo(_terminal.Id, managerId, Id, packagePromoId, reasonCodeId);
                return Debout.WriteFunctionReturning<AtgResult>(TraceLevels.TraceL2, "DeletePackagePromo", new AtgResult());
            }
            catch (Exception e)
            {
                // Any exception from the lookup or the delete becomes an exception result after
                // being logged.
                Debout.WriteException("DeletePackagePromo", e);
                return Debout.WriteFunctionReturning<AtgResult>(TraceLevels.TraceL2, "DeletePackagePromo", new AtgResult(e));
            }
        }
        #endregion
    }
}
