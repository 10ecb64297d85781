using SybeDorEnterpriseLoyaltyClient;
using System;
using System.Linq;
using RalreTia;
using AlohaFOHLib;
using TelteBex;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Reflection;

namespace SybeDorEnterpriseLoyaltyClient
{
    /// <summary>
    /// Hidden from COM so that only .NET callers see this failure type.
    /// </summary>
    [ComVisible(false)]
    public class AlohaFOHFactoryClassNotAddedYetException : Exception
    {
        public AlohaFOHFactoryClassNotAddedYetException(string s) : base(s) { }
    }

    // Aloha FOH apis are in a unique dll (AtgAlohaAPI.dll instead of AtgIfc.dll). Accordingly, there are some calls that need to be overridden to use the alternative dll
    [ComVisible(false)]
    public class AlohaFOHFactory : AlohaFOHFactoryBase
    {
        #region Static Data
        // Classes
        private static readonly string RAD_CLASS_ID = "1H1Z232N3R5V1U2?4H2=1=5M4;5=5H4F0>3V0U5323471C4R453T2Q1S5L5P545F131=183C";
        private static readonly string FENVIVIA_CLASS_ID = "1E0P222Q3Q35122A4H0C1J2Z4=5=5H4=2R4Y0U53274A1=4R453P2O1S5L5I573N201N1N5;";
        
        // PlugInFramework Intercept Classes
        private static readonly string INTERCEPT_CLASS_ID = "1L211Z2M4Z31100B4H0B15374J5=5H4E2J4X0U3R224@164R453P2K1P3>5P415E241O155>";

        private static string sLicense = "";

        #endregion Static Data

        #region Virtual Method Implementations
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public override IARadRit GetARadRit()
        {
            return ComUtils.GetLicensedComObject<IARadRit, CARadApiClass>(RAD_CLASS_ID);
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public override IBERFUNCSTYPE GetFenviviaFuncs<IBERFUNCSTYPE>()
        {
            // IFenviviaFuncs is checked first, so a type assignable to both interfaces is built
            // through IFenviviaFuncs.
            if (typeof(IFenviviaFuncs).IsAssignableFrom(typeof(IBERFUNCSTYPE)))
            {
                return ComUtils.GetLicensedComObject<IFenviviaFuncs, FenviviaFuncsClass>(FENVIVIA_CLASS_ID) as IBERFUNCSTYPE;
            }
            else if (typeof(IFenviviaGiftCardActivation).IsAssignableFrom(typeof(IBERFUNCSTYPE)))
            {
                return ComUtils.GetLicensedComObject<IFenviviaGiftCardActivation, FenviviaFuncsClass>(FENVIVIA_CLASS_ID) as IBERFUNCSTYPE;
            }

            // Any other IBERFUNCSTYPE yields null instead of throwing, so callers must check the
            // result.
            return null;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public override RADTYPE GetARadAPI<RADTYPE>()
        {
            // Candidates are every interface CARadApiClass implements, tried in the order
            // reflection returns them; the first one yielding a non-null result wins.
            var Interfaces =  typeof(CARadApiClass).GetInterfaces();

            foreach (var i in Interfaces)
            {
                // A match means RADTYPE is that interface or derives from it, so the object built
                // for it can be returned as RADTYPE.
                if (i.IsAssignableFrom(typeof(RADTYPE)))
                {
                    // need to set the concrete type when we do the ComUtils call so that we can
                    // get back our interface from the typing. Otherwise we get back null.
                    var method = typeof(ComUtils).GetMethod("GetLicensedComObject").MakeGenericMethod(
                        i, typeof(CARadApiClass));

                    // The generic method is closed over the matched interface at runtime, so any
                    // interface the class implements works without a typed override per interface.
                    var result = (RADTYPE)method.Invoke(null, new object[] { RAD_CLASS_ID });
                    if (result != null)
                        return result;

                }
            }

            // Reached only when no interface of CARadApiClass accepts RADTYPE, or every matching
            // call returned null; callers get an exception here rather than null, unlike
            // GetFenviviaFuncs.
            throw new AlohaFOHFactoryClassNotAddedYetException(String.Format("Could not find type {0}",typeof(RADTYPE)));
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public override SybeDorFenviviaHelper GetAtgFenviviaHelper()
        {
            return ComUtils.GetLicensedComObject<SybeDorFenviviaHelper, CARadApiClass>(RAD_CLASS_ID);
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public override FenviviaEnum GetFenviviaEnum()
        {
            return ComUtils.GetLicensedComObject<FenviviaEnum, FenviviaEnumClass>(FENVIVIA_CLASS_ID);
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public override FenviviaDepot GetFenviviaDepot()
        {
            return ComUtils.GetLicensedComObject<FenviviaDepot, FenviviaDepotClass>(FENVIVIA_CLASS_ID);
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public override FenviviaPrinter GetFenviviaPrinter()
        {
            return ComUtils.GetLicensedComObject<FenviviaPrinter, FenviviaPrinterClass>(FENVIVIA_CLASS_ID);
        }

        #region PlugInFramework Intercepts
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public override InterceptAlohaPeripherals GetInterceptPeripherals()
        {
            return ComUtils.GetLicensedComObject<InterceptAlohaPeripherals, InterceptAlohaPeripheralsClass>(INTERCEPT_CLASS_ID);
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public InterceptAlohaDiscounts GetInterceptDiscounts()
        {
            return ComUtils.GetLicensedComObject<InterceptAlohaDiscounts, InterceptAlohaDiscountsClass>(INTERCEPT_CLASS_ID);
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public InterceptLoyaltyStateRegister GetInterceptLoyaltyStateRegister()
        {
            // This intercept is licensed under the RAD class id, not the intercept id used by the
            // other intercepts.
            return ComUtils.GetLicensedComObject<InterceptLoyaltyStateRegister, InterceptLoyaltyStateRegisterClass>(RAD_CLASS_ID);
        }
        #endregion

        #endregion Virtual Method Implementations

        #region Constructors
        /// <summary>
        /// This default constructor is necessary for creating objects via the stack
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public AlohaFOHFactory()
        {
            return;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public AlohaFOHFactory(String sLicense)
        {
            // Stored in a static field, so each construction with a license replaces it for every
            // instance; the parameterless constructor leaves it unchanged.
            AlohaFOHFactory.sLicense = sLicense;
        }
        #endregion Constructors
    }
}
