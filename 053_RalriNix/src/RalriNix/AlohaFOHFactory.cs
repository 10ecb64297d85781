/*
 * Hands out licensed COM objects for the till library, one creation method per component. Each
 * method passes a concrete class type and one of three static license keys to
 * ComUtils.GetLicensedComObject, and returns the result typed as the interface the caller needs.
 * The two generic methods resolve candidate types from metadata handles at run time and test them
 * in a fixed order, so the type argument chooses which interface the object is requested through.
 * The static constructor fixes the keys before any method can run, and every instance shares them,
 * whichever constructor built it.
 */
using System;
using System.Runtime.InteropServices;

using App.Metadata;
using TelteBex;

using AlohaFOHLib;


namespace RalriNix
{
	/// <summary>
	/// Creates each till component with the license key its COM class expects. radApiLicenseKey
	/// serves CARadApiClass, interceptLicenseKey serves the peripherals class, and fenviviaLicenseKey
	/// serves the depot, functions, enum and printer classes.
	/// </summary>
	[ComVisible(false)]
	public class AlohaFOHFactory : AlohaFOHFactoryBase
	{
		/// <summary>
		/// Readonly and static, so it can be assigned only in the static constructor and cannot
		/// vary by instance or by call; every CARadApiClass request in GetARadRit, GetARadAPI and
		/// GetAtgFenviviaHelper passes it.
		/// </summary>
		private static readonly string radApiLicenseKey;

		private static readonly string fenviviaLicenseKey;

		/// <summary>
		/// Read by GetInterceptPeripherals alone, the only method that asks for
		/// InterceptAlohaPeripheralsClass.
		/// </summary>
		private static readonly string interceptLicenseKey;

		/// <summary>
		/// Static but not readonly, so unlike the keys it can be rewritten after type
		/// initialization, and one write is seen by every instance.
		/// </summary>
		private static string license;

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override FenviviaDepot GetFenviviaDepot()
		{
			// ComUtils receives the interface and the concrete class as type arguments and the key
			// as its only argument; the result is passed straight back, with no cast and no null
			// check here.
			return ComUtils.GetLicensedComObject<FenviviaDepot, FenviviaDepotClass>(AlohaFOHFactory.fenviviaLicenseKey);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override IBERFUNCSTYPE GetFenviviaFuncs<IBERFUNCSTYPE>()
		{
			// IsAssignableFrom is true when IBERFUNCSTYPE is the resolved type itself or derives
			// from or implements it. This check runs before the gift-card one, so it wins when a
			// type argument would satisfy both.
			global::System.Type typeFromHandle = global::System.Type.GetTypeFromHandle(MetadataHandles.GetTypeHandle(16777346));
			if (typeFromHandle.IsAssignableFrom(typeof(IBERFUNCSTYPE)))
			{
				// Both branches create FenviviaFuncsClass and differ only in the interface the object
				// is cast to. If the object does not support the requested type, `as` yields null
				// rather than throwing.
				return ComUtils.GetLicensedComObject<IFenviviaFuncs, FenviviaFuncsClass>(AlohaFOHFactory.fenviviaLicenseKey) as IBERFUNCSTYPE;
			}
			// Reached only when the first check fails; the class and key stay the same, but the
			// object is requested through IFenviviaGiftCardActivation.
			global::System.Type typeFromHandle2 = global::System.Type.GetTypeFromHandle(MetadataHandles.GetTypeHandle(16777349));
			if (typeFromHandle2.IsAssignableFrom(typeof(IBERFUNCSTYPE)))
			{
				return ComUtils.GetLicensedComObject<IFenviviaGiftCardActivation, FenviviaFuncsClass>(AlohaFOHFactory.fenviviaLicenseKey) as IBERFUNCSTYPE;
			}
			// When neither check matches, ComUtils is never called, and the caller gets null,
			// since the base constraint makes IBERFUNCSTYPE a reference type.
			return default(IBERFUNCSTYPE);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override IARadRit GetARadRit()
		{
			// Gives the same class, key and interface as the IARadRit branch of GetARadAPI, but
			// with no type test and no as cast.
			return ComUtils.GetLicensedComObject<IARadRit, CARadApiClass>(AlohaFOHFactory.radApiLicenseKey);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override RADTYPE GetARadAPI<RADTYPE>()
		{
			// Each block resolves one type and tests it against RADTYPE, top to bottom, and the
			// first match returns. When RADTYPE fits several candidates, the earlier block decides
			// the interface. Every branch asks for CARadApiClass with radApiLicenseKey; only the
			// requested interface differs.
			global::System.Type typeFromHandle = global::System.Type.GetTypeFromHandle(MetadataHandles.GetTypeHandle(16777351));
			if (typeFromHandle.IsAssignableFrom(typeof(RADTYPE)))
			{
				// The as cast yields null instead of throwing when the returned object is not a
				// RADTYPE, so callers must check the result.
				return ComUtils.GetLicensedComObject<IARadApi, CARadApiClass>(AlohaFOHFactory.radApiLicenseKey) as RADTYPE;
			}
			global::System.Type typeFromHandle2 = global::System.Type.GetTypeFromHandle(MetadataHandles.GetTypeHandle(16777352));
			if (typeFromHandle2.IsAssignableFrom(typeof(RADTYPE)))
			{
				return ComUtils.GetLicensedComObject<IARadApi2, CARadApiClass>(AlohaFOHFactory.radApiLicenseKey) as RADTYPE;
			}
			global::System.Type typeFromHandle3 = global::System.Type.GetTypeFromHandle(MetadataHandles.GetTypeHandle(16777353));
			if (typeFromHandle3.IsAssignableFrom(typeof(RADTYPE)))
			{
				return ComUtils.GetLicensedComObject<IARadApi3, CARadApiClass>(AlohaFOHFactory.radApiLicenseKey) as RADTYPE;
			}
			global::System.Type typeFromHandle4 = global::System.Type.GetTypeFromHandle(MetadataHandles.GetTypeHandle(16777354));
			if (typeFromHandle4.IsAssignableFrom(typeof(RADTYPE)))
			{
				return ComUtils.GetLicensedComObject<IARadApi4, CARadApiClass>(AlohaFOHFactory.radApiLicenseKey) as RADTYPE;
			}
			global::System.Type typeFromHandle5 = global::System.Type.GetTypeFromHandle(MetadataHandles.GetTypeHandle(16777355));
			if (typeFromHandle5.IsAssignableFrom(typeof(RADTYPE)))
			{
				return ComUtils.GetLicensedComObject<IARadApi5, CARadApiClass>(AlohaFOHFactory.radApiLicenseKey) as RADTYPE;
			}
			global::System.Type typeFromHandle6 = global::System.Type.GetTypeFromHandle(MetadataHandles.GetTypeHandle(16777356));
			if (typeFromHandle6.IsAssignableFrom(typeof(RADTYPE)))
			{
				return ComUtils.GetLicensedComObject<IARadApi6, CARadApiClass>(AlohaFOHFactory.radApiLicenseKey) as RADTYPE;
			}
			global::System.Type typeFromHandle7 = global::System.Type.GetTypeFromHandle(MetadataHandles.GetTypeHandle(16777357));
			if (typeFromHandle7.IsAssignableFrom(typeof(RADTYPE)))
			{
				return ComUtils.GetLicensedComObject<IARadApi7, CARadApiClass>(AlohaFOHFactory.radApiLicenseKey) as RADTYPE;
			}
			global::System.Type typeFromHandle8 = global::System.Type.GetTypeFromHandle(MetadataHandles.GetTypeHandle(16777358));
			if (typeFromHandle8.IsAssignableFrom(typeof(RADTYPE)))
			{
				return ComUtils.GetLicensedComObject<IARadApi8, CARadApiClass>(AlohaFOHFactory.radApiLicenseKey) as RADTYPE;
			}
			global::System.Type typeFromHandle9 = global::System.Type.GetTypeFromHandle(MetadataHandles.GetTypeHandle(16777359));
			if (typeFromHandle9.IsAssignableFrom(typeof(RADTYPE)))
			{
				return ComUtils.GetLicensedComObject<IARadApi9, CARadApiClass>(AlohaFOHFactory.radApiLicenseKey) as RADTYPE;
			}
			global::System.Type typeFromHandle10 = global::System.Type.GetTypeFromHandle(MetadataHandles.GetTypeHandle(16777360));
			if (typeFromHandle10.IsAssignableFrom(typeof(RADTYPE)))
			{
				return ComUtils.GetLicensedComObject<IARadApi10, CARadApiClass>(AlohaFOHFactory.radApiLicenseKey) as RADTYPE;
			}
			global::System.Type typeFromHandle11 = global::System.Type.GetTypeFromHandle(MetadataHandles.GetTypeHandle(16777361));
			if (typeFromHandle11.IsAssignableFrom(typeof(RADTYPE)))
			{
				return ComUtils.GetLicensedComObject<IARadApi11, CARadApiClass>(AlohaFOHFactory.radApiLicenseKey) as RADTYPE;
			}
			global::System.Type typeFromHandle12 = global::System.Type.GetTypeFromHandle(MetadataHandles.GetTypeHandle(16777362));
			if (typeFromHandle12.IsAssignableFrom(typeof(RADTYPE)))
			{
				return ComUtils.GetLicensedComObject<IARadApi12, CARadApiClass>(AlohaFOHFactory.radApiLicenseKey) as RADTYPE;
			}
			global::System.Type typeFromHandle13 = global::System.Type.GetTypeFromHandle(MetadataHandles.GetTypeHandle(16777363));
			if (typeFromHandle13.IsAssignableFrom(typeof(RADTYPE)))
			{
				return ComUtils.GetLicensedComObject<IARadApi13, CARadApiClass>(AlohaFOHFactory.radApiLicenseKey) as RADTYPE;
			}
			global::System.Type typeFromHandle14 = global::System.Type.GetTypeFromHandle(MetadataHandles.GetTypeHandle(16777340));
			if (typeFromHandle14.IsAssignableFrom(typeof(RADTYPE)))
			{
				// Reaches the same object kind as GetARadRit, through the generic path.
				return ComUtils.GetLicensedComObject<IARadRit, CARadApiClass>(AlohaFOHFactory.radApiLicenseKey) as RADTYPE;
			}
			global::System.Type typeFromHandle15 = global::System.Type.GetTypeFromHandle(MetadataHandles.GetTypeHandle(16777364));
			if (typeFromHandle15.IsAssignableFrom(typeof(RADTYPE)))
			{
				return ComUtils.GetLicensedComObject<IARadApiSetSeatName, CARadApiClass>(AlohaFOHFactory.radApiLicenseKey) as RADTYPE;
			}
			global::System.Type typeFromHandle16 = global::System.Type.GetTypeFromHandle(MetadataHandles.GetTypeHandle(16777365));
			if (typeFromHandle16.IsAssignableFrom(typeof(RADTYPE)))
			{
				return ComUtils.GetLicensedComObject<IARadApiAddRefundTable, CARadApiClass>(AlohaFOHFactory.radApiLicenseKey) as RADTYPE;
			}
			global::System.Type typeFromHandle17 = global::System.Type.GetTypeFromHandle(MetadataHandles.GetTypeHandle(16777366));
			if (typeFromHandle17.IsAssignableFrom(typeof(RADTYPE)))
			{
				return ComUtils.GetLicensedComObject<IARadApiSuspendOrderingOnTable, CARadApiClass>(AlohaFOHFactory.radApiLicenseKey) as RADTYPE;
			}
			global::System.Type typeFromHandle18 = global::System.Type.GetTypeFromHandle(MetadataHandles.GetTypeHandle(16777367));
			if (typeFromHandle18.IsAssignableFrom(typeof(RADTYPE)))
			{
				return ComUtils.GetLicensedComObject<IARadApiGetTable, CARadApiClass>(AlohaFOHFactory.radApiLicenseKey) as RADTYPE;
			}
			global::System.Type typeFromHandle19 = global::System.Type.GetTypeFromHandle(MetadataHandles.GetTypeHandle(16777368));
			if (typeFromHandle19.IsAssignableFrom(typeof(RADTYPE)))
			{
				return ComUtils.GetLicensedComObject<IARadApiClearDanglingOrderLock, CARadApiClass>(AlohaFOHFactory.radApiLicenseKey) as RADTYPE;
			}
			global::System.Type typeFromHandle20 = global::System.Type.GetTypeFromHandle(MetadataHandles.GetTypeHandle(16777369));
			if (typeFromHandle20.IsAssignableFrom(typeof(RADTYPE)))
			{
				// The three numbered IARadFenviviaFuncs interfaces still come from CARadApiClass
				// with the RAD API key, not from FenviviaFuncsClass with fenviviaLicenseKey.
				return ComUtils.GetLicensedComObject<IARadFenviviaFuncs21, CARadApiClass>(AlohaFOHFactory.radApiLicenseKey) as RADTYPE;
			}
			global::System.Type typeFromHandle21 = global::System.Type.GetTypeFromHandle(MetadataHandles.GetTypeHandle(16777370));
			if (typeFromHandle21.IsAssignableFrom(typeof(RADTYPE)))
			{
				return ComUtils.GetLicensedComObject<IARadFenviviaFuncs22, CARadApiClass>(AlohaFOHFactory.radApiLicenseKey) as RADTYPE;
			}
			global::System.Type typeFromHandle22 = global::System.Type.GetTypeFromHandle(MetadataHandles.GetTypeHandle(16777371));
			if (typeFromHandle22.IsAssignableFrom(typeof(RADTYPE)))
			{
				return ComUtils.GetLicensedComObject<IARadFenviviaFuncs23, CARadApiClass>(AlohaFOHFactory.radApiLicenseKey) as RADTYPE;
			}
			global::System.Type typeFromHandle23 = global::System.Type.GetTypeFromHandle(MetadataHandles.GetTypeHandle(16777372));
			if (typeFromHandle23.IsAssignableFrom(typeof(RADTYPE)))
			{
				return ComUtils.GetLicensedComObject<IARadGetExtendedCheckData, CARadApiClass>(AlohaFOHFactory.radApiLicenseKey) as RADTYPE;
			}
			global::System.Type typeFromHandle24 = global::System.Type.GetTypeFromHandle(MetadataHandles.GetTypeHandle(16777341));
			if (typeFromHandle24.IsAssignableFrom(typeof(RADTYPE)))
			{
				// Matches GetAtgFenviviaHelper. Both use radApiLicenseKey because the helper comes
				// from CARadApiClass.
				return ComUtils.GetLicensedComObject<SybeDorFenviviaHelper, CARadApiClass>(AlohaFOHFactory.radApiLicenseKey) as RADTYPE;
			}
			global::System.Type typeFromHandle25 = global::System.Type.GetTypeFromHandle(MetadataHandles.GetTypeHandle(16777373));
			if (typeFromHandle25.IsAssignableFrom(typeof(RADTYPE)))
			{
				// Like the helper branch above, a class type is requested from CARadApiClass
				// rather than from a class of its own, so the RAD API key applies.
				return ComUtils.GetLicensedComObject<SybeDorAlohaBusinessObjects, CARadApiClass>(AlohaFOHFactory.radApiLicenseKey) as RADTYPE;
			}
			global::System.Type typeFromHandle26 = global::System.Type.GetTypeFromHandle(MetadataHandles.GetTypeHandle(16777374));
			if (typeFromHandle26.IsAssignableFrom(typeof(RADTYPE)))
			{
				return ComUtils.GetLicensedComObject<SybeDorEFreqHelper, CARadApiClass>(AlohaFOHFactory.radApiLicenseKey) as RADTYPE;
			}
			// Reached after all 26 checks fail: for a type argument that implements none of the
			// candidates, the method does 26 lookups, never calls ComUtils, and returns null.
			return default(RADTYPE);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override SybeDorFenviviaHelper GetAtgFenviviaHelper()
		{
			// Uses radApiLicenseKey, not fenviviaLicenseKey, because the object is created from
			// CARadApiClass.
			return ComUtils.GetLicensedComObject<SybeDorFenviviaHelper, CARadApiClass>(AlohaFOHFactory.radApiLicenseKey);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override FenviviaEnum GetFenviviaEnum()
		{
			// Shares fenviviaLicenseKey with the depot, functions and printer. Changing that one key
			// affects all four.
			return ComUtils.GetLicensedComObject<FenviviaEnum, FenviviaEnumClass>(AlohaFOHFactory.fenviviaLicenseKey);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override InterceptAlohaPeripherals GetInterceptPeripherals()
		{
			// Peripherals have their own key, so changing radApiLicenseKey or fenviviaLicenseKey
			// leaves this call unaffected.
			return ComUtils.GetLicensedComObject<InterceptAlohaPeripherals, InterceptAlohaPeripheralsClass>(AlohaFOHFactory.interceptLicenseKey);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override FenviviaPrinter GetFenviviaPrinter()
		{
			// The returned object is typed as FenviviaPrinter, the interface under which
			// FenviviaPrinterClass is requested.
			return ComUtils.GetLicensedComObject<FenviviaPrinter, FenviviaPrinterClass>(AlohaFOHFactory.fenviviaLicenseKey);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public AlohaFOHFactory()
		{
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public AlohaFOHFactory(string sLicense)
		{
			// Writes a static field, so building one instance with a license changes the value
			// seen by every instance, including those made with the parameterless constructor. The
			// argument is stored as given, null included.
			AlohaFOHFactory.license = sLicense;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static AlohaFOHFactory()
		{
			AlohaFOHFactory.radApiLicenseKey = "<RAD_API_LICENSE_KEY>";
			AlohaFOHFactory.fenviviaLicenseKey = "<FENVIVIA_LICENSE_KEY>";
			AlohaFOHFactory.interceptLicenseKey = "<INTERCEPT_LICENSE_KEY>";
			AlohaFOHFactory.license = "";
		}
	}
}
