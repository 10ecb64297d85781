using System;
using System.IO;
using TelteBex;
using AlohaFOHLib;
using VelroTec;

namespace TelvaFen
{
    class SmartFuelFohRequestProcessor : SmartFuelRequestProcessorBase
    {
        private static readonly String XmlCheckClosed = "<PRINTCENTERED>--- Check Closed ---</PRINTCENTERED>";
        private static readonly String XmlEmptyLine = "<PRINTCENTERED></PRINTCENTERED>";

        private FenviviaPrinter m_printer;

        public SmartFuelFohRequestProcessor(
            ISmartFuelServerProxy server,
            FenviviaPrinter printer,
            ILogWriter debout)
            : base(server, debout) 
        {
            m_printer = printer;
        }

        private String m_pathToQueuedTransactionDir = String.Empty;

        protected override String GetPathToQueuedTransactionsDir ()
        {
            // Built on first use and then cached for the lifetime of the processor.
            if (String.IsNullOrEmpty (m_pathToQueuedTransactionDir)) {
                var localdir = Environment.GetEnvironmentVariable( "LOCALDIR" );
                // Must resolve to the same folder PrintInterceptor writes to, or queued receipts
                // would never be found.
                m_pathToQueuedTransactionDir = Path.Combine(localdir, SmartFuelConstants.FohQueuedTransactionDir);
            }
            return m_pathToQueuedTransactionDir;
        }
        
        /// <summary>
        /// Returns the locally valid return status based on acceptance of loyalty Dll and FOH
        /// </summary>
        protected override SmartFuelTxnResult LocalQueuedStatus 
        { 
            get { return SmartFuelTxnResult.QueuedFoh; } 
        }


        /// <summary>
        /// Updates xml receipt file, if necessary (i.e. response has to be printed in an xml receipt) 
        /// </summary>
        /// <param name="request">Is always non-null.</param>
        /// <param name="result">Is always non-null.</param>
        private void UpdateXml(SmartFuelAccumulationRequest request, SmartFuelAccumulationResponse result)
        {
            // always update receipt if changes are not persisted
            String fileName = String.Format("{0}.{1}", request.SfTransactionId, SmartFuelConstants.ReceiptFileSuffix);
            // The file name must match what XmlUtils.PersistReceipt wrote: transaction id, a dot,
            // then the receipt suffix.
            string pathToXmlReceipt = Path.Combine(GetPathToQueuedTransactionsDir(), fileName);

            // If the read fails, an empty string comes back and the write below replaces the
            // receipt with empty text.
            string xmlContentsFromReceiptFile = ReadFileContents(pathToXmlReceipt);

            // The receipt message has to be printed before the receipt "Check Closed"
            string xmlContentsWithReceiptMessage = xmlContentsFromReceiptFile.Replace(XmlCheckClosed, XmlCheckClosed + XmlEmptyLine + XmlEmptyLine + result.ReceiptMessage);

            WriteToFile(xmlContentsWithReceiptMessage, pathToXmlReceipt);
        }

		private string ReadFileContents(string pathToFile)
		{
			string xmlContentsFromReceiptFile = "";
			try 
			{
				using(var streamReader = new StreamReader(pathToFile))
				{
					xmlContentsFromReceiptFile = streamReader.ReadToEnd();
					streamReader.Close();
				}
			} catch(Exception e) {
				m_debout.Write("SmartFuel - Exception while trying to read '{0}' contents. {1}", pathToFile, e.ToString());
			}
			// Errors are logged, not thrown, so callers cannot tell a failed read from an empty
			// file.
			return xmlContentsFromReceiptFile;
		}

		private void WriteToFile(string text, string pathToXmlReceipt)
		{
			try 
			{
				// false overwrites the whole file rather than appending.
				using(var streamWriter = new StreamWriter(pathToXmlReceipt, false))
				{
					streamWriter.Write(text);
				}
			} catch(Exception e) {
				m_debout.Write("SmartFuel - Exception while trying to save file '{0}' contents. {1}", pathToXmlReceipt, e.ToString());
			}
		}

        protected override void VerifyChecksum(SmartFuelAccumulationRequest request)
        {
            /* Stub to prevent checksum check for backward compatiblity with earlier patches */
        }
		
        protected override void HandleXmlReceiptFile (SmartFuelAccumulationRequest request, SmartFuelAccumulationResponse result, Boolean isPersisted)
		{
			try {
				// Errors stop here so that receipt handling never ends the request processing in
				// the base class.
				DoHandleXmlReceiptFile (request, result, isPersisted);
			} catch (Exception e) {
                m_debout.WriteException("HandleXmlReceiptFile", e);
			}
		}

        private void PrintReceipt(string pathToXmlFile)
        {
            try
            {
                using(var sr = new StreamReader(pathToXmlFile))
                {
                    var xmlContents = sr.ReadToEnd();
                    sr.Close();
                    m_printer.PrintStream(xmlContents);
                }
            }
            catch (System.Runtime.InteropServices.COMException ce)
            {
                var errorMessage = "";
                // COM errors are logged as warnings and printing is not retried. The file is still
                // moved afterwards.
                COMErrorCodeClass.ParseHResult(ce, ref errorMessage);
                var debugString = "SmartFuel - PrintToFenvivia Error -> " + errorMessage;
                m_debout.Write(LogSeverityLevel.OPERATIONAL_WARNING, debugString);
            }
            catch (Exception e)
            {
                m_debout.WriteException("PrintReceipt", e);
            }
        }

		/// <summary>
		/// If permitted according to the specified response type, handles an xml receipt file to provide its content in the appropriate form as receipt.
		/// </summary>
		/// <param name="request">The complete request data.</param>
		/// <param name="result">The result returned to the FOH.</param>
		/// <param name="isPersisted">Shall be TRUE if new information from TIS are already written to the receipt file, FALSE if not.</param>
        private void DoHandleXmlReceiptFile (SmartFuelAccumulationRequest request, SmartFuelAccumulationResponse result, Boolean isPersisted)
        {
			// Update and print happen only when the response is not yet in the file, so a receipt
			// already written is not printed twice.
			if (!isPersisted) {
	            UpdateXml(request, result); 
			}
			String fileName = String.Format ("{0}.{1}", request.SfTransactionId, SmartFuelConstants.ReceiptFileSuffix);
            string pathToXmlFile = Path.Combine(GetPathToQueuedTransactionsDir(), fileName);

			if (!isPersisted) {
                PrintReceipt(pathToXmlFile);
			}

            // Evaluate the destination directory for this receipt xml file.
            var dir = String.Empty;
            // Success results go to the receipt directory and queue results to the
            // queued directory. A failure or any other status leaves the file in the local queue
            // folder.
            switch (result.Result)
            {
                case SmartFuelTxnResult.Success:
                    dir = m_pathToBohDataReceiptDir;
                    break;
                case SmartFuelTxnResult.QueuedBoh:
                    dir = m_pathToBohQueuedDir;
                    break;
                case SmartFuelTxnResult.Declined:
                default:
                    break;
            }

			// Now move the file into the determined destination dir.
			if (!dir.Equals(String.Empty)) {
				try {
					var destinationFile = Path.Combine(dir, fileName);
					// Creates the target folder when it is missing. File.Move throws if the
					// destination file already exists, which the catch logs.
					Directory.CreateDirectory(dir);
					File.Move (pathToXmlFile, destinationFile);
				} catch (Exception e) {
					Debout.Log.WriteException ("DoHandleXmlReceiptFile", e);
					Debout.Log.Write (LogSeverityLevel.OPERATIONAL_WARNING, "Unable to save xml file to path {0}. You might want to check the AlohaTransactionGateway.cfg file", dir);
				}
			}
        }

        protected override void HandleTransactionDataFile(
            SmartFuelAccumulationRequest request, 
            SmartFuelAccumulationResponse result, 
            Boolean isPersisted)
        {
            // only remove transaction data file if flag says so
            if (isPersisted) 
            {
                try 
                {
                    String fileName = String.Format ("{0}.{1}", request.SfTransactionId, SmartFuelConstants.RequestFileSuffix);
					string pathToRequestFile = Path.Combine(GetPathToQueuedTransactionsDir(), fileName);

                    // File.Delete does nothing when the file is already gone, so running this
                    // twice does not fail.
                    File.Delete(pathToRequestFile);
                }
				catch (Exception e) {
					m_debout.WriteException("HandleTransactionDataFile", e);
				}
            }
        }
    }
}
