/*
 * Extends the UPI client interface with card-type, settlement-processor and indexed-configuration
 * calls. The six base members are declared again first, in the base order, because COM interop
 * takes no vtable slots from the .NET base interface.
 */
namespace EdcSvr.UpiClient.Interop;

using System.Runtime.InteropServices;

[ComImport, Guid("F3F9B29B-33C5-420A-873B-518364DF7A03"), TypeLibType(4288)]
public interface IUPIClient2 : IUPIClient
{
    // Inherited from IUPIClient
    [DispId(1)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetVersion();
    [DispId(2)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetPluginName();
    [DispId(3)]
    void Init ([In, MarshalAs(UnmanagedType.Interface)] EdcUPI callback);
    [DispId(4)]
    void Configure();
    [DispId(5)]
    UPIRESPONSETYPE ProcessRequest ([In, MarshalAs(UnmanagedType.BStr)] string request, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string syncResponse);
    [DispId(6)]
    void ShutDown();

    /// <summary>
    /// The members added by this interface start here, after the base slots. New members must go
    /// after these, never between them.
    /// </summary>
    [DispId(7)]
    bool IsCardTypeSupported([In] int nCardType);
    [DispId(8)]
    int GetSettlementProcessorID([In] int processorindex);
    [DispId(9)]
    void ConfigureWithIndex([In] int nIndex);
}
