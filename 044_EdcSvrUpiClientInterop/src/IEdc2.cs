/*
 * Declares a COM interface, derived from IEdc and identified by its GUID, through which managed
 * code calls a native component. It covers transaction requests carried in a deadParms structure
 * passed by reference, batch, report and offline-transaction queries, processor and card
 * configuration, INI and phone-number settings, PMS requests, client login, and status polling.
 * Every call goes through the runtime's COM interop layer, which marshals arguments as the
 * attributes state. Because no method is marked PreserveSig, a failing HRESULT surfaces as an
 * exception, and each int, uint or string return is the native out-value rather than an HRESULT.
 * Methods that return lists hand back a count plus data written through a caller-supplied pointer.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

namespace EdcSvr.UpiClient.Interop
{
	/// <summary>
	/// Because the interface is IUnknown-based, the runtime dispatches each call by vtable slot in
	/// declaration order. Moving, inserting or removing a method here changes which native function
	/// every later declaration reaches, and parameter order must match the native signature
	/// exactly.
	/// </summary>
	[ComImport]
	[Guid("1E379B89-BF91-4E97-89C7-8FFA7A662197")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IEdc2 : IEdc
	{
		/// <summary>
		/// This call and the other transaction calls take a single deadParms by reference. The
		/// marshaler copies the structure in and copies it back after the call, so anything the
		/// native side writes into it appears in the caller's variable.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void IAuthorize(
			[In, Out] ref deadParms pParms);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IVoid(
			[In, Out] ref deadParms pParms);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void ICredit(
			[In, Out] ref deadParms pParms);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IPreAuthorize(
			[In, Out] ref deadParms pParms);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IAdjust([In, Out] ref deadParms parms);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IForce(
			[In, Out] ref deadParms pParms);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void ISettleBatch(
			[In, Out] ref deadParms pParms);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IForceSettle(
			[In, Out] ref deadParms pParms);

		/// <summary>
		/// No arguments cross here. The matching state query is IIsRequestManagerRunning, whose int
		/// result comes back as the method's return value.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void IStartRequestManager();

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IStopRequestManager();

		/// <summary>
		/// Processors are addressed by an ID plus index pair here and in the counting, settling and
		/// naming calls. Passing only the ID is not enough to select a processor.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		int IIsSettled(
			[In] int nProcessorID,
			[In] int nProcessorIndex);

		[MethodImpl(MethodImplOptions.InternalCall)]
		int IIsRequestManagerRunning();

		/// <summary>
		/// The IntPtr travels by value, so results can come back only through the memory it points
		/// at. The caller supplies a pointer-sized location, then reads the batch pointer from it
		/// and uses pCount for the number of entries. The same pattern applies to the other IntPtr
		/// outputs below.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void IGetCurrentBatch(
			[In] int nProcessor,
			[In] int TypeMask,
			out int pCount,
			[Out] IntPtr ppCurrentBatch);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IGetCurrentPMSBatch(
			out int pCount,
			[Out] IntPtr ppCurrentPMSBatch);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IGetCurrentBatchEvents(
			[In] int nProcessor,
			out int pCount,
			[Out] IntPtr ppCurrentBatchEvents);

		[MethodImpl(MethodImplOptions.InternalCall)]
		int ICountAllBatchTransactions(
			[In] int nProcessorID,
			[In] int nProcessorIndex);

		/// <summary>
		/// The caller's processorArray is passed by reference, so the native side fills the
		/// caller's own variable. The int it returns is separate from the filled structure.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		int IGetConfiguredProcessors(
			[In, Out] ref processorArray pProcessors);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IGetNthConfiguredProcessor(
			[In] int n,
			[In, Out] ref processorArray pProcessors,
			[In, Out] ref int pProcessorID,
			[In, Out] ref int pProcessorIndex);

		/// <summary>
		/// Only the address of the first byte crosses the call, so szName must be the first element
		/// of a byte buffer holding at least nStrMax bytes. The name is read back from that buffer
		/// as bytes, not as a managed string.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void IGetProcessorName(
			[In] int nStrMax,
			[In, Out] ref byte szName,
			[In] int nProcessorID,
			[In] int nProcessorIndex);

		[MethodImpl(MethodImplOptions.InternalCall)]
		int IIsProcessorIdObsolete(
			[In] int nProcessorID);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IGetConfiguredModemList(
			out int pSize,
			[Out] IntPtr pConfiguredModemList);

		[MethodImpl(MethodImplOptions.InternalCall)]
		int INeedProcessorIndexDlg(
			[In] int nCardType,
			[In, Out] ref int pIDType,
			[In, Out] ref int pStoreNum);

		/// <summary>
		/// Unlike IGetConfiguredProcessors, the array here is out-only, so no input values reach
		/// the native side. pNumProcessors carries the count separately from the structure.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void IGetProcessorsWithMultIndexs(
			[Out] out processorArray pProcessors,
			[In] int nIDType,
			out int pNumProcessors);

		[MethodImpl(MethodImplOptions.InternalCall)]
		int IGetConfiguredProcessorTypes(
			[Out] out processorArray pProcessors);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IGetCards(
			[Out] out cardArray pCards);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IPutCards(
			[In] cardArray Cards);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IPutProcessors(
			[In] ref processorArray pProcessors);

		/// <summary>
		/// Each StringBuilder needs a Capacity of at least nStrMax, because the marshaler allocates
		/// the native ANSI buffer from the builder's capacity and converts the text back after the
		/// call. For example, with nStrMax 64, a builder created with capacity 16 hands the native
		/// side a 16-character buffer while telling it 64.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void IGetPhoneNumberParms(
			[In] int nStrMax,
			[In] [MarshalAs(UnmanagedType.LPStr)] string szIniSection,
			[Out] [MarshalAs(UnmanagedType.LPStr)] StringBuilder szAuthPhoneNumber,
			[Out] [MarshalAs(UnmanagedType.LPStr)] StringBuilder szVoiceAuthPhoneNumber,
			[Out] [MarshalAs(UnmanagedType.LPStr)] StringBuilder szSettlePhoneNumber,
			[Out] [MarshalAs(UnmanagedType.LPStr)] StringBuilder szVoiceSettlePhoneNumber,
			[Out] [MarshalAs(UnmanagedType.LPStr)] StringBuilder szHelpDeskPhoneNumber,
			out int pSettlementProcessorID,
			out int pModemNumber,
			out int pLingerTime,
			out int pSpecialConnectionLogin);

		/// <summary>
		/// Every string is converted to a null-terminated ANSI copy that lives only for the
		/// duration of the call. The integer settings mirror the out values of IGetPhoneNumberParms
		/// in the same order.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void IPutPhoneNumberParms(
			[In] [MarshalAs(UnmanagedType.LPStr)] string szIniSection,
			[In] [MarshalAs(UnmanagedType.LPStr)] string szAuthPhoneNumber,
			[In] [MarshalAs(UnmanagedType.LPStr)] string szVoiceAuthPhoneNumber,
			[In] [MarshalAs(UnmanagedType.LPStr)] string szSettlePhoneNumber,
			[In] [MarshalAs(UnmanagedType.LPStr)] string szVoiceSettlePhoneNumber,
			[In] [MarshalAs(UnmanagedType.LPStr)] string szHelpDeskPhoneNumber,
			[In] int SettlementProcessorID,
			[In] int ModemNumber,
			[In] int LingerTime,
			[In] int SpecialConnectionLogin);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IGetModemInitString(
			[In] int nStrMax,
			[Out] [MarshalAs(UnmanagedType.LPStr)] StringBuilder szAuthInitStr,
			[Out] [MarshalAs(UnmanagedType.LPStr)] StringBuilder szSettleInitStr,
			[In] int ProcID,
			[In] int ModemNum);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IPutModemInitString(
			[In] [MarshalAs(UnmanagedType.LPStr)] string szAuthInitStr,
			[In] [MarshalAs(UnmanagedType.LPStr)] string szSettleInitStr,
			[In] int ProcID,
			[In] int ModemNum);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void ISetDefaultModemInitStrings(
			[In] [MarshalAs(UnmanagedType.LPStr)] string ModemDesc,
			[In] int ModemNum);

		/// <summary>
		/// nSize states the capacity of szString, so the builder's Capacity should be at least
		/// nSize. szDefault is supplied alongside the section, key and file name.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void IGetIniString(
			[In] [MarshalAs(UnmanagedType.LPStr)] string szSection,
			[In] [MarshalAs(UnmanagedType.LPStr)] string szKey,
			[In] [MarshalAs(UnmanagedType.LPStr)] string szDefault,
			[Out] [MarshalAs(UnmanagedType.LPStr)] StringBuilder szString,
			[In] int nSize,
			[In] [MarshalAs(UnmanagedType.LPStr)] string szFileName);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IPutIniString(
			[In] [MarshalAs(UnmanagedType.LPStr)] string szSection,
			[In] [MarshalAs(UnmanagedType.LPStr)] string szKey,
			[In] [MarshalAs(UnmanagedType.LPStr)] string szString,
			[In] [MarshalAs(UnmanagedType.LPStr)] string szFileName);

		/// <summary>
		/// The int result is the value the native side returns, with nDefault passed in next to the
		/// key.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		int IGetIniInt(
			[In] [MarshalAs(UnmanagedType.LPStr)] string szSection,
			[In] [MarshalAs(UnmanagedType.LPStr)] string szKey,
			[In] int nDefault,
			[In] [MarshalAs(UnmanagedType.LPStr)] string szFileName);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IPutIniInt(
			[In] [MarshalAs(UnmanagedType.LPStr)] string szSection,
			[In] [MarshalAs(UnmanagedType.LPStr)] string szKey,
			[In] int nIntVal,
			[In] [MarshalAs(UnmanagedType.LPStr)] string szFileName);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IGetStoreInfo(
			[In, Out] ref STOREINFO pStoreinfo);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IPMSAuthorize(
			[In, Out] ref deadParms pParms);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IPMSAdjust(
			[In, Out] ref deadParms pParms);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IPMSDelete(
			[In, Out] ref deadParms pParms);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IPMSInquire(
			[In, Out] ref deadParms pParms);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IIsCheckAuthSupported(
			[In] int nProcessorID,
			out int pRetval);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void ICheckAuth(
			[In, Out] ref deadParms pParms);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IIsGetCurrentBalanceSupported([In] int nProcessorID, out int pRetval);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IGetCurrentBatchTotals(
			[In, Out] ref deadParms pParms);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IIsGetPrevBalanceSupported([In] int nProcessorID, out int pRetval);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IGetPrevBatchTotals(
			[In, Out] ref deadParms pParms);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IIsPMSInquirySupported(
			out int pRetval);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IIsPurgeBatchSupported([In] int nProcessorID, out int pRetval);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IPurgeBatch(
			[In, Out] ref deadParms pParms);

		/// <summary>
		/// No length is passed with this call or the three directory calls that follow. Only the
		/// first element's address crosses, so the byte buffer must be as large as the native side
		/// expects to write.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void IGetParmsFileName(
			[In, Out] ref byte szParmsFileName);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IGetPMSFileName(
			[In, Out] ref byte szPMSFileName);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IGetFenviviaDir(
			[In, Out] ref byte szFenviviaDir);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IGetDataDir(
			[In, Out] ref byte szDataDir);

		/// <summary>
		/// The structure is out-only, so the marshaler builds pMsgs from what the native side
		/// writes. pSucceeded is returned as a separate flag.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void IGetNextDisplayMessage(
			[Out] out DISPLAYMESSAGE pMsgs,
			out int pSucceeded);

		/// <summary>
		/// One nSize value applies to all three builders, so each must have at least that capacity.
		/// For example, nSize 80 requires heading, modem and processor builders of 80 or more.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void IGetStatus(
			[In] int bPMS,
			[In] int nLine,
			[Out] [MarshalAs(UnmanagedType.LPStr)] StringBuilder szHeading,
			[Out] [MarshalAs(UnmanagedType.LPStr)] StringBuilder szModem,
			[Out] [MarshalAs(UnmanagedType.LPStr)] StringBuilder szProcessor,
			[In] int nSize);

		/// <summary>
		/// Six separate doubles come back for the one card type given, each written through its own
		/// out parameter.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void IGetTotals(
			[In] int nCardType,
			out double dAmount,
			out double dTips,
			out double dTotal,
			out double dCredits,
			out double dVoids,
			out double dCashBack);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void ICheckIfNeedToUpdateDisplay(
			out int pUpdate);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void ICheckIfNeedToUpdateStatus(
			out int pUpdate);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IGetSevereError(
			out int pError);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void ICanRunPMS(
			out int pCanRunPMS);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void ICanRunEDC(
			out int pCanRunEDC);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IGetRptBatches(
			out int pRptBatchCount,
			[Out] IntPtr ppRptBatches);

		/// <summary>
		/// The batch is identified by the CBATCHINFOSTRUCT passed by reference. The filtered
		/// results come back through two counts and two pointer locations, following the IntPtr
		/// pattern above. RptParms is passed by value, and nEmpCount travels separately from
		/// pEmployees.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void IFilterTxnsFromBatch(
			[In, Out] ref CBATCHINFOSTRUCT pCBI,
			out int pCountBatchTxns,
			out int pCountTxnParms,
			[Out] IntPtr ppBatchTxns,
			[Out] IntPtr ppTxnParms,
			[In] REPORTPARMSTRUCT RptParms,
			[In] int nEmpCount,
			[In] ref CEMPLOYEEINFOSTRUCT pEmployees);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IDebug(
			[In] [MarshalAs(UnmanagedType.LPStr)] string msg);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IGetPMSReport(
			[In] int nMaxStr,
			[Out] [MarshalAs(UnmanagedType.LPStr)] StringBuilder szPMSRptFileName);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IGetPMSType(
			out uint uPMSType);

		/// <summary>
		/// The double is passed by reference, so it carries the caller's value in and the native
		/// result out through the same variable.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void IGetEdcFloorDown(
			[In, Out] ref double edcfloordown);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IGetRptName(
			[In] int nStrMax,
			out uint Unit,
			[Out] [MarshalAs(UnmanagedType.LPStr)] StringBuilder UnitName,
			[Out] [MarshalAs(UnmanagedType.LPStr)] StringBuilder Addr1,
			[Out] [MarshalAs(UnmanagedType.LPStr)] StringBuilder Addr2);

		/// <summary>
		/// The number text is sent as ANSI, and the card type comes back through the out int.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void IDetermineCardTypeFromNumber(
			[In] [MarshalAs(UnmanagedType.LPStr)] string ident,
			out int type);

		/// <summary>
		/// pbLoginSucceeded is the login result. The call itself throws only on a failing HRESULT,
		/// so a rejected login must be detected through this flag.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void IClientLogin(
			[In] [MarshalAs(UnmanagedType.LPStr)] string szClientMachineName,
			[In] [MarshalAs(UnmanagedType.LPStr)] string szPassword,
			out int pbLoginSucceeded);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IClientLogout(
			[In] [MarshalAs(UnmanagedType.LPStr)] string szClientMachineName);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IGetNumConnectedClients(
			out int nClients);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IGetCardTypeName(
			[In] int nCardType,
			[In] int nStrMax,
			[Out] [MarshalAs(UnmanagedType.LPStr)] StringBuilder Name);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IValidCardNumber(
			[In] [MarshalAs(UnmanagedType.LPStr)] string cardnumber,
			out int pbValid);

		/// <summary>
		/// errbuf receives error text up to nStrMax characters and needs at least that capacity.
		/// pbValid carries the verdict.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void IValidExpiration(
			[In] [MarshalAs(UnmanagedType.LPStr)] string cardnumber,
			[In] [MarshalAs(UnmanagedType.LPStr)] string exp,
			[In] int nStrMax,
			[Out] [MarshalAs(UnmanagedType.LPStr)] StringBuilder errbuf,
			out int pbValid);

		[MethodImpl(MethodImplOptions.InternalCall)]
		int ICountAllRejectedBatchTransactions([In] int nProcessorID,
			[In] int nProcessorIndex);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IGetRejectBatch(
			out int pCount,
			[Out] IntPtr ppCurrentBatch);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IGetConfiguredSpecialConnectionLoginList(
			out int pSize,
			[Out] IntPtr pConfiguredConnectionList);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IGetDatawireConfigInfo([In, Out] ref DATAWIRECONFIGINFO pDatawireConfigInfo);

		[MethodImpl(MethodImplOptions.InternalCall)]
		int ICountAllOfflineTransactions();

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IGetOfflineTransactions(
			out int pCount,
			[Out] IntPtr ppOfflineTxns);

		/// <summary>
		/// The offline-transaction calls here and below identify the batch through a
		/// CBATCHINFOSTRUCT passed by reference and return a CONDITIONSTRUCT as out-only.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void IAbandonOfflineTxn(
			[In, Out] ref CBATCHINFOSTRUCT pCBI,
			[Out] out CONDITIONSTRUCT pCondition);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IManualApproveOfflineTxn(
			[In, Out] ref CBATCHINFOSTRUCT pCBI,
			ref CBATCHTXNSTRUCT pTxn,
			[Out] out CONDITIONSTRUCT pCondition);

		/// <summary>
		/// The parameter order differs from IManualApproveOfflineTxn: the condition comes before
		/// the transaction. Reordering it to match would misplace arguments at the native side.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void IResubmitOfflineTxn(
			[In, Out] ref CBATCHINFOSTRUCT pCBI,
			[Out] out CONDITIONSTRUCT pCondition,
			[In, Out] ref CBATCHTXNSTRUCT pTxn);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IIsCardTypeSupported(
			[In] int nProcessorID,
			[In] int nCardType,
			out int pRetval);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IGetPMSNumOfCats(
			out uint uPMSNumOfCats);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IGetSettleInfo(
			out int Num,
			[Out] IntPtr pSettleInfo);

		/// <summary>
		/// Unlike every other string parameter in this interface, ProcessorName is marshaled as
		/// UTF-16 rather than ANSI.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void IGetNumBatchEvents(
			[In] [MarshalAs(UnmanagedType.LPWStr)] string ProcessorName,
			out int Num
			);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IGetMLIConfigInfo([In, Out] ref MLICONFIGINFO pMLIConfigInfo);

		[MethodImpl(MethodImplOptions.InternalCall)]
		int IIsSettling(
			[In] int nProcessorID,
			[In] int nProcessorIndex);

		[MethodImpl(MethodImplOptions.InternalCall)]
		int IVerifyPlugin([In] int ProcessorID);

		/// <summary>
		/// The native BSTR result is converted by the marshaler into a managed string.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string IGetPluginProgId([In] int ProcessorID);

		[MethodImpl(MethodImplOptions.InternalCall)]
		int IGetAllProcessorTypes(
			[In, Out] ref processorArray pProcessors
		);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void IGetProcessorDates(
			[In] int ProcessorID,
			[In] int processorindex,
			[In, Out] [MarshalAs(UnmanagedType.BStr)] string datelist
		);
	}
}
