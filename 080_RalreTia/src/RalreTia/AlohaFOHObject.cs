/*
 * Wraps the point-of-sale COM interfaces handed out by an AlohaFOHFactoryBase. Callers use it to
 * read terminal local state, look up employees, checks, tenders and terminals, add items with
 * special messages, apply or delete comps and promos, and build loyalty item lists from a check's
 * entries. The constructor pulls the function interface, the depot and an optional business-object
 * API from the factory once. Later methods work through those fields, or ask the factory again for
 * the entry, printer and helper APIs. Most methods catch failures, log them, keep the parsed text
 * in LastErrorMessage and return a neutral value such as 0, -1, false, null or an empty string
 * instead of throwing.
 */
namespace RalreTia
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using AlohaFOHLib;
    using TelteBex;

    [ComVisible(false)]
    public class AlohaFOHObject
    {
        /// <summary>
        /// Starts at 9999 and is only replaced when GetLocalStateEmployeeId reads a user number or
        /// a caller sets LoggedInEmpId, so a failed lookup hands back whatever value was here
        /// before.
        /// </summary>
        private int m_loggedInEmpId = 9999;

        /// <summary>
        /// Written by reference from ParseHResult in most catch blocks, so it holds the text of the
        /// most recent failure from any method; success never clears it, so a stale message can
        /// remain after later calls succeed.
        /// </summary>
        public string LastErrorMessage = "";

        /// <summary>
        /// Used for every log call, starting inside the constructor, so the writer passed in must
        /// not be null.
        /// </summary>
        private ILogWriter _deboutObject = null;

        /// <summary>
        /// Kept after construction because GetCheckEntries, GetCheckEntriesEx, PrintToFenvivia and
        /// ResetLogoutTimer ask it for further interfaces on each call instead of caching them.
        /// </summary>
        private AlohaFOHFactoryBase _alohaFOHFactory;
        private IFenviviaFuncs17 _fenviviaFuncs;
        private FenviviaDepot _fenviviaDepot;
        /// <summary>
        /// Stays null when the constructor cannot create it; GetCheckOrderMode checks for that and
        /// returns -1.
        /// </summary>
        private SybeDorAlohaBusinessObjects _businessObjects;

        /// <summary>
        /// Initializes a new instance of the <see cref="AlohaFOHObject"/> class.
        /// </summary>
        /// <param name="factory">The factory.</param>
        /// <param name="deboutObject">The debout object.</param>
        public AlohaFOHObject(AlohaFOHFactoryBase factory, ILogWriter deboutObject)
        {
            m_loggedInEmpId = 9999;
            LastErrorMessage = "";
            _deboutObject = deboutObject;

            _deboutObject.Write(LogSeverityLevel.MsgDebug, ".....................................");
            _deboutObject.Write(LogSeverityLevel.MsgDebug, "AlohaFOHObject is created...");
            _deboutObject.Write(LogSeverityLevel.MsgDebug, ".....................................");

            _alohaFOHFactory = factory;

            // The function and depot interfaces are fetched outside the try, so a factory failure
            // here escapes the constructor, while a failure to get the business objects below is
            // only logged.
            _fenviviaFuncs = factory.GetFenviviaFuncs<IFenviviaFuncs17>();
            _fenviviaDepot = factory.GetFenviviaDepot();

            try
            {
                // Any exception here is swallowed after logging, leaving _businessObjects null and
                // making the object usable without order-mode lookups.
                _businessObjects = factory.GetARadAPI<SybeDorAlohaBusinessObjects>();
            }
            catch (Exception)
            {
                _deboutObject.Write("AlohaFOHObject could not create SybeDorAlohaBusinessObjects");
            }
        }

        ~AlohaFOHObject()
        {
        }

        public int LoggedInEmpId
        {
            get { return m_loggedInEmpId; }
            set { m_loggedInEmpId = value; }
        }

        /// <summary>
        /// Takes the first object of the depot's local-state enum, or null on any failure, so
        /// callers that dereference the result without a null check land in their own catch blocks
        /// instead.
        /// </summary>
        public FenviviaObject GetLocalState()
        {
            FenviviaObject oLocalState = null;
            try
            {
                FenviviaEnum oEnum = _fenviviaDepot.GetEnum(800); // local state
                oLocalState = oEnum.First();
            }
            catch (COMException e)
            {
                COMErrorCodeClass.ParseHResult(e, ref LastErrorMessage);
                _deboutObject.Write(LogSeverityLevel.MsgError, "GetLocalState Error -> " + LastErrorMessage);
                oLocalState = null;
            }
            catch (Exception e)
            {
                _deboutObject.WriteException("AlohaFOHObject.GetLocalState", e);
                oLocalState = null;
            }
            return oLocalState;
        }

        /// <summary>
        /// A null local state makes the GetEnum call throw, which is caught below like any other
        /// failure, so the result is 0 whenever there is no local state, no check in it, or an
        /// attribute read fails.
        /// </summary>
        public int GetCurrentCheckIdFromLocalState()
        {
            int iCheckId = 0;

            FenviviaObject oCheck = null;
            try
            {
                FenviviaObject oLocalState = GetLocalState();
                FenviviaEnum cEnum = oLocalState.GetEnum(722); // local state checks
                oCheck = cEnum.First();
                iCheckId = oCheck.GetLongVal("ID");

            }
            catch (Exception e)
            {
                // ParseHResult is given a general Exception here, so non-COM failures such as a
                // null reference also write LastErrorMessage before the log line.
                COMErrorCodeClass.ParseHResult(e, ref LastErrorMessage);
                _deboutObject.Write(LogSeverityLevel.MsgError, "GetCurrentCheckFromLocalState Error -> " + LastErrorMessage);
            }
            return iCheckId;
        }

        /// <summary>
        /// Follows the same path as GetCurrentCheckIdFromLocalState but through the tables enum,
        /// returning 0 on any failure.
        /// </summary>
        public int GetCurrentTableIdFromLocalState()
        {
            int iTableId = 0;

            FenviviaObject oTable = null;
            try
            {
                FenviviaObject oLocalState = GetLocalState();
                FenviviaEnum cEnum = oLocalState.GetEnum(728); // local state tables
                oTable = cEnum.First();
                iTableId = oTable.GetLongVal("ID");

            }
            catch (Exception e)
            {
                COMErrorCodeClass.ParseHResult(e, ref LastErrorMessage);
                _deboutObject.Write(LogSeverityLevel.MsgError, "GetCurrentTableIdFromLocalState Error -> " + LastErrorMessage);
            }
            return iTableId;
        }

        /// <summary>
        /// Same pattern again through the queues enum; 0 means no queue could be read, not a queue
        /// numbered 0.
        /// </summary>
        public int GetCurrentQueueIdFromLocalState()
        {
            int iQueueId = 0;

            FenviviaObject oQueue = null;
            try
            {
                FenviviaObject oLocalState = GetLocalState();
                FenviviaEnum cEnum = oLocalState.GetEnum(730); // local state queues
                oQueue = cEnum.First();
                iQueueId = oQueue.GetLongVal("ID");

            }
            catch (Exception e)
            {
                COMErrorCodeClass.ParseHResult(e, ref LastErrorMessage);
                _deboutObject.Write(LogSeverityLevel.MsgError, "GetCurrentQueueIdFromLocalState Error -> " + LastErrorMessage);
            }
            return iQueueId;
        }

        /// <summary>
        /// Reads the user number of the first manager-enum entry into m_loggedInEmpId as a side
        /// effect, so a successful call also changes what LoggedInEmpId returns afterwards.
        /// </summary>
        public int GetLocalStateEmployeeId()
        {
            try
            {
                FenviviaObject oLocalState = GetLocalState();
                FenviviaEnum uEnum = oLocalState.GetEnum(723); // local state manager
                FenviviaObject user = uEnum.First();
                m_loggedInEmpId = user.GetLongVal("USERNUMBER");
            }
            catch (COMException e)
            {
                // Employee not logged in so ignore error
                uint errorFail = 0x80004005;
                // Only a COM error equal to the HRESULT held in errorFail is logged; any other
                // COMException is dropped silently, and either way the previously stored employee
                // id is returned.
                if (e.ErrorCode == (int)errorFail)
                {
                    _deboutObject.Write(LogSeverityLevel.MsgError, "GetLocalStateEmployeeId Error Employee not found");
                }
            }
            catch (Exception e)
            {
                COMErrorCodeClass.ParseHResult(e, ref LastErrorMessage);
                _deboutObject.Write(LogSeverityLevel.MsgError, "GetLocalStateEmployeeId Error -> " + LastErrorMessage);
            }
            return m_loggedInEmpId;
        }

        /// <summary>
        /// Builds "first last" from the employee found by id; on any failure the empty string is
        /// returned, so an unknown id and a lookup error look the same except through
        /// LastErrorMessage.
        /// </summary>
        public string GetEmployeeName(int empId)
        {
            string employeeName = "";
            try
            {
                FenviviaEnum uEnum = _fenviviaDepot.FindObjectFromId(500, empId); // employee
                FenviviaObject user = uEnum.First();
                string firstName = user.GetStringVal("FIRSTNAME");
                string lastName = user.GetStringVal("LASTNAME");
                employeeName = firstName + " " + lastName;
            }
            catch (Exception e)
            {
                COMErrorCodeClass.ParseHResult(e, ref LastErrorMessage);
                _deboutObject.Write(LogSeverityLevel.MsgError, "GetEmployeeName Error -> " + LastErrorMessage);
            }
            return employeeName;
        }

        /// <summary>
        /// Splits one typed string into an employee number and a password using the configured
        /// digit count, then asks the function interface to resolve them for this terminal; 0 is
        /// returned for empty input or any failure.
        /// </summary>
        public int GetEmployeeIdFromPassword(string password)
        {
            try
            {
                if (string.IsNullOrEmpty(password))
                {
                    _deboutObject.Write(LogSeverityLevel.MsgWarning, "Null or empty password send to GetEmployeeIdFromPassword, returning 0");
                    return 0;
                }

                // Only the length of the password is logged, never its text.
                _deboutObject.Write("GetEmployeeIDFromPassword Called with password {0} char long.", password.Length);
                int numEmpDigits = AtgSettings.Instance.NumEmpDigits;
                // Clamping keeps Substring in range for short input: with NumEmpDigits 4 and "12",
                // numEmpDigits becomes 2, empId is 12 and empPassword is "".
                if (numEmpDigits > password.Length)
                    numEmpDigits = password.Length;
                // With NumEmpDigits 4 and "123456789", empId is 1234 and empPassword is "56789"; a
                // non-numeric prefix makes Convert.ToInt32 throw, which the catch turns into a
                // return of 0.
                int empId = Convert.ToInt32(password.Substring(0, numEmpDigits));
                string empPassword = password.Substring(numEmpDigits);
                int termNum = AtgSettings.Instance.TermNum;
                return _fenviviaFuncs.GetEmployeeIdFromLoginInfo(termNum, empId, empPassword, string.Empty);
            }
            catch (System.Exception e)
            {
                _deboutObject.WriteException("AlohaFOHObject.GetEmployeeIdFromPassword", e);
            }
            return 0;
        }

        /// <summary>
        /// Passes 0 and an empty password so that only the track data is supplied for the lookup;
        /// any exception returns 0.
        /// </summary>
        public int GetEmployeeIdFromMagCard(string magcardTrack)
        {
            int termNum;
            int empId;
            try
            {
                termNum = AtgSettings.Instance.TermNum;
                empId = _fenviviaFuncs.GetEmployeeIdFromLoginInfo(termNum, 0, string.Empty, magcardTrack);
            }
            catch (System.Exception e)
            {
                _deboutObject.WriteException("AlohaFOHObject.GetEmployeeIdFromMagCard", e);
                return 0;
            }
            return empId;
        }

        /// <summary>
        /// Returns null both when the depot yields no enum and when the lookup throws, so callers
        /// only need the null check to cover both cases.
        /// </summary>
        protected FenviviaObject GetAlohaCheck(int CheckId)
        {
            FenviviaObject oCheck = null;
            try
            {
                FenviviaEnum oEnum = _fenviviaDepot.FindObjectFromId(540, CheckId); // check
                if (oEnum != null)
                {
                    oCheck = oEnum.First();
                }
            }
            catch (Exception e)
            {
                COMErrorCodeClass.ParseHResult(e, ref LastErrorMessage);
                _deboutObject.Write(LogSeverityLevel.MsgError, "GetAlohaCheck Error -> " + LastErrorMessage);
                oCheck = null;
            }
            return oCheck;
        }

        /// <summary>
        /// Returns 0 when the check cannot be found, because GetAlohaCheck reports that as null and
        /// the attribute read is skipped.
        /// </summary>
        public int GetTerminalIdWhereCheckClosed(int checkId)
        {
            int termId = 0;
            try
            {
                FenviviaObject oCheck = GetAlohaCheck(checkId);
                if (oCheck != null)
                {
                    termId = oCheck.GetLongVal("TERMINALID");
                }
            }
            catch (Exception e)
            {
                COMErrorCodeClass.ParseHResult(e, ref LastErrorMessage);
                _deboutObject.Write(LogSeverityLevel.MsgError, "GetTerminalIdWhereCheckClosed Error -> " + LastErrorMessage);
            }
            return termId;
        }

        /// <summary>
        /// Writes a named attribute on the check object; the value is masked before logging because
        /// it may carry a card number, and failures are only logged.
        /// </summary>
        public void SetDataOnCheck(int checkId, string name, string value)
        {
            try
            {
                _fenviviaFuncs.SetObjectAttribute(540, checkId, name, value);
                string valueForLog = string.IsNullOrEmpty(value) ? "empty" : Utils.MaskCreditCardNumber(value);
                _deboutObject.Write(LogSeverityLevel.MsgDebug, string.Format("SetDataOnCheck(SetObjectAttribute) checkId ->{0}, name->{1},value->{2}", checkId, name, valueForLog));
            }
            catch (Exception e)
            {
                COMErrorCodeClass.ParseHResult(e, ref LastErrorMessage);
                _deboutObject.Write(LogSeverityLevel.MsgError, "SetDataOnCheck(SetObjectAttribute) Error -> " + LastErrorMessage);
            }
        }

        /// <summary>
        /// Returns the attribute text, or "" on any failure, so an empty attribute and a failed
        /// read can only be told apart through LastErrorMessage.
        /// </summary>
        public string GetDataFromCheck(int checkId, string name)
        {
            try
            {
                string value = _fenviviaFuncs.GetObjectAttribute(540, checkId, name);
                string valueForLog = string.IsNullOrEmpty(value) ? "empty" : Utils.MaskCreditCardNumber(value);
                _deboutObject.Write(LogSeverityLevel.MsgDebug, string.Format("GetDataFromCheck(GetObjectAttribute) checkID ->{0} returning AccountNumber: {1}", checkId, valueForLog));
                return value;
            }
            catch (Exception e)
            {
                COMErrorCodeClass.ParseHResult(e, ref LastErrorMessage);
                _deboutObject.Write(LogSeverityLevel.MsgError, "GetDataFromCheck Error -> " + LastErrorMessage);
                return "";
            }
        }

        /// <summary>
        /// Adds an item at the given price to a seat, closes it, then attaches a masked card-number
        /// special message to that item's entry; true means every call returned without throwing.
        /// </summary>
        public bool SetItemWithData(int checkIdValue, int itemId, double price, string cardNumber, int seatNum, out int openItemEntryId, out int spcMsgEntryId)
        {
            openItemEntryId = 0;
            spcMsgEntryId = 0;
            try
            {
                int termNum = AtgSettings.Instance.TermNum;
                int item_EntryId = _fenviviaFuncs.BeginPivotSeatItem(termNum, checkIdValue, itemId, "", price, seatNum);
                // EndItem closes the item begun on this terminal before the special message is
                // applied against the entry id returned by BeginPivotSeatItem.
                _fenviviaFuncs.EndItem(termNum);
                int spcMsg_EntryId = _fenviviaFuncs.ApplySpecialMessage(termNum, checkIdValue, item_EntryId, "Card:" + Utils.MaskCreditCardNumber(cardNumber));
                openItemEntryId = item_EntryId;
                // The reported message entry id is one less than the value ApplySpecialMessage
                // returned; for a return of 12 the caller receives 11.
                spcMsgEntryId = spcMsg_EntryId - 1;
                // The display refresh comes last, after the item and its message are both on the
                // check.
                _fenviviaFuncs.RefreshCheckDisplay();
                return true;
            }
            catch (Exception e)
            {
                COMErrorCodeClass.ParseHResult(e, ref LastErrorMessage);
                _deboutObject.Write(LogSeverityLevel.MsgError, "Error in SetItemWithData on check ->" + LastErrorMessage + ", " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Same sequence as SetItemWithData but with caller-supplied text and amount; a configured
        /// open item id of 0 stops the call before anything is added to the check.
        /// </summary>
        public bool SetOpenItemWithData(int checkIdValue, int openItemId, string openItemText, double amount, string cardNumber, int seatNum, out int openItemEntryId, out int spcMsgEntryId)
        {
            openItemEntryId = 0;
            spcMsgEntryId = 0;
            try
            {
                if (openItemId == 0)
                {
                    _deboutObject.Write(LogSeverityLevel.MsgError, "Error in Setting the openItem message on check, since OpenItemId is not found in configuration");
                    return false;
                }
                int termNum = AtgSettings.Instance.TermNum;
                int item_EntryId = _fenviviaFuncs.BeginPivotSeatItem(termNum, checkIdValue, openItemId, openItemText, amount, seatNum);
                _fenviviaFuncs.EndItem(termNum);
                // As in SetItemWithData, the card number is masked before it goes into the message.
                int spcMsg_EntryId = _fenviviaFuncs.ApplySpecialMessage(termNum, checkIdValue, item_EntryId, "Card:" + Utils.MaskCreditCardNumber(cardNumber));
                // This assignment only changes the local copy of the parameter; the caller
                // receives the entry id through openItemEntryId on the next line.
                openItemId = item_EntryId;
                openItemEntryId = item_EntryId;
                // Uses the same minus-one adjustment as SetItemWithData.
                spcMsgEntryId = spcMsg_EntryId - 1;
                _fenviviaFuncs.RefreshCheckDisplay();
                return true;
            }
            catch (Exception e)
            {
                COMErrorCodeClass.ParseHResult(e, ref LastErrorMessage);
                _deboutObject.Write(LogSeverityLevel.MsgError, "Error in Setting the openItem message on check ->" + LastErrorMessage + ", " + e.Message);
            }
            return false;
        }

        /// <summary>
        /// Finds the tender-media object whose ID matches and returns its NAME, or "" after a COM
        /// error; only COMException is caught, so other failures reach the caller.
        /// </summary>
        private string GetTenderName(int tenderId)
        {
            string name = "";
            try
            {
                FenviviaEnum uEnum = _fenviviaDepot.GetEnum(32); // tender media
                FenviviaObject tender = uEnum.FindFromLongAttr("ID", tenderId);
                name = tender.GetStringVal("NAME");
            }
            catch (COMException e)
            {
                String strError = COMErrorCodeClass.GetXMLErrorMessage(COMErrorCodeClass.ParseHResult(e));
                LastErrorMessage = strError;
                _deboutObject.Write(LogSeverityLevel.MsgDebug, "GetTenderName Error -> " + LastErrorMessage);
            }
            return name;
        }

        /// <summary>
        /// Matches tender media on the numeric value of the card type and returns its ID, keeping
        /// -1 when a COM error occurs; other exception types are not caught here.
        /// </summary>
        private int GetTenderId(CardType cardType)
        {
            int tenderId = -1;
            try
            {
                FenviviaEnum uEnum = _fenviviaDepot.GetEnum(32); // tender media
                FenviviaObject tender = uEnum.FindFromLongAttr("CARDTYPE", Convert.ToInt32(cardType));
                tenderId = tender.GetLongVal("ID");
            }
            catch (COMException e)
            {
                String strError = COMErrorCodeClass.GetXMLErrorMessage(COMErrorCodeClass.ParseHResult(e));
                LastErrorMessage = strError;
                _deboutObject.Write(LogSeverityLevel.MsgDebug, "GetTenderId Error -> " + LastErrorMessage);
            }
            return tenderId;
        }

        /// <summary>
        /// Writes the balance through the ref parameter only on success, so the caller's value is
        /// left unchanged after a COM error.
        /// </summary>
        public void GetCheckBalance(int termId, int checkId, ref double balanceDue)
        {
            try
            {
                balanceDue = _fenviviaFuncs.GetCheckBalance(termId, checkId);
            }
            catch (COMException e)
            {
                COMErrorCodeClass.ParseHResult(e, ref LastErrorMessage);
                _deboutObject.Write(LogSeverityLevel.MsgError, "GetCheckBalance Error -> " + LastErrorMessage);
            }
        }

        public void GetTotal(int checkId, ref double total)
        {
            try
            {
                double tax;
                double subTotal;
                // Only the subtotal is reported. The tax is read and then dropped, and on
                // a COM error the caller's total is left as it was.
                _fenviviaFuncs.GetCheckTotal(checkId, out subTotal, out tax);
                total = subTotal;
            }
            catch (COMException e)
            {
                COMErrorCodeClass.ParseHResult(e, ref LastErrorMessage);
                _deboutObject.Write(LogSeverityLevel.MsgError, "GetTotal Error -> " + LastErrorMessage);
            }
        }

        /// <summary>
        /// Returns true for the first entry whose ModifierCode is 8 and whose ItemId matches; a
        /// null entry array from GetCheckEntries throws inside the foreach and is caught, giving
        /// false.
        /// </summary>
        public bool IsItemVoidedOnCheck(int checkId, int itemId)
        {
            try
            {
                _deboutObject.Write(LogSeverityLevel.MsgDebug, "IsItemVoidedOnCheck called");
                ICheckEntry[] orderInfoArray = GetCheckEntries(checkId);
                foreach (ICheckEntry ce in orderInfoArray)
                {
                    if (ce.ModifierCode == 8)
                    {
                        if (ce.ItemId == itemId)
                        {
                            _deboutObject.Write(LogSeverityLevel.MsgDebug, "IsItemVoidedOnCheck {0} was voided", ce.ItemId);
                            return true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                COMErrorCodeClass.ParseHResult(e, ref LastErrorMessage);
                _deboutObject.Write(LogSeverityLevel.MsgError, "IsCardDeletedFromCheck Error -> " + LastErrorMessage);
            }
            return false;
        }

        /// <summary>
        /// Scans every entry and returns true on the first match whose ModifierCode is not 8;
        /// matches with code 8 are only logged and the scan continues, so an item entered twice
        /// with one copy at code 8 is still found.
        /// </summary>
        public bool IsItemFoundOnCheck(int checkId, int itemId)
        {
            try
            {
                _deboutObject.Write(LogSeverityLevel.MsgDebug, string.Format("IsItemFoundOnCheck called to find item {0} on check {1}", itemId, checkId));
                ICheckEntry[] orderInfoArray = GetCheckEntries(checkId);
                // If GetCheckEntries returned null, reading Length throws here and the method
                // falls through to false.
                _deboutObject.Write(LogSeverityLevel.MsgDebug, "IsItemFoundOnCheck orderInfoArray count {0}", orderInfoArray.Length);
                for (int n = 0; n < orderInfoArray.Length; n++)
                {
                    ICheckEntry ce = orderInfoArray[n];
                    _deboutObject.Write(LogSeverityLevel.MsgDebug, "IsItemFoundOnCheck CheckEntry {0}", ce.ItemId);
                    if (ce.ModifierCode == 8)
                    {
                        if (ce.ItemId == itemId)
                        {
                            _deboutObject.Write(LogSeverityLevel.MsgDebug, "IsItemFoundOnCheck {0} was voided", ce.ItemId);
                        }
                    }
                    else if (ce.ItemId == itemId)
                    {
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                COMErrorCodeClass.ParseHResult(e, ref LastErrorMessage);
                _deboutObject.Write(LogSeverityLevel.MsgError, "IsItemFoundOnCheck Error -> " + LastErrorMessage);
            }
            return false;
        }

        /// <summary>
        /// Walks the check's promo enum and returns the AMOUNT of the entry whose ID matches, or 0
        /// when none matches.
        /// </summary>
        public double GetPromoAmountFromEntry(int checkId, int entryId)
        {
            _deboutObject.Write(LogSeverityLevel.MsgDebug, string.Format("GetPromoAmountFromEntry called to find entry {0} on check {1}", entryId, checkId));

            double amount = 0;
            try
            {
                FenviviaObject oCheck = GetAlohaCheck(checkId);
                FenviviaEnum promoEnum = oCheck.GetEnum(544); // check promos
                foreach (FenviviaObject oItem in promoEnum)
                {
                    int iEntryId = oItem.GetLongVal("ID");
                    if (iEntryId == entryId)
                    {
                        amount = oItem.GetDoubleVal("AMOUNT");
                        break;
                    }
                }
            }
            catch (COMException)
            {
            }
            catch (Exception e)
            {
                _deboutObject.WriteException("AlohaFOHObject.GetPromoAmountFromEntry", e);
            }

            _deboutObject.Write("GetPromoAmountFromEntry returning {0:C}", amount);
            return amount;
        }

        /// <summary>
        /// The amount always comes back through the out parameter; an entry that is simply not in
        /// the comps enum still yields Success with amount 0.
        /// </summary>
        public AtgResultCode GetCompAmountFromEntry(int checkId, int entryId, out double amount)
        {
            AtgResultCode result = AtgResultCode.Success;
            _deboutObject.Write(LogSeverityLevel.MsgDebug, string.Format("GetCompAmountFromEntry called to find entry {0} on check {1}", entryId, checkId));
            amount = 0;
            try
            {
                FenviviaObject oCheck = GetAlohaCheck(checkId);
                FenviviaEnum cEnum = oCheck.GetEnum(545); // check comps
                foreach (FenviviaObject oItem in cEnum)
                {
                    int iEntryId = oItem.GetLongVal("ID");
                    if (iEntryId == entryId)
                    {
                        amount = oItem.GetDoubleVal("AMOUNT");
                        _deboutObject.Write("GetCompAmountFromEntry found amount = {0:C} for entry {1}", amount, entryId);
                        break;
                    }
                }
            }
            catch (COMException e)
            {
                uint errorFail = 0x80004005;
                // Only this HRESULT becomes ErrorFail; other COM errors keep Success, so callers
                // must not read Success as proof that the entry was found.
                if (e.ErrorCode == (int)errorFail)
                {
                    _deboutObject.Write("GetCompAmountFromEntry we couldn't find what we were looking for");
                    result = AtgResultCode.ErrorFail;
                }
            }
            catch (Exception e)
            {
                _deboutObject.WriteException("AlohaFOHObject.GetCompAmountFromEntry", e);
                result = AtgResultCode.ErrorFail;
            }

            _deboutObject.Write("GetCompAmountFromEntry returning {0:C}", amount);
            return result;
        }

        /// <summary>
        /// Ampersands are replaced first so the entities added by later steps are not escaped
        /// again; "a&lt;b&amp;c" becomes "a&amp;lt;b&amp;amp;c". A null input makes the first
        /// Replace throw.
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
        /// Fills a loyalty item from an older-style entry; no discount is available here, so
        /// DiscountedPrice simply copies Price and EntryId is not set.
        /// </summary>
        private void GetLoyaltyItem(ICheckEntry entry, ref RalreTia.Messages.LoyaltyItem loyaltyItem)
        {
            loyaltyItem.ProductID = entry.ItemId;
            loyaltyItem.DayPartID = "";
            loyaltyItem.Price = entry.Price;
            loyaltyItem.CatergoryName = "";
            loyaltyItem.SubCatergoryName = "";
            loyaltyItem.Description = EscapeXml(entry.LongDisplayName);
            loyaltyItem.DiscountedPrice = entry.Price;
        }

        /// <summary>
        /// The discounted price subtracts the entry's discount from opriceEx: an opriceEx of 5.00
        /// with entry_discEx 1.50 gives 3.50.
        /// </summary>
        private void GetLoyaltyItem(ICheckEntryNewEx entry, ref RalreTia.Messages.LoyaltyItem loyaltyItem)
        {
            loyaltyItem.EntryId = entry.entryIdEx;
            loyaltyItem.ProductID = entry.itemIdEx;
            loyaltyItem.DayPartID = "";
            loyaltyItem.Price = entry.opriceEx;
            loyaltyItem.CatergoryName = "";
            loyaltyItem.SubCatergoryName = "";
            loyaltyItem.Description = EscapeXml(entry.longDisplayNameEx);
            loyaltyItem.DiscountedPrice = entry.opriceEx - entry.entry_discEx;
        }


        /// <summary>
        /// Price is taken from priceEx, while DiscountedPrice is computed from opriceEx minus
        /// entry_discEx, so the two fields come from different price attributes.
        /// </summary>
        private void GetFrequencyShopperItem(ICheckEntryNewEx entry, ref DaltaDex.eFreqItem eFreqItem)
        {
            eFreqItem.ItemId = (uint)entry.itemIdEx;
            eFreqItem.Price = entry.priceEx;
            eFreqItem.DiscountedPrice = entry.opriceEx - entry.entry_discEx;
            eFreqItem.OrderMode = (uint)entry.nAutoSendOrderModeEx;
            // The order time is the moment of this call, converted with TimeHandler, not a time
            // read from the entry.
            eFreqItem.OrderTime = TimeHandler.ConvertDateTimeToTimeT(System.DateTime.Now);
            eFreqItem.ItemType = (int)entry.entryTypeEx;
            // Only promo and comp entry types receive DiscountData, built from the entry id and
            // the already computed discounted price; every other type is marked Unknown with no
            // discount data.
            if (entry.entryTypeEx == TelteBex.ModifierCodesHelper.ALOHA_INTERNAL_PROMO_ID)
            {
                eFreqItem.CompOrPromo = DiscountType.Promo;
                eFreqItem.DiscountDataOnItem = new DaltaDex.DiscountData(entry.entryIdEx, 0, DiscountType.Promo, eFreqItem.DiscountedPrice);
            }
            else if (entry.entryTypeEx == TelteBex.ModifierCodesHelper.ALOHA_INTERNAL_COMP_ID)
            {
                eFreqItem.CompOrPromo = DiscountType.Comp;
                eFreqItem.DiscountDataOnItem = new DaltaDex.DiscountData(entry.entryIdEx, 0, DiscountType.Comp, eFreqItem.DiscountedPrice);
            }
            else
                eFreqItem.CompOrPromo = DiscountType.Unknown;
        }

        /// <summary>
        /// Returns null when the entry API cannot be obtained or a COM error occurs; non-COM
        /// exceptions propagate to the caller.
        /// </summary>
        private ICheckEntry[] GetCheckEntries(int checkId)
        {
            ICheckEntry[] oEntries = null;

            try
            {
                IARadApi7 oRadApi = _alohaFOHFactory.GetARadAPI<IARadApi7>();
                if (oRadApi != null)
                {
                    oEntries = oRadApi.GetCheckEntries(checkId);
                }
            }
            catch (COMException e)
            {
                COMErrorCodeClass.ParseHResult(e, ref LastErrorMessage);
                _deboutObject.Write(LogSeverityLevel.MsgError, "GetCheckEntries Error -> " + LastErrorMessage);
            }
            return oEntries;
        }
        /// <summary>
        /// Same contract as GetCheckEntries but through the newer interface, which also needs the
        /// terminal id; callers rely on the null result to return -1.
        /// </summary>
        public ICheckEntryNewEx[] GetCheckEntriesEx(int termId, int checkId)
        {
            ICheckEntryNewEx[] oEntries = null;

            try
            {
                IARadFenviviaFuncs23 oRadApi = _alohaFOHFactory.GetARadAPI<IARadFenviviaFuncs23>();
                if (oRadApi != null)
                {
                    oEntries = oRadApi.GetCheckEntriesNewEx(termId, checkId);
                }
            }
            catch (COMException e)
            {
                COMErrorCodeClass.ParseHResult(e, ref LastErrorMessage);
                _deboutObject.Write(LogSeverityLevel.MsgError, "GetCheckEntriesEx Error -> " + LastErrorMessage);
            }
            return oEntries;
        }

        /// <summary>
        /// Builds frequent-shopper items from the check's extended entries, dropping entries with
        /// modifier code 8, the configured open item and the special message, and linking child
        /// entries to their parent's entry id.
        /// </summary>
        public int GetOrderInfoEx(string providerName, int termId, int checkId, int openItemEntryId, int specialMessageEntryId, out List<DaltaDex.eFreqItem> items)
        {
            int result = 0;
            DaltaDex.eFreqItem loyaltyItem = null;
            items = new List<DaltaDex.eFreqItem>();

            try
            {
                ICheckEntryNewEx[] oEntries = GetCheckEntriesEx(termId, checkId);
                if (oEntries == null)
                {
                    _deboutObject.Write(LogSeverityLevel.MsgError, "oEntries was null");
                    return -1;
                }
                // GetIntValue is called here without a default. A missing setting is handled by
                // whatever that call does, not by this method. A null entry array from
                // GetCheckEntriesEx returns -1 above.
                int openItemId = AtgSettings.Instance.GetClientServiceProviderSetting(providerName).GetIntValue("OpenItemId");
                // Holds the entry id of the most recent level-0 entry that is directly followed by
                // a deeper entry; later child entries copy it as their parent.
                int lastParentIndex = 0;
                for (int n = 0; n < oEntries.Length; n++)
                {
                    ICheckEntryNewEx ce = oEntries[n];
                    if (ce.modifierCodeEx != 8 && ce.itemIdEx != openItemId)
                    {
                        // Kludge: have to filter out-out the open item and
                        // special message because they don't have negative
                        // modifiers on them like normal entries do
                        if (specialMessageEntryId == ce.itemIdEx)
                        {
                            _deboutObject.Write(LogSeverityLevel.MsgDebug, "GetOrderInfo, skipping specialmessage entry id {0}", specialMessageEntryId);
                        }
                        else
                        {
                            loyaltyItem = new DaltaDex.eFreqItem();
                            loyaltyItem.CheckItemEntryID = (uint)ce.entryIdEx;
                            if (ce.levelEx == 0)
                            {
                                // Got a parent dish so remember it's id
                                loyaltyItem.ParentCheckItemEntryId = 0;
                                // Example with levels 0,1,1,0,0 and entry ids 10 to 14: entry 10
                                // sets lastParentIndex to 10, entries 11 and 12 get parent 10, and
                                // entries 13 and 14 get parent 0 because neither is followed by a
                                // child.
                                if (n + 1 < oEntries.Length)
                                {
                                    ICheckEntryNewEx ceNext = oEntries[n + 1];
                                    if (ceNext.levelEx > 0)
                                    {
                                        lastParentIndex = (int)loyaltyItem.CheckItemEntryID; // Parent item
                                    }
                                }
                            }
                            else if (ce.levelEx > 0)
                            {
                                // Child dish so assigned the parent id
                                loyaltyItem.ParentCheckItemEntryId = (uint)lastParentIndex;
                            }
                            GetFrequencyShopperItem(ce, ref loyaltyItem);
                            items.Add(loyaltyItem);
                        }
                    }
                }
            }
            catch (COMException e)
            {
                COMErrorCodeClass.ParseHResult(e, ref LastErrorMessage);
                _deboutObject.Write(LogSeverityLevel.MsgError, "GetOrderInfoEx Error -> " + LastErrorMessage);
                result = -1;
            }

            // Stays 0 unless a COM error was caught; items may already be partly filled when -1 is
            // returned.
            return result;
        }

        /// <summary>
        /// Reads the order mode of the first check object returned; an empty result throws on the
        /// index and, like a missing business-object API, ends in -1.
        /// </summary>
        public int GetCheckOrderMode(int termId, int checkId)
        {
            try
            {
                if (_businessObjects != null)
                {
                    CheckObject[] checkObjects = _businessObjects.GetCheckObject(termId, checkId);
                    return (int)checkObjects[0].OrderMode;
                }
            }
            catch (Exception e)
            {
                COMErrorCodeClass.ParseHResult(e, ref LastErrorMessage);
                _deboutObject.Write(LogSeverityLevel.MsgError, "GetCheckOrderMode Error -> " + LastErrorMessage);
            }
            return -1;
        }

        /// <summary>
        /// Builds loyalty items keyed by entry id, skipping deleted entries, the open item and the
        /// entry types listed below, then runs a second pass that marks items covered by a comp.
        /// </summary>
        public int GetOrderInfoEx(int termId, int checkId, int openItemEntryId, int specialMessageEntryId, out List<RalreTia.Messages.LoyaltyItem> items)
        {
            int result = 0;

            _deboutObject.Write("Entered GetOrderInfoEx with {0}, {1}, {2}, {3}", termId, checkId, openItemEntryId, specialMessageEntryId);
            RalreTia.Messages.LoyaltyItem loyaltyItem = null;
            items = new List<RalreTia.Messages.LoyaltyItem>();

            try
            {
                ICheckEntryNewEx[] orderInfoArray = GetCheckEntriesEx(termId, checkId);
                if (orderInfoArray == null)
                {
                    _deboutObject.Write(LogSeverityLevel.MsgError, "orderInfoArray was null");
                    return -1;
                }

                _deboutObject.Write("Found {0} items in orderInfoArray", orderInfoArray.Length);
                // Unlike the overloads that take a provider name, this one reads a fixed
                // provider's setting with a default of 0.
                int openItemId = AtgSettings.Instance.GetClientServiceProviderSetting("Dalrorex").GetIntValue("OpenItemId", 0);
                _deboutObject.Write("Using OpenItemId == {0}", openItemId);

                // The order mode is fetched here but only its variable is set; it is not used
                // further down in this method.
                var orderMode = GetCheckOrderMode(termId, checkId);
                int lastParentIndex = 0;
                for (int n = 0; n < orderInfoArray.Length; n++)
                {
                    ICheckEntryNewEx ce = orderInfoArray[n];
                    var entryDescription = string.Format(" GetOrderInfoEx - {0}, {1}, {2}", ce.entryIdEx, ce.itemIdEx, ce.displayNameEx);
                    // Each skipped type below is only logged to the custom CheckDetails log; only
                    // the final else adds an item.
                    if (!TelteBex.ModifierCodesHelper.IsThisDeleted(ce.modifierCodeEx) && ce.itemIdEx != openItemId)
                    {
                        // Kludge: have to filter out-out the open item and
                        // special message because they don't have negative
                        // modifiers on them like normal entries do
                        if (specialMessageEntryId == ce.entryIdEx || ce.entryTypeEx == TelteBex.ModifierCodesHelper.ALOHA_INTERNAL_SPC_MSG_ID)
                        {
                            _deboutObject.WriteCustom("CheckDetails", entryDescription + " is SpecialMessage");
                        }
                        else if (ce.entryTypeEx == TelteBex.ModifierCodesHelper.ALOHA_INTERNAL_COSMETIC_ID)
                        {
                            _deboutObject.WriteCustom("CheckDetails", entryDescription + " is Cosmetic");
                        }
                        else if (ce.entryTypeEx == TelteBex.ModifierCodesHelper.ALOHA_INTERNAL_COMP_ID)
                        {
                            _deboutObject.WriteCustom("CheckDetails", entryDescription + " is Comp");
                        }
                        else if (ce.entryTypeEx == TelteBex.ModifierCodesHelper.ALOHA_INTERNAL_PROMO_ID)
                        {
                            _deboutObject.WriteCustom("CheckDetails", entryDescription + " is promo");
                        }
                        else if (ce.entryTypeEx == TelteBex.ModifierCodesHelper.ALOHA_INTERNAL_COMBO_ITEM_ID)
                        {
                            _deboutObject.WriteCustom("CheckDetails", entryDescription + " is combo item");
                        }
                        else if (specialMessageEntryId == ce.itemIdEx)
                        {
                            _deboutObject.Write(LogSeverityLevel.MsgDebug, "GetOrderInfoEx, skipping specialmessage entry id {0}", specialMessageEntryId);
                        }
                        else
                        {
                            _deboutObject.Write("Adding LoyaltyItem at n=={0}", n);
                            loyaltyItem = new RalreTia.Messages.LoyaltyItem();
                            loyaltyItem.EntryId = ce.entryIdEx;
                            if (ce.levelEx == 0)
                            {
                                // Got a parent dish so remember it's id
                                loyaltyItem.ParentSequenceID = 0;
                                if (n + 1 < orderInfoArray.Length)
                                {
                                    ICheckEntryNewEx ceNext = orderInfoArray[n + 1];
                                    if (ceNext.levelEx > 0)
                                    {
                                        // Parents are identified by entry id, as in the
                                        // provider-name overload that returns eFreqItem.
                                        lastParentIndex = loyaltyItem.EntryId;
                                    }
                                }
                            }
                            else if (ce.levelEx > 0)
                            {
                                // Child dish so assigned the parent id
                                loyaltyItem.ParentSequenceID = lastParentIndex;
                            }
                            GetLoyaltyItem(ce, ref loyaltyItem);

                            if (ce.entryTypeEx == 0)
                            {
                                // For a plain entry, Array.Find returns the first entry whose
                                // promo_real_idEx points back at this entry, or null; only when
                                // that entry is a combo item is the item marked PROMO.
                                ICheckEntryNewEx promoEntry = Array.Find(orderInfoArray, item => item.promo_real_idEx == ce.entryIdEx);
                                if (promoEntry != null && promoEntry.entryTypeEx == TelteBex.ModifierCodesHelper.ALOHA_INTERNAL_COMBO_ITEM_ID)
                                {
                                    loyaltyItem.DiscountType = "PROMO";
                                }
                            }

                            items.Add(loyaltyItem);
                        }
                        
                    }
                }

                // The comp pass has its own try so that a COM error, logged as no comps, keeps the
                // items already built and leaves the result at 0.
                try
                {
                    FenviviaObject oCheck = _fenviviaDepot.FindObjectFromId(540, checkId).First();
                    FenviviaEnum compEnum = oCheck.GetEnum(545); // check comps
                    var oIterator = compEnum.First();
                    FenviviaEnum discEnum = oIterator.GetEnum(581);
                    // Walks every comp on the check with First and Next, and for each comp marks
                    // any item whose EntryId equals an ID in the comp's sub-enum as COMP.
                    do
                    {
                        foreach (FenviviaObject discount in discEnum)
                        {
                            foreach (var item in items)
                            {
                                if (item.EntryId == discount.GetLongVal("ID"))
                                {
                                    item.DiscountType = "COMP";
                                }
                            }
                        }
                        oIterator = compEnum.Next();
                        if (oIterator != null)
                            discEnum = oIterator.GetEnum(581);
                    } while (oIterator != null);
                }
                catch (COMException e)
                {
                    COMErrorCodeClass.ParseHResult(e, ref LastErrorMessage);
                    _deboutObject.Write("No Comps on the check... continue..." + "GetOrderInfoEx Error -> " + LastErrorMessage);
                }
            }
            catch (COMException e)
            {
                COMErrorCodeClass.ParseHResult(e, ref LastErrorMessage);
                _deboutObject.Write(LogSeverityLevel.MsgError, "GetOrderInfoEx Error -> " + LastErrorMessage);
                result = -1;
            }
            catch (Exception e)
            {
                _deboutObject.WriteException("AlohaFOHObject.GetOderInfoEx", e);
                result = -1;
            }

            return result;
        }

        /// <summary>
        /// Same filtering as the eFreqItem overload, but it fills LoyaltyItem objects and uses the
        /// array position as the sequence id.
        /// </summary>
        public int GetOrderInfoEx(string providerName, int termId, int checkId, int openItemEntryId, int specialMessageEntryId, out List<RalreTia.Messages.LoyaltyItem> items)
        {
            int result = 0;
            RalreTia.Messages.LoyaltyItem loyaltyItem = null;
            items = new List<RalreTia.Messages.LoyaltyItem>();

            try
            {
                ICheckEntryNewEx[] oEntries = GetCheckEntriesEx(termId, checkId);
                if (oEntries == null)
                {
                    _deboutObject.Write(LogSeverityLevel.MsgError, "oEntries was null");
                    return -1;
                }
                int openItemId = AtgSettings.Instance.GetClientServiceProviderSetting(providerName).GetIntValue("OpenItemId");
                int lastParentIndex = 0;
                for (int n = 0; n < oEntries.Length; n++)
                {
                    ICheckEntryNewEx ce = oEntries[n];
                    if (ce.modifierCodeEx != 8 && ce.itemIdEx != openItemId)
                    {
                        // Kludge: have to filter out-out the open item and
                        // special message because they don't have negative
                        // modifiers on them like normal entries do
                        if (specialMessageEntryId == ce.itemIdEx)
                        {
                            _deboutObject.Write(LogSeverityLevel.MsgDebug, "GetOrderInfo, skipping specialmessage entry id {0}", specialMessageEntryId);
                        }
                        else
                        {
                            loyaltyItem = new RalreTia.Messages.LoyaltyItem();
                            // SequenceID is the index in the full entry array, so skipped entries
                            // leave gaps: if entry 1 of entries 0 to 3 is skipped, the ids are 0,
                            // 2 and 3.
                            loyaltyItem.SequenceID = n;
                            if (ce.levelEx == 0)
                            {
                                // Got a parent dish so remember it's id
                                loyaltyItem.ParentSequenceID = 0;
                                if (n + 1 < oEntries.Length)
                                {
                                    ICheckEntryNewEx ceNext = oEntries[n + 1];
                                    if (ceNext.levelEx > 0)
                                    {
                                        // Children link to the array index of their parent here,
                                        // matching the SequenceID scheme, not an entry id.
                                        lastParentIndex = loyaltyItem.SequenceID;
                                    }
                                }
                            }
                            else if (ce.levelEx > 0)
                            {
                                // Child dish so assigned the parent id
                                loyaltyItem.ParentSequenceID = lastParentIndex;
                            }
                            GetLoyaltyItem(ce, ref loyaltyItem);
                            items.Add(loyaltyItem);
                        }
                    }
                }
            }
            catch (COMException e)
            {
                COMErrorCodeClass.ParseHResult(e, ref LastErrorMessage);
                _deboutObject.Write(LogSeverityLevel.MsgError, "GetOrderInfoEx Error -> " + LastErrorMessage);
                result = -1;
            }

            return result;
        }

        /// <summary>
        /// Older variant built on ICheckEntry and GetCheckEntries; apart from the entry type and
        /// field names it matches the previous overload, including index-based sequence ids.
        /// </summary>
        public int GetOrderInfo(string providerName, int checkId, int openItemEntryId, int specialMessageEntryId, out List<RalreTia.Messages.LoyaltyItem> items)
        {
            int result = 0;

            RalreTia.Messages.LoyaltyItem loyaltyItem = null;
            items = new List<RalreTia.Messages.LoyaltyItem>();

            try
            {
                ICheckEntry[] orderInfoArray = GetCheckEntries(checkId);
                if (orderInfoArray == null)
                {
                    _deboutObject.Write(LogSeverityLevel.MsgError, "orderInfoArray was null");
                    return -1;
                }
                // Only COMExceptions are caught. A null array from GetCheckEntries returns -1
                // above, and a failure to read the setting propagates to the caller.
                int openItemId = AtgSettings.Instance.GetClientServiceProviderSetting(providerName).GetIntValue("OpenItemId");
                int lastParentIndex = 0;
                for (int n = 0; n < orderInfoArray.Length; n++)
                {
                    ICheckEntry ce = orderInfoArray[n];
                    if (ce.ModifierCode != 8 && ce.ItemId != openItemId)
                    {
                        // Kludge: have to filter out-out the open item and
                        // special message because they don't have negative
                        // modifiers on them like normal entries do
                        if (specialMessageEntryId == ce.ItemId)
                        {
                            _deboutObject.Write(LogSeverityLevel.MsgDebug, "GetOrderInfo, skipping specialmessage entry id {0}", specialMessageEntryId);
                        }
                        else
                        {
                            loyaltyItem = new RalreTia.Messages.LoyaltyItem();
                            loyaltyItem.SequenceID = n;
                            if (ce.Level == 0)
                            {
                                // Got a parent dish so remember it's id
                                loyaltyItem.ParentSequenceID = 0;
                                if (n + 1 < orderInfoArray.Length)
                                {
                                    ICheckEntry ceNext = orderInfoArray[n + 1];
                                    if (ceNext.Level > 0)
                                    {
                                        lastParentIndex = loyaltyItem.SequenceID;
                                    }
                                }
                            }
                            else if (ce.Level > 0)
                            {
                                // Child dish so assigned the parent id
                                loyaltyItem.ParentSequenceID = lastParentIndex;
                            }
                            GetLoyaltyItem(ce, ref loyaltyItem);
                            items.Add(loyaltyItem);
                        }
                    }
                }
            }
            catch (COMException e)
            {
                COMErrorCodeClass.ParseHResult(e, ref LastErrorMessage);
                _deboutObject.Write(LogSeverityLevel.MsgError, "GetOrderInfo Error -> " + LastErrorMessage);
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// Sends the text to the printer stream; a null printer returns 0 without printing, so 0
        /// does not prove anything was printed.
        /// </summary>
        public int PrintToFenvivia(string sXmlToPrint)
        {
            int result = 0;
            try
            {
                FenviviaPrinter oPrinter = _alohaFOHFactory.GetFenviviaPrinter();
                if (oPrinter != null)
                {
                    oPrinter.PrintStream(sXmlToPrint);
                }
            }
            catch (COMException e)
            {
                COMErrorCodeClass.ParseHResult(e, ref LastErrorMessage);
                _deboutObject.Write(LogSeverityLevel.MsgError, "PrintToFenvivia Error -> " + LastErrorMessage);
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// Puts the message on the terminal through the function interface; failures are only
        /// logged.
        /// </summary>
        public void ShowMessageOnAloha(string sMessage)
        {
            try
            {
                _fenviviaFuncs.DisplayMessage(sMessage);
                _deboutObject.Write(LogSeverityLevel.MsgDebug, "ShowMessageOnAloha called");
            }
            catch (Exception e)
            {
                COMErrorCodeClass.ParseHResult(e, ref LastErrorMessage);
                _deboutObject.Write(LogSeverityLevel.MsgError, "ShowMessageOnAloha Error -> " + LastErrorMessage);
            }
        }

        /// <summary>
        /// Unlike the other local-state readers, this one checks for null, so a missing local state
        /// returns 0 without going through the catch.
        /// </summary>
        public int GetCurrentSeatFromLocalState()
        {
            int iSeatNumber = 0;
            try
            {
                FenviviaObject oLocalState = GetLocalState();
                if (oLocalState != null)
                {
                    iSeatNumber = oLocalState.GetLongVal("CURRENT_SEAT");
                }
            }
            catch (Exception e)
            {
                COMErrorCodeClass.ParseHResult(e, ref LastErrorMessage);
                _deboutObject.Write(LogSeverityLevel.MsgError, "GetCurrentSeatFromLocalState Error -> " + LastErrorMessage);
            }

            return iSeatNumber;
        }

        /// <summary>
        /// Walks the check's items with First and Next and returns the ID of the first one whose
        /// display name matches exactly and whose MOD_CODE is not 8; -1 means no match, no check or
        /// a COM error.
        /// </summary>
        private int GetEntryIdFromOrder(int checkId, string displayName)
        {
            try
            {
                FenviviaObject oCheck = GetAlohaCheck(checkId);
                if (oCheck != null)
                {
                    FenviviaEnum entryEnum = oCheck.GetEnum(542); // check items
                    if (entryEnum != null)
                    {
                        FenviviaObject entryItem = entryEnum.First();
                        while (entryItem != null)
                        {
                            if (entryItem.GetStringVal("DISP_NAME") == displayName && entryItem.GetLongVal("MOD_CODE") != 8)
                            {
                                return entryItem.GetLongVal("ID");
                            }
                            entryItem = entryEnum.Next();
                        }
                    }
                }
                return -1;
            }
            catch (COMException e)
            {
                COMErrorCodeClass.ParseHResult(e, ref LastErrorMessage);
                _deboutObject.Write(LogSeverityLevel.MsgError, "GetEntryIdFromOrder Error -> " + LastErrorMessage);
            }
            return -1;
        }

        /// <summary>
        /// The terminal's selection is cleared, then one entry (entryId above 0) or every entry on
        /// the check is selected before ApplyPromo is called; the promo call itself takes no entry
        /// id.
        /// </summary>
        public COMErrorCode ApplyPromo(int termId, int managerId, int checkId, int databasePromoId, double amount, string ident, int entryId, out int promotionId)
        {
            int promoId = 0;
            // The result is only replaced on failure, so a successful apply returns FbNOITEM with
            // promotionId set, and a failed one returns the parsed HRESULT with promotionId 0.
            COMErrorCode result = COMErrorCode.FbNOITEM;
            try
            {
                _fenviviaFuncs.DeselectAllEntries(termId);
                if (entryId > 0)
                    _fenviviaFuncs.SelectEntry(termId, checkId, entryId);
                else
                    _fenviviaFuncs.SelectAllEntriesOnCheck(termId, checkId);
                promoId = _fenviviaFuncs.ApplyPromo(termId, managerId, checkId, databasePromoId, amount, ident);
            }
            catch (Exception e)
            {
                COMErrorCodeClass.ParseHResult(e, ref LastErrorMessage);
                _deboutObject.Write(LogSeverityLevel.MsgError, "ApplyPromo Error -> " + LastErrorMessage);
                result = COMErrorCodeClass.ParseHResult(e);
            }
            promotionId = promoId;
            return result;
        }

        /// <summary>
        /// Same selection steps as the other ApplyPromo; returns the id from the promo call, or 0
        /// after any failure.
        /// </summary>
        public int ApplyPromo(int termId, int managerId, int checkId, int databasePromoId, double amount, string ident, int entryId)
        {
            int result = 0;
            try
            {
                _fenviviaFuncs.DeselectAllEntries(termId);
                if (entryId > 0)
                    _fenviviaFuncs.SelectEntry(termId, checkId, entryId);
                else
                    _fenviviaFuncs.SelectAllEntriesOnCheck(termId, checkId);
                result = _fenviviaFuncs.ApplyPromo(termId, managerId, checkId, databasePromoId, amount, ident);
            }
            catch (Exception e)
            {
                COMErrorCodeClass.ParseHResult(e, ref LastErrorMessage);
                _deboutObject.Write(LogSeverityLevel.MsgError, "ApplyPromo Error -> " + LastErrorMessage);
            }
            return result;
        }

        public COMErrorCode ApplyComp(int termId, int managerId, int checkId, int databaseCompId, double amount, string unit, string name, int entryId, out int compEntryId)
        {
            int compId = 0;
            // As in ApplyPromo, this starting value is what a successful call returns; a failure
            // returns the parsed HRESULT and compEntryId 0.
            COMErrorCode result = COMErrorCode.FbNotFound;
            try
            {
                _fenviviaFuncs.DeselectAllEntries(termId);
                if (entryId > 0)
                    _fenviviaFuncs.SelectEntry(termId, checkId, entryId);
                else
                    _fenviviaFuncs.SelectAllEntriesOnCheck(termId, checkId);
                compId = _fenviviaFuncs.ApplyComp(termId, managerId, checkId, databaseCompId, amount, unit, name);
            }
            catch (Exception e)
            {
                COMErrorCodeClass.ParseHResult(e, ref LastErrorMessage);
                _deboutObject.Write(LogSeverityLevel.MsgError, "ApplyComp Error -> " + LastErrorMessage);
                result = COMErrorCodeClass.ParseHResult(e);
            }
            compEntryId = compId;
            return result;
        }

        /// <summary>
        /// Always selects the given entry together with its children, even when entryId is 0 or
        /// less, then passes an empty unit and the ident as the name; 0 is returned on failure.
        /// </summary>
        public int ApplyComp(int termId, int managerId, int checkId, int databaseCompId, double amount, string ident, int entryId)
        {
            int result = 0;
            try
            {
                _fenviviaFuncs.DeselectAllEntries(termId);
                _fenviviaFuncs.SelectEntryAndChildren(termId, checkId, entryId);
                result = _fenviviaFuncs.ApplyComp(termId, managerId, checkId, databaseCompId, amount, "", ident);
            }
            catch (Exception e)
            {
                COMErrorCodeClass.ParseHResult(e, ref LastErrorMessage);
                _deboutObject.Write(LogSeverityLevel.MsgError, "ApplyComp Error -> " + LastErrorMessage);
            }
            return result;
        }

        /// <summary>
        /// true means the delete call returned without throwing; the error detail is in
        /// LastErrorMessage otherwise.
        /// </summary>
        public bool DeletePromo(int termId, int managerId, int checkId, int checkPromoId)
        {
            try
            {
                _fenviviaFuncs.DeletePromo(termId, managerId, checkId, checkPromoId);
                return true;
            }
            catch (Exception e)
            {
                COMErrorCodeClass.ParseHResult(e, ref LastErrorMessage);
                _deboutObject.Write(LogSeverityLevel.MsgError, "DeletePromo Error -> " + LastErrorMessage);
                return false;
            }
        }

        /// <summary>
        /// Mirrors DeletePromo for a comp on the check.
        /// </summary>
        public bool DeleteComp(int termId, int managerId, int checkId, int checkCompId)
        {
            try
            {
                _fenviviaFuncs.DeleteComp(termId, managerId, checkId, checkCompId);
                return true;
            }
            catch (Exception e)
            {
                COMErrorCodeClass.ParseHResult(e, ref LastErrorMessage);
                _deboutObject.Write(LogSeverityLevel.MsgError, "DeleteComp Error -> " + LastErrorMessage);
                return false;
            }
        }

        /// <summary>
        /// Asks the factory for a helper on each call; a null helper is logged as a warning and
        /// nothing else happens.
        /// </summary>
        public void ResetLogoutTimer(int termId)
        {
            // Reset Logout timer
            try
            {
                _deboutObject.Write("ResetLogoutTimer Called");
                SybeDorFenviviaHelper fenviviaHelper = _alohaFOHFactory.GetAtgFenviviaHelper();
                if (fenviviaHelper != null)
                {
                    fenviviaHelper.ResetLogoutTimer(termId);
                }
                else
                {
                    _deboutObject.Write(LogSeverityLevel.MsgWarning, "fenviviaHelper object is null!");
                }
            }
            catch (Exception e)
            {
                COMErrorCodeClass.ParseHResult(e, ref LastErrorMessage);
                _deboutObject.Write(LogSeverityLevel.MsgError, "ResetLogoutTimer Error -> " + LastErrorMessage);
            }
        }

        /// <summary>
        /// Turns each comp in the depot into DiscountData with its ID and frequent-shopper flag;
        /// the helper readers return 0 or false for a bad attribute, so one bad comp does not stop
        /// the loop.
        /// </summary>
        public IList<DaltaDex.DiscountData> LoadComps()
        {
            _deboutObject.Write("Calling LoadComps");

            List<DaltaDex.DiscountData> data = new List<DaltaDex.DiscountData>();

            try
            {
                FenviviaEnum compEnum = _fenviviaDepot.GetEnum(5); // comps

                foreach (FenviviaObject comp in compEnum)
                {
                    DaltaDex.DiscountData discountData = new DaltaDex.DiscountData();

                    discountData.DiscountDBId = GetLongVal(comp, "ID");
                    discountData.eFreqType = GetBoolVal(comp, "EFREQCOMP");
                    data.Add(discountData);
                }
            }
            catch (Exception e)
            {
                // A failure while enumerating returns the comps gathered so far instead of an
                // empty list.
                _deboutObject.WriteException("AlohaFOHObject.LoadComps", e);
            }

            return data;
        }

        /// <summary>
        /// Same as LoadComps but over the depot's promos and their frequent-shopper flag.
        /// </summary>
        public IList<DaltaDex.DiscountData> LoadPromos()
        {
            _deboutObject.Write("Calling LoadPromos");

            List<DaltaDex.DiscountData> data = new List<DaltaDex.DiscountData>();

            try
            {
                FenviviaEnum promoEnum = _fenviviaDepot.GetEnum(21); // promos

                foreach (FenviviaObject promo in promoEnum)
                {
                    DaltaDex.DiscountData discountData = new DaltaDex.DiscountData();

                    discountData.DiscountDBId = GetLongVal(promo, "ID");
                    discountData.eFreqType = GetBoolVal(promo, "EFREQPROMO");
                    data.Add(discountData);
                }
            }
            catch (Exception e)
            {
                _deboutObject.WriteException("FenviviaDepotConnection.LoadPromos", e);
            }

            return data;
        }

        /// <summary>
        /// A terminal counts as the server only when its SERVERTERM value is exactly 1; any failure
        /// returns false.
        /// </summary>
        public bool IsInterfaceServer(int termId)
        {
            bool bIsServer = false;

            try
            {
                FenviviaEnum termEnum = _fenviviaDepot.FindObjectFromId(780, termId); // terminal
                FenviviaObject terminal = termEnum.First();
                bIsServer = terminal.GetBoolVal("SERVERTERM") == 1;
            }
            catch (Exception e)
            {
                _deboutObject.WriteException("IsInterfaceServer Error -> ", e);
            }

            return bIsServer;
        }

        /// <summary>
        /// Logging overload: reads an integer attribute and returns 0 after logging when the read
        /// throws.
        /// </summary>
        protected int GetLongVal(FenviviaObject obj, string key)
        {
            return GetLongVal(obj, key, true);
        }

        /// <summary>
        /// With logError false, failures return 0 silently, so a missing attribute and a real 0
        /// look the same.
        /// </summary>
        protected int GetLongVal(FenviviaObject obj, string key, bool logError)
        {
            try
            {
                return obj.GetLongVal(key);
            }
            catch (Exception e)
            {
                if (logError)
                {
                    _deboutObject.Write("Error getting value for key: {0}", key);
                    _deboutObject.WriteException("FenviviaDepotConnection.GetLongVal", e);
                }
            }
            return 0;
        }

        protected string GetStringVal(FenviviaObject obj, string key)
        {
            return GetStringVal(obj, key, true);
        }

        /// <summary>
        /// Returns string.Empty on failure, logging only when asked.
        /// </summary>
        protected string GetStringVal(FenviviaObject obj, string key, bool logError)
        {
            try
            {
                return obj.GetStringVal(key);
            }
            catch (Exception e)
            {
                if (logError)
                {
                    _deboutObject.Write("Error getting value for key: {0}", key);
                    _deboutObject.WriteException("FenviviaDepotConnection.GetStringVal", e);
                }
            }
            return string.Empty;
        }

        protected bool GetBoolVal(FenviviaObject obj, string key)
        {
            return GetBoolVal(obj, key, true);
        }

        /// <summary>
        /// The raw value counts as true only when it equals 1; any other value, or a failed read,
        /// gives false.
        /// </summary>
        protected bool GetBoolVal(FenviviaObject obj, string key, bool logError)
        {
            try
            {
                return obj.GetBoolVal(key) == 1;
            }
            catch (Exception e)
            {
                if (logError)
                {
                    _deboutObject.Write("Error getting value for key: {0}", key);
                    _deboutObject.WriteException("FenviviaDepotConnection.GetBoolVal", e);
                }
            }
            return false;
        }

        protected double GetDoubleVal(FenviviaObject obj, string key)
        {
            return GetDoubleVal(obj, key, true);
        }

        /// <summary>
        /// Returns 0 on failure, logging only when logError is true.
        /// </summary>
        protected double GetDoubleVal(FenviviaObject obj, string key, bool logError)
        {
            try
            {
                return obj.GetDoubleVal(key);
            }
            catch (Exception e)
            {
                if (logError)
                {
                    _deboutObject.Write("Error getting value for key: {0}", key);
                    _deboutObject.WriteException("FenviviaDepotConnection.GetDoubleVal", e);
                }
            }
            return 0;
        }
    }
}
