/*
 * Wraps point-of-sale COM interfaces in one lazily created instance and turns their enumerations,
 * object lookups and function calls into plain return values. The private constructor obtains four
 * interfaces from AlohaFOHFactory and rethrows on any failure, so a published instance has all
 * four fields set; the printer, helper and IARadApi7 objects are fetched per call instead. Readers
 * walk depot enumerations or check-entry arrays, filtering by modifier code, entry type and a
 * configured open-item id. Writers add items, messages, promos and check attributes. Most public
 * methods catch and log their own exceptions and return a default such as 0, -1, false or an empty
 * value.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using AlohaFOHLib;
using TelteBex;
using AlviNor.Messages;

namespace AlviNor
{
    /// <summary>
    /// Kept out of COM visibility. Callers reach it only through CreateObject, since the
    /// constructor is private.
    /// </summary>
    [ComVisible(false)]
    public class AlohaFOHObject
    {
        private const uint E_FAIL = 0x80004005;

        /// <summary>
        /// The single shared instance handed out by CreateObject. It stays null until a
        /// construction succeeds and is not replaced afterwards anywhere in this class.
        /// </summary>
        private static AlohaFOHObject _instance = null;

        /// <summary>
        /// Static log writer shared by every method. It is initialized before any instance exists,
        /// so the constructor can already log through it.
        /// </summary>
        private static ILogWriter Debout = DeboutWriter.ProvideLogWriter("AlviNor.AlohaFOHObject", "DEBOUT.AlviNor");

        /// <summary>
        /// Function interface used for check mutations, attribute reads and writes, login, messages
        /// and display refresh. It is set once in the constructor.
        /// </summary>
        private IFenviviaFuncs12 m_FenviviaFuncsObj;
        /// <summary>
        /// Depot interface used for read lookups, both enumerations by object type and
        /// FindObjectFromId queries.
        /// </summary>
        private IFenviviaDepot m_FenviviaDepotObj;
        /// <summary>
        /// Business-object interface. Only GetCheckIdsFromTable uses it, and that method
        /// null-checks it first.
        /// </summary>
        private SybeDorAlohaBusinessObjects _atgFuncs;
        /// <summary>
        /// Interface behind GetCheckEntriesEx. That helper returns null instead of calling it when
        /// this field is null.
        /// </summary>
        private IARadFenviviaFuncs23 _iradApi23;

        /// <summary>
        /// Returns the one shared instance, constructing it on first use. If the constructor
        /// throws, the assignment never happens, so _instance stays null and the next call tries
        /// construction again.
        /// </summary>
        public static AlohaFOHObject CreateObject()
        {
            if (_instance == null)
            {
                _instance = new AlohaFOHObject();
            }

            return _instance;
        }

        ~AlohaFOHObject()
        {
        }

        /// <summary>
        /// Acquires the four COM interfaces in a fixed order: funcs, depot, business objects, then
        /// the version 23 interface. Each block logs an error naming the interface and rethrows. A
        /// failure at any step means the later steps are never attempted and CreateObject publishes
        /// no instance.
        /// </summary>
        private AlohaFOHObject()
        {
            Debout.Write(LogSeverityLevel.Flow, ".....................................");
            Debout.Write(LogSeverityLevel.Flow, "AlohaFOHObject is created...");
            Debout.Write(LogSeverityLevel.Flow, ".....................................");

            try
            {
                if (m_FenviviaFuncsObj == null)
                {
                    m_FenviviaFuncsObj = AlohaFOHFactory.GetFenviviaFuncs12();
                }
                Debout.Write(LogSeverityLevel.Flow, "AlohaFOHObject created FenviviaFuncs COM object");
            }
            catch (Exception ex)
            {
                Debout.Write(LogSeverityLevel.Error, "AlohaFOHObject couldn't create FenviviaFuncs COM object");
                // Rethrowing aborts construction, so no half-initialized instance can be handed
                // out. The other three blocks end the same way.
                throw ex;
            }

            try
            {
                if (m_FenviviaDepotObj == null)
                {
                    m_FenviviaDepotObj = AlohaFOHFactory.GetFenviviaDepot();
                }
                Debout.Write(LogSeverityLevel.Flow, "AlohaFOHObject created FenviviaDepot COM object");
            }
            catch (Exception ex)
            {
                Debout.Write(LogSeverityLevel.Error, "AlohaFOHObject couldn't create FenviviaDepot COM object");
                throw ex;
            }

            try
            {
                if (_atgFuncs == null)
                {
                    _atgFuncs = AlohaFOHFactory.GetZallenixObjects();
                }
                Debout.Write(LogSeverityLevel.Flow, "AlohaFOHObject created SybeDorAlohaBusinessObjects COM object");
            }
            catch (Exception ex)
            {
                Debout.Write(LogSeverityLevel.Error, "AlohaFOHObject couldn't create SybeDorAlohaBusinessObjects COM object");
                throw ex;
            }

            try
            {
                if (_iradApi23 == null)
                {
                    _iradApi23 = AlohaFOHFactory.GetARadFenviviaFuncs23();
                }
                Debout.Write(LogSeverityLevel.Flow, "AlohaFOHObject created GetARadFenviviaFuncs23 COM object");
            }
            catch (Exception ex)
            {
                Debout.Write(LogSeverityLevel.Error, "AlohaFOHObject couldn't create GetARadFenviviaFuncs23 COM object");
                throw ex;
            }
        }

        /// <summary>
        /// Copies the ids from GetAllCheckIdsOnTable into a new list. If the business object is
        /// null, the empty list is returned unwrapped. If the COM call or its enumeration throws
        /// partway, the ids copied before the failure are still returned.
        /// </summary>
        public IList<int> GetCheckIdsFromTable(int termId, int tableId)
        {
            List<int> checkIdList = new List<int>();
            if (_atgFuncs == null)
            {
                return checkIdList;
            }

            try
            {
                var checkIds = _atgFuncs.GetAllCheckIdsOnTable(termId, tableId);
                foreach (var checkId in checkIds)
                {
                    checkIdList.Add(checkId);
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException("GetCheckIdsFromTable", ex);
            }

            // AsReadOnly wraps the list, so callers cannot add or remove ids through the returned
            // IList.
            return checkIdList.AsReadOnly();
        }

        /// <summary>
        /// Fetches the first object of depot enumeration type 800. The check-id, employee and seat
        /// readers all start from this object. Returns null when the lookup throws.
        /// </summary>
        public FenviviaObject GetLocalState()
        {
            FenviviaObject fenviviaObj = null;
            try
            {
                FenviviaEnum fenviviaEnum = m_FenviviaDepotObj.GetEnum(800);
                fenviviaObj = fenviviaEnum.First();
            }
            catch (Exception ex)
            {
                Debout.WriteException("GetLocalState", ex);
            }

            return fenviviaObj;
        }

        /// <summary>
        /// Walks local state, then its enumeration 722, then the first object of that enumeration,
        /// and reads the ID attribute. Returns 0 whenever any step fails.
        /// </summary>
        public int GetCurrentCheckIdFromLocalState()
        {
            int currentCheckId = 0;
            FenviviaObject fenviviaObj = null;

            try
            {
                FenviviaObject localStateObj = GetLocalState();

                FenviviaEnum fenviviaEnum = localStateObj.GetEnum(722);
                fenviviaObj = fenviviaEnum.First();
                currentCheckId = fenviviaObj.GetLongVal("ID");
            }
            catch (COMException cex)
            {
                if (cex.ErrorCode == (int)FenviviaErrorCodes.GetLongVal_AttributeNotFound)
                {
                    Debout.Write(DebugLogLevel.DEBUG_LOG_ENABLE, LogSeverityLevel.Info, "GetCurrentCheckIdFromLocalState : Could not find open check");
                }
                else
                {
                    Debout.WriteException("GetCurrentCheckIdFromLocalState", cex);
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException("GetCurrentCheckFromLocalState", ex);
            }

            return currentCheckId;
        }

        /// <summary>
        /// Follows the same path as the check-id reader, but uses enumeration 723 and the
        /// USERNUMBER attribute. The fallback is 9999 rather than 0, so 9999 is returned whenever
        /// the read fails or the attribute is missing.
        /// </summary>
        public int GetLocalStateEmployeeId()
        {
            int currentEmpId = 9999; //Default
            FenviviaObject fenviviaObj = null;

            try
            {
                FenviviaObject localStateObj = GetLocalState();
                FenviviaEnum fenviviaEnum = localStateObj.GetEnum(723);

                fenviviaObj = fenviviaEnum.First();
                currentEmpId = fenviviaObj.GetLongVal("USERNUMBER");
            }
            catch (COMException cex)
            {
                if (cex.ErrorCode == (int)FenviviaErrorCodes.GetLongVal_AttributeNotFound)
                {
                    Debout.Write(LogSeverityLevel.Warning, "GetLocalStateEmployeeId : Could not find current Employee");
                }
                else
                {
                    Debout.WriteException("GetLocalStateEmployeeId", cex);
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException("GetLocalStateEmployeeId", ex);
            }

            return currentEmpId;
        }

        /// <summary>
        /// Looks up the employee under depot type 500 and joins FIRSTNAME and LASTNAME with one
        /// space. For example, "Ann" and "Lee" give "Ann Lee". A successful read always contains at
        /// least the separating space, so "" comes back only on failure.
        /// </summary>
        public string GetEmployeeName(int empId)
        {
            try
            {
                FenviviaEnum fenviviaEnum = m_FenviviaDepotObj.FindObjectFromId(500, empId);
                FenviviaObject empObj = fenviviaEnum.First();

                string firstName = empObj.GetStringVal("FIRSTNAME");
                string lastName = empObj.GetStringVal("LASTNAME");

                return firstName + " " + lastName;
            }
            catch (Exception ex)
            {
                Debout.WriteException("GetEmployeeName", ex);
            }

            return "";
        }

        /// <summary>
        /// Returns the name parts separately and reports success as a bool. Both out values are
        /// reset to empty first. If FIRSTNAME is read but the LASTNAME read throws, empFirstName
        /// keeps the first name while the method returns false.
        /// </summary>
        public bool GetEmployeeName(int empId, out string empFirstName, out string empLastName)
        {
            empFirstName = string.Empty;
            empLastName = string.Empty;

            try
            {
                FenviviaEnum fenviviaEnum = m_FenviviaDepotObj.FindObjectFromId(500, empId);
                FenviviaObject empObj = fenviviaEnum.First();

                empFirstName = empObj.GetStringVal("FIRSTNAME");
                empLastName = empObj.GetStringVal("LASTNAME");

                return true;
            }
            catch (Exception ex)
            {
                Debout.WriteException("GetEmployeeName", ex);
            }

            return false;
        }

        /// <summary>
        /// Finds the check object by id under depot type 540. Returns null when FindObjectFromId
        /// returns null or anything throws. Both callers in this class null-check the result.
        /// </summary>
        private FenviviaObject GetAlohaCheck(int CheckId)
        {
            FenviviaObject checkObject = null;

            try
            {
                FenviviaEnum fenviviaEnum = m_FenviviaDepotObj.FindObjectFromId(540, CheckId);

                // FindObjectFromId's result is tested before First is called on it.
                if (fenviviaEnum != null)
                {
                    checkObject = fenviviaEnum.First();
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException("GetAlohaCheck", ex);
            }

            return checkObject;
        }

        /// <summary>
        /// Reads TERMINALID from the check object. A result of 0 means the check was not found or
        /// the read failed.
        /// </summary>
        public int GetTerminalIdWhereCheckClosed(int checkId)
        {
            int terminalIdWhereCheckClosed = 0;
            try
            {
                FenviviaObject checkObject = GetAlohaCheck(checkId);
                if (checkObject != null)
                {
                    terminalIdWhereCheckClosed = checkObject.GetLongVal("TERMINALID");
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException("GetTerminalIdWhereCheckClosed", ex);
            }

            return terminalIdWhereCheckClosed;
        }

        /// <summary>
        /// Writes a named attribute on the check (object type 540) through the funcs interface.
        /// Errors are logged and swallowed, so the caller gets no signal that the write failed.
        /// </summary>
        public void SetDataOnCheck(int checkId, string name, string value)
        {
            try
            {
                m_FenviviaFuncsObj.SetObjectAttribute(540, checkId, name, value);
                // The log line carries the result of Utils.MaskCreditCardNumber instead of the raw
                // value, or the word "empty" for null or "" input.
                string valueForLog = String.IsNullOrEmpty(value) ? "empty" : Utils.MaskCreditCardNumber(value);
                Debout.Write(DebugLogLevel.DEBUG_LOG_ENABLE, string.Format("\t\t\t\tSetDataOnCheck(checkId={0}, name={1}, value={2}) returning {3}", checkId, name, valueForLog, valueForLog));
            }
            catch (Exception ex)
            {
                Debout.WriteException("SetDataOnCheck", ex);
            }
        }

        /// <summary>
        /// Returns the raw attribute value to the caller, while only the masked form is logged.
        /// Returns "" when the call throws, so an empty result does not tell a failed read apart
        /// from an empty attribute.
        /// </summary>
        public string GetDataFromCheck(int checkId, string name)
        {
            try
            {
                string checkData = m_FenviviaFuncsObj.GetObjectAttribute(540, checkId, name);
                string checkDataForLog = String.IsNullOrEmpty(checkData) ? "empty" : Utils.MaskCreditCardNumber(checkData);
                Debout.Write(DebugLogLevel.DEBUG_LOG_ENABLE, string.Format("\t\t\t\tGetDataFromCheck(checkID={0}, name={1}) returning {2}", checkId, name, checkDataForLog));
                return checkData;
            }
            catch (Exception ex)
            {
                Debout.WriteException("GetDataFromCheck", ex);
            }

            return "";
        }

        /// <summary>
        /// Passes the attribute straight to the funcs interface's AddCheckInfo, bracketed by start
        /// and end log entries. The end entry is written even on failure, because the exception is
        /// caught between the two.
        /// </summary>
        public void AddCheckInfo(int termId, int checkId, string attributeName, string attributeValue)
        {
            Debout.WriteFunctionStart("AddCheckInfo", termId, checkId, attributeName, attributeValue);
            try
            {
                m_FenviviaFuncsObj.AddCheckInfo(termId, checkId, attributeName, attributeValue);
            }
            catch (Exception ex)
            {
                Debout.WriteException("AddCheckInfo", ex);
            }
            Debout.WriteFunctionEnd("AddCheckInfo");
        }

        /// <summary>
        /// Adds an item to a seat, closes it with EndItem, then attaches "Card:" plus the masked
        /// number as a special message. ApplySpecialMessage needs the entry id that
        /// BeginPivotSeatItem returned, so the order is fixed. The out values are filled only after
        /// all three calls succeed. On failure both stay 0 and false is returned, although earlier
        /// calls may already have changed the check.
        /// </summary>
        public bool SetItemWithData(int termId, int checkIdValue, int itemId, double price, string cardNumber, int seatNum, out int openItemEntryId, out int spcMsgEntryId)
        {
            openItemEntryId = 0;
            spcMsgEntryId = 0;

            try
            {
                string maskedCardNumber = Utils.MaskCreditCardNumber(cardNumber);
                // Only the masked number reaches the log. The out values printed here are still
                // their initial 0.
                Debout.Write(
                    2,
                    "SetItemWithData(checkIdValue={0}, itemId={1}, price={2}, " +
                    "cardNumber={3}, seatNum={4}, out int openItemEntryId, out int spcMsgEntryId) called",
                    checkIdValue, itemId, price, maskedCardNumber, seatNum, openItemEntryId, spcMsgEntryId);

                // Passes an empty string as the item text, unlike SetOpenItemWithData, which
                // passes the configured OpenItemText.
                int openItemEntryIdTemp = m_FenviviaFuncsObj.BeginPivotSeatItem(termId, checkIdValue, itemId, "", price, seatNum);
                m_FenviviaFuncsObj.EndItem(termId);
                int spcMsgEntryIdTemp = m_FenviviaFuncsObj.ApplySpecialMessage(termId, checkIdValue, openItemEntryIdTemp, "Card:" + maskedCardNumber);
                openItemEntryId = openItemEntryIdTemp;
                spcMsgEntryId = spcMsgEntryIdTemp;
                // The display refresh runs only after both the item and the message entry are
                // added.
                m_FenviviaFuncsObj.RefreshCheckDisplay();
                return true;
            }
            catch (Exception ex)
            {
                Debout.WriteException("SetItemWithData", ex);
            }
            return false;
        }

        /// <summary>
        /// Follows the same begin, end and message sequence as SetItemWithData. The item id and
        /// text come from the client service-provider setting instead of the caller. An OpenItemId
        /// read as 0 stops the method before anything is added to the check.
        /// </summary>
        public bool SetOpenItemWithData(
            int termId, int checkIdValue, double amount, string cardNumber, int seatNum, out int openItemEntryId, out int spcMsgEntryId)
        {
            openItemEntryId = 0;
            spcMsgEntryId = 0;

            try
            {
                AtgSetting setting = AtgSettings.Instance.GetClientServiceProviderSetting("Kobie");
                int openItemId = setting.GetIntValue("OpenItemId");
                if (openItemId == 0) // Not found
                {
                    Debout.Write(LogSeverityLevel.Warning, "Error in Setting the openItem message on check, since OpenItemId is not found in configuration");
                    return false;
                }

                string openItemText = setting.GetStringValue("OpenItemText");
                int newOpenItemEntryId = m_FenviviaFuncsObj.BeginPivotSeatItem(termId, checkIdValue, openItemId, openItemText, amount, seatNum);
                m_FenviviaFuncsObj.EndItem(termId);
                int specialMessageEntryId = m_FenviviaFuncsObj.ApplySpecialMessage(termId, checkIdValue, newOpenItemEntryId, "Card:" + Utils.MaskCreditCardNumber(cardNumber));
                openItemId = newOpenItemEntryId;
                openItemEntryId = newOpenItemEntryId;
                spcMsgEntryId = specialMessageEntryId;
                m_FenviviaFuncsObj.RefreshCheckDisplay();
                return true;
            }
            catch (Exception ex)
            {
                Debout.WriteException("SetOpenItemWithData", ex);
            }
            return false;
        }

        /// <summary>
        /// Searches the tender-media enumeration for the record whose ID equals tenderId and
        /// returns its NAME. COM errors are logged as a warning carrying the XML message built from
        /// the parsed HRESULT. Any failure leaves the result as "".
        /// </summary>
        private string GetTenderName(int tenderId)
        {
            string tenderName = "";
            FenviviaObject tenderRecord = null;

            try
            {
                int objectType = (int)FenviviaObjectTypes.TenderMedias;
                FenviviaEnum fenviviaEnum = m_FenviviaDepotObj.GetEnum(objectType);

                const string tenderKey = "ID";
                tenderRecord = fenviviaEnum.FindFromLongAttr(tenderKey, tenderId);

                tenderName = tenderRecord.GetStringVal("NAME");
            }
            catch (COMException cex)
            {
                string errorXml = TelteBex.COMErrorCodeClass.GetXMLErrorMessage(COMErrorCodeClass.ParseHResult(cex));
                Debout.Write(LogSeverityLevel.Warning, "GetTenderName Error -> " + errorXml);
            }
            catch (Exception ex)
            {
                Debout.WriteException("GetTenderName", ex);
            }

            return tenderName;
        }

        /// <summary>
        /// Mirrors GetTenderName but is keyed on CARDTYPE. It finds the tender whose CARDTYPE
        /// equals the numeric value of cardType and returns its ID, or -1 when the lookup fails.
        /// </summary>
        private int GetTenderId(TelteBex.CardType cardType)
        {
            int tenderId = -1;
            FenviviaObject tenderRecord = null;

            try
            {
                int objectType = (int)FenviviaObjectTypes.TenderMedias;
                FenviviaEnum fenviviaEnum = m_FenviviaDepotObj.GetEnum(objectType);

                const string key = "CARDTYPE";
                tenderRecord = fenviviaEnum.FindFromLongAttr(key, (int)cardType);
                tenderId = tenderRecord.GetLongVal("ID");
            }
            catch (COMException cex)
            {
                string errorXml = TelteBex.COMErrorCodeClass.GetXMLErrorMessage(COMErrorCodeClass.ParseHResult(cex));
                Debout.Write(LogSeverityLevel.Warning, "GetTenderId Error -> " + errorXml);
            }
            catch (Exception ex)
            {
                Debout.WriteException("GetTenderName", ex);
            }

            return tenderId;
        }

        /// <summary>
        /// Only the subtotal is handed back; the tax is read and dropped. On failure, total keeps
        /// whatever value the caller passed in.
        /// </summary>
        public void GetTotal(int checkId, ref double total)
        {
            try
            {
                double subtotal = 0;
                double tax = 0;

                // GetCheckTotal fills subtotal and tax through out parameters. For example,
                // subtotal 20.00 and tax 1.60 leave total at 20.00.
                m_FenviviaFuncsObj.GetCheckTotal(checkId, out subtotal, out tax);

                double final = 0;
                final = subtotal;

                total = final;
            }
            catch (Exception ex)
            {
                Debout.WriteException("GetTotal", ex);
            }
        }

        /// <summary>
        /// Scans the IARadApi7 entries for one whose ItemId matches and whose ModifierCode is 8 or
        /// 12, returning true on the first hit. If GetCheckEntries returns null, the foreach
        /// throws, the exception is logged and false is returned.
        /// </summary>
        public bool IsItemVoidedOnCheck(int checkId, int itemId)
        {
            try
            {
                Debout.Write(DebugLogLevel.DEBUG_LOG_ENABLE, "IsItemVoidedOnCheck called");
                ICheckEntry[] orderInfoArray = GetCheckEntries(checkId);

                foreach (ICheckEntry checkEntry in orderInfoArray)
                {
                    if ((checkEntry.ModifierCode == 8) || (checkEntry.ModifierCode == 12))
                    {
                        if (checkEntry.ItemId == itemId)
                        {
                            Debout.Write(DebugLogLevel.DEBUG_LOG_ENABLE, "\t\t\t\t IsItemVoidedOnCheck {0} was voided", checkEntry.ItemId);
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException("IsCardDeletedFromCheck", ex);
            }

            return false;
        }

        /// <summary>
        /// Returns true if any entry for itemId has a modifier code other than 8 or 12. For
        /// example, entries (item 5, code 8) and (item 5, code 0) give true, while a lone (item 5,
        /// code 12) gives false.
        /// </summary>
        public bool IsItemFoundOnCheck(int checkId, int itemId)
        {
            try
            {
                Debout.Write(DebugLogLevel.DEBUG_LOG_ENABLE, String.Format("\t\t IsItemFoundOnCheck called to find item {0} on check {1}", itemId, checkId));
                ICheckEntry[] orderInfoArray = GetCheckEntries(checkId);
                Debout.Write(DebugLogLevel.DEBUG_LOG_ENABLE, "\t\t\t\t IsItemFoundOnCheck orderInfoArray count {0}", orderInfoArray.Length);
                for (int idx = 0; idx < orderInfoArray.Length; ++idx)
                {
                    ICheckEntry checkEntry = orderInfoArray[idx];
                    Debout.Write(DebugLogLevel.DEBUG_LOG_ENABLE, "\t\t\t\t IsItemFoundOnCheck CheckEntry {0}", checkEntry.ItemId);
                    if ((checkEntry.ModifierCode == 8) || (checkEntry.ModifierCode == 12))
                    {
                        if (checkEntry.ItemId == itemId)
                        {
                            Debout.Write(DebugLogLevel.DEBUG_LOG_ENABLE, "\t\t\t\t IsItemFoundOnCheck {0} was voided", checkEntry.ItemId);
                            // continue skips the ItemId test below, which would otherwise count
                            // this entry as found.
                            continue;
                        }
                    }
                    if (checkEntry.ItemId == itemId)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException("IsItemFoundOnCheck", ex);
            }

            return false;
        }

        /// <summary>
        /// Replaces the five XML special characters with entity references. &amp; must be replaced
        /// first, otherwise the &amp; of each inserted entity would be escaped again; for example,
        /// "&lt;" would become "&amp;amp;lt;". A null input throws here, because the method has no
        /// try block.
        /// </summary>
        public string EscapeXml(string input)
        {
            string output = string.Empty;

            output = input.Replace("&", "&amp;");
            output = output.Replace("'", "&apos;");
            output = output.Replace("\"", "&quot;");
            output = output.Replace(">", "&gt;");
            output = output.Replace("<", "&lt;");

            return output;
        }

        /// <summary>
        /// Fills an Item from an ICheckEntry by copying the product id and price, looking up the
        /// category name per item and XML-escaping the description. DayPartID, SubCatergoryName and
        /// DiscountedPrice are set to blank or 0. The ref parameter is not reassigned; only the
        /// object's fields change.
        /// </summary>
        private void GetItemDetailsFromCheckEntry(ICheckEntry ce, ref Item itemObj)
        {
            itemObj.ProductID = ce.ItemId;
            itemObj.DayPartID = "";
            itemObj.Price = ce.Price;
            itemObj.CatergoryName = GetSalesCategoryName(ce.ItemId);
            itemObj.SubCatergoryName = "";
            itemObj.Description = EscapeXml(ce.LongDisplayName);
            itemObj.DiscountedPrice = 0;
        }

        /// <summary>
        /// Also copies EntryId, rounds the price to two decimals and sets DiscountedPrice to price
        /// minus entry discount. For example, opriceEx 12.499 and entry_discEx 2.5 give Price 12.5
        /// and DiscountedPrice 10 (9.999 rounded). DiscountType is set to "I" only for a positive
        /// discount; otherwise it is left as it was.
        /// </summary>
        private void GetItemDetailsFromCheckEntryEx(ICheckEntryNewEx ce, ref Item itemObj)
        {
            itemObj.EntryId = ce.entryIdEx;
            itemObj.ProductID = ce.itemIdEx;
            itemObj.DayPartID = "";
            itemObj.Price = Math.Round(ce.opriceEx,2);
            itemObj.CatergoryName = GetSalesCategoryName(ce.itemIdEx);
            itemObj.SubCatergoryName = "";
            itemObj.Description = EscapeXml(ce.longDisplayNameEx);
            itemObj.DiscountedPrice = Math.Round(ce.opriceEx - ce.entry_discEx, 2);
            if (ce.entry_discEx > 0)
            {
                itemObj.DiscountType = "I";
            }
        }

        /// <summary>
        /// Does a two-step lookup: it reads CAT_ID from the item definition, then walks the
        /// sales-category enumeration for a matching ID and takes its NAME. Every failure path
        /// yields "", and the finally block logs the returned value in all cases.
        /// </summary>
        private string GetSalesCategoryName(int itemId)
        {
            Debout.WriteFunctionStart(DebugLogLevel.DEBUG_LOG_ENABLE, "GetSalesCategoryName", itemId);

            string categoryName = string.Empty;
            try
            {
                FenviviaObject itemObj = m_FenviviaDepotObj.FindObjectFromId((int)FenviviaObjectTypes.ITEM_DEFINITION_V100, itemId).First();
                int catId = itemObj.GetLongVal("CAT_ID");

                Debout.Write(DebugLogLevel.DEBUG_LOG_ENABLE, "Checking CAT_ID == {0}", catId);

                // The inner try separates a failure while walking categories from a failure
                // reading the item itself. Both still end with an empty name.
                try
                {
                    FenviviaEnum ienum = m_FenviviaDepotObj.GetEnum((int)FenviviaObjectTypes.SALECATEGORIES_V100);
                    // The loop stops at the first matching ID. If no category matches,
                    // categoryName stays "".
                    foreach (FenviviaObject atgClientObj in ienum)
                    {
                        if (atgClientObj.GetLongVal("ID") == catId)
                        {
                            categoryName = atgClientObj.GetStringVal("NAME");
                            break;
                        }
                    }

                    Debout.Write(LogSeverityLevel.Info, "Unable to find CAT_ID {0}", catId);
                }
                catch (Exception)
                {
                    Debout.Write(LogSeverityLevel.Info, "Unable to find CAT_ID {0}", catId);
                    categoryName = string.Empty;
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException("GetSalesCategoryName", ex);
                categoryName = string.Empty;
            }
            finally
            {
                Debout.WriteFunctionReturning(DebugLogLevel.DEBUG_LOG_ENABLE, "GetSalesCategoryName", categoryName);
            }

            return categoryName;
        }

        /// <summary>
        /// Fetches IARadApi7 from the factory on every call instead of holding it in a field.
        /// Returns null when the factory gives null or the call throws. Callers iterate the result
        /// directly, so a null surfaces as an exception inside their own try blocks.
        /// </summary>
        private ICheckEntry[] GetCheckEntries(int checkId)
        {
            ICheckEntry[] checkEntryInfo = null;
            try
            {
                IARadApi7 aradApi7 = null;
                aradApi7 = AlohaFOHFactory.GetARadApi7();
                if (aradApi7 != null)
                {
                    checkEntryInfo = aradApi7.GetCheckEntries(checkId);
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException("GetCheckEntries", ex);
            }

            return checkEntryInfo;
        }

        /// <summary>
        /// Uses the version 23 interface held since construction and needs the terminal id as well
        /// as the check id. Returns null when that interface is null or the call fails, with the
        /// same effect on callers as GetCheckEntries.
        /// </summary>
        private ICheckEntryNewEx[] GetCheckEntriesEx(int termId, int checkId)
        {
            ICheckEntryNewEx[] checkEntryInfo = null;
            try
            {
                if (_iradApi23 != null)
                {
                    checkEntryInfo = _iradApi23.GetCheckEntriesNewEx(termId, checkId);
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException("GetCheckEntriesEx", ex);
            }

            return checkEntryInfo;
        }

        /// <summary>
        /// Returns the item id of the entry whose entry id matches, or 0 when none matches or the
        /// lookup fails. Deleted entries are skipped unless includeDeletedEntries is true. Entries
        /// in other states, voided included, are still matched.
        /// </summary>
        public int GetItemIdFromEntryId(int termId, int checkId, int entryId, bool includeDeletedEntries = false)
        {
            int itemId = 0;
            try
            {
                ICheckEntryNewEx[] checkEntryInfo = GetCheckEntriesEx(termId, checkId);
                foreach (ICheckEntryNewEx ce in checkEntryInfo)
                {
                    if (ce.modifierCodeEx == (uint)CheckEntryState.FenviviaCheckStateDeleted && !includeDeletedEntries)
                    {
                        continue;
                    }

                    if (ce.entryIdEx == entryId)
                    {
                        itemId = ce.itemIdEx;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException("GetItemIdFromEntryId", ex);
            }

            return itemId;
        }

        /// <summary>
        /// Counts entries of the configured open item and returns their entry ids. An entry counts
        /// only if it is neither deleted nor voided, is not a gratuity, discount, promo-comp or
        /// promo-target entry, and has an item id equal to OpenItemId. Returns -1 on failure.
        /// entryIds may then still hold ids collected before the error.
        /// </summary>
        public int HowManyKobiCardDetailsOnCheck(int termId, int checkId, out List<int> entryIds)
        {
            int entryCount = 0;
            entryIds = new List<int>();
            try
            {
                ICheckEntryNewEx[] checkEntryInfo = GetCheckEntriesEx(termId, checkId);
                AtgSetting setting = AtgSettings.Instance.GetClientServiceProviderSetting("Kobie");
                int openItemId = setting.GetIntValue("OpenItemId");

                foreach (ICheckEntryNewEx ce in checkEntryInfo)
                {
                    if ((ce.modifierCodeEx == (uint)CheckEntryState.FenviviaCheckStateDeleted) ||
                       (ce.modifierCodeEx == (uint)CheckEntryState.FenviviaCheckStateVoided) ||
                       (ce.entryTypeEx == (uint)FenviviaAtgCheckEntryTypes.FenviviaAtgCheckEntryTypeGratuity) ||
                       (ce.entryTypeEx == (uint)FenviviaAtgCheckEntryTypes.FenviviaAtgCheckEntryTypeDiscount) ||
                       (ce.entryTypeEx == (uint)FenviviaAtgCheckEntryTypes.FenviviaAtgCheckEntryTypePromoComp) ||
                       (ce.entryTypeEx == (uint)FenviviaAtgCheckEntryTypes.FenviviaAtgCheckEntryTypePromoTargetItem) ||
                       (ce.itemIdEx != openItemId)) //ignore any item that is not kobi card
                    {
                        continue;
                    }

                    entryIds.Add(ce.entryIdEx);
                    entryCount++;
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException("HowManyKobiCardDetailsOnCheck", ex);
                entryCount = -1; //Error
            }

            return entryCount;
        }

        /// <summary>
        /// Turns the check's extended entries into a flat Item list with parent links. Deleted or
        /// voided entries, the configured open item, gratuities, discounts and the given
        /// special-message entry are left out. Promo-comp, promo-target and menu-item-comp entries
        /// are left out only when skipPromoCompEntry is true. Returns 0 on success or -1 on
        /// failure, in which case items holds what was added before the error.
        /// </summary>
        public int GetOrderInfoEx(int termId, int checkId, int openItemEntryId, int specialMessageEntryId, bool skipPromoCompEntry, out List<Item> items)
        {
            int returnCode = 0;
            Item itemObj = null;
            items = new List<Item>();

            try
            {
                ICheckEntryNewEx[] checkEntryInfo = GetCheckEntriesEx(termId, checkId);
                AtgSetting setting = AtgSettings.Instance.GetClientServiceProviderSetting("Kobie");
                int openItemId = setting.GetIntValue("OpenItemId");
                int currParentSeqID = 0;

                for (int i = 0; i < checkEntryInfo.Length; ++i)
                {
                    ICheckEntryNewEx ce = checkEntryInfo[i];
                    if ((ce.modifierCodeEx == (uint)CheckEntryState.FenviviaCheckStateDeleted) ||
                       (ce.modifierCodeEx == (uint)CheckEntryState.FenviviaCheckStateVoided))
                    {
                        continue;
                    }
                    if (ce.itemIdEx == openItemId)
                    {
                        Debout.Write(DebugLogLevel.DEBUG_LOG_ENABLE, "GetOrderInfoEx, skipping openItem Id {0}", openItemId);
                        continue;
                    }
                    if ((ce.entryTypeEx == (uint)FenviviaAtgCheckEntryTypes.FenviviaAtgCheckEntryTypeGratuity) ||
                        (ce.entryTypeEx == (uint)FenviviaAtgCheckEntryTypes.FenviviaAtgCheckEntryTypeDiscount))
                    {
                        continue;
                    }
                    if (skipPromoCompEntry &&
                        ((ce.entryTypeEx == (uint)FenviviaAtgCheckEntryTypes.FenviviaAtgCheckEntryTypePromoComp) ||
                        (ce.entryTypeEx == (uint)FenviviaAtgCheckEntryTypes.FenviviaAtgCheckEntryTypePromoTargetItem) ||
                        (ce.entryTypeEx == (uint)FenviviaAtgCheckEntryTypes.FenviviaAtgCheckEntryMenuItemComp)))
                    {
                        continue;
                    }
                    // Only the special-message entry is matched by entry id. The open item was
                    // already dropped above by its item id.
                    if (specialMessageEntryId == ce.entryIdEx)
                    {
                        Debout.Write(DebugLogLevel.DEBUG_LOG_ENABLE, "GetOrderInfoEx, skipping specialmessage entry id {0}", specialMessageEntryId);
                        continue;
                    }

                    itemObj = new Item();
                    // SequenceID is the index in the unfiltered entry array, so skipped entries
                    // leave gaps. For example, skipping index 1 gives SequenceIDs 0, 2, 3.
                    itemObj.SequenceID = i;
                    // A level-0 entry becomes the current parent only when the entry right after
                    // it in the unfiltered array has a level above 0. Later entries with a level
                    // above 0 link to that parent. For levels [0,0,1], index 1 becomes parent of
                    // index 2. Top-level entries also get 0, so children of index 0 carry the same
                    // value as top-level entries.
                    if (ce.levelEx == 0)
                    {
                        itemObj.ParentSequenceID = 0;
                        if ((i + 1) < checkEntryInfo.Length) //Check there is another entry after this current entry
                        {
                            ICheckEntryNewEx ceNext = checkEntryInfo[i + 1];
                            if (ceNext.levelEx > 0) //The next entry has a level of 1, therefore this entry will be the parent
                            {
                                currParentSeqID = itemObj.SequenceID;
                            }
                        }
                    }
                    else if (ce.levelEx > 0)
                    {
                        itemObj.ParentSequenceID = currParentSeqID;
                    }

                    GetItemDetailsFromCheckEntryEx(ce, ref itemObj);
                    items.Add(itemObj);
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException("GetOrderInfoEx", ex);
                returnCode = -1; //Error
            }

            return returnCode;
        }

        /// <summary>
        /// Counterpart of GetOrderInfoEx that works over IARadApi7 entries. It applies the same
        /// deleted, voided, open-item, gratuity and discount filters and the same parent tracking.
        /// It has no promo-comp filter and needs no terminal id.
        /// </summary>
        public int GetOrderInfo(int checkId, int openItemEntryId, int specialMessageEntryId, out List<Item> items)
        {
            int returnCode = 0;
            Item itemObj = null;
            items = new List<Item>();

            try
            {
                ICheckEntry[] checkEntryInfo = GetCheckEntries(checkId);
                AtgSetting setting = AtgSettings.Instance.GetClientServiceProviderSetting("Kobie");
                int openItemId = setting.GetIntValue("OpenItemId");
                int currParentSeqID = 0;

                for (int i = 0; i < checkEntryInfo.Length; ++i)
                {
                    ICheckEntry ce = checkEntryInfo[i];
                    if ((ce.ModifierCode == (uint)CheckEntryState.FenviviaCheckStateDeleted) ||
                       (ce.ModifierCode == (uint)CheckEntryState.FenviviaCheckStateVoided))
                    {
                        continue;
                    }
                    if (ce.ItemId == openItemId)
                    {
                        Debout.Write(DebugLogLevel.DEBUG_LOG_ENABLE, "GetOrderInfo, skipping openItem Id {0}", openItemId);
                        continue;
                    }
                    if ((ce.EntryType == (uint)FenviviaAtgCheckEntryTypes.FenviviaAtgCheckEntryTypeGratuity) ||
                        (ce.EntryType == (uint)FenviviaAtgCheckEntryTypes.FenviviaAtgCheckEntryTypeDiscount))
                    {
                        continue;
                    }
                    if (specialMessageEntryId == ce.ItemId)
                    {
                        Debout.Write(DebugLogLevel.DEBUG_LOG_ENABLE, "GetOrderInfo, skipping specialmessage entry id {0}", specialMessageEntryId);
                        continue;
                    }

                    itemObj = new Item();
                    itemObj.SequenceID = i;
                    if (ce.Level == 0)
                    {
                        itemObj.ParentSequenceID = 0;
                        if ((i + 1) < checkEntryInfo.Length) //Check there is another entry after this current entry
                        {
                            ICheckEntry ceNext = checkEntryInfo[i + 1];
                            if (ceNext.Level > 0) //The next entry has a level of 1, therefore this entry will be the parent
                            {
                                currParentSeqID = itemObj.SequenceID;
                            }
                        }
                    }
                    else if (ce.Level > 0)
                    {
                        itemObj.ParentSequenceID = currParentSeqID;
                    }

                    // Unlike the extended path, the Item built here gets no EntryId and no
                    // rounding.
                    GetItemDetailsFromCheckEntry(ce, ref itemObj);
                    items.Add(itemObj);
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException("GetOrderInfo", ex);
                returnCode = -1; //Error
            }

            return returnCode;
        }

        /// <summary>
        /// Sends the string to the printer object's PrintStream. Returns 0 also when the factory
        /// gives no printer, so 0 does not confirm that anything printed. -1 means the call threw.
        /// </summary>
        public int PrintToFenvivia(string sXmlToPrint)
        {
            int returnCode = 0;
            try
            {
                FenviviaPrinter fenviviaPrinterObj = AlohaFOHFactory.GetFenviviaPrinter();
                if (fenviviaPrinterObj != null)
                {
                    fenviviaPrinterObj.PrintStream(sXmlToPrint);
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException("PrintToFenvivia", ex);
                returnCode = -1; //Error;
            }

            return returnCode;
        }

        /// <summary>
        /// Displays the message through the funcs interface. Failures are only logged.
        /// </summary>
        public void ShowMessageOnAloha(string sMessage)
        {
            try
            {
                m_FenviviaFuncsObj.DisplayMessage(sMessage);
                Debout.Write(DebugLogLevel.DEBUG_LOG_ENABLE, "ShowMessageOnAloha called");
            }
            catch (Exception ex)
            {
                Debout.WriteException("ShowMessageOnAloha", ex);
            }
        }

        /// <summary>
        /// Reads CURRENT_SEAT directly from the local-state object rather than through a
        /// sub-enumeration. It also null-checks the local state, returning 0 when it is missing.
        /// </summary>
        public int GetCurrentSeatFromLocalState()
        {
            int currentSeat = 0;

            try
            {
                FenviviaObject localStateObj = GetLocalState();
                if (localStateObj != null)
                {
                    currentSeat = localStateObj.GetLongVal("CURRENT_SEAT");
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException("GetCurrentSeatFromLocalState", ex);
            }

            return currentSeat;
        }

        /// <summary>
        /// Walks the check's entry enumeration (type 542) with First and Next until Next returns
        /// null. Returns the ID of the first entry whose DISP_NAME equals displayName exactly and
        /// whose MOD_CODE is not the deleted state. -1 covers no check, no match and failure alike.
        /// </summary>
        private int GetEntryIdFromOrder(int checkId, string displayName)
        {
            try
            {
                FenviviaObject checkObject = GetAlohaCheck(checkId);
                if (checkObject != null)
                {
                    FenviviaEnum entryEnum = checkObject.GetEnum(542);
                    if (entryEnum != null)
                    {
                        FenviviaObject entryObj = entryEnum.First();
                        while (entryObj != null)
                        {
                            string entryName = entryObj.GetStringVal("DISP_NAME");
                            if (entryName == displayName)
                            {
                                if (entryObj.GetLongVal("MOD_CODE") != (int)CheckEntryState.FenviviaCheckStateDeleted)
                                {
                                    return entryObj.GetLongVal("ID");
                                }
                            }
                            entryObj = entryEnum.Next();
                        }
                    }
                }
                return -1;
            }
            catch (Exception ex)
            {
                Debout.WriteException("GetEntryIdFromOrder", ex);
            }

            return -1;
        }

        /// <summary>
        /// Deselects every entry on the terminal, selects only entryId, then applies the promo.
        /// ApplyPromo takes no entry id, so the selection is the only way entryId reaches it.
        /// Dropping the deselect could leave earlier selections active. Returns ApplyPromo's
        /// result, or 0 when any step throws.
        /// </summary>
        public int ApplyPromo(
            int termId, int managerId, int checkId, int databasePromoId, double amount, string ident, int entryId)
        {
            Debout.Write(2,
                "ApplyPromo(termId={0}, managerId={1}, checkId={2}, " +
                "databasePromoId={3}, amount={4}, ident=\"{5}\", entryId={6}) called",
                 termId, managerId, checkId, databasePromoId, amount, ident, entryId);
            int returnCode = 0;

            try
            {
                m_FenviviaFuncsObj.DeselectAllEntries(termId);
                m_FenviviaFuncsObj.SelectEntry(termId, checkId, entryId);
                returnCode = m_FenviviaFuncsObj.ApplyPromo(termId, managerId, checkId, databasePromoId, amount, ident);
            }
            catch (Exception ex)
            {
                Debout.WriteException("ApplyPromo", ex);
            }

            return returnCode;
        }

        /// <summary>
        /// Removes the promo by its check promo id. Errors are logged but not reported to the
        /// caller.
        /// </summary>
        public void DeletePromo(int termId, int managerId, int checkId, int checkPromoId)
        {
            try
            {
                Debout.Write(2,
                    "DeletePromo(termId={0}, managerId={1}, checkId={2}, checkPromoId={3}) called",
                    termId, managerId, checkId, checkPromoId);
                m_FenviviaFuncsObj.DeletePromo(termId, managerId, checkId, checkPromoId);
            }
            catch (Exception ex)
            {
                Debout.WriteException("DeletePromo", ex);
            }
        }

        /// <summary>
        /// Fetches the helper from the factory on each call and resets the terminal's logout timer.
        /// A null helper makes the call a silent no-op.
        /// </summary>
        public void ResetLogoutTimer(int termId)
        {
            try
            {
                SybeDorFenviviaHelper fenviviaHelper = AlohaFOHFactory.GetZallenixFenviviaHelper();
                if (fenviviaHelper != null)
                {
                    fenviviaHelper.ResetLogoutTimer(termId);
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException("ResetLogoutTimer", ex);
            }
        }

        /// <summary>
        /// Looks up the terminal under depot type 780 and returns true only when SERVERTERM reads
        /// exactly 1. Any failure gives false.
        /// </summary>
        public bool IsInterfaceServer(int termId)
        {
            bool serverTerm = false;
            try
            {
                FenviviaEnum fenviviaEnum = m_FenviviaDepotObj.FindObjectFromId(780, termId);
                FenviviaObject fenviviaObj = fenviviaEnum.First();
                serverTerm = fenviviaObj.GetBoolVal("SERVERTERM") == 1;
            }
            catch (Exception ex)
            {
                Debout.WriteException("IsInterfaceServer", ex);
            }

            return serverTerm;
        }

        /// <summary>
        /// Logs out whoever is on the terminal. Errors are logged and swallowed.
        /// </summary>
        public void LogOutUser(int terminalId)
        {
            try
            {
                m_FenviviaFuncsObj.LogOut(terminalId);
            }
            catch (Exception ex)
            {
                Debout.WriteException("LogOutUser", ex);
            }
        }

        /// <summary>
        /// Voids the entry as the manager configured under LoginEmployee in the client
        /// service-provider setting, not as an employee the caller chooses. Errors are logged only.
        /// </summary>
        public void VoidItem(int terminalId, int checkId, int entryId, int voidReason)
        {
            try
            {
                AtgSetting setting = AtgSettings.Instance.GetClientServiceProviderSetting("Kobie");
                int managerId = setting.GetIntValue("LoginEmployee");
                m_FenviviaFuncsObj.ManagerVoidItem(terminalId, managerId, checkId, entryId, voidReason);
            }
            catch (Exception ex)
            {
                Debout.WriteException("VoidItem", ex);
            }
        }

        /// <summary>
        /// Logs the user in and, when LogIn returns a positive value, clocks them in to
        /// jobCodeNumber. The result is LogIn's value, set to 0 on any error other than the two
        /// tolerated ones. The guard returns early only when both numbers are non-positive; for
        /// example, (0, 5) still proceeds.
        /// </summary>
        public int LogInAndClockInUser(int terminalId, int userNumber, int jobCodeNumber, string passwordOrMagData)
        {
            int success = 0;

            if (userNumber <= 0 && jobCodeNumber <= 0)
            {
                return success;
            }

            try
            {
                success = m_FenviviaFuncsObj.LogIn(terminalId, userNumber, passwordOrMagData, passwordOrMagData);
                if (success > 0)
                {
                    try
                    {
                        m_FenviviaFuncsObj.ClockIn(terminalId, jobCodeNumber);
                    }
                    catch (COMException ex)
                    {
                        //AlreadyClockedin exception, silently ignore
                        if (ex.ErrorCode != (int)FenviviaResult.FENVIVIA_AlreadyClockedIn)
                        {
                            // Any other clock-in COM error turns an accepted login into a result
                            // of 0. The login itself is not undone here.
                            success = 0;
                            Debout.WriteException("LogInAndClockInUser ClockIn COM Error", ex);
                        }
                    }
                    catch (Exception ex)
                    {
                        success = 0;
                        Debout.WriteException("LogInAndClockInUser", ex);
                    }

                }
            }
            catch (COMException ex)
            {
                //AlreadyLoggedIn exception, silently ignore
                if (ex.ErrorCode != (int)FenviviaResult.FENVIVIA_AlreadyLoggedIn)
                {
                    // If LogIn throws AlreadyLoggedIn, success is still its initial 0 and ClockIn
                    // is never attempted, so even the tolerated case returns 0.
                    success = 0;
                    Debout.WriteException("LogInAndClockInUser", ex);
                }
            }
            catch (Exception ex)
            {
                success = 0;
                Debout.WriteException("LogInAndClockInUser", ex);
            }

            return success;
        }

        /// <summary>
        /// Redraws the check display through the funcs interface. Errors are logged only.
        /// </summary>
        public void RefreshCheckDisplay()
        {
            try
            {
                m_FenviviaFuncsObj.RefreshCheckDisplay();
            }
            catch (Exception ex)
            {
                Debout.WriteException("RefreshCheckDisplay", ex);
            }
        }

        /// <summary>
        /// Returns true when a non-deleted entry with this entry id is on the check. A voided entry
        /// still counts, since only the deleted state is skipped. Any failure, including a null
        /// entry array, gives false.
        /// </summary>
        public bool IsSpecialMessageEntryExistOnCheck(int termId, int checkId, int specialMessageEntryId)
        {
            try
            {
                ICheckEntryNewEx[] checkEntryInfo = GetCheckEntriesEx(termId, checkId);
                foreach (ICheckEntryNewEx ce in checkEntryInfo)
                {
                    if (ce.modifierCodeEx == (uint)CheckEntryState.FenviviaCheckStateDeleted)
                    {
                        continue;
                    }
                    if (ce.entryIdEx == specialMessageEntryId)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException("IsSpecialMessageEntryExistOnCheck", ex);
            }

            return false;
        }

        /// <summary>
        /// Builds the list of active barcode promos from depot enumeration 21. Records missing
        /// LOWCODE or HIGHCODE are skipped, and inactive ones are dropped after ACTIVE is read. The
        /// remaining attributes are read only for active records. On failure the promos read so far
        /// are still returned.
        /// </summary>
        public PromoBarcode[] LoadPromosWithBarcodes()
        {
            List<PromoBarcode> promoList = new List<PromoBarcode>();
            try
            {
                FenviviaEnum enumPromos = m_FenviviaDepotObj.GetEnum(21);
                PromoBarcode promoItem = null;

                foreach (FenviviaObject obj in enumPromos)
                {
                    promoItem = new PromoBarcode();

                    promoItem.Lowcode = obj.GetStringVal("LOWCODE");
                    promoItem.Highcode = obj.GetStringVal("HIGHCODE");

                    if (string.IsNullOrEmpty(promoItem.Lowcode) ||
                        (string.IsNullOrEmpty(promoItem.Highcode)))
                    {
                        continue; //Not a Promo Barcode
                    }

                    // GetBoolVal returns an integer here, and comparing it with 0 makes any
                    // non-zero value true. IsInterfaceServer instead requires exactly 1.
                    promoItem.Active = (obj.GetBoolVal("ACTIVE") != 0);
                    if (promoItem.Active)
                    {
                        promoItem.Id = obj.GetLongVal("ID");
                        promoItem.Ownerid = obj.GetLongVal("OWNERID");
                        promoItem.Usernumber = obj.GetLongVal("USERNUMBER");
                        promoItem.Startdate = obj.GetStringVal("STARTDATE");
                        promoItem.Enddate = obj.GetStringVal("ENDDATE");
                        promoItem.Name = obj.GetStringVal("NAME");
                        promoItem.Kind = obj.GetLongVal("KIND");
                        promoItem.Mgrneeded = (obj.GetBoolVal("MGRNEEDED") != 0);
                        promoItem.Promoitems = (obj.GetBoolVal("PROMOITEMS") != 0);
                        promoItem.Allowppoc = (obj.GetBoolVal("ALLOWPPOC") != 0);
                        promoItem.Allowppot = (obj.GetBoolVal("ALLOWPPOT") != 0);
                        promoItem.Allowspoc = (obj.GetBoolVal("ALLOWSPOC") != 0);
                        promoItem.Allowspot = (obj.GetBoolVal("ALLOWSPOT") != 0);
                        promoItem.Compitems = (obj.GetBoolVal("COMPITEMS") != 0);
                        promoItem.Allowpcoc = (obj.GetBoolVal("ALLOWPCOC") != 0);
                        promoItem.Allowpcot = (obj.GetBoolVal("ALLOWPCOT") != 0);
                        promoItem.Allowscoc = (obj.GetBoolVal("ALLOWSCOC") != 0);
                        promoItem.Allowscot = (obj.GetBoolVal("ALLOWSCOT") != 0);
                        promoItem.Idrequired = (obj.GetBoolVal("IDREQUIRED") != 0);
                        promoItem.Idnumeric = (obj.GetBoolVal("IDNUMERIC") != 0);
                        promoItem.Idlength = obj.GetLongVal("IDLENGTH");

                        promoList.Add(promoItem);
                    }
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException("LoadPromosWithBarcodes", ex);
            }
            return promoList.ToArray();
        }
    }
}
