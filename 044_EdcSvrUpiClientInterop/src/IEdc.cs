/*
 * Declares the managed view of a native COM interface so .NET code can call, through a
 * runtime-callable wrapper, members named for authorizations, voids, credits, settlements,
 * configuration, reporting and status polling. The interface is imported and derives from
 * IUnknown, so the runtime dispatches every call by vtable slot, and those slots follow the order
 * of declaration here; reordering, inserting or removing members would send calls to the wrong
 * native function. Transaction-style calls hand one deadParms struct by reference and read results
 * back from it. Listing calls write into memory at IntPtr addresses the caller supplies, and
 * polling calls report through out ints.
 */
namespace EdcSvr.UpiClient.Interop;

using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

/// <summary>
/// This GUID is the interface ID the runtime asks for through QueryInterface when a COM wrapper is
/// cast to IEdc. If the native object does not answer to it, the cast throws InvalidCastException.
/// </summary>
[Guid("583B6E8E-64F1-11D1-8EF3-0041154AB0A4")]
[ComConversionLoss]
[ComImport]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public interface IEdc
{
    /// <summary>
    /// No member has a managed body; the runtime forwards each call to the native object.
    /// PreserveSig is not set, so a failing HRESULT is raised as an exception, usually
    /// COMException, and a void result means only that HRESULT. The deadParms struct is ref with In
    /// and Out: the caller fills its fields, the native side may change them, and they are copied
    /// back after return.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IAuthorize([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IVoid([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void ICredit([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IPreAuthorize([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IAdjust([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms parms);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IForce([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void ISettleBatch([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IForceSettle([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IStartRequestManager();

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IStopRequestManager();

    /// <summary>
    /// The HRESULT stays hidden, so this int is the native retval out-parameter mapped to a managed
    /// return value. It is data, not a status code.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I4)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    int IIsSettled([In, MarshalAs(UnmanagedType.I4)] int nProcessorID, [In, MarshalAs(UnmanagedType.I4)] int nProcessorIndex);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.I4)]
    int IIsRequestManagerRunning();

    /// <summary>
    /// ppCurrentBatch is an IntPtr passed by value, so [Out] changes nothing: the native side can
    /// only write through the address it is given, and the caller must supply one it owns, for
    /// example from Marshal.AllocHGlobal. ComAliasName records CBATCHTXNSTRUCT as the element type,
    /// which the caller reads back with Marshal.PtrToStructure using the count returned in pCount.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IGetCurrentBatch([In, MarshalAs(UnmanagedType.I4)] int nProcessor, [In, MarshalAs(UnmanagedType.I4)] int TypeMask, out int pCount, [Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] IntPtr ppCurrentBatch);

    /// <summary>
    /// There is no ComAliasName here, so the element type written at this address is not stated;
    /// the code that reads it must know the layout on its own.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IGetCurrentPMSBatch(out int pCount, [Out] IntPtr ppCurrentPMSBatch);

    /// <summary>
    /// Unlike the batch listing above, this address is declared for deadParms, the same struct the
    /// transaction members take by reference.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IGetCurrentBatchEvents([In, MarshalAs(UnmanagedType.I4)] int nProcessor, out int pCount, [Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] IntPtr ppCurrentBatchEvents);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.I4)]
    int ICountAllBatchTransactions([In, MarshalAs(UnmanagedType.I4)] int nProcessorID, [In, MarshalAs(UnmanagedType.I4)] int nProcessorIndex);

    /// <summary>
    /// The processorArray travels both ways and an int is returned as well, so the filled struct
    /// and the result are two separate outputs.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.I4)]
    int IGetConfiguredProcessors([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.processorArray")] ref processorArray pProcessors);

    /// <summary>
    /// pProcessorID and pProcessorIndex are ref ints that carry a value in and return one out.
    /// Their names match the ID and index pair that IIsSettled, ICountAllBatchTransactions and
    /// IGetProcessorName take as inputs.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IGetNthConfiguredProcessor([In, MarshalAs(UnmanagedType.I4)] int n, [In, Out, ComAliasName("EdcSvr.UpiClient.Interop.processorArray")] ref processorArray pProcessors, [In, Out, MarshalAs(UnmanagedType.I4)] ref int pProcessorID, [In, Out, MarshalAs(UnmanagedType.I4)] ref int pProcessorIndex);

    /// <summary>
    /// szName is ref byte, so only the address of one byte crosses the boundary. Callers pass the
    /// first element of a byte array, for example ref buffer[0] of a 64-byte array with nStrMax 64,
    /// and decode afterwards what was written. Byte is blittable, so the element is pinned only for
    /// the duration of the call.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IGetProcessorName([In, MarshalAs(UnmanagedType.I4)] int nStrMax, [In, Out] ref byte szName, [In, MarshalAs(UnmanagedType.I4)] int nProcessorID, [In, MarshalAs(UnmanagedType.I4)] int nProcessorIndex);

    [return: MarshalAs(UnmanagedType.I4)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    int IIsProcessorIdObsolete([In, MarshalAs(UnmanagedType.I4)] int nProcessorID);

    /// <summary>
    /// The size comes first and the address second, declared for MODEM elements; as with the other
    /// IntPtr outputs, the caller owns the address passed.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IGetConfiguredModemList(out int pSize, [Out, ComAliasName("EdcSvr.UpiClient.Interop.MODEM")] IntPtr pConfiguredModemList);

    /// <summary>
    /// Two ref ints go in and come back, and a separate int is returned, so the call yields three
    /// values.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.I4)]
    int INeedProcessorIndexDlg([In, MarshalAs(UnmanagedType.I4)] int nCardType, [In, Out, MarshalAs(UnmanagedType.I4)] ref int pIDType, [In, Out, MarshalAs(UnmanagedType.I4)] ref int pStoreNum);

    /// <summary>
    /// This is a plain out struct: the native side fills processorArray without reading the
    /// caller's copy, unlike the ref form in IGetConfiguredProcessors.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IGetProcessorsWithMultIndexs([ComAliasName("EdcSvr.UpiClient.Interop.processorArray")] out processorArray pProcessors, [In, MarshalAs(UnmanagedType.I4)] int nIDType, out int pNumProcessors);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.I4)]
    int IGetConfiguredProcessorTypes([ComAliasName("EdcSvr.UpiClient.Interop.processorArray")] out processorArray pProcessors);

    /// <summary>
    /// cardArray is out only, so whatever the caller's variable held before the call is not sent.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IGetCards([ComAliasName("EdcSvr.UpiClient.Interop.cardArray")] out cardArray pCards);

    /// <summary>
    /// The cardArray is passed by value and marked In, so nothing the native side writes into it
    /// comes back to the caller.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IPutCards([In, ComAliasName("EdcSvr.UpiClient.Interop.cardArray")] cardArray Cards);

    /// <summary>
    /// The struct is passed by reference but marked In only, so the marshaler need not copy native
    /// changes back. If processorArray is not blittable, any edit the native side makes is lost.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IPutProcessors([In, ComAliasName("EdcSvr.UpiClient.Interop.processorArray")] ref processorArray pProcessors);

    /// <summary>
    /// Each StringBuilder is marshaled as an ANSI buffer sized from its Capacity and copied back
    /// after the call. Only nStrMax is passed, not each capacity, so every builder should have a
    /// capacity of at least nStrMax, for example new StringBuilder(32) with nStrMax 32. A null
    /// builder goes across as a null pointer.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IGetPhoneNumberParms([In, MarshalAs(UnmanagedType.I4)] int nStrMax, [In, MarshalAs(UnmanagedType.LPStr)] string? szIniSection, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder? szAuthPhoneNumber, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder? szVoiceAuthPhoneNumber, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder? szSettlePhoneNumber, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder? szVoiceSettlePhoneNumber, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder? szHelpDeskPhoneNumber, out int pSettlementProcessorID, out int pModemNumber, out int pLingerTime, out int pSpecialConnectionLogin);

    /// <summary>
    /// Every string goes in as LPStr, converted to the system ANSI code page for the call, and a
    /// null string is passed as a null pointer. The four trailing ints travel by value.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IPutPhoneNumberParms([In, MarshalAs(UnmanagedType.LPStr)] string? szIniSection, [In, MarshalAs(UnmanagedType.LPStr)] string? szAuthPhoneNumber, [In, MarshalAs(UnmanagedType.LPStr)] string? szVoiceAuthPhoneNumber, [In, MarshalAs(UnmanagedType.LPStr)] string? szSettlePhoneNumber, [In, MarshalAs(UnmanagedType.LPStr)] string? szVoiceSettlePhoneNumber, [In, MarshalAs(UnmanagedType.LPStr)] string? szHelpDeskPhoneNumber, [In, MarshalAs(UnmanagedType.I4)] int SettlementProcessorID, [In, MarshalAs(UnmanagedType.I4)] int ModemNumber, [In, MarshalAs(UnmanagedType.I4)] int LingerTime, [In, MarshalAs(UnmanagedType.I4)] int SpecialConnectionLogin);

    /// <summary>
    /// The single nStrMax applies to both output builders, so both need at least that capacity.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IGetModemInitString([In, MarshalAs(UnmanagedType.I4)] int nStrMax, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder? szAuthInitStr, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder? szSettleInitStr, [In, MarshalAs(UnmanagedType.I4)] int ProcID, [In, MarshalAs(UnmanagedType.I4)] int ModemNum);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IPutModemInitString([In, MarshalAs(UnmanagedType.LPStr)] string? szAuthInitStr, [In, MarshalAs(UnmanagedType.LPStr)] string? szSettleInitStr, [In, MarshalAs(UnmanagedType.I4)] int ProcID, [In, MarshalAs(UnmanagedType.I4)] int ModemNum);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void ISetDefaultModemInitStrings([In, MarshalAs(UnmanagedType.LPStr)] string? ModemDesc, [In, MarshalAs(UnmanagedType.I4)] int ModemNum);

    /// <summary>
    /// Here nSize, not nStrMax, is the buffer size, and it comes after the output builder. It
    /// should match szString's capacity.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IGetIniString([In, MarshalAs(UnmanagedType.LPStr)] string? szSection, [In, MarshalAs(UnmanagedType.LPStr)] string? szKey, [In, MarshalAs(UnmanagedType.LPStr)] string? szDefault, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder? szString, [In, MarshalAs(UnmanagedType.I4)] int nSize, [In, MarshalAs(UnmanagedType.LPStr)] string? szFileName);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IPutIniString([In, MarshalAs(UnmanagedType.LPStr)] string? szSection, [In, MarshalAs(UnmanagedType.LPStr)] string? szKey, [In, MarshalAs(UnmanagedType.LPStr)] string? szString, [In, MarshalAs(UnmanagedType.LPStr)] string? szFileName);

    /// <summary>
    /// The default travels as an int, and the value read comes back as the return value rather than
    /// through an out parameter.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I4)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    int IGetIniInt([In, MarshalAs(UnmanagedType.LPStr)] string? szSection, [In, MarshalAs(UnmanagedType.LPStr)] string? szKey, [In, MarshalAs(UnmanagedType.I4)] int nDefault, [In, MarshalAs(UnmanagedType.LPStr)] string? szFileName);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IPutIniInt([In, MarshalAs(UnmanagedType.LPStr)] string? szSection, [In, MarshalAs(UnmanagedType.LPStr)] string? szKey, [In, MarshalAs(UnmanagedType.I4)] int nIntVal, [In, MarshalAs(UnmanagedType.LPStr)] string? szFileName);

    /// <summary>
    /// [Out, In] is the same as [In, Out]: the STOREINFO struct is sent and then copied back.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IGetStoreInfo([Out, In, ComAliasName("EdcSvr.UpiClient.Interop.STOREINFO")] ref STOREINFO pStoreinfo);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IPMSAuthorize([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IPMSAdjust([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IPMSDelete([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IPMSInquire([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    /// <summary>
    /// This reports through an out int, while IIsSettled uses a return value. Both forms pass a
    /// native output pointer; the difference only shapes the managed call.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IIsCheckAuthSupported([In, MarshalAs(UnmanagedType.I4)] int nProcessorID, out int pRetval);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void ICheckAuth([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IIsGetCurrentBalanceSupported([In, MarshalAs(UnmanagedType.I4)] int nProcessorID, out int pRetval);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IGetCurrentBatchTotals([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IIsGetPrevBalanceSupported([In, MarshalAs(UnmanagedType.I4)] int nProcessorID, out int pRetval);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IGetPrevBatchTotals([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IIsPMSInquirySupported(out int pRetval);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IIsPurgeBatchSupported([In, MarshalAs(UnmanagedType.I4)] int nProcessorID, out int pRetval);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IPurgeBatch([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    /// <summary>
    /// Only a byte address is passed and no length goes with it, so the array behind the ref must
    /// be sized for whatever the native side writes. The same holds for the three directory and
    /// file-name calls that follow.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IGetParmsFileName([In, Out] ref byte szParmsFileName);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IGetPMSFileName([In, Out] ref byte szPMSFileName);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IGetFenviviaDir([In, Out] ref byte szFenviviaDir);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IGetDataDir([In, Out] ref byte szDataDir);

    /// <summary>
    /// Both outputs are pure out values: a DISPLAYMESSAGE struct filled natively and an int set
    /// beside it.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IGetNextDisplayMessage([ComAliasName("EdcSvr.UpiClient.Interop.DISPLAYMESSAGE")] out DISPLAYMESSAGE pMsgs, out int pSucceeded);

    /// <summary>
    /// bPMS is marshaled as a 32-bit int, not a bool. nSize is the one size for all three builders,
    /// so each needs at least that capacity.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IGetStatus([In, MarshalAs(UnmanagedType.I4)] int bPMS, [In, MarshalAs(UnmanagedType.I4)] int nLine, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder? szHeading, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder? szModem, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder? szProcessor, [In, MarshalAs(UnmanagedType.I4)] int nSize);

    /// <summary>
    /// Six doubles come back through out parameters in the order declared, so the native side must
    /// write them in that same order.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IGetTotals([In, MarshalAs(UnmanagedType.I4)] int nCardType, out double dAmount, out double dTips, out double dTotal, out double dCredits, out double dVoids, out double dCashBack);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void ICheckIfNeedToUpdateDisplay(out int pUpdate);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void ICheckIfNeedToUpdateStatus(out int pUpdate);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IGetSevereError(out int pError);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void ICanRunPMS(out int pCanRunPMS);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void ICanRunEDC(out int pCanRunEDC);

    /// <summary>
    /// This address is declared for CBATCHINFOSTRUCT elements, the same type that
    /// IFilterTxnsFromBatch and the offline-transaction members take by reference.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IGetRptBatches(out int pRptBatchCount, [Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHINFOSTRUCT")] IntPtr ppRptBatches);

    /// <summary>
    /// Two caller-supplied addresses receive output, one declared for CBATCHTXNSTRUCT and one for
    /// deadParms, each with its own count. RptParms is copied by value, so native edits to it do
    /// not return. pEmployees is marshaled as a single struct reference, and nEmpCount is a
    /// separate int that the marshaler does not link to it.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IFilterTxnsFromBatch([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHINFOSTRUCT")] ref CBATCHINFOSTRUCT pCBI, out int pCountBatchTxns, out int pCountTxnParms, [Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] IntPtr ppBatchTxns, [Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] IntPtr ppTxnParms, [In, ComAliasName("EdcSvr.UpiClient.Interop.REPORTPARMSTRUCT")] REPORTPARMSTRUCT RptParms, [In, MarshalAs(UnmanagedType.I4)] int nEmpCount, [In, ComAliasName("EdcSvr.UpiClient.Interop.CEMPLOYEEINFOSTRUCT")] ref CEMPLOYEEINFOSTRUCT pEmployees);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IDebug([In, MarshalAs(UnmanagedType.LPStr)] string? msg);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IGetPMSReport([In, MarshalAs(UnmanagedType.I4)] int nMaxStr, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder? szPMSRptFileName);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IGetPMSType(out uint uPMSType);

    /// <summary>
    /// The caller's double is read on the native side and overwritten with whatever value is
    /// returned.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IGetEdcFloorDown([In, Out] ref double edcfloordown);

    /// <summary>
    /// Unit comes back as an unsigned out value. The three builders after it share nStrMax as their
    /// size.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IGetRptName([In, MarshalAs(UnmanagedType.I4)] int nStrMax, out uint Unit, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder? UnitName, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder? Addr1, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder? Addr2);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IDetermineCardTypeFromNumber([In, MarshalAs(UnmanagedType.LPStr)] string? ident, out int type);

    /// <summary>
    /// Both strings are converted to ANSI for the call. The result comes back through an out int,
    /// not a return value.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IClientLogin([In, MarshalAs(UnmanagedType.LPStr)] string? szClientMachineName, [In, MarshalAs(UnmanagedType.LPStr)] string? szPassword, out int pbLoginSucceeded);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IClientLogout([In, MarshalAs(UnmanagedType.LPStr)] string? szClientMachineName);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IGetNumConnectedClients(out int nClients);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IGetCardTypeName([In, MarshalAs(UnmanagedType.I4)] int nCardType, [In, MarshalAs(UnmanagedType.I4)] int nStrMax, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder? Name);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IValidCardNumber([In, MarshalAs(UnmanagedType.LPStr)] string? cardnumber, out int pbValid);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IValidExpiration([In, MarshalAs(UnmanagedType.LPStr)] string? cardnumber, [In, MarshalAs(UnmanagedType.LPStr)] string? exp, [In, MarshalAs(UnmanagedType.I4)] int nStrMax, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder? errbuf, out int pbValid);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.I4)]
    int ICountAllRejectedBatchTransactions([In, MarshalAs(UnmanagedType.I4)] int nProcessorID, [In, MarshalAs(UnmanagedType.I4)] int nProcessorIndex);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IGetRejectBatch(out int pCount, [Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] IntPtr ppCurrentBatch);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IGetConfiguredSpecialConnectionLoginList(out int pSize, [Out, ComAliasName("EdcSvr.UpiClient.Interop.connectionLogin")] IntPtr pConfiguredConnectionList);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IGetDatawireConfigInfo([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.DATAWIRECONFIGINFO")] ref DATAWIRECONFIGINFO pDatawireConfigInfo);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.I4)]
    int ICountAllOfflineTransactions();

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IGetOfflineTransactions(out int pCount, [Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] IntPtr ppOfflineTxns);

    /// <summary>
    /// pCBI is sent and copied back, while CONDITIONSTRUCT is out only and filled natively.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IAbandonOfflineTxn([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHINFOSTRUCT")] ref CBATCHINFOSTRUCT pCBI, [ComAliasName("EdcSvr.UpiClient.Interop.CONDITIONSTRUCT")] out CONDITIONSTRUCT pCondition);

    /// <summary>
    /// pTxn has no direction attributes, so as a ref it defaults to both in and out.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IManualApproveOfflineTxn([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHINFOSTRUCT")] ref CBATCHINFOSTRUCT pCBI, [ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] ref CBATCHTXNSTRUCT pTxn, [ComAliasName("EdcSvr.UpiClient.Interop.CONDITIONSTRUCT")] out CONDITIONSTRUCT pCondition);

    /// <summary>
    /// pCondition comes before pTxn here, the reverse of IManualApproveOfflineTxn. Arguments are
    /// passed by position, so this order must match the native signature.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IResubmitOfflineTxn([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHINFOSTRUCT")] ref CBATCHINFOSTRUCT pCBI, [ComAliasName("EdcSvr.UpiClient.Interop.CONDITIONSTRUCT")] out CONDITIONSTRUCT pCondition, [In, Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] ref CBATCHTXNSTRUCT pTxn);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IIsCardTypeSupported([In, MarshalAs(UnmanagedType.I4)] int nProcessorID, [In, MarshalAs(UnmanagedType.I4)] int nCardType, out int pRetval);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IGetPMSNumOfCats(out uint uPMSNumOfCats);

    /// <summary>
    /// No element type is declared for this address; Num is the count the caller reads alongside
    /// it.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IGetSettleInfo(out int Num, [Out] IntPtr pSettleInfo);

    /// <summary>
    /// This string is LPWStr, unlike the others here, so ProcessorName is passed as UTF-16 without
    /// ANSI conversion.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IGetNumBatchEvents([In, MarshalAs(UnmanagedType.LPWStr)] string? ProcessorName, out int Num);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void IGetMLIConfigInfo([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.MLICONFIGINFO")] ref MLICONFIGINFO pMLIConfigInfo);

    [return: MarshalAs(UnmanagedType.I4)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    int IIsSettling([In, MarshalAs(UnmanagedType.I4)] int nProcessorID, [In, MarshalAs(UnmanagedType.I4)] int nProcessorIndex);

    [return: MarshalAs(UnmanagedType.I4)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    int IVerifyPlugin([In, MarshalAs(UnmanagedType.I4)] int ProcessorID);

    /// <summary>
    /// The marshaler turns the native BSTR into a managed string and frees the BSTR; a null BSTR
    /// comes back as null.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    string? IGetPluginProgId([In, MarshalAs(UnmanagedType.I4)] int ProcessorID);

    /// <summary>
    /// This is the last vtable slot declared. Any member added after it would take the next slot
    /// and must exist natively at that position.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.I4)]
    int IGetAllProcessorTypes([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.processorArray")] ref processorArray pProcessors);
}
