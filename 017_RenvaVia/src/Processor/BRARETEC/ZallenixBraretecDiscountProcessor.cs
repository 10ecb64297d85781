/*
 * Validates a discount serial number for a check, locks it through BraretecCeProcessor, and later
 * confirms or voids the lock codes recorded on that check. ValidiateDiscount runs the local checks
 * (comp card prefix, promo number range, duplicate on the check) before SendLockCode, and stores
 * the employee id that the lock request later reads. FinalizeDiscount and DeleteCompOrPromo split
 * the stored lock codes into an online request and an offline list before calling the processor.
 * Both the direct responses and the asynchronous events raised by the processor write status bits
 * into the same "ceStatus" slots of CheckSessionData. The slot is always found by subtracting the
 * check id from the lock code's RequestID.
 */
using TelteBex;
using AtgConnect;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Xml.Serialization;
using RenvaVia.Presenters;

namespace RenvaVia.Processor.BRARETEC
{
    /// <summary>
    /// Validates discount and comp card numbers against their comp or promo limits and against
    /// codes already on the check, then locks them through BraretecCeProcessor. It also confirms or
    /// voids those codes and keeps each code's status bits in check session data under "ceStatus".
    /// </summary>
    public class ZallenixBraretecDiscountProcessor : SybeDorDiscountProcessor
    {
        /// <summary>
        /// Source of the current check id and of comp, promo and employee records looked up during
        /// validation.
        /// </summary>
        private readonly IAlohaEntities _alohaEntities;
        private readonly ILogWriter _debout;
        /// <summary>
        /// Created once in the constructor and shared by validation, the request builders and the
        /// event handlers. All of them read and write the per-check keys "ceCount", "ceStatus",
        /// "ceSerial" and the lock code list through it.
        /// </summary>
        private readonly CheckSessionData _checkSessionData;
        /// <summary>
        /// Set at the start of each ValidiateDiscount call and read later by BuildLockCodeRequest
        /// and GetEmployeeName. Those two methods therefore use whichever employee validated most
        /// recently on this instance.
        /// </summary>
        private int _employeeId;

        /// <summary>
        /// Subscribes to the processor's static response events and then starts its monitor. Each
        /// instance adds its own handlers, so every instance created updates session data for each
        /// response. The handlers are attached before StartMonitor is called, so any response
        /// raised once monitoring starts already has a subscriber.
        /// </summary>
        public ZallenixBraretecDiscountProcessor(IAlohaEntities alohaEntities, ILogWriter debout)
        {
            _alohaEntities = alohaEntities;
            _debout = debout;
            _checkSessionData = new CheckSessionData(alohaEntities, debout);

            BraretecCeProcessor.LockResponseChanged += LockResponseChangedEvent;
            BraretecCeProcessor.ConfirmResponseChanged += ConfirmResponseChangedEvent;
            BraretecCeProcessor.VoidResponseChanged += VoidResponseChangedEvent;
            BraretecCeProcessor.StartMonitor();
        }

        /// <summary>
        /// discountId is passed on as the check entry id. BuildVoidLockRequest uses a value above
        /// zero to pick one lock code and any value of zero or less to void every lock code on the
        /// check. termId, discountType and discountDatabaseId only appear in the log here.
        /// </summary>
        public void DeleteCompOrPromo(int termId, int checkId, DiscountType discountType, int discountId, int discountDatabaseId)
        {
            _debout.WriteFunctionStart("DeleteCompOrPromo", termId, checkId, discountType, discountId);
            try
            {
                // Send void if approved online/offline
                SendVoidLockRequest(checkId, discountId);
            }
            catch (Exception ex)
            {
                // SendVoidLockRequest catches its own exceptions, so this block only sees failures
                // in the logging calls around it. The caller is never told whether the void
                // succeeded.
                _debout.WriteException("DeleteCompOrPromo", ex);
            }
            _debout.WriteFunctionEnd("DeleteCompOrPromo");
        }

        public void FinalizeDiscount(int termId, int checkId)
        {
            // Confirms every approved lock code on the check that is not yet voided or confirmed.
            // The boolean result of SendConfirmCodeRequest is not passed back to the caller.
            _debout.WriteFunctionStart("FinalizeDiscount", termId, checkId);
            SendConfirmCodeRequest(checkId);
            _debout.WriteFunctionEnd("FinalizeDiscount");
        }

        #region Aloha Core Response Monitoring Event Handlers
        /// <summary>
        /// Raised by the processor's monitor rather than by a request sent from this class. Only
        /// entries for the check that is current at the moment the event arrives are stored.
        /// Entries for any other check are skipped. A null response makes the loop throw, and that
        /// exception is caught and logged below.
        /// </summary>
        private void VoidResponseChangedEvent(VoidLockResponse response)
        {
            _debout.WriteFunctionStart("VoidResponseChangedEvent", (response != null ? response.ToXmlString() : "<empty response>"));
            try
            {
                int checkId = _alohaEntities.GetCurrentCheckId();
                foreach (VoidLock voidLock in response.VoidLocks)
                {
                    if (voidLock.CheckId == checkId)
                    {
                        // RequestID holds the check id plus the slot number. For example,
                        // RequestID "1003" on check 1000 gives slot 3. Text that is not a number
                        // throws, and the exception is caught, which ends the loop for the
                        // remaining entries.
                        int requestId = Convert.ToInt32(voidLock.RequestID);
                        int termDBId = requestId - checkId;
                        _checkSessionData.SetUInt(checkId, "ceStatus", termDBId, voidLock.StatusBits);
                    }
                }
            }
            catch (Exception ex)
            {
                _debout.WriteException("VoidResponseChangedEvent", ex);
            }
            _debout.WriteFunctionEnd("VoidResponseChangedEvent");
        }

        private void ConfirmResponseChangedEvent(ConfirmCodeResponse response)
        {
            // Works the same way as the void handler, but reads the ConfirmCodes array of a
            // confirm response.
            _debout.WriteFunctionStart("ConfirmResponseChangedEvent", (response != null ? response.ToXmlString() : "<empty response>"));
            try
            {
                int checkId = _alohaEntities.GetCurrentCheckId();
                foreach (ConfirmCode confirmCode in response.ConfirmCodes)
                {
                    if (confirmCode.CheckId == checkId)
                    {
                        int requestId = Convert.ToInt32(confirmCode.RequestID);
                        int termDBId = requestId - checkId;
                        _checkSessionData.SetUInt(checkId, "ceStatus", termDBId, confirmCode.StatusBits);
                    }
                }
            }
            catch (Exception ex)
            {
                _debout.WriteException("ConfirmResponseChangedEvent", ex);
            }
            _debout.WriteFunctionEnd("ConfirmResponseChangedEvent");
        }

        /// <summary>
        /// Lock responses carry a single LockCode instead of an array, so at most one slot is
        /// updated per event.
        /// </summary>
        private void LockResponseChangedEvent(LockCodeResponse response)
        {
            _debout.WriteFunctionStart("LockResponseChangedEvent", (response != null ? response.ToXmlString() : "<empty response>"));
            try
            {
                LockCode updateLockCode = response.LockCode;

                int checkId = _alohaEntities.GetCurrentCheckId();
                // Responses for a check other than the current one are ignored. This is also true
                // for a null LockCode, which throws and is caught.
                if (updateLockCode.CheckId == checkId)
                {
                    _debout.Write(LogSeverityLevel.ZallenixCEVerbose, "Updating Lock Code State on check {0}", checkId);

                    int requestId = Convert.ToInt32(updateLockCode.RequestID);
                    int termDBId = requestId - checkId;
                    // Stores the raw status bits in the same slot that SendLockCode writes when
                    // the request is approved synchronously.
                    _checkSessionData.SetUInt(checkId, "ceStatus", termDBId, updateLockCode.StatusBits);
                }
            }
            catch (Exception ex)
            {
                _debout.WriteException("LockResponseChangedEvent", ex);
            }
        }
        #endregion

        #region Zallenix Interface Methods
        /// <summary>
        /// Every comp and promo on every check requires validation. The method has no await, so it
        /// completes synchronously.
        /// </summary>
        public async Task<bool> ValidationRequired(DiscountType typeOfDiscount, int discountDatabaseId)
        {
            return true;
        }

        /// <summary>
        /// The checks run in this order: empty serial, comp prefix or promo range, duplicate on the
        /// check, then the processor lock. The first failing step returns NotApproved. Approved is
        /// returned only when SendLockCode reports approval. Any exception ends in NotApproved with
        /// no message shown to the user.
        /// </summary>
        public async Task<DiscountStatus> ValidiateDiscount(DiscountType typeOfDiscount, int discountDatabaseId, string ident, int employeeId, int checkId, IRenvaViaPresenter presenter)
        {
            _debout.WriteFunctionStart("ValidiateDiscount", typeOfDiscount, discountDatabaseId, ident, employeeId, checkId);
            // Must be stored before SendLockCode runs, because the lock request reads the employee
            // id and name from this field.
            _employeeId = employeeId;
            DiscountStatus discountStatus = new DiscountStatus(DiscountApprovalState.NotApproved);

            try
            {
                //Exit if empty discount number.
                if (string.IsNullOrEmpty(ident))
                {
                    _debout.Write("Empty serial number entered. Cannot validate discount.");
                    // An empty or null serial returns NotApproved without any message being shown
                    // to the user.
                    return discountStatus;
                }

                //Verify the Comp or Promo's serial number is in an acceptable range.
                if (typeOfDiscount == DiscountType.Comp)
                {
                    // A comp that cannot be found fails silently. Otherwise only the card prefix
                    // is checked. For example, with prefix "77" the serial "7712" passes and
                    // "8812" fails with a message. An empty prefix accepts any serial.
                    CompType comp = _alohaEntities.FindComp(discountDatabaseId);
                    if (comp == null)
                    {
                        _debout.Write("Failed to find comp id {0}", discountDatabaseId);
                        return discountStatus;
                    }
                    if (!string.IsNullOrEmpty(comp.CardPrefix))
                    {
                        if (!ident.StartsWith(comp.CardPrefix))
                        {
                            _debout.Write("Serial number {0} does not start with card prefix {1} specified for comp id {2}", ident, comp.CardPrefix, discountDatabaseId);
                            string message = $"Invalid serial number {ident}\nCard number is expected to start with {comp.CardPrefix}";
                            await presenter.ShowMessage(checkId, message);
                            return discountStatus;
                        }
                    }
                }
                else if (typeOfDiscount == DiscountType.Promo)
                {
                    // The serial is parsed before the promo lookup. A serial that is not digits,
                    // or is too large for a long, throws here and falls to the catch, returning
                    // NotApproved with no message.
                    long number = long.Parse(ident);
                    PromoType promo = _alohaEntities.FindPromo(discountDatabaseId);
                    if (promo == null)
                    {
                        _debout.Write("Failed to find promo id {0}", discountDatabaseId);
                        return discountStatus;
                    }
                    long min;
                    // Each bound applies only when its code is present and numeric, and both
                    // bounds are inclusive. With Lowcode "100" and Highcode "199", the serial 150
                    // passes while 99 and 200 fail. Out-of-range promos are only logged and are
                    // not shown to the user.
                    if (!string.IsNullOrEmpty(promo.Lowcode) && long.TryParse(promo.Lowcode, out min))
                    {
                        if (number < min)
                        {
                            _debout.Write("Serial number {0} is out of range for promo type {1}. Should be between {2} and {3}", ident, discountDatabaseId, promo.Lowcode, promo.Highcode);
                            return discountStatus;
                        }
                    }
                    long max;
                    if (!string.IsNullOrEmpty(promo.Highcode) && long.TryParse(promo.Highcode, out max))
                    {
                        if (number > max)
                        {
                            _debout.Write("Serial number {0} is out of range for promo type {1}. Should be between {2} and {3}", ident, discountDatabaseId, promo.Lowcode, promo.Highcode);
                            return discountStatus;
                        }
                    }
                }


                //Exit if the discount serial number already exists on the check
                int termCount;
                // "ceCount" is the number of lock slots on the check. Slots are numbered from 1,
                // which is why the loop index is offset by one when reading "ceStatus" and
                // "ceSerial".
                _checkSessionData.GetInt(checkId, "ceCount", out termCount);
                for (int termsCheckedCount = 0; termsCheckedCount < termCount; termsCheckedCount++)
                {
                    uint termState;
                    _checkSessionData.GetUInt(checkId, "ceStatus", (termsCheckedCount + 1), out termState);
                    // Only entries that are approved and not voided count as duplicates. A serial
                    // whose earlier lock was voided, or was never approved, can therefore be
                    // entered again.
                    if (CEBaseMessage.IsStatusBitSet(termState, CEBaseMessage.EnumStatusBit.Approved) && !CEBaseMessage.IsStatusBitSet(termState, CEBaseMessage.EnumStatusBit.Voided))
                    {
                        string termSerialNo;
                        _checkSessionData.GetString(checkId, "ceSerial", (termsCheckedCount + 1), out termSerialNo);
                        if (ident == termSerialNo)
                        {
                            _debout.Write("Serial number {0} already exists on check {1}", ident, checkId);
                            string message = $"Invalid Serial Number\nSerial Number {ident} is already on check";
                            await presenter.ShowMessage(checkId, message);
                            return discountStatus;
                        }
                    }
                }

                string response;
                // On failure, the text from SendLockCode is shown. It is either the processor's
                // response text or the default "Request was not approved."
                if (!SendLockCode(checkId, discountDatabaseId, ident, out response))
                {
                    await presenter.ShowMessage(checkId, response);
                    return discountStatus;
                }
                else
                {
                    return new DiscountStatus(DiscountApprovalState.Approved);
                }
            }
            catch (Exception ex)
            {
                _debout.WriteException("ValidiateDiscount", ex);
            }
            finally
            {
                // Logs the local discountStatus, which is not the object returned on the approved
                // path.
                _debout.WriteFunctionReturning("ValidateDiscount", discountStatus);
            }
            return discountStatus;
        }
        #endregion

        #region Helper Methods for Public Methods
        /// <summary>
        /// Sends the lock request synchronously. It returns true only when the response's LockCode
        /// is approved. A null request, a null response, a denial or an exception all return false.
        /// responseText keeps its default unless the processor denied the lock and supplied text of
        /// its own.
        /// </summary>
        private bool SendLockCode(int checkId, int discountDatabaseId, string ident, out string responseText)
        {
            _debout.WriteFunctionStart("SendLockCode", checkId, discountDatabaseId, ident);
            bool approved = false;
            responseText = "Request was not approved.";
            try
            {
                LockCodeRequest request = BuildLockCodeRequest(checkId, discountDatabaseId, ident);
                if (request != null)
                {
                    LockCodeResponse response = BraretecCeProcessor.POSLockCode(request);
                    if (response != null)
                    {
                        if (response.LockCode.Approved)
                        {
                            _debout.Write("Approved - Updating lock code state on check");
                            // The slot is derived from the response's RequestID. For example,
                            // RequestID "1002" on check 1000 gives slot 2. The status bits are
                            // stored as their decimal text.
                            int requestId = int.Parse(response.LockCode.RequestID);
                            int termDbId = requestId - checkId;
                            uint statusBits = response.LockCode.StatusBits;
                            _checkSessionData.SetString(checkId, "ceStatus", termDbId, statusBits.ToString());
                            approved = true;
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(response.LockCode.ResponseText))
                            {
                                responseText = response.LockCode.ResponseText;
                            }
                            _debout.Write("Error - " + responseText);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _debout.WriteException("SendLockCode", ex);
            }
            finally
            {
                _debout.WriteFunctionEnd("SendLockCode");
            }
            return approved;
        }

        /// <summary>
        /// Returns true whenever something was handed to the processor, even if the response is
        /// null. It returns false when no lock code qualified or when an exception occurred.
        /// </summary>
        public bool SendConfirmCodeRequest(int checkId)
        {
            _debout.WriteFunctionStart("SendConfirmCodeRequest", checkId);
            bool confirmDone = false;

            try
            {
                List<ConfirmCode> offlineList;
                ConfirmCodeRequest request = BuildConfirmCodeRequest(checkId, out offlineList);
                // Calls the processor when there is either an online request or any offline entry.
                // request may therefore be null here while offlineList is not empty.
                if (request != null || offlineList.Count > 0)
                {
                    ConfirmCodeResponse response = BraretecCeProcessor.POSConfirmCode(request, offlineList);
                    if (response != null)
                    {
                        _debout.Write(LogSeverityLevel.ZallenixCEVerbose, "Updating Confirm Code States on check");

                        //CE response list should contain offline and online confirmations
                        foreach (ConfirmCode confirmCode in response.ConfirmCodes)
                        {
                            // Response entries are matched back to stored lock codes by
                            // CheckEntryId. The slot comes from the stored lock code's RequestID,
                            // not from the response entry. Entries with no matching lock code are
                            // skipped.
                            LockCode lockCode = _checkSessionData.FindLockCode(checkId, confirmCode.CheckEntryId);
                            if (lockCode != null)
                            {
                                int requestId = int.Parse(lockCode.RequestID);
                                int termDbId = requestId - checkId;
                                _checkSessionData.SetUInt(checkId, "ceStatus", termDbId, confirmCode.StatusBits);
                            }
                        }
                    }
                    confirmDone = true;
                }
            }
            catch (Exception ex)
            {
                _debout.WriteException("SendConfirmCodeRequest", ex);
            }
            // WriteFunctionReturning logs the value and hands it back, which becomes this method's
            // result.
            return _debout.WriteFunctionReturning("SendConfirmCodeRequest", confirmDone);
        }

        /// <summary>
        /// Works like SendConfirmCodeRequest but for voids. A positive checkEntryId limits the
        /// request to that one lock code, while zero or less includes all lock codes on the check.
        /// </summary>
        public bool SendVoidLockRequest(int checkId, int checkEntryId)
        {
            _debout.WriteFunctionStart("SendVoidLockRequest", checkId);
            bool voided = false;
            try
            {
                List<VoidLock> offlineList;
                VoidLockRequest request = BuildVoidLockRequest(checkId, checkEntryId, out offlineList);
                if (request != null || offlineList.Count > 0)
                {
                    VoidLockResponse response = BraretecCeProcessor.POSVoidLock(request, offlineList);
                    if (response != null)
                    {
                        _debout.Write(LogSeverityLevel.ZallenixCEVerbose, "SendVoidLockRequest : Updating Void Lock States on check");
                        foreach (VoidLock voidLock in response.VoidLocks)
                        {
                            // As in the confirm path, the slot comes from the stored lock code
                            // found by CheckEntryId.
                            LockCode lockCode = _checkSessionData.FindLockCode(checkId, voidLock.CheckEntryId);
                            if (lockCode != null)
                            {
                                int requestId = int.Parse(lockCode.RequestID);
                                int termDbId = requestId - checkId;
                                _checkSessionData.SetUInt(checkId, "ceStatus", termDbId, voidLock.StatusBits);
                            }
                        }
                    }
                    voided = true;
                }

            }
            catch (Exception ex)
            {
                _debout.WriteException("SendVoidLockRequest", ex);
            }
            return _debout.WriteFunctionReturning("SendVoidLockRequest()", voided);
        }

        /// <summary>
        /// Returns null when an exception occurs, and SendLockCode then reports the discount as not
        /// approved. The business date and transaction time come from two separate reads of the
        /// local clock.
        /// </summary>
        private LockCodeRequest BuildLockCodeRequest(int checkId, int discountDatabaseId, string ident)
        {
            _debout.WriteFunctionStart("BuildLockCodeRequest", checkId, discountDatabaseId, ident);

            LockCode lockCode;
            int termDBId;

            try
            {
                lockCode = new LockCode
                {
                    BusinessDate = DateTime.Now.ToString("yyyy-MM-dd"),
                    TransactionDateTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                    TerminalID = AtgSettings.Instance.AlohaIniSettings.GetStringValue("UnitNumber"),
                    POSStationID = AtgSettings.Instance.TermNum.ToString(),
                    POSType = CEBaseMessage.GetPOSType(CEBaseMessage.EnumPosType.Theater),
                    POSTransactionID = GetNewPOSTransactionID(checkId),
                    SerialNumber = ident,
                    TrackData = "",
                    EntryMethod = "",
                    EmployeeID = _employeeId.ToString(),
                    EmployeeName = GetEmployeeName(),
                    CheckId = checkId,
                    CheckEntryId = discountDatabaseId
                };

                //Add the CheckEntryId to the array of entries for the check.
                //  We will be able to find this entry later and update it.
                termDBId = _checkSessionData.SetLockCodeOnCheck(checkId, lockCode);
                // RequestID is the check id plus the slot number on the check. The response handlers
                // subtract the check id again to index "ceStatus" by slot number.
                lockCode.RequestID = termDBId.ToString();

                return new LockCodeRequest
                {
                    LockCode = lockCode
                };
            }
            catch (Exception ex)
            {
                _debout.WriteException("BuildLockCodeRequest", ex);
            }
            finally
            {
                _debout.WriteFunctionEnd("BuildLockCodeRequest");
            }
            return null;
        }

        /// <summary>
        /// Returns the online request, or null when no lock code qualifies for it. Approved-offline
        /// codes are returned separately through offlineList, which is never null. An empty or
        /// missing lock code list yields null and an empty offline list.
        /// </summary>
        private ConfirmCodeRequest BuildConfirmCodeRequest(int checkId, out List<ConfirmCode> offlineList)
        {
            _debout.WriteFunctionStart("BuildConfirmCodeRequest", checkId);

            ConfirmCodeRequest request = null;
            offlineList = new List<ConfirmCode>();
            try
            {
                List<LockCode> checkLockCodes = _checkSessionData.GetAllLockCodes(checkId);
                if (checkLockCodes == null || checkLockCodes.Count < 1)
                {
                    _debout.Write(LogSeverityLevel.ZallenixCEError, "Could not create ConfirmCode list from empty lock code list for check {0}", checkId);
                }
                else
                {
                    int unapprovedCount = 0;
                    int confirmedCount = 0;
                    int voidedCount = 0;
                    int offlineCount = 0;

                    _debout.Write(LogSeverityLevel.ZallenixCEError, "Creating ConfirmCode list from lock code list");
                    // Sized to the number of lock codes, since at most every code can be added.
                    List<ConfirmCode> confirmCodeList = new List<ConfirmCode>(checkLockCodes.Count);
                    foreach (LockCode lockCode in checkLockCodes)
                    {
                        bool addToList = true;           //initialize to true 
                        bool appendToOfflineList = false; //initialize to false
                        // The checks are independent, so one lock code can raise several counters.
                        // For example, an approved code that is also voided counts only as voided,
                        // while an unapproved and voided code counts under both.
                        if (!lockCode.Approved)
                        {
                            addToList = false;
                            unapprovedCount++;
                        }
                        if (lockCode.Voided)
                        {
                            addToList = false;
                            voidedCount++;
                        }
                        if (lockCode.Confirmed)
                        {
                            addToList = false;
                            confirmedCount++;
                        }
                        // A code approved offline goes to the offline list only if none of the
                        // earlier checks excluded it. For example, Approved with ApprovedOffline
                        // goes offline, while Approved with ApprovedOffline and Confirmed goes to
                        // neither list.
                        if (lockCode.ApprovedOffline)
                        {
                            appendToOfflineList = addToList; //If addToList is true, we need to set appendToOfflineList to True
                            addToList = false;
                            offlineCount++;
                        }

                        if (addToList || appendToOfflineList)
                        {
                            string transactionDateTime = lockCode.TransactionDateTime;
                            DateTime transactionDate;
                            // A missing or unparseable time is replaced with the current time and
                            // written back onto the lock code. The confirm's business date is
                            // taken from the parsed or replaced time.
                            if (string.IsNullOrEmpty(transactionDateTime) || !DateTime.TryParse(transactionDateTime, out transactionDate))
                            {
                                transactionDate = DateTime.Now; //SET to current date. 
                                lockCode.TransactionDateTime = CEBaseMessage.GetFormatedDateTime(transactionDate);
                            }
                            ConfirmCode confirmCode = new ConfirmCode
                            {
                                BusinessDate = transactionDate.ToString("yyyy-MM-dd"),
                                TransactionDateTime = lockCode.TransactionDateTime,
                                TerminalID = lockCode.TerminalID,
                                POSStationID = lockCode.POSStationID,
                                RequestID = lockCode.RequestID,
                                POSType = lockCode.POSType,
                                POSTransactionID = lockCode.POSTransactionID,
                                SerialNumber = lockCode.SerialNumber,
                                Offline = Convert.ToString(false),
                                CheckId = lockCode.CheckId,
                                CheckEntryId = lockCode.CheckEntryId,
                                StatusBits = lockCode.StatusBits
                            };

                            if (appendToOfflineList)
                            {
                                offlineList.Add(confirmCode);
                            }
                            else
                            {
                                confirmCodeList.Add(confirmCode);
                            }
                        }
                    }
                    if (unapprovedCount > 0)
                    {
                        _debout.Write(LogSeverityLevel.ZallenixCEError, "BuildConfirmCodeRequest : There is {0} unapproved LockCode(s) on check {1}", unapprovedCount, checkId);
                    }
                    if (voidedCount > 0)
                    {
                        _debout.Write(LogSeverityLevel.ZallenixCEError, "There is {0} Voided LockCode(s) on check {1}", voidedCount, checkId);
                    }
                    if (confirmedCount > 0)
                    {
                        _debout.Write("There is {0} Confirmed LockCode(s) on check {1} : No confirmation required", confirmedCount, checkId);
                    }
                    if (offlineCount > 0)
                    {
                        _debout.Write(LogSeverityLevel.ZallenixCEError, "BuildConfirmCodeRequest : There is {0} Offline Approved LockCode(s) on check {1}", offlineCount, checkId);
                    }

                    // The request exists only when at least one code qualifies for online
                    // confirmation.
                    if (confirmCodeList.Count > 0)
                    {
                        _debout.Write("BuildConfirmCodeRequest : There is {0} Approved LockCode(s) on check {1}", confirmCodeList.Count, checkId);
                        request = new ConfirmCodeRequest() { ConfirmCodes = confirmCodeList.ToArray() };
                    }
                }
            }
            catch (Exception ex)
            {
                _debout.WriteException("BuildConfirmCodeRequest", ex);
            }

            // The list counts are logged after the catch so that they are recorded even when
            // building failed part way through.
            if (request == null)
            {
                _debout.Write(LogSeverityLevel.ZallenixCEVerbose, "BuildConfirmCodeRequest() returning null and {0} ConfirmCode(s) in offlineList", offlineList.Count);
            }
            else
            {
                _debout.Write(LogSeverityLevel.ZallenixCEVerbose, "BuildConfirmCodeRequest() returning ConfirmCodeRequest and {0} ConfirmCode(s) in offlineList", offlineList.Count);
            }
            _debout.WriteFunctionEnd("BuildConfirmCodeRequest");
            return request;
        }

        /// <summary>
        /// Uses the same filtering as BuildConfirmCodeRequest. In addition, FakeApproved codes are
        /// routed to the offline list just like offline-approved ones. Confirmed codes are
        /// excluded, so a confirmed discount is never sent for voiding here.
        /// </summary>
        private VoidLockRequest BuildVoidLockRequest(int checkId, int checkEntryId, out List<VoidLock> offlineList)
        {
            _debout.WriteFunctionStart("BuildVoidLockRequest", checkId);
            VoidLockRequest request = null;
            offlineList = new List<VoidLock>();
            try
            {
                _debout.Write(LogSeverityLevel.ZallenixCEError, "Creating VoidLock Object(s)");

                List<LockCode> checkLockCodes;
                if (checkEntryId > 0)
                {
                    checkLockCodes = new List<LockCode>();
                    LockCode lockCode = _checkSessionData.FindLockCode(checkId, checkEntryId);
                    // When no lock code has this entry id, the list stays empty. The method then
                    // returns null with an empty offline list, and SendVoidLockRequest sends
                    // nothing and returns false.
                    if (lockCode == null)
                    {
                        _debout.Write((int)LogSeverityLevel.ZallenixCEVerbose, LogSeverityLevel.ZallenixCEError, "BuildVoidLockRequest : Could not find any LockCode associated with checkEntryId {0}", checkEntryId);
                    }
                    else
                    {
                        checkLockCodes.Add(lockCode);
                    }
                }
                else
                {
                    checkLockCodes = _checkSessionData.GetAllLockCodes(checkId);
                }

                if (checkLockCodes == null || checkLockCodes.Count < 1)
                {
                    _debout.Write((int)LogSeverityLevel.ZallenixCEVerbose, LogSeverityLevel.ZallenixCEError, "BuildVoidLockRequest : Could not create VoidLock List from Empty LockCode List");
                }
                else
                {
                    int unapprovedCount = 0;
                    int confirmedCount = 0;
                    int voidedCount = 0;
                    int offlineCount = 0;
                    int fakeCount = 0;

                    _debout.Write(LogSeverityLevel.ZallenixCEError, "Creating VoidLock List from LockCode List");
                    List<VoidLock> voidLockList = new List<VoidLock>(checkLockCodes.Count);
                    foreach (LockCode lockCode in checkLockCodes)
                    {
                        bool addToList = true;            //initialize to true 
                        bool appendToOfflineList = false; //initialize to false
                        if (!lockCode.Approved)
                        {
                            addToList = false;
                            unapprovedCount++;
                        }
                        if (lockCode.Voided)
                        {
                            addToList = false;
                            voidedCount++;
                        }
                        if (lockCode.Confirmed)
                        {
                            addToList = false;
                            confirmedCount++;
                        }
                        // A code that is both offline-approved and fake-approved raises both
                        // counters but is added to the offline list only once.
                        if (lockCode.ApprovedOffline || lockCode.FakeApproved)
                        {
                            appendToOfflineList = addToList; //If addToList is true, we need to set appendToOfflineList to True
                            addToList = false;
                            if (lockCode.ApprovedOffline)
                            {
                                offlineCount++;
                            }
                            if (lockCode.FakeApproved)
                            {
                                fakeCount++;
                            }
                        }

                        if (addToList || appendToOfflineList)
                        {
                            string transactionDateTime = lockCode.TransactionDateTime;
                            DateTime transactionDate;
                            // Same time fallback as in the confirm path. Here the business date is
                            // formatted by CEBaseMessage.GetFormatedDate.
                            if (string.IsNullOrEmpty(transactionDateTime) || !DateTime.TryParse(transactionDateTime, out transactionDate))
                            {
                                transactionDate = DateTime.Now; //SET to current date. 
                                lockCode.TransactionDateTime = CEBaseMessage.GetFormatedDateTime(transactionDate);
                            }

                            VoidLock voidLock = new VoidLock()
                            {
                                BusinessDate = CEBaseMessage.GetFormatedDate(transactionDate),
                                TransactionDateTime = lockCode.TransactionDateTime,
                                TerminalID = lockCode.TerminalID,
                                POSStationID = lockCode.POSStationID,
                                RequestID = lockCode.RequestID,
                                POSType = lockCode.POSType,
                                POSTransactionID = lockCode.POSTransactionID,
                                SerialNumber = lockCode.SerialNumber,
                                CheckId = lockCode.CheckId,
                                CheckEntryId = lockCode.CheckEntryId,
                                StatusBits = lockCode.StatusBits
                            };

                            if (appendToOfflineList)
                            {
                                offlineList.Add(voidLock);
                            }
                            else
                            {
                                voidLockList.Add(voidLock);
                            }
                        }
                    }

                    if (unapprovedCount > 0)
                    {
                        _debout.Write(LogSeverityLevel.ZallenixCEError, "BuildVoidLockRequest : There is {0} unapproved LockCode(s) on check {1}", unapprovedCount, checkId);
                    }
                    if (voidedCount > 0)
                    {
                        _debout.Write("There is {0} Voided LockCode(s) on check {1} : No voiding required", voidedCount, checkId);
                    }
                    if (confirmedCount > 0)
                    {
                        _debout.Write((int)LogSeverityLevel.ZallenixCEError, LogSeverityLevel.ZallenixCEError, "There is {0} Confirmed LockCode(s) on check {1}", confirmedCount, checkId);
                    }
                    if (offlineCount > 0)
                    {
                        _debout.Write(LogSeverityLevel.ZallenixCEError, "BuildVoidLockRequest : There is {0} Offline Approved LockCode(s) on check {1}", offlineCount, checkId);
                    }
                    // Only codes that are approved, not voided, not confirmed and neither offline-
                    // nor fake-approved reach the online request.
                    if (voidLockList.Count > 0)
                    {
                        _debout.Write("BuildVoidLockRequest : There is {0} Approved LockCode(s) on check {1}", voidLockList.Count, checkId);
                        _debout.Write(LogSeverityLevel.ZallenixCEError, "Creating VoidLockRequest Object");
                        request = new VoidLockRequest()
                        {
                            VoidLocks = voidLockList.ToArray()
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                _debout.WriteException("BuildVoidLockRequest", ex);
            }
            if (request == null)
            {
                _debout.Write(LogSeverityLevel.ZallenixCEVerbose, "BuildVoidLockRequest() returning null and {0} VoidLock(s) in offlineList", offlineList.Count);
            }
            else
            {
                _debout.Write(LogSeverityLevel.ZallenixCEVerbose, "BuildVoidLockRequest() returning VoidLockRequest and {0} VoidLock(s) in offlineList", offlineList.Count);
            }
            _debout.WriteFunctionEnd("BuildVoidLockRequest");
            return request;
        }
        #endregion

        #region Helpers to Public Methods
        /// <summary>
        /// Builds the name as "LastName, FirstName". It returns an empty string when the employee
        /// is not found or the lookup throws.
        /// </summary>
        private string GetEmployeeName()
        {
            _debout.WriteFunctionStart("GetEmployeeName");
            String retval = String.Empty;

            try
            {
                Employee employee = _alohaEntities.FindEmployee(_employeeId);

                if (employee != null)
                {
                    retval = employee.LastName + ", " + employee.FirstName;
                }
            }
            catch (Exception ex)
            {
                _debout.WriteException("GetEmployeeName", ex);
            }
            return _debout.WriteFunctionReturning("GetEmployeeName", retval);
        }

        /// <summary>
        /// Concatenates the last two digits of the terminal number, the time as HHmmss and the
        /// check id as 10 characters. For example, terminal 123 at 14:05:09 with check 4567 gives
        /// "23" + "140509" + "0000004567" = "231405090000004567". A one-digit terminal number is
        /// not padded, so the id is then one character shorter.
        /// </summary>
        private string GetNewPOSTransactionID(int checkId)
        {
            string terminalId = AtgSettings.Instance.TermNum.ToString();
            string termTime = DateTime.Now.ToString("HHmmss");
            if (terminalId.Length > 2)
            {
                terminalId = terminalId.Substring(terminalId.Length - 2);
            }

            //Force the Zallenix.POSCheckId to be exactly 10 characters
            string zallenixPOSCheckId = checkId.ToString();
            string paddedCheckId;
            // Ids longer than 10 characters keep their last 10 characters, and shorter ones are
            // left-padded with zeros.
            if (zallenixPOSCheckId.Length > 10)
            {
                paddedCheckId = zallenixPOSCheckId.Substring(zallenixPOSCheckId.Length - 10, 10);
            }
            else
            {
                paddedCheckId = zallenixPOSCheckId.PadLeft(10, '0');
            }

            string POSTransactionID = terminalId + termTime + paddedCheckId;

            return POSTransactionID;
        }
        #endregion
    }
}
