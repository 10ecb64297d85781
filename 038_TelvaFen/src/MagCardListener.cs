namespace TelvaFen
{
    using System;
    using AlohaFOHLib;
    using TelteBex;

    public class MagCardListener : IInterceptMagcard
    {
        /// <summary>
        /// Only the first four digits are compared, each as the decimal text of these numbers.
        /// </summary>
        private static readonly int[] SmartFuelPrefixes = new[] { 6362, 3083};
        /// <summary>
        /// Shorter account numbers are rejected before the prefix is taken, which also keeps
        /// Substring(0, 4) in range.
        /// </summary>
        private static readonly int CardDigitCount = 16;

        private string m_accountNumber;

		public static ILogWriter Logger = null;
        public string CreatorName { get; set; }

        public delegate void MagCardValueReceive(String s);
        private MagCardValueReceive OnNotifyMagCardEvent;

		public MagCardListener(MagCardValueReceive handler)
		{
            OnNotifyMagCardEvent = handler;
            Debout.Log.Write(
                LogSeverityLevel.OPERATIONAL_INFO,
                "AlviNor.MagCardListener is created..."
            );
		}

        //*************************************************************
        //  Method: Calling this to return a value indicating whether
        //          you consumed the card. If you do, the POS will not
        //          run it through the transaction.
        //
        // Params: 
        //          1): Account Number -> The card number.  Check for this to be an actual card number and determine if your interested
        //          2): Name -> The name on the card
        //          3): Expiration Date -> Expiration date of the card
        //          4): Track 1 - Raw Card Data
        //          5): Track 2 - Raw Card Data
        //          6): Track 3 - Raw Card Data
        //          7): Raw MSR Data - Raw data that was sent to us from the configueation utility
        //
        // Returns: return 1 if handle,  else return 0
        //*************************************************************
        public int InterceptMagcard
        (
            string strAccountNumber,    // Account or Card Number
            string strCustomerName,     // Customer
            string strExpirationDate,   // Expiration Date
            string strTrack1Info,       // track 1
            string strTrack2Info,       // track 2
            string strTrack3Info,       // track 3
            string strRawMagcardData    // DATA that was sent from the configueation utility
        ) {
            // Returning 1 means the card is consumed and the POS will not run it through the
            // transaction.
            int result = 0;          // account number not for smart fuel
            if (string.IsNullOrEmpty(strAccountNumber) == false) {
                Debout.Log.Write(
                    LogSeverityLevel.OPERATIONAL_INFO,
                    "Received card swipe ->" + 
                    Utils.MaskCreditCardNumber(strAccountNumber)
                    );
                if (IsSmartFuelCard(strAccountNumber))
                {
                    m_accountNumber = strAccountNumber;

                    Debout.Log.Write(LogSeverityLevel.OPERATIONAL_INFO, "InterceptMagcard notifying the listener - {0}", CreatorName);
                    // inform the listener about the magcard data
                    OnNotifyMagCardEvent(m_accountNumber);
                    result = 1;
                }
            }
            Debout.Log.Write(LogSeverityLevel.OPERATIONAL_INFO, "InterceptMagcard returning " + result);
            return result;
        }

        private bool IsSmartFuelCard(string accountNumber)
        {
            // Only a minimum length is checked; longer numbers with a matching prefix are also
            // accepted.
            if (string.IsNullOrEmpty(accountNumber) || accountNumber.Length < CardDigitCount)
            {
                return false;
            }

            string cardPrefix = accountNumber.Substring(0, 4);
            foreach (int prefix in SmartFuelPrefixes)
            {
                if (cardPrefix.Equals(prefix.ToString()))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
