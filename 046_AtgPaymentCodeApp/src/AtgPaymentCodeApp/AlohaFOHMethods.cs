/*
 * Wraps the terminal's COM objects for the payment-code app. It reads the current local state,
 * tables, checks and entries through the FenviviaDepot object tree and IARadApi7, and it changes
 * checks through IFenviviaFuncs12 by adding or voiding the "*MP-" marker item and by setting
 * attributes. Methods ask ComObjectFactory for the interface on each call, and most of them catch
 * failures themselves, log them and return a default (0, -1, null, false or an empty string)
 * instead of throwing. The terminal number, item and void-reason settings come from
 * AtgSettings.Instance. The log writer is the only instance state.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using AlohaFOHLib;
using TelteBex;
using AlohaComInterop;

namespace AtgPaymentCodeApp
{
    /// <summary>
    /// Keeps this class out of what the assembly exposes to COM, so only .NET code can use it.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class AlohaFOHMethods
    {
        /// <summary>
        /// Created once in the constructor; every method logs through it, including errors it
        /// swallows.
        /// </summary>
        private ILogWriter logWriter;
        private string appName;
        private string logPrefix;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public AlohaFOHMethods()
        {
            this.appName = "AtgPaymentCodeApp";
            this.logPrefix = "DEBOUT.AtgPaymentCodeApp";
            // A set TERM environment variable takes precedence; otherwise the settings terminal
            // number names the log. Example: with TERM unset and TermNum 3, the prefix becomes
            // DEBOUT.AtgPaymentCodeApp.3.
            string term = System.Environment.GetEnvironmentVariable("TERM");
            if (term == null)
            {
                term = AtgSettings.Instance.TermNum.ToString();
            }

            this.logWriter = DeboutWriter.ProvideLogWriter(this.appName, this.logPrefix + "." + term);
            this.logWriter.Write(LogSeverityLevel.Debug, ".....................................");
            this.logWriter.Write(LogSeverityLevel.Debug, "AlohaFOHMethods is created...");
        }

        /// <summary>
        /// Voids the marker item for phoneName as a manager void with the configured reason, then
        /// refreshes the check display.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void RemoveMPCodeFromCheck(int checkIdValue, int managerId, string phoneName)
        {
            try
            {
                this.logWriter.Write(LogSeverityLevel.Debug, string.Format("RemoveMPCodeFromCheck parameters checkId={0}, ManagerId={1}, PhoneNameToUnAssign={2}", checkIdValue, managerId, phoneName));
                IFenviviaFuncs12 funcs = ComObjectFactory.GetFenviviaFuncs12();
                AtgSetting atgSetting = AtgSettings.Instance.GetSettingByKey("AtgPaymentCodeApp");
                int voidReasonVal = atgSetting.GetIntValue("VoidReason");
                int openItemIdVal = atgSetting.GetIntValue("OpenItemId");
                int tn = AtgSettings.Instance.TermNum;
                // Must match the text SetOpenItemWithPhoneNickName gives the item, or
                // GetEntryIdToRemove finds no entry.
                string dispName = "*MP-" + phoneName;
                int entryId = this.GetEntryIdToRemove(checkIdValue, dispName);
                this.logWriter.Write(LogSeverityLevel.Debug, string.Format("RemoveMPCodeFromCheck entryId={0}, dispName={1}", entryId, dispName));
                // -1 covers both a missing entry and a failed lookup; in either case nothing is
                // voided, but the display is still refreshed.
                if (entryId != -1)
                {
                    funcs.ManagerVoidItem(tn, managerId, checkIdValue, entryId, voidReasonVal);
                }
                funcs.RefreshCheckDisplay();
            }
            catch (Exception e)
            {
                // Any failure, from settings or COM, is logged and swallowed, so the caller gets
                // no sign that the void did not happen.
                string errMsg = COMErrorCodeClass.GetErrorMessageFromException(e);
                this.logWriter.Write(LogSeverityLevel.Error, "RemoveMPCodeFromCheck Error -> " + errMsg);
            }
        }

        /// <summary>
        /// Set openItem Code with phone nick name's
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetOpenItemWithPhoneNickName(string phoneNickName, int checkIdValue, int seatNum)
        {
            try
            {
                IFenviviaFuncs12 funcs = ComObjectFactory.GetFenviviaFuncs12();
                AtgSettings settBag = AtgSettings.Instance;
                int openItemIdVal = settBag.GetSettingByKey("AtgPaymentCodeApp").GetIntValue("OpenItemId");
                this.logWriter.Write(LogSeverityLevel.Debug, string.Format("SetOpenItemWithPhoneNickName reading OpentITem - {0}", openItemIdVal));
                int tn = settBag.TermNum;
                this.logWriter.Write(LogSeverityLevel.Debug, string.Format("SetOpenItemWithPhoneNickName reading TermNum - {0}", tn));
                this.logWriter.Write(LogSeverityLevel.Debug, string.Format("SetOpenItemWithPhoneNickName BeginPivotSeatItem calling term={0},check={1},item={2}, phone={3}, seat={4}",
                                tn, checkIdValue, openItemIdVal, phoneNickName, seatNum));
                // The "*MP-" text is what GetEntryIdToRemove later compares DISP_NAME against.
                // EndItem is called with the same terminal number, and the refresh runs only after
                // both calls succeed.
                funcs.BeginPivotSeatItem(tn, checkIdValue, openItemIdVal, "*MP-" + phoneNickName, 0, seatNum);
                funcs.EndItem(tn);
                funcs.RefreshCheckDisplay();
            }
            catch (Exception e)
            {
                // An exception at any step skips the remaining calls; for example, EndItem is not
                // reached if BeginPivotSeatItem throws.
                string errMsg = COMErrorCodeClass.GetErrorMessageFromException(e);
                this.logWriter.Write(LogSeverityLevel.Error, "Error in Setting the openItem message on check:" + errMsg);
            }
        }

        /// <summary>
        /// Returns true when the check's CLOSED value is above zero and also when the check cannot
        /// be found, so a missing id counts as closed. A value of 0 or less counts as open.
        /// Exceptions from GetBoolVal are not caught here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IsCheckClosed(int checkIdValue)
        {
            FenviviaObject fenviviaObject = this.GetFenviviaCheckFromId(checkIdValue);
            if (fenviviaObject != null)
            {
                int b = fenviviaObject.GetBoolVal("CLOSED");
                if (b <= 0)
                {
                    return false;
                }
                return true;
            }
            return true;
        }

        /// <summary>
        /// Bits 20 and up give the terminal and the low 16 bits give the check; bits 16 to 19 are
        /// dropped. Example: 3145735 (3 &lt;&lt; 20 | 7) becomes 3 * 10000 + 7 = 30007. A negative
        /// input keeps its sign bits through the shift and turns into a very large value after the
        /// cast to ulong.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ulong GetHumanReadableId(int alohaTypeId)
        {
            ulong termNum = (ulong)(alohaTypeId >> 20);
            ulong checkNum = (ulong)alohaTypeId & 0xFFFF;

            return termNum * 10000 + checkNum;
        }

        /// <summary>
        /// Reverses GetHumanReadableId: the last four decimal digits are the check and the rest is
        /// the terminal. Example: 30007 gives terminal 3 and check 7, so the result is (3 &lt;&lt;
        /// 20) | 7 = 3145735. The round trip restores the original id only when its check part is
        /// below 10000 and bits 16 to 19 are zero.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ulong GetSystemCheckId(int humanCheckId)
        {
            ulong termNum = (ulong)humanCheckId / 10000;
            ulong checkNum = (ulong)humanCheckId % 10000;

            ulong systemId = (termNum << 20) | checkNum;

            return systemId;
        }

        /// <summary>
        /// Looks a check up by id with type number 540, the same number SetDataOnCheck and
        /// GetDataFromCheck pass, and returns the first object found. Null means the check was not
        /// found or an error was logged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private FenviviaObject GetFenviviaCheckFromId(int checkIdValue)
        {
            FenviviaObject fenviviaObject = null;
            try
            {
                FenviviaDepot fenviviaDepot = ComObjectFactory.GetFenviviaDepot();
                if (fenviviaDepot != null)
                {
                    FenviviaEnum fenviviaEnum = fenviviaDepot.FindObjectFromId(540, checkIdValue);
                    if (fenviviaEnum != null)
                    {
                        fenviviaObject = fenviviaEnum.First();
                    }
                }
            }
            catch (Exception e)
            {
                string errMsg = COMErrorCodeClass.GetErrorMessageFromException(e);
                this.logWriter.Write(LogSeverityLevel.Error, "GetAlohaCheck Error -> " + errMsg);
                fenviviaObject = null;
            }
            return fenviviaObject;
        }

        /// <summary>
        /// Same lookup as GetFenviviaCheckFromId, but with type number 520 and a table id; null
        /// when nothing is found or after a logged error.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private FenviviaObject GetFenviviaTableFromId(int tableId)
        {
            FenviviaObject fenviviaObject = null;
            try
            {
                FenviviaDepot fenviviaDepot = ComObjectFactory.GetFenviviaDepot();
                if (fenviviaDepot != null)
                {
                    FenviviaEnum fenviviaEnum = fenviviaDepot.FindObjectFromId(520, tableId);
                    if (fenviviaEnum != null)
                    {
                        fenviviaObject = fenviviaEnum.First();
                    }
                }
            }
            catch (Exception e)
            {
                string errMsg = COMErrorCodeClass.GetErrorMessageFromException(e);
                this.logWriter.Write(LogSeverityLevel.Error, "GetAlohaTable Error -> " + errMsg);
                fenviviaObject = null;
            }
            return fenviviaObject;

        }

        /// <summary>
        /// Walks the check's 542 enumeration from First, calling Next until it returns null. It
        /// returns the ID of the first entry whose DISP_NAME equals dispName exactly
        /// (case-sensitive) and whose MOD_CODE is not 8; IsItemFoundOnCheck skips code 8 as well.
        /// Returns -1 when the check or enumeration is missing, nothing matches, or a COMException
        /// is logged. Other exception types reach the caller.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int GetEntryIdToRemove(int checkIdValue, string dispName)
        {
            try
            {
                FenviviaObject fenviviaCheck = this.GetFenviviaCheckFromId(checkIdValue);
                if (fenviviaCheck != null)
                {
                    FenviviaEnum fenviviaEnum = fenviviaCheck.GetEnum(542);
                    if (fenviviaEnum != null)
                    {
                        FenviviaObject fenviviaObject = fenviviaEnum.First();
                        while (fenviviaObject != null)
                        {
                            if (fenviviaObject.GetStringVal("DISP_NAME") == dispName && fenviviaObject.GetLongVal("MOD_CODE") != 8)
                            {
                                return fenviviaObject.GetLongVal("ID");
                            }
                            fenviviaObject = fenviviaEnum.Next();
                        }
                    }
                }
                return -1;
            }
            catch (System.Runtime.InteropServices.COMException e)
            {
                string errMsg = COMErrorCodeClass.GetErrorMessageFromException(e);
                this.logWriter.Write(LogSeverityLevel.Error, "GetOrderInfo Error -> " + errMsg);
            }
            return -1;
        }

        /// <summary>
        /// Returns the first object of the depot's 800 enumeration, which the current check, table,
        /// seat and employee readers use. A null depot or enumeration throws NullReferenceException
        /// inside the try, so each failure ends as a logged null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public FenviviaObject GetLocalState()
        {
            FenviviaObject fenviviaObject = null;
            try
            {
                FenviviaDepot fenviviaDepot = ComObjectFactory.GetFenviviaDepot();
                FenviviaEnum fenviviaEnum = fenviviaDepot.GetEnum(800);
                fenviviaObject = fenviviaEnum.First();

            }
            catch (Exception e)
            {
                string errMsg = COMErrorCodeClass.GetErrorMessageFromException(e);
                this.logWriter.Write(LogSeverityLevel.Error, "GetLocalState Error -> " + errMsg);
                fenviviaObject = null;
            }
            return fenviviaObject;
        }

        /// <summary>
        /// 0 means either that the table was not found or that the read failed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int GetTableDefIdFromTableId(int tableId)
        {
            int tableDefId = 0;

            try
            {
                FenviviaObject table = this.GetFenviviaTableFromId(tableId);
                if (table != null)
                {
                    tableDefId = table.GetLongVal("TABLEDEF_ID");
                }
            }
            catch (Exception e)
            {
                string errMsg = TelteBex.COMErrorCodeClass.GetErrorMessageFromException(e);
                this.logWriter.Write(TelteBex.LogSeverityLevel.Error, "GetTableDefIdFromTableId Error -> " + errMsg);
            }
            return tableDefId;
        }

        /// <summary>
        /// Reads the first table of the local state's 728 enumeration. A result of true with both
        /// outs at 0 means the read ran but found no table. False comes only from an exception, for
        /// example a null local state, whose GetEnum call then throws inside the try.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool GetCurrentTableIdFromLocalState(out int tableId, out int tableDefId)
        {
            tableDefId = 0;
            tableId = 0;

            FenviviaObject table = null;

            try
            {
                FenviviaObject localState = GetLocalState();
                FenviviaEnum tables = localState.GetEnum(728);
                if (tables != null)
                {
                    table = tables.First();
                    if (table != null)
                    {
                        tableId = table.GetLongVal("ID");
                        tableDefId = table.GetLongVal("TABLEDEF_ID");
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                string errMsg = TelteBex.COMErrorCodeClass.GetErrorMessageFromException(e);
                this.logWriter.Write(TelteBex.LogSeverityLevel.Error, "GetCurrentTableIdFromLocalState Error -> " + errMsg);
            }
            return false;
        }

        /// <summary>
        /// Returns the ID of the first check in the local state's 722 enumeration, or 0 when there
        /// is none or any error occurs, including a null local state.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int GetCurrentCheckIdFromLocalState()
        {
            int checkIdValue = 0;
            FenviviaObject check = null;
            try
            {
                FenviviaObject localState = this.GetLocalState();

                FenviviaEnum checks = localState.GetEnum(722);
                if (checks != null)
                {
                    check = checks.First();
                    if (check != null)
                    {
                        checkIdValue = check.GetLongVal("ID");
                    }
                }
            }
            catch (Exception e)
            {
                string errMsg = COMErrorCodeClass.GetErrorMessageFromException(e);
                this.logWriter.Write(LogSeverityLevel.Error, "GetCurrentCheckFromLocalState Error -> " + errMsg);
            }
            return checkIdValue;
        }

        /// <summary>
        /// Tests GetLocalState's null result directly instead of relying on the catch; returns 0 on
        /// any failure.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int GetCurrentSeatFromLocalState()
        {
            int currentSeat = 0;
            try
            {
                FenviviaObject fenviviaObject = this.GetLocalState();
                if (fenviviaObject != null)
                {
                    currentSeat = fenviviaObject.GetLongVal("CURRENT_SEAT");
                }
            }
            catch (Exception e)
            {
                string errMsg = COMErrorCodeClass.GetErrorMessageFromException(e);
                this.logWriter.Write(LogSeverityLevel.Error, "GetCurrentSeatFromLocalState Error -> " + errMsg);
            }
            return currentSeat;
        }

        /// <summary>
        /// Returns null when the table or its 526 enumeration is missing, and an empty list when
        /// the enumeration has no first object. An error after the list exists is logged, and the
        /// ids collected so far are still returned.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<int> GetCheckIdsOnATable(int tableId)
        {
            List<int> checkIdsOnTable = null;
            try
            {
                FenviviaObject table = this.GetFenviviaTableFromId(tableId);
                if (table != null)
                {
                    FenviviaEnum checkEnum = table.GetEnum(526);
                    if (checkEnum != null)
                    {
                        checkIdsOnTable = new List<int>();
                        FenviviaObject check = checkEnum.First();
                        while (check != null)
                        {
                            int value = check.GetLongVal("ID");
                            checkIdsOnTable.Add(value);
                            try
                            {
                                check = checkEnum.Next();
                            }
                            catch (System.Runtime.InteropServices.COMException e)
                            {
                                // An HRESULT of 0x80004005 from Next ends the enumeration; other
                                // COM errors are rethrown to the outer catch. Casting the uint to
                                // int gives -2147467259, which matches the signed ErrorCode.
                                uint code = 0x80004005;
                                if (e.ErrorCode == (int)code)
                                {
                                    break;
                                }
                                throw;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                string errMsg = COMErrorCodeClass.GetErrorMessageFromException(e);
                this.logWriter.Write(LogSeverityLevel.Error, "GetCheckIdsOnATable Error -> " + errMsg);
            }
            return checkIdsOnTable;
        }

        /// <summary>
        /// Returns the USERNUMBER of the first object in the local state's 723 enumeration, or 0.
        /// The COMException handler comes first, so the general handler sees only other exception
        /// types.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int GetLocalStateEmployeeId()
        {
            FenviviaObject currEmployee;
            int employeeID = 0;
            try
            {
                FenviviaObject localState = this.GetLocalState();
                FenviviaEnum employeeEnum = localState.GetEnum(723);
                if (employeeEnum != null)
                {
                    currEmployee = employeeEnum.First();
                    if (currEmployee != null)
                    {
                        employeeID = currEmployee.GetLongVal("USERNUMBER");
                    }
                }
            }
            catch (System.Runtime.InteropServices.COMException e)
            {
                // Only 0x80004005 is logged, as employee not found; any other COMException is also
                // caught and the method returns 0 without logging.
                uint code = 0x80004005;
                if (e.ErrorCode == (int)code)
                {
                    this.logWriter.Write(LogSeverityLevel.Error, "GetLocalStateEmployeeId Error Employee not found");
                    currEmployee = null;
                }
            }
            catch (Exception e)
            {
                string errMsg = COMErrorCodeClass.GetErrorMessageFromException(e);
                this.logWriter.Write(LogSeverityLevel.Error, "GetLocalStateEmployeeId Error -> " + errMsg);
            }
            return employeeID;
        }

        /// <summary>
        /// Writes a named string attribute on the check with type number 540. The debug line is
        /// written only after success, and failures are logged and swallowed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetDataOnCheck(int checkId, string name, string value)
        {
            try
            {
                IFenviviaFuncs12 funcs = ComObjectFactory.GetFenviviaFuncs12();
                funcs.SetObjectAttribute(540, checkId, name, value);
                this.logWriter.Write(LogSeverityLevel.Debug, string.Format("SetDataOnCheck(SetObjectAttribute) checkId ->{0}, name->{1},value->{2}", checkId, name, value));
            }
            catch (Exception e)
            {
                string errMsg = COMErrorCodeClass.GetErrorMessageFromException(e);
                this.logWriter.Write(LogSeverityLevel.Error, "SetDataOnCheck(SetObjectAttribute) Error -> " + errMsg);
            }
        }

        /// <summary>
        /// Reads a named attribute of the check with the same type number 540 that SetDataOnCheck
        /// uses; on any error it logs and returns an empty string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetDataFromCheck(int checkId, string name)
        {
            try
            {
                IFenviviaFuncs12 funcs = ComObjectFactory.GetFenviviaFuncs12();
                string data = funcs.GetObjectAttribute(540, checkId, name);
                this.logWriter.Write(LogSeverityLevel.Debug, string.Format("GetDataFromCheck(GetObjectAttribute) checkID ->{0} returning : {1}", checkId, data));
                return data;
            }
            catch (Exception e)
            {
                string errMsg = COMErrorCodeClass.GetErrorMessageFromException(e);
                this.logWriter.Write(LogSeverityLevel.Error, "GetDataFromCheck Error -> " + errMsg);
            }
            return "";
        }

        /// <summary>
        /// Null when the API object is null or a COMException is logged; other exception types
        /// reach IsItemFoundOnCheck's handler.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private ICheckEntry[] GetCheckEntries(int checkId)
        {
            ICheckEntry[] result = null;
            try
            {
                IARadApi7 radApi = null;
                radApi = ComObjectFactory.GetRadApi();
                if (radApi != null)
                {
                    result = radApi.GetCheckEntries(checkId);
                }
            }
            catch (System.Runtime.InteropServices.COMException e)
            {
                string errMsg = string.Empty;
                COMErrorCodeClass.ParseHResult(e, ref errMsg);
                this.logWriter.Write(LogSeverityLevel.Error, "GetCheckEntries Error -> " + errMsg);
            }
            return result;
        }

        /// <summary>
        /// Scans entries in order and stops at the first entry with a matching ItemId whose
        /// ModifierCode is not 8, copying its LongDisplayName into itemName. Not found and failure
        /// both return false with itemName empty.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool IsItemFoundOnCheck(int checkId, int itemId, out string itemName)
        {
            string errMsg = string.Empty;
            itemName = "";
            try
            {
                // Serializes calls on this instance; returning from inside the block still
                // releases the lock.
                lock (this)
                {
                    this.logWriter.Write(LogSeverityLevel.Debug, string.Format("IsItemFoundOnCheck called to find item {0} on check {1}", itemId, checkId));
                    ICheckEntry[] checkEntries = this.GetCheckEntries(checkId);
                    if (checkEntries != null)
                    {
                        for (int i = 0; i < checkEntries.Length; i++)
                        {
                            ICheckEntry e = checkEntries[i];
                            if (e.ModifierCode != 8)
                            {
                                if (e.ItemId == itemId)
                                {
                                    itemName = e.LongDisplayName;
                                    this.logWriter.Write(LogSeverityLevel.Debug, "IsItemFoundOnCheck found, itemName - " + itemName);
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                COMErrorCodeClass.ParseHResult(ex, ref errMsg);
                this.logWriter.Write(LogSeverityLevel.Error, "IsItemFoundOnCheck Error -> " + errMsg);
            }
            this.logWriter.Write(LogSeverityLevel.Debug, "IsItemFoundOnCheck - not found");
            return false;
        }
    }
}
