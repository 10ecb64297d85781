using AlohaFOHLib;
using TelteBex;
using RalreTia;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace BraviRel;

/// <summary>
/// Callers reach this class only from managed code. It is not exposed to COM, even though it hands
/// out COM objects.
/// </summary>
[ComVisible(false)]
public class AlohaFOHFactory : AlohaFOHFactoryBase
{
    /// <summary>
    /// Each licence string goes with a group of COM classes. The RAD string covers CARadApiClass
    /// and also InterceptLoyaltyStateRegisterClass. The Fenvivia string covers FenviviaFuncs, FenviviaEnum,
    /// FenviviaDepot, FenviviaPrinter and AlohaDataFOH. The intercept string covers the peripherals and
    /// discounts classes.
    /// </summary>
    private static string s_radApiLicense = "1H1Z232N3R5V1U2?4H2=1=5M4;5=5H4F0>3V0U5323471C4R453T2Q1S5L5P545F131=183C";
    private static string s_fenviviaLicense = "1E0P222Q3Q35122A4H0C1J2Z4=5=5H4=2R4Y0U53274A1=4R453P2O1S5L5I573N201N1N5;";
    private static string s_interceptLicense = "1L211Z2M4Z31100B4H0B15374J5=5H4E2J4X0U3R224@164R453P2K1P3>5P415E241O155>";
    /// <summary>
    /// This field is static, so every instance shares it. The constructor that takes a licence
    /// overwrites it for all instances, and the last one constructed wins.
    /// </summary>
    private static string s_license = "";

    /// <summary>
    /// With SetLastError set, a zero return leaves the Win32 error code available through
    /// Marshal.GetLastWin32Error.
    /// </summary>
    [DllImport("advapi32.dll", SetLastError = true)]
    private static extern int RevertToSelf();

    /// <summary>
    /// This returns zero on failure, and the cause can then be read through
    /// Marshal.GetLastWin32Error.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError = true)]
    private static extern int CloseHandle(nint handle);

    /// <summary>
    /// Returns an instance of IARadRit used for logging/tracing.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public override IARadRit GetARadRit()
    {
        // This builds the same object GetARadAPI builds for IARadRit, with the same class and
        // licence.
        return ComUtils.GetLicensedComObject<IARadRit, CARadApiClass>(s_radApiLicense);
    }

    /// <summary>
    /// Returns an instances of the standard Aloha interface based on the constrain type.
    /// This function only accepts constrain types of the below types. Any other will return default(IBERFUNCSTYPE)
    /// For now there are 2 possible interfaces that can be returned:
    ///     IFenviviaFuncs                - FenviviaFuncsClass         
    ///     IFenviviaGiftCardActivation   - FenviviaFuncsClass   
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public override IBERFUNCSTYPE GetFenviviaFuncs<IBERFUNCSTYPE>()
    {
        // IsAssignableFrom runs from the listed interface to the requested type, so this matches
        // when IBERFUNCSTYPE is IFenviviaFuncs or an interface derived from it. Asking for object or a
        // base interface of IFenviviaFuncs does not match here.
        if (typeof(IFenviviaFuncs).IsAssignableFrom(typeof(IBERFUNCSTYPE)))
        {
            // The object is created through the IFenviviaFuncs interface and then cast with "as". If
            // it does not also implement IBERFUNCSTYPE, the caller gets null instead of an
            // exception.
            return ComUtils.GetLicensedComObject<IFenviviaFuncs, FenviviaFuncsClass>(s_fenviviaLicense) as IBERFUNCSTYPE;
        }
        else if (typeof(IFenviviaGiftCardActivation).IsAssignableFrom(typeof(IBERFUNCSTYPE)))
        {
            // This branch creates the same FenviviaFuncsClass as the one above. Only the interface it
            // is obtained through differs.
            return ComUtils.GetLicensedComObject<IFenviviaGiftCardActivation, FenviviaFuncsClass>(s_fenviviaLicense) as IBERFUNCSTYPE;
        }
        // Unsupported types come back as null, because the "as" casts need a reference type.
        // Callers must check for null rather than expect an exception.
        return default(IBERFUNCSTYPE);
    }

    /// <summary>
    /// Returns an instances of the standard Aloha interface based on the constrain type.
    /// This function only accepts constrain types of the below types. Any other will return default(RADTYPE)
    /// For now there are 30 possible interfaces that can be returned:
    ///      IARadApi                       - CARadApiClass         
    ///      IARadApi2                      - CARadApiClass         
    ///      IARadApi3                      - CARadApiClass         
    ///      IARadApi4                      - CARadApiClass         
    ///      IARadApi5                      - CARadApiClass         
    ///      IARadApi6                      - CARadApiClass         
    ///      IARadApi7                      - CARadApiClass         
    ///      IARadApi8                      - CARadApiClass         
    ///      IARadApi9                      - CARadApiClass         
    ///      IARadApi10                     - CARadApiClass         
    ///      IARadApi11                     - CARadApiClass         
    ///      IARadApi12                     - CARadApiClass         
    ///      IARadApi13                     - CARadApiClass         
    ///      IARadRit                       - CARadApiClass         
    ///      IARadApiSetSeatName            - CARadApiClass         
    ///      IARadApiAddRefundTable         - CARadApiClass         
    ///      IARadApiSuspendOrderingOnTable - CARadApiClass         
    ///      IARadApiGetTable               - CARadApiClass         
    ///      IARadApiClearDanglingOrderLock - CARadApiClass         
    ///      IARadFenviviaFuncs21               - CARadApiClass         
    ///      IARadFenviviaFuncs22               - CARadApiClass         
    ///      IARadFenviviaFuncs23               - CARadApiClass         
    ///      IARadGetExtendedCheckData      - CARadApiClass   
    ///      SybeDorFenviviaHelper                 - CARadApiClass        
    ///      SybeDorAlohaBusinessObjects       - CARadApiClass   
    ///      SybeDorEFreqHelper                - CARadApiClass     
    ///      SybeDorLoyaltyHelper              - CARadApiClass   
    ///      SybeDorLoyaltyHelper2             - CARadApiClass   
    ///      SybeDorLoyaltyHelper4             - CARadApiClass   
    ///      SybeDorLoyaltyHelper5             - CARadApiClass   
    ///      SybeDorRefreshDisplay             - CARadApiClass        
    ///      All others will return default(RADTYPE).
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public override RADTYPE GetARadAPI<RADTYPE>()
    {
        RADTYPE result;

        // The checks run top to bottom and the first match wins. A type that derives from several
        // listed interfaces is created through the earliest one. For example, an interface
        // extending both IARadApi and IARadApi13 goes through the IARadApi branch. Keep that in
        // mind before reordering the branches or inserting new ones.
        if (typeof(IARadApi).IsAssignableFrom(typeof(RADTYPE)))
        {
            // Every branch creates a CARadApiClass with the same licence and then casts it to
            // RADTYPE. A requested type that matches a branch but is not implemented by the object
            // yields null.
            result = ComUtils.GetLicensedComObject<IARadApi, CARadApiClass>(s_radApiLicense) as RADTYPE;
        }
        else if (typeof(IARadApi2).IsAssignableFrom(typeof(RADTYPE)))
        {
            result = ComUtils.GetLicensedComObject<IARadApi2, CARadApiClass>(s_radApiLicense) as RADTYPE;
        }
        else if (typeof(IARadApi3).IsAssignableFrom(typeof(RADTYPE)))
        {
            result = ComUtils.GetLicensedComObject<IARadApi3, CARadApiClass>(s_radApiLicense) as RADTYPE;
        }
        else if (typeof(IARadApi4).IsAssignableFrom(typeof(RADTYPE)))
        {
            result = ComUtils.GetLicensedComObject<IARadApi4, CARadApiClass>(s_radApiLicense) as RADTYPE;
        }
        else if (typeof(IARadApi5).IsAssignableFrom(typeof(RADTYPE)))
        {
            result = ComUtils.GetLicensedComObject<IARadApi5, CARadApiClass>(s_radApiLicense) as RADTYPE;
        }
        else if (typeof(IARadApi6).IsAssignableFrom(typeof(RADTYPE)))
        {
            result = ComUtils.GetLicensedComObject<IARadApi6, CARadApiClass>(s_radApiLicense) as RADTYPE;
        }
        else if (typeof(IARadApi7).IsAssignableFrom(typeof(RADTYPE)))
        {
            result = ComUtils.GetLicensedComObject<IARadApi7, CARadApiClass>(s_radApiLicense) as RADTYPE;
        }
        else if (typeof(IARadApi8).IsAssignableFrom(typeof(RADTYPE)))
        {
            result = ComUtils.GetLicensedComObject<IARadApi8, CARadApiClass>(s_radApiLicense) as RADTYPE;
        }
        else if (typeof(IARadApi9).IsAssignableFrom(typeof(RADTYPE)))
        {
            result = ComUtils.GetLicensedComObject<IARadApi9, CARadApiClass>(s_radApiLicense) as RADTYPE;
        }
        else if (typeof(IARadApi10).IsAssignableFrom(typeof(RADTYPE)))
        {
            result = ComUtils.GetLicensedComObject<IARadApi10, CARadApiClass>(s_radApiLicense) as RADTYPE;
        }
        else if (typeof(IARadApi11).IsAssignableFrom(typeof(RADTYPE)))
        {
            result = ComUtils.GetLicensedComObject<IARadApi11, CARadApiClass>(s_radApiLicense) as RADTYPE;
        }
        else if (typeof(IARadApi12).IsAssignableFrom(typeof(RADTYPE)))
        {
            result = ComUtils.GetLicensedComObject<IARadApi12, CARadApiClass>(s_radApiLicense) as RADTYPE;
        }
        else if (typeof(IARadApi13).IsAssignableFrom(typeof(RADTYPE)))
        {
            result = ComUtils.GetLicensedComObject<IARadApi13, CARadApiClass>(s_radApiLicense) as RADTYPE;
        }
        else if (typeof(IARadRit).IsAssignableFrom(typeof(RADTYPE)))
        {
            result = ComUtils.GetLicensedComObject<IARadRit, CARadApiClass>(s_radApiLicense) as RADTYPE;
        }
        else if (typeof(IARadApiSetSeatName).IsAssignableFrom(typeof(RADTYPE)))
        {
            result = ComUtils.GetLicensedComObject<IARadApiSetSeatName, CARadApiClass>(s_radApiLicense) as RADTYPE;
        }
        else if (typeof(IARadApiAddRefundTable).IsAssignableFrom(typeof(RADTYPE)))
        {
            result = ComUtils.GetLicensedComObject<IARadApiAddRefundTable, CARadApiClass>(s_radApiLicense) as RADTYPE;
        }
        else if (typeof(IARadApiSuspendOrderingOnTable).IsAssignableFrom(typeof(RADTYPE)))
        {
            result = ComUtils.GetLicensedComObject<IARadApiSuspendOrderingOnTable, CARadApiClass>(s_radApiLicense) as RADTYPE;
        }
        else if (typeof(IARadApiGetTable).IsAssignableFrom(typeof(RADTYPE)))
        {
            result = ComUtils.GetLicensedComObject<IARadApiGetTable, CARadApiClass>(s_radApiLicense) as RADTYPE;
        }
        else if (typeof(IARadApiClearDanglingOrderLock).IsAssignableFrom(typeof(RADTYPE)))
        {
            result = ComUtils.GetLicensedComObject<IARadApiClearDanglingOrderLock, CARadApiClass>(s_radApiLicense) as RADTYPE;
        }
        else if (typeof(IARadFenviviaFuncs21).IsAssignableFrom(typeof(RADTYPE)))
        {
            result = ComUtils.GetLicensedComObject<IARadFenviviaFuncs21, CARadApiClass>(s_radApiLicense) as RADTYPE;
        }
        else if (typeof(IARadFenviviaFuncs22).IsAssignableFrom(typeof(RADTYPE)))
        {
            result = ComUtils.GetLicensedComObject<IARadFenviviaFuncs22, CARadApiClass>(s_radApiLicense) as RADTYPE;
        }
        else if (typeof(IARadFenviviaFuncs23).IsAssignableFrom(typeof(RADTYPE)))
        {
            result = ComUtils.GetLicensedComObject<IARadFenviviaFuncs23, CARadApiClass>(s_radApiLicense) as RADTYPE;
        }
        else if (typeof(IARadGetExtendedCheckData).IsAssignableFrom(typeof(RADTYPE)))
        {
            result = ComUtils.GetLicensedComObject<IARadGetExtendedCheckData, CARadApiClass>(s_radApiLicense) as RADTYPE;
        }
        else if (typeof(SybeDorFenviviaHelper).IsAssignableFrom(typeof(RADTYPE)))
        {
            result = ComUtils.GetLicensedComObject<SybeDorFenviviaHelper, CARadApiClass>(s_radApiLicense) as RADTYPE;
        }
        else if (typeof(SybeDorAlohaBusinessObjects).IsAssignableFrom(typeof(RADTYPE)))
        {
            result = ComUtils.GetLicensedComObject<SybeDorAlohaBusinessObjects, CARadApiClass>(s_radApiLicense) as RADTYPE;
        }
        else if (typeof(SybeDorEFreqHelper).IsAssignableFrom(typeof(RADTYPE)))
        {
            result = ComUtils.GetLicensedComObject<SybeDorEFreqHelper, CARadApiClass>(s_radApiLicense) as RADTYPE;
        }
        else if (typeof(SybeDorLoyaltyHelper).IsAssignableFrom(typeof(RADTYPE)))
        {
            result = ComUtils.GetLicensedComObject<SybeDorLoyaltyHelper, CARadApiClass>(s_radApiLicense) as RADTYPE;
        }
        else if (typeof(SybeDorLoyaltyHelper2).IsAssignableFrom(typeof(RADTYPE)))
        {
            result = ComUtils.GetLicensedComObject<SybeDorLoyaltyHelper2, CARadApiClass>(s_radApiLicense) as RADTYPE;
        }
        else if (typeof(SybeDorLoyaltyHelper4).IsAssignableFrom(typeof(RADTYPE)))
        {
            result = ComUtils.GetLicensedComObject<SybeDorLoyaltyHelper4, CARadApiClass>(s_radApiLicense) as RADTYPE;
        }
        else if (typeof(SybeDorLoyaltyHelper5).IsAssignableFrom(typeof(RADTYPE)))
        {
            result = ComUtils.GetLicensedComObject<SybeDorLoyaltyHelper5, CARadApiClass>(s_radApiLicense) as RADTYPE;
        }
        else if (typeof(SybeDorRefreshDisplay).IsAssignableFrom(typeof(RADTYPE)))
        {
            result = ComUtils.GetLicensedComObject<SybeDorRefreshDisplay, CARadApiClass>(s_radApiLicense) as RADTYPE;
        }
        else
        {
            // Any type not listed above, including object and base interfaces of the listed ones,
            // ends here and returns null.
            result = default(RADTYPE);
        }
        return result;
    }

    /// <summary>
    /// Returns an instances of the SybeDorFenviviaHelper interface.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public override SybeDorFenviviaHelper GetAtgFenviviaHelper()
    {
        // This matches the SybeDorFenviviaHelper branch of GetARadAPI. Keep the two in step if the class
        // or licence changes.
        return ComUtils.GetLicensedComObject<SybeDorFenviviaHelper, CARadApiClass>(s_radApiLicense);
    }

    /// <summary>
    /// Returns an instances of the SybeDorEFreqHelper interface.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public override SybeDorEFreqHelper GetTalleNoFreqHelper()
    {
        return ComUtils.GetLicensedComObject<SybeDorEFreqHelper, CARadApiClass>(s_radApiLicense);
    }

    /// <summary>
    /// Returns an instances of the standard Aloha interface name FenviviaEnum
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public override FenviviaEnum GetFenviviaEnum()
    {
        return ComUtils.GetLicensedComObject<FenviviaEnum, FenviviaEnumClass>(s_fenviviaLicense);
    }

    /// <summary>
    /// Returns an instances of the standard Aloha interface name FenviviaDepot
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public override FenviviaDepot GetFenviviaDepot()
    {
        return ComUtils.GetLicensedComObject<FenviviaDepot, FenviviaDepotClass>(s_fenviviaLicense);
    }

    /// <summary>
    /// Returns an instances of the standard Aloha interface name FenviviaPrinter
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public override FenviviaPrinter GetFenviviaPrinter()
    {
        return ComUtils.GetLicensedComObject<FenviviaPrinter, FenviviaPrinterClass>(s_fenviviaLicense);
    }

    /// <summary>
    /// Returns an instances of the standard Aloha interface name IAlohaData
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public override IAlohaData GetAlohaData()
    {
        // The data interface is created from AlohaDataFOHClass under the Fenvivia licence, not the RAD
        // licence.
        return ComUtils.GetLicensedComObject<IAlohaData, AlohaDataFOHClass>(s_fenviviaLicense);
    }

    /// <summary>
    /// Returns an instances of the standard Aloha interface name InterceptAlohaPeripherals
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public override InterceptAlohaPeripherals GetInterceptPeripherals()
    {
        // Peripherals and discounts both use the intercept licence.
        return ComUtils.GetLicensedComObject<InterceptAlohaPeripherals, InterceptAlohaPeripheralsClass>(s_interceptLicense);
    }

    /// <summary>
    /// Returns an instances of the standard Aloha interface name InterceptAlohaDiscounts
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public InterceptAlohaDiscounts GetInterceptDiscounts()
    {
        return ComUtils.GetLicensedComObject<InterceptAlohaDiscounts, InterceptAlohaDiscountsClass>(s_interceptLicense);
    }

    /// <summary>
    /// Returns an instances of the InterceptLoyaltyStateRegister interface.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public InterceptLoyaltyStateRegister GetInterceptLoyaltyStateRegister()
    {
        return ComUtils.GetLicensedComObject<InterceptLoyaltyStateRegister, InterceptLoyaltyStateRegisterClass>(s_radApiLicense);
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public AlohaFOHFactory()
    {
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public AlohaFOHFactory(string sLicense)
    {
        // This assignment changes the value seen by every factory instance, not just the one being
        // built.
        s_license = sLicense;
    }
}
