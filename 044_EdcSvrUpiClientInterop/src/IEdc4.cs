/*
 * Describes to the .NET interop layer a native COM interface that managed code uses to drive a
 * card-transaction server. Transaction methods take one parameter struct by reference, which
 * native code reads and then fills in. The other methods query or store processor, card, modem,
 * phone-number and INI settings, fetch batches, reports, totals and status text, and manage
 * offline transactions and client logins. No managed logic runs here: each call crosses into the
 * COM object, and the marshaler converts strings, structs and pointers in both directions. Callers
 * that receive text must size their StringBuilder or byte buffers before the call.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

namespace EdcSvr.UpiClient.Interop
{
	/// <summary>
	/// ComImport with InterfaceIsIUnknown routes calls through the object's vtable in declaration
	/// order, after the three IUnknown slots. Moving, inserting or deleting a member here shifts
	/// every later slot and binds calls to the wrong native function. The Guid is the interface ID
	/// the runtime passes to QueryInterface when a COM object is cast to IEdc4, so it must match
	/// the native definition. PreserveSig is not set, so the runtime turns each failing native
	/// HRESULT into an exception. Any managed return value is carried back through the native
	/// method's trailing out parameter.
	/// </summary>
	[ComImport()]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("70720AA6-7941-4C6D-BD68-FAEC1B860A1D")]
	public interface IEdc4: IEdc3
	{
		/// <summary>
		/// The deadParms struct is marshaled in both directions. Fields that native code sets
		/// during the call, such as results or status, are visible in the caller's variable
		/// afterwards. The other transaction methods below that take ref deadParms work the same
		/// way.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IAuthorize([In, Out] ref deadParms pParms);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IVoid([In, Out] ref deadParms pParms);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void ICredit([In, Out] ref deadParms pParms);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IPreAuthorize([In, Out] ref deadParms pParms);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IAdjust([In, Out] ref deadParms parms);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IForce([In, Out] ref deadParms pParms);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void ISettleBatch([In, Out] ref deadParms pParms);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void IForceSettle([In, Out] ref deadParms pParms);

		/// <summary>
		/// Starting and stopping the request manager take no arguments. IIsRequestManagerRunning
		/// reports the resulting state as an int.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IStartRequestManager();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IStopRequestManager(); 
        
        /// <summary>
        /// Processors are identified here by a pair of ints, an ID and an index. Several methods
        /// below take this same pair, and IGetNthConfiguredProcessor writes one back.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
		int IIsSettled([In] int nProcessorID, [In]  int nProcessorIndex);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		int IIsRequestManagerRunning();

		/// <summary>
		/// ppCurrentBatch is an IntPtr passed by value, so native code receives the address the
		/// caller stored in it and writes through that address. The IntPtr variable itself is not
		/// updated by the call, and pCount comes back as a separate int. The other batch, event,
		/// list, report and offline getters below that take a trailing IntPtr follow the same
		/// shape.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
        void IGetCurrentBatch([In] int nProcessor, [In] int TypeMask, out int pCount, [Out]  IntPtr ppCurrentBatch);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IGetCurrentPMSBatch(out int pCount, [Out] IntPtr ppCurrentPMSBatch);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
        void IGetCurrentBatchEvents([In] int nProcessor, out int pCount, [Out]  IntPtr ppCurrentBatchEvents);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
        int ICountAllBatchTransactions([In] int nProcessorID, [In] int nProcessorIndex);

		/// <summary>
		/// processorArray is marshaled in both directions, so native code can fill the caller's
		/// struct while the int result travels separately.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
        int IGetConfiguredProcessors([In, Out] ref processorArray pProcessors);

		/// <summary>
		/// Takes a position n and a processorArray, and writes an ID and index pair back through
		/// the two ref ints.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
        void IGetNthConfiguredProcessor([In] int n, [In, Out] ref processorArray pProcessors,
										[In, Out] ref int pProcessorID, [In, Out] ref int pProcessorIndex);

		/// <summary>
		/// szName is a ref to one byte, typically the first element of a caller-owned array, and
		/// native code writes ANSI text starting at that address. nStrMax tells native code how
		/// many bytes it may use, so the array must be at least that long.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
        void IGetProcessorName([In] int nStrMax, [In, Out] ref byte szName,
										[In] int nProcessorID, [In] int nProcessorIndex);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		int IIsProcessorIdObsolete([In] int nProcessorID);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IGetConfiguredModemList(out int pSize, [Out] IntPtr pConfiguredModemList);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		int INeedProcessorIndexDlg([In] int nCardType, [In, Out] ref int pIDType, [In, Out] ref int pStoreNum);

        /// <summary>
        /// Unlike IGetConfiguredProcessors, the struct here is out only. Nothing the caller set in
        /// it is sent to native code.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void IGetProcessorsWithMultIndexs([Out] out processorArray pProcessors, [In] int nIDType, out int pNumProcessors);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        int IGetConfiguredProcessorTypes([Out] out processorArray pProcessors);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IGetCards([Out] out cardArray pCards);

		/// <summary>
		/// Cards is passed by value and marked In, so changes native code makes to it are not
		/// copied back.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IPutCards([In] cardArray Cards);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IPutProcessors([In] ref processorArray pProcessors);

		/// <summary>
		/// Each StringBuilder is marshaled as an ANSI buffer of its current capacity. nStrMax tells
		/// native code how much of each buffer it may fill, so every builder needs at least that
		/// capacity. The section string selects what is read, and the four ints come back alongside
		/// the five texts.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
        void IGetPhoneNumberParms(
								   [In] int nStrMax,
            [In,MarshalAs(UnmanagedType.LPStr)] string szIniSection,
            [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szAuthPhoneNumber,
            [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szVoiceAuthPhoneNumber,
            [Out,MarshalAs(UnmanagedType.LPStr)]  StringBuilder szSettlePhoneNumber,
							  [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szVoiceSettlePhoneNumber,
							  [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szHelpDeskPhoneNumber,
							  out int pSettlementProcessorID,
							  out int pModemNumber,
							  out int pLingerTime,
							  out int pSpecialConnectionLogin);

		/// <summary>
		/// This is the write counterpart of IGetPhoneNumberParms. The same section, five numbers
		/// and four ints are sent as input only.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IPutPhoneNumberParms([In, MarshalAs(UnmanagedType.LPStr)] string szIniSection,
								  [In, MarshalAs(UnmanagedType.LPStr)] string szAuthPhoneNumber,
								  [In, MarshalAs(UnmanagedType.LPStr)] string szVoiceAuthPhoneNumber,
								  [In, MarshalAs(UnmanagedType.LPStr)] string szSettlePhoneNumber,
								  [In, MarshalAs(UnmanagedType.LPStr)] string szVoiceSettlePhoneNumber,
								  [In, MarshalAs(UnmanagedType.LPStr)] string szHelpDeskPhoneNumber,
								  [In] int SettlementProcessorID,
								  [In] int ModemNumber,
								  [In] int LingerTime,
								  [In] int SpecialConnectionLogin);

		/// <summary>
		/// Both output builders share the single nStrMax limit, so each needs at least that
		/// capacity. ProcID and ModemNum are plain inputs.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
        void IGetModemInitString([In] int nStrMax, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szAuthInitStr,
								 [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szSettleInitStr,
								 [In] int ProcID,
								 [In] int ModemNum);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
        void IPutModemInitString([In, MarshalAs(UnmanagedType.LPStr)] string szAuthInitStr,
			 [In, MarshalAs(UnmanagedType.LPStr)] string szSettleInitStr,
			 [In] int ProcID,
			 [In] int ModemNum);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void ISetDefaultModemInitStrings([In,MarshalAs(UnmanagedType.LPStr)] string ModemDesc, [In] int ModemNum);

		/// <summary>
		/// szString is the only output, and its capacity is given by nSize. The section, key,
		/// default and file name are all sent as ANSI text.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
        void IGetIniString([In, MarshalAs(UnmanagedType.LPStr)] string szSection, [In, MarshalAs(UnmanagedType.LPStr)] string szKey,
						   [In, MarshalAs(UnmanagedType.LPStr)] string szDefault, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szString,
						   [In] int nSize, [In, MarshalAs(UnmanagedType.LPStr)] string szFileName);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IPutIniString([In, MarshalAs(UnmanagedType.LPStr)] string szSection, [In, MarshalAs(UnmanagedType.LPStr)] string szKey,
						   [In, MarshalAs(UnmanagedType.LPStr)] string szString, [In, MarshalAs(UnmanagedType.LPStr)] string szFileName);

		/// <summary>
		/// The integer read back is the managed return value. The caller's nDefault is sent as
		/// input alongside the section, key and file name.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		int IGetIniInt([In, MarshalAs(UnmanagedType.LPStr)] string szSection, [In, MarshalAs(UnmanagedType.LPStr)] string szKey,
					   [In] int nDefault, [In, MarshalAs(UnmanagedType.LPStr)] string szFileName);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IPutIniInt([In, MarshalAs(UnmanagedType.LPStr)] string szSection, [In, MarshalAs(UnmanagedType.LPStr)] string szKey,
						[In] int nIntVal, [In, MarshalAs(UnmanagedType.LPStr)] string szFileName);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IGetStoreInfo([In, Out] ref STOREINFO pStoreinfo);

		/// <summary>
		/// The PMS operations reuse the same deadParms struct as the card transactions, passed by
		/// reference in both directions.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IPMSAuthorize([In, Out] ref deadParms pParms);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IPMSAdjust([In, Out] ref deadParms pParms);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IPMSDelete([In, Out] ref deadParms pParms);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IPMSInquire([In, Out] ref deadParms pParms);

		/// <summary>
		/// Capability checks like this one return their answer through an out int rather than the
		/// return value. The same pattern repeats for current balance, previous balance, PMS
		/// inquiry and batch purge.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IIsCheckAuthSupported([In] int nProcessorID, [Out] out int pRetval);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void ICheckAuth([In, Out] ref deadParms pParms);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IIsGetCurrentBalanceSupported([In] int nProcessorID, [Out] out int pRetval);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IGetCurrentBatchTotals([In, Out] ref deadParms pParms);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IIsGetPrevBalanceSupported([In] int nProcessorID, [Out] out int pRetval);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IGetPrevBatchTotals([In, Out] ref deadParms pParms);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
        void IIsPMSInquirySupported([Out] out int pRetval);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IIsPurgeBatchSupported([In] int nProcessorID, [Out] out int pRetval);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IPurgeBatch([In, Out] ref deadParms pParms);
	
		/// <summary>
		/// Like IGetProcessorName, these four path getters take a ref byte and so receive only the
		/// address of the caller's buffer. Unlike IGetProcessorName, no length argument accompanies
		/// it.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IGetParmsFileName([In, Out] ref byte szParmsFileName);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IGetPMSFileName([In, Out] ref byte szPMSFileName);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IGetFenviviaDir([In, Out] ref byte szFenviviaDir);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IGetDataDir([In, Out] ref byte szDataDir);

		/// <summary>
		/// DISPLAYMESSAGE is out only, so whatever the caller put in it is not sent. pSucceeded is
		/// a separate int set by the same call.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IGetNextDisplayMessage([Out] out DISPLAYMESSAGE pMsgs, out int pSucceeded);

		/// <summary>
		/// The three builders share the one nSize value, so each must hold at least nSize
		/// characters. bPMS and nLine are plain int inputs.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
        void IGetStatus([In] int bPMS, [In] int nLine, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szHeading,
                        [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szModem,
			[Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szProcessor, [In] int nSize);

		/// <summary>
		/// nCardType is the only input. The six doubles are all out only, so their incoming values
		/// are ignored.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IGetTotals([In] int nCardType,[Out]  out double dAmount, [Out] out double dTips,
						[Out] out double dTotal, [Out] out double dCredits, [Out] out double dVoids, [Out] out double dCashBack);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void ICheckIfNeedToUpdateDisplay(out int pUpdate);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void ICheckIfNeedToUpdateStatus(out int pUpdate);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IGetSevereError(out int pError);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void ICanRunPMS(out int pCanRunPMS);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void ICanRunEDC(out int pCanRunEDC);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
        void IGetRptBatches(out int pRptBatchCount, [Out] IntPtr ppRptBatches);

		/// <summary>
		/// Takes a batch descriptor by reference, report parameters by value, and an employee count
		/// with a ref to a CEMPLOYEEINFOSTRUCT. Two counts come back, and two caller-supplied
		/// IntPtr destinations receive transactions and their parameters. IFilterTxnsFromBatch2
		/// below has an identical parameter list.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
        void IFilterTxnsFromBatch([In, Out] ref CBATCHINFOSTRUCT pCBI, out int pCountBatchTxns,
                                  out int pCountTxnParms,
							[Out] IntPtr ppBatchTxns,
							[Out] IntPtr ppTxnParms,
			[In] REPORTPARMSTRUCT RptParms,
			[In] int nEmpCount, [In] ref CEMPLOYEEINFOSTRUCT pEmployees);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IDebug([In, MarshalAs(UnmanagedType.LPStr)] string msg);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
        void IGetPMSReport([In] int nMaxStr, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szPMSRptFileName);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IGetPMSType(out uint uPMSType);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IGetEdcFloorDown([In, Out] ref double edcfloordown);

		/// <summary>
		/// Unit comes back as an unsigned int, and the three text builders share the single nStrMax
		/// size.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
        void IGetRptName([In] int nStrMax, out uint Unit, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder UnitName,
						 [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder Addr1, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder Addr2);

		/// <summary>
		/// The card number goes in as ANSI text, and the card type comes back as an int.
		/// IGetCardTypeName and IIsCardTypeSupported take card types as the same int kind.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IDetermineCardTypeFromNumber([In, MarshalAs(UnmanagedType.LPStr)] string ident, out int type);

		/// <summary>
		/// Login and logout are keyed by the client machine name. The login outcome returns as an
		/// int rather than through an exception.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
        void IClientLogin([In, MarshalAs(UnmanagedType.LPStr)] string szClientMachineName, 
						  [In, MarshalAs(UnmanagedType.LPStr)] string szPassword, out int pbLoginSucceeded);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IClientLogout([In, MarshalAs(UnmanagedType.LPStr)] string szClientMachineName);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IGetNumConnectedClients(out int nClients);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
        void IGetCardTypeName([In] int nCardType, [In] int nStrMax,
							  [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder Name);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
        void IValidCardNumber([In, MarshalAs(UnmanagedType.LPStr)] string cardnumber, out int pbValid);

		/// <summary>
		/// errbuf receives up to nStrMax characters, and the validity result returns separately in
		/// pbValid.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
        void IValidExpiration([In, MarshalAs(UnmanagedType.LPStr)] string cardnumber, [In, MarshalAs(UnmanagedType.LPStr)] string
                              exp, [In] int nStrMax,
					   [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder errbuf, out int pbValid);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
        int ICountAllRejectedBatchTransactions([In] int nProcessorID, [In] int nProcessorIndex);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
        void IGetRejectBatch(out int pCount, [Out] IntPtr ppCurrentBatch);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
        void IGetConfiguredSpecialConnectionLoginList(out int pSize, [Out] IntPtr pConfiguredConnectionList);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
        void IGetDatawireConfigInfo([In, Out] ref DATAWIRECONFIGINFO pDatawireConfigInfo);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
        int ICountAllOfflineTransactions();

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
        void IGetOfflineTransactions(out int pCount, [Out] IntPtr ppOfflineTxns);

		/// <summary>
		/// Each offline-transaction action takes the batch descriptor by reference and returns a
		/// CONDITIONSTRUCT as out only. IManualApproveOfflineTxn and IResubmitOfflineTxn place the
		/// transaction and condition arguments in opposite orders. Each order must stay as declared
		/// to match its native signature.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
        void IAbandonOfflineTxn([In, Out] ref CBATCHINFOSTRUCT pCBI, [Out] out CONDITIONSTRUCT pCondition);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
        void IManualApproveOfflineTxn([In, Out] ref CBATCHINFOSTRUCT pCBI, ref CBATCHTXNSTRUCT pTxn, [Out] out CONDITIONSTRUCT pCondition);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
        void IResubmitOfflineTxn([In, Out] ref CBATCHINFOSTRUCT pCBI, [Out] out CONDITIONSTRUCT pCondition, [In, Out] ref CBATCHTXNSTRUCT pTxn);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
        void IIsCardTypeSupported([In] int nProcessorID, [In] int nCardType, out int pRetval);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IGetPMSNumOfCats(out UInt32 uPMSNumOfCats);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IGetSettleInfo(out int Num, [Out] IntPtr pSettleInfo);

		/// <summary>
		/// Unlike the LPStr parameters elsewhere, ProcessorName is sent as a UTF-16 LPWStr.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IGetNumBatchEvents([In, MarshalAs(UnmanagedType.LPWStr)] string ProcessorName, out int Num);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IGetMLIConfigInfo([In, Out] ref MLICONFIGINFO pMLIConfigInfo);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
        int IIsSettling([In] int nProcessorID, [In]  int nProcessorIndex);

        #region member data

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		int IVerifyPlugin([In] int ProcessorID);

		/// <summary>
		/// The marshaler converts the BSTR returned by native code into a managed string and frees
		/// the native BSTR.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string IGetPluginProgId([In] int ProcessorID);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		int IGetAllProcessorTypes([In, Out] ref processorArray pProcessors);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
        void IGetProcessorDates([In] int ProcessorID,[In] int processorindex,[In,Out, MarshalAs(UnmanagedType.BStr)] string datelist);
        
		/// <summary>
		/// Both structs go by reference in both directions, with the PMS-specific struct
		/// accompanying the common transaction struct.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void ISubmitPMSTxn([In, Out] ref CBATCHTXNSTRUCT pParms, [In, Out] ref PMSBatchTxnStruct pmsParms);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void ISubmitTxn([In, Out] ref CBATCHTXNSTRUCT pParms);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void ISubmitBatch([In, Out] ref CBATCHTXNSTRUCT pParms);

		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void IFilterTxnsFromBatch2([In, Out] ref CBATCHINFOSTRUCT pCBI, out int pCountBatchTxns, out int pCountTxnParms,
			[Out] IntPtr ppBatchTxns,
			[Out] IntPtr ppTxnParms,
			[In] REPORTPARMSTRUCT RptParms, [In] int nEmpCount, [In] ref CEMPLOYEEINFOSTRUCT pEmployees);

		/// <summary>
		/// The dates travel as a BSTR, and the number of selected days is sent as a separate int.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		void ISetSettlementBatchEvents([In] int ProcessorID, [In] int processorindex,[In, MarshalAs(UnmanagedType.BStr)] ref string pBatchEventDates, [In] int NoOfSelectedDays );

        #endregion
    }
}
