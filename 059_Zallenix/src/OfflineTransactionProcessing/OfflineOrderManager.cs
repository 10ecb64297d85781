/*
 * Keeps submit-order requests made while offline as one JSON file per check per day, and later
 * replays them against the loyalty service on a SmartThreadPool worker. SubmitOrderRequest wraps
 * the order, member login, employee and check id in a container and writes it to disk.
 * ProcessSavedTransactions only works after SetService has been called. It queues a pass that
 * deletes leftover ._processed files, then loads each .json file, signs the member in by login
 * kind, re-applies loyalty discount codes through ApplyOffers, submits the order and renames each
 * successful file. The worker sets _lastProcessedCheckId under a lock, and PersistSubmitCommand
 * compares new submits against it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TelteBex;

using Zallenix.Loyalty.JALLAREL.WebService;

using Newtonsoft.Json;
using Amib.Threading;
using Zallenix.Loyalty.JALLAREL.WebService.OfflineTransactions;
using Zallenix.Loyalty.JALLAREL;

using App.OfflineOrders;
using LoyaltyDiscounts;

namespace OfflineTransactionProcessing
{
    class OfflineOrderManager : IOfflineOrderManager
    {
        private Newtonsoft.Json.Formatting _jsonFormatting = Newtonsoft.Json.Formatting.Indented;
        /// <summary>
        /// Files are indented JSON with null properties left out, so a property missing from a file
        /// loads as its type's default.
        /// </summary>
        private JsonSerializerSettings _jsonSerializerSettings = new JsonSerializerSettings() { NullValueHandling = NullValueHandling.Ignore };
        private ILogWriter _logWriter;
        private ILoyaltyService _loyaltyService;

        private SmartThreadPool _workItemManager;
        private string _offlineTransactionsDirectory;

        /// <summary>
        /// Set by the worker to the check id of each file it loads. It keeps that value after the
        /// pass ends, and it starts at 0.
        /// </summary>
        private int _lastProcessedCheckId;
        /// <summary>
        /// The worker holds this lock for the whole sign-in and submit of each file.
        /// </summary>
        private readonly object _lastProcessedCheckIdLock = new object();

        private LoyaltyDiscountProcessor DiscountProcessor { get; set; }

        public OfflineOrderManager(SmartThreadPool smartThreadPool, string directoryPath, ILogWriter logWriter)
        {
            if (logWriter == null)
            {
                throw new ArgumentNullException("logWriter");
            }

            if (smartThreadPool == null)
            {
                throw new ArgumentNullException("smartThreadPool");
            }

            // The directory is not created here; GetOfflineTransactionsDirectory creates it when
            // it is first needed.
            if (directoryPath == null)
            {
                throw new ArgumentNullException("directoryPath");
            }

            this._logWriter = logWriter;
            this._workItemManager = smartThreadPool;

            this._offlineTransactionsDirectory = directoryPath;
            this.DiscountProcessor = new LoyaltyDiscountProcessor(logWriter);
        }

        public void SubmitOrderRequest(Order order, IMemberSession session, int employeeId)
        {
            // Nothing is saved when the order or the session is null, or when the order's check id
            // equals _lastProcessedCheckId.
            if (PersistSubmitCommand(order, session))
            {
                // Get the check ID and account login
                int checkId = GetOrderCheckId(order, session);

                // Create a new offline transaction
                OfflineSubmitOrderTransaction offlineTransaction = new OfflineSubmitOrderTransaction()
                {
                    Order = order,
                    AccountLogin = session.MemberId,
                    LoginType = session.MemberIdType,
                    EmployeeId = employeeId,
                    CheckId = checkId // Primary field (filename) unique field
                };

                // Create the offline transaction container (Serialized Transaction)
                OfflineTransactionContainer container = new OfflineTransactionContainer(checkId);
                container.SubmitOrder = offlineTransaction;

                // Save
                SaveSerializedTransaction(container);
            }
        }

        /// <summary>
        /// Whether or not the current order is being processed. If the current order is being processed, we know that
        /// the transaction has already been saved offline so we might as well skip all the steps.
        /// </summary>
        private bool PersistSubmitCommand(Order order, IMemberSession session)
        {
            bool result = false;

            if (order != null && session != null)
            {
                int checkId = GetOrderCheckId(order, session);

                // Example: with _lastProcessedCheckId at 1234, a submit for check 1234 returns
                // false and is not saved, while check 1235 returns true. Because the field starts
                // at 0, a check id of 0 is not saved until the worker has loaded some other check.
                result = _lastProcessedCheckId != checkId ? true : false;
            }

            return result;
        }

        private static int GetOrderCheckId(Order order, IMemberSession session)
        {          
            // The session is not consulted. The POS order id alone names the file and is compared
            // with _lastProcessedCheckId.
            return order.PosOrderId;
        }

        public void ProcessSavedTransactions()
        {
            // SetService must be called first; until then, each call only logs this warning and
            // nothing is replayed.
            if (_loyaltyService == null)
            {
                _logWriter.Write(LogSeverityLevel.Warning, "Cannot process saved offline transactions. Loyalty service is null.");
                return;
            }

            // Queue the proc asynchronously
            _workItemManager.QueueWorkItem(OfflineProcessingThreadProc);
        }

        public void SetService(ILoyaltyService loyaltyService)
        {
            // Accepts null, which makes ProcessSavedTransactions stop at its warning again.
            this._loyaltyService = loyaltyService;
        }

        #region File Processing Methods

        private string GetOfflineTransactionsDirectory()
        {
            string directoryPath = _offlineTransactionsDirectory;

            // Create the directory if it does not exists
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }

            return directoryPath;
        }

        private string GetOfflineTransactionFileName(int checkId)
        {
            // Uses the local date. Check 1234 becomes BelmeRio_<yyMMdd>_1234.json. The same check
            // on the same day overwrites the earlier file, and on another day it gets a second
            // file.
            string currentDate = DateTime.Today.ToString("yyMMdd");
            string filename = string.Format("BelmeRio_{0}_{1}.json", currentDate, checkId);
            return filename;
        }

        private void SaveSerializedTransaction(OfflineTransactionContainer container)
        {
            // Failures in building the path, serializing or writing are logged and swallowed, so
            // the caller carries on and the transaction is not on disk.
            try
            {
                string fullPath = Path.Combine(GetOfflineTransactionsDirectory(), GetOfflineTransactionFileName(container.CheckId));

                // Save serialized Json data
                string json = JsonConvert.SerializeObject(container, _jsonFormatting, _jsonSerializerSettings);
                File.WriteAllText(fullPath, json);
            }
            catch (Exception ex)
            {
                _logWriter.WriteException("SaveSerializedTransaction", ex);
            }
        }

        private bool LoadSerializedTransaction(string filePath, out OfflineTransactionContainer container)
        {
            container = null;

            // Returns false with a null container for a missing file or for a read or JSON error.
            // It can return true with a null container when the file holds JSON null, which the
            // caller checks for.
            if (!File.Exists(filePath))
            {
                return false;
            }

            try
            {
                string json = File.ReadAllText(filePath);
                container = JsonConvert.DeserializeObject<OfflineTransactionContainer>(json);
            }
            catch (Exception ex)
            {
                _logWriter.WriteException("LoadSerializedTransaction", ex);
                return false;
            }
            
            return true;
        }

        private void RemoveProcessedTransactions(DirectoryInfo directory)
        {
            // Only top-level files ending in ._processed are removed. A failure on one file is
            // logged and the remaining files are still tried.
            IEnumerable<FileInfo> processedFiles = directory.GetFiles("*._processed", SearchOption.TopDirectoryOnly);

            foreach (FileInfo file in processedFiles)
            {
                if (file != null)
                {
                    try
                    {
                        _logWriter.Write(LogSeverityLevel.Debug, "Deleting file {0}", file.FullName);

                        File.Delete(file.FullName);
                    }
                    catch (Exception ex)
                    {
                        _logWriter.WriteException("File Delete Exception in RemoveProcessedTransactions", ex);
                    }
                }
            }
        }

        private void ProcessSavedTransactionsImpl()
        {
            _logWriter.WriteFunctionStart("ProcessSavedTransactions");

            string directoryPath = GetOfflineTransactionsDirectory();
            DirectoryInfo directory = new DirectoryInfo(directoryPath);
            
            // This runs before the scan so that ._processed copies left by an earlier pass are
            // gone before File.Copy writes those names again.
            RemoveProcessedTransactions(directory);

            // Files are handled one at a time on the worker thread. ProcessTransactionFromFile
            // logs any exception, so one bad file does not stop the rest.
            IEnumerable<FileInfo> files = directory.GetFiles("*.json", SearchOption.TopDirectoryOnly);

            foreach (FileInfo file in files)
            {
                ProcessTransactionFromFile(file);
            }

            _logWriter.WriteFunctionEnd("ProcessSavedTransactions");
        }

        private void ProcessTransactionFromFile(FileInfo file)
        {
            try
            {
                ProcessTransactionFromFileImpl(file);
            }
            catch (Exception ex)
            {
                _logWriter.WriteException("ProcessTransactionFromFile", ex);
            }
        }

        private void ProcessTransactionFromFileImpl(FileInfo file)
        {
            _logWriter.Write(LogSeverityLevel.Debug, "Loading file {0}", file.FullName);

            OfflineTransactionContainer lretContainer;
            bool lresFileLoaded = LoadSerializedTransaction(file.FullName, out lretContainer);     

            // Process this file (connect to loyalty and do the submit!)
            bool processed = false;
            // A file that fails to load, holds null, or has no SubmitOrder leaves processed false
            // and stays in the directory for the next pass.
            if (lresFileLoaded && lretContainer != null)
            {
                // The lock also covers the network sign-in and submit. If two passes run at once,
                // the second waits here; by then any file the first pass finished is gone, and
                // LoadSerializedTransaction returns false for it.
                lock (_lastProcessedCheckIdLock)
                {
                    // Set before submitting, so a SubmitOrderRequest for this check that arrives
                    // during replay is not saved again.
                    _lastProcessedCheckId = lretContainer.CheckId;

                    if (lretContainer.SubmitOrder != null)
                    {
                        processed = ProcessOfflineSubmitOrderTransaction(lretContainer.SubmitOrder);
                    }
                }
            }
            
            // Remove the file if it was processed successfully
            if (processed)
            {
                try
                {
                    _logWriter.Write("Successfully processed {0} so will delete", file.FullName);
                    // BelmeRio_<yyMMdd>_1234.json becomes BelmeRio_<yyMMdd>_1234._processed. If
                    // the copy or the delete throws, the .json stays and is replayed on the next
                    // run.
                    string fileNameInProcessed = Path.ChangeExtension(file.FullName, "_processed");
                    File.Copy(file.FullName, fileNameInProcessed);
                    File.Delete(file.FullName);
                }
                catch (Exception ex)
                {
                    _logWriter.WriteException("File Delete Exception in OfflineProcessingThreadProc", ex);
                }
            }
        }

        private bool ProcessOfflineSubmitOrderTransaction(OfflineSubmitOrderTransaction transaction)
        {
            IMemberSession memberSession = null;

            // 1. Sign in with the loyalty account
            switch (transaction.LoginType)
            {
                case Zallenix.Loyalty.JALLAREL.MemberNumberKind.LoyaltyCard:
                    memberSession = _loyaltyService.Members.SignInWithLoyaltyCard(transaction.AccountLogin, transaction.EmployeeId);
                    break;

                case Zallenix.Loyalty.JALLAREL.MemberNumberKind.PhoneNumber:
                    memberSession = _loyaltyService.Members.SignInWithPhoneNumber(transaction.AccountLogin, transaction.EmployeeId);
                    break;

                case Zallenix.Loyalty.JALLAREL.MemberNumberKind.ShortCode:
                    // Only the short-code sign-in catches service errors here. An exception from
                    // the other two reaches ProcessTransactionFromFile, which logs it, and the
                    // file is kept there too.
                    try
                    {
                        memberSession = _loyaltyService.Members.SignInWithShortCode(transaction.AccountLogin, transaction.EmployeeId);
                    }
                    catch (Errors.ServiceResultException wsem)
                    {
                        LogWebServiceException(wsem);
                        return false;
                    }
                    break;

                default:
                    return false;
            }

            // A null session, or one whose IsOnline is false, returns false and keeps the file.
            if (memberSession == null || !memberSession.IsOnline)
            {
                return false;
            }

            // 2. Submit the order
            Order order;
            try
            {
                order = transaction.Order;
                order.Reference = null;

                // 2b. Promotions need ApplyOffers
                List<DiscountCodeItem> discountItems = DiscountProcessor.GetLoyaltyDiscountCodes(transaction.Order);
                // The codes are read before RemoveLoyaltyDiscounts strips the discounts. order and
                // transaction.Order are the same object here, so ApplyOffers receives the order
                // without those discounts, and the order it returns is the one submitted.
                if (discountItems != null && discountItems.Count > 0)
                {
                    DiscountProcessor.RemoveLoyaltyDiscounts(transaction.Order);
                    order = _loyaltyService.ApplyOffers(order, discountItems, memberSession, transaction.EmployeeId);
                }

                _loyaltyService.SubmitOrder(order, memberSession, transaction.EmployeeId);
            }
            catch (Errors.ServiceResultException wsem)
            {
                LogWebServiceException(wsem);
                return false;
            }
            catch (Exception ex)
            {
                _logWriter.WriteException("SubmitOrder Offline", ex);
                return false;
            }

            return true;
        }

        private void LogWebServiceException(Errors.ServiceResultException ex)
        {
            // Logged as a warning because the caller returns false and the file is retried on the
            // next pass.
            _logWriter.Write(LogSeverityLevel.Warning, "WebServiceError in Submit offline order. Error = {0}; Message = {1}",
                ex.Result().StatusCode,
                ex.Result().ResultDescription
            );
        }

        #endregion

        #region OfflineProcessorThreadProc
        
        /// <summary>
        /// Catches every exception, so a failure in the pass, such as the directory not being
        /// creatable, is logged instead of escaping to the pool thread.
        /// </summary>
        private void OfflineProcessingThreadProc()
        {
            try
            {
                // Offline and Proceesed Queued Transactions
                ProcessSavedTransactionsImpl();
            }
            catch (Exception ex)
            {
                _logWriter.WriteException("ProcessSavedTransactions", ex);
            }
        }

        #endregion

    }
}
