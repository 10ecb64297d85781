/*
 * Wraps a peripheral interception COM object with the POS-busy retry helper. It exposes register
 * and release calls for Dallas key, barcode and magnetic card interceptors. Each method casts the
 * stored object with as to IInterceptAlohaPeripherals or IInterceptAlohaPeripherals2, whichever
 * declares the call, and runs it through ComPosRetryVoid.
 */
using AlohaFOHLib;

namespace AtgConnect
{
    class AtgInterceptPeripherals : BaseComWrapper<InterceptAlohaPeripherals>, AlohaFOHLib.InterceptAlohaPeripherals
    {
        public AtgInterceptPeripherals(InterceptAlohaPeripherals comObject) : base(comObject) { }

        #region IInterceptAlohaPeripherals2 Members

        /// <summary>
        /// If the object does not implement IInterceptAlohaPeripherals2, the as cast yields null.
        /// The call inside the delegate then throws NullReferenceException.
        /// </summary>
        public void RegisterDallasKeyInterceptor(IInterceptDallasKey pIInterceptDallasKey)
        {
            ComPosRetryVoid("RegisterDallasKeyInterceptor", delegate
            {
                (_comObject as IInterceptAlohaPeripherals2).RegisterDallasKeyInterceptor(pIInterceptDallasKey);
            } );
        }

        public void ReleaseDallasKeyInterceptor(IInterceptDallasKey pIInterceptDallasKey)
        {
            ComPosRetryVoid("ReleaseDallasKeyInterceptor", delegate
            {
                (_comObject as IInterceptAlohaPeripherals2).ReleaseDallasKeyInterceptor(pIInterceptDallasKey);
            });
        }

        #endregion

        #region IInterceptAlohaPeripherals Members

        public void RegisterBarcodeInterceptor(IInterceptBarcode pIInterceptBarcode)
        {
            ComPosRetryVoid("RegisterBarcodeInterceptor", delegate
            {
                (_comObject as IInterceptAlohaPeripherals).RegisterBarcodeInterceptor(pIInterceptBarcode);
            } );
        }

        public void RegisterMagcardInterceptor(IInterceptMagcard pIInterceptMagcard)
        {
            ComPosRetryVoid("RegisterMagcardInterceptor", delegate
            {
                (_comObject as IInterceptAlohaPeripherals).RegisterMagcardInterceptor(pIInterceptMagcard);
            } );
        }

        /// <summary>
        /// Release calls mirror the register calls and pass the interceptor object straight
        /// through.
        /// </summary>
        public void ReleaseBarcodeInterceptor(IInterceptBarcode pIInterceptBarcode)
        {
            ComPosRetryVoid("ReleaseBarcodeInterceptor", delegate
            {
                (_comObject as IInterceptAlohaPeripherals).ReleaseBarcodeInterceptor(pIInterceptBarcode);
            } );
        }

        public void ReleaseMagcardInterceptor(IInterceptMagcard pIInterceptMagcard)
        {
            ComPosRetryVoid("ReleaseMagcardInterceptor", delegate
            {
                (_comObject as IInterceptAlohaPeripherals).ReleaseMagcardInterceptor(pIInterceptMagcard);
            } );
        }

        #endregion
    }
}
