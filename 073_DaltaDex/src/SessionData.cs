using System;

namespace DaltaDex
{
    /// <summary>
    /// Container class for session data.
    /// </summary>
    [Serializable]
    public class SessionData : ICloneable
    {
        public string               ActivationTransactionId     { get; set; }
        public string               ActivationPosTransactionId  { get; set; }
        public string               LastProcessTransactionID    { get; set; }
        public CheckInfo            CheckInformation            { get; set; }
        public string               TransactionID               { get; set; }
        public string               POSTransactionID            { get; set; }
        public int                  CheckId                     { get; set; }
        public TransactionState     TransactionState            { get; set; }
        public bool                 CanRedeem                   { get; set; }
        public bool                 FreeGift                    { get; set; }
        public bool                 ManualEntry                 { get; set; }
        public string               CardNumber                  { get; set; }
        public string               POSStationId                { get; set; }

        /// <summary>
        /// CanRedeem defaults to true; all other members keep their type defaults.
        /// </summary>
        public SessionData()
        {
            CanRedeem = true;
        }

        /// <summary>
        /// Initialize empty structure with specified data
        /// </summary>
        /// <param name="transactionId">Generated Id for the main server</param>
        /// <param name="posTransactionId">Loyalty System generated Id for commerce system integration</param>
        public SessionData(string transactionId, string posTransactionId) : this()
        {
            TransactionID               = transactionId;
            POSTransactionID            = posTransactionId;
            LastProcessTransactionID    = string.Empty;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="copy"></param>
        public SessionData(SessionData copy)
        {
            ActivationTransactionId     = copy.ActivationTransactionId;
            ActivationPosTransactionId  = copy.ActivationPosTransactionId;
            LastProcessTransactionID    = copy.LastProcessTransactionID;
            CheckInformation            = copy.CheckInformation == null ? null : copy.CheckInformation.Clone() as CheckInfo;
            TransactionID               = copy.TransactionID;
            POSTransactionID            = copy.POSTransactionID;
            CheckId                     = copy.CheckId;
            CardNumber                  = copy.CardNumber;
            TransactionState            = copy.TransactionState;
            CanRedeem                   = copy.CanRedeem;
            FreeGift                    = copy.FreeGift;
            ManualEntry                 = copy.ManualEntry;
            POSStationId                = copy.POSStationId;
        }

        #region ICloneable Members

        public object Clone()
        {
            return new SessionData(this);
        }

        #endregion

        /// <summary>
        /// Result is always 8 chars: up to the last 2 terminal digits followed by HHmmss. For
        /// example, terminal 123 at 14:05:09 gives "23140509", and terminal 5 gives "05140509"
        /// after padding. Ids repeat across days and within the same second.
        /// </summary>
        public static string GenerateTransactionId(int termNum)
        {
			// Generated TransactionId should be 8 chars only
            string termIdString = Convert.ToString(termNum);
            string timeString = DateTime.Now.ToString("HHmmss");

            //Take at most the last two digits of the terminal number
            if (termIdString.Length > 2)
                termIdString = termIdString.Substring(termIdString.Length - 2);
			
			string combined = termIdString + timeString;

			//Final check and enforce the 8-char limit
			string retTransId = combined;
            if (retTransId.Length > 8)
				retTransId = retTransId.Substring(retTransId.Length - 8, 8);
			else
				retTransId = retTransId.PadLeft(8, '0');

			return retTransId;
        }

        /// <summary>
        /// Terminal digits (1 or 2), HHmmss, then the check id padded to 10 digits. For example,
        /// terminal 7, 09:30:00, check 42 gives "70930000000000042" (17 chars), so the length is
        /// not fixed.
        /// </summary>
        public static string GeneratePOSTransactionId(int termNum, int checkId)
        {
            string termIdString = Convert.ToString(termNum);
            string timeString = DateTime.Now.ToString("HHmmss");

            //Take at most the last two digits of the terminal number
            if (termIdString.Length > 2)
                termIdString = termIdString.Substring(termIdString.Length - 2);

            // Convert any check number > 10 digit down to 10 digits only, keeping the least significant digits
			string checkIdString = Convert.ToString(checkId);
			// A negative checkId keeps its '-' sign and is padded after it, e.g. "00000000-5".
			if (checkIdString.Length > 10)
				checkIdString = checkIdString.Substring(checkIdString.Length - 10, 10);
			else
				checkIdString = checkIdString.PadLeft(10, '0');

            string combined = termIdString + timeString + checkIdString;

            return combined;
        }
    }
}
