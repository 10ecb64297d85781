using AlohaFOHLib;
using AtgConnect;

namespace RalreTia
{
    public class MagCardListenerWithAtgConnect : MagCardListener, IBarcodeInterceptor, IMagcardInterceptor
    {
        #region IMagCardInterceptor Members

        /// <summary>
        /// Forwards to the IInterceptMagcard path, passing MagcardData fields in the same order as
        /// that method's parameters.
        /// </summary>
        bool IMagcardInterceptor.Intercept(MagcardData magcardData)
        {
            //the way we need to use AtgConnect such that the values from MagcardData are passed in order
            //other wise we ran into issue where the values were switched for CustomerName and ExpirationDate
            int retInt = ((IInterceptMagcard)this).InterceptMagcard(magcardData.AccountNumber, magcardData.CustomerName, magcardData.ExpirationDate,
                 magcardData.Track1Info, magcardData.Track2Info, magcardData.Track3Info, magcardData.RawMagcardData);
            // Any non-zero result counts as handled, negative ones included.
            return retInt == 0 ? false : true;
        }

        #endregion

        #region IBarcodeInterceptor Members

        bool IBarcodeInterceptor.Intercept(string barcodeData)
        {
            return ((IInterceptBarcode)this).InterceptBarcode(barcodeData) == 0 ? false : true;
        }

        #endregion
    }
}
