/*
 * Adapts the RalreTia interceptor interface, which passes interceptors as plain objects, onto the
 * typed register and release calls of an InterceptAlohaPeripherals instance. Each method casts
 * with as and forwards only when the object implements IInterceptMagcard or IInterceptBarcode.
 */
using System.Runtime.CompilerServices;
using AlohaFOHLib;

namespace PeripheralInterceptorAdapters
{
    internal class MagcardInterceptorAdapter : RalreTia.IMagCardInterceptor
    {
        /// <summary>
        /// Target of every forwarded call, taken from the constructor and never replaced.
        /// </summary>
        private InterceptAlohaPeripherals peripherals;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MagcardInterceptorAdapter(InterceptAlohaPeripherals interceptPeripherals)
        {
            peripherals = null;
            peripherals = interceptPeripherals;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RegisterMagcardInterceptor(object interceptor)
        {
            // An object of the wrong type is ignored with no error or log, so the caller gets no
            // sign that nothing was registered.
            IInterceptMagcard magcard = interceptor as IInterceptMagcard;
            if (magcard != null)
            {
                peripherals.RegisterMagcardInterceptor(magcard);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReleaseMagcardInterceptor(object interceptor)
        {
            IInterceptMagcard magcard = interceptor as IInterceptMagcard;
            if (magcard != null)
            {
                peripherals.ReleaseMagcardInterceptor(magcard);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RegisterBarCodeInterceptor(object interceptor)
        {
            // Barcode calls follow the same cast-and-forward rule with IInterceptBarcode.
            IInterceptBarcode barcode = interceptor as IInterceptBarcode;
            if (barcode != null)
            {
                peripherals.RegisterBarcodeInterceptor(barcode);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReleaseBarCodeInterceptor(object interceptor)
        {
            IInterceptBarcode barcode = interceptor as IInterceptBarcode;
            if (barcode != null)
            {
                peripherals.ReleaseBarcodeInterceptor(barcode);
            }
        }
    }
}
