/*
 * Declares one delegate for each of the nine IUPIClient2 methods, each with the same parameters
 * and marshalling attributes as its method. ComVisible(false) keeps these delegate types out of
 * the COM view of the assembly. The types themselves only describe signatures and hold no state.
 */
namespace EdcSvr.UpiClient.Interop;

using System.Runtime.InteropServices;

[ComVisible(false)]
public delegate void IUPIClient2_ConfigureEventHandler();
[ComVisible(false)]
public delegate void IUPIClient2_ConfigureWithIndexEventHandler([In] int nIndex);
[return: MarshalAs(UnmanagedType.BStr)]
[ComVisible(false)]
public delegate string IUPIClient2_GetPluginNameEventHandler();
[ComVisible(false)]
public delegate int IUPIClient2_GetSettlementProcessorIDEventHandler([In] int processorindex);
[return: MarshalAs(UnmanagedType.BStr)]
[ComVisible(false)]
public delegate string IUPIClient2_GetVersionEventHandler();
[ComVisible(false)]
public delegate void IUPIClient2_InitEventHandler([In, MarshalAs(UnmanagedType.Interface)] EdcUPI callback);
[ComVisible(false)]
public delegate bool IUPIClient2_IsCardTypeSupportedEventHandler([In] int nCardType);
/// <summary>
/// Like ProcessRequest, this passes syncResponse by reference as a BSTR in both directions.
/// </summary>
[ComVisible(false)]
public delegate UPIRESPONSETYPE IUPIClient2_ProcessRequestEventHandler([In, MarshalAs(UnmanagedType.BStr)] string request, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string syncResponse);
[ComVisible(false)]
public delegate void IUPIClient2_ShutDownEventHandler();
