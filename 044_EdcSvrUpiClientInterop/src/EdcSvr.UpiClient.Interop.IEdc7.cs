/*
 * Declares the managed view of a native COM interface, reached through IUnknown, that extends
 * IEdc6 with calls for transactions, batches, settlement, configuration, status and reports.
 * Callers get it from a COM object by casting or QueryInterface on its GUID, then call members
 * directly, and the runtime marshals each argument as its attributes say. Most transaction calls
 * exchange one deadParms or CBATCHTXNSTRUCT record by reference, so the native side reads the
 * request from it and writes results back into it. Many calls name a processor by an ID and an
 * index. List queries return a count and write data through a pointer the caller supplies.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace EdcSvr.UpiClient.Interop
{
	/// <summary>
	/// The GUID is the interface ID the runtime asks for. InterfaceIsIUnknown means calls go
	/// through the vtable, not IDispatch, so slots follow declaration order. Reordering, removing
	/// or inserting a member shifts every later slot, and calls then land on the wrong native
	/// method. No member sets PreserveSig, so each native method returns an HRESULT. A failing
	/// HRESULT is raised as an exception, and a [return:] value is the native method's trailing out
	/// parameter.
	/// </summary>
	[ComImport, Guid("A7E20FBA-2C86-4CF1-A2E2-947E71581343"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IEdc7 : IEdc6
	{
		/// <summary>
		/// Each transaction call here takes one deadParms record as [In, Out] by reference. The
		/// native method reads the request from it, and its changes show up in the caller's
		/// variable after the call, so results are read from that same record.
		/// </summary>
		void IAuthorize([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);
		void IVoid([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);
		void ICredit([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);
		void IPreAuthorize([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);
		void IAdjust([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms parms);
		void IForce([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);
		void ISettleBatch([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);
		void IForceSettle([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);
		/// <summary>
		/// Start and stop take no arguments and report failure only through the HRESULT.
		/// IIsRequestManagerRunning below is the matching query for their state.
		/// </summary>
		void IStartRequestManager();
		void IStopRequestManager();
		/// <summary>
		/// Like most processor queries here, this takes the processor as an ID and index pair and
		/// returns an I4 value.
		/// </summary>
		[return: MarshalAs(UnmanagedType.I4)]
		int IIsSettled([In, MarshalAs(UnmanagedType.I4)] int nProcessorID,
			[In, MarshalAs(UnmanagedType.I4)] int nProcessorIndex);
		[return: MarshalAs(UnmanagedType.I4)]
		int IIsRequestManagerRunning();
		/// <summary>
		/// ppCurrentBatch is an IntPtr passed by value, so the callee can only write through the
		/// address it receives. The caller must supply that memory and decode it itself, and pCount
		/// is the only size information the signature gives. ComAliasName is metadata only and does
		/// not change marshaling. The other IntPtr outputs below work the same way.
		/// </summary>
		void IGetCurrentBatch(
			[In, MarshalAs(UnmanagedType.I4)] int nProcessor,
			[In, MarshalAs(UnmanagedType.I4)] int TypeMask,
			[MarshalAs(UnmanagedType.I4)] out int pCount,
			[Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] IntPtr ppCurrentBatch);
		void IGetCurrentPMSBatch(
			[MarshalAs(UnmanagedType.I4)] out int pCount,
			[Out] IntPtr ppCurrentPMSBatch);
		/// <summary>
		/// The alias here names deadParms, unlike the CBATCHTXNSTRUCT alias on the batch call
		/// above. Since aliases don't affect marshaling, the caller must read the memory in the
		/// layout the native side writes.
		/// </summary>
		void IGetCurrentBatchEvents(
			[In, MarshalAs(UnmanagedType.I4)] int nProcessor,
			[MarshalAs(UnmanagedType.I4)] out int pCount,
			[Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] IntPtr ppCurrentBatchEvents);
		[return: MarshalAs(UnmanagedType.I4)]
		int ICountAllBatchTransactions(
			[In, MarshalAs(UnmanagedType.I4)] int nProcessorID,
			[In, MarshalAs(UnmanagedType.I4)] int nProcessorIndex);
		/// <summary>
		/// processorArray goes both in and out by reference, so the native side can fill the
		/// caller's struct while also returning an I4.
		/// </summary>
		[return: MarshalAs(UnmanagedType.I4)]
		int IGetConfiguredProcessors([In, Out,
			ComAliasName("EdcSvr.UpiClient.Interop.processorArray")] ref
			processorArray pProcessors);
		/// <summary>
		/// Takes a position n and the caller's processorArray. Both ref ints are [In, Out], so
		/// whatever the caller puts in pProcessorID and pProcessorIndex is sent and may be replaced
		/// with an ID and index pair.
		/// </summary>
		void IGetNthConfiguredProcessor(
			[In, MarshalAs(UnmanagedType.I4)] int n,
			[In, Out,
			ComAliasName("EdcSvr.UpiClient.Interop.processorArray")] ref
			processorArray pProcessors,
			[In, Out, MarshalAs(UnmanagedType.I4)] ref int pProcessorID,
			[In, Out, MarshalAs(UnmanagedType.I4)] ref int pProcessorIndex);

		/// <summary>
		/// szName is a ref to a single byte, so the native side gets the address of that byte. To
		/// receive text, pass the first element of a byte array of at least nStrMax bytes and read
		/// the bytes back from that array.
		/// </summary>
		void IGetProcessorName(
			[In, MarshalAs(UnmanagedType.I4)] int nStrMax,
			[In, Out] ref byte szName,
			[In, MarshalAs(UnmanagedType.I4)] int nProcessorID,
			[In, MarshalAs(UnmanagedType.I4)] int nProcessorIndex);


		[return: MarshalAs(UnmanagedType.I4)]
		int IIsProcessorIdObsolete([In, MarshalAs(UnmanagedType.I4)] int nProcessorID);

		/// <summary>
		/// Same caller-owned IntPtr pattern as the batch queries, with pSize coming back next to
		/// it.
		/// </summary>
		void IGetConfiguredModemList([MarshalAs(UnmanagedType.I4)] out int pSize,
			[Out, ComAliasName("EdcSvr.UpiClient.Interop.MODEM")] IntPtr pConfiguredModemList);

		/// <summary>
		/// pIDType and pStoreNum are [In, Out], so the caller's values are sent and may be
		/// overwritten on return.
		/// </summary>
		[return: MarshalAs(UnmanagedType.I4)]
		int INeedProcessorIndexDlg(
			[In, MarshalAs(UnmanagedType.I4)] int nCardType,
			[In, Out, MarshalAs(UnmanagedType.I4)] ref int pIDType,
			[In, Out, MarshalAs(UnmanagedType.I4)] ref int pStoreNum);

		/// <summary>
		/// processorArray is an out parameter, so the caller's prior contents are not sent. The
		/// native side fills it and reports pNumProcessors separately.
		/// </summary>
		void IGetProcessorsWithMultIndexs(
			[Out, ComAliasName("EdcSvr.UpiClient.Interop.processorArray")] out processorArray pProcessors,
			[In, MarshalAs(UnmanagedType.I4)] int nIDType,
			[MarshalAs(UnmanagedType.I4)] out int pNumProcessors);

		[return: MarshalAs(UnmanagedType.I4)]
		int IGetConfiguredProcessorTypes([Out, ComAliasName("EdcSvr.UpiClient.Interop.processorArray")]
								 out processorArray pProcessors);


		/// <summary>
		/// IGetCards fills a cardArray through out. IPutCards sends one by value, so nothing it
		/// does on the native side flows back. IPutProcessors passes by ref but is marked [In]
		/// only.
		/// </summary>
		void IGetCards([Out, ComAliasName("EdcSvr.UpiClient.Interop.cardArray")] out cardArray pCards);
		void IPutCards([In, ComAliasName("EdcSvr.UpiClient.Interop.cardArray")] cardArray Cards);
		void IPutProcessors([In, ComAliasName("EdcSvr.UpiClient.Interop.processorArray")]
						ref processorArray pProcessors);

		/// <summary>
		/// Each StringBuilder is marshaled as an ANSI buffer sized from its Capacity and copied
		/// back after the call. nStrMax is the only bound the native side receives, so all five
		/// builders need a Capacity of at least nStrMax before the call.
		/// </summary>
		void IGetPhoneNumberParms(
			[In, MarshalAs(UnmanagedType.I4)] int nStrMax,
			[In, MarshalAs(UnmanagedType.LPStr)] string szIniSection,
			[Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szAuthPhoneNumber,
			[Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szVoiceAuthPhoneNumber,
			[Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szSettlePhoneNumber,
			[Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szVoiceSettlePhoneNumber,
			[Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szHelpDeskPhoneNumber,
			[MarshalAs(UnmanagedType.I4)] out int pSettlementProcessorID,
			[MarshalAs(UnmanagedType.I4)] out int pModemNumber,
			[MarshalAs(UnmanagedType.I4)] out int pLingerTime,
			[MarshalAs(UnmanagedType.I4)] out int pSpecialConnectionLogin);

		/// <summary>
		/// The input-only counterpart of the getter above. Each string goes as a null-terminated
		/// ANSI copy, and the four ints are plain I4 values.
		/// </summary>
		void IPutPhoneNumberParms(
			[In, MarshalAs(UnmanagedType.LPStr)] string szIniSection,
			[In, MarshalAs(UnmanagedType.LPStr)] string szAuthPhoneNumber,
			[In, MarshalAs(UnmanagedType.LPStr)] string szVoiceAuthPhoneNumber,
			[In, MarshalAs(UnmanagedType.LPStr)] string szSettlePhoneNumber,
			[In, MarshalAs(UnmanagedType.LPStr)] string szVoiceSettlePhoneNumber,
			[In, MarshalAs(UnmanagedType.LPStr)] string szHelpDeskPhoneNumber,
			[In, MarshalAs(UnmanagedType.I4)] int SettlementProcessorID,
			[In, MarshalAs(UnmanagedType.I4)] int ModemNumber,
			[In, MarshalAs(UnmanagedType.I4)] int LingerTime,
			[In, MarshalAs(UnmanagedType.I4)] int SpecialConnectionLogin);

		/// <summary>
		/// Both output builders share the single nStrMax bound, so both need at least that
		/// Capacity. ProcID and ModemNum are plain inputs.
		/// </summary>
		void IGetModemInitString(
			[In, MarshalAs(UnmanagedType.I4)] int nStrMax,
			[Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szAuthInitStr,
			[Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szSettleInitStr,
			[In, MarshalAs(UnmanagedType.I4)] int ProcID,
			[In, MarshalAs(UnmanagedType.I4)] int ModemNum);

		void IPutModemInitString(
			[In, MarshalAs(UnmanagedType.LPStr)] string szAuthInitStr,
			[In, MarshalAs(UnmanagedType.LPStr)] string szSettleInitStr,
			[In, MarshalAs(UnmanagedType.I4)] int ProcID,
			[In, MarshalAs(UnmanagedType.I4)] int ModemNum);

		void ISetDefaultModemInitStrings(
			[In, MarshalAs(UnmanagedType.LPStr)] string ModemDesc,
			[In, MarshalAs(UnmanagedType.I4)] int ModemNum);

		/// <summary>
		/// The arguments run section, key, default, output buffer, size, file. nSize is the only
		/// bound on szString, so szString's Capacity must be at least nSize.
		/// </summary>
		void IGetIniString(
			[In, MarshalAs(UnmanagedType.LPStr)] string szSection,
			[In, MarshalAs(UnmanagedType.LPStr)] string szKey,
			[In, MarshalAs(UnmanagedType.LPStr)] string szDefault,
			[Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szString,
			[In, MarshalAs(UnmanagedType.I4)] int nSize,
			[In, MarshalAs(UnmanagedType.LPStr)] string szFileName);

		void IPutIniString(
			[In, MarshalAs(UnmanagedType.LPStr)] string szSection,
			[In, MarshalAs(UnmanagedType.LPStr)] string szKey,
			[In, MarshalAs(UnmanagedType.LPStr)] string szString,
			[In, MarshalAs(UnmanagedType.LPStr)] string szFileName);

		/// <summary>
		/// The integer read comes back as the [return:] value, with nDefault passed in alongside
		/// the section, key and file name.
		/// </summary>
		[return: MarshalAs(UnmanagedType.I4)]
		int IGetIniInt(
			[In, MarshalAs(UnmanagedType.LPStr)] string szSection,
			[In, MarshalAs(UnmanagedType.LPStr)] string szKey,
			[In, MarshalAs(UnmanagedType.I4)] int nDefault,
			[In, MarshalAs(UnmanagedType.LPStr)] string szFileName);

		void IPutIniInt(
			[In, MarshalAs(UnmanagedType.LPStr)] string szSection,
			[In, MarshalAs(UnmanagedType.LPStr)] string szKey,
			[In, MarshalAs(UnmanagedType.I4)] int nIntVal,
			[In, MarshalAs(UnmanagedType.LPStr)] string szFileName);

		/// <summary>
		/// STOREINFO is passed [In, Out] by reference, so the native side can fill the caller's
		/// struct in place.
		/// </summary>
		void IGetStoreInfo(
			[In, Out, ComAliasName("EdcSvr.UpiClient.Interop.STOREINFO")] ref STOREINFO pStoreinfo);

		void IPMSAuthorize([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);
		void IPMSAdjust([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);
		void IPMSDelete([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);
		void IPMSInquire([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

		/// <summary>
		/// The support queries return their answer through out int pRetval instead of a [return:]
		/// value. At the native level both shapes are a trailing out parameter after the HRESULT.
		/// </summary>
		void IIsCheckAuthSupported(
			[In, MarshalAs(UnmanagedType.I4)] int nProcessorID,
			[MarshalAs(UnmanagedType.I4)] out int pRetval);

		void ICheckAuth([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

		void IIsGetCurrentBalanceSupported(
			[In, MarshalAs(UnmanagedType.I4)] int nProcessorID,
			[MarshalAs(UnmanagedType.I4)] out int pRetval);

		void IGetCurrentBatchTotals([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

		void IIsGetPrevBalanceSupported(
			[In, MarshalAs(UnmanagedType.I4)] int nProcessorID,
			[MarshalAs(UnmanagedType.I4)] out int pRetval);

		void IGetPrevBatchTotals([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);

		void IIsPMSInquirySupported(
			[MarshalAs(UnmanagedType.I4)] out int pRetval);

		void IIsPurgeBatchSupported(
			[In, MarshalAs(UnmanagedType.I4)] int nProcessorID,
			[MarshalAs(UnmanagedType.I4)] out int pRetval);

		void IPurgeBatch([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] ref deadParms pParms);
		/// <summary>
		/// These four take a ref byte and no length. The caller passes the first element of its own
		/// byte array, which the native side writes into, so the array size must be agreed on
		/// outside this declaration.
		/// </summary>
		void IGetParmsFileName([In, Out] ref byte szParmsFileName);
		void IGetPMSFileName([In, Out] ref byte szPMSFileName);
		void IGetFenviviaDir([In, Out] ref byte szFenviviaDir);
		void IGetDataDir([In, Out] ref byte szDataDir);

		/// <summary>
		/// Fills one DISPLAYMESSAGE through out and reports pSucceeded as an Int32 rather than a
		/// bool.
		/// </summary>
		void IGetNextDisplayMessage(
			[Out, ComAliasName("EdcSvr.UpiClient.Interop.DISPLAYMESSAGE")] out DISPLAYMESSAGE pMsgs,
			out Int32 pSucceeded);

		/// <summary>
		/// nSize is the single bound for all three builders, so each needs at least that Capacity.
		/// bPMS and nLine go in as plain I4 values.
		/// </summary>
		void IGetStatus(
			[In, MarshalAs(UnmanagedType.I4)] int bPMS,
			[In, MarshalAs(UnmanagedType.I4)] int nLine,
			[Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szHeading,
			[Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szModem,
			[Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szProcessor,
			[In, MarshalAs(UnmanagedType.I4)] int nSize);

		/// <summary>
		/// Six R8 out values come back for the card type given, each marshaled as a native double.
		/// </summary>
		void IGetTotals(
			[In, MarshalAs(UnmanagedType.I4)] int nCardType,
			[Out, MarshalAs(UnmanagedType.R8)] out double dAmount,
			[Out, MarshalAs(UnmanagedType.R8)] out double dTips,
			[Out, MarshalAs(UnmanagedType.R8)] out double dTotal,
			[Out, MarshalAs(UnmanagedType.R8)] out double dCredits,
			[Out, MarshalAs(UnmanagedType.R8)] out double dVoids,
			[Out, MarshalAs(UnmanagedType.R8)] out double dCashBack);

		/// <summary>
		/// These polling calls each return one Int32 flag through out, with no inputs.
		/// </summary>
		void ICheckIfNeedToUpdateDisplay(out Int32 pUpdate);
		void ICheckIfNeedToUpdateStatus(out Int32 pUpdate);

		void IGetSevereError([MarshalAs(UnmanagedType.I4)] out int pError);
		void ICanRunPMS(out Int32 pCanRunPMS);
		void ICanRunEDC(out Int32 pCanRunEDC);

		/// <summary>
		/// The report batch list uses the caller-owned IntPtr pattern, with its count in
		/// pRptBatchCount.
		/// </summary>
		void IGetRptBatches(
			[MarshalAs(UnmanagedType.I4)] out int pRptBatchCount,
			[Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHINFOSTRUCT")] IntPtr ppRptBatches);

		/// <summary>
		/// Takes the batch info by ref, report parameters by value, and employees by ref with
		/// nEmpCount. It returns two counts and writes through two caller-supplied pointers. Since
		/// pEmployees is a ref to one struct, the native side gets the address of that single
		/// variable.
		/// </summary>
		void IFilterTxnsFromBatch(
			[In, Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHINFOSTRUCT")] ref CBATCHINFOSTRUCT pCBI,
			[MarshalAs(UnmanagedType.I4)] out int pCountBatchTxns,
			[MarshalAs(UnmanagedType.I4)] out int pCountTxnParms,
			[Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] IntPtr ppBatchTxns,
			[Out, ComAliasName("EdcSvr.UpiClient.Interop.deadParms")] IntPtr ppTxnParms,
			[In, ComAliasName("EdcSvr.UpiClient.Interop.REPORTPARMSTRUCT")] REPORTPARMSTRUCT RptParms,
			[In, MarshalAs(UnmanagedType.I4)] int nEmpCount,
			[In, ComAliasName("EdcSvr.UpiClient.Interop.CEMPLOYEEINFOSTRUCT")] ref CEMPLOYEEINFOSTRUCT pEmployees);

		void IDebug([In, MarshalAs(UnmanagedType.LPStr)] string msg);

		void IGetPMSReport(
			[In, MarshalAs(UnmanagedType.I4)] int nMaxStr,
			[Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szPMSRptFileName);

		void IGetPMSType([MarshalAs(UnmanagedType.U4)] out uint uPMSType);
		/// <summary>
		/// The ref double sends the caller's value in and may replace it on return.
		/// </summary>
		void IGetEdcFloorDown([In, Out, MarshalAs(UnmanagedType.R8)] ref double edcfloordown);

		/// <summary>
		/// Unit comes back as an out uint, and the three builders share the nStrMax bound.
		/// </summary>
		void IGetRptName(
			[In, MarshalAs(UnmanagedType.I4)] int nStrMax,
			[MarshalAs(UnmanagedType.U4)] out uint Unit,
			[Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder UnitName,
			[Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder Addr1,
			[Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder Addr2);

		void IDetermineCardTypeFromNumber(
			[In, MarshalAs(UnmanagedType.LPStr)] string ident,
			[MarshalAs(UnmanagedType.I4)] out int type);

		/// <summary>
		/// Besides the HRESULT, the login outcome comes back as an Int32 in pbLoginSucceeded.
		/// IClientLogout takes only the machine name.
		/// </summary>
		void IClientLogin(
			[In, MarshalAs(UnmanagedType.LPStr)] string szClientMachineName,
			[In, MarshalAs(UnmanagedType.LPStr)] string szPassword,
			out Int32 pbLoginSucceeded);

		void IClientLogout(
			[In, MarshalAs(UnmanagedType.LPStr)] string szClientMachineName);

		void IGetNumConnectedClients([MarshalAs(UnmanagedType.I4)] out int nClients);

		void IGetCardTypeName(
			[In, MarshalAs(UnmanagedType.I4)] int nCardType,
			[In, MarshalAs(UnmanagedType.I4)] int nStrMax,
			[Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder Name);

		void IValidCardNumber(
			[In, MarshalAs(UnmanagedType.LPStr)] string cardnumber,
			out Int32 pbValid);

		/// <summary>
		/// errbuf is bounded by nStrMax, so its Capacity must be at least that. The validity result
		/// comes back separately in pbValid.
		/// </summary>
		void IValidExpiration(
			[In, MarshalAs(UnmanagedType.LPStr)] string cardnumber,
			[In, MarshalAs(UnmanagedType.LPStr)] string exp,
			[In, MarshalAs(UnmanagedType.I4)] int nStrMax,
			[Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder errbuf,
			out Int32 pbValid);

		[return: MarshalAs(UnmanagedType.I4)]
		int ICountAllRejectedBatchTransactions(
			[In, MarshalAs(UnmanagedType.I4)] int nProcessorID, 
			[In, MarshalAs(UnmanagedType.I4)] int nProcessorIndex);

		/// <summary>
		/// The reject batch list uses the same count plus caller-owned IntPtr pattern as
		/// IGetCurrentBatch.
		/// </summary>
		void IGetRejectBatch(
			[MarshalAs(UnmanagedType.I4)] out int pCount,
			[Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] IntPtr ppCurrentBatch);

		void IGetConfiguredSpecialConnectionLoginList(
			[MarshalAs(UnmanagedType.I4)] out int pSize,
			[Out, ComAliasName("EdcSvr.UpiClient.Interop.connectionLogin")] IntPtr pConfiguredConnectionList);

		void IGetDatawireConfigInfo(
			[In, Out, ComAliasName("EdcSvr.UpiClient.Interop.DATAWIRECONFIGINFO")] ref DATAWIRECONFIGINFO pDatawireConfigInfo);

		[return: MarshalAs(UnmanagedType.I4)]
		int ICountAllOfflineTransactions();
		void IGetOfflineTransactions(
			[MarshalAs(UnmanagedType.I4)] out int pCount,
			[Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] IntPtr ppOfflineTxns);
		/// <summary>
		/// The offline-transaction calls take the batch info by ref and return a CONDITIONSTRUCT
		/// through out. IResubmitOfflineTxn puts pCondition before pTxn, unlike
		/// IManualApproveOfflineTxn, so arguments must follow each declaration's own order.
		/// </summary>
		void IAbandonOfflineTxn(
			[In, Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHINFOSTRUCT")] ref CBATCHINFOSTRUCT pCBI,
			[ComAliasName("EdcSvr.UpiClient.Interop.CONDITIONSTRUCT")] out CONDITIONSTRUCT pCondition);
		void IManualApproveOfflineTxn(
			[In, Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHINFOSTRUCT")] ref CBATCHINFOSTRUCT pCBI,
			[In, Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] ref CBATCHTXNSTRUCT pTxn,
			[ComAliasName("EdcSvr.UpiClient.Interop.CONDITIONSTRUCT")] out CONDITIONSTRUCT pCondition);
		void IResubmitOfflineTxn(
			[In, Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHINFOSTRUCT")] ref CBATCHINFOSTRUCT pCBI,
			[ComAliasName("EdcSvr.UpiClient.Interop.CONDITIONSTRUCT")] out CONDITIONSTRUCT pCondition,
			[In, Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] ref CBATCHTXNSTRUCT pTxn);

		void IIsCardTypeSupported(
			[In, MarshalAs(UnmanagedType.I4)] int nProcessorID,
			[In, MarshalAs(UnmanagedType.I4)] int nCardType,
			[MarshalAs(UnmanagedType.I4)] out int pRetval);

		void IGetPMSNumOfCats([MarshalAs(UnmanagedType.U4)] out uint uPMSNumOfCats);
		void IGetSettleInfo(
			[MarshalAs(UnmanagedType.I4)] out int Num,
			[Out] IntPtr pSettleInfo);

		/// <summary>
		/// This is the one member that marshals its string as LPWStr (UTF-16). The others use LPStr
		/// (ANSI) or BStr.
		/// </summary>
		void IGetNumBatchEvents(
			[In, MarshalAs(UnmanagedType.LPWStr)] string ProcessorName,
			[MarshalAs(UnmanagedType.I4)] out int Num);

		void IGetMLIConfigInfo([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.MLICONFIGINFO")] ref MLICONFIGINFO pMLIConfigInfo);

		[return: MarshalAs(UnmanagedType.I4)]
		int IIsSettling([In, MarshalAs(UnmanagedType.I4)] int nProcessorID,
			[In, MarshalAs(UnmanagedType.I4)] int nProcessorIndex);

		[return: MarshalAs(UnmanagedType.I4)]
		int IVerifyPlugin([In, MarshalAs(UnmanagedType.I4)] int ProcessorID);

		/// <summary>
		/// The native side returns a BSTR, which the marshaler turns into a managed string and
		/// frees.
		/// </summary>
		[return: MarshalAs(UnmanagedType.BStr)]
		string IGetPluginProgId([In, MarshalAs(UnmanagedType.I4)] int ProcessorID);

		[return: MarshalAs(UnmanagedType.I4)]
		int IGetAllProcessorTypes([In, Out,
			ComAliasName("EdcSvr.UpiClient.Interop.processorArray")] ref
			processorArray pProcessors);

		void IGetProcessorDates(
			[In, MarshalAs(UnmanagedType.I4)] int ProcessorID,
			[In, MarshalAs(UnmanagedType.I4)] int processorindex,
			[In, Out, MarshalAs(UnmanagedType.BStr)] string datelist);

		/// <summary>
		/// Both records go [In, Out] by reference, so the native side can update the transaction
		/// and its PMS companion struct together.
		/// </summary>
		void ISubmitPMSTxn(
			[In, Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] ref CBATCHTXNSTRUCT pParms,
			[In, Out] ref PMSBatchTxnStruct pmsParms);

		void ISubmitTxn([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] ref CBATCHTXNSTRUCT pParms);

		void ISubmitBatch([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] ref CBATCHTXNSTRUCT pParms);

		/// <summary>
		/// Has the same shape as IFilterTxnsFromBatch except that ppTxnParms' alias names
		/// CBATCHTXNSTRUCT. The two are separate vtable slots, so each must stay at its declared
		/// position.
		/// </summary>
		void IFilterTxnsFromBatch2(
			[In, Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHINFOSTRUCT")] ref CBATCHINFOSTRUCT pCBI,
			[MarshalAs(UnmanagedType.I4)] out int pCountBatchTxns,
			[MarshalAs(UnmanagedType.I4)] out int pCountTxnParms,
			[Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] IntPtr ppBatchTxns,
			[Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] IntPtr ppTxnParms,
			[In, ComAliasName("EdcSvr.UpiClient.Interop.REPORTPARMSTRUCT")] REPORTPARMSTRUCT RptParms,
			[In, MarshalAs(UnmanagedType.I4)] int nEmpCount,
			[In, ComAliasName("EdcSvr.UpiClient.Interop.CEMPLOYEEINFOSTRUCT")] ref CEMPLOYEEINFOSTRUCT pEmployees);

		/// <summary>
		/// The dates go as a BSTR together with the NoOfSelectedDays count.
		/// </summary>
		void ISetSettlementBatchEvents(
			[In, MarshalAs(UnmanagedType.I4)] int ProcessorID,
			[In, MarshalAs(UnmanagedType.I4)] int processorindex,
			[In, MarshalAs(UnmanagedType.BStr)] ref string pBatchEventDates,
			[In, MarshalAs(UnmanagedType.I4)] int NoOfSelectedDays);

		/// <summary>
		/// The native side allocates the BSTR output, and the marshaler turns it into the caller's
		/// string and frees it.
		/// </summary>
		void IGetProcessorDateList(
			[In, MarshalAs(UnmanagedType.I4)] int ProcessorID,
			[In, MarshalAs(UnmanagedType.I4)] int processorindex,
			[Out, MarshalAs(UnmanagedType.BStr)] out string pDatelist);

		void IGetProcessorDateTerminalList(
			[In, MarshalAs(UnmanagedType.I4)] int ProcessorID,
			[In, MarshalAs(UnmanagedType.I4)] int processorindex,
			[Out, MarshalAs(UnmanagedType.BStr)] out string pDateTerminallist);

		void ISetSettlementBatchEventsByTerminal(
			[In, MarshalAs(UnmanagedType.I4)] int ProcessorID,
			[In, MarshalAs(UnmanagedType.I4)] int processorindex,
			[In, MarshalAs(UnmanagedType.BStr)] ref string pBatchEventTerminalDates);

		/// <summary>
		/// Each takes one CBATCHTXNSTRUCT [In, Out] by reference, so the native side may update the
		/// caller's transaction record.
		/// </summary>
		void SubmitTxnDeferBatch([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] ref CBATCHTXNSTRUCT pTxn);

		void PostToBatch([In, Out, ComAliasName("EdcSvr.UpiClient.Interop.CBATCHTXNSTRUCT")] ref CBATCHTXNSTRUCT pTxn);

		/// <summary>
		/// The keys for the processor ID and index come back as a BSTR output string, converted for
		/// the caller as with the date lists above.
		/// </summary>
		void GetEncryptKeysEMV(
			[In, MarshalAs(UnmanagedType.I4)] int ProcessorID,
			[In, MarshalAs(UnmanagedType.I4)] int processorindex,
			[Out, MarshalAs(UnmanagedType.BStr)] out string pKeys);

		void GetEncryptKeysCanDebit(
			[In, MarshalAs(UnmanagedType.I4)] int ProcessorID,
			[In, MarshalAs(UnmanagedType.I4)] int processorindex,
			[Out, MarshalAs(UnmanagedType.BStr)] out string pKeys);

	}

}
