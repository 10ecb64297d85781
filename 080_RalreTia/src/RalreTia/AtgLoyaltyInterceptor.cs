/*
 * Adapts the IMagCardInterceptor interface, which passes interceptors as plain objects, onto an
 * InterceptAlohaPeripherals instance. Each method casts its argument to the magcard or barcode
 * interceptor type and forwards the matching register or release call.
 */
using AlohaFOHLib;
namespace RalreTia
{
    /// <summary>
    /// This class will be passed into ATG to allow Loyalty code to intercept Aloha Magcard and Barcode events
    /// </summary>
    public class AtgLoyaltyInterceptor : IMagCardInterceptor
    {
        #region Member Variables
        private InterceptAlohaPeripherals _interceptObject;
        #endregion

        #region Construction
        /// <summary>
        /// The wrapped object is not checked here; a null one surfaces only when the first
        /// forwarded call runs.
        /// </summary>
        public AtgLoyaltyInterceptor(InterceptAlohaPeripherals interceptObject)
        {
            _interceptObject = interceptObject;
        }
        #endregion

        #region Methods

        public void RegisterMagcardInterceptor(object interceptor)
        {
            // A non-null argument that does not implement IInterceptMagcard throws
            // InvalidCastException here, before anything is forwarded.
            _interceptObject.RegisterMagcardInterceptor((IInterceptMagcard)interceptor);
        }

        public void ReleaseMagcardInterceptor(object interceptor)
        {
            _interceptObject.ReleaseMagcardInterceptor((IInterceptMagcard)interceptor);
        }

        public void RegisterBarCodeInterceptor(object interceptor)
        {
            // Barcode calls cast to IInterceptBarcode instead, with the same exception for a
            // mismatched argument.
            _interceptObject.RegisterBarcodeInterceptor((IInterceptBarcode)interceptor);
        }

        public void ReleaseBarCodeInterceptor(object interceptor)
        {
            _interceptObject.ReleaseBarcodeInterceptor((IInterceptBarcode)interceptor);
        }
        #endregion

    }
}
