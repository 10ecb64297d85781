/*
 * Declares the managed side of a native COM interface for a card transaction server. Through it a
 * client authorizes and adjusts payments, settles and reads batches, reads and writes processor,
 * modem and INI settings, runs PMS operations, handles offline transactions and logs client
 * machines in and out. The runtime binds each member to a native vtable slot in declaration order,
 * so members here must keep exactly the native order and signatures. No member sets PreserveSig,
 * so a failing HRESULT is raised as a COMException, and an int or string return carries the native
 * [out, retval] value. Data moves through ref structs that the native side reads and rewrites in
 * place, through ANSI text buffers, and through raw addresses the caller supplies.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

namespace EdcSvr.UpiClient.Interop;

/// <summary>
/// ComImport with InterfaceIsIUnknown routes calls through the IUnknown vtable rather than
/// IDispatch. The Guid must equal the native IID, or casting a runtime-callable wrapper to this
/// interface fails its QueryInterface.
/// </summary>
[ComConversionLoss]
[Guid("B2FFD3F8-577C-4FEC-A4C2-4760091354A6")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[ComImport]
public interface IEdc3 : IEdc2
{
	/// <summary>
	/// InternalCall leaves each body to the runtime's COM call stub. deadParms goes by reference
	/// with [In][Out], so the native call reads the request fields and writes its results back into
	/// the caller's own copy of the struct.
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

	[MethodImpl(MethodImplOptions.InternalCall)]
	void ISettleBatch([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void IForceSettle([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void IStartRequestManager();

	[MethodImpl(MethodImplOptions.InternalCall)]
	void IStopRequestManager();

	/// <summary>
	/// The int comes from the native retval slot. A failed call throws instead of returning a
	/// value, so callers never see an error code here.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	int IIsSettled([In] int nProcessorID, [In] int nProcessorIndex);

	[MethodImpl(MethodImplOptions.InternalCall)]
	int IIsRequestManagerRunning();

	/// <summary>
	/// ppCurrentBatch is an IntPtr passed by value, so only its value reaches the native side and
	/// nothing is stored back into the variable. The caller must pass the address of writable
	/// storage the native code can fill. pCount is returned separately as an out value.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	void IGetCurrentBatch([In] int nProcessor, [In] int TypeMask, out int pCount, [Out][ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] IntPtr ppCurrentBatch);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void IGetCurrentPMSBatch(out int pCount, [Out] IntPtr ppCurrentPMSBatch);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void IGetCurrentBatchEvents([In] int nProcessor, out int pCount, [Out][ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] IntPtr ppCurrentBatchEvents);

	[MethodImpl(MethodImplOptions.InternalCall)]
	int ICountAllBatchTransactions([In] int nProcessorID, [In] int nProcessorIndex);

	/// <summary>
	/// pProcessors is marshaled in both directions, so whatever the struct holds on entry is sent
	/// to the native side, and the int result is a separate retval.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	int IGetConfiguredProcessors([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.processorArray")] ref processorArray pProcessors);

	/// <summary>
	/// pProcessorID and pProcessorIndex are ref, so the values passed in are sent across and any
	/// values the native side stores replace them after the call.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	void IGetNthConfiguredProcessor([In] int n, [In][Out][ComAliasName("EdcSvr.UpiClient.Interop.processorArray")] ref processorArray pProcessors, [In][Out] ref int pProcessorID, [In][Out] ref int pProcessorIndex);

	/// <summary>
	/// szName is a ref to a single byte, so the native side receives that byte's address. Pass the
	/// first element of a byte array at least nStrMax long, for example ref buf[0] of new byte[64]
	/// with nStrMax 64, and decode the bytes after the call.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	void IGetProcessorName([In] int nStrMax, [In][Out] ref byte szName, [In] int nProcessorID, [In] int nProcessorIndex);

	[MethodImpl(MethodImplOptions.InternalCall)]
	int IIsProcessorIdObsolete([In] int nProcessorID);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void IGetConfiguredModemList(out int pSize, [Out][ComAliasName("EdcSvr.UpiClient.Interop.MODEM")] IntPtr pConfiguredModemList);

	[MethodImpl(MethodImplOptions.InternalCall)]
	int INeedProcessorIndexDlg([In] int nCardType, [In][Out] ref int pIDType, [In][Out] ref int pStoreNum);

	/// <summary>
	/// Because pProcessors is out, its starting contents are not sent. The struct is created and
	/// filled only from what the native call returns, together with the count in pNumProcessors.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	void IGetProcessorsWithMultIndexs([ComAliasName("EdcSvr.UpiClient.Interop.processorArray")] out processorArray pProcessors, [In] int nIDType, out int pNumProcessors);

	[MethodImpl(MethodImplOptions.InternalCall)]
	int IGetConfiguredProcessorTypes([ComAliasName("EdcSvr.UpiClient.Interop.processorArray")] out processorArray pProcessors);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void IGetCards([ComAliasName("EdcSvr.UpiClient.Interop.cardArray")] out cardArray pCards);

	/// <summary>
	/// Cards is passed by value with [In] only, so the struct is copied to the native side and
	/// nothing the native code changes comes back.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	void IPutCards([In][ComAliasName("EdcSvr.UpiClient.Interop.cardArray")] cardArray Cards);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void IPutProcessors([In][ComAliasName("EdcSvr.UpiClient.Interop.processorArray")] ref processorArray pProcessors);

	/// <summary>
	/// Each StringBuilder is marshaled as an ANSI buffer sized from its capacity and copied back
	/// after the call. Give every one a capacity of at least nStrMax, for example new
	/// StringBuilder(32) when nStrMax is 32. szIniSection travels inward only.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	void IGetPhoneNumberParms([In] int nStrMax, [In][MarshalAs(UnmanagedType.LPStr)] string szIniSection, [Out][MarshalAs(UnmanagedType.LPStr)] StringBuilder szAuthPhoneNumber, [Out][MarshalAs(UnmanagedType.LPStr)] StringBuilder szVoiceAuthPhoneNumber, [Out][MarshalAs(UnmanagedType.LPStr)] StringBuilder szSettlePhoneNumber, [Out][MarshalAs(UnmanagedType.LPStr)] StringBuilder szVoiceSettlePhoneNumber, [Out][MarshalAs(UnmanagedType.LPStr)] StringBuilder szHelpDeskPhoneNumber, out int pSettlementProcessorID, out int pModemNumber, out int pLingerTime, out int pSpecialConnectionLogin);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void IPutPhoneNumberParms([In][MarshalAs(UnmanagedType.LPStr)] string szIniSection, [In][MarshalAs(UnmanagedType.LPStr)] string szAuthPhoneNumber, [In][MarshalAs(UnmanagedType.LPStr)] string szVoiceAuthPhoneNumber, [In][MarshalAs(UnmanagedType.LPStr)] string szSettlePhoneNumber, [In][MarshalAs(UnmanagedType.LPStr)] string szVoiceSettlePhoneNumber, [In][MarshalAs(UnmanagedType.LPStr)] string szHelpDeskPhoneNumber, [In] int SettlementProcessorID, [In] int ModemNumber, [In] int LingerTime, [In] int SpecialConnectionLogin);

	/// <summary>
	/// Both init-string buffers need a capacity of at least nStrMax. ProcID and ModemNum pick the
	/// pair to read, the same pair IPutModemInitString writes.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	void IGetModemInitString([In] int nStrMax, [Out][MarshalAs(UnmanagedType.LPStr)] StringBuilder szAuthInitStr, [Out][MarshalAs(UnmanagedType.LPStr)] StringBuilder szSettleInitStr, [In] int ProcID, [In] int ModemNum);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void IPutModemInitString([In][MarshalAs(UnmanagedType.LPStr)] string szAuthInitStr, [In][MarshalAs(UnmanagedType.LPStr)] string szSettleInitStr, [In] int ProcID, [In] int ModemNum);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void ISetDefaultModemInitStrings([In][MarshalAs(UnmanagedType.LPStr)] string ModemDesc, [In] int ModemNum);

	/// <summary>
	/// szString is the output buffer and nSize is passed beside it as its size. Its StringBuilder
	/// capacity should be no smaller than nSize, so the native side cannot write past the buffer
	/// the marshaler allocated.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	void IGetIniString([In][MarshalAs(UnmanagedType.LPStr)] string szSection, [In][MarshalAs(UnmanagedType.LPStr)] string szKey, [In][MarshalAs(UnmanagedType.LPStr)] string szDefault, [Out][MarshalAs(UnmanagedType.LPStr)] StringBuilder szString, [In] int nSize, [In][MarshalAs(UnmanagedType.LPStr)] string szFileName);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void IPutIniString([In][MarshalAs(UnmanagedType.LPStr)] string szSection, [In][MarshalAs(UnmanagedType.LPStr)] string szKey, [In][MarshalAs(UnmanagedType.LPStr)] string szString, [In][MarshalAs(UnmanagedType.LPStr)] string szFileName);

	/// <summary>
	/// The int result is returned through retval. szDefault in IGetIniString and nDefault here are
	/// both input values passed to the native call alongside the section, key and file name.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	int IGetIniInt([In][MarshalAs(UnmanagedType.LPStr)] string szSection, [In][MarshalAs(UnmanagedType.LPStr)] string szKey, [In] int nDefault, [In][MarshalAs(UnmanagedType.LPStr)] string szFileName);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void IPutIniInt([In][MarshalAs(UnmanagedType.LPStr)] string szSection, [In][MarshalAs(UnmanagedType.LPStr)] string szKey, [In] int nIntVal, [In][MarshalAs(UnmanagedType.LPStr)] string szFileName);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void IGetStoreInfo([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.STOREINFO")] ref STOREINFO pStoreinfo);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void IPMSAuthorize([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void IPMSAdjust([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void IPMSDelete([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void IPMSInquire([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

	/// <summary>
	/// The answer comes back through pRetval as a plain int, not as the method's return value. The
	/// same pattern is used by every IIs...Supported member.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	void IIsCheckAuthSupported([In] int nProcessorID, out int pRetval);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void ICheckAuth([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void IIsGetCurrentBalanceSupported([In] int nProcessorID, out int pRetval);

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
	/// No length is passed with this byte reference. The array whose first element is passed must
	/// be as large as anything the native side writes, and the same holds for IGetPMSFileName,
	/// IGetFenviviaDir and IGetDataDir.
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
	/// pMsgs is out, so its prior contents are not sent. pSucceeded is a separate int returned
	/// beside it.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	void IGetNextDisplayMessage([ComAliasName("EdcSvr.UpiClient.Interop.DISPLAYMESSAGE")] out DISPLAYMESSAGE pMsgs, out int pSucceeded);

	/// <summary>
	/// szHeading, szModem and szProcessor all share the single nSize value, so each StringBuilder
	/// needs a capacity of at least nSize.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	void IGetStatus([In] int bPMS, [In] int nLine, [Out][MarshalAs(UnmanagedType.LPStr)] StringBuilder szHeading, [Out][MarshalAs(UnmanagedType.LPStr)] StringBuilder szModem, [Out][MarshalAs(UnmanagedType.LPStr)] StringBuilder szProcessor, [In] int nSize);

	/// <summary>
	/// All six totals come back as separate out doubles for the requested nCardType. No struct is
	/// used, so each value arrives as its own argument.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	void IGetTotals([In] int nCardType, out double dAmount, out double dTips, out double dTotal, out double dCredits, out double dVoids, out double dCashBack);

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
	/// ppRptBatches follows the same raw-address pattern as IGetCurrentBatch. The count arrives in
	/// pRptBatchCount, and the caller supplies the storage the native side writes into.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	void IGetRptBatches(out int pRptBatchCount, [Out][ComAliasName("EdcSvr.UpiClient.Interop.CBATCHINFOSTRUCT")] IntPtr ppRptBatches);

	/// <summary>
	/// RptParms is copied by value into the call. pEmployees passes only an address, so with
	/// nEmpCount above 1 the remaining entries must lie contiguously after it, as when passing ref
	/// array[0]. ppBatchTxns and ppTxnParms are caller-supplied addresses, and their counts come
	/// back in pCountBatchTxns and pCountTxnParms.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	void IFilterTxnsFromBatch([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.CBATCHINFOSTRUCT")] ref CBATCHINFOSTRUCT pCBI, out int pCountBatchTxns, out int pCountTxnParms, [Out][ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] IntPtr ppBatchTxns, [Out][ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] IntPtr ppTxnParms, [In][ComAliasName("EdcSvr.UpiClient.Interop.REPORTPARMSTRUCT")] REPORTPARMSTRUCT RptParms, [In] int nEmpCount, [In][ComAliasName("EdcSvr.UpiClient.Interop.CEMPLOYEEINFOSTRUCT")] ref CEMPLOYEEINFOSTRUCT pEmployees);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void IDebug([In][MarshalAs(UnmanagedType.LPStr)] string msg);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void IGetPMSReport([In] int nMaxStr, [Out][MarshalAs(UnmanagedType.LPStr)] StringBuilder szPMSRptFileName);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void IGetPMSType(out uint uPMSType);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void IGetEdcFloorDown([In][Out] ref double edcfloordown);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void IGetRptName([In] int nStrMax, out uint Unit, [Out][MarshalAs(UnmanagedType.LPStr)] StringBuilder UnitName, [Out][MarshalAs(UnmanagedType.LPStr)] StringBuilder Addr1, [Out][MarshalAs(UnmanagedType.LPStr)] StringBuilder Addr2);

	/// <summary>
	/// ident goes inward as an ANSI string, and the detected type arrives as an int through the out
	/// parameter rather than a return value.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	void IDetermineCardTypeFromNumber([In][MarshalAs(UnmanagedType.LPStr)] string ident, out int type);

	/// <summary>
	/// Both strings are converted to ANSI for the call. The login result is an int in
	/// pbLoginSucceeded, not a return value.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	void IClientLogin([In][MarshalAs(UnmanagedType.LPStr)] string szClientMachineName, [In][MarshalAs(UnmanagedType.LPStr)] string szPassword, out int pbLoginSucceeded);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void IClientLogout([In][MarshalAs(UnmanagedType.LPStr)] string szClientMachineName);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void IGetNumConnectedClients(out int nClients);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void IGetCardTypeName([In] int nCardType, [In] int nStrMax, [Out][MarshalAs(UnmanagedType.LPStr)] StringBuilder Name);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void IValidCardNumber([In][MarshalAs(UnmanagedType.LPStr)] string cardnumber, out int pbValid);

	/// <summary>
	/// errbuf receives ANSI text and needs a StringBuilder capacity of at least nStrMax. pbValid
	/// carries the result separately.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	void IValidExpiration([In][MarshalAs(UnmanagedType.LPStr)] string cardnumber, [In][MarshalAs(UnmanagedType.LPStr)] string exp, [In] int nStrMax, [Out][MarshalAs(UnmanagedType.LPStr)] StringBuilder errbuf, out int pbValid);

	[MethodImpl(MethodImplOptions.InternalCall)]
	int ICountAllRejectedBatchTransactions([In] int nProcessorID, [In] int nProcessorIndex);

	/// <summary>
	/// This uses the same count-plus-address pattern as IGetCurrentBatch, so the caller must
	/// provide writable storage behind ppCurrentBatch.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	void IGetRejectBatch(out int pCount, [Out][ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] IntPtr ppCurrentBatch);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void IGetConfiguredSpecialConnectionLoginList(out int pSize, [Out][ComAliasName("EdcSvr.UpiClient.Interop.connectionLogin")] IntPtr pConfiguredConnectionList);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void IGetDatawireConfigInfo([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.DATAWIRECONFIGINFO")] ref DATAWIRECONFIGINFO pDatawireConfigInfo);

	[MethodImpl(MethodImplOptions.InternalCall)]
	int ICountAllOfflineTransactions();

	[MethodImpl(MethodImplOptions.InternalCall)]
	void IGetOfflineTransactions(out int pCount, [Out][ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] IntPtr ppOfflineTxns);

	/// <summary>
	/// pCBI is read and may be rewritten in place. pCondition is out, so it is built only from the
	/// native result.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	void IAbandonOfflineTxn([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.CBATCHINFOSTRUCT")] ref CBATCHINFOSTRUCT pCBI, [ComAliasName("EdcSvr.UpiClient.Interop.CONDITIONSTRUCT")] out CONDITIONSTRUCT pCondition);

	/// <summary>
	/// A ref parameter without attributes is marshaled in both directions by default, so pTxn
	/// behaves like the explicitly [In][Out] pCBI.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	void IManualApproveOfflineTxn([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.CBATCHINFOSTRUCT")] ref CBATCHINFOSTRUCT pCBI, [ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] ref CBATCHTXNSTRUCT pTxn, [ComAliasName("EdcSvr.UpiClient.Interop.CONDITIONSTRUCT")] out CONDITIONSTRUCT pCondition);

	/// <summary>
	/// Unlike IManualApproveOfflineTxn, pCondition comes before pTxn here. Arguments bind to the
	/// native signature by position, so this order must stay as declared.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	void IResubmitOfflineTxn([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.CBATCHINFOSTRUCT")] ref CBATCHINFOSTRUCT pCBI, [ComAliasName("EdcSvr.UpiClient.Interop.CONDITIONSTRUCT")] out CONDITIONSTRUCT pCondition, [In][Out][ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] ref CBATCHTXNSTRUCT pTxn);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void IIsCardTypeSupported([In] int nProcessorID, [In] int nCardType, out int pRetval);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void IGetPMSNumOfCats(out uint uPMSNumOfCats);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void IGetSettleInfo(out int Num, [Out] IntPtr pSettleInfo);

	/// <summary>
	/// ProcessorName is marshaled as a UTF-16 wide string, unlike the ANSI strings used everywhere
	/// else in this interface.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	void IGetNumBatchEvents([In][MarshalAs(UnmanagedType.LPWStr)] string ProcessorName, out int Num);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void IGetMLIConfigInfo([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.MLICONFIGINFO")] ref MLICONFIGINFO pMLIConfigInfo);

	[MethodImpl(MethodImplOptions.InternalCall)]
	int IIsSettling([In] int nProcessorID, [In] int nProcessorIndex);

	[MethodImpl(MethodImplOptions.InternalCall)]
	int IVerifyPlugin([In] int ProcessorID);

	/// <summary>
	/// The native BSTR result is converted to a managed string, and the marshaler frees the BSTR,
	/// so callers have nothing to release.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[return: MarshalAs(UnmanagedType.BStr)]
	string IGetPluginProgId([In] int ProcessorID);

	[MethodImpl(MethodImplOptions.InternalCall)]
	int IGetAllProcessorTypes([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.processorArray")] ref processorArray pProcessors);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void IGetProcessorDates([In] int ProcessorID, [In] int processorindex, [In][Out][MarshalAs(UnmanagedType.BStr)] string datelist);

	/// <summary>
	/// Both structs are passed by reference and can be rewritten in place by the native call.
	/// pmsParms carries no ComAliasName, which affects only metadata, not marshaling.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	void ISubmitPMSTxn([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] ref CBATCHTXNSTRUCT pParms, [In][Out] ref PMSBatchTxnStruct pmsParms);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void ISubmitTxn([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] ref CBATCHTXNSTRUCT pParms);

	[MethodImpl(MethodImplOptions.InternalCall)]
	void ISubmitBatch([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] ref CBATCHTXNSTRUCT pParms);

	/// <summary>
	/// The only difference from IFilterTxnsFromBatch is the alias on ppTxnParms, CBATCHTXNSTRUCT
	/// instead of deadParms. Aliases are metadata only; both calls pass the same raw address, and
	/// the two are separate vtable slots.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	void IFilterTxnsFromBatch2([In][Out][ComAliasName("EdcSvr.UpiClient.Interop.CBATCHINFOSTRUCT")] ref CBATCHINFOSTRUCT pCBI, out int pCountBatchTxns, out int pCountTxnParms, [Out][ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] IntPtr ppBatchTxns, [Out][ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] IntPtr ppTxnParms, [In][ComAliasName("EdcSvr.UpiClient.Interop.REPORTPARMSTRUCT")] REPORTPARMSTRUCT RptParms, [In] int nEmpCount, [In][ComAliasName("EdcSvr.UpiClient.Interop.CEMPLOYEEINFOSTRUCT")] ref CEMPLOYEEINFOSTRUCT pEmployees);
}
