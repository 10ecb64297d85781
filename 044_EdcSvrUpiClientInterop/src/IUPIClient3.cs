/*
 * Adds IsRealtimeReversalRequired to the UPI client contract. All nine IUPIClient2 members are
 * declared again, in the same order, so that the vtable slots line up with the native interface
 * before the new slot.
 */
namespace EdcSvr.UpiClient.Interop;

using System.Runtime.InteropServices;

[ComImport, Guid("1B2CD35F-DE50-4C7D-90BC-8F7386100E2E"), TypeLibType(4288)]
public interface IUPIClient3 : IUPIClient2
{
    // Inherited from IUPIClient2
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

    /// <summary>
    /// This is the tenth slot. It takes the card type together with a processor index, the same
    /// kind of index that GetSettlementProcessorID accepts.
    /// </summary>
    [DispId(10)]
    bool IsRealtimeReversalRequired([In] int nCardType, [In] int processorindex);
}
