/*
 * Declares managed views of COM interfaces so .NET code can read settings, format money, look up
 * INI values, receive status and settlement callbacks, call plug-in helper functions and send
 * HTTPS messages through COM objects. Every interface is marked ComImport and every method
 * InternalCall, so there are no managed bodies. The runtime routes each call to the COM object's
 * vtable slot for that member, which makes the declaration order part of the contract. The dual
 * interfaces also carry DispIds for late-bound callers, while IEdcSettleInfo and IEdcStatus are
 * IUnknown-only. Derived interfaces repeat every base member with new ahead of their own
 * additions, and the ComVisible(false) delegates mirror the IEdcSettleInfo and IEdcStatus methods
 * one for one.
 */
namespace EdcSvr.UpiClient.Interop {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Dispatch interface for EdcSettings Class
    /// </summary>
    [System.Runtime.InteropServices.ComImport(), System.Runtime.InteropServices.Guid("3573431E-5DDD-4785-BFD7-D261CF8D1C5C"), System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface IEdcSettings {
        
        /// <summary>
        /// With no InterfaceType attribute the interface is treated as dual, so these 24 methods
        /// occupy vtable slots in declaration order after the IUnknown and IDispatch entries.
        /// Inserting, removing or reordering one would send every later early-bound call to the
        /// wrong COM function, even though the DispIds used for late binding would still match.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743808)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        byte IDOBOrder();
        
        /// <summary>
        /// No member sets PreserveSig, so a failing HRESULT from the COM object is raised as an
        /// exception in the caller. The declared return type is the COM method's trailing out
        /// value, not the HRESULT itself.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743809)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        ushort IDOBSeparator1();
        
        /// <summary>
        /// Both separator getters return a 16-bit unsigned number rather than a char. The
        /// marshaller does no character conversion, so a caller that needs a char must cast the
        /// value itself.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743810)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        ushort IDOBSeparator2();
        
        /// <summary>
        /// The digit counts come back as byte, so any value from 0 to 255 can arrive. The
        /// declaration enforces no narrower range, and callers that size buffers or format strings
        /// from these values should check them first.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743811)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        byte IDOBMonthDigits();
        
        [System.Runtime.InteropServices.DispId(1610743812)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        byte IDOBDayDigits();
        
        [System.Runtime.InteropServices.DispId(1610743813)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        byte IDOBYearDigits();
        
        /// <summary>
        /// IEDCNoFloorLimit is a byte, not a bool, and is handed over unchanged. Any meaning beyond
        /// the number is decided by the COM object, so callers should compare against explicit
        /// values rather than assume only 0 and 1 occur.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743814)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        byte IEDCNoFloorLimit();
        
        /// <summary>
        /// IDebugEdcSvr and IDebugPMSComm return a 32-bit signed int with no bool conversion. Any
        /// nonzero value, not just 1, reaches the caller as is.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743815)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int IDebugEdcSvr();
        
        [System.Runtime.InteropServices.DispId(1610743816)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int IDebugPMSComm();
        
        /// <summary>
        /// The value crosses the boundary as a 64-bit double with no rounding applied here. Any
        /// rounding the caller wants has to be done explicitly, for example through IMoneyRound.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743817)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        double IEdcFloorDown();
        
        /// <summary>
        /// IUnit is unsigned 32-bit. A result above int.MaxValue turns negative under an unchecked
        /// cast to int, so 4294967295 becomes -1. Keep it as uint or widen it to long.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743818)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        uint IUnit();
        
        /// <summary>
        /// The returned BSTR is copied into a managed string and the native copy is freed by the
        /// marshaller. A null BSTR arrives as a null string rather than an empty one, so callers
        /// should handle both.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743819)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string IUnitName();
        
        /// <summary>
        /// IAddr1 uses the same BSTR return marshalling as IUnitName, including the
        /// null-versus-empty distinction.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743820)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string IAddr1();
        
        /// <summary>
        /// IAddr2 takes the next slot after IAddr1. Swapping the two declarations would swap the
        /// values returned to callers without any error.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743821)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string IAddr2();
        
        /// <summary>
        /// IPMSNumOfCats is an unsigned count. Using it as an int loop bound needs a range check,
        /// because values above int.MaxValue wrap negative when cast.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743822)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        uint IPMSNumOfCats();
        
        /// <summary>
        /// IProcessBohEdcTxns and IUseSpecialCurrency are int results with no bool marshalling.
        /// Callers receive the raw number the COM object returns.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743823)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int IProcessBohEdcTxns();
        
        [System.Runtime.InteropServices.DispId(1610743824)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int IUseSpecialCurrency();
        
        /// <summary>
        /// ICurrencyDigits is a signed int, so the declaration does not rule out a negative value.
        /// Code that uses it as a count of decimals should guard against that.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743825)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int ICurrencyDigits();
        
        /// <summary>
        /// ICurrencyPoint and ICurrencySeparator share the ushort shape of the date separators, so
        /// they need the same explicit cast before use as characters.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743826)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        ushort ICurrencyPoint();
        
        [System.Runtime.InteropServices.DispId(1610743827)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        ushort ICurrencySeparator();
        
        /// <summary>
        /// ICurrencySymbol is marshalled as BSTR like the other string getters and may come back
        /// null.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743828)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string ICurrencySymbol();
        
        /// <summary>
        /// The double is copied to the COM side, and whatever the COM object writes is copied back
        /// into the caller's variable, because the parameter is both In and Out. Nothing is
        /// returned, so the caller must pass a variable: after IMoneyRound(ref x), x holds the COM
        /// object's result in place of the original.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743829)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void IMoneyRound([System.Runtime.InteropServices.In(), System.Runtime.InteropServices.Out()] ref double value);
        
        /// <summary>
        /// All four arguments go by value. useZeroPad and showSeparator are ints rather than bools,
        /// so the exact integer the caller passes is what the COM object sees. The formatted text
        /// returns as a BSTR that may be null.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743830)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string IMoneyWithSymbol([System.Runtime.InteropServices.In()] double value, [System.Runtime.InteropServices.In()] int width, [System.Runtime.InteropServices.In()] int useZeroPad, [System.Runtime.InteropServices.In()] int showSeparator);
        
        /// <summary>
        /// IMoney takes the same four parameters as IMoneyWithSymbol but has its own DispId and the
        /// next vtable slot. Choosing between the two depends only on which member is called, not
        /// on any argument.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743831)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string IMoney([System.Runtime.InteropServices.In()] double value, [System.Runtime.InteropServices.In()] int width, [System.Runtime.InteropServices.In()] int useZeroPad, [System.Runtime.InteropServices.In()] int showSeparator);
    }
    
    /// <summary>
    /// Dispatch interface for EdcSettings Class
    /// </summary>
    [System.Runtime.InteropServices.ComImport(), System.Runtime.InteropServices.Guid("0127C359-9D0A-46D2-8561-09F3FE3FE169"), System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface IEdcSettings2 : IEdcSettings {
        
        /// <summary>
        /// Inherited members of a ComImport interface are not laid into the derived interface's
        /// vtable, so all 24 IEdcSettings methods are repeated here with new. They appear in the
        /// same order and with the same DispIds, ahead of the two added methods. Dropping or moving
        /// any of them would shift IGetIniInt and IGetIniString onto the wrong slots.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743808)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        new byte IDOBOrder();
        
        [System.Runtime.InteropServices.DispId(1610743809)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        new ushort IDOBSeparator1();
        
        [System.Runtime.InteropServices.DispId(1610743810)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        new ushort IDOBSeparator2();
        
        [System.Runtime.InteropServices.DispId(1610743811)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        new byte IDOBMonthDigits();
        
        [System.Runtime.InteropServices.DispId(1610743812)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        new byte IDOBDayDigits();
        
        [System.Runtime.InteropServices.DispId(1610743813)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        new byte IDOBYearDigits();
        
        [System.Runtime.InteropServices.DispId(1610743814)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        new byte IEDCNoFloorLimit();
        
        [System.Runtime.InteropServices.DispId(1610743815)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        new int IDebugEdcSvr();
        
        [System.Runtime.InteropServices.DispId(1610743816)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        new int IDebugPMSComm();
        
        /// <summary>
        /// Each redeclaration must keep the base member's exact return type. Changing IEdcFloorDown
        /// here to float, for example, would misread the 8-byte value the slot delivers.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743817)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        new double IEdcFloorDown();
        
        [System.Runtime.InteropServices.DispId(1610743818)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        new uint IUnit();
        
        /// <summary>
        /// The MarshalAs BStr attribute must be repeated on each redeclared string getter. The new
        /// member is its own slot description, not an override, so it does not inherit the base
        /// member's marshalling.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743819)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        new string IUnitName();
        
        [System.Runtime.InteropServices.DispId(1610743820)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        new string IAddr1();
        
        [System.Runtime.InteropServices.DispId(1610743821)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        new string IAddr2();
        
        [System.Runtime.InteropServices.DispId(1610743822)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        new uint IPMSNumOfCats();
        
        [System.Runtime.InteropServices.DispId(1610743823)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        new int IProcessBohEdcTxns();
        
        [System.Runtime.InteropServices.DispId(1610743824)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        new int IUseSpecialCurrency();
        
        [System.Runtime.InteropServices.DispId(1610743825)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        new int ICurrencyDigits();
        
        [System.Runtime.InteropServices.DispId(1610743826)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        new ushort ICurrencyPoint();
        
        [System.Runtime.InteropServices.DispId(1610743827)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        new ushort ICurrencySeparator();
        
        [System.Runtime.InteropServices.DispId(1610743828)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        new string ICurrencySymbol();
        
        /// <summary>
        /// The In and Out attributes are repeated for the same reason. Without them the ref double
        /// would still be marshalled both ways by default, but keeping them explicit keeps this
        /// slot identical to the one in IEdcSettings.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743829)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        new void IMoneyRound([System.Runtime.InteropServices.In(), System.Runtime.InteropServices.Out()] ref double value);
        
        [System.Runtime.InteropServices.DispId(1610743830)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        new string IMoneyWithSymbol([System.Runtime.InteropServices.In()] double value, [System.Runtime.InteropServices.In()] int width, [System.Runtime.InteropServices.In()] int useZeroPad, [System.Runtime.InteropServices.In()] int showSeparator);
        
        [System.Runtime.InteropServices.DispId(1610743831)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        new string IMoney([System.Runtime.InteropServices.In()] double value, [System.Runtime.InteropServices.In()] int width, [System.Runtime.InteropServices.In()] int useZeroPad, [System.Runtime.InteropServices.In()] int showSeparator);
        
        /// <summary>
        /// IGetIniInt and IGetIniString use DispIds in a range separate from the repeated block, so
        /// they cannot collide with 1610743808 through 1610743831. section, Key and Filename travel
        /// as BSTRs, while defaultValue goes by value as an int. Whether that default is returned
        /// on a miss is up to the COM object.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610809344)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int IGetIniInt([System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string section, [System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Key, [System.Runtime.InteropServices.In()] int defaultValue, [System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Filename);
        
        /// <summary>
        /// All four arguments and the result are BSTRs. A null string passed in reaches the COM
        /// side as a null BSTR, and the returned text may likewise come back null.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610809345)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string IGetIniString([System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string section, [System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Key, [System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string defaultValue, [System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Filename);
    }
    
    /// <summary>
    /// InterfaceIsIUnknown gives this interface no IDispatch entries and no DispIds. ISettleInfo
    /// sits in the first slot after IUnknown's three, and the interface can only be called
    /// early-bound through that slot.
    /// </summary>
    [System.Runtime.InteropServices.ComImport(), System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown), System.Runtime.InteropServices.Guid("45242282-4060-43E9-BCDB-2ECBA7058556")]
    public interface IEdcSettleInfo {
        
        /// <summary>
        /// ISettleInfo takes no arguments and returns nothing, but a failing HRESULT from it still
        /// surfaces as an exception.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ISettleInfo();
    }
    
    /// <summary>
    /// This delegate has the same empty signature as IEdcSettleInfo.ISettleInfo, so a handler of
    /// this type matches that call exactly. ComVisible(false) keeps the delegate type out of
    /// anything exported to COM.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void IEdcSettleInfo_ISettleInfoEventHandler();

    
    /// <summary>
    /// The six methods are IUnknown-only and positional. Their order here must match the COM
    /// object's slot order, because no DispId exists to fall back on.
    /// </summary>
    [System.Runtime.InteropServices.ComImport(), System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown), System.Runtime.InteropServices.Guid("356984A4-B1E2-11D1-8F46-0040054AB0A4")]
    public interface IEdcStatus {
        
        /// <summary>
        /// IStatus, IStatusPos and IDisplay carry no data. A notification through them conveys only
        /// that the call happened.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void IStatus();
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void IStatusPos();
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void IDisplay();
        
        /// <summary>
        /// nError is a 32-bit int passed by value, so the callee cannot change the caller's copy.
        /// Any value, including zero or negative, is passed through untouched.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ISevereError([System.Runtime.InteropServices.In()] int nError);
        
        /// <summary>
        /// IServerShutdownWarn has no arguments, like the first three methods.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void IServerShutdownWarn();
        
        /// <summary>
        /// nConnectedClients is a signed int passed by value. The declaration does not prevent zero
        /// or negative counts.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void IClientLoginStatus([System.Runtime.InteropServices.In()] int nConnectedClients);
    }

    /// <summary>
    /// Each IEdcStatus delegate repeats the parameter list of the IEdcStatus method of the same
    /// name, including the In attribute. If a method's parameters change, its matching delegate has
    /// to change with it.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void IEdcStatus_IClientLoginStatusEventHandler([System.Runtime.InteropServices.In()] int nConnectedClients);
    
    /// <summary>
    /// IEdcStatus_IDisplayEventHandler mirrors IEdcStatus.IDisplay and takes no arguments.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void IEdcStatus_IDisplayEventHandler();
    
    /// <summary>
    /// IEdcStatus_IServerShutdownWarnEventHandler mirrors IServerShutdownWarn with no arguments.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void IEdcStatus_IServerShutdownWarnEventHandler();
    
    /// <summary>
    /// IEdcStatus_ISevereErrorEventHandler carries nError by value, as ISevereError does.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void IEdcStatus_ISevereErrorEventHandler([System.Runtime.InteropServices.In()] int nError);
    
    /// <summary>
    /// IEdcStatus_IStatusEventHandler is parameterless, matching IStatus.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void IEdcStatus_IStatusEventHandler();
    
    /// <summary>
    /// IEdcStatus_IStatusPosEventHandler is parameterless, matching IStatusPos. It is the last of
    /// the six mirrors, one per IEdcStatus method.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void IEdcStatus_IStatusPosEventHandler();

    
    /// <summary>
    /// GetVersion hands its text back through an out BSTR rather than a return value, so the caller
    /// supplies the variable and receives a managed copy once the call returns. SendResponse sends
    /// one BSTR in and gets nothing back.
    /// </summary>
    [System.Runtime.InteropServices.ComImport(), System.Runtime.InteropServices.Guid("21CFB6F0-9F17-499A-8323-711C3888A2E4"), System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface IEdcUPI {
        
        /// <summary>
        /// Gets the current version number of EdcUPI
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetVersion([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string versionNumber);
        
        /// <summary>
        /// Sends asynchronous responses
        /// </summary>
        [System.Runtime.InteropServices.DispId(2)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SendResponse([System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string asyncResponse);
    }
    
    /// <summary>
    /// Encrypt and Decrypt take their string as a BSTR and a 32-bit unsigned Key by value, and all
    /// transformation happens in the COM object. The three list and connection getters are
    /// marshalled as Interface, so callers receive runtime-callable wrappers whose lifetime follows
    /// the managed references. DebugMessage passes its enum by value as the enum's underlying
    /// integer.
    /// </summary>
    [System.Runtime.InteropServices.ComImport(), System.Runtime.InteropServices.Guid("6AE66173-582B-44CF-AB58-A11849BF868B"), System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface IEdcUPIFunctions {
        
        /// <summary>
        /// Encrypts the data
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string Encrypt([System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string NormalString, [System.Runtime.InteropServices.In()] uint Key);
        
        /// <summary>
        /// Decrypts the data
        /// </summary>
        [System.Runtime.InteropServices.DispId(2)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string Decrypt([System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string EncryptedString, [System.Runtime.InteropServices.In()] uint Key);
        
        /// <summary>
        /// Gets the list of configured modem connections.
        /// </summary>
        [System.Runtime.InteropServices.DispId(3)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        ModemConnectionList GetModemConnectionList();
        
        /// <summary>
        /// Gets a specific modem connection from the list of configured connections.
        /// </summary>
        [System.Runtime.InteropServices.DispId(4)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        ModemConnection GetModemConnection([System.Runtime.InteropServices.In()] int ModemNumber);
        
        /// <summary>
        /// Outputs a log message for a plug-in
        /// </summary>
        [System.Runtime.InteropServices.DispId(5)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void DebugMessage(DEBUGMESSAGELEVEL level, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string pluginName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string msg);
        
        /// <summary>
        /// GetConfiguredProcessorList returns an Interface-marshalled object like the modem
        /// getters. A null interface pointer from the COM side arrives as null, so the result
        /// should be checked before use.
        /// </summary>
        [System.Runtime.InteropServices.DispId(6)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        ConfiguredProcessorList GetConfiguredProcessorList();
        
        /// <summary>
        /// Returns the different default modem strings to send
        /// </summary>
        [System.Runtime.InteropServices.DispId(7)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetDefaultModemInitStrings([System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string ModemDescription, [System.Runtime.InteropServices.In()] int ProcessorID, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string AuthString, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string SettleString);
    }
    
    /// <summary>
    /// As with IEdcSettings2, all seven base members are redeclared first, in order and with their
    /// DispIds 1 to 7, so that SystemParameters lands in the slot after them.
    /// </summary>
    [System.Runtime.InteropServices.ComImport(), System.Runtime.InteropServices.Guid("CCDA18C6-4AC1-4F67-84EA-9B293678B412"), System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface IEdcUPIFunctions2 : IEdcUPIFunctions {
        
        /// <summary>
        /// Encrypt keeps DispId 1 and the BStr marshalling on both its string parameter and its
        /// result.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        new string Encrypt([System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string NormalString, [System.Runtime.InteropServices.In()] uint Key);
        
        [System.Runtime.InteropServices.DispId(2)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        new string Decrypt([System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string EncryptedString, [System.Runtime.InteropServices.In()] uint Key);
        
        /// <summary>
        /// GetModemConnectionList and GetModemConnection must keep their Interface return
        /// marshalling. Without it the returned pointer would be treated under the default rules
        /// for the declared type.
        /// </summary>
        [System.Runtime.InteropServices.DispId(3)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        new ModemConnectionList GetModemConnectionList();
        
        [System.Runtime.InteropServices.DispId(4)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        new ModemConnection GetModemConnection([System.Runtime.InteropServices.In()] int ModemNumber);
        
        /// <summary>
        /// The enum parameter has no MarshalAs here or in the base interface, so both slots pass it
        /// the same way as an integer.
        /// </summary>
        [System.Runtime.InteropServices.DispId(5)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        new void DebugMessage(DEBUGMESSAGELEVEL level, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string pluginName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string msg);
        
        [System.Runtime.InteropServices.DispId(6)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        new ConfiguredProcessorList GetConfiguredProcessorList();
        
        /// <summary>
        /// AuthString and SettleString are out-only BSTRs. Both are written on return, and either
        /// may be null.
        /// </summary>
        [System.Runtime.InteropServices.DispId(7)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        new void GetDefaultModemInitStrings([System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string ModemDescription, [System.Runtime.InteropServices.In()] int ProcessorID, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string AuthString, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string SettleString);
        
        /// <summary>
        /// SystemParameters takes DispId 8 and the final slot, returning its result as a BSTR.
        /// </summary>
        [System.Runtime.InteropServices.DispId(8)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string SystemParameters();
    }
    
    /// <summary>
    /// Dispatch interface for HTTPSSLConnection Class
    /// </summary>
    [System.Runtime.InteropServices.ComImport(), System.Runtime.InteropServices.Guid("B7051FF2-299E-4AB9-A02F-5EC424E28192"), System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface IHTTPSSLConnection {
        
        /// <summary>
        /// Host the request goes to. Host, IPPort and timeout are the properties 062 sets; their
        /// DispIds are not given anywhere, so they take the free numbers 1, 2 and 4 in order.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        string Host { [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] get; [param: System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] set; }
        
        /// <summary>
        /// Port on the host
        /// </summary>
        [System.Runtime.InteropServices.DispId(2)]
        int IPPort { get; set; }
        
        /// <summary>
        /// Adds a header to the HTTPS request
        /// </summary>
        [System.Runtime.InteropServices.DispId(3)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AddRequestHeader([System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string newHeader, [System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string newVal);
        
        /// <summary>
        /// Time to wait for the host (062 sets 60)
        /// </summary>
        [System.Runtime.InteropServices.DispId(4)]
        int timeout { get; set; }
        
        /// <summary>
        /// Sets the HTTP version to use when sending the https request
        /// </summary>
        [System.Runtime.InteropServices.DispId(5)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetHttpVersion([System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string MajorVersionNumber, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string MinorVersionNumber);
        
        /// <summary>
        /// Send an https message
        /// </summary>
        [System.Runtime.InteropServices.DispId(8)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool SendHTTPMessage([System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string MsgToSend, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string ErrorMessage);
        
        /// <summary>
        /// Gets a response from the host
        /// </summary>
        [System.Runtime.InteropServices.DispId(9)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool GetResponse([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string ResponseBuffer, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string ErrorMessage);
        
        /// <summary>
        /// Sends the message to the https host and waits for a response
        /// </summary>
        [System.Runtime.InteropServices.DispId(10)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool DefaultSendReceiveMessage([System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string MessageToSend, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string ResponseMessage, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string ErrorMessage);
    }
}
