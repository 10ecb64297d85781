/*
 * Declares the managed calling surface of a native COM object: transaction requests, settlement
 * and batch queries, processor and modem settings, INI-style values, status polling, offline
 * transaction handling and client login. Managed code casts an object it already holds to this
 * interface. Every call then goes directly through the native function table, with the runtime
 * converting arguments as the marshaling attributes specify. Most transaction calls share one
 * pattern: a single parameter record passed by reference, which the native side reads and fills
 * with results in place. Queries return flags and counts as ints, text through caller-sized ANSI
 * buffers, byte arrays or BSTRs, and lists through caller-supplied addresses.
 */
namespace EdcSvr.UpiClient.Interop
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Text;

    /// <summary>
    /// The Guid is the interface ID. Casting a runtime-callable wrapper to IEdc6 issues
    /// QueryInterface with it, and the cast throws InvalidCastException if the native object does
    /// not answer. InterfaceIsIUnknown means calls go through the raw vtable, not IDispatch, so
    /// declaration order below is slot order: inserting, removing or reordering a method shifts
    /// every later call onto the wrong native function.
    /// </summary>
    [Guid("DBCBF70B-F98B-4D39-85A9-4408AD9523B2"), ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEdc6 : IEdc5
    {
        /// <summary>
        /// No method here has PreserveSig, so the runtime treats each native return as an HRESULT.
        /// A failure code is thrown as a COMException or a mapped exception, and a declared int or
        /// string return is really the native function's final out parameter. deadParms is passed
        /// by pointer and marked In/Out, so whatever the native side writes is visible in the
        /// caller's variable after the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IAuthorize([In, Out] ref deadParms pParms);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IVoid([In, Out] ref deadParms pParms);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ICredit([In, Out] ref deadParms pParms);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IPreAuthorize([In, Out] ref deadParms pParms);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IAdjust([In, Out] ref deadParms parms);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IForce([In, Out] ref deadParms pParms);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ISettleBatch([In, Out] ref deadParms pParms);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IForceSettle([In, Out] ref deadParms pParms);
        /// <summary>
        /// These two take no arguments and report problems only through the HRESULT, so a failure
        /// surfaces as an exception rather than a return code.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IStartRequestManager();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IStopRequestManager();
        /// <summary>
        /// The int result is the native retval, not the HRESULT. The processor ID and index pair
        /// used here is the same pair taken by the counting, naming and settling calls further
        /// down.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int IIsSettled([In] int nProcessorID, [In] int nProcessorIndex);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int IIsRequestManagerRunning();
        /// <summary>
        /// ppCurrentBatch is an IntPtr passed by value, so the caller supplies an address and data
        /// comes back only through memory at that address; the IntPtr variable itself is unchanged
        /// on return. The list getters that follow use the same shape.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IGetCurrentBatch([In] int nProcessor, [In] int TypeMask, out int pCount, [Out] IntPtr ppCurrentBatch);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IGetCurrentPMSBatch(out int pCount, [Out] IntPtr ppCurrentPMSBatch);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IGetCurrentBatchEvents([In] int nProcessor, out int pCount, [Out] IntPtr ppCurrentBatchEvents);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int ICountAllBatchTransactions([In] int nProcessorID, [In] int nProcessorIndex);
        /// <summary>
        /// processorArray is passed by reference both ways, so the native side can read the
        /// caller's contents and write into them, and the count comes back as the retval.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int IGetConfiguredProcessors([In, Out] ref processorArray pProcessors);
        /// <summary>
        /// pProcessorID and pProcessorIndex are In/Out by reference, so C# requires them to be
        /// initialized before the call even when only their outputs matter. n selects which entry
        /// of pProcessors is read.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IGetNthConfiguredProcessor([In] int n, [In, Out] ref processorArray pProcessors, [In, Out] ref int pProcessorID, [In, Out] ref int pProcessorIndex);
        /// <summary>
        /// ref byte passes the address of a single byte. Callers pass the first element of a byte
        /// array (ref buffer[0]), which stays pinned for the call so the native side sees the whole
        /// array, and nStrMax should not exceed that array's length. The text comes back as raw
        /// bytes that the caller decodes itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IGetProcessorName([In] int nStrMax, [In, Out] ref byte szName, [In] int nProcessorID, [In] int nProcessorIndex);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int IIsProcessorIdObsolete([In] int nProcessorID);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IGetConfiguredModemList(out int pSize, [Out] IntPtr pConfiguredModemList);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int INeedProcessorIndexDlg([In] int nCardType, [In, Out] ref int pIDType, [In, Out] ref int pStoreNum);
        /// <summary>
        /// processorArray is declared out here, so the caller's value is not passed in and the
        /// native side supplies it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IGetProcessorsWithMultIndexs(out processorArray pProcessors, [In] int nIDType, out int pNumProcessors);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int IGetConfiguredProcessorTypes(out processorArray pProcessors);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IGetCards(out cardArray pCards);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IPutCards([In] cardArray Cards);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IPutProcessors([In] ref processorArray pProcessors);
        /// <summary>
        /// Each StringBuilder is marshaled as an ANSI buffer sized from its capacity, so give every
        /// builder a capacity of at least nStrMax before calling. The four trailing ints come back
        /// through out pointers.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IGetPhoneNumberParms([In] int nStrMax, [In, MarshalAs(UnmanagedType.LPStr)] string szIniSection, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szAuthPhoneNumber, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szVoiceAuthPhoneNumber, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szSettlePhoneNumber, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szVoiceSettlePhoneNumber, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szHelpDeskPhoneNumber, out int pSettlementProcessorID, out int pModemNumber, out int pLingerTime, out int pSpecialConnectionLogin);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IPutPhoneNumberParms([In, MarshalAs(UnmanagedType.LPStr)] string szIniSection, [In, MarshalAs(UnmanagedType.LPStr)] string szAuthPhoneNumber, [In, MarshalAs(UnmanagedType.LPStr)] string szVoiceAuthPhoneNumber, [In, MarshalAs(UnmanagedType.LPStr)] string szSettlePhoneNumber, [In, MarshalAs(UnmanagedType.LPStr)] string szVoiceSettlePhoneNumber, [In, MarshalAs(UnmanagedType.LPStr)] string szHelpDeskPhoneNumber, [In] int SettlementProcessorID, [In] int ModemNumber, [In] int LingerTime, [In] int SpecialConnectionLogin);
        /// <summary>
        /// nStrMax bounds both szAuthInitStr and szSettleInitStr, so both builders need at least
        /// that capacity. IPutModemInitString below sends the same pair of strings with the same
        /// ProcID and ModemNum arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IGetModemInitString([In] int nStrMax, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szAuthInitStr, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szSettleInitStr, [In] int ProcID, [In] int ModemNum);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IPutModemInitString([In, MarshalAs(UnmanagedType.LPStr)] string szAuthInitStr, [In, MarshalAs(UnmanagedType.LPStr)] string szSettleInitStr, [In] int ProcID, [In] int ModemNum);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ISetDefaultModemInitStrings([In, MarshalAs(UnmanagedType.LPStr)] string ModemDesc, [In] int ModemNum);
        /// <summary>
        /// nSize is the only length the native side receives for szString, so it must not exceed
        /// that builder's capacity. Unlike the other readers, the size parameter comes after the
        /// buffer here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IGetIniString([In, MarshalAs(UnmanagedType.LPStr)] string szSection, [In, MarshalAs(UnmanagedType.LPStr)] string szKey, [In, MarshalAs(UnmanagedType.LPStr)] string szDefault, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szString, [In] int nSize, [In, MarshalAs(UnmanagedType.LPStr)] string szFileName);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IPutIniString([In, MarshalAs(UnmanagedType.LPStr)] string szSection, [In, MarshalAs(UnmanagedType.LPStr)] string szKey, [In, MarshalAs(UnmanagedType.LPStr)] string szString, [In, MarshalAs(UnmanagedType.LPStr)] string szFileName);
        /// <summary>
        /// The int result is the retval. IGetIniInt and IPutIniInt take the same section, key and
        /// file arguments as the string pair above.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int IGetIniInt([In, MarshalAs(UnmanagedType.LPStr)] string szSection, [In, MarshalAs(UnmanagedType.LPStr)] string szKey, [In] int nDefault, [In, MarshalAs(UnmanagedType.LPStr)] string szFileName);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IPutIniInt([In, MarshalAs(UnmanagedType.LPStr)] string szSection, [In, MarshalAs(UnmanagedType.LPStr)] string szKey, [In] int nIntVal, [In, MarshalAs(UnmanagedType.LPStr)] string szFileName);
        /// <summary>
        /// STOREINFO is filled in place through its reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IGetStoreInfo([In, Out] ref STOREINFO pStoreinfo);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IPMSAuthorize([In, Out] ref deadParms pParms);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IPMSAdjust([In, Out] ref deadParms pParms);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IPMSDelete([In, Out] ref deadParms pParms);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IPMSInquire([In, Out] ref deadParms pParms);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IIsCheckAuthSupported([In] int nProcessorID, out int pRetval);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ICheckAuth([In, Out] ref deadParms pParms);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IIsGetCurrentBalanceSupported([In] int nProcessorID, out int pRetval);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IGetCurrentBatchTotals([In, Out] ref deadParms pParms);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IIsGetPrevBalanceSupported([In] int nProcessorID, out int pRetval);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IGetPrevBatchTotals([In, Out] ref deadParms pParms);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IIsPMSInquirySupported(out int pRetval);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IIsPurgeBatchSupported([In] int nProcessorID, out int pRetval);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IPurgeBatch([In, Out] ref deadParms pParms);
        /// <summary>
        /// Same single-byte buffer pattern as IGetProcessorName, but no length is passed. The
        /// caller's array must therefore be large enough for whatever the native side writes, and
        /// this holds for the four path getters that follow.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IGetParmsFileName([In, Out] ref byte szParmsFileName);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IGetPMSFileName([In, Out] ref byte szPMSFileName);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IGetFenviviaDir([In, Out] ref byte szFenviviaDir);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IGetDataDir([In, Out] ref byte szDataDir);
        /// <summary>
        /// Both results are out values: the message struct is created by the marshaler, not taken
        /// from the caller, and pSucceeded is set alongside it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IGetNextDisplayMessage(out DISPLAYMESSAGE pMsgs, out int pSucceeded);
        /// <summary>
        /// All three StringBuilders share the single nSize bound, so each needs at least that
        /// capacity; bPMS and nLine are plain input ints.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IGetStatus([In] int bPMS, [In] int nLine, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szHeading, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szModem, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szProcessor, [In] int nSize);
        /// <summary>
        /// Six separate out doubles, each passed as a pointer to an 8-byte value, with nCardType as
        /// the only input.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IGetTotals([In] int nCardType, out double dAmount, out double dTips, out double dTotal, out double dCredits, out double dVoids, out double dCashBack);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ICheckIfNeedToUpdateDisplay(out int pUpdate);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ICheckIfNeedToUpdateStatus(out int pUpdate);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IGetSevereError(out int pError);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ICanRunPMS(out int pCanRunPMS);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ICanRunEDC(out int pCanRunEDC);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IGetRptBatches(out int pRptBatchCount, [Out] IntPtr ppRptBatches);
        /// <summary>
        /// ppBatchTxns and ppTxnParms follow the by-value IntPtr pattern. pEmployees is passed by
        /// reference to its first element, with nEmpCount telling the native side how many to read.
        /// Pass ref employees[0] from an array holding at least nEmpCount entries.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IFilterTxnsFromBatch([In, Out] ref CBATCHINFOSTRUCT pCBI, out int pCountBatchTxns, out int pCountTxnParms, [Out] IntPtr ppBatchTxns, [Out] IntPtr ppTxnParms, [In] REPORTPARMSTRUCT RptParms, [In] int nEmpCount, [In] ref CEMPLOYEEINFOSTRUCT pEmployees);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IDebug([In, MarshalAs(UnmanagedType.LPStr)] string msg);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IGetPMSReport([In] int nMaxStr, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szPMSRptFileName);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IGetPMSType(out uint uPMSType);
        /// <summary>
        /// ref double with In/Out: the caller's starting value is sent, and afterwards the variable
        /// holds whatever the native side wrote.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IGetEdcFloorDown([In, Out] ref double edcfloordown);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IGetRptName([In] int nStrMax, out uint Unit, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder UnitName, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder Addr1, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder Addr2);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IDetermineCardTypeFromNumber([In, MarshalAs(UnmanagedType.LPStr)] string ident, out int type);
        /// <summary>
        /// pbLoginSucceeded comes back as an int, not a bool. IClientLogout takes only the machine
        /// name used here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IClientLogin([In, MarshalAs(UnmanagedType.LPStr)] string szClientMachineName, [In, MarshalAs(UnmanagedType.LPStr)] string szPassword, out int pbLoginSucceeded);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IClientLogout([In, MarshalAs(UnmanagedType.LPStr)] string szClientMachineName);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IGetNumConnectedClients(out int nClients);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IGetCardTypeName([In] int nCardType, [In] int nStrMax, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder Name);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IValidCardNumber([In, MarshalAs(UnmanagedType.LPStr)] string cardnumber, out int pbValid);
        /// <summary>
        /// errbuf follows the StringBuilder rule with nStrMax as its bound; pbValid is returned as
        /// an int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IValidExpiration([In, MarshalAs(UnmanagedType.LPStr)] string cardnumber, [In, MarshalAs(UnmanagedType.LPStr)] string exp, [In] int nStrMax, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder errbuf, out int pbValid);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int ICountAllRejectedBatchTransactions([In] int nProcessorID, [In] int nProcessorIndex);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IGetRejectBatch(out int pCount, [Out] IntPtr ppCurrentBatch);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IGetConfiguredSpecialConnectionLoginList(out int pSize, [Out] IntPtr pConfiguredConnectionList);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IGetDatawireConfigInfo([In, Out] ref DATAWIRECONFIGINFO pDatawireConfigInfo);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int ICountAllOfflineTransactions();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IGetOfflineTransactions(out int pCount, [Out] IntPtr ppOfflineTxns);
        /// <summary>
        /// CBATCHINFOSTRUCT goes in and out by reference, and the outcome comes back in a
        /// CONDITIONSTRUCT out value that the marshaler creates.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IAbandonOfflineTxn([In, Out] ref CBATCHINFOSTRUCT pCBI, out CONDITIONSTRUCT pCondition);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IManualApproveOfflineTxn([In, Out] ref CBATCHINFOSTRUCT pCBI, ref CBATCHTXNSTRUCT pTxn, out CONDITIONSTRUCT pCondition);
        /// <summary>
        /// The argument order differs from IManualApproveOfflineTxn: here pCondition comes before
        /// pTxn. Each order must match its own native slot exactly, so they must not be aligned
        /// with each other.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IResubmitOfflineTxn([In, Out] ref CBATCHINFOSTRUCT pCBI, out CONDITIONSTRUCT pCondition, [In, Out] ref CBATCHTXNSTRUCT pTxn);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IIsCardTypeSupported([In] int nProcessorID, [In] int nCardType, out int pRetval);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IGetPMSNumOfCats(out uint uPMSNumOfCats);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IGetSettleInfo(out int Num, [Out] IntPtr pSettleInfo);
        /// <summary>
        /// ProcessorName is the only string here marshaled as LPWStr, so it goes as UTF-16 while
        /// most string inputs in this interface go as ANSI. Changing it to LPStr would hand the
        /// native side differently encoded text.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IGetNumBatchEvents([In, MarshalAs(UnmanagedType.LPWStr)] string ProcessorName, out int Num);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IGetMLIConfigInfo([In, Out] ref MLICONFIGINFO pMLIConfigInfo);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int IIsSettling([In] int nProcessorID, [In] int nProcessorIndex);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int IVerifyPlugin([In] int ProcessorID);
        /// <summary>
        /// The native side allocates the returned BSTR; the marshaler converts it to a managed
        /// string and frees it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string IGetPluginProgId([In] int ProcessorID);
        /// <summary>
        /// Same In/Out processorArray shape as IGetConfiguredProcessors, with the count as the int
        /// retval.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int IGetAllProcessorTypes([In, Out] ref processorArray pProcessors);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IGetProcessorDates([In] int ProcessorID, [In] int processorindex, [In, Out, MarshalAs(UnmanagedType.BStr)] string datelist);
        /// <summary>
        /// Both records are In/Out by reference, so the native side reads the transaction and
        /// writes results into the same two caller variables.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ISubmitPMSTxn([In, Out] ref CBATCHTXNSTRUCT pParms, [In, Out] ref PMSBatchTxnStruct pmsParms);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ISubmitTxn([In, Out] ref CBATCHTXNSTRUCT pParms);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ISubmitBatch([In, Out] ref CBATCHTXNSTRUCT pParms);
        /// <summary>
        /// The parameters are identical to IFilterTxnsFromBatch, but this method has its own vtable
        /// slot, so the two are separate native entry points.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IFilterTxnsFromBatch2([In, Out] ref CBATCHINFOSTRUCT pCBI, out int pCountBatchTxns, out int pCountTxnParms, [Out] IntPtr ppBatchTxns, [Out] IntPtr ppTxnParms, [In] REPORTPARMSTRUCT RptParms, [In] int nEmpCount, [In] ref CEMPLOYEEINFOSTRUCT pEmployees);
        /// <summary>
        /// pBatchEventDates is a BSTR passed by reference but marked In only. The native side
        /// receives a pointer to the BSTR, and nothing is copied back into the managed string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ISetSettlementBatchEvents([In] int ProcessorID, [In] int processorindex, [In, MarshalAs(UnmanagedType.BStr)] ref string pBatchEventDates, [In] int NoOfSelectedDays);
        /// <summary>
        /// With an out BStr string, the native side allocates the BSTR and the marshaler copies it
        /// into a managed string and frees it. The terminal-list getter below works the same way.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IGetProcessorDateList([In] int ProcessorID, [In] int processorindex, [MarshalAs(UnmanagedType.BStr)] out string pDatelist);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void IGetProcessorDateTerminalList([In] int ProcessorID, [In] int processorindex, [MarshalAs(UnmanagedType.BStr)] out string pDateTerminallist);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ISetSettlementBatchEventsByTerminal([In] int ProcessorID, [In] int processorindex, [In, MarshalAs(UnmanagedType.BStr)] ref string pBatchEventTerminalDates);
    }
}
