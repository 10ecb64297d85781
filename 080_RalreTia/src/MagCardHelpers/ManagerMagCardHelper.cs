using TelteBex;
using RalreTia;

namespace MagCardHelpers
{
    /// <summary>
    /// Implements IMagCardHelper for the manager screens.
    /// Intercepts swiped cards that carry track 3 data.
    /// </summary>
    internal class ManagerMagCardHelper : IMagCardHelper
    {
        /// <summary>
        /// Logwriter.
        /// </summary>
        private ILogWriter logWriter;

        /// <summary>
        /// Initializes a new instance of the ManagerMagCardHelper class
        /// </summary>
        /// <param name="logger">A logger</param>
        public ManagerMagCardHelper(ILogWriter logger)
        {
            this.logWriter = logger;
        }

        /// <summary>
        /// Generic handle card swip.
        /// </summary>
        /// <param name="screenName">The screen name</param>
        /// <param name="screenTitle">The screen title</param>
        /// <param name="typeOfProcess">The type of process</param>
        /// <param name="cardType">Card type</param>
        /// <param name="track_1">Track 1</param>
        /// <param name="track_2">Track 2</param>
        /// <param name="track_3_hex">Track 3 in hex format</param>
        /// <returns>1 to indicate an intercept, 0 otherwise</returns>
        public int InterceptMagcard(string screenName, string screenTitle, string typeOfProcess, string cardType, string track_1, string track_2, string track_3_hex)
        {
            // Any non-empty track 3 counts as an intercept; track 1, track 2 and the other
            // arguments are not examined.
            if (!string.IsNullOrEmpty(track_3_hex))
            {
                // Only the masked value is written to the log.
                logWriter.Write(LogSeverityLevel.LOG_DEBUG, "Received card swipe ->" + Utils.MaskCreditCardNumber(track_3_hex));
                logWriter.Write(LogSeverityLevel.LOG_DEBUG, "ManagerMagCardHelper returning 1");
                return 1;
            }
                     
             logWriter.Write(LogSeverityLevel.LOG_DEBUG, "ManagerMagCardHelper returning 0");
             // Returning 0 lets cards without track 3 data go through normal processing.
             return 0;
        }

        /// <summary>
        /// Barcodes are not intercepted.
        /// </summary>
        /// <param name="barcode">the barcode text</param>
        /// <returns>return 1 or y to indicate that we have intercepted this information.
        /// return 0 or n to indicate that it will go thru normal processing
        /// </returns>
        public int InterceptBarcode(string barcode)
        {
            // Every barcode goes through normal processing; the text is not inspected.
            logWriter.Write(LogSeverityLevel.LOG_DEBUG, "InterceptBarcode returning 0");
            return 0;
        }
    }
}
