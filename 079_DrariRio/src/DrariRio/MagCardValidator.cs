namespace DrariRio
{
    using System.Windows.Forms;
    using AlohaFOHLib;
    using TelteBex;

    /// <summary>
    /// Intercepts magnetic strips ids
    /// </summary>
    public class MagCardValidator : RalreTia.IMagCardHelper
    {
        /// <summary>
        /// logger
        /// </summary>
        public static ILogWriter Logger;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="writer">log writer</param>
        public MagCardValidator(ILogWriter writer)
        {
            // Logger is static, so every instance shares it and each new validator replaces the
            // writer used by all of them.
            Logger = writer;
        }

        /// <summary>
        /// Intercepts the card's number.
        /// </summary>
        /// <param name="bstrAccountNumber">
        /// The b STR account number.
        /// </param>
        /// <param name="bstrCustomerName">
        /// The b STR customer name.
        /// </param>
        /// <param name="bstrExpirationDate">
        /// The b STR expiration date.
        /// </param>
        /// <param name="bstrTrack1Info">
        /// The b STR track 1 info.
        /// </param>
        /// <param name="bstrTrack2Info">
        /// The b STR track 2 info.
        /// </param>
        /// <param name="bstrTrack3Info">
        /// The b STR track 3 info.
        /// </param>
        /// <param name="bstrRawMagcardData">
        /// The b STR raw magcard data.
        /// </param>
        /// <returns>
        /// The int
        /// </returns>
        public int InterceptMagcard(string bstrAccountNumber, string bstrCustomerName, string bstrExpirationDate, string bstrTrack1Info, string bstrTrack2Info, string bstrTrack3Info, string bstrRawMagcardData)
        {
            // A null or empty account number means there is nothing to log and the swipe is
            // answered with 0.
            if (!string.IsNullOrEmpty(bstrAccountNumber))
            {
                // Only the masked form of the account number is written to the log, so the raw
                // number never reaches the log file.
                Logger.Write(LogSeverityLevel.Warn, "Received card swipe ->" + Utils.MaskCreditCardNumber(bstrAccountNumber));
                Logger.Write(LogSeverityLevel.Warn, "InterceptMagcard returning 1");
                // Any swipe that carries an account number is answered with 1, whatever the other
                // track data holds.
                return 1;
            }
            else
            {
                Logger.Write(LogSeverityLevel.Warn, "InterceptMagcard returning 0");
                return 0;
            }
        }

        /// <summary>
        /// Intercepts the card barcode.
        /// </summary>
        /// <param name="bstrBarcodeData">
        /// The b STR barcode data.
        /// </param>
        /// <returns>
        /// The int
        /// </returns>
        public int InterceptBarcode(string bstrBarcodeData)
        {
            // Barcodes are never intercepted; every scan is answered with 0.
            return 0;
        }
    }
}
