using AlohaFOHLib;

namespace BarcodeFactories
{
    /// <summary>Returns the peripherals object that a lazy interceptor forwards to, at the time of each call.</summary>
    internal delegate InterceptAlohaPeripherals BarcodeInterceptorFactory();
}
