/*
 * Handles loyalty card work while the loyalty server is unreachable, then replays the stored work
 * once it is back. CreateOfflineTransaction, PutOfflineCardInfoOnCheck and
 * AssignForgottenCardOffline build or reuse an eFreqTransactionData record for a check and attach
 * a card entry through _AlohaFohObject, and SaveOfflineCheck writes a flagged record to disk
 * through LocalTransactionMap. A System.Threading.Timer started in the constructor calls
 * TimerEventProcess, which returns early unless no employee is logged in, the server is online,
 * FenviviaAlive is set and no earlier pass is still running. TimerEventProcessTask then loads each
 * *.xml file in the OFFLINE folder and acts on the record's Status through _cashierActivity.
 * PostOfflineFileProcess then renames the file as processed or moves it to the Failed folder, and
 * the static _offlineProcessingDone flag is the state that timer passes share.
 */
namespace BraviRel
{
    #region Using Directives
    using System;
    using System.IO;
    using System.Threading;
    using AlohaFOHLib;
    using TelteBex;
    using DaltaDex;
    #endregion

    /// <summary>
    /// Owns one timer from construction on; CleanUp disposes it, and until then the timer keeps
    /// calling TimerEventProcess.
    /// </summary>
    public class OfflineProcess
    {
        /// <summary>
        /// Every method writes through this without a null check, so the constructor must be given
        /// a non-null writer.
        /// </summary>
        private ILogWriter _dWriter       = null;

        /// <summary>
        /// Both come from the constructor and are used without null checks: _AlohaFohObject takes
        /// the AddCardToCheck and SetLoyaltyPrintText calls and feeds RequiredData lookups,
        /// _cashierActivity holds EFreqTransactionMapHandler and the send calls.
        /// </summary>
        private AlohaFOHObject _AlohaFohObject = null;
        private CashierActivity _cashierActivity = null;

        private System.Threading.Timer _timer;

        /// <summary>
        /// Static, so every instance shares it. TimerEventProcess only tests for false, so the
        /// initial null lets the first pass start; TimerEventProcessTask sets it false on entry and
        /// its finally block sets it back to true, so a tick arriving mid-pass returns early.
        /// </summary>
        private static bool? _offlineProcessingDone = null;

        #region Constructor

        /// <summary>
        /// OfflineProcess constructor
        /// </summary>
        /// <param name="cashierActivity"></param>
        /// <param name="alohaFohObj"></param>
        /// <param name="dWriter"></param>
        public OfflineProcess(CashierActivity cashierActivity, AlohaFOHObject alohaFohObj, ILogWriter dWriter)
        {
            _dWriter = dWriter;
            _AlohaFohObject = alohaFohObj;

            _cashierActivity = cashierActivity;

            // The period is in milliseconds, as the Timer constructor takes it; a setting of
            // 300000 gives passes at 60 s, 360 s, 660 s and so on.
            int iOfflineProcessingInterval = AtgSettings.Instance.GetClientServiceProviderSetting("Efreq").GetIntValue("OfflineFileProcessingInterval", 120000);

            //start timer to check file 60 seconds (60000) after start, then every defined interval later (default is 120000)
            _timer = new Timer(TimerEventProcess, null, 60000, iOfflineProcessingInterval);
        }
        #endregion

        /// <summary>
        /// CleanUp
        /// </summary>
        public void CleanUp()
        {
            // Only the timer is released; a callback already running on a thread-pool thread can
            // still finish after Dispose returns.
            if (_timer != null)
            {
                _timer.Dispose();
            }
        }

        /// <summary>
        /// OfflineProcess has these parts:
        /// 1) CreateOfflineTransaction - When we lose connectivity or are told we are offline before we assign the card, 
        ///    we will create a transaction for this check and hold the card number in the transaction.
        ///   
        /// 2) SaveOfflineCheck(...) saves the transaction to disk.
        /// 3) And then we have a timer process that checks to see if we have any offline transactions to process, and if so processes them.
        /// </summary>
        /// <param name="checkId"></param>
        /// <param name="currentCard"></param>
        /// <param name="magCard"></param>
        /// <param name="rd"></param>
        /// <param name="termId"></param>
        public eFreqTransactionData CreateOfflineTransaction(int checkId, string currentCard, string magCard, RequiredData rd, int termId)
        {
            // Returns the record now held in the transaction map with Redeem cleared and
            // IsOfflineTransaction set, or null when any step throws; the exception is only
            // logged.
            eFreqTransactionData transactionData = null;

            try
            {
                if (rd == null)
                {
                    // Fetched only when the caller passed none; this overload takes no table id,
                    // unlike the lookup in PutOfflineCardInfoOnCheck.
                    rd = RequiredData.GetRequiredData(_AlohaFohObject,  termId, checkId);
                }
                // A record already mapped for this check is reused, so its existing fields survive
                // and only the two flags below change.
                transactionData = _cashierActivity.EFreqTransactionMapHandler.GetTransaction((uint) checkId);
                if( transactionData == null)
                {
                    transactionData = _cashierActivity.PopulateNewEFreqTransactionData( false, currentCard, magCard, rd, false, true);
                }
                
                transactionData.Redeem = false;
                transactionData.IsOfflineTransaction = true;

                // Writes the flags back through the map handler so later lookups by check id see
                // the offline record.
                _cashierActivity.EFreqTransactionMapHandler.UpdateEFreqTransctionDetails(transactionData);

                return transactionData;
            }       
            catch (System.Exception exc)
            {
                _dWriter.WriteException("CreateOfflineTransaction", exc, "CreateOfflineTransaction");
            }
            return null;
        }

        /// <summary>
        /// Put Offline card info on check.  
        /// </summary>
        /// <param name="checkId"></param>
        /// <param name="queueId"></param>
        /// <param name="tableId"></param>
        /// <param name="cardNumber"></param>
        /// <param name="magCard"></param>
        /// <param name="transactionData"></param>
        /// <returns>bool if card added to check</returns>
        public bool PutOfflineCardInfoOnCheck(int checkId, int queueId, int tableId, string cardNumber, string magCard, eFreqTransactionData transactionData, RequiredData rd, int termId)
        {
            // Returns true only when AddCardToCheck accepts the card; a refusal or any exception
            // ends at the shared false return after the catch, which logs the function end with
            // "false".
            _dWriter.Write(LogSeverityLevel.INFO, "--- PutOfflineCardInfoOnCheck");

            try
            {
                if (rd == null)
                {
                    // Unlike the other RequiredData lookups in this class, this one also passes
                    // tableId.
                    rd = RequiredData.GetRequiredData(_AlohaFohObject, termId, checkId, tableId);
                }


                if (transactionData == null)
                {
                    transactionData = _cashierActivity.PopulateNewEFreqTransactionData( false, cardNumber, magCard, rd, false, true);
                }
                transactionData.Redeem = false;


                // AddCardToCheck takes a by-ref array plus its length; here the array holds one
                // entry carrying the card number and the fixed name "Loyalty Offline".
                LoyaltyMemberInfo[] loyaltyInfoList = new LoyaltyMemberInfo[1];
                loyaltyInfoList[0] = new LoyaltyMemberInfo();
                loyaltyInfoList[0].CardNumber = cardNumber;
                loyaltyInfoList[0].Name = "Loyalty Offline";
                // Terminal and employee come from rd, but the check is the checkId argument, not
                // rd.CheckId.
                if (_AlohaFohObject.AddCardToCheck(rd.TermId, rd.EmpId, checkId, loyaltyInfoList.Length, ref loyaltyInfoList))
                {
                    _dWriter.Write(LogSeverityLevel.DEBUG, "LoyaltyX card " + cardNumber + " added to check");
                    _dWriter.WriteFunctionEnd("PutOfflineCardInfoOnCheck");
                    return true;
                }
                else
                {
                    _dWriter.Write(LogSeverityLevel.DEBUG, "Cannot add the Loyalty card =" + cardNumber + " to check = " + checkId);
                }

            }
            catch (System.Exception exc)
            {
                _dWriter.WriteException("PutOfflineCardInfoOnCheck", exc, "PutOfflineCardInfoOnCheck");
            }
            _dWriter.WriteFunctionEnd("PutOfflineCardInfoOnCheck false");
            return false;
        }

        /// <summary>
        /// PutOfflineForgottenCardOnCheck
        /// </summary>
        /// <param name="rd"></param>
        /// <param name="claimId"></param>
        /// <param name="transactionData"></param>
        public void PutOfflineForgottenCardOnCheck( RequiredData rd, string claimId, eFreqTransactionData transactionData)
        {
            // Has no try/catch, so any exception, including one from a null rd, reaches the
            // caller; AssignForgottenCardOffline wraps its call in one.
            _dWriter.WriteFunctionEnclosed("PutOfflineForgottenCardOnCheck", true);

            if (transactionData == null)
            {
                // Built with claimId as the card and an empty mag card string; from
                // AssignForgottenCardOffline this branch is not reached, since that caller always
                // passes a record.
                transactionData = _cashierActivity.PopulateNewEFreqTransactionData(false, claimId, string.Empty, rd, true, true);
            }

            LoyaltyMemberInfo[] loyaltyInfoList = new LoyaltyMemberInfo[1];
            loyaltyInfoList[0] = new LoyaltyMemberInfo();
            // The claim id fills both the card number and the display name of the single entry.
            loyaltyInfoList[0].CardNumber = claimId;
            loyaltyInfoList[0].Name = claimId;

            if (_AlohaFohObject.AddCardToCheck(rd.TermId, rd.EmpId, rd.CheckId, loyaltyInfoList.Length, ref loyaltyInfoList))
            {
                _dWriter.Write(LogSeverityLevel.DEBUG, "Loyalty card " + claimId + " added to check");
            }
            else
            {
                _dWriter.Write(LogSeverityLevel.DEBUG, "Cannot add the Loyalty card " + claimId + " to check");
                // On refusal the cashier gets a message, but the method carries on and still sets
                // the print text below.
                _cashierActivity.StopWaitAndShowMessage("Cannot add the Loyalty card " + claimId + " to check");
            }

            string textToPrint = CashierActivity.CreateClaimIdMessageText(transactionData);

            // The chained assignment gives CheckTextToPrint and CheckTextToPrintClaimId the same
            // text before SetLoyaltyPrintText receives the record.
            transactionData.CheckTextToPrint = transactionData.CheckTextToPrintClaimId = textToPrint;
            _AlohaFohObject.SetLoyaltyPrintText(transactionData);

            _dWriter.WriteFunctionEnclosed("PutOfflineForgottenCardOnCheck", false);
        }

        /// <summary>
        /// Runs on a thread-pool thread at each tick. The checks run in a fixed order and each one
        /// only logs and returns, so a skipped tick leaves every file in place for the next one.
        /// </summary>
        private void TimerEventProcess(Object stateInfo)
        {
            if (_cashierActivity.EmployeeLoggedIn)
            {
                _dWriter.Write(LogSeverityLevel.VERBOSE, "Offline file processing Timer fired, but an employee is logged in, so will wait till next timer event");
                return;
            }
            if (!AlohaActivityHandler.IsBOHLoyaltyServerOnline())
            {
                _dWriter.Write(LogSeverityLevel.VERBOSE, "Offline file processing Timer fired, but we are not online");
                return;
            }
            // FenviviaAlive being false is logged as the POS exiting; the same test is repeated
            // before each file in the loop.
            if (!_cashierActivity.FenviviaAlive)
            {
                _dWriter.Write(LogSeverityLevel.INFO, "POS is exiting");
                return;
            }
            // Tests for false rather than for not-true, so the initial null lets the very first
            // pass through.
            if (_offlineProcessingDone == false)
            {
                _dWriter.Write(LogSeverityLevel.VERBOSE, "Offline file processing Timer fired, but we are not not yet done with previous file processing.");
                return;
            }


            // Runs synchronously on the timer thread, so a pass may outlast the period; ticks
            // arriving meanwhile see the flag at false and return.
            TimerEventProcessTask(stateInfo);
        }

        /// <summary>
        /// Works through the offline files in one pass; errors are logged and never thrown back to
        /// the timer, and the finally block marks the pass done on every exit path, including the
        /// early returns.
        /// </summary>
        private void TimerEventProcessTask(object stateInfo)
        {
            _dWriter.Write(LogSeverityLevel.VERBOSE, "//============== OfflineProcessing =============\\");

            // Both folders sit under ExtDataDir; PostOfflineFileProcess builds the Failed path
            // again with a trailing backslash, so the two must stay in step.
            string strPath          = AtgSettings.Instance.ExtDataDir + @"\ATG\OFFLINE";
            string strFailPath      = AtgSettings.Instance.ExtDataDir + @"\ATG\Failed";
            try
            {
                // Set before any file work so overlapping ticks back off until finally resets it.
                _offlineProcessingDone = false;

                // PostOfflineFileProcess copies error files into this folder, so it must exist first.
                if (!Directory.Exists(strFailPath))
                {
                    Directory.CreateDirectory(strFailPath);
                }

                if ( !Directory.Exists(strPath) )
                {
                    Directory.CreateDirectory(strPath);
                    // A folder just created holds no files, so the pass ends here; the closing log
                    // line below is skipped on this and the other early returns.
                    _offlineProcessingDone = true;
                    return;
                }
                //get a collection of the existing Offline xml files in order to process them
                DirectoryInfo dirInfo = new DirectoryInfo(strPath);


                // Clears files an earlier pass renamed to *._processed before the new list is
                // read.
                DeleteProcessedFiles(dirInfo);

                // The list is taken once, so files added during the pass wait for the next one;
                // GetFiles gives no order guarantee, so files are not replayed by check or time.
                FileInfo[] fileInfos = dirInfo.GetFiles("*.xml", SearchOption.TopDirectoryOnly);
                foreach (FileInfo fileInfo in fileInfos)
                {
                    // Rechecked before each file because earlier files can take a while, for
                    // example the wait before a close call.
                    if( !_cashierActivity.FenviviaAlive)
                    {
                        _dWriter.Write(LogSeverityLevel.INFO, "POS is exiting");
                        _offlineProcessingDone = true;
                        return;
                    }
                    if (_cashierActivity.EmployeeLoggedIn)
                    {
                        _dWriter.Write(LogSeverityLevel.INFO, "Employee is logged in, will process files later");
                        _offlineProcessingDone = true;
                        return;
                    }

                    _dWriter.Write(LogSeverityLevel.INFO, "LoyaltyX Loading file {0}", fileInfo.FullName);
                    // When loading fails or yields null the file is left as .xml and is tried
                    // again next pass.
                    if (LocalTransactionMap.CreateObject().LoadTranAsOfflineTranInfoFromDisk(fileInfo.FullName, out eFreqTransactionData offlineEfreqTransactionData))
                    {
                        if (offlineEfreqTransactionData != null)
                        {
                            try
                            {
                                // A record whose card number is the training literal has its file
                                // deleted and nothing is sent.
                                if (DeleteFileIfTrainingMode(offlineEfreqTransactionData, fileInfo))
                                {
                                    _dWriter.Write(LogSeverityLevel.INFO, "Successfully deleted {0}", fileInfo.FullName);
                                    continue;
                                }
                                //process transaction as offline transaction

                                
                                if (AlohaActivityHandler.IsBOHLoyaltyServerOnline())
                                {
                                    // Copies EmployeeID into the three manager override fields,
                                    // then hands the record to UpdateEFreqTransctionDetails before
                                    // any call in the switch.
                                    offlineEfreqTransactionData.ManagerOverrideForMaxVisits = offlineEfreqTransactionData.EmployeeID;
                                    offlineEfreqTransactionData.ManagerOverrideForManualCardEntry = offlineEfreqTransactionData.EmployeeID;
                                    offlineEfreqTransactionData.ManagerOverrideForSeriesCardUse = offlineEfreqTransactionData.EmployeeID;

                                    offlineEfreqTransactionData.GiftCardTenderAmount = offlineEfreqTransactionData.GiftCardTenderAmount;

                                    _cashierActivity.EFreqTransactionMapHandler.UpdateEFreqTransctionDetails(offlineEfreqTransactionData);

                                    _dWriter.Write("OfflineProcessing CASE: {0}", offlineEfreqTransactionData.Status);

                                    // bFileProcessed decides whether PostOfflineFileProcess moves
                                    // the file; branches that leave it false keep the .xml for a
                                    // later pass. offlineFileProcessResult starts as PROCESSED and
                                    // only error branches change it to ERROR_RETURNED.
                                    bool bFileProcessed = false;
                                    OfflineProcess.FileProcessStatus offlineFileProcessResult = OfflineProcess.FileProcessStatus.PROCESSED;
                                    int errValue = 0;

                                    switch (offlineEfreqTransactionData.Status)
                                    {
                                        case TransactionStatus.DeleteCard:
                                        {
                                            // Any errValue of zero or more counts as success: the
                                            // transaction leaves the map, cached loyalty data for
                                            // the check is cleaned and the file is renamed as
                                            // processed. A negative value only logs, so the file
                                            // is read again next pass.
                                            errValue = _cashierActivity.SendVoidLoyalty((int)offlineEfreqTransactionData.CheckID);
                                            if (errValue >= 0)
                                            {
                                                _dWriter.Write("+++ LoyaltyX OfflineProcessingThread voided (DeleteCard)");

                                                bFileProcessed = true;

                                                _cashierActivity.EFreqTransactionMapHandler.RemoveTransaction(offlineEfreqTransactionData.CheckID);

                                                _AlohaFohObject.CachedLoyalty.CleanCachedLoyaltyInfo((int)offlineEfreqTransactionData.CheckID);
                                            }
                                            else
                                            {
                                                _dWriter.Write("*** LoyaltyX OfflineProcessingThread failed to void {0} error={1}", offlineEfreqTransactionData.CheckID, errValue);
                                            }
                                        }
                                        break;
                                        case TransactionStatus.OfflineCheck:
                                        case TransactionStatus.StartCheckCallbackSuccess:
                                        case TransactionStatus.StartCheckCallbackFailed:
                                        {
                                            // The result code is cast to int for the tests below.
                                            // Example: 0 or 4176 renames the file to ._processed;
                                            // -3 (logged as AssignAbort) or 2 moves it to Failed
                                            // as _error_3 or _error_2; -1 matches no branch and
                                            // the file stays for the next pass.
                                            ZallenixLoyaltyResult AtgLoyaltyOfflineCheckResult = _cashierActivity.AssignOfflineCardToCheck(offlineEfreqTransactionData);
                                            errValue = (int)AtgLoyaltyOfflineCheckResult.Code;
                                            _dWriter.Write("LoyaltyX AssignOfflineCardToCheck returned value: " + errValue.ToString());
                                            if (errValue == 0 || errValue == 4176)
                                            {
                                                bFileProcessed = true;

                                                // Waits between the assign and the close call for
                                                // the time from GetWaitTimeToCloseAfterAssignQueued,
                                                // 500 ms unless configured.
                                                int iWaitTimeToCloseAfterAssignQueued = GetWaitTimeToCloseAfterAssignQueued();

                                                _dWriter.Write("Waiting for {0}ms before calling close", iWaitTimeToCloseAfterAssignQueued);
                                                bool halt = false;
                                                Utils.WaitForDuration(iWaitTimeToCloseAfterAssignQueued, ref halt);

                                                ZallenixLoyaltyResult closeResult = _cashierActivity.SendCloseLoyalty((int)offlineEfreqTransactionData.CheckID, offlineEfreqTransactionData);
                                                _dWriter.WriteCustom("LoyaltyX", "OfflineProcessingThread Assign _cashierActivity.SendCloseLoyalty check=" + offlineEfreqTransactionData.CheckID + " result = " + closeResult.Code);
                                                // The file counts as processed whatever the close
                                                // returns; only a zero close code also removes the
                                                // transaction from the map, so after a nonzero close
                                                // the record stays mapped.
                                                if (closeResult.Code == 0)
                                                {
                                                    _cashierActivity.EFreqTransactionMapHandler.RemoveTransaction(offlineEfreqTransactionData.CheckID);
                                                }
                                            }
                                            else if (errValue == -3)
                                            {
                                                // -3 and any positive code are final: the
                                                // transaction is dropped from the map and the file
                                                // goes to Failed with the code's absolute value in
                                                // its name.
                                                bFileProcessed = true;
                                                _dWriter.Write("LoyaltyX _cashierActivity.AssignOfflineCardToCheck returned AssignAbort");
                                                offlineFileProcessResult = OfflineProcess.FileProcessStatus.ERROR_RETURNED;
                                                _cashierActivity.EFreqTransactionMapHandler.RemoveTransaction(offlineEfreqTransactionData.CheckID);
                                            }
                                            else if (errValue > 0)
                                            {
                                                bFileProcessed = true;
                                                _dWriter.Write("LoyaltyX _cashierActivity.AssignOfflineCardToCheck returned {0}, deleting the file", errValue.ToString());
                                                offlineFileProcessResult = OfflineProcess.FileProcessStatus.ERROR_RETURNED;
                                                _cashierActivity.EFreqTransactionMapHandler.RemoveTransaction(offlineEfreqTransactionData.CheckID);
                                            }
                                        }
                                        break;
                                        case TransactionStatus.AssignCallbackSuccess:
                                        {
                                            _dWriter.Write("OfflineProcessing CASE: TransactionStatus.AssignCallbackSuccess");

                                            // Only the close call is made in this state. The file
                                            // is always marked processed, and a nonzero close code
                                            // sends it to Failed, so code 7 gives _error_7.
                                            ZallenixLoyaltyResult closeResultCallback = _cashierActivity.SendCloseLoyalty((int)offlineEfreqTransactionData.CheckID, offlineEfreqTransactionData);
                                            _dWriter.WriteCustom("LoyaltyX", "OfflineProcessingThread AssignCallbackSuccess _cashierActivity.SendCloseLoyalty check=" + offlineEfreqTransactionData.CheckID + " result = " + closeResultCallback.Code);

                                            errValue = (int)closeResultCallback.Code;
                                            if (closeResultCallback.Code == 0)
                                            {
                                                _dWriter.Write("OfflineProcessing CASE: TransactionStatus.AssignCallbackSuccess Processed");
                                            }
                                            else
                                            {
                                                _dWriter.Write("OfflineProcessing CASE: TransactionStatus.AssignCallbackSuccess Cannot Process");
                                                offlineFileProcessResult = OfflineProcess.FileProcessStatus.ERROR_RETURNED;
                                            }
                                            bFileProcessed = true;
                                            _cashierActivity.EFreqTransactionMapHandler.RemoveTransaction(offlineEfreqTransactionData.CheckID);
                                        }
                                        break;

                                        default:
                                        {
                                            // Other statuses are only logged; bFileProcessed stays
                                            // false, so the file is read again on every pass.
                                            _dWriter.Write("!!!!!!!!!! OfflineProcessing CASE: Default; TransactionStatus {0}", offlineEfreqTransactionData.Status.ToString());
                                        }
                                        break;
                                    }

                                    if (bFileProcessed)
                                    {
                                        // errValue supplies the number in an error file name; a
                                        // PROCESSED rename does not use it.
                                        PostOfflineFileProcess(fileInfo, offlineFileProcessResult, errValue);
                                    }
                                }
                                else
                                {
                                    // The server is asked again for each file; once it reports
                                    // offline the loop stops, and this and the remaining files
                                    // wait for the next pass.
                                    _dWriter.Write("OfflineProcessing Loyalty has gone offline");
                                    break;
                                }
                            }
                            catch (System.Exception exc)
                            {
                                // An exception on one file ends the whole pass rather than moving
                                // on to the next file; the file stays as .xml.
                                _dWriter.WriteException("OfflineProcessing exception : ", exc, "OfflineProcessing");
                                break;
                            }
                        }
                    }
                }
            }
            catch (System.Exception exc)
            {
                // Catches folder errors such as a failing CreateDirectory or GetFiles; the pass
                // just ends and the next tick tries again.
                _dWriter.WriteException("OfflineProcessing Directory exception : ", exc, "OfflineProcessing");
            }
            finally
            {
                _offlineProcessingDone = true;
            }

            _dWriter.Write(LogSeverityLevel.VERBOSE, @"\============== OfflineProcessing =============/");
        }

        /// <summary>
        /// Removes every *._processed file at the folder's top level; a file that fails to delete
        /// is logged, the rest are still tried, and a leftover is tried again next pass.
        /// </summary>
        private void DeleteProcessedFiles(DirectoryInfo dirInfo)
        {
            if (dirInfo != null)
            {
                FileInfo[] fileInfos = dirInfo.GetFiles("*._processed", SearchOption.TopDirectoryOnly);
                foreach (FileInfo fi in fileInfos)
                {
                    if (fi != null)
                    {
                        try
                        {
                            _dWriter.Write(TelteBex.LogSeverityLevel.INFO, "Deleting file {0}", fi.FullName);
                            File.Delete(fi.FullName);
                        }
                        catch (System.Exception excp)
                        {
                            _dWriter.WriteException("File Delete Exception in OfflineProcessing", excp, "DeleteProcessedFiles");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns 500 unless WaitTimeToCloseAfterAssignQueued parses to a nonzero int: "250" gives
        /// 250, while "abc" or "0" gives 500. If reading the setting throws, the initial 500 is
        /// returned.
        /// </summary>
        private int GetWaitTimeToCloseAfterAssignQueued()
        {
            int iWaitTimeVal = 500;
            try
            {
                string strWaitTimeVal = _cashierActivity.ClientSetting.GetStringValue("WaitTimeToCloseAfterAssignQueued");
                // TryParse writes 0 to the out value when parsing fails, which is why the fallback
                // has to be assigned again here.
                if (!Int32.TryParse(strWaitTimeVal, out iWaitTimeVal))
                {
                    iWaitTimeVal = 500;
                }

                if (iWaitTimeVal == 0)
                {
                    iWaitTimeVal = 500;
                }
            }
            catch (System.Exception)
            {
            }

            return iWaitTimeVal;
        }

        /// <summary>
        /// Returns true only after deleting the file of a record whose CardNumber equals
        /// "TRAIN-ING-MODE". A null CardNumber throws inside the try and yields false, as does a
        /// failed delete, so the file then goes on to normal processing.
        /// </summary>
        private bool DeleteFileIfTrainingMode(eFreqTransactionData offlineEfreqTransactionData, FileInfo fileInfo)
        {
            bool bResult = false;
            try
            {
                if (offlineEfreqTransactionData != null)
                {
                    if (offlineEfreqTransactionData.CardNumber.CompareTo("TRAIN-ING-MODE") == 0)
                    {
                        _dWriter.Write(TelteBex.LogSeverityLevel.INFO, "DeleteFileIfTrainingMode - Deleting file {0}", fileInfo.FullName);
                        File.Delete(fileInfo.FullName);
                        bResult = true;
                    }
                }
            }
            catch (System.Exception exc)
            {
                _dWriter.Write("DeleteFileIfTrainingMode", exc);
            }
            return bResult;
        }

        /// <summary>
        /// Copies the file to its new name, then deletes the original. Example with ExtDataDir
        /// D:\Ext and file D:\Ext\ATG\OFFLINE\42.xml: PROCESSED gives
        /// D:\Ext\ATG\OFFLINE\42._processed, removed on the next pass, and ERROR_RETURNED with
        /// result -3 gives D:\Ext\ATG\Failed\42._error_3.
        /// </summary>
        private void PostOfflineFileProcess(FileInfo fileInfo, FileProcessStatus offlineFileProcessResult, int result)
        {
            try
            {
                _dWriter.Write("Processed {0} , FileProcessStatus={1}", fileInfo.FullName, offlineFileProcessResult.ToString());
                // Must match strFailPath in TimerEventProcessTask, which creates this folder
                // before any file reaches here.
                string strPath = AtgSettings.Instance.ExtDataDir + @"\ATG\Failed\";
                FileInfo newFileInfo = new FileInfo(strPath + fileInfo.Name);
                string newString = fileInfo.FullName;
                if (offlineFileProcessResult == OfflineProcess.FileProcessStatus.PROCESSED)
                {
                    newString = fileInfo.FullName.Replace("xml", "_processed");
                }
                else if (offlineFileProcessResult == OfflineProcess.FileProcessStatus.ERROR_RETURNED)
                {
                    // Math.Abs drops the sign, so results -3 and 3 give the same _error_3 suffix.
                    string errorVal = Convert.ToString(Math.Abs(result));
                    newString = newFileInfo.FullName.Replace("xml", "_error_" + errorVal);
                }

                File.Copy(fileInfo.FullName, newString);
                File.Delete(fileInfo.FullName);
            }
            catch (System.Exception exc)
            {
                _dWriter.WriteException(" Exception in PostOfflineFileProcess", exc, "PostOfflineFileProcess");
            }
        }

        /// <summary>
        /// AssignForgottenCardOffline loads up the forgotten card claim for the check
        /// and puts it on the check while offline.
        /// </summary>
        /// <param name="checkId"></param>
        /// <param name="claimId"></param>
        /// <param name="termId"></param>
        public void AssignForgottenCardOffline(int checkId, string claimId, int termId)
        {
            // Reuses the check's mapped record when there is one, clears Redeem and hands off to
            // PutOfflineForgottenCardOnCheck; exceptions from either step are logged here and not
            // rethrown, and nothing is written back to the map or saved to disk.
            _dWriter.Write(LogSeverityLevel.INFO, "AssignForgottenCardOffline {0}", claimId);

            try
            {
                RequiredData rd =  RequiredData.GetRequiredData( _AlohaFohObject, termId, checkId );

                eFreqTransactionData transactionData = _cashierActivity.EFreqTransactionMapHandler.GetTransaction((uint) checkId);
                if( transactionData == null)
                {
                    transactionData = _cashierActivity.PopulateNewEFreqTransactionData( false, claimId, string.Empty, rd, true, true);
                }
                transactionData.Redeem = false;

                PutOfflineForgottenCardOnCheck( rd, claimId, transactionData);
            }
            catch (System.Exception excp)
            {
                _dWriter.WriteException("Exception in AssignForgottenCard - ", excp, "AssignForgottenCardOffline");
            }
        }

        /// <summary>
        /// SaveOfflineCheck - saves the transaction as a file so that we can process and send
        /// the transaction to Loyalty once they come back online.
        /// </summary>
        /// <param name="offlineCheckId"></param>
        /// <param name="offlineTransactionData"></param>
        /// <param name="rd"></param>
        /// <param name="termId"></param>
        public void SaveOfflineCheck(int offlineCheckId, eFreqTransactionData offlineTransactionData, RequiredData rd, int termId)
        {
            // A null record or an empty CardNumber ends the method without writing anything;
            // otherwise the record is flagged offline, filled by PopulateEFreqCheckDetails and
            // written by SaveTranAsOfflineTranToDisk, and the timer pass later loads *.xml files
            // from the OFFLINE folder through LocalTransactionMap.
            try
            {              
                if (null == offlineTransactionData)
                {
                    _dWriter.WriteFunctionStart("SaveOfflineCheck offlineTransactionData=null returning");
                    return;
                }

                _dWriter.WriteFunctionStart("SaveOfflineCheck offlineTransactionData.Status={0} card={1}", offlineTransactionData.Status, offlineTransactionData.CardNumber);

                string accountNumber = offlineTransactionData.CardNumber;
                if (string.IsNullOrEmpty(accountNumber))
                {
                    _dWriter.WriteFunctionEnd("SaveOfflineCheck *** LoyaltyX no accountNumber for check " + offlineCheckId);
                    return;
                }
                offlineTransactionData.IsOfflineTransaction = true;
                offlineTransactionData.Redeem = false;

                // Passed by ref, so PopulateEFreqCheckDetails may hand back a different instance,
                // and that instance is the one saved.
                _cashierActivity.PopulateEFreqCheckDetails( ref offlineTransactionData, false, accountNumber, offlineTransactionData.MagCard, rd, termId);

                LocalTransactionMap localTransactionMap = LocalTransactionMap.CreateObject();
                // Also by ref; an exception from the write is logged in the catch below and is not
                // reported to the caller.
                localTransactionMap.SaveTranAsOfflineTranToDisk(ref offlineTransactionData);

                _dWriter.WriteFunctionEnd("SaveOfflineCheck");
            }
            catch (System.Exception exc)
            {
                _dWriter.WriteException("SaveOfflineCheck", exc, "SaveOfflineCheck");
            }
        }
        #region FileProcessStatus

        /// <summary>
        /// Selects the target name in PostOfflineFileProcess: PROCESSED stays in OFFLINE and
        /// ERROR_RETURNED moves to Failed.
        /// </summary>
        private enum FileProcessStatus
        {
            PROCESSED,
            ERROR_RETURNED
        }

        #endregion
    }
}
