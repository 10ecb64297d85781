/*
 * Declares a COM interface through which managed code drives a native component for card
 * transactions (authorize, void, credit, pre-authorize, adjust, force), batch settlement,
 * reporting, processor and modem configuration, INI settings and offline-transaction handling. No
 * member has a managed body, so every call goes through the COM object's vtable. Each of those six
 * transaction calls passes one deadParms structure by reference, copied in and back out, so the
 * caller reads results from the same variable it filled. List results come back as an out count
 * plus a caller-supplied address. String results are written into caller buffers, often with a
 * size argument.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

namespace EdcSvr.UpiClient.Interop;

/// <summary>
/// ComImport with this Guid binds the interface to a native interface identifier, and
/// InterfaceIsIUnknown makes calls early-bound through vtable slots rather than IDispatch. The
/// runtime assigns slots in declaration order, so inserting, removing or reordering a member shifts
/// every later slot. Because no member uses PreserveSig, a failing HRESULT reaches managed code as
/// an exception, and an int or string return is the native method's trailing retval parameter.
/// </summary>
[ComImport]
[Guid("098572E2-5D81-4678-B3E0-9CB23CDB8AC5")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public interface IEdc5 : IEdc4
{
    /// <summary>
    /// deadParms is marshaled in and copied back. The caller fills request fields before the call
    /// and reads the outcome from the same variable afterwards. The following void, credit,
    /// pre-authorize, adjust and force calls use the same shape.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IAuthorize([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void IVoid([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void ICredit([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void IPreAuthorize([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void IAdjust([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms parms);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void IForce([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    /// <summary>
    /// Settlement also uses the in-out deadParms shape. Elsewhere in the interface a processor is
    /// addressed by an ID plus index pair, as in IIsSettled below, rather than by a structure.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void ISettleBatch([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void IForceSettle([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    /// <summary>
    /// These two calls have no arguments and no result, so a failure shows up only as an exception
    /// translated from the HRESULT. IIsRequestManagerRunning returns its answer as a plain int.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IStartRequestManager();

    [MethodImpl(MethodImplOptions.InternalCall)]
    void IStopRequestManager();

    /// <summary>
    /// The ID and index together pick one configured processor instance. ICountAllBatchTransactions
    /// and IIsSettling take the same pair.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    int IIsSettled([In] int nProcessorID, [In] int nProcessorIndex);

    [MethodImpl(MethodImplOptions.InternalCall)]
    int IIsRequestManagerRunning();

    /// <summary>
    /// ppCurrentBatch is an IntPtr passed by value. The callee receives whatever address the caller
    /// supplies and writes through it, and nothing comes back in the IntPtr variable itself. pCount
    /// reports how many entries were produced. ComAliasName only records the type-library alias and
    /// does not change marshaling.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IGetCurrentBatch([In] int nProcessor, [In] int TypeMask, out int pCount, [Out][ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] IntPtr ppCurrentBatch);

    /// <summary>
    /// Same count-plus-address shape as IGetCurrentBatch, but with no processor or type-mask
    /// arguments.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IGetCurrentPMSBatch(out int pCount, [Out] IntPtr ppCurrentPMSBatch);

    /// <summary>
    /// Another count-plus-address call. The alias names deadParms as the element type, while
    /// IGetCurrentBatch names CBATCHTXNSTRUCT.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IGetCurrentBatchEvents([In] int nProcessor, out int pCount, [Out][ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] IntPtr ppCurrentBatchEvents);

    [MethodImpl(MethodImplOptions.InternalCall)]
    int ICountAllBatchTransactions([In] int nProcessorID, [In] int nProcessorIndex);

    /// <summary>
    /// processorArray is copied in and back, so the filled array is read from the caller's own
    /// variable. The int return arrives separately from it.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    int IGetConfiguredProcessors([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.processorArray")] ref processorArray pProcessors);

    /// <summary>
    /// Reads entry n of the supplied processorArray and writes that entry's ID and index into the
    /// two ref ints. Their incoming values are also sent.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IGetNthConfiguredProcessor([In] int n, [In][Out][ComAliasName("EdcSvr.UpiClient.Interop.processorArray")] ref processorArray pProcessors, [In][Out] ref int pProcessorID, [In][Out] ref int pProcessorIndex);

    /// <summary>
    /// szName is a reference to one byte. The caller passes ref buf[0] of a byte array, and the
    /// native side writes from there. nStrMax gives the writable length: for a byte[64] the caller
    /// passes 64 and decodes up to the first zero byte.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IGetProcessorName([In] int nStrMax, [In][Out] ref byte szName, [In] int nProcessorID, [In] int nProcessorIndex);

    [MethodImpl(MethodImplOptions.InternalCall)]
    int IIsProcessorIdObsolete([In] int nProcessorID);

    /// <summary>
    /// pSize returns the number of entries, and the list itself is written through the supplied
    /// address.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IGetConfiguredModemList(out int pSize, [Out][ComAliasName("EdcSvr.UpiClient.Interop.MODEM")] IntPtr pConfiguredModemList);

    /// <summary>
    /// pIDType and pStoreNum are in-out. Their values on entry are passed to the native side, and
    /// it may replace them.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    int INeedProcessorIndexDlg([In] int nCardType, [In][Out] ref int pIDType, [In][Out] ref int pStoreNum);

    /// <summary>
    /// With out, the caller's initial processorArray contents are not sent; only the native result
    /// is copied back. pNumProcessors carries the count separately.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IGetProcessorsWithMultIndexs([ComAliasName("EdcSvr.UpiClient.Interop.processorArray")][Out] out processorArray pProcessors, [In] int nIDType, out int pNumProcessors);

    [MethodImpl(MethodImplOptions.InternalCall)]
    int IGetConfiguredProcessorTypes([ComAliasName("EdcSvr.UpiClient.Interop.processorArray")][Out] out processorArray pProcessors);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void IGetCards([ComAliasName("EdcSvr.UpiClient.Interop.cardArray")][Out] out cardArray pCards);

    /// <summary>
    /// cardArray goes by value here, so the struct is copied into the call and nothing returns to
    /// the caller. IGetCards above fills one through out instead.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IPutCards([In][ComAliasName("EdcSvr.UpiClient.Interop.cardArray")] cardArray Cards);

    /// <summary>
    /// Passed by reference but marked [In] only, so the marshaler does not copy changes back into
    /// the caller's processorArray.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IPutProcessors([In][ComAliasName("EdcSvr.UpiClient.Interop.processorArray")] ref processorArray pProcessors);

    /// <summary>
    /// Each [Out] LPStr StringBuilder is marshaled as an ANSI buffer sized from its Capacity and
    /// copied back up to the first null. All five builders therefore need capacity of at least
    /// nStrMax, for example nStrMax 32 with new StringBuilder(32) for each. The four trailing ints
    /// come back through out.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IGetPhoneNumberParms([In] int nStrMax, [In][MarshalAs(UnmanagedType.LPStr)] string szIniSection, [Out][MarshalAs(UnmanagedType.LPStr)] StringBuilder szAuthPhoneNumber, [Out][MarshalAs(UnmanagedType.LPStr)] StringBuilder szVoiceAuthPhoneNumber, [Out][MarshalAs(UnmanagedType.LPStr)] StringBuilder szSettlePhoneNumber, [Out][MarshalAs(UnmanagedType.LPStr)] StringBuilder szVoiceSettlePhoneNumber, [Out][MarshalAs(UnmanagedType.LPStr)] StringBuilder szHelpDeskPhoneNumber, out int pSettlementProcessorID, out int pModemNumber, out int pLingerTime, out int pSpecialConnectionLogin);

    /// <summary>
    /// Takes the same fields in the same order as IGetPhoneNumberParms, but as input strings and
    /// ints. This lets values read there be written back unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IPutPhoneNumberParms([In][MarshalAs(UnmanagedType.LPStr)] string szIniSection, [In][MarshalAs(UnmanagedType.LPStr)] string szAuthPhoneNumber, [In][MarshalAs(UnmanagedType.LPStr)] string szVoiceAuthPhoneNumber, [In][MarshalAs(UnmanagedType.LPStr)] string szSettlePhoneNumber, [In][MarshalAs(UnmanagedType.LPStr)] string szVoiceSettlePhoneNumber, [In][MarshalAs(UnmanagedType.LPStr)] string szHelpDeskPhoneNumber, [In] int SettlementProcessorID, [In] int ModemNumber, [In] int LingerTime, [In] int SpecialConnectionLogin);

    /// <summary>
    /// nStrMax covers both builders. ProcID and ModemNum form the same key that IPutModemInitString
    /// takes.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IGetModemInitString([In] int nStrMax, [Out][MarshalAs(UnmanagedType.LPStr)] StringBuilder szAuthInitStr, [Out][MarshalAs(UnmanagedType.LPStr)] StringBuilder szSettleInitStr, [In] int ProcID, [In] int ModemNum);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void IPutModemInitString([In][MarshalAs(UnmanagedType.LPStr)] string szAuthInitStr, [In][MarshalAs(UnmanagedType.LPStr)] string szSettleInitStr, [In] int ProcID, [In] int ModemNum);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void ISetDefaultModemInitStrings([In][MarshalAs(UnmanagedType.LPStr)] string ModemDesc, [In] int ModemNum);

    /// <summary>
    /// Here the buffer length nSize follows the output builder instead of preceding it. szString's
    /// capacity should be at least nSize.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IGetIniString([In][MarshalAs(UnmanagedType.LPStr)] string szSection, [In][MarshalAs(UnmanagedType.LPStr)] string szKey, [In][MarshalAs(UnmanagedType.LPStr)] string szDefault, [Out][MarshalAs(UnmanagedType.LPStr)] StringBuilder szString, [In] int nSize, [In][MarshalAs(UnmanagedType.LPStr)] string szFileName);

    /// <summary>
    /// Writes under the same section, key and file name arguments that IGetIniString reads from.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IPutIniString([In][MarshalAs(UnmanagedType.LPStr)] string szSection, [In][MarshalAs(UnmanagedType.LPStr)] string szKey, [In][MarshalAs(UnmanagedType.LPStr)] string szString, [In][MarshalAs(UnmanagedType.LPStr)] string szFileName);

    /// <summary>
    /// Unlike IGetIniString, the int comes back as the method's return value rather than through a
    /// buffer.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    int IGetIniInt([In][MarshalAs(UnmanagedType.LPStr)] string szSection, [In][MarshalAs(UnmanagedType.LPStr)] string szKey, [In] int nDefault, [In][MarshalAs(UnmanagedType.LPStr)] string szFileName);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void IPutIniInt([In][MarshalAs(UnmanagedType.LPStr)] string szSection, [In][MarshalAs(UnmanagedType.LPStr)] string szKey, [In] int nIntVal, [In][MarshalAs(UnmanagedType.LPStr)] string szFileName);

    /// <summary>
    /// STOREINFO is copied in and back, so the caller's struct is filled in place.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IGetStoreInfo([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.STOREINFO")] ref STOREINFO pStoreinfo);

    /// <summary>
    /// These calls use the same in-out deadParms pattern as the card transaction calls.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IPMSAuthorize([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void IPMSAdjust([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void IPMSDelete([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void IPMSInquire([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    /// <summary>
    /// This call and the other supported-checks below return their answer through an out int, while
    /// IIsSettled returns its int directly.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IIsCheckAuthSupported([In] int nProcessorID, out int pRetval);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void ICheckAuth([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void IIsGetCurrentBalanceSupported([In] int nProcessorID, out int pRetval);

    /// <summary>
    /// Totals come back inside the caller's deadParms rather than as separate values, unlike
    /// IGetTotals.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IGetCurrentBatchTotals([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void IIsGetPrevBalanceSupported([In] int nProcessorID, out int pRetval);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void IGetPrevBatchTotals([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void IIsPMSInquirySupported(out int pRetval);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void IIsPurgeBatchSupported([In] int nProcessorID, out int pRetval);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void IPurgeBatch([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    /// <summary>
    /// This call and the next three write into a byte buffer passed as ref buf[0], but no length
    /// argument is passed. The native side alone decides how many bytes it writes.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IGetParmsFileName([In][Out] ref byte szParmsFileName);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void IGetPMSFileName([In][Out] ref byte szPMSFileName);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void IGetFenviviaDir([In][Out] ref byte szFenviviaDir);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void IGetDataDir([In][Out] ref byte szDataDir);

    /// <summary>
    /// The message structure and a separate success flag both come back through out parameters.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IGetNextDisplayMessage([ComAliasName("EdcSvr.UpiClient.Interop.DISPLAYMESSAGE")][Out] out DISPLAYMESSAGE pMsgs, out int pSucceeded);

    /// <summary>
    /// nSize, the last argument, applies to all three output builders, each needing at least that
    /// capacity.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IGetStatus([In] int bPMS, [In] int nLine, [Out][MarshalAs(UnmanagedType.LPStr)] StringBuilder szHeading, [Out][MarshalAs(UnmanagedType.LPStr)] StringBuilder szModem, [Out][MarshalAs(UnmanagedType.LPStr)] StringBuilder szProcessor, [In] int nSize);

    /// <summary>
    /// Returns six separate doubles for one card type through out parameters.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IGetTotals([In] int nCardType, out double dAmount, out double dTips, out double dTotal, out double dCredits, out double dVoids, out double dCashBack);

    /// <summary>
    /// This call and ICheckIfNeedToUpdateStatus return a flag through an out int and take no input.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void ICheckIfNeedToUpdateDisplay(out int pUpdate);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void ICheckIfNeedToUpdateStatus(out int pUpdate);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void IGetSevereError(out int pError);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void ICanRunPMS(out int pCanRunPMS);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void ICanRunEDC(out int pCanRunEDC);

    /// <summary>
    /// Count-plus-address shape with CBATCHINFOSTRUCT elements. IFilterTxnsFromBatch takes one such
    /// struct by reference as pCBI.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IGetRptBatches(out int pRptBatchCount, [Out][ComAliasName("EdcSvr.UpiClient.Interop.CBATCHINFOSTRUCT")] IntPtr ppRptBatches);

    /// <summary>
    /// Two counts come back through out ints, and two result lists are written through the supplied
    /// addresses. RptParms is copied into the call by value. pEmployees goes by reference together
    /// with nEmpCount.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IFilterTxnsFromBatch([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.CBATCHINFOSTRUCT")] ref CBATCHINFOSTRUCT pCBI, out int pCountBatchTxns, out int pCountTxnParms, [Out][ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] IntPtr ppBatchTxns, [Out][ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] IntPtr ppTxnParms, [In][ComAliasName("EdcSvr.UpiClient.Interop.REPORTPARMSTRUCT")] REPORTPARMSTRUCT RptParms, [In] int nEmpCount, [In][ComAliasName("EdcSvr.UpiClient.Interop.CEMPLOYEEINFOSTRUCT")] ref CEMPLOYEEINFOSTRUCT pEmployees);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void IDebug([In][MarshalAs(UnmanagedType.LPStr)] string msg);

    /// <summary>
    /// nMaxStr is the limit for szPMSRptFileName, so the builder's capacity should be at least
    /// that.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IGetPMSReport([In] int nMaxStr, [Out][MarshalAs(UnmanagedType.LPStr)] StringBuilder szPMSRptFileName);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void IGetPMSType(out uint uPMSType);

    /// <summary>
    /// The double is sent in and copied back, so its incoming value is passed and may be replaced.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IGetEdcFloorDown([In][Out] ref double edcfloordown);

    /// <summary>
    /// nStrMax applies to all three builders. Unit returns through out as an unsigned int.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IGetRptName([In] int nStrMax, out uint Unit, [Out][MarshalAs(UnmanagedType.LPStr)] StringBuilder UnitName, [Out][MarshalAs(UnmanagedType.LPStr)] StringBuilder Addr1, [Out][MarshalAs(UnmanagedType.LPStr)] StringBuilder Addr2);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void IDetermineCardTypeFromNumber([In][MarshalAs(UnmanagedType.LPStr)] string ident, out int type);

    /// <summary>
    /// The password is sent as an ANSI string. Success is reported through the out int, not through
    /// an exception.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IClientLogin([In][MarshalAs(UnmanagedType.LPStr)] string szClientMachineName, [In][MarshalAs(UnmanagedType.LPStr)] string szPassword, out int pbLoginSucceeded);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void IClientLogout([In][MarshalAs(UnmanagedType.LPStr)] string szClientMachineName);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void IGetNumConnectedClients(out int nClients);

    /// <summary>
    /// nStrMax precedes the output builder, which should have at least that capacity.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IGetCardTypeName([In] int nCardType, [In] int nStrMax, [Out][MarshalAs(UnmanagedType.LPStr)] StringBuilder Name);

    /// <summary>
    ///Utility function that tells you if a given card number has a valid structure.</summary>
    /// <param name="cardnumber">in char cardnumber[] : The card number.</param>
    /// <param name="pbValid">out char pbValid[] : TRUE or FALSE.</param>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IValidCardNumber([In][MarshalAs(UnmanagedType.LPStr)] string cardnumber, out int pbValid);

    /// <summary>
    ///        Utility function to check if a customer-provided card expiration date is valid or not.
    ///        </summary>
    /// <param name="cardnumber">in char cardnumber[] : The card number that is checked to determine the card's type.</param>
    /// <param name="exp">in char[4] exp : A 4-character string for expiration, MMYY format.</param>
    /// <param name="nStrMax">in int strmax : The maximum allowed length of the results buffer.</param>
    /// <param name="errbuf">out char errbuf[] : Buffer for error string in case of error.  </param>
    /// <param name="pbValid">out char pbValid : TRUE or FALSE</param>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IValidExpiration([In][MarshalAs(UnmanagedType.LPStr)] string cardnumber, [In][MarshalAs(UnmanagedType.LPStr)] string exp, [In] int nStrMax, [Out][MarshalAs(UnmanagedType.LPStr)] StringBuilder errbuf, out int pbValid);

    /// <summary>
    /// Returns the count directly. IGetRejectBatch reports its own count through pCount together
    /// with the entries.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    int ICountAllRejectedBatchTransactions([In] int nProcessorID, [In] int nProcessorIndex);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void IGetRejectBatch(out int pCount, [Out][ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] IntPtr ppCurrentBatch);

    /// <summary>
    /// Same count-plus-address shape as IGetConfiguredModemList.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IGetConfiguredSpecialConnectionLoginList(out int pSize, [Out][ComAliasName("EdcSvr.UpiClient.Interop.connectionLogin")] IntPtr pConfiguredConnectionList);

    /// <summary>
    /// The configuration struct is copied in and back, so the caller's variable is filled in place.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IGetDatawireConfigInfo([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.DATAWIRECONFIGINFO")] ref DATAWIRECONFIGINFO pDatawireConfigInfo);

    /// <summary>
    ///        Utility function to count offline transactions to be resolved.
    ///        </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    int ICountAllOfflineTransactions();

    /// <summary>
    ///        Utility function to query offline transactions to be resolved.
    ///        </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IGetOfflineTransactions(out int pCount, [Out][ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] IntPtr ppOfflineTxns);

    /// <summary>
    ///        Utility function to abandon an offline transaction to be resolved.
    ///        </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IAbandonOfflineTxn([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.CBATCHINFOSTRUCT")] ref CBATCHINFOSTRUCT pCBI, [ComAliasName("EdcSvr.UpiClient.Interop.CONDITIONSTRUCT")][Out] out CONDITIONSTRUCT pCondition);

    /// <summary>
    ///Utility function to manually approve an offline transaction to be resolved.</summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IManualApproveOfflineTxn([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.CBATCHINFOSTRUCT")] ref CBATCHINFOSTRUCT pCBI, [In][Out][ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] ref CBATCHTXNSTRUCT pTxn, [ComAliasName("EdcSvr.UpiClient.Interop.CONDITIONSTRUCT")][Out] out CONDITIONSTRUCT pCondition);

    /// <summary>
    ///Utility function to re-submit a transaction that was declined by host during offline transaction resolution.</summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IResubmitOfflineTxn([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.CBATCHINFOSTRUCT")] ref CBATCHINFOSTRUCT pCBI, [ComAliasName("EdcSvr.UpiClient.Interop.CONDITIONSTRUCT")][Out] out CONDITIONSTRUCT pCondition, [In][Out][ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] ref CBATCHTXNSTRUCT pTxn);

    /// <summary>
    /// Takes both a processor ID and a card type, and returns the answer through the out int.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IIsCardTypeSupported([In] int nProcessorID, [In] int nCardType, out int pRetval);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void IGetPMSNumOfCats(out uint uPMSNumOfCats);

    /// <summary>
    /// Count-plus-address shape with no alias for the element type.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IGetSettleInfo(out int Num, [Out] IntPtr pSettleInfo);

    /// <summary>
    /// ProcessorName is marshaled as UTF-16 (LPWStr), unlike the ANSI LPStr strings used by the
    /// other members.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IGetNumBatchEvents([In][MarshalAs(UnmanagedType.LPWStr)] string ProcessorName, out int Num);

    /// <summary>
    /// In-out struct, filled in place like the other configuration info calls.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IGetMLIConfigInfo([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.MLICONFIGINFO")] ref MLICONFIGINFO pMLIConfigInfo);

    [MethodImpl(MethodImplOptions.InternalCall)]
    int IIsSettling([In] int nProcessorID, [In] int nProcessorIndex);

    /// <summary>
    /// Takes only the processor ID, without an index, and returns an int directly.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    int IVerifyPlugin([In] int ProcessorID);

    /// <summary>
    /// The native side returns a BSTR. The marshaler converts it to a managed string and frees the
    /// native BSTR.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    string IGetPluginProgId([In] int ProcessorID);

    /// <summary>
    /// Same in-out processorArray and int return shape as IGetConfiguredProcessors.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    int IGetAllProcessorTypes([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.processorArray")] ref processorArray pProcessors);

    /// <summary>
    /// datelist is passed as a BSTR by value. IGetProcessorDateList at the end returns a date list
    /// through an out string instead.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IGetProcessorDates([In] int ProcessorID, [In] int processorindex, [In][Out][MarshalAs(UnmanagedType.BStr)] string datelist);

    /// <summary>
    /// Both structures are copied in and back, so the caller reads results from both variables
    /// after the call.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void ISubmitPMSTxn([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] ref CBATCHTXNSTRUCT pParms, [In][Out] ref PMSBatchTxnStruct pmsParms);

    /// <summary>
    /// This call and ISubmitBatch take a CBATCHTXNSTRUCT in-out rather than the deadParms used by
    /// the earlier transaction calls.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void ISubmitTxn([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] ref CBATCHTXNSTRUCT pParms);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void ISubmitBatch([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] ref CBATCHTXNSTRUCT pParms);

    /// <summary>
    /// The signature matches IFilterTxnsFromBatch except for the alias on ppTxnParms. Since aliases
    /// do not affect marshaling, the two differ at call time only by vtable slot.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IFilterTxnsFromBatch2([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.CBATCHINFOSTRUCT")] ref CBATCHINFOSTRUCT pCBI, out int pCountBatchTxns, out int pCountTxnParms, [Out][ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] IntPtr ppBatchTxns, [Out][ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] IntPtr ppTxnParms, [In][ComAliasName("EdcSvr.UpiClient.Interop.REPORTPARMSTRUCT")] REPORTPARMSTRUCT RptParms, [In] int nEmpCount, [In][ComAliasName("EdcSvr.UpiClient.Interop.CEMPLOYEEINFOSTRUCT")] ref CEMPLOYEEINFOSTRUCT pEmployees);

    /// <summary>
    /// The dates string is passed as a BSTR by reference. With only [In], any change the native
    /// side makes is not copied back. NoOfSelectedDays travels alongside it.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void ISetSettlementBatchEvents([In] int ProcessorID, [In] int processorindex, [In][MarshalAs(UnmanagedType.BStr)] ref string pBatchEventDates, [In] int NoOfSelectedDays);

    /// <summary>
    /// The native side allocates the BSTR. The marshaler turns it into a managed string and frees
    /// the native copy.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void IGetProcessorDateList([In] int ProcessorID, [In] int processorindex, [MarshalAs(UnmanagedType.BStr)][Out] out string pDatelist);
}
