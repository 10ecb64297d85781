/*
 * Implements the mag-card helper interface with handlers that only log the call and return 1,
 * without looking at the data. The card-number checks live in
 * LoyaltyController.ValidateCardNumber.
 */
using TelteBex;
using RalreTia;

namespace AtgIxdavelRewardsLoyaltyClient.Controllers
{
    public class CardValidator : IMagCardHelper
    {
        #region Fields
        
        private readonly ILogWriter m_LogWriter;
        
        #endregion

        #region Constructors

        public CardValidator()
        {
            m_LogWriter = DeboutWriter.ProvideLogWriter("CardValidator", "WELVITRA.AtgIxdavelRewardsLoyaltyClient");
            m_LogWriter.Write("Initilize");
        }

        #endregion

        #region Methods

        /// <summary>
        /// All seven parameters are ignored, so the result is the same for every card.
        /// </summary>
        public int InterceptMagcard(
            string bstrAccountNumber,
            string bstrCustomerName,
            string bstrExpirationDate,
            string bstrTrack1Info,
            string bstrTrack2Info,
            string bstrTrack3Info,
            string bstrRawMagcardData)
        {
            m_LogWriter.Write(nameof(InterceptMagcard));

            return 1;
        }

        public int InterceptBarcode(string bstrBarcodeData)
        {
            m_LogWriter.Write(nameof(InterceptBarcode));

            return 1;
        }
        #endregion
    }
}
