/*
 * Declares one delegate for each of the ten IUPIClient3 methods, copying the parameter and BSTR
 * marshalling attributes of each one. ComVisible(false) hides the delegate types from COM. They
 * differ from the IUPIClient2 set only by the added IsRealtimeReversalRequired handler.
 */
namespace EdcSvr.UpiClient.Interop;

using System.Runtime.InteropServices;

[ComVisible(false)]
public delegate void IUPIClient3_ConfigureEventHandler();
[ComVisible(false)]
public delegate void IUPIClient3_ConfigureWithIndexEventHandler([In] int nIndex);
[return: MarshalAs(UnmanagedType.BStr)]
[ComVisible(false)]
public delegate string IUPIClient3_GetPluginNameEventHandler();
[ComVisible(false)]
public delegate int IUPIClient3_GetSettlementProcessorIDEventHandler([In] int processorindex);
[return: MarshalAs(UnmanagedType.BStr)]
[ComVisible(false)]
public delegate string IUPIClient3_GetVersionEventHandler();
[ComVisible(false)]
public delegate void IUPIClient3_InitEventHandler([In, MarshalAs(UnmanagedType.Interface)] EdcUPI callback);
[ComVisible(false)]
public delegate bool IUPIClient3_IsCardTypeSupportedEventHandler([In] int nCardType);
/// <summary>
/// Its parameter order, card type first and processor index second, must match the interface
/// method.
/// </summary>
[ComVisible(false)]
public delegate bool IUPIClient3_IsRealtimeReversalRequiredEventHandler([In] int nCardType, [In] int processorindex);
[ComVisible(false)]
public delegate UPIRESPONSETYPE IUPIClient3_ProcessRequestEventHandler([In, MarshalAs(UnmanagedType.BStr)] string request, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string syncResponse);
[ComVisible(false)]
public delegate void IUPIClient3_ShutDownEventHandler();
