/*
 * Declares the base dual COM interface of a UPI client plugin, covering version and name queries,
 * Init with a callback, configuration, request processing and shutdown.
 */
namespace EdcSvr.UpiClient.Interop;

using System.Runtime.InteropServices;

[ComImport, TypeLibType(4288), Guid("F3F9B29A-33C5-420A-873B-518364DF7A03")]
public interface IUPIClient
{
    [DispId(1)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetVersion();
    [DispId(2)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetPluginName();
    [DispId(3)]
    void Init([In, MarshalAs(UnmanagedType.Interface)] EdcUPI callback);
    [DispId(4)]
    void Configure();
    /// <summary>
    /// syncResponse is marshalled both ways, so the native side can read the caller's BSTR and
    /// replace it.
    /// </summary>
    [DispId(5)]
    UPIRESPONSETYPE ProcessRequest([In, MarshalAs(UnmanagedType.BStr)] string request, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string syncResponse);
    [DispId(6)]
    void ShutDown();
}
