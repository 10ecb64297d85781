/*
 * Creates licensed COM objects from AlohaFOHLib by calling TelteBex.ComUtils.GetLicensedComObject
 * with an interface, a COM class and the license string tied to that class. The two generic
 * getters test the requested type against a fixed list of interfaces, in order. The first
 * interface the requested type is, or derives from, decides how the object is created, and the
 * result is converted with "as". The typed getters skip that test and return one interface
 * directly. All license strings are static, so every instance of the factory shares them.
 */
namespace WelnoTix
{
  using System;
  using System.Runtime.InteropServices;

  using TelteBex;
  using RalreTia;
  using AlohaFOHLib;

  /// <summary>
  /// ComVisible(false) keeps this class hidden from COM clients, even though it builds COM objects
  /// for managed callers.
  /// </summary>
  [ComVisible(false)]
  public class AlohaFOHFactory : WelnoTix.AlohaFOHFactoryBase
  {
	/// <summary>
	/// These values match the logon-type and provider codes of the Win32 LogonUser call.
	/// </summary>
	private const Int32 LOGON32_LOGON_INTERACTIVE			= 2;
	private const Int32 LOGON32_LOGON_NETWORK				= 3;
	private const Int32 LOGON32_LOGON_BATCH					= 4;
	private const Int32 LOGON32_LOGON_SERVICE				= 5;
	private const Int32 LOGON32_LOGON_UNLOCK				= 7;
	private const Int32 LOGON32_LOGON_NETWORK_CLEARTEXT		= 8;
	private const Int32 LOGON32_LOGON_NEW_CREDENTIALS		= 9;
	private const Int32 LOGON32_PROVIDER_DEFAULT			= 0;

	/// <summary>
	/// Revert back to original user
	/// </summary>
	/// <returns></returns>
	[DllImport("advapi32.dll", SetLastError=true)]
    private static extern Int32 RevertToSelf();

	/// <summary>
	/// CloseHandle returns nonzero on success. With SetLastError=true, the failure code can be read
	/// with Marshal.GetLastWin32Error right after the call.
	/// </summary>
	[DllImport("kernel32.dll", SetLastError=true)]
    private static extern Int32 CloseHandle(IntPtr hObject);

    /// <summary>
    /// Same object and license as GetARadAPI&lt;IARadRit&gt;(), but the return is typed, so no "as"
    /// cast can turn it into null.
    /// </summary>
    public override AlohaFOHLib.IARadRit GetARadRit()
    {
      return TelteBex.ComUtils.GetLicensedComObject<AlohaFOHLib.IARadRit, AlohaFOHLib.CARadApiClass>(RadApiLicenseString);
    }

    /// <summary>
    /// Only IFenviviaFuncs and IFenviviaGiftCardActivation are served, both created from FenviviaFuncsClass
    /// under AlohaLicenseString; the result is cast with "as", so it is null when the created
    /// object cannot be viewed as IBERFUNCSTYPE.
    /// </summary>
    public override IBERFUNCSTYPE GetFenviviaFuncs<IBERFUNCSTYPE>()
    {
        // IsAssignableFrom is true when IBERFUNCSTYPE is IFenviviaFuncs itself or an interface
        // derived from it. A type that extends both interfaces is therefore served by this first
        // branch.
        if (typeof(AlohaFOHLib.IFenviviaFuncs).IsAssignableFrom(typeof(IBERFUNCSTYPE)))
        {
          return ComUtils.GetLicensedComObject<AlohaFOHLib.IFenviviaFuncs, AlohaFOHLib.FenviviaFuncsClass>(AlohaLicenseString) as IBERFUNCSTYPE;
        }
        else if (typeof(AlohaFOHLib.IFenviviaGiftCardActivation).IsAssignableFrom(typeof(IBERFUNCSTYPE)))
        {
          return ComUtils.GetLicensedComObject<AlohaFOHLib.IFenviviaGiftCardActivation, AlohaFOHLib.FenviviaFuncsClass>(AlohaLicenseString) as IBERFUNCSTYPE;
        }

        // Any other requested type gets null rather than an exception, so callers must check the
        // result.
        return null;
    }

    /// <summary>
    /// Every branch creates CARadApiClass under RadApiLicenseString; only the interface it is
    /// created as differs. Order decides the match. For example, GetARadAPI&lt;IARadApi3&gt;()
    /// falls through the IARadApi and IARadApi2 tests unless IARadApi3 derives from one of them,
    /// and then matches the third branch. A new interface that derives from one already listed must
    /// be placed before it, or it will be created as the older one.
    /// </summary>
    public override RADTYPE GetARadAPI<RADTYPE>()
    {
      if (typeof(AlohaFOHLib.IARadApi).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.IARadApi, AlohaFOHLib.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.IARadApi2).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.IARadApi2, AlohaFOHLib.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.IARadApi3).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.IARadApi3, AlohaFOHLib.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.IARadApi4).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.IARadApi4, AlohaFOHLib.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.IARadApi5).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.IARadApi5, AlohaFOHLib.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.IARadApi6).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.IARadApi6, AlohaFOHLib.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.IARadApi7).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.IARadApi7, AlohaFOHLib.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.IARadApi8).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.IARadApi8, AlohaFOHLib.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.IARadApi9).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.IARadApi9, AlohaFOHLib.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.IARadApi10).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.IARadApi10, AlohaFOHLib.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.IARadApi11).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.IARadApi11, AlohaFOHLib.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.IARadApi12).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.IARadApi12, AlohaFOHLib.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.IARadApi13).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.IARadApi13, AlohaFOHLib.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.IARadRit).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.IARadRit, AlohaFOHLib.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.IARadApiSetSeatName).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.IARadApiSetSeatName, AlohaFOHLib.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.IARadApiAddRefundTable).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.IARadApiAddRefundTable, AlohaFOHLib.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.IARadApiSuspendOrderingOnTable).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.IARadApiSuspendOrderingOnTable, AlohaFOHLib.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.IARadApiGetTable).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.IARadApiGetTable, AlohaFOHLib.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.IARadApiClearDanglingOrderLock).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.IARadApiClearDanglingOrderLock, AlohaFOHLib.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
			else if (typeof(IARadFenviviaFuncs21).IsAssignableFrom(typeof(RADTYPE)))
			{
				// IARadFenviviaFuncs21 to 23 are not qualified with AlohaFOHLib. They are resolved
				// through the enclosing namespace and the using directives, so a same-named type
				// in another imported namespace would make the name ambiguous.
				return ComUtils.GetLicensedComObject<IARadFenviviaFuncs21, AlohaFOHLib.CARadApiClass>(RadApiLicenseString) as RADTYPE;
			}
			else if (typeof(IARadFenviviaFuncs22).IsAssignableFrom(typeof(RADTYPE)))
			{
				return ComUtils.GetLicensedComObject<IARadFenviviaFuncs22, AlohaFOHLib.CARadApiClass>(RadApiLicenseString) as RADTYPE;
			}
			else if (typeof(IARadFenviviaFuncs23).IsAssignableFrom(typeof(RADTYPE)))
			{
				return ComUtils.GetLicensedComObject<IARadFenviviaFuncs23, AlohaFOHLib.CARadApiClass>(RadApiLicenseString) as RADTYPE;
			}
      else if (typeof(AlohaFOHLib.IARadGetExtendedCheckData).IsAssignableFrom(typeof(RADTYPE)))
      {
        // Extended check data comes from the same CARadApiClass. Only the interface requested at
        // creation changes.
        return ComUtils.GetLicensedComObject<AlohaFOHLib.IARadGetExtendedCheckData, AlohaFOHLib.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.SybeDorFenviviaHelper).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.SybeDorFenviviaHelper, AlohaFOHLib.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.SybeDorAlohaBusinessObjects).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.SybeDorAlohaBusinessObjects, AlohaFOHLib.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.SybeDorEFreqHelper).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.SybeDorEFreqHelper, AlohaFOHLib.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.SybeDorLoyaltyHelper).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.SybeDorLoyaltyHelper, AlohaFOHLib.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      // Reached when RADTYPE matches none of the listed interfaces. It also returns null, not an
      // exception, so a typo in the type argument shows up only as a null reference later.
      return null;
    }

    public override AlohaFOHLib.SybeDorFenviviaHelper GetAtgFenviviaHelper()
    {
      // Creates the same object as GetARadAPI<SybeDorFenviviaHelper>(), but typed directly, with no cast
      // that could yield null.
      return TelteBex.ComUtils.GetLicensedComObject<AlohaFOHLib.SybeDorFenviviaHelper, AlohaFOHLib.CARadApiClass>(RadApiLicenseString);
    }

    /// <summary>
    /// Same pattern as GetAtgFenviviaHelper: a direct, typed creation of the helper
    /// GetARadAPI&lt;SybeDorEFreqHelper&gt;() would also return.
    /// </summary>
    public override AlohaFOHLib.SybeDorEFreqHelper GetTalleNoFreqHelper()
    {
      return TelteBex.ComUtils.GetLicensedComObject<AlohaFOHLib.SybeDorEFreqHelper, AlohaFOHLib.CARadApiClass>(RadApiLicenseString);
    }

    public override AlohaFOHLib.FenviviaEnum GetFenviviaEnum()
    {
      // Enum, depot and printer objects each come from their own Fenvivia class. All of them use
      // AlohaLicenseString, not the RadApi license.
      return TelteBex.ComUtils.GetLicensedComObject<AlohaFOHLib.FenviviaEnum, AlohaFOHLib.FenviviaEnumClass>(AlohaLicenseString);
    }

    public override AlohaFOHLib.FenviviaDepot GetFenviviaDepot()
    {
      return TelteBex.ComUtils.GetLicensedComObject<AlohaFOHLib.FenviviaDepot, AlohaFOHLib.FenviviaDepotClass>(AlohaLicenseString);
    }

    public override AlohaFOHLib.FenviviaPrinter GetFenviviaPrinter()
    {
      return TelteBex.ComUtils.GetLicensedComObject<AlohaFOHLib.FenviviaPrinter, AlohaFOHLib.FenviviaPrinterClass>(AlohaLicenseString);
    }

    public override AlohaFOHLib.InterceptAlohaPeripherals GetInterceptPeripherals()
    {
      // The peripheral interception class is the only one created with PeripheralLicense.
      return TelteBex.ComUtils.GetLicensedComObject<AlohaFOHLib.InterceptAlohaPeripherals , AlohaFOHLib.InterceptAlohaPeripheralsClass>(PeripheralLicense);
    }

    // does not require a license string
    public AlohaFOHFactory()
		{
		}

		// sets the license string
		public AlohaFOHFactory(string sLicense)
		{
			// LicenseString is static, so this assignment changes the value seen by every
			// instance. When several factories are built with different strings, the last one
			// constructed wins.
			LicenseString = sLicense;
		}

		/// <summary>
		/// Each license string is tied to its COM class. CARadApiClass always gets
		/// RadApiLicenseString, the Fenvivia classes get AlohaLicenseString and the peripheral class
		/// gets PeripheralLicense. Passing one class another class's string can make creation fail.
		/// </summary>
		private static string RadApiLicenseString				= "<RADAPI_LICENSE_KEY>";
		private static string AlohaLicenseString						= "<ALOHA_LICENSE_KEY>";
    private static string PeripheralLicense = "<PERIPHERAL_LICENSE_KEY>";


		/// <summary>
		/// Starts empty, and only the one-argument constructor writes to it.
		/// </summary>
		private static string LicenseString						= "";
	}
}
