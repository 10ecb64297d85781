/*
 * Stands in for InterceptAlohaPeripherals and resolves the real instance only when a call is made.
 * Nothing is created at construction. Every register or release asks the factory delegate afresh,
 * so the factory must be able to return a target whenever a method runs.
 */
using System.Runtime.CompilerServices;
using AlohaFOHLib;

namespace PeripheralInterceptorProxies
{
    internal class LazyPeripheralInterceptor : InterceptAlohaPeripherals, IInterceptAlohaPeripherals
    {
        private BarcodeFactories.BarcodeInterceptorFactory factory;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LazyPeripheralInterceptor(BarcodeFactories.BarcodeInterceptorFactory peripheralsFactory)
        {
            factory = peripheralsFactory;
        }
        /// <summary>
        /// Not cached: each access invokes the factory, so a register and its matching release
        /// reach the same object only if the factory returns the same one.
        /// </summary>
        private InterceptAlohaPeripherals Peripherals
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return factory.Invoke();
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RegisterBarcodeInterceptor(IInterceptBarcode interceptor)
        {
            Peripherals.RegisterBarcodeInterceptor(interceptor);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RegisterMagcardInterceptor(IInterceptMagcard interceptor)
        {
            Peripherals.RegisterMagcardInterceptor(interceptor);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReleaseBarcodeInterceptor(IInterceptBarcode interceptor)
        {
            Peripherals.ReleaseBarcodeInterceptor(interceptor);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReleaseMagcardInterceptor(IInterceptMagcard interceptor)
        {
            Peripherals.ReleaseMagcardInterceptor(interceptor);
        }
    }
}
