/*
 * Builds licensed COM objects for the point-of-sale interfaces. Each getter pairs the requested
 * interface with a concrete COM class and one of three license strings, and passes them to
 * ComUtils.GetLicensedComObject. Depot, function, enumerator and printer objects use
 * AlohaLicenseString. Every RAD API interface is served by CARadApiClass with RadApiLicenseString,
 * and peripheral interception uses PeripheralLicense. The two generic getters test the requested
 * type against a fixed list in order, and return the type's default when nothing matches.
 */
using RalreTia;
using TelteBex;
using AlohaFOHLib;

namespace TelvaFen
{
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class AlohaFOHFactory : AlohaFOHFactoryBase
    {
        public AlohaFOHFactory() : base() { }
        /// <summary>
        /// LicenseString is static, so this constructor sets one value shared by every instance,
        /// and the last constructor call wins.
        /// </summary>
        public AlohaFOHFactory(string sLicense) 
        {
            LicenseString = sLicense;
        }
        
        /// <summary>
        /// Key passed for every CARadApiClass request, including GetARadRit, GetAtgFenviviaHelper
        /// and each branch of GetARadAPI.
        /// </summary>
        private static string RadApiLicenseString = "<RADAPI_LICENSE_KEY>";
        /// <summary>
        /// Key for the depot, function, enumerator and printer objects.
        /// </summary>
        private static string AlohaLicenseString = "<ALOHA_LICENSE_KEY>";
        /// <summary>
        /// Used only by GetInterceptPeripherals.
        /// </summary>
        private static string PeripheralLicense = "<PERIPHERAL_LICENSE_KEY>";
        private static string LicenseString = string.Empty;

        #region ALOHA OBJECTS

        public override FenviviaDepot GetFenviviaDepot() 
        {
            return ComUtils.GetLicensedComObject<FenviviaDepot, FenviviaDepotClass>(AlohaLicenseString);
        }

        # region GET FENVIVIA FUNCTIONS
        /// <summary>
        /// Only IFenviviaFuncs and IFenviviaGiftCardActivation are supported, both served by
        /// FenviviaFuncsClass; any other requested type yields null.
        /// </summary>
        public override IBERFUNCSTYPE GetFenviviaFuncs<IBERFUNCSTYPE>() 
        {
            // IFenviviaFuncs is tested first, so a type that derives from both interfaces is built
            // through IFenviviaFuncs.
            if (typeof(IFenviviaFuncs).IsAssignableFrom(typeof(IBERFUNCSTYPE)))
            {
                // The object is requested as IFenviviaFuncs and then converted with as. If it does
                // not expose the caller's exact interface, the caller gets null rather than an
                // exception.
                return ComUtils.GetLicensedComObject<IFenviviaFuncs, FenviviaFuncsClass>(AlohaLicenseString) as IBERFUNCSTYPE;
            }
            else if (typeof(IFenviviaGiftCardActivation).IsAssignableFrom(typeof(IBERFUNCSTYPE)))
            {
                // Reached only when the requested type is not assignable to IFenviviaFuncs. The
                // same FenviviaFuncsClass is built, but it is requested through the gift card
                // interface.
                return ComUtils.GetLicensedComObject<IFenviviaGiftCardActivation, FenviviaFuncsClass>(AlohaLicenseString) as IBERFUNCSTYPE;
            }
            // Any other type ends here and yields null for a reference type.
            return default(IBERFUNCSTYPE);
        }
        /// <summary>
        /// Goes straight to the IARadRit interface of CARadApiClass, without the ordered type tests
        /// of GetARadAPI.
        /// </summary>
        public override IARadRit GetARadRit() 
        {
            return ComUtils.GetLicensedComObject<IARadRit, CARadApiClass>(RadApiLicenseString);
        }

        #endregion

        #region GET RAD API OBJECTS

        public override RADTYPE GetARadAPI<RADTYPE>() 
        {
            // Branches are tested top to bottom, and the first interface the requested type is
            // assignable to wins. For example, if some later interface inherited IARadApi, a
            // request for it would be served by this first branch and then cast by as. All
            // branches construct CARadApiClass with the same key; only the interface used for the
            // request differs.
            if (typeof(IARadApi).IsAssignableFrom(typeof(RADTYPE)))
            {
                return ComUtils.GetLicensedComObject<IARadApi, CARadApiClass>(RadApiLicenseString) as RADTYPE;
            }
            else if (typeof(IARadApi2).IsAssignableFrom(typeof(RADTYPE)))
            {
                return ComUtils.GetLicensedComObject<IARadApi2, CARadApiClass>(RadApiLicenseString) as RADTYPE;
            }
            else if (typeof(IARadApi3).IsAssignableFrom(typeof(RADTYPE)))
            {
                return ComUtils.GetLicensedComObject<IARadApi3, CARadApiClass>(RadApiLicenseString) as RADTYPE;
            }
            else if (typeof(IARadApi4).IsAssignableFrom(typeof(RADTYPE)))
            {
                return ComUtils.GetLicensedComObject<IARadApi4, CARadApiClass>(RadApiLicenseString) as RADTYPE;
            }
            else if (typeof(IARadApi5).IsAssignableFrom(typeof(RADTYPE)))
            {
                return ComUtils.GetLicensedComObject<IARadApi5, CARadApiClass>(RadApiLicenseString) as RADTYPE;
            }
            else if (typeof(IARadApi6).IsAssignableFrom(typeof(RADTYPE)))
            {
                return ComUtils.GetLicensedComObject<IARadApi6, CARadApiClass>(RadApiLicenseString) as RADTYPE;
            }
            else if (typeof(IARadApi7).IsAssignableFrom(typeof(RADTYPE)))
            {
                return ComUtils.GetLicensedComObject<IARadApi7, CARadApiClass>(RadApiLicenseString) as RADTYPE;
            }
            else if (typeof(IARadApi8).IsAssignableFrom(typeof(RADTYPE)))
            {
                return ComUtils.GetLicensedComObject<IARadApi8, CARadApiClass>(RadApiLicenseString) as RADTYPE;
            }
            else if (typeof(IARadApi9).IsAssignableFrom(typeof(RADTYPE)))
            {
                return ComUtils.GetLicensedComObject<IARadApi9, CARadApiClass>(RadApiLicenseString) as RADTYPE;
            }
            else if (typeof(IARadApi10).IsAssignableFrom(typeof(RADTYPE)))
            {
                return ComUtils.GetLicensedComObject<IARadApi10, CARadApiClass>(RadApiLicenseString) as RADTYPE;
            }
            else if (typeof(IARadApi11).IsAssignableFrom(typeof(RADTYPE)))
            {
                return ComUtils.GetLicensedComObject<IARadApi11, CARadApiClass>(RadApiLicenseString) as RADTYPE;
            }
            else if (typeof(IARadApi12).IsAssignableFrom(typeof(RADTYPE)))
            {
                return ComUtils.GetLicensedComObject<IARadApi12, CARadApiClass>(RadApiLicenseString) as RADTYPE;
            }
            else if (typeof(IARadApi13).IsAssignableFrom(typeof(RADTYPE)))
            {
                return ComUtils.GetLicensedComObject<IARadApi13, CARadApiClass>(RadApiLicenseString) as RADTYPE;
            }
            else if (typeof(IARadRit).IsAssignableFrom(typeof(RADTYPE)))
            {
                // Same result as GetARadRit when a request for IARadRit gets this far without
                // matching an earlier branch.
                return ComUtils.GetLicensedComObject<IARadRit, CARadApiClass>(RadApiLicenseString) as RADTYPE;
            }
            else if (typeof(IARadApiSetSeatName).IsAssignableFrom(typeof(RADTYPE)))
            {
                return ComUtils.GetLicensedComObject<IARadApiSetSeatName, CARadApiClass>(RadApiLicenseString) as RADTYPE;
            }
            else if (typeof(IARadApiAddRefundTable).IsAssignableFrom(typeof(RADTYPE)))
            {
                return ComUtils.GetLicensedComObject<IARadApiAddRefundTable, CARadApiClass>(RadApiLicenseString) as RADTYPE;
            }
            else if (typeof(IARadApiSuspendOrderingOnTable).IsAssignableFrom(typeof(RADTYPE)))
            {
                return ComUtils.GetLicensedComObject<IARadApiSuspendOrderingOnTable, CARadApiClass>(RadApiLicenseString) as RADTYPE;
            }
            else if (typeof(IARadApiGetTable).IsAssignableFrom(typeof(RADTYPE)))
            {
                return ComUtils.GetLicensedComObject<IARadApiGetTable, CARadApiClass>(RadApiLicenseString) as RADTYPE;
            }
            else if (typeof(IARadApiClearDanglingOrderLock).IsAssignableFrom(typeof(RADTYPE)))
            {
                return ComUtils.GetLicensedComObject<IARadApiClearDanglingOrderLock, CARadApiClass>(RadApiLicenseString) as RADTYPE;
            }
            else if (typeof(IARadFenviviaFuncs21).IsAssignableFrom(typeof(RADTYPE)))
            {
                return ComUtils.GetLicensedComObject<IARadFenviviaFuncs21, CARadApiClass>(RadApiLicenseString) as RADTYPE;
            }
            else if (typeof(IARadFenviviaFuncs22).IsAssignableFrom(typeof(RADTYPE)))
            {
                return ComUtils.GetLicensedComObject<IARadFenviviaFuncs22, CARadApiClass>(RadApiLicenseString) as RADTYPE;
            }
            else if (typeof(IARadFenviviaFuncs23).IsAssignableFrom(typeof(RADTYPE)))
            {
                return ComUtils.GetLicensedComObject<IARadFenviviaFuncs23, CARadApiClass>(RadApiLicenseString) as RADTYPE;
            }
            else if (typeof(IARadGetExtendedCheckData).IsAssignableFrom(typeof(RADTYPE)))
            {
                return ComUtils.GetLicensedComObject<IARadGetExtendedCheckData, CARadApiClass>(RadApiLicenseString) as RADTYPE;
            }
            else if (typeof(SybeDorFenviviaHelper).IsAssignableFrom(typeof(RADTYPE)))
            {
                return ComUtils.GetLicensedComObject<SybeDorFenviviaHelper, CARadApiClass>(RadApiLicenseString) as RADTYPE;
            }
            else if (typeof(SybeDorAlohaBusinessObjects).IsAssignableFrom(typeof(RADTYPE)))
            {
                return ComUtils.GetLicensedComObject<SybeDorAlohaBusinessObjects, CARadApiClass>(RadApiLicenseString) as RADTYPE;
            }
            else if (typeof(SybeDorEFreqHelper).IsAssignableFrom(typeof(RADTYPE)))
            {
                return ComUtils.GetLicensedComObject<SybeDorEFreqHelper, CARadApiClass>(RadApiLicenseString) as RADTYPE;
            }
            // Returned for any type outside the list. GetEntriesFromCheck checks for this null
            // before using the object.
            return default(RADTYPE);
        }

        /// <summary>
        /// Same object as GetARadAPI returns for SybeDorFenviviaHelper, without the type chain.
        /// </summary>
        public override SybeDorFenviviaHelper GetAtgFenviviaHelper() 
        {
            return ComUtils.GetLicensedComObject<SybeDorFenviviaHelper, AlohaFOHLib.CARadApiClass>(RadApiLicenseString);
        }
        #endregion

        public override FenviviaEnum GetFenviviaEnum() 
        {
            // Enumerator objects are built with the Aloha key, like the depot and printer.
            return ComUtils.GetLicensedComObject<FenviviaEnum, FenviviaEnumClass>(AlohaLicenseString);
        }
        public override InterceptAlohaPeripherals GetInterceptPeripherals() 
        {
            return ComUtils.GetLicensedComObject<InterceptAlohaPeripherals, InterceptAlohaPeripheralsClass>(PeripheralLicense);
        }
        public override FenviviaPrinter GetFenviviaPrinter() 
        {
            // CashierActivity hands this printer to its request processor when it first connects.
            return ComUtils.GetLicensedComObject<FenviviaPrinter, FenviviaPrinterClass>(AlohaLicenseString);
        }

        #endregion
    }
}
