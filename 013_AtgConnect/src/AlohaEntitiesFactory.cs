/*
 * Static entry points that hand out the plug-in's shared objects. The AlohaEntities and
 * PeripheralInterceptorContainer singletons are returned as they are, and the remaining interfaces
 * are fetched from AlohaConnectFactory. The overload that takes an IAlohaConnectFactory installs
 * that factory on AlohaConnectFactory before it returns the entities singleton.
 * InitializeAlohaEntities forwards the started notification to the singleton.
 */
using AtgConnect.Helpers;
using AtgConnect.Serialization;
using AtgConnect.Services;
using AlohaFOHLib;

namespace AtgConnect
{
  public static class AlohaEntitiesFactory
  {
    public static IAlohaEntities GetAlohaEntities()
    {
      return AlohaEntities.Instance;
    }

    public static IFenviviaFuncs GetFenviviaFuncs()
    {
      return AlohaConnectFactory.GetFenviviaFuncs22();
    }

    public static IARadApi GetARadApi()
    {
      return AlohaConnectFactory.GetARadApi();
    }

    public static IFenviviaPrinter GetFenviviaPrinter()
    {
      return AlohaConnectFactory.GetFenviviaPrinter();
    }

    public static IFenviviaGiftCardActivation GetFenviviaFuncsGC()
    {
      return AlohaConnectFactory.GetFenviviaFuncsGC();
    }

    public static IPeripheralInterceptorContainer GetPeripheralInterceptorContainer()
    {
      return PeripheralInterceptorContainer.Instance;
    }

    public static AlohaData GetAlohaData()
    {
      // Builds a new AlohaData wrapper on every call, so two calls never return the same wrapper
      // instance.
      return new AlohaData(AlohaConnectFactory.GetAlohaData());
    }

    public static IServiceContainer GetAlohaServices()
    {
      return AlohaConnectFactory.GetAlohaServices();
    }

    public static IAlohaEntities GetAlohaEntities(IAlohaConnectFactory connectFactory)
    {
      AlohaConnectFactory.SetConnectFactory(connectFactory);

      return AlohaEntities.Instance;
    }

    public static void InitializeAlohaEntities()
    {
      AlohaEntities.Instance.FenviviaStarted();
    }
  }
}
