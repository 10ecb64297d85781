/*
 * AlohaConnectFactory keeps one shared instance of each COM-backed API in a static field and
 * builds it lazily on first request, through the current IAlohaConnectFactory.
 * AlohaConnectFactoryFenvivia is the default factory: each of its methods creates a licensed COM
 * object through ComUtils.GetLicensedComObject, and most wrap the result in an Atg wrapper class.
 * SetConnectFactory replaces the factory and then calls ClearComObjects, so every getter builds
 * again from the new factory on its next call. The service container is the one cached object that
 * is neither built by the factory nor cleared.
 */
using System;
using AlohaFOHLib;
using TelteBex;
using AtgConnect.Services;

namespace AtgConnect.Helpers
{
    public static class AlohaConnectFactory
    {
        #region Aloha Object Services
        /// <summary>
        /// Source for every cached object except the service container; set by the static
        /// constructor and replaced only through SetConnectFactory.
        /// </summary>
        private static IAlohaConnectFactory ConnectFactory { get; set; }

        static AlohaConnectFactory()
        {
            // Runs before first use of the class, so the getters work even if SetConnectFactory is
            // never called.
            ConnectFactory = new AlohaConnectFactoryFenvivia();
        }

        public static void SetConnectFactory(IAlohaConnectFactory connectFactory)
        {
            ConnectFactory = connectFactory;
            // Clearing after the swap drops objects built by the previous factory; without it the
            // getters would keep handing those out.
            ClearComObjects();
        }

        private static IFenviviaGiftCardActivation _fenviviaFuncsGC  = null;
        /// <summary>
        /// Reset by ClearComObjects, so the next call after SetConnectFactory builds from the new
        /// factory.
        /// </summary>
        public static IFenviviaGiftCardActivation GetFenviviaFuncsGC()
        {
            if (_fenviviaFuncsGC == null)
                _fenviviaFuncsGC = ConnectFactory.GetFenviviaFuncsGC();

            return _fenviviaFuncsGC;
        }

        private static IFenviviaFuncs17 _fenviviaFuncs = null;
        /// <summary>
        /// Lazy pattern shared by the getters below: a null from the factory is not remembered, so
        /// the next call asks the factory again, unlike GetAlohaData.
        /// </summary>
        public static IFenviviaFuncs17 GetFenviviaFuncs()
        {
            if (_fenviviaFuncs == null)
            {
                _fenviviaFuncs = ConnectFactory.GetFenviviaFuncs();                
            }
            return _fenviviaFuncs;
        }
        private static IFenviviaFuncs24 _fenviviaFuncs24 = null;
        /// <summary>
        /// With the default factory this returns null when the COM object lacks IFenviviaFuncs24,
        /// and then every call builds and tests a new object; when it is supported, the cached
        /// object is a separate wrapper from the one GetFenviviaFuncs caches.
        /// </summary>
        public static IFenviviaFuncs24 GetFenviviaFuncs24()
        {
            if (_fenviviaFuncs24 == null)
            {
                _fenviviaFuncs24 = ConnectFactory.GetFenviviaFuncs24();
            }
            return _fenviviaFuncs24;
        }

        private static IFenviviaFuncs22 _fenviviaFuncs22 = null;
        public static IFenviviaFuncs22 GetFenviviaFuncs22()
        {
            if (_fenviviaFuncs22 == null)
            {
                _fenviviaFuncs22 = ConnectFactory.GetFenviviaFuncs22();                
            }
            return _fenviviaFuncs22;
        }

        private static IFenviviaDepot _fenviviaDepot = null;
        public static IFenviviaDepot GetFenviviaDepot()
        {
            if (_fenviviaDepot == null)
            {
                _fenviviaDepot = ConnectFactory.GetFenviviaDepot();                
            }
            return _fenviviaDepot;
        }

        private static IARadApi _radApi = null;
        public static IARadApi GetARadApi()
        {
            if (_radApi == null)
            {
                _radApi = ConnectFactory.GetARadApi();                
            }
            return _radApi;
        }

        /// <summary>
        /// Gets a typed interface from the cached RAD API: the Atg wrapper is asked for T through
        /// GetInterface, and any other implementation is cast with as, giving null when it does not
        /// implement T. Because it goes through GetARadApi, the first call also builds the cached
        /// object.
        /// </summary>
        public static T GetARadApi<T>() where T : class
        {
            IARadApi api = GetARadApi();
            if (api is AtgARadApi)
            {
                AtgARadApi comObj = (AtgARadApi)api as AtgARadApi;
                return comObj.GetInterface<T>();
            }
            else
            {
                return ((IARadApi)api) as T;
            }
        }        

        private static IUpiFohUtil _upiFohUtil = null;
        public static IUpiFohUtil GetUpiFohUtil()
        {
            if (_upiFohUtil == null)
            {
                _upiFohUtil = ConnectFactory.GetUpiFohUtil();                
            }
            return _upiFohUtil;
        }

        private static IFenviviaTransLog2 _fenviviaTransLog = null;
        public static IFenviviaTransLog2 GetFenviviaTransLog()
        {
            if (_fenviviaTransLog == null)
            {
                _fenviviaTransLog = ConnectFactory.GetFenviviaTransLog();                
            }
            return _fenviviaTransLog;
        }

        private static IFenviviaPrinter _printApi = null;
        public static IFenviviaPrinter GetFenviviaPrinter()
        {
            if (_printApi == null)
            {
                _printApi = ConnectFactory.GetFenviviaPrinter();
            }
            return _printApi;
        }

        private static bool _alohaDataTried = false;
        private static IAlohaData _alohaData = null;
        /// <summary>
        /// Only a failed first attempt is remembered: once a null is returned, later calls return
        /// null without retrying until ClearComObjects resets this.
        /// </summary>
        public static IAlohaData GetAlohaData()
        {
            if (_alohaDataTried && _alohaData == null)
            {
                // we already tried, and it's not available... No need to try again.
                return null;
            }
            // The flag is set before the factory call, so if a factory throws here, later calls
            // return null at the check above until ClearComObjects runs.
            _alohaDataTried = true;
            if (_alohaData == null)
            {
                _alohaData = ConnectFactory.GetAlohaData();
            }
            return _alohaData;
        }

        private static InterceptAlohaPeripherals _interceptPeripherals = null;
        public static InterceptAlohaPeripherals GetInterceptPeripherals()
        {
            if (_interceptPeripherals == null)
            {
                _interceptPeripherals = ConnectFactory.GetInterceptPeripherals();
            }
            return _interceptPeripherals;
        }

        private static InterceptAlohaDiscounts _interceptAlohaDiscounts = null;
        /// <summary>
        /// Reset by ClearComObjects; only the service cache is left out.
        /// </summary>
        public static InterceptAlohaDiscounts GetInterceptDiscounts()
        {
            if (_interceptAlohaDiscounts == null)
                _interceptAlohaDiscounts = ConnectFactory.GetInterceptAlohaDiscounts();
            return _interceptAlohaDiscounts;
        }

        private static IServiceContainer _alohaServices = null;
        /// <summary>
        /// Built by ServiceContainer.Create rather than by ConnectFactory, and not reset by
        /// ClearComObjects, so the same container is returned across factory swaps.
        /// </summary>
        public static IServiceContainer GetAlohaServices()
        {
            if (_alohaServices == null)
                _alohaServices = ServiceContainer.Create();
            return _alohaServices;
        }
        #endregion

        /// <summary>
        /// Drops the references to every factory-built cached object and resets the GetAlohaData
        /// attempt flag, so each getter builds a new object from ConnectFactory on its next call.
        /// SetConnectFactory calls it, and because it is public it can also be called without
        /// changing the factory.
        /// </summary>
        public static void ClearComObjects()
        {
            _fenviviaFuncs = null;
            _fenviviaFuncs22 = null;
            _fenviviaDepot = null;
            _radApi = null;
            _upiFohUtil = null;
            _fenviviaTransLog = null;
            _printApi = null;
            _interceptPeripherals = null;
            _fenviviaFuncsGC = null;
            _fenviviaFuncs24 = null;
            _alohaData = null;
            _alohaDataTried = false;
            _interceptAlohaDiscounts = null;
        }
    }

    /// <summary>
    /// Default factory: each method creates a new COM object per call and leaves caching to
    /// AlohaConnectFactory. The license string depends on the API: the RAD API and the UPI utility
    /// each have their own, both intercept objects share the peripheral one, and the rest use the
    /// Aloha one.
    /// </summary>
    internal class AlohaConnectFactoryFenvivia : IAlohaConnectFactory
    {
        private static string RadApiLicenseString = "RADAPI_LICENSE_PLACEHOLDER";
        private static string AlohaLicenseString = "ALOHA_LICENSE_PLACEHOLDER";
        private static string UpiLicenseString = "UPI_LICENSE_PLACEHOLDER";
        private static string PeripheralLicense = "PERIPHERAL_LICENSE_PLACEHOLDER";

        /// <summary>
        /// Creates the same FenviviaFuncsClass COM object that GetFenviviaFuncs uses, asks it for
        /// the gift card activation interface, and wraps it.
        /// </summary>
        public IFenviviaGiftCardActivation GetFenviviaFuncsGC()
        {
            IFenviviaGiftCardActivation iibergiftcardactivation = TelteBex.ComUtils.GetLicensedComObject<IFenviviaGiftCardActivation, FenviviaFuncsClass>(AlohaLicenseString);
            return new AtgFenviviaGiftCardActivation(iibergiftcardactivation);
        }

        [System.Runtime.InteropServices.DllImport("advapi32.dll", SetLastError = true)]
        public static extern int LogonUser(string lpszUsername, string lpszDomain, string lpszPassword,
            int dwLogonType, int dwLogonProvider, out IntPtr phToken);

        [System.Runtime.InteropServices.DllImport("advapi32.dll", SetLastError = true)]
        public static extern int ImpersonateLoggedOnUser(IntPtr hToken);

        [System.Runtime.InteropServices.DllImport("advapi32.dll", SetLastError = true)]
        private static extern int RevertToSelf();

        [System.Runtime.InteropServices.DllImport("kernel32.dll", SetLastError = true)]
        private static extern int CloseHandle(IntPtr hObject);

        const int LOGON32_LOGON_INTERACTIVE = 2;
        const int LOGON32_LOGON_NETWORK = 3;
        const int LOGON32_LOGON_BATCH = 4;
        const int LOGON32_LOGON_SERVICE = 5;
        const int LOGON32_LOGON_UNLOCK = 7;
        const int LOGON32_LOGON_NETWORK_CLEARTEXT = 8;
        const int LOGON32_LOGON_NEW_CREDENTIALS = 9;
        const int LOGON32_PROVIDER_DEFAULT = 0;
        public IFenviviaFuncs17 GetFenviviaFuncs()
        {
            IFenviviaFuncs17 iberfuncs = TelteBex.ComUtils.GetLicensedComObject<IFenviviaFuncs17, FenviviaFuncsClass>(AlohaLicenseString);
            return new AtgFenviviaFuncs(iberfuncs);
        }

        /// <summary>
        /// Builds a fresh IFenviviaFuncs object on each call, separate from the one cached by
        /// GetFenviviaFuncs, and returns it as IFenviviaFuncs22 only when the object supports that
        /// interface, else null.
        /// </summary>
        public IFenviviaFuncs22 GetFenviviaFuncs22()
        {
            // The cast holds because GetFenviviaFuncs in this class returns an AtgFenviviaFuncs;
            // when the check passes, that same wrapper is returned typed as IFenviviaFuncs22.
            AtgFenviviaFuncs atgFenviviaFuncs = (AtgFenviviaFuncs)GetFenviviaFuncs();
            if (!atgFenviviaFuncs.SupportsInterface<IFenviviaFuncs22>())
            {
                return null;
            }
            return atgFenviviaFuncs;
        }

        public IFenviviaFuncs24 GetFenviviaFuncs24()
        {
            // Same check as GetFenviviaFuncs22, here for IFenviviaFuncs24: each call builds a new
            // wrapper, or returns null when the interface is unsupported.
            AtgFenviviaFuncs atgFenviviaFuncs = (AtgFenviviaFuncs)GetFenviviaFuncs();
            if (!atgFenviviaFuncs.SupportsInterface<IFenviviaFuncs24>())
            {
                return null;
            }
            return atgFenviviaFuncs;
        }

        public IFenviviaDepot GetFenviviaDepot()
        {
            IFenviviaDepot iiberdepot = TelteBex.ComUtils.GetLicensedComObject<IFenviviaDepot, FenviviaDepotClass>(AlohaLicenseString);
            // Callers get the COM interface itself, so their calls go straight to the COM object
            // rather than through a wrapper as with the other methods.
            return iiberdepot; //No wrapper class!
        }

        public IARadApi GetARadApi()
        {
            IARadApi iaradapi = TelteBex.ComUtils.GetLicensedComObject<IARadApi, CARadApiClass>(RadApiLicenseString);
            return new AtgARadApi(iaradapi);
        }

        public IUpiFohUtil GetUpiFohUtil()
        {
            IUpiFohUtil iupifohutil = TelteBex.ComUtils.GetLicensedComObject<IUpiFohUtil, CUpiFohUtilClass>(UpiLicenseString);
            return new AtgUpiFohUtil(iupifohutil);
        }

        public IFenviviaTransLog2 GetFenviviaTransLog()
        {
            IFenviviaTransLog2 iibertranslog2 = TelteBex.ComUtils.GetLicensedComObject<IFenviviaTransLog2, FenviviaTransLogClass>(AlohaLicenseString);
            return new AtgFenviviaTransLog(iibertranslog2);
        }

        public IFenviviaPrinter GetFenviviaPrinter()
        {
            IFenviviaPrinter iiberprinter = TelteBex.ComUtils.GetLicensedComObject<IFenviviaPrinter, FenviviaPrinterClass>(AlohaLicenseString);
            return new AtgFenviviaPrinter(iiberprinter);
        }

        public IAlohaData GetAlohaData()
        {
            try
            {
                // Versions before 12, for example a POSVersion of 11.x, give null without creating
                // anything. AlohaConnectFactory.GetAlohaData then remembers the null and stops
                // asking until its cache is cleared.
                if(AtgSettings.Instance.POSVersion.Major < 12)
                    return null;

                IAlohaData iaalohadata = ComUtils.GetLicensedComObject<IAlohaData, AlohaDataFOHClass>(AlohaLicenseString);
                return new AtgAlohaData(iaalohadata);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public InterceptAlohaPeripherals GetInterceptPeripherals()
        {
            InterceptAlohaPeripherals peripherals = TelteBex.ComUtils.GetLicensedComObject<InterceptAlohaPeripherals, InterceptAlohaPeripheralsClass>(PeripheralLicense);
            return new AtgInterceptPeripherals(peripherals);
        }

        public InterceptAlohaDiscounts GetInterceptAlohaDiscounts()
        {
            // Returned without a wrapper, unlike GetInterceptPeripherals, although both use the
            // peripheral license.
            return TelteBex.ComUtils.GetLicensedComObject<InterceptAlohaDiscounts, InterceptAlohaDiscountsClass>(PeripheralLicense);
        }
    }
}
