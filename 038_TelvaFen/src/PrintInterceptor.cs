namespace TelvaFen
{
	using System;
    using TelteBex;
    using AlohaFOHLib;
    using InterceptPrinting;
    using VelroTec;
    using Microsoft.Win32;
	using System.Runtime.InteropServices;

	[ComVisible(true), Guid("CFE7AF78-1270-48D3-9F72-FC1187FA0F27")]
	public class PrintInterceptor : IInterceptAlohaPrinting2, IInterceptAlohaPrinting, IInterceptPrintLicense
	{
        private SmartFuelAlohaFOHObject m_alohaFohObject;
        private int m_termId;

		[ComRegisterFunction]
		static void Reg (string regKey)
		{
			// load the registry key
			RegistryKey key = Registry.ClassesRoot.CreateSubKey (regKey.Substring (18) + "\\Implemented Categories\\{D0579B21-8915-4851-B99F-798F51E2A3BB}");
			Console.WriteLine ("TelvaFen PrintInterceptor Registration called...");
		}

		[ComUnregisterFunction]
		static void Unreg (string regKey)
		{
			try {
				// Must build the same path as Reg so the key written at registration is the one
				// removed. Failures are ignored so that unregistering never throws.
				Registry.ClassesRoot.DeleteSubKey (regKey.Substring (18) + "\\Implemented Categories\\{D0579B21-8915-4851-B99F-798F51E2A3BB}");
				Console.WriteLine ("TelvaFen PrintInerceptor UnRegistration called...");
			} catch (Exception) {
			}
		}

        private String m_pathToQueuedTransactions = String.Empty;

		public PrintInterceptor()
		{
			try {
                Debout.Log.Write(LogSeverityLevel.OPERATIONAL_INFO, "PrintInterceptor instantiated");

		        var localdir = Environment.GetEnvironmentVariable("LOCALDIR");
                // Path.Combine throws when LOCALDIR is unset. The catch then leaves
                // m_alohaFohObject null, and PrintXML passes every receipt through unchanged.
                m_pathToQueuedTransactions = System.IO.Path.Combine(localdir, SmartFuelConstants.FohQueuedTransactionDir);

                m_alohaFohObject = new SmartFuelAlohaFOHObject(new AlohaFOHFactory(), Debout.Log);
                // Terminal number passed to GetCheckBalance in PrintXML.
                m_termId = AtgSettings.Instance.TermNum;
			} catch (Exception e) {
				Debout.Log.WriteException("PrintInterceptor", e);
			}
		}

		//*************************************************************
		//  Method: Tells the PrintManager which notifications this
		//          interceptor wants to receive.
		// Returns: The pre-print notification option
		//*************************************************************
        public NOTIFY_OPTIONS[] GetNotifyOptions ()
        {
            NOTIFY_OPTIONS[] result = new NOTIFY_OPTIONS[1];
            result [0] = NOTIFY_OPTIONS.NOT_OPT_PREPRINT;
            return result;
        }
		
        //*************************************************************
        //  Method: Determine which documents this interceptor will listen for
		//			Calling the PrintManager and letting it know that when ComRegister gets called
		//			You should update the documenttype for this interceptor.
		//			It will update the PrintManager with this type
        // Params: 
        //			None
        // Returns: DOCYTYPE array telling the PrintManager what your supporting.  Documents Receipts, KDS, Reports, ..etc
        //*************************************************************
        public DOCTYPES[] GetSubscribeOptions ()
        {
            DOCTYPES[] result = new DOCTYPES[1];

            // this DOCTYPE intercepts final printed receipts
            // DOCTYPE_RECEIPTFOH may be used to intercept ANY AND ALL FOH
            // receipts, reports, etc. for future extensibility
            result [0] = DOCTYPES.DOCTYPE_RECEIPT;

            return result;
        }

        //*************************************************************
        //  Method: Post Print Information
		//			Method will be called after the "final" print format has been created
		//			You can view the format and make any adjustments before printing in ShowCheckDocument.
		//			This will not allow you to add or remove anything.
		// Params: 
		//			DocType - Type of Document (receipt, report, kds..etc) 
		//			XmlPrintStream - FOH-produced 80-column receipt in XML format for MGR only
        //*************************************************************
        public void PostPrint (DOCTYPES DocType, string XmlPrintStream)
        {          
        }

        //*************************************************************
        //  Method: Called before the printing happens
		//			This will be the first opportunity to display/edit the "final" receipt output before it
		//			gets printed if you need to.
		//			You are not able to add any lines here if you need to, you will only see them on the next receipt.
		// Params: 
		//			DocType - Type of Document (receipt, report, kds..etc) 
		//			XmlPrintStream - FOH-produced 80-column receipt in XML format for MGR only
		//							- NOTE: PrintStream for Customer only if MGR not licensed
        //*************************************************************
        public void PrePrint (DOCTYPES DocType, string XmlPrintStream)
        {
        }

        //*************************************************************
        //  Method: PrintXML Method
		//			Persists the receipt of a fully paid smart fuel check
		//			so that it can be processed and printed later.
		// Params: 
		//		 	FOHDocumentType, the enum containing the FOH document type
		//			xmlIn, the FOH XML print stream
		// Returns: The unchanged print stream if the check is not handled here,
		//			an empty string once the receipt has been persisted.
        //*************************************************************
        public string PrintXML (int FOHDocumentType, string xmlIn)
        {
            if (m_alohaFohObject == null)
            {
                return xmlIn; //FOH objects not created
            }
            // A receipt without a CHECKID tag gives 0, which is then used as a check id.
            int checkId = XmlUtils.RetrieveCheckIdFromReceipt(xmlIn);
            string smartFuelTxnId = m_alohaFohObject.GetDataFromCheckEx(checkId, SmartFuelConstants.SFTXNID);
            if (String.IsNullOrEmpty(smartFuelTxnId))
            {
                return xmlIn; //Not Smart Fuel
            }
            double checkTotal = 0;
            m_alohaFohObject.GetTotal(checkId, ref checkTotal);
            // A total of zero or less is passed through unchanged and never queued.
            if (checkTotal <= 0)
            {
                return xmlIn; //Sale is Smart Fuel Redeemption
            }
            double checkBalance = 0;
            m_alohaFohObject.GetCheckBalance(m_termId, checkId, ref checkBalance);
            // Only checks with no remaining balance are persisted; partly paid checks print
            // normally.
            if(checkBalance > 0)
            {
                return xmlIn; //Not fully paid
            }
            string smartfuelState = m_alohaFohObject.GetDataFromCheckEx(checkId, SmartFuelConstants.SmartfuelState);
            // Guards against queueing a receipt again once the check has been marked processed.
            if (SmartFuelConstants.SmartfuelStateProcessed.Equals(smartfuelState))
            {
                return xmlIn; //Already processed
            }

            //Attempt to persist receipt
            XmlUtils.PersistReceipt(xmlIn, smartFuelTxnId, m_pathToQueuedTransactions);
            Debout.Log.Write("Xml receipt persisted");

            // An empty string keeps the POS from printing now. The stored copy is printed later
            // with the loyalty message added. This happens even when persisting failed, since
            // PersistReceipt only logs errors.
            return string.Empty;
        }

        public string GetLicInfo()
        {
            return "LICENSE-INFO-PLACEHOLDER";
        }
	}
}
