/*
 * Wraps a COM settings object whose members give date-of-birth field order, separators and digit
 * counts, a floor-limit flag and value, two debug values, unit number, name and address lines,
 * currency format settings, money rounding and formatting, and INI-file reads. No member has a
 * managed body. Each is extern with InternalCall, so the runtime forwards every call to the COM
 * object this class creates. The class implements both IEdcSettings2 and EdcSettings, so callers
 * may hold the object through either interface.
 */
namespace EdcSvr.UpiClient.Interop
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// With ComImport and this Guid, `new EdcSettingsClass()` asks COM to create the object
    /// registered under that class id. If no such class is registered, construction throws a
    /// COMException rather than returning an object.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), Guid("C3620057-B292-4DB6-A649-32753FD9C663"), TypeLibType(TypeLibTypeFlags.FCanCreate), ComImport]
    public class EdcSettingsClass : IEdcSettings2, EdcSettings
    {
        /// <summary>
        /// Each DispId must stay equal to the dispatch id the COM object publishes for that member,
        /// or late-bound calls reach the wrong member or fail.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020000)]
        public virtual extern byte IDOBOrder();
        [DispId(0x60020001), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern ushort IDOBSeparator1();
        [DispId(0x60020002), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern ushort IDOBSeparator2();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020003)]
        public virtual extern byte IDOBMonthDigits();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020004)]
        public virtual extern byte IDOBDayDigits();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020005)]
        public virtual extern byte IDOBYearDigits();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020006)]
        public virtual extern byte IEDCNoFloorLimit();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020007)]
        public virtual extern int IDebugEdcSvr();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020008)]
        public virtual extern int IDebugPMSComm();
        [DispId(0x60020009), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern double IEdcFloorDown();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002000a)]
        public virtual extern uint IUnit();
        /// <summary>
        /// BStr return values are converted from COM strings into managed strings. The same holds
        /// for IUnitName, IAddr1, IAddr2, ICurrencySymbol and the formatting methods below.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002000b)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string IUnitName();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002000c)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string IAddr1();
        [DispId(0x6002000d), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string IAddr2();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002000e)]
        public virtual extern uint IPMSNumOfCats();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002000f)]
        public virtual extern int IProcessBohEdcTxns();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020010)]
        public virtual extern int IUseSpecialCurrency();
        [DispId(0x60020011), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int ICurrencyDigits();
        [DispId(0x60020012), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern ushort ICurrencyPoint();
        [DispId(0x60020013), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern ushort ICurrencySeparator();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020014)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string ICurrencySymbol();
        /// <summary>
        /// The value travels both in and out by reference. Callers pass a variable, and the COM
        /// side writes the rounded amount back into it instead of returning it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020015)]
        public virtual extern void IMoneyRound([In, Out] ref double value);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020016)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string IMoneyWithSymbol([In] double value, [In] int width, [In] int useZeroPad, [In] int showSeparator);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020017)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string IMoney([In] double value, [In] int width, [In] int useZeroPad, [In] int showSeparator);
        /// <summary>
        /// The two INI readers use a separate DispId range from the members above. Section and Key
        /// pick the entry, Filename the file, and defaultValue is passed through to the COM side
        /// unchanged.
        /// </summary>
        [DispId(0x60030000), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int IGetIniInt([In, MarshalAs(UnmanagedType.BStr)] string section, [In, MarshalAs(UnmanagedType.BStr)] string Key, [In] int defaultValue, [MarshalAs(UnmanagedType.BStr), In] string Filename);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030001)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string IGetIniString([In, MarshalAs(UnmanagedType.BStr)] string section, [MarshalAs(UnmanagedType.BStr), In] string Key, [MarshalAs(UnmanagedType.BStr), In] string defaultValue, [MarshalAs(UnmanagedType.BStr), In] string Filename);
    }
}
