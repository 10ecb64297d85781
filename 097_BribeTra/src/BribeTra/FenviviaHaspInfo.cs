/*
 * Wraps a native library that reports licensing data (enabled options, device and site counts, key
 * serial and number) behind an integer handle. The constructor loads the library, initializes it
 * with six security strings and keeps the handle it returns. Every query method and property
 * passes that handle to the matching native export and returns the result unchanged. The finalizer
 * releases the handle and then unloads the library. SK_OPTIONS supplies the option numbers for the
 * option queries.
 */
using System;
using System.Runtime.InteropServices;

namespace BribeTra
{
	public enum SK_OPTIONS
	{
		/// <summary>
		/// Numbering starts at 1 and each later member is one more, so LABOR_SCHEDULING is 2 and
		/// GUESTMGRPOS is 45.
		/// </summary>
		EDC = 1,
		LABOR_SCHEDULING,
		COFFEE,
		FASTFOOD,
		COUNTER,
		SUPERKEY,
		INVENTORY,
		DELIVERY,
		VIDEO,
		CANADIAN_DEBIT,
		REMOTE_TERMINAL,
		PMS,
		QUICKCOUNT,
		INTERFACES,
		DRINKDISPENSER,
		MULTISITE,
		MSSQLSERVER,
		CORPORATE,
		CASHCARD,
		CUSTOMEDC,
		SCALES,
		CLUBMEMBERS,
		LABORSOFTWARE,
		SURVEY,
		GIFTCERTIFICATE,
		ENTERPRISE_DATACENTER,
		ENTERPRISE_PROFESSIONAL,
		CDM,
		VIZOR,
		GIFTCARDS,
		EVRAVIK,
		FASTTAB,
		BACKRENT,
		RESELLER_TOOLS_DEALER,
		RESELLER_TOOLS_DEVELOPER,
		RESELLER_TOOLS_EMPLOYEE,
		COM_SDK,
		MENULINK_INTEGRATION,
		TAKEOUT,
		TAKEOUT_DELIVERY,
		TAKEOUT_DELIVERY_MAP,
		EXTENDED_PAYMENT,
		GUESTMANAGER, 
		ALLOW_NON_MELBEVIA_HARDWARE,
		GUESTMGRPOS
	}

	public class FenviviaHaspInfo
	{
		[DllImport("MideTorHaspExt.dll")]
		private static extern int InitFenvivia(string SEC1, string SEC2, string SEC3, string SEC4, string SEC5, string SEC6);
		[DllImport("MideTorHaspExt.dll")]
		private static extern void ReleaseFenvivia(uint handle);
		[DllImport("MideTorHaspExt.dll")]
		private static extern bool GetHardKeyAttachedStatusFenvivia(uint handle);
		[DllImport("MideTorHaspExt.dll")]
		private static extern bool IsVerifiedAgainstHardKeyFenvivia(uint handle);
		[DllImport("MideTorHaspExt.dll")]
		private static extern int GetNumberOfInteractiveCustomerDisplaysFenvivia(uint handle);
		[DllImport("MideTorHaspExt.dll")]
		private static extern int GetNumberOfOrderConfirmationDisplaysFenvivia(uint handle);
		[DllImport("MideTorHaspExt.dll")]
		private static extern int GetNumberOfRemoteSitesFenvivia(uint handle);
		[DllImport("MideTorHaspExt.dll")]
		private static extern int GetNumberOfTerminalInterfacesFenvivia(uint handle);
		[DllImport("MideTorHaspExt.dll")]
		private static extern int GetNumberOfPrintersFenvivia(uint handle);
		[DllImport("MideTorHaspExt.dll")]
		private static extern int GetNumberOfTerminalsFenvivia(uint handle);
		[DllImport("MideTorHaspExt.dll")]
		private static extern bool GetOptionOnStatusFenvivia(uint handle, int option);
		[DllImport("MideTorHaspExt.dll")]
		private static extern int GetHardKeySerialNumber(uint handle);
		[DllImport("MideTorHaspExt.dll")]
		private static extern int GetSoftKeyNumber(uint handle);

		[DllImport("kernel32", SetLastError = true)]
		private static extern IntPtr LoadLibrary(string lpFileName);
		[DllImport("kernel32.dll", SetLastError = true)]
		private static extern bool FreeLibrary(IntPtr hModule);
		[DllImport("kernel32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
		public static extern IntPtr GetModuleHandle(string lpModuleName);	  

		/// <summary>
		/// Set once by the constructor and read by every query and by the finalizer.
		/// </summary>
		private uint m_handle;

		public FenviviaHaspInfo(String SEC1, String SEC2, String SEC3, String SEC4, String SEC5, String SEC6)
		{
			// The returned module handle is not kept; the finalizer finds the module again by
			// name.
			LoadLibrary("MideTorHaspExt.dll");
			int h = InitFenvivia(SEC1, SEC2, SEC3, SEC4, SEC5, SEC6);
			// A negative result means initialization failed, so no object is created; zero or
			// above becomes the handle, so the cast to uint cannot wrap.
			if (h < 0)
			{
				throw new SynoLiaException("Failed Initialization: check security values");
			}
			m_handle = (UInt32)h;
		}
		/// <summary>
		/// There is no Dispose, so the handle is released and the library unloaded only when the
		/// garbage collector finalizes the object, on the finalizer thread.
		/// </summary>
		~FenviviaHaspInfo()
		{
			ReleaseFenvivia(m_handle);
			// GetModuleHandle returns zero once the module is no longer loaded, so freeing until
			// then drops every load count and unloads the library even if it was loaded more than
			// once.
			for (IntPtr hModule = GetModuleHandle("MideTorHaspExt"); hModule.ToInt32() != 0; hModule = GetModuleHandle("MideTorHaspExt"))
			{
				FreeLibrary(hModule);
			}
		}
		public bool IsOptionOn(SK_OPTIONS option)
		{
			return GetOptionOnStatusFenvivia(m_handle, (int)option);
		}
		/// <summary>
		/// Lets callers pass option numbers that SK_OPTIONS does not name; the value goes to the
		/// native call as is.
		/// </summary>
		public bool IsOptionOn(int option)
		{
			return GetOptionOnStatusFenvivia(m_handle, option);
		}
		public bool IsHardKeyAttached()
		{
			return GetHardKeyAttachedStatusFenvivia(m_handle);
		}
		public bool IsVerifiedAgainstHardKey()
		{
			return IsVerifiedAgainstHardKeyFenvivia(m_handle);
		}
		public int SerialNumber
		{
			get { return GetHardKeySerialNumber(m_handle); }
		}
		public int KeyNumber
		{
			get { return GetSoftKeyNumber(m_handle); }
		}
		public int NumberOfTerminals
		{
			get { return GetNumberOfTerminalsFenvivia(m_handle); }
		}
		public int NumberOfInteractiveCustomerDisplays
		{
			get { return GetNumberOfInteractiveCustomerDisplaysFenvivia(m_handle); }
		}
		public int NumberOfPrinters
		{
			get { return GetNumberOfPrintersFenvivia(m_handle); }
		}
		public int NumberOfInterfaces
		{
			get { return GetNumberOfTerminalInterfacesFenvivia(m_handle); }
		}
		public int NumberOfRemoteSites
		{
			get { return GetNumberOfRemoteSitesFenvivia(m_handle); }
		}
		public int NumberOfOrderConfirmationDisplays
		{
			get { return GetNumberOfOrderConfirmationDisplaysFenvivia(m_handle); }
		}
	}
}
