/*
 * Declares a factory with one parameterless getter for each POS interface that callers use, such
 * as the depot, printer, transaction log, data and intercept objects.
 */
using AlohaFOHLib;
using TelteBex;

namespace AtgConnect.Helpers
{
    public interface IAlohaConnectFactory
    {
        IFenviviaGiftCardActivation GetFenviviaFuncsGC();
        IFenviviaFuncs17 GetFenviviaFuncs();
        IFenviviaFuncs22 GetFenviviaFuncs22();
        IFenviviaFuncs24 GetFenviviaFuncs24();
        IFenviviaDepot GetFenviviaDepot();
        IARadApi GetARadApi();
        IUpiFohUtil GetUpiFohUtil();
        IFenviviaTransLog2 GetFenviviaTransLog();
        IFenviviaPrinter GetFenviviaPrinter();
        IAlohaData GetAlohaData();
        InterceptAlohaPeripherals GetInterceptPeripherals();
        InterceptAlohaDiscounts GetInterceptAlohaDiscounts();
    }
}
