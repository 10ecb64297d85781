using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
namespace EdcSvr.UpiClient.Interop;

/// <summary>
/// The Guid is the class ID used on construction. ClassInterfaceType.None means no class interface
/// is generated, so clients reach the server through the listed interfaces. ComSourceInterfaces
/// holds the two event interface names as one string, separated by null characters and ending in a
/// double null. FCanCreate marks the type as creatable. ComImport is what lets the extern members
/// stand without bodies and be treated as COM calls.
/// </summary>
[Guid("583B6E8F-64F1-11D1-8EF3-0040054AB0A4")]
[ClassInterface(ClassInterfaceType.None)]
[ComSourceInterfaces("EdcSvr.UpiClient.Interop.IEdcStatus\0EdcSvr.UpiClient.Interop.IEdcSettleInfo\0\0")]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
[ComImport]
public class EdcClass : IEdc7, Edc, IEdcStatus_Event, IEdcUPIFunctions2, IAeMInStoreService, IEdcSettleInfo_Event
{
    /// <summary>
    /// The transaction methods in this group take a single deadParms by ref with [In, Out]. The
    /// struct is sent to the server and copied back after the call, so results appear in the same
    /// variable the caller filled. These signatures use default HRESULT handling, so a failure code
    /// from the server arrives as a COMException, not a return value.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IAuthorize([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IVoid([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void ICredit([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IPreAuthorize([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IAdjust([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms parms);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IForce([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void ISettleBatch([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IForceSettle([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    /// <summary>
    /// These two take no arguments and return nothing, so the only observable result is an
    /// exception when the server reports a failure HRESULT.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IStartRequestManager();

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IStopRequestManager();

    /// <summary>
    /// Where a method here is declared to return int, that int is the server's retval output. The
    /// interop layer consumes the HRESULT itself and turns failures into exceptions, so a returned
    /// int always comes from a successful call.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int IIsSettled([In] int nProcessorID, [In] int nProcessorIndex);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int IIsRequestManagerRunning();

    /// <summary>
    /// The count comes back through an out int. The batch data arrives through ppCurrentBatch, an
    /// IntPtr passed by value, so [Out] cannot place a new pointer in the caller's variable. The
    /// caller must pass the address of its own storage, for example a pointer-sized block from
    /// Marshal.AllocHGlobal, and read what the server wrote there with Marshal. ComAliasName only
    /// records the intended pointee type for tools and does not change marshaling.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IGetCurrentBatch([In] int nProcessor, [In] int TypeMask, out int pCount, [Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] IntPtr ppCurrentBatch);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IGetCurrentPMSBatch(out int pCount, [Out] IntPtr ppCurrentPMSBatch);

    /// <summary>
    /// This uses the same pointer-slot pattern as IGetCurrentBatch, with deadParms recorded as the
    /// element type. The processor number is the only input.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IGetCurrentBatchEvents([In] int nProcessor, out int pCount, [Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] IntPtr ppCurrentBatchEvents);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int ICountAllBatchTransactions([In] int nProcessorID, [In] int nProcessorIndex);

    /// <summary>
    /// processorArray travels in both directions here. The caller's contents are sent and the
    /// server's version is copied back, while the int result is the retval.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int IGetConfiguredProcessors([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.processorArray")] ref processorArray pProcessors);

    /// <summary>
    /// The ID and index come back through the two ref ints. Because they are [In, Out], whatever
    /// the caller stores in them beforehand is also sent to the server, so callers should
    /// initialize them.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IGetNthConfiguredProcessor([In] int n, [In, Out, ComAliasName("EdcSvr.UpiClient.Interop.processorArray")] ref processorArray pProcessors, [In, Out] ref int pProcessorID, [In, Out] ref int pProcessorIndex);

    /// <summary>
    /// szName is a ref byte, so only the address of that byte crosses the boundary. The caller
    /// passes the first element of a byte array (ref buffer[0]) and later decodes the ANSI bytes
    /// the server wrote. nStrMax is the only bound the server receives, so it should not exceed the
    /// array's length; for example, a 64-byte array pairs with nStrMax 64.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IGetProcessorName([In] int nStrMax, [In, Out] ref byte szName, [In] int nProcessorID, [In] int nProcessorIndex);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int IIsProcessorIdObsolete([In] int nProcessorID);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IGetConfiguredModemList(out int pSize, [Out, ComAliasName("EdcSvr.UpiClient.Interop.MODEM")] IntPtr pConfiguredModemList);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int INeedProcessorIndexDlg([In] int nCardType, [In, Out] ref int pIDType, [In, Out] ref int pStoreNum);

    /// <summary>
    /// pProcessors is out here, unlike the ref form in IGetConfiguredProcessors, so the caller's
    /// initial contents are never sent and the struct is only copied back. pNumProcessors is a
    /// separate count output.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IGetProcessorsWithMultIndexs([ComAliasName("EdcSvr.UpiClient.Interop.processorArray")] out processorArray pProcessors, [In] int nIDType, out int pNumProcessors);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int IGetConfiguredProcessorTypes([ComAliasName("EdcSvr.UpiClient.Interop.processorArray")] out processorArray pProcessors);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IGetCards([ComAliasName("EdcSvr.UpiClient.Interop.cardArray")] out cardArray pCards);

    /// <summary>
    /// cardArray is passed by value with [In], so any change the server makes to its copy does not
    /// reach the caller. IGetCards is the reading counterpart and returns the struct through out.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IPutCards([In, ComAliasName("EdcSvr.UpiClient.Interop.cardArray")] cardArray Cards);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IPutProcessors([In, ComAliasName("EdcSvr.UpiClient.Interop.processorArray")] ref processorArray pProcessors);

    /// <summary>
    /// All five StringBuilder buffers share one nStrMax. Each must be created with a capacity of at
    /// least that value, because the marshaler sizes the native buffer from the builder's capacity,
    /// not from nStrMax. For example, nStrMax 64 calls for new StringBuilder(64) five times.
    /// Strings are converted as ANSI, and the four trailing ints come back as plain outputs.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IGetPhoneNumberParms([In] int nStrMax, [In, MarshalAs(UnmanagedType.LPStr)] string szIniSection, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szAuthPhoneNumber, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szVoiceAuthPhoneNumber, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szSettlePhoneNumber, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szVoiceSettlePhoneNumber, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szHelpDeskPhoneNumber, out int pSettlementProcessorID, out int pModemNumber, out int pLingerTime, out int pSpecialConnectionLogin);

    /// <summary>
    /// This mirrors IGetPhoneNumberParms, with every field passed as input. LPStr conversion uses
    /// the system ANSI code page, so characters that page cannot hold are altered before the server
    /// sees them.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IPutPhoneNumberParms([In, MarshalAs(UnmanagedType.LPStr)] string szIniSection, [In, MarshalAs(UnmanagedType.LPStr)] string szAuthPhoneNumber, [In, MarshalAs(UnmanagedType.LPStr)] string szVoiceAuthPhoneNumber, [In, MarshalAs(UnmanagedType.LPStr)] string szSettlePhoneNumber, [In, MarshalAs(UnmanagedType.LPStr)] string szVoiceSettlePhoneNumber, [In, MarshalAs(UnmanagedType.LPStr)] string szHelpDeskPhoneNumber, [In] int SettlementProcessorID, [In] int ModemNumber, [In] int LingerTime, [In] int SpecialConnectionLogin);

    /// <summary>
    /// The two output buffers share nStrMax, so both StringBuilders need at least that capacity.
    /// ProcID and ModemNum come after the buffers.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IGetModemInitString([In] int nStrMax, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szAuthInitStr, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szSettleInitStr, [In] int ProcID, [In] int ModemNum);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IPutModemInitString([In, MarshalAs(UnmanagedType.LPStr)] string szAuthInitStr, [In, MarshalAs(UnmanagedType.LPStr)] string szSettleInitStr, [In] int ProcID, [In] int ModemNum);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void ISetDefaultModemInitStrings([In, MarshalAs(UnmanagedType.LPStr)] string ModemDesc, [In] int ModemNum);

    /// <summary>
    /// szString is the only output, and nSize is the size reported to the server for it. Give
    /// szString a capacity of at least nSize, for example new StringBuilder(256) with nSize 256.
    /// The other four strings are inputs sent as ANSI text.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IGetIniString([In, MarshalAs(UnmanagedType.LPStr)] string szSection, [In, MarshalAs(UnmanagedType.LPStr)] string szKey, [In, MarshalAs(UnmanagedType.LPStr)] string szDefault, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szString, [In] int nSize, [In, MarshalAs(UnmanagedType.LPStr)] string szFileName);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IPutIniString([In, MarshalAs(UnmanagedType.LPStr)] string szSection, [In, MarshalAs(UnmanagedType.LPStr)] string szKey, [In, MarshalAs(UnmanagedType.LPStr)] string szString, [In, MarshalAs(UnmanagedType.LPStr)] string szFileName);

    /// <summary>
    /// The int value is returned directly as the retval. nDefault is passed in by value next to the
    /// section, key and file name strings.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int IGetIniInt([In, MarshalAs(UnmanagedType.LPStr)] string szSection, [In, MarshalAs(UnmanagedType.LPStr)] string szKey, [In] int nDefault, [In, MarshalAs(UnmanagedType.LPStr)] string szFileName);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IPutIniInt([In, MarshalAs(UnmanagedType.LPStr)] string szSection, [In, MarshalAs(UnmanagedType.LPStr)] string szKey, [In] int nIntVal, [In, MarshalAs(UnmanagedType.LPStr)] string szFileName);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IGetStoreInfo([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.STOREINFO")] ref STOREINFO pStoreinfo);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IPMSAuthorize([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IPMSAdjust([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IPMSDelete([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IPMSInquire([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IIsCheckAuthSupported([In] int nProcessorID, out int pRetval);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void ICheckAuth([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IIsGetCurrentBalanceSupported([In] int nProcessorID, out int pRetval);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IGetCurrentBatchTotals([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IIsGetPrevBalanceSupported([In] int nProcessorID, out int pRetval);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IGetPrevBatchTotals([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IIsPMSInquirySupported(out int pRetval);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IIsPurgeBatchSupported([In] int nProcessorID, out int pRetval);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IPurgeBatch([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

    /// <summary>
    /// These four buffer methods pass no length, unlike IGetProcessorName with its nStrMax. The
    /// caller has to size the byte array for the longest text the server can write and pass its
    /// first element by ref.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IGetParmsFileName([In, Out] ref byte szParmsFileName);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IGetPMSFileName([In, Out] ref byte szPMSFileName);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IGetFenviviaDir([In, Out] ref byte szFenviviaDir);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IGetDataDir([In, Out] ref byte szDataDir);

    /// <summary>
    /// Two separate outputs arrive here: the message struct through out and an int flag in
    /// pSucceeded. A call that does not throw and the value in pSucceeded are distinct results and
    /// need separate checks.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IGetNextDisplayMessage([ComAliasName("EdcSvr.UpiClient.Interop.DISPLAYMESSAGE")] out DISPLAYMESSAGE pMsgs, out int pSucceeded);

    /// <summary>
    /// nSize comes after the three output buffers and applies to all of them, so each StringBuilder
    /// needs at least nSize capacity. bPMS and nLine are plain int inputs.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IGetStatus([In] int bPMS, [In] int nLine, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szHeading, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szModem, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szProcessor, [In] int nSize);

    /// <summary>
    /// Only nCardType is an input; the six doubles are pure outputs filled by the server.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IGetTotals([In] int nCardType, out double dAmount, out double dTips, out double dTotal, out double dCredits, out double dVoids, out double dCashBack);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void ICheckIfNeedToUpdateDisplay(out int pUpdate);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void ICheckIfNeedToUpdateStatus(out int pUpdate);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IGetSevereError(out int pError);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void ICanRunPMS(out int pCanRunPMS);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void ICanRunEDC(out int pCanRunEDC);

    /// <summary>
    /// The batch count comes back as an out int, and the batch records arrive through the by-value
    /// pointer slot, read the same way as in IGetCurrentBatch.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IGetRptBatches(out int pRptBatchCount, [Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHINFOSTRUCT")] IntPtr ppRptBatches);

    /// <summary>
    /// This combines the patterns above. pCBI goes both ways by ref, two counts come back as out
    /// ints, and two result areas arrive through by-value IntPtr slots. RptParms is copied in by
    /// value, and pEmployees is passed by ref next to nEmpCount.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IFilterTxnsFromBatch([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHINFOSTRUCT")] ref CBATCHINFOSTRUCT pCBI, out int pCountBatchTxns, out int pCountTxnParms, [Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] IntPtr ppBatchTxns, [Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] IntPtr ppTxnParms, [In, ComAliasName("EdcSvr.UpiClient.Interop.REPORTPARMSTRUCT")] REPORTPARMSTRUCT RptParms, [In] int nEmpCount, [In, ComAliasName("EdcSvr.UpiClient.Interop.CEMPLOYEEINFOSTRUCT")] ref CEMPLOYEEINFOSTRUCT pEmployees);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IDebug([In, MarshalAs(UnmanagedType.LPStr)] string msg);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IGetPMSReport([In] int nMaxStr, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szPMSRptFileName);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IGetPMSType(out uint uPMSType);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IGetEdcFloorDown([In, Out] ref double edcfloordown);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IGetRptName([In] int nStrMax, out uint Unit, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder UnitName, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder Addr1, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder Addr2);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IDetermineCardTypeFromNumber([In, MarshalAs(UnmanagedType.LPStr)] string ident, out int type);

    /// <summary>
    /// Both strings, including the password, are converted to ANSI. The login outcome comes back in
    /// pbLoginSucceeded, separate from the HRESULT, so a rejected login does not by itself raise an
    /// exception.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IClientLogin([In, MarshalAs(UnmanagedType.LPStr)] string szClientMachineName, [In, MarshalAs(UnmanagedType.LPStr)] string szPassword, out int pbLoginSucceeded);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IClientLogout([In, MarshalAs(UnmanagedType.LPStr)] string szClientMachineName);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IGetNumConnectedClients(out int nClients);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IGetCardTypeName([In] int nCardType, [In] int nStrMax, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder Name);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IValidCardNumber([In, MarshalAs(UnmanagedType.LPStr)] string cardnumber, out int pbValid);

    /// <summary>
    /// The result comes back in pbValid, and errbuf is an output buffer that needs at least nStrMax
    /// capacity.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IValidExpiration([In, MarshalAs(UnmanagedType.LPStr)] string cardnumber, [In, MarshalAs(UnmanagedType.LPStr)] string exp, [In] int nStrMax, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder errbuf, out int pbValid);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int ICountAllRejectedBatchTransactions([In] int nProcessorID, [In] int nProcessorIndex);

    /// <summary>
    /// This follows the same count-plus-pointer-slot pattern as IGetCurrentBatch, with no processor
    /// argument.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IGetRejectBatch(out int pCount, [Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] IntPtr ppCurrentBatch);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IGetConfiguredSpecialConnectionLoginList(out int pSize, [Out, ComAliasName("EdcSvr.UpiClient.Interop.connectionLogin")] IntPtr pConfiguredConnectionList);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IGetDatawireConfigInfo([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.DATAWIRECONFIGINFO")] ref DATAWIRECONFIGINFO pDatawireConfigInfo);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int ICountAllOfflineTransactions();

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IGetOfflineTransactions(out int pCount, [Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] IntPtr ppOfflineTxns);

    /// <summary>
    /// pCondition is out only, so its initial contents are not sent. pCBI travels both ways.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IAbandonOfflineTxn([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHINFOSTRUCT")] ref CBATCHINFOSTRUCT pCBI, [ComAliasName("EdcSvr.UpiClient.Interop.CONDITIONSTRUCT")] out CONDITIONSTRUCT pCondition);

    /// <summary>
    /// pTxn is a plain ref with no direction attributes, which marshals in both directions like the
    /// explicit [In, Out] on pCBI.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IManualApproveOfflineTxn([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHINFOSTRUCT")] ref CBATCHINFOSTRUCT pCBI, [ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] ref CBATCHTXNSTRUCT pTxn, [ComAliasName("EdcSvr.UpiClient.Interop.CONDITIONSTRUCT")] out CONDITIONSTRUCT pCondition);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IResubmitOfflineTxn([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHINFOSTRUCT")] ref CBATCHINFOSTRUCT pCBI, [ComAliasName("EdcSvr.UpiClient.Interop.CONDITIONSTRUCT")] out CONDITIONSTRUCT pCondition, [In, Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] ref CBATCHTXNSTRUCT pTxn);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IIsCardTypeSupported([In] int nProcessorID, [In] int nCardType, out int pRetval);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IGetPMSNumOfCats(out uint uPMSNumOfCats);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IGetSettleInfo(out int Num, [Out] IntPtr pSettleInfo);

    /// <summary>
    /// ProcessorName is sent as UTF-16 (LPWStr), unlike the ANSI LPStr strings elsewhere, so no
    /// code-page conversion applies to it.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IGetNumBatchEvents([In, MarshalAs(UnmanagedType.LPWStr)] string ProcessorName, out int Num);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IGetMLIConfigInfo([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.MLICONFIGINFO")] ref MLICONFIGINFO pMLIConfigInfo);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int IIsSettling([In] int nProcessorID, [In] int nProcessorIndex);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int IVerifyPlugin([In] int ProcessorID);

    /// <summary>
    /// The returned BSTR is converted to a managed string, and the marshaler frees the native BSTR,
    /// so the caller has nothing to release.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public virtual extern string IGetPluginProgId([In] int ProcessorID);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int IGetAllProcessorTypes([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.processorArray")] ref processorArray pProcessors);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IGetProcessorDates([In] int ProcessorID, [In] int processorindex, [In, Out, MarshalAs(UnmanagedType.BStr)] string datelist);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void ISubmitPMSTxn([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] ref CBATCHTXNSTRUCT pParms, [In, Out] ref PMSBatchTxnStruct pmsParms);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void ISubmitTxn([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] ref CBATCHTXNSTRUCT pParms);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void ISubmitBatch([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] ref CBATCHTXNSTRUCT pParms);

    /// <summary>
    /// This has the same shape as IFilterTxnsFromBatch, except ppTxnParms carries the
    /// CBATCHTXNSTRUCT alias instead of deadParms. The alias changes nothing at runtime, so callers
    /// must read the memory using the layout that fits the method they called.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IFilterTxnsFromBatch2([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHINFOSTRUCT")] ref CBATCHINFOSTRUCT pCBI, out int pCountBatchTxns, out int pCountTxnParms, [Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] IntPtr ppBatchTxns, [Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] IntPtr ppTxnParms, [In, ComAliasName("EdcSvr.UpiClient.Interop.REPORTPARMSTRUCT")] REPORTPARMSTRUCT RptParms, [In] int nEmpCount, [In, ComAliasName("EdcSvr.UpiClient.Interop.CEMPLOYEEINFOSTRUCT")] ref CEMPLOYEEINFOSTRUCT pEmployees);

    /// <summary>
    /// The BSTR is passed through a pointer, but [In] stops the marshaler from copying any change
    /// back, so pBatchEventDates still holds the caller's text afterward. NoOfSelectedDays is sent
    /// alongside it as a plain int.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void ISetSettlementBatchEvents([In] int ProcessorID, [In] int processorindex, [In, MarshalAs(UnmanagedType.BStr)] ref string pBatchEventDates, [In] int NoOfSelectedDays);

    /// <summary>
    /// Each of these out BSTR results is converted to a managed string, and the native BSTR is
    /// freed during marshaling.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IGetProcessorDateList([In] int ProcessorID, [In] int processorindex, [MarshalAs(UnmanagedType.BStr)] out string pDatelist);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IGetProcessorDateTerminalList([In] int ProcessorID, [In] int processorindex, [MarshalAs(UnmanagedType.BStr)] out string pDateTerminallist);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void ISetSettlementBatchEventsByTerminal([In] int ProcessorID, [In] int processorindex, [In, MarshalAs(UnmanagedType.BStr)] ref string pBatchEventTerminalDates);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void SubmitTxnDeferBatch([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] ref CBATCHTXNSTRUCT pTxn);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void PostToBatch([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] ref CBATCHTXNSTRUCT pTxn);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void GetEncryptKeysEMV([In] int ProcessorID, [In] int processorindex, [MarshalAs(UnmanagedType.BStr)] out string pKeys);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void GetEncryptKeysCanDebit([In] int ProcessorID, [In] int processorindex, [MarshalAs(UnmanagedType.BStr)] out string pKeys);

    /// <summary>
    /// Text goes in and comes back as BSTRs, which are UTF-16, so unlike the LPStr methods no
    /// code-page conversion touches it. Key is an unsigned 32-bit value.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public virtual extern string Encrypt([In, MarshalAs(UnmanagedType.BStr)] string NormalString, [In] uint Key);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public virtual extern string Decrypt([In, MarshalAs(UnmanagedType.BStr)] string EncryptedString, [In] uint Key);

    /// <summary>
    /// Each call produces a runtime callable wrapper around the returned COM interface. The COM
    /// reference stays held until the wrapper is released, for example with
    /// Marshal.ReleaseComObject, or until it is collected.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    public virtual extern ModemConnectionList GetModemConnectionList();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    public virtual extern ModemConnection GetModemConnection([In] int ModemNumber);

    /// <summary>
    /// The enum crosses as its underlying integer value. Both strings are by-value BSTRs, so they
    /// are sent only and nothing is copied back.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void DebugMessage(DEBUGMESSAGELEVEL level, [MarshalAs(UnmanagedType.BStr)] string pluginName, [MarshalAs(UnmanagedType.BStr)] string msg);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    public virtual extern ConfiguredProcessorList GetConfiguredProcessorList();

    /// <summary>
    /// ModemDescription and ProcessorID are inputs. The two init strings come back as out BSTRs
    /// converted to managed strings.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void GetDefaultModemInitStrings([In, MarshalAs(UnmanagedType.BStr)] string ModemDescription, [In] int ProcessorID, [MarshalAs(UnmanagedType.BStr)] out string AuthString, [MarshalAs(UnmanagedType.BStr)] out string SettleString);

    /// <summary>
    /// This takes no arguments and returns one BSTR, converted to a managed string and freed
    /// natively by the marshaler.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public virtual extern string SystemParameters();

    /// <summary>
    /// The server's int retval is returned directly, and a failure HRESULT surfaces as an exception
    /// instead.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int IAeMInStoreServiceDetected();
}
