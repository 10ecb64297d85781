/*
 * Part of the Aloha activity and print interceptor that handles loyalty cards being moved, updated
 * or applied on a check, and adds loyalty text to printed guest checks. Card events build request
 * data, then assign each card online through the cashier activity, or record it as an offline
 * transaction and show a screen message. On print, PrintXML reads terminal, check and employee
 * numbers from the print XML, asks PreGuestCheckMessage for text stored with the check's
 * transaction, and splices it in ahead of the configured guest check message. When no transaction
 * text applies, GetOfflineMessage and SplitIntoLines build a masked-card block with the message
 * wrapped into lines of under 30 characters.
 */
using TelteBex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using INTERCEPTACTIVITYLib;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Reflection;
using System.Security.Cryptography;

using RalreTia.Messages;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using INTERCEPTACTIVITYLib;
using AlohaFOHLib;
using InterceptPrinting;

namespace BraviRel
{
    public partial class AlohaActivityHandler : IInterceptAlohaActivityVer2_18
                                      , IActivityLicense
                                      , IInterceptAlohaPrinting2
                                        , IInterceptPrintLicense
    {
        #region IInterceptAlohaActivityVer2 Members

        /// <summary>
        /// Moves each listed card to the destination check: it is removed with
        /// DeleteLoyaltyMemberCore, then assigned online, or recorded as an offline transaction
        /// when the BOH loyalty server is not reachable. Exceptions are logged rather than thrown
        /// back to the POS.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MoveLoyaltyCard(int sourceTermId,
            int EmployeeId,
            int FromQueueId,
            int FromTableId,
            int FromCheckId,
            int ToQueueId,
            int ToTableId,
            int ToCheckId,
            string[] MemberList)
        {
            try
            {
                logWriter.Write(LogSeverityLevel.Debug, "MoveLoyaltyCard");

                // Any zero table or check id ends the move before the wait screen starts or any
                // card is touched.
                if (FromTableId == 0 || ToTableId == 0 || FromCheckId == 0 || ToCheckId == 0)
                {
                    logWriter.Write(LogSeverityLevel.Debug, "MoveLoyaltyCard Error: FromTable={0}, ToTable={1}, Fromcheck={2}, Tocheck={3}  ", FromTableId, ToTableId, FromCheckId, ToCheckId);
                    return;
                }
                RalreTia.WaitScreenEx.Start(true);
                // Every field describes the destination side (ToCheckId, ToTableId, ToQueueId),
                // and the same object is passed to the delete, the online assign and the offline
                // calls for every card in the list.
                RequiredData requiredInfo = new RequiredData();
                requiredInfo.CheckId = ToCheckId;
                requiredInfo.TableId = ToTableId;
                requiredInfo.EmpId = EmployeeId;
                requiredInfo.QueueId = ToQueueId;
                requiredInfo.TermId = sourceTermId;
                requiredInfo.EmpName = AlohaFohObj.GetEmployeeName(requiredInfo.EmpId);
                requiredInfo.EmpNickName = AlohaFohObj.GetEmployeeNickName(requiredInfo.EmpId);
                requiredInfo.TippableEmployeeId = EmployeeId;
                // The nickname, not the full name, fills the tippable employee name.
                requiredInfo.TippableEmployeeName = requiredInfo.EmpNickName;
                // Revenue center is looked up from the source terminal with the destination check
                // id.
                requiredInfo.RevenueCenterId = AlohaFohObj.GetRevenueCenter(sourceTermId, requiredInfo.CheckId);
                foreach (string loyaltyCard in MemberList)
                {
                    DeleteLoyaltyMemberCore(requiredInfo, loyaltyCard, sourceTermId);
                    if (IsBOHLoyaltyServerOnline())
                    {
                        DaltaDex.ZallenixLoyaltyResult results = cashierActivity.AssignLoyaltyCardWithoutJITScreens(sourceTermId, ToTableId,
                                                                        ToCheckId, loyaltyCard, string.Empty, EmployeeId, ToQueueId, true, requiredInfo);
                        // A non-zero result code is logged and handed to RaiseAssignAbortIfFailed;
                        // a zero code moves on to the next card with nothing shown.
                        if (results.Code != 0L)
                        {
                            logWriter.Write(LogSeverityLevel.Info, "_cashierActivity.AssignLoyaltyCardWithoutJITScreens returned {0}", results);
                            RaiseAssignAbortIfFailed(results, ToCheckId, loyaltyCard);
                        }
                    }
                    else  //offline processing
                    {

                        logWriter.Write("Processing Card Information Offline", loyaltyCard);

                        // The offline transaction is created for the destination check; its own
                        // queue and table ids, not the arguments, are used when the card is put on
                        // the check.
                        DaltaDex.eFreqTransactionData offlineTran = cashierActivity.OfflineProcess.CreateOfflineTransaction(ToCheckId, loyaltyCard, string.Empty, requiredInfo, sourceTermId);
                        // This success message is fetched before the branch, so it is replaced
                        // below only when placing the card on the check fails.
                        string msg = GetOfflineProcessingMessage();
                        // A null transaction is only logged; no message reaches the screen for
                        // that card.
                        if (offlineTran == null)
                            logWriter.Write(LogSeverityLevel.Critical, "MoveLoyaltyCard returned null in OnAssignMemberClicked");
                        else if (!cashierActivity.OfflineProcess.PutOfflineCardInfoOnCheck(ToCheckId, (int)offlineTran.CheckDetailInfo.QueueId,
                                                                                            (int)offlineTran.CheckDetailInfo.TableId, loyaltyCard, string.Empty, offlineTran, requiredInfo, sourceTermId))
                        {
                            msg = settings.GetStringValue("OfflineMessageOnScreen", "Unable to process the card, please try again");
                            // An empty setting or the literal text "false" counts as not
                            // configured and the built-in retry text is used.
                            if (string.IsNullOrEmpty(msg) || msg == "false")
                            {
                                logWriter.Write(LogSeverityLevel.Debug,"MoveLoyaltyCard - Using Default message for Failed to Add card to check...");
                               
                                msg = "Unable to process the card, please try again";
                            }                         
                            ShowAlohaMessage(msg);
                        }
                        else
                        {
                            ShowAlohaMessage(msg);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                logWriter.WriteException("MoveLoyaltyCard Exception ->", ex, "MoveLoyaltyCard", 1414);
            }
            finally
            {
                // Runs on every exit path, including the early return for zero ids and after
                // exceptions, so the wait screen is closed however the method ends.
                RalreTia.WaitScreenEx.Stop();
            }
        }

        /// <summary>
        /// Refreshes loyalty member items on a check by handing it to ProcessCheckInBackground,
        /// unless the check is already closed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateLoyaltyMemberItemList(int TermId,
            int EmployeeId,
            int QueueId,
            int TableId,
            int CheckId,
            string[] MemberList)
        {
            try
            {
                // The true/false calls to DeboutAlohaActivityMethod bracket the work; only the
                // first member is logged, or a placeholder when the list is empty.
                DeboutAlohaActivityMethod(
                    string.Format("UpdateLoyaltyMemberItemList - TermId={0}, EmpId={1}, TableId={2}, checkId = {3}, Member={4}",
                                TermId, EmployeeId, TableId, CheckId, MemberList.Length > 0 ? MemberList[0] : "Card number empty"), 
                                true);

                if(AlohaFohObj.IsCheckClosed(TermId, CheckId))
                {
                    logWriter.Write("UpdateLoyaltyMemberItemList check ={0} is closed", CheckId);
                    // The early return for a closed check needs its own closing call, because it
                    // skips the one at the end of the method.
                    DeboutAlohaActivityMethod("UpdateLoyaltyMemberItemList", false);
                    return;
                }

                ProcessCheckInBackground(TermId, EmployeeId, QueueId, TableId, CheckId, true);
            }
            catch (Exception ex)
            {
                logWriter.WriteException("UpdateLoyaltyMemberItemList", ex, "UpdateLoyaltyMemberItemList", 1443);
            }

            // Reached after normal completion and after a caught exception, so the closing call is
            // made on both paths.
            DeboutAlohaActivityMethod("UpdateLoyaltyMemberItemList", false);
        }


        /// <summary>
        /// Only logs the split; entry ids are not used for anything else here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SplitEntry(int TermId,
            int EmployeeId,
            int QueueId,
            int TableId,
            int CheckId,
            int OriginalEntryId,
            int NewEntryId)
        {
            try
            {
                logWriter.Write("SplitEntry - TermId={0}, EmployeeId={1}, QueueId={2}, TableId={3}, CheckId={4}, OriginalEntryId={5}, NewEntryId={6}",
                            TermId, EmployeeId, QueueId, TableId, CheckId, OriginalEntryId, NewEntryId);
            }
            catch (Exception ex)
            {
                logWriter.WriteException("SplitEntry", ex, "SplitEntry", 1461);
            }
        }

        /// <summary>
        /// Validates each card applied to a check and passes it to VerifyAndAssignLoyaltyCard; a
        /// closed check is skipped entirely.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoyaltyCardAppliedToCheck(int sourceTermId, int EmployeeId, int QueueId, int TableId, int CheckId, 
                                              ref INTERCEPTACTIVITYLib.CardDetail[] CardList)
        {
            // The card numbers are joined with spaces for the start log.
            logWriter.WriteFunctionStart("LoyaltyCardAppliedToCheck", sourceTermId, EmployeeId, QueueId, TableId, CheckId,
                                     string.Join(" ", CardList.Select(card => card.CardNumber).ToList<String>()));

            try
            {
                if (AlohaFohObj.IsCheckClosed(sourceTermId, CheckId))
                {
                    logWriter.Write("LoyaltyCardAppliedToCheck - Check is closed, not going to process any Loyaltycard");
                    return;
                }

                foreach (var card in CardList)
                {
                    logWriter.Write(LogSeverityLevel.Debug, "Processinng SVG Card - {0}", card.CardNumber);

                    string CardNumber = card.CardNumber;
                    logWriter.Write("checking length of card");
                    // A card that fails the length check is run through TransformCard; an empty
                    // result shows a message and returns, so cards after it in the list are not
                    // processed.
                    if (!cardTransform.CheckLoyaltyCardLength(card.CardNumber))
                    {
                        CardNumber = cardTransform.TransformCard(card.CardNumber);
                        if (string.IsNullOrEmpty(CardNumber))
                        {
                            string msg = "The stored value Card entered does not meet the card length requirements even after card transformation";
                            cashierActivity.StopWaitAndShowMessage(msg);
                            return;
                        }
                        logWriter.Write(LogSeverityLevel.Debug, "Processinng transformed SVG Card - {0}", CardNumber);
                    }

                    // Stays true unless the series check below throws OfflineException.
                    bool isValidSvgCard = true;

                    try
                    {
                        // A card outside the store's configured series and range ends the whole
                        // method with a log entry only, skipping the remaining cards.
                        if (!cashierActivity.IsCardSeriesAndRangeValid(CardNumber))
                        {
                            logWriter.Write("Card swiped or entered is not within the configured card series' for this store.");
                            return;
                        }
                    }
                    catch (DaltaDex.eFreq.EnterpriseLoyalty.OfflineException)
                    {
                        // With the server offline the range cannot be checked, so the card is
                        // still assigned but with point updates turned off.
                        isValidSvgCard = false; // Continue with the processing if svg server is offline.
                    }

                    bool UpdateAvailablePoints = true;
                    // Points are updated only when the series check completed; an offline server
                    // gives false here.
                    UpdateAvailablePoints &= isValidSvgCard;
                    // The transformed number is passed, while track data comes from the original
                    // card entry.
                    VerifyAndAssignLoyaltyCard(false, CardNumber, card.TrackInfo, CheckId, UpdateAvailablePoints, true);
                }
            }
            catch (Exception ex)
            {
                logWriter.WriteException("LoyaltyCardAppliedToCheck", ex, "LoyaltyCardAppliedToCheck", 1528);
            }
            finally
            {
                logWriter.WriteFunctionEnd("LoyaltyCardAppliedToCheck");
            }
        }

        #endregion

        /// <summary>
        /// Returns the on-screen offline text from the OfflineMessageOnScreen setting, using
        /// LoyaltyOfflineDefaultMessage2 when the setting is absent.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string GetOfflineProcessingMessage()
        {
            string msg = settings.GetStringValue("OfflineMessageOnScreen", LoyaltyConstants.LoyaltyOfflineDefaultMessage2);
            // An empty value or the text "false" is treated as unset, and
            // ProcessingLoyaltyOfflineMessage is returned instead.
            if (string.IsNullOrEmpty(msg) || msg == "false")
            {
               logWriter.Write(LogSeverityLevel.Debug,"Using Default Offline Onscreen Message...");
        
                msg = LoyaltyConstants.ProcessingLoyaltyOfflineMessage;
            }               
            return msg;
        }

        /// <summary>
        /// Chooses the loyalty text to print before the guest check message, from the transaction
        /// stored for the check in LocalTransactionMap.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string PreGuestCheckMessage(int checkId, int termId)
        {
            logWriter.Write(LogSeverityLevel.Debug, "Enter PreGuestCheckMessage... ");
            bool isOfflineTransaction = false;
            // The check id is cast to uint to key the local transaction map; a null result means
            // no stored transaction and leads to an empty return.
            DaltaDex.eFreqTransactionData transactionObject = LocalTransactionMap.CreateObject().GetTransaction((uint)checkId);

            if (transactionObject != null)
            {
                if (transactionObject.IsOfflineTransaction)
                {
                    isOfflineTransaction = true;
                }

                // Claim id text takes priority and is returned whether the transaction is online
                // or offline.
                if (transactionObject.IsClaimID)
                {
                    // Map returns the claim id message stored in the transaction object 
                    return transactionObject.CheckTextToPrintClaimId;
                }
            }

            if (!isOfflineTransaction)
            {
                logWriter.Write(LogSeverityLevel.Debug, "PreGuestCheckMessage Processing as online...");

                try
                {
                    // Online text is rendered by PrintVoucherText; a missing or empty
                    // CheckTextToPrint falls through to the empty return.
                    if (transactionObject != null && !string.IsNullOrEmpty (transactionObject.CheckTextToPrint))
                    {
                        string strPrint = PrintHelper.PrintVoucherText(transactionObject.CheckTextToPrint, logWriter);

                        if (!string.IsNullOrEmpty(strPrint))
                        {
                            // Singleline lets the match span line breaks, and the greedy group
                            // runs from the first opening COMMANDS tag to the last closing one;
                            // when there is no match the whole rendered text is returned.
                            string strStartTag = @"<COMMANDS>(.*)</COMMANDS>";
                            Regex re = new Regex(strStartTag, RegexOptions.Singleline);
                            Match ma = re.Match(strPrint);

                            if (ma.Success && ma.Groups.Count > 1)
                            {
                                strPrint = ma.Groups[1].ToString();
                            }

                            return strPrint;
                        }
                    }
                }
                catch (Exception ex)
                {
                    logWriter.WriteException("PreGuestCheckMessage", ex, "PreGuestCheckMessage", 1604);
                    // Any failure while rendering online text falls back to the offline message
                    // block.
                    return this.GetOfflineMessage(checkId, termId);
                }
            }
            else
            {
                // Only the offline path reaches here, and isOfflineTransaction is set only when
                // transactionObject is not null.
                if (string.IsNullOrEmpty(transactionObject.CheckTextToPrintClaimId))
                {
                    // Map returns offline message 
                    return GetOfflineMessage(checkId, termId);
                }
                else
                {
                    return transactionObject.CheckTextToPrintClaimId;
                }
            }
            
            // Reached when there is no transaction or the online text is empty; PrintXML then
            // leaves the print stream unchanged.
            return string.Empty;
        }

        /// <summary>
        /// Lazily loads the first line of the first configured guest check message and keeps it in
        /// cachedCardNumber.
        /// </summary>
        private string GuestCheckMessage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                logWriter.Write(LogSeverityLevel.Debug, "Enter GuestCheckMessage...");
                try
                {
                    // Once a value is cached it is returned without reloading; while nothing has
                    // been found the load is tried again on every access.
                    if (cachedCardNumber == null)
                    {
                        logWriter.Write(LogSeverityLevel.Debug, "Loading Guest Check Message...");
                        List<AtgConnect.UserMessages.GuestCheckMessage> guestCheckMessage = AlohaFohObj.LoadGuestCheckMessage();

                        // Every level must be present and non-empty before the first line is
                        // taken; otherwise the cache stays null.
                        if (guestCheckMessage != null && guestCheckMessage.Count > 0 && guestCheckMessage[0].MessageLines.Length > 0)
                        {
                            cachedCardNumber = guestCheckMessage[0].MessageLines[0];
                        }
                    }
                }
                catch (Exception ex)
                {
                    logWriter.WriteException("Exception in getting GuestCheckMessage ->", ex, "GuestCheckMessage", 1644);
                }

                return cachedCardNumber;
            }
        }

        /// <summary>
        /// Reads the terminal number from the print XML; returns 0 when the stream is empty, the
        /// parsed objects are missing, no TERMINAL element exists, or parsing throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetTermIdFromPrintXml(string printStream)
        {
            int termID = 0;
            try
            {
                if (string.IsNullOrEmpty(printStream))
                {
                    return termID;
                }

                XmlPrinterData printerData = new XmlPrinterData(printStream);

                if (printerData == null || printerData.PrintObject == null || printerData.PrintCommandsObject == null)
                {
                    return termID;
                }

                TelteBex.PRINT termPrintObj = printerData.PrintObject;

                TelteBex.TERMINAL terminalObj = (TelteBex.TERMINAL)termPrintObj.FindElement(typeof(TelteBex.TERMINAL));

                if (terminalObj != null)
                {
                    termID = terminalObj.Value;
                }
            }
            catch (Exception ex)
            {
                logWriter.WriteException("GetTermIdFromPrintStream", ex, "GetTermIdFromPrintStream", 1677);
            }

            return termID;
        }

        /// <summary>
        /// Same pattern as the terminal lookup, reading the CHECKID element and casting it to int;
        /// 0 means not found.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetCheckIdFromPrintXml(string printStream)
        {
            int checkID = 0;
            try
            {
                if (string.IsNullOrEmpty(printStream))
                {
                    return checkID;
                }

                XmlPrinterData printerData = new XmlPrinterData(printStream);

                if (printerData == null || printerData.PrintObject == null || printerData.PrintCommandsObject == null)
                {
                    return checkID;
                }

                TelteBex.PRINT termPrintObj = printerData.PrintObject;

                TelteBex.CHECKID checkIdObj = (TelteBex.CHECKID)termPrintObj.FindElement(typeof(TelteBex.CHECKID));

                if (checkIdObj != null)
                {
                    checkID = (int)checkIdObj.Value;
                }
            }
            catch (Exception ex)
            {
                logWriter.WriteException("GetCheckIdFromPrintStream", ex, "GetCheckIdFromPrintStream", 1710);
            }

            return checkID;
        }

        /// <summary>
        /// Same pattern again for the EMPNUMBER element; 0 means not found and PrintXML then uses
        /// the current employee.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetEmployeeNumFromPrintXml(string printStream)
        {
            int empNum = 0;
            try
            {
                if (string.IsNullOrEmpty(printStream))
                {
                    return empNum;
                }

                XmlPrinterData printerData = new XmlPrinterData(printStream);

                if (printerData == null || printerData.PrintObject == null || printerData.PrintCommandsObject == null)
                {
                    return empNum;
                }

                TelteBex.PRINT termPrintObj = printerData.PrintObject;

                TelteBex.EMPNUMBER empNumObj = (TelteBex.EMPNUMBER)termPrintObj.FindElement(typeof(TelteBex.EMPNUMBER));

                if (empNumObj != null)
                {
                    empNum = (int)empNumObj.Value;
                }
            }
            catch (Exception ex)
            {
                logWriter.WriteException("GetEmployeeNumFromPrintStream", ex, "GetEmployeeNumFromPrintStream", 1742);
            }

            return empNum;
        }

        /// <summary>
        /// Returns the print XML, with loyalty text inserted for guest checks when every condition
        /// is met; any early exit or exception returns the input unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string PrintXML(int FOHDocumentType, string xmlIn)
        {
            try
            {
                logWriter.Write("Entered PrintXML handler for FOHDocumentType = {0}", FOHDocumentType);
                // Only document type 2 is altered; all other documents pass through as given.
                if (FOHDocumentType != 2) //guest check print only
                {
                    return xmlIn;
                }

                // The insertion runs only when the POS is the previous version; for others the
                // stream is returned unchanged.
                if (CurrentPOSVersion != POSCurrentVersionType.PREVIOUS_VERSION)
                {
                    return xmlIn;
                }

                // Stores the AlohaFohObj reference once, on the first guest check print.
                if (cachedAlohaFohObject == null)
                {
                    cachedAlohaFohObject = AlohaFohObj;
                    logWriter.Write("PrintIntercept Created AlohaFohObj");
                }

                // Each lookup parses the stream separately; a zero terminal falls back to the
                // configured terminal number and a zero employee to CurrentEmployee, while a zero
                // check id is used as it is.
                int termNo = GetTermIdFromPrintXml(xmlIn);
                if (termNo == 0)
                {
                    termNo = AtgSettings.Instance.TermNum;
                }

                int checkNo = GetCheckIdFromPrintXml(xmlIn);
                int empNo = GetEmployeeNumFromPrintXml(xmlIn);
                if (empNo == 0)
                {
                    empNo = this.CurrentEmployee;
                }

                // Without an account number on the check there is no loyalty member, so nothing is
                // added.
                if (string.IsNullOrEmpty(AlohaFohObj.GetAccountNumberFromCheck(termNo, checkNo, empNo)))
                {
                    logWriter.Write("PrintXML- No card found on check.");
                    return xmlIn;
                }

                // The guest check message is the anchor for the insertion; if it is not configured
                // there is nowhere to place the text.
                if (string.IsNullOrEmpty(GuestCheckMessage))
                {
                    logWriter.Write(LogSeverityLevel.Debug,"Missing Guest Check Message");
                    return xmlIn;
                }

                // The current local state id is passed in the terminal id position.
                string preGuestCheckMessage = this.PreGuestCheckMessage(checkNo, AlohaFohObj.GetCurrentLocalStateId());

                if (string.IsNullOrEmpty(preGuestCheckMessage))
                {
                    logWriter.Write("No PreGuestCheckMessage");
                    return xmlIn;
                }
                logWriter.Write("PreGuestCheckMessage == {0}", preGuestCheckMessage);

                // Builds the exact centered line to look for; Regex.Escape makes the match
                // literal, so markup characters in the message are not read as a pattern.
                string guestCheckFormatted = "<PRINTCENTERED>" + GuestCheckMessage + "</PRINTCENTERED>";
                Regex re = new Regex(Regex.Escape(guestCheckFormatted));
                Match ma = re.Match(xmlIn);

                if (ma.Success)
                {
                    // Inserts the loyalty text plus one line feed directly before the first
                    // occurrence, leaving the anchor line and everything after it in place; for
                    // example, anchor at index 120 gives xmlIn[0..120) + text + linefeed +
                    // xmlIn[120..).
                    xmlIn = string.Format("{0}{1}{2}{3}", xmlIn.Substring(0, ma.Index), preGuestCheckMessage,
                                                         "<LINEFEED>1</LINEFEED>", xmlIn.Substring(ma.Index));
                }
                else
                {
                    logWriter.Write("Failed to find GuestCheckMessage: {0}", guestCheckFormatted);
                }

                logWriter.Write("Returned xmlstring to Fenvivia");

            }
            catch (Exception ex)
            {
                logWriter.WriteException("Exception in PrintXML", ex, "PrintXML", 1839);
            }
            
            return xmlIn;
        }

        /// <summary>
        /// Builds the offline block for a check using the OfflineMessageOnCheck setting, the
        /// check's eFreqAccount value as the card number and "Valued Member" as the name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetOfflineMessage(int checkId, int termId)
        {
            string offlineMessageOnCheck = settings.GetStringValue("OfflineMessageOnCheck", "");
            string memberNumber=AlohaFohObj.GetDataFromCheck(checkId, "eFreqAccount", termId, CurrentEmployee);
            return AlohaActivityHandler.GetOfflineMessage(logWriter, checkId, memberNumber, "Valued Member", offlineMessageOnCheck);
        }

        /// <summary>
        /// Returns PRINTLINE lines for name, a fixed label and the masked card, followed by the
        /// offline text wrapped into PRINTCENTERED lines.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetOfflineMessage(ILogWriter deboutObj, int checkId, string cardNumber, string memberName, string offlineMessageOnCheck)
        {
            deboutObj.Write(LogSeverityLevel.Info, "LoyaltyX Entering GetOfflineMessage ...");
            string offlineMessage = null;
            string maskedCard = "";
            // Characters at indexes 0 to 4 and the last four are kept and the rest become
            // asterisks; a 16-character number keeps 5 leading and 4 trailing characters with 7
            // stars between, and numbers of 9 characters or fewer are not masked.
            for (int i = 0; i < cardNumber.Length; i++)
            {
                if (i > 4 && i < cardNumber.Length - 4)
                {
                    maskedCard = maskedCard + "*";
                }
                else
                {
                    maskedCard = maskedCard + cardNumber[i];
                }
            }
            if (string.IsNullOrEmpty(memberName))
            {
                memberName = "Valued Member";
            }

            offlineMessage = offlineMessage + "<PRINTLINE>" + memberName + "</PRINTLINE>";
            offlineMessage = offlineMessage + "<PRINTLINE>Loyalty Card</PRINTLINE>";
            offlineMessage = offlineMessage + "<PRINTLINE>" + maskedCard + "</PRINTLINE>";

            deboutObj.Write(LogSeverityLevel.Debug, "Loading Offline PreGuest Check Message...");
            
            // An empty configured text is replaced by the built-in offline explanation.
            if (string.IsNullOrEmpty(offlineMessageOnCheck))
            {
                deboutObj.Write(LogSeverityLevel.Debug, "Using Default Offline PreGuest Check Message...");
                offlineMessageOnCheck = "Unable to perform an update to the current card's bonus plan balance. Your purchases have been logged and your history will be updated once a connection is estabilished.  In the event your visit today resulted in a reward you will receive your reward upon your next visit to any location that accepts this card.";
            }

            string[] messageLines = SplitIntoLines(offlineMessageOnCheck);
            if (messageLines != null)
            {
                foreach (string line in messageLines)
                {
                    offlineMessage = offlineMessage + "<PRINTCENTERED>" + line + "</PRINTCENTERED>";
                }
                deboutObj.Write("GetOfflineMessage Returning string: {0}", offlineMessage);
                return offlineMessage;
            }
            deboutObj.Write("GetOfflineMessage Returning Empty string");
            return string.Empty;
        }
        
        /// <summary>
        /// Splits the text on whitespace and packs words into lines of under 30 characters, each
        /// word followed by one space.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string[] SplitIntoLines(string message)
        {
            const int maxStringSize = 30;

            List<string> messageLines = new List<string>();
            string[] splitOnSpaces = message.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);

            string line = string.Empty;
            foreach (string word in splitOnSpaces)
            {
                // The length includes the trailing spaces; for example "Unable to perform an
                // update " is 28 characters, so adding "to" gives 30, which is not under 30, and
                // the line is closed there.
                if (line.Length + word.Length < maxStringSize)
                {
                    line = line + word + " ";
                }
                else
                {
                    messageLines.Add(line);
                    line = string.Empty;
                    line = line + word + " ";
                }
            }

            // Adds the last partly filled line, which would otherwise be lost when the loop ends.
            if (line != string.Empty)
            {
                messageLines.Add(line);
            }

            string[] retArray = new string[messageLines.Count];
            int i = 0;
            foreach (string msgLine in messageLines)
            {
                if (i < messageLines.Count)
                {
                    retArray[i++] = msgLine;
                }
            }

            return retArray;
        }

        #region IInterceptAlohaActivityVer2

        /// <summary>
        /// Asks the POS for a single notification type, customer lookup post 3.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public NOTIFY_OPTIONS[] GetNotifyOptions()
        {
            return new NOTIFY_OPTIONS[] { NOTIFY_OPTIONS.LOOKUP_CUSTOMER_POST_3 };
        }

        /// <summary>
        /// Subscribes to all document types; PrintXML filters them itself by document type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DOCTYPES[] GetSubscribeOptions()
        {
            return new DOCTYPES[] { DOCTYPES.ALL_DOC_TYPES };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PostPrint(DOCTYPES DocType, String XmlPrintStream)
        {
            //Not to be done.
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PrePrint(DOCTYPES DocType, String XmlPrintStream)
        {
            //Not to be done.
        }

        #endregion
    }

}
