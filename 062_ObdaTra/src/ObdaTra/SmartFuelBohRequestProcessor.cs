using System;
using System.IO;

using TelteBex;
using VelroTec;

namespace ObdaTra
{
    /// <summary>
    /// Back-of-house SmartFuel processor: queued request and receipt files live in
    /// m_pathToBohQueuedDir, and handled results go to m_pathToBohDataReceiptDir.
    /// </summary>
    public class SmartFuelBohRequestProcessor : SmartFuelRequestProcessorBase
    {
        #region implemented abstract members of SmartFuelRequestProcessorBase

        protected override SmartFuelTxnResult LocalQueuedStatus { get { return SmartFuelTxnResult.QueuedBoh; } }

        #endregion

        public SmartFuelBohRequestProcessor(ISmartFuelServerProxy server, ILogWriter debout) : base(server, debout)
        {
        }

        #region implemented abstract members of SmartFuelRequestProcessorBase

        protected override string GetPathToQueuedTransactionsDir()
        {
            return m_pathToBohQueuedDir;
        }

        /// <summary>
        /// Failures moving the receipt file are logged and swallowed, so the caller carries on even
        /// if the file stays in the queue directory.
        /// </summary>
        protected override void HandleXmlReceiptFile(SmartFuelAccumulationRequest request, SmartFuelAccumulationResponse result, bool isPersisted)
        {
            try
            {
                DoHandleXmlReceiptFile(request, result, isPersisted);
            }
            catch (Exception ex)
            {
                m_debout.WriteException("HandleXmlReceiptFile", ex);
            }
        }

        /// <summary>
        /// Throws ArgumentException when the stored checksum is missing or empty, or differs from
        /// the recomputed one. The comparison is ordinal and case-sensitive, so both sides must use
        /// the same hex casing.
        /// </summary>
        protected override void VerifyChecksum(SmartFuelAccumulationRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException();
            }
            string checksumFromFile = request.Checksum;
            string computedChecksum = request.ComputeChecksum();
            if (string.IsNullOrEmpty(checksumFromFile) || !checksumFromFile.Equals(computedChecksum))
            {
                throw new ArgumentException("Checksum does not match");
            }
        }

        #endregion

        /// <summary>
        /// The receipt file moves only when the back office answered (Accepted or Rejected) and
        /// isPersisted is true. Otherwise it stays queued so it can be retried.
        /// </summary>
        private void DoHandleXmlReceiptFile(SmartFuelAccumulationRequest request, SmartFuelAccumulationResponse result, bool isPersisted)
        {
            string fileName = string.Format("{0}.{1}", request.SfTransactionId, SmartFuelConstants.ReceiptFileSuffix);

            string src = Path.Combine(m_pathToBohQueuedDir, fileName);

            //Move it to the receipt folder.


            //The dir to send the file to.	
            string destDirName = string.Empty;

            //If we got a response.
            if (result.Result == SmartFuelTxnResult.Success || result.Result == SmartFuelTxnResult.Declined)
            {
                //Only move the file if it was successfully persisted
                if (isPersisted)
                {                    
                    destDirName = m_pathToBohDataReceiptDir;
                }
            }
            
            // An empty destination means the file is left where it is.
            if (!destDirName.Equals(string.Empty))
            {
                string dest = Path.Combine(destDirName, fileName);

                //Make sure the directory exists.
                System.IO.Directory.CreateDirectory(destDirName);

                // File.Move throws if the source is missing or the destination already exists.
                // HandleXmlReceiptFile logs that.
                File.Move(src, dest);
            }
        }

        /// <summary>
        /// The txn file is written for every Accepted or Rejected result, but the request file is
        /// deleted only when isPersisted is true. A LocalQueued result that is not persisted is
        /// serialized back into the queue directory. Any other combination does nothing.
        /// </summary>
        protected override void HandleTransactionDataFile(SmartFuelAccumulationRequest request, SmartFuelAccumulationResponse result, bool isPersisted)
        {
            //If we got a response.
            if (result.Result == SmartFuelTxnResult.Success || result.Result == SmartFuelTxnResult.Declined)
            {
                //Persist the TLog Transaction					
                PersistRequestAndResult(request, result);

                //If successfully persisted, then delete the Request file, else if it's an error, keep it there so that it can be retried later.
                if (isPersisted)
                {
                    try
                    {
                        //File name
                        string requestFileName = string.Format("{0}.{1}", request.SfTransactionId, SmartFuelConstants.RequestFileSuffix);

                        //Full path and File name
                        string reqFullPathFileName = Path.Combine(m_pathToBohQueuedDir, requestFileName);

                        //Delete the file
                        File.Delete(reqFullPathFileName);
                    }
                    catch (Exception ex)
                    {
                        m_debout.WriteException("HandleTransactionDataFile", ex);
                    }
                }
            }
            else if (result.Result == SmartFuelTxnResult.QueuedBoh && !isPersisted)//If in local queue but not persisted, e.g. BO is offline
            {
                try
                {
                    //Request file name
                    string requestFileName = string.Format("{0}.{1}", request.SfTransactionId, SmartFuelConstants.RequestFileSuffix);

                    //Full path and filename
                    string reqFullPathFileName = Path.Combine(m_pathToBohQueuedDir, requestFileName);

                    //Serialize the request into the queue.
                    SmartFuelAccumulationRequest.Serialize(reqFullPathFileName, request);
                }
                catch (Exception ex)
                {
                    m_debout.WriteException("HandleTransactionDataFile", ex);
                }
            }
        }

        /// <summary>
        /// Writes &lt;SfTransactionId&gt;.&lt;TxnFileSuffix&gt; into the receipt directory,
        /// overwriting any file of the same name. The directory is not created here. Errors are
        /// logged and not rethrown.
        /// </summary>
        private void PersistRequestAndResult(SmartFuelAccumulationRequest request, SmartFuelAccumulationResponse result)
        {
            //Create the SmartFuelAccumulationTransaction
            SmartFuelAccumulationTransaction txn = new SmartFuelAccumulationTransaction();
            txn.Request = request;
            txn.Response = result;

            try
            {
                //Prepare the BOH Receipt File's path
                string fileFullPathName = Path.Combine(m_pathToBohDataReceiptDir, String.Format("{0}.{1}", request.SfTransactionId, SmartFuelConstants.TxnFileSuffix));

                //Persist the transaction in xml format, as text file.
                string transactionString = XmlPersist.Serialize(txn, false);

                using (StreamWriter writer = new StreamWriter(fileFullPathName))
                {
                    writer.Write(transactionString);
                    writer.Close();
                }
            }
            catch (Exception ex)
            {
                //Log it.
                m_debout.WriteException("PersistRequestAndResult", ex);

                //Debug
                m_debout.Write("BohQueuedDir=" + m_pathToBohDataReceiptDir);
            }
        }
    }
}
