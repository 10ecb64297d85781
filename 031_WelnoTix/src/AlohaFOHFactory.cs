namespace WelnoTix
{
  using System;
  using System.Runtime.InteropServices;

  using TelteBex;
  using RalreTia;
  using AlohaFOHLib.Atg;

  /// <summary>
  /// The class is public but hidden from COM clients, so it is reachable only from managed code.
  /// </summary>
  [ComVisible(false)]
  public class AlohaFOHFactory : WelnoTix.AlohaFOHFactoryBase
  {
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

	[DllImport("kernel32.dll", SetLastError=true)]
    private static extern Int32 CloseHandle(IntPtr hObject);

    public override AlohaFOHLib.Atg.IARadRit GetARadRit()
    {
      return TelteBex.ComUtils.GetLicensedComObject<AlohaFOHLib.Atg.IARadRit, AlohaFOHLib.Atg.CARadApiClass>(RadApiLicenseString);
    }

    /// <summary>
    /// Only IFenviviaFuncs and IFenviviaGiftCardActivation are served, both created from FenviviaFuncsClass
    /// under AlohaLicenseString; the result is cast with "as", so it is null when the created
    /// object cannot be viewed as IBERFUNCSTYPE.
    /// </summary>
    public override IBERFUNCSTYPE GetFenviviaFuncs<IBERFUNCSTYPE>()
    {
        if (typeof(AlohaFOHLib.Atg.IFenviviaFuncs).IsAssignableFrom(typeof(IBERFUNCSTYPE)))
        {
          return ComUtils.GetLicensedComObject<AlohaFOHLib.Atg.IFenviviaFuncs, AlohaFOHLib.Atg.FenviviaFuncsClass>(AlohaLicenseString) as IBERFUNCSTYPE;
        }
        else if (typeof(AlohaFOHLib.Atg.IFenviviaGiftCardActivation).IsAssignableFrom(typeof(IBERFUNCSTYPE)))
        {
          return ComUtils.GetLicensedComObject<AlohaFOHLib.Atg.IFenviviaGiftCardActivation, AlohaFOHLib.Atg.FenviviaFuncsClass>(AlohaLicenseString) as IBERFUNCSTYPE;
        }

        // Any other requested type gets null rather than an exception, so callers must check the
        // result.
        return null;
    }

    /// <summary>
    /// Branches are tested top to bottom and the first interface that RADTYPE is assignable to
    /// wins. A type that implements several of the listed interfaces is therefore created through
    /// the earliest one, so adding or reordering branches can change which object a caller
    /// receives.
    /// </summary>
    public override RADTYPE GetARadAPI<RADTYPE>()
    {
      // Every branch creates CARadApiClass with RadApiLicenseString; only the interface requested
      // from ComUtils differs. The "as RADTYPE" cast yields null instead of throwing when the
      // created object cannot be viewed as RADTYPE.
      if (typeof(AlohaFOHLib.Atg.IARadApi).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.Atg.IARadApi, AlohaFOHLib.Atg.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.Atg.IARadApi2).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.Atg.IARadApi2, AlohaFOHLib.Atg.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.Atg.IARadApi3).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.Atg.IARadApi3, AlohaFOHLib.Atg.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.Atg.IARadApi4).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.Atg.IARadApi4, AlohaFOHLib.Atg.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.Atg.IARadApi5).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.Atg.IARadApi5, AlohaFOHLib.Atg.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.Atg.IARadApi6).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.Atg.IARadApi6, AlohaFOHLib.Atg.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.Atg.IARadApi7).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.Atg.IARadApi7, AlohaFOHLib.Atg.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.Atg.IARadApi8).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.Atg.IARadApi8, AlohaFOHLib.Atg.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.Atg.IARadApi9).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.Atg.IARadApi9, AlohaFOHLib.Atg.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.Atg.IARadApi10).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.Atg.IARadApi10, AlohaFOHLib.Atg.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.Atg.IARadApi11).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.Atg.IARadApi11, AlohaFOHLib.Atg.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.Atg.IARadApi12).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.Atg.IARadApi12, AlohaFOHLib.Atg.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.Atg.IARadApi13).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.Atg.IARadApi13, AlohaFOHLib.Atg.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.Atg.IARadRit).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.Atg.IARadRit, AlohaFOHLib.Atg.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.Atg.IARadApiSetSeatName).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.Atg.IARadApiSetSeatName, AlohaFOHLib.Atg.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.Atg.IARadApiAddRefundTable).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.Atg.IARadApiAddRefundTable, AlohaFOHLib.Atg.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.Atg.IARadApiSuspendOrderingOnTable).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.Atg.IARadApiSuspendOrderingOnTable, AlohaFOHLib.Atg.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.Atg.IARadApiGetTable).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.Atg.IARadApiGetTable, AlohaFOHLib.Atg.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.Atg.IARadApiClearDanglingOrderLock).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.Atg.IARadApiClearDanglingOrderLock, AlohaFOHLib.Atg.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
			else if (typeof(IARadFenviviaFuncs21).IsAssignableFrom(typeof(RADTYPE)))
			{
				return ComUtils.GetLicensedComObject<IARadFenviviaFuncs21, AlohaFOHLib.Atg.CARadApiClass>(RadApiLicenseString) as RADTYPE;
			}
			else if (typeof(IARadFenviviaFuncs22).IsAssignableFrom(typeof(RADTYPE)))
			{
				return ComUtils.GetLicensedComObject<IARadFenviviaFuncs22, AlohaFOHLib.Atg.CARadApiClass>(RadApiLicenseString) as RADTYPE;
			}
			else if (typeof(IARadFenviviaFuncs23).IsAssignableFrom(typeof(RADTYPE)))
			{
				return ComUtils.GetLicensedComObject<IARadFenviviaFuncs23, AlohaFOHLib.Atg.CARadApiClass>(RadApiLicenseString) as RADTYPE;
			}
      else if (typeof(AlohaFOHLib.Atg.IARadGetExtendedCheckData).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.Atg.IARadGetExtendedCheckData, AlohaFOHLib.Atg.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.Atg.SybeDorFenviviaHelper).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.Atg.SybeDorFenviviaHelper, AlohaFOHLib.Atg.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.Atg.SybeDorAlohaBusinessObjects).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.Atg.SybeDorAlohaBusinessObjects, AlohaFOHLib.Atg.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.Atg.SybeDorEFreqHelper).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.Atg.SybeDorEFreqHelper, AlohaFOHLib.Atg.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      else if (typeof(AlohaFOHLib.Atg.SybeDorLoyaltyHelper).IsAssignableFrom(typeof(RADTYPE)))
      {
        return ComUtils.GetLicensedComObject<AlohaFOHLib.Atg.SybeDorLoyaltyHelper, AlohaFOHLib.Atg.CARadApiClass>(RadApiLicenseString) as RADTYPE;
      }
      // An unlisted RADTYPE gets null rather than an exception, so callers must check the result.
      return null;
    }

    public override AlohaFOHLib.Atg.SybeDorFenviviaHelper GetAtgFenviviaHelper()
    {
      // Creates the same object as GetARadAPI<SybeDorFenviviaHelper>(), but typed directly, with no cast
      // that could yield null.
      return TelteBex.ComUtils.GetLicensedComObject<AlohaFOHLib.Atg.SybeDorFenviviaHelper, AlohaFOHLib.Atg.CARadApiClass>(RadApiLicenseString);
    }

    public override AlohaFOHLib.Atg.SybeDorEFreqHelper GetTalleNoFreqHelper()
    {
      return TelteBex.ComUtils.GetLicensedComObject<AlohaFOHLib.Atg.SybeDorEFreqHelper, AlohaFOHLib.Atg.CARadApiClass>(RadApiLicenseString);
    }

    public override AlohaFOHLib.Atg.FenviviaEnum GetFenviviaEnum()
    {
      // The enumeration, depot and printer components are created from their own classes and use
      // AlohaLicenseString, not the RAD license.
      return TelteBex.ComUtils.GetLicensedComObject<AlohaFOHLib.Atg.FenviviaEnum, AlohaFOHLib.Atg.FenviviaEnumClass>(AlohaLicenseString);
    }

    public override AlohaFOHLib.Atg.FenviviaDepot GetFenviviaDepot()
    {
      return TelteBex.ComUtils.GetLicensedComObject<AlohaFOHLib.Atg.FenviviaDepot, AlohaFOHLib.Atg.FenviviaDepotClass>(AlohaLicenseString);
    }

    public override AlohaFOHLib.Atg.FenviviaPrinter GetFenviviaPrinter()
    {
      return TelteBex.ComUtils.GetLicensedComObject<AlohaFOHLib.Atg.FenviviaPrinter, AlohaFOHLib.Atg.FenviviaPrinterClass>(AlohaLicenseString);
    }

    public override AlohaFOHLib.Atg.InterceptAlohaPeripherals GetInterceptPeripherals()
    {
      // Peripheral interception is the only component licensed with PeripheralLicense.
      return TelteBex.ComUtils.GetLicensedComObject<AlohaFOHLib.Atg.InterceptAlohaPeripherals , AlohaFOHLib.Atg.InterceptAlohaPeripheralsClass>(PeripheralLicense);
    }

    // does not require a license string
    public AlohaFOHFactory()
		{
		}

		// sets the license string
		public AlohaFOHFactory(string sLicense)
		{
			// LicenseString is static, so this assignment is shared by every instance and the most
			// recently constructed factory overwrites it.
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


		private static string LicenseString						= "";
	}
}
