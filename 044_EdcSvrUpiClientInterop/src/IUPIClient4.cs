/*
 * Adds RequiresUniquePosTerminalIdForSettlement as an eleventh slot. All ten IUPIClient3 members
 * are declared again first, in the same order, so that calls through this interface reach the
 * matching native vtable entries.
 */
namespace EdcSvr.UpiClient.Interop;

using System.Runtime.InteropServices;

[ComImport, TypeLibType(4288), Guid("8C5E72E1-969C-46D2-83F5-DDA863802EC0")]
public interface IUPIClient4 : IUPIClient3
{
    // Inherited from IUPIClient3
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
    [DispId(7)]
    bool IsCardTypeSupported ([In] int nCardType);
    [DispId(8)]
    int GetSettlementProcessorID ([In] int processorindex);
    [DispId(9)]
    void ConfigureWithIndex ([In] int nIndex);
    [DispId(10)]
    bool IsRealtimeReversalRequired([In] int nCardType, [In] int processorindex);

    /// <summary>
    /// This takes only a processor index, with no card type, so the answer applies per settlement
    /// processor.
    /// </summary>
    [DispId(11)]
    bool RequiresUniquePosTerminalIdForSettlement([In] int processorindex);
}
