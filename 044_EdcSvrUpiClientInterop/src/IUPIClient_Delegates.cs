/*
 * Declares one delegate for each of the six base IUPIClient methods, copying their parameters and
 * BSTR marshalling, and marks each one ComVisible(false).
 */
namespace EdcSvr.UpiClient.Interop;

using System.Runtime.InteropServices;

[return: MarshalAs(UnmanagedType.BStr)]
[ComVisible(false)]
public delegate string IUPIClient_GetPluginNameEventHandler();
[return: MarshalAs(UnmanagedType.BStr)]
[ComVisible(false)]
public delegate string IUPIClient_GetVersionEventHandler();
[ComVisible(false)]
public delegate void IUPIClient_InitEventHandler([In, MarshalAs(UnmanagedType.Interface)] EdcUPI callback);
[ComVisible(false)]
public delegate void IUPIClient_ConfigureEventHandler();
/// <summary>
/// The ref BSTR means a handler may replace the caller's syncResponse string.
/// </summary>
[ComVisible(false)]
public delegate UPIRESPONSETYPE IUPIClient_ProcessRequestEventHandler([In, MarshalAs(UnmanagedType.BStr)] string request, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string syncResponse);
[ComVisible(false)]
public delegate void IUPIClient_ShutDownEventHandler();
