/*
 * Declares one delegate for each of the eleven IUPIClient4 methods, each matching its method's
 * parameters, return type and BSTR marshalling. ComVisible(false) keeps them out of the
 * COM-visible surface. Apart from the added RequiresUniquePosTerminalIdForSettlement handler, the
 * set mirrors the IUPIClient3 delegates.
 */
namespace EdcSvr.UpiClient.Interop;

using System.Runtime.InteropServices;

[ComVisible(false)]
public delegate void IUPIClient4_ConfigureEventHandler();
[ComVisible(false)]
public delegate void IUPIClient4_ConfigureWithIndexEventHandler([In] int nIndex);
[return: MarshalAs(UnmanagedType.BStr)]
[ComVisible(false)]
public delegate string IUPIClient4_GetPluginNameEventHandler();
[ComVisible(false)]
public delegate int IUPIClient4_GetSettlementProcessorIDEventHandler([In] int processorindex);
[return: MarshalAs(UnmanagedType.BStr)]
[ComVisible(false)]
public delegate string IUPIClient4_GetVersionEventHandler();
[ComVisible(false)]
public delegate void IUPIClient4_InitEventHandler([In, MarshalAs(UnmanagedType.Interface)] EdcUPI callback);
[ComVisible(false)]
public delegate bool IUPIClient4_IsCardTypeSupportedEventHandler([In] int nCardType);
[ComVisible(false)]
public delegate bool IUPIClient4_IsRealtimeReversalRequiredEventHandler([In] int nCardType, [In] int processorindex);
/// <summary>
/// UPIRESPONSETYPE is returned as the method returns it, while syncResponse is both read and
/// written back.
/// </summary>
[ComVisible(false)]
public delegate UPIRESPONSETYPE IUPIClient4_ProcessRequestEventHandler([In, MarshalAs(UnmanagedType.BStr)] string request, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string syncResponse);
/// <summary>
/// This is the only handler that is new in this set.
/// </summary>
[ComVisible(false)]
public delegate bool IUPIClient4_RequiresUniquePosTerminalIdForSettlementEventHandler([In] int processorindex);
[ComVisible(false)]
public delegate void IUPIClient4_ShutDownEventHandler();
