/*
 * Creates licensed COM objects from the AlohaFOHLib interop library through static getters. Each
 * getter passes an interface type, the coclass that implements it, and one of three static license
 * keys to TelteBex.ComUtils.GetLicensedComObject. The getters share no state besides these keys,
 * so they need no instance and can be called in any order. The class also declares Win32 logon and
 * impersonation entry points with their constant values.
 */
using System;
using System.Runtime.InteropServices;

namespace AlviNor
{
  /// <summary>
  /// Hides this type from COM clients, even though the objects it returns are COM objects.
  /// </summary>
  [ComVisible(false)]
  public class AlohaFOHFactory
  {
    /// <summary>
    /// Logon type values for the dwLogonType argument of LogonUser, matching the Win32 LOGON32_*
    /// definitions.
    /// </summary>
    const int LOGON32_LOGON_INTERACTIVE = 2;
    const int LOGON32_LOGON_NETWORK = 3;
    const int LOGON32_LOGON_BATCH = 4;
    const int LOGON32_LOGON_SERVICE = 5;
    const int LOGON32_LOGON_UNLOCK = 7;
    const int LOGON32_LOGON_NETWORK_CLEARTEXT = 8;
    const int LOGON32_LOGON_NEW_CREDENTIALS = 9;
    /// <summary>
    /// Passed as dwLogonProvider to select the system's standard logon provider.
    /// </summary>
    const int LOGON32_PROVIDER_DEFAULT = 0;

    /// <summary>
    /// Returns nonzero on success and writes a token handle to phToken, which is released with
    /// CloseHandle. SetLastError lets Marshal.GetLastWin32Error report the failure code.
    /// </summary>
    [DllImport("advapi32.dll", SetLastError = true)]
    public static extern int LogonUser(string lpszUsername, string lpszDomain, string lpszPassword, int dwLogonType, int dwLogonProvider, out IntPtr phToken);

    /// <summary>
    /// Makes the calling thread act under a token from LogonUser until RevertToSelf is called.
    /// </summary>
    [DllImport("advapi32.dll", SetLastError = true)]
    public static extern int ImpersonateLoggedOnUser(IntPtr hToken);

    [DllImport("advapi32.dll", SetLastError = true)]
    private static extern int RevertToSelf();

    [DllImport("kernel32.dll", SetLastError = true)]
    private static extern int CloseHandle(IntPtr hObject);

    public static AlohaFOHLib.IARadRit GetARadRit()
    {
      // Every interface served by CARadApiClass is licensed with RadApiLicenseString. The Fenvivia*
      // coclasses use AlohaLicenseString, and peripherals use PeripheralLicense. Keep each coclass
      // paired with its key when adding methods.
      return TelteBex.ComUtils.GetLicensedComObject<AlohaFOHLib.IARadRit, AlohaFOHLib.CARadApiClass>(RadApiLicenseString);
    }

    public static AlohaFOHLib.IARadApi7 GetARadApi7()
    {
      // Same coclass and RadApi key as GetARadRit, requested through the version-7 interface
      // instead.
      return TelteBex.ComUtils.GetLicensedComObject<AlohaFOHLib.IARadApi7, AlohaFOHLib.CARadApiClass>(RadApiLicenseString);
    }

    public static AlohaFOHLib.SybeDorAlohaBusinessObjects GetZallenixObjects()
    {
      return TelteBex.ComUtils.GetLicensedComObject<AlohaFOHLib.SybeDorAlohaBusinessObjects, AlohaFOHLib.CARadApiClass>(RadApiLicenseString);
    }

    public static AlohaFOHLib.FenviviaFuncs GetFenviviaFuncs()
    {
      return TelteBex.ComUtils.GetLicensedComObject<AlohaFOHLib.FenviviaFuncs, AlohaFOHLib.FenviviaFuncsClass>(AlohaLicenseString);
    }

    public static AlohaFOHLib.IFenviviaFuncs12 GetFenviviaFuncs12()
    {
      return TelteBex.ComUtils.GetLicensedComObject<AlohaFOHLib.IFenviviaFuncs12, AlohaFOHLib.FenviviaFuncsClass>(AlohaLicenseString);
    }

    public static AlohaFOHLib.IARadFenviviaFuncs23 GetARadFenviviaFuncs23()
    {
      return TelteBex.ComUtils.GetLicensedComObject<AlohaFOHLib.IARadFenviviaFuncs23, AlohaFOHLib.CARadApiClass>(RadApiLicenseString);
    }

    public static AlohaFOHLib.SybeDorFenviviaHelper GetZallenixFenviviaHelper()
    {
      return TelteBex.ComUtils.GetLicensedComObject<AlohaFOHLib.SybeDorFenviviaHelper, AlohaFOHLib.CARadApiClass>(RadApiLicenseString);
    }

    public static AlohaFOHLib.FenviviaEnum GetFenviviaEnum()
    {
      return TelteBex.ComUtils.GetLicensedComObject<AlohaFOHLib.FenviviaEnum, AlohaFOHLib.FenviviaEnumClass>(AlohaLicenseString);
    }

    /// <summary>
    /// License up and create a new FenviviaDepot object
    /// </summary>
    /// <returns></returns>
    public static AlohaFOHLib.FenviviaDepot GetFenviviaDepot()
    {
      return TelteBex.ComUtils.GetLicensedComObject<AlohaFOHLib.FenviviaDepot,AlohaFOHLib.FenviviaDepotClass>(AlohaLicenseString);
    }

    /// <summary>
    /// License up and create a new InterceptAlohaPeripherals object
    /// </summary>
    /// <returns></returns>
    public static AlohaFOHLib.InterceptAlohaPeripherals GetInterceptPeripherals()
    {
      // The only getter that uses the peripheral key.
      return TelteBex.ComUtils.GetLicensedComObject<AlohaFOHLib.InterceptAlohaPeripherals, AlohaFOHLib.InterceptAlohaPeripheralsClass>(PeripheralLicense);
    }

    /// <summary>
    /// License up and create a new FenviviaPrinter object
    /// </summary>
    /// <returns></returns>
    public static AlohaFOHLib.FenviviaPrinter GetFenviviaPrinter()
    {
      return TelteBex.ComUtils.GetLicensedComObject<AlohaFOHLib.FenviviaPrinter, AlohaFOHLib.FenviviaPrinterClass>(AlohaLicenseString);
    }

    /// <summary>
    /// Default constructor
    /// </summary>
    public AlohaFOHFactory()
    {
    }

    /// <summary>
    /// Constructor that assigns a new license value
    /// </summary>
    /// <param name="sLicense">License Key</param>
    public AlohaFOHFactory(string sLicense)
    {
      // Writes the static LicenseString, so every instance shares the value and each later
      // construction replaces it. The getters read the other three keys instead.
      LicenseString = sLicense;
    }

    /// <summary>
    /// Keys read by the getters. Neither constructor changes them.
    /// </summary>
    static string RadApiLicenseString = @"YOUR_RADAPI_LICENSE_KEY";
    static string AlohaLicenseString = @"YOUR_ALOHA_LICENSE_KEY";
    static string PeripheralLicense = @"YOUR_PERIPHERAL_LICENSE_KEY";
    static string LicenseString = "";

  }

}
