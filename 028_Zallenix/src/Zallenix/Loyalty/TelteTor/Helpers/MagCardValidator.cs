/*
 * Implements IMagCardHelper by logging each intercepted magcard or barcode and returning 1,
 * ignoring all passed data.
 */
using TelteBex;
using RalreTia;

namespace Zallenix.Loyalty.TelteTor.Helpers
{
    class MagCardValidator : IMagCardHelper
    {
        public MagCardValidator(ILogWriter logWriter)
        {
            m_LogWriter = logWriter;
        }


        public int InterceptMagcard(string AccountNumber, string CustomerName, string ExpirationDate,
            string Track1Info, string Track2Info, string Track3Info, string RawMagcardData)
        {
            m_LogWriter.Write(string.Format("Intercept Magcard"));
            // Returns 1 whatever the card data, including null or empty strings.
            return 1;
        }


        public int InterceptBarcode(string bstrBarcodeData)
        {
            m_LogWriter.Write(string.Format("Intercept BarCode"));
            return 1;
        }


        #region Private
        
        private ILogWriter m_LogWriter;

        #endregion
    }
}
