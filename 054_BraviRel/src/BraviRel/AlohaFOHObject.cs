/*
 * Wraps the point-of-sale COM layer: depot enums, function objects, business objects and the
 * loyalty and eFreq helpers held in the private fields. CreateObject builds one process-wide
 * instance lazily. Most reads walk a depot enum with First/Next or FindObjectFromId and read
 * attributes by name. On failure they log through _deboutObject, put the parsed COM error text in
 * LastErrorMessage and return a default such as 0, -1, false, an empty string or null; a few
 * methods log and rethrow instead. Check contents flow from GetCheckEntriesEx into eFreqItem or
 * LoyaltyItem lists. Writes that change discounts sleep briefly and then call RefreshCheck, which
 * acts only on the local terminal.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Aloha;
using AlohaFOHLib;
using TelteBex;
using AtgConnect;
using AtgConnect.UserMessages;
using RalreTia.Messages;
using DaltaDex;
using FENVIVIA = AlohaFOHLib;

#endregion

namespace BraviRel
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public partial class AlohaFOHObject : IAlohaFOHObject
	{
		int _loggedInEmpId;

		/// <summary>
		/// Plain get/set over _loggedInEmpId. The four-argument GetDataFromCheck needs an employee
		/// id, and the three-argument overload fills it from this value, so it must be set before
		/// that overload is used for loyalty card reads.
		/// </summary>
		public int LoggedInEmpId
		{
			get
			{
				return _loggedInEmpId;
			}
			set
			{
				_loggedInEmpId = value;
			}
		}
		/// <summary>
		/// Shared error text. Almost every catch block passes it by ref to
		/// COMErrorCodeClass.ParseHResult, so it always holds the latest failure from any method,
		/// not from a particular call. Read it right after the call you care about.
		/// ApplyRealTimeEFreqDiscounts reports through its own out parameter instead.
		/// </summary>
		public string LastErrorMessage;
		/// <summary>
		/// Log writer used by every method. Its WriteFunctionReturning calls log a value and hand
		/// the same value back, which is why many methods return through it. CachedLoyalty also
		/// receives it.
		/// </summary>
		private ILogWriter _deboutObject;
		/// <summary>
		/// Supplies the lazily fetched IAlohaData, the ARad API interfaces asked for by type in
		/// GetCheckEntries and GetCheckEntriesEx, the printer for PrintToFenvivia, and the helper
		/// used by ResetLogoutTimer.
		/// </summary>
		private RalreTia.AlohaFOHFactoryBase _alohaFOHFactory;
		/// <summary>
		/// Function object behind attribute reads and writes, comp and promo apply and delete,
		/// voids, totals, recall, logout, message display and the table-service query.
		/// </summary>
		private IFenviviaFuncs17 _fenviviaFuncsObj;
		/// <summary>
		/// Depot object used to enumerate terminals, local states, employees, job codes, tenders,
		/// comps, promos, checks and message tables by COMEnums value.
		/// </summary>
		private FenviviaDepot _fenviviaDepotObj;
		/// <summary>
		/// Used only by SwitchToScreen, which skips the call and logs when this is null.
		/// </summary>
		private IARadFenviviaFuncs21 _fenviviaRadFuncsObj;
		/// <summary>
		/// eFreq helper. ApplyRealTimeEFreqDiscounts needs it, and RemoveRealTimeEfreqDiscounts
		/// falls back to it when _loyaltyHelper5Obj is null.
		/// </summary>
		private SybeDorEFreqHelper _eFreqHelperObj;
		/// <summary>
		/// Loyalty helper. Its presence is what IsEFreqLoyaltyHelperActive reports, and it serves
		/// card assignment, card lookup, entry lookup and print text.
		/// </summary>
		private SybeDorLoyaltyHelper _loyaltyHelperObj;
		private SybeDorLoyaltyHelper2 _loyaltyHelper2Obj;
		private SybeDorLoyaltyHelper4 _loyaltyHelper4Obj;
		private SybeDorLoyaltyHelper5 _loyaltyHelper5Obj;
		/// <summary>
		/// Display refresher. RefreshCheck prefers it only when it is non-null and the POS is not
		/// in table service.
		/// </summary>
		private SybeDorRefreshDisplay _refreshDispObj;
		/// <summary>
		/// Version class of the POS. It picks the branch in RefreshCheck and in
		/// GetAccountNumberFromCheck; GetCurrentVersion computes this kind of value.
		/// </summary>
		private POSCurrentVersionType _posVersion;
		private SybeDorAlohaBusinessObjects _AlohaBusinessObjectsInterface;
		private CachedLoyaltyInfo cachedLoyalty;
		private static int EmployeeIdCache;
		private int EFRQ_POS_VERSION;

		/// <summary>
		/// Connector to the entities service. IsQS, GetEmployeeName, GetEmployeeNickName,
		/// GetGiftCardTenderAmount and HasAccessLevelForFunction consult it first, and only when it
		/// is non-null and IsReady.
		/// </summary>
		private Connection _connectToAtg;
		
		/// <summary>
		/// The one instance CreateObject returns. Once it is set, the factory and log writer passed
		/// to later CreateObject calls are ignored.
		/// </summary>
		private static AlohaFOHObject instanceOfObject;

		private IAlohaData _alohaData;
		/// <summary>
		/// One-shot timer from ShowMessageDefered. The field keeps a reference to the most recent
		/// timer; each call replaces it.
		/// </summary>
		private System.Threading.Timer _timer;
		/// <summary>
		/// Text shared between ShowMessageDefered and ShowMessageOnTimer. The timer reads it when
		/// it fires, not when it is scheduled, so a second call within 500 ms means the pending
		/// timer shows the newer text.
		/// </summary>
		private string _messageToDisplay;
		/// <summary>
		/// Tender cache keyed by tender ID. GetTenders fills it on first use and FindTender reads
		/// it.
		/// </summary>
		private Dictionary<int, Tender> _tfCache;
		/// <summary>
		/// Employee id cached by GetExistingEmployeeId. Any value of 0 or below triggers a new read
		/// from the depot.
		/// </summary>
		private int _storedemployeeId;
		public Connection AtgConnector
		{
			get { return this._connectToAtg; }
			set { this._connectToAtg = value; }
		}

		/// <summary>
		/// Created on first access with this object and the log writer, then reused.
		/// UpdateTransactionDataFromCache reads loyalty state through it.
		/// </summary>
		public CachedLoyaltyInfo CachedLoyalty 
		{
			get 
			{ 
				return this.cachedLoyalty ?? (this.cachedLoyalty = new CachedLoyaltyInfo(this._deboutObject, this)); 
			}
		}
		/// <summary>
		/// Replaced with a new dictionary, keyed by comp ID, on each LoadComps call.
		/// PromoDataFromDB below is handled the same way by LoadPromos.
		/// </summary>
		public Dictionary<int, DiscountData> CompDataFromDB { get; set; }
		public Dictionary<int, DiscountData> PromoDataFromDB { get; set; }
		
		#region Customer Methods

		//Returns an instance of AlohaFOHObject
		public static AlohaFOHObject CreateObject(RalreTia.AlohaFOHFactoryBase factory, ILogWriter deboutObject)
		{
			// The ?? assignment creates the instance only when none exists yet. Every later call
			// returns that same object.
			return instanceOfObject ??
				(instanceOfObject = new AlohaFOHObject(factory, deboutObject));
		}

		/// <summary>
		/// Reads TERMINAL_ID from the first object of COMLOCAL_TERMINAL_ENUM. Unlike most methods
		/// here it logs and rethrows, so callers must handle the exception. The finally block logs
		/// the function end on both paths.
		/// </summary>
		public int GetCurrentLocalStateId()
		{
			_deboutObject.WriteFunctionStart("GetCurrentLocalStateId");
			try
			{
				FenviviaEnum LocalStateEnum = _fenviviaDepotObj.GetEnum((int)COMEnums.COMLOCAL_TERMINAL_ENUM);
				FenviviaObject LocalState = LocalStateEnum.First();
				return _deboutObject.WriteFunctionReturning("GetCurrentLocalStateId", LocalState.GetLongVal("TERMINAL_ID"));
			}

			catch (System.Runtime.InteropServices.COMException Error)
			{
				// ParseHResult fills LastErrorMessage by ref before it is logged. The same pattern
				// appears in the other COM catch blocks.
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write( LogSeverityLevel.Error, "GetCurrentLocalStateId Error -> " + LastErrorMessage);
				throw;
			}

			catch (Exception e)
			{
			    _deboutObject.WriteException("AlohaFOHObject.GetCurrentLocalStateId", e);
				throw;
			}
			finally
			{
				_deboutObject.WriteFunctionEnd("GetCurrentLocalStateId");
			}
		}

		//Returns an instance of FenviviaOject that contains details about the current local state from Aloha
		public FenviviaObject GetLocalState(int termId)
		{
			// Walks COMLOCAL_STATE_ENUM from First with Next until an object's TERMINAL_ID equals
			// termId. Any exception during the walk makes the result null. The callers below that
			// use the result call GetEnum or GetLongVal on it inside their own try blocks, so a
			// null here ends up as their default return value.
			_deboutObject.WriteFunctionStart("GetLocalState", termId);
			FENVIVIA.FenviviaObject localState = null;
			try
			{
				FenviviaEnum LocalStateEnum = _fenviviaDepotObj.GetEnum((int)COMEnums.COMLOCAL_STATE_ENUM);

				localState = LocalStateEnum.First();

				while (localState.GetLongVal("TERMINAL_ID") != termId)
				{
					localState = LocalStateEnum.Next();
				}
			}
			catch (System.Runtime.InteropServices.COMException Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write( LogSeverityLevel.Error, "GetLocalState Error -> " + LastErrorMessage);
				_deboutObject.WriteException("AlohaFOHObject.GetLocalState", Error);
				localState = null;
			}
			catch (Exception e)
			{
				_deboutObject.WriteException("AlohaFOHObject.GetLocalState", e);
				localState = null;
			}
			// WriteFunctionReturning logs the object and returns it, so null is returned as-is
			// when the lookup failed.
			return _deboutObject.WriteFunctionReturning("GetLocalState", localState);
		}
		
		//Calls function GetLocalState and from the FenviviaObject returned returns current check id
		public int GetCurrentCheckIdFromLocalState(int termId)
		{
			_deboutObject.WriteFunctionStart("GetCurrentCheckIdFromLocalState", termId);
			int checkId = 0;
			FENVIVIA.FenviviaObject pCurrentCheck = null;
			try
			{

				FenviviaObject localState = GetLocalState(termId);

				FenviviaEnum CurrentCheckEnum = localState.GetEnum((int)COMEnums.COMLOCALSTATE_CURRENT_CHECK);
				pCurrentCheck = CurrentCheckEnum.First();
				checkId = pCurrentCheck.GetLongVal("ID");
			}
			catch (Exception Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write("GetCurrentCheckFromLocalState Error -> " + LastErrorMessage);
			}
			return _deboutObject.WriteFunctionReturning("GetCurrentCheckIdFromLocalState", checkId);
		}
		//Calls function GetLocalState and from the FenviviaObject returned returns current employee id
		public int GetCurrentEmployeeIdFromLocalState(int termId)
		{
			_deboutObject.WriteFunctionStart("GetCurrentEmployeeIdFromLocalState", termId);
			int employeeId = 0;
			FENVIVIA.FenviviaObject pCurrentEmployee = null;
			try
			{

				FenviviaObject localState = GetLocalState(termId);

				FenviviaEnum CurrentCheckEnum = localState.GetEnum((int)COMEnums.COMLOCALSTATE_CURRENT_EMPLOYEE);
				pCurrentEmployee = CurrentCheckEnum.First();
				employeeId = pCurrentEmployee.GetLongVal("ID");
			}
			catch (Exception Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write("GetCurrentEmployeeIdFromLocalState Error -> " + LastErrorMessage);
			}
			return _deboutObject.WriteFunctionReturning("GetCurrentEmployeeIdFromLocalState", employeeId);

		}

		/// <summary>
		/// The void is issued as a manager void under the employee id from the Efreq setting
		/// LoginEmployee, not under any caller-supplied employee. Only COM exceptions are caught,
		/// so a failing settings lookup propagates to the caller.
		/// </summary>
		public void VoidItem(int terminalId, int checkId, int entryId, int voidReason)
		{
			_deboutObject.Write(3, "VoidItem {0}", entryId);

			try
			{
				int logInEmpId = AtgSettings.Instance.GetClientServiceProviderSetting("Efreq").GetIntValue("LoginEmployee");

				_fenviviaFuncsObj.ManagerVoidItem(terminalId, logInEmpId, checkId, entryId, voidReason);
			}
			catch (System.Runtime.InteropServices.COMException Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write( LogSeverityLevel.Error, "VoidItem Error -> " + LastErrorMessage);
			}
		}

		/// <summary>
		/// Asks the function object to redraw the check. Any exception is parsed and logged, never
		/// rethrown.
		/// </summary>
		public void RefreshCheckDisplay()
		{
			try
			{
				_fenviviaFuncsObj.RefreshCheckDisplay();
			}
			catch (Exception Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write( LogSeverityLevel.Error, "RefreshCheckDisplay Error -> " + LastErrorMessage);
			}
		}

		/// <summary>
		/// Returns OrderMode of the first CheckObject for the check. The result is -1 when the
		/// business-objects interface is null or the call throws. GetOrderInfoEx passes this value
		/// as the fallback mode for entries whose own mode is 0.
		/// </summary>
		public int GetCheckOrderMode(int termId, int checkId)
		{
			try
			{
				if (_AlohaBusinessObjectsInterface != null)
				{
					var checkObject = _AlohaBusinessObjectsInterface.GetCheckObject(termId, checkId);
					return checkObject[0].OrderMode;
				}
			}
			catch (Exception Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write( LogSeverityLevel.Error, "GetCurrentCheckFromLocalState Error -> " + LastErrorMessage);
			}

			return -1;
		}

		/// <summary>
		/// Returns a read-only wrapper over the collected IDs. It is empty when the interface is
		/// null or the call fails, so callers cannot tell "no checks" from "lookup failed".
		/// </summary>
		public IList<int> GetCheckIdsFromTable(int termId, int tableId)
		{
			var checkIds = new List<int>();
			try
			{
				if (_AlohaBusinessObjectsInterface != null)
				{
					checkIds.AddRange(_AlohaBusinessObjectsInterface.GetAllCheckIdsOnTable(termId, tableId));
				}
			}
			catch (System.Runtime.InteropServices.COMException Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write( LogSeverityLevel.Error, "GetCheckIdsFromTable Error -> " + LastErrorMessage);
			}
			catch (Exception e)
			{
				_deboutObject.WriteException("GetCheckIdsFromTable", e);
			}
			return checkIds.AsReadOnly();
		}

		/// <summary>
		/// Returns the raw CheckObject array, or null when the interface is null or the call
		/// throws. Both exception kinds are logged.
		/// </summary>
		private FENVIVIA.CheckObject[] GetCheckObjects(int termId, int checkId)
		{
			FENVIVIA.CheckObject[] checkObject = null;
			try
			{
				if (_AlohaBusinessObjectsInterface != null)
				{
					checkObject = _AlohaBusinessObjectsInterface.GetCheckObject(termId, checkId);
				}
			}
			catch (System.Runtime.InteropServices.COMException Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write( LogSeverityLevel.Error, "GetCheckObject Error -> " + LastErrorMessage);
			}
			catch (Exception e)
			{
				_deboutObject.WriteException("GetCheckObject", e);
			}
			return checkObject;
		}

		//Returns open time of a check based on check id
		public int GetCheckOpenTime(int termId, int checkId)
		{
			var openTime = TimeHandler.GetCurrentTimeT();
			var checkObject = GetCheckObjects(termId, checkId);
			if (checkObject != null)
			{
				var checkObj = checkObject.FirstOrDefault();
				if (checkObj.OpenTime != 0)
				{
					openTime = checkObj.OpenTime;
				}
			}
			return openTime;
		}

		/// <summary>
		/// Entry objects from the business-objects interface, or null on failure. GetOrderInfoEx
		/// reads them only for each entry's Time.
		/// </summary>
		private EntryObject[] GetEntriesObjectOnCheck(int termId, int checkId)
		{
			EntryObject[] EntryObjectsOnCheck = null;
			try
			{
				if (_AlohaBusinessObjectsInterface != null)
				{
					EntryObjectsOnCheck = _AlohaBusinessObjectsInterface.GetEntryObjectsOnCheck(termId, checkId);
				}
			}
			catch (System.Runtime.InteropServices.COMException Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write( LogSeverityLevel.Error, "GetEntryObjectsOnCheck Error -> " + LastErrorMessage);
			}
			catch (Exception e)
			{
				_deboutObject.WriteException("GetEntryObjectsOnCheck", e);
			}
			return EntryObjectsOnCheck;
		}

		/// <summary>
		/// Has no catch of its own; exceptions from a null local state or a missing current table
		/// go to the two public callers below, which turn them into a 0 result.
		/// </summary>
		private IFenviviaObject GetCurrentTableStateFromLocalState(int termId)
		{
			var localState = GetLocalState(termId);
			FenviviaEnum tableEnum = localState.GetEnum((int)COMEnums.COMLOCALSTATE_CURRENT_TABLE);
			return tableEnum.First();
		}

		//Calls function GetLocalState and from the FenviviaObject returned returns current table id
		public int GetCurrentTableIdFromLocalState(int termId)
		{
			_deboutObject.WriteFunctionStart("GetCurrentTableIdFromLocalState", termId);
			int tableId = 0;

			try
			{

				IFenviviaObject currentTabeObj = GetCurrentTableStateFromLocalState(termId);
				tableId = currentTabeObj.GetLongVal("ID");
			}
			catch (Exception Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write("GetCurrentTableIdFromLocalState Error -> " + LastErrorMessage);
			}
			return _deboutObject.WriteFunctionReturning("GetCurrentTableIdFromLocalState", tableId);

		}
		//Calls function GetLocalState and from the FenviviaObject returned returns current table definition id
		public int GetCurrentTableDefIdFromLocalState(int termId)
		{
			_deboutObject.WriteFunctionStart("GetCurrentTableDefIdFromLocalState", termId);
			int tableId = 0;

			try
			{

				IFenviviaObject currentTabeObj = GetCurrentTableStateFromLocalState(termId);
				tableId = currentTabeObj.GetLongVal("TABLEDEF_ID");
			}
			catch (Exception Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write("GetCurrentTableDefIdFromLocalState Error -> " + LastErrorMessage);
			}
			return _deboutObject.WriteFunctionReturning("GetCurrentTableDefIdFromLocalState", tableId);

		}

		//Calls function GetLocalState and from the FenviviaObject returned returns current queue id
		public int GetCurrentQueueIdFromLocalState(int termId)
		{
			_deboutObject.WriteFunctionStart("GetCurrentQueueIdFromLocalState", termId);
			int queueId = 0;
			FENVIVIA.FenviviaObject pCurrentQueue = null;
			try
			{
				FenviviaObject localState = GetLocalState(termId);
				FENVIVIA.FenviviaEnum pCurrentQueueEnum = localState.GetEnum((int)COMEnums.COMLOCALSTATE_CURRENT_QUEUE);
				pCurrentQueue = pCurrentQueueEnum.First();
				queueId = pCurrentQueue.GetLongVal("ID");
			}
			catch (System.Runtime.InteropServices.COMException e)
			{
				// COM errors whose HRESULT equals this constant are not logged and do not update
				// LastErrorMessage. Every other COM error is parsed and logged; in both cases
				// queueId stays 0.
				uint AlohaErrorcode = 0x80004005;

				if (e.ErrorCode != (int)AlohaErrorcode)
				{
					COMErrorCodeClass.ParseHResult(e, ref LastErrorMessage);
					_deboutObject.Write("GetCurrentQueueIdFromLocalState Error -> " + LastErrorMessage);
				}
			}
			catch (Exception Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write("GetCurrentQueueIdFromLocalState Error -> " + LastErrorMessage);
			}
			return _deboutObject.WriteFunctionReturning("GetCurrentQueueIdFromLocalState", queueId);
		}

		/// <summary>
		/// Fetched from the factory on first access and kept. GetCheckDetailsFromCheckId is its
		/// only reader here.
		/// </summary>
		private IAlohaData AlohaData
		{
			get { return _alohaData ?? (_alohaData = _alohaFOHFactory.GetAlohaData()); }
		}

		/// <summary>
		/// Loads the object of type "Check" with this id and deserializes it into a CheckDto. The
		/// result is null when either step throws.
		/// </summary>
		private CheckDto GetCheckDetailsFromCheckId(int checkId)
		{
			try
			{
				var checkObject = this.AlohaData.GetObjectById("Check", checkId);
				return CheckDto.Deserialize(checkObject);
			}
			catch (Exception e)
			{
				_deboutObject.WriteException("GetCheckDetailsFromCheckId", e);
			}

			return null;
		}

		/// <summary>
		/// Outputs default to the logged-in id and that employee's full name. When the check loads,
		/// both are replaced by the check's TippableEmployeeId and that employee's nickname, not
		/// the full name. The initial GetEmployeeName call sits outside the try.
		/// </summary>
		public void GetTippableEmployeeInfo(int checkId, int loggedInempId, out int tippableEmpId, out string tippableEmpName )
		{
			tippableEmpId = loggedInempId;
			tippableEmpName = GetEmployeeName(loggedInempId);

			try
			{
				var checkObject = GetCheckDetailsFromCheckId(checkId);
				if (checkObject != null)
				{
					tippableEmpId = (int)checkObject.TippableEmployeeId;
					tippableEmpName = GetEmployeeNickName((int)checkObject.TippableEmployeeId);
				}
			}
			catch (Exception Error)
			{
				_deboutObject.WriteException("GetTippableEmployeeInfo", Error);
			}
		}

		//Calls function FindObjectFromId with employee Id and from the FenviviaObject returned returns employee last name and first name
		public string GetEmployeeNameFromEmployeeId(int empId)
		{
			string empName = "";
			try
			{
				if (empId > 0)
				{
					FenviviaEnum pEnum = _fenviviaDepotObj.FindObjectFromId((int)COMEnums.COMEMPLOYEE_ENUM, empId);
					FENVIVIA.FenviviaObject pEmp = pEnum.First();
					string empFirst = pEmp.GetStringVal("FIRSTNAME");
					string empLast = pEmp.GetStringVal("LASTNAME");
					empName = empFirst + " " + empLast;
				}
			}
			catch (Exception Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write(LogSeverityLevel.Error, "GetEmployeeNameFromEmployeeId Error -> " + LastErrorMessage);
			}
			return empName;
		}

		/// <summary>
		/// The fallback looks for the exe name anywhere in the lowercased CodeBase URI. An empty
		/// string from GetExeNameWhereWeAreLoaded therefore yields false, meaning not QS.
		/// </summary>
		public bool IsQS
		{
			get
			{
                // With a ready connector, its table-service flag decides. Otherwise the entry
                // assembly path is tested for FenviviaQs.exe, ignoring case.
                if (AtgConnector != null && AtgConnector.IsReady)
                    return !AtgConnector.AlohaEntities.IsTableService;
                else
				    return GetExeNameWhereWeAreLoaded().ToLower().Contains("FenviviaQs.exe".ToLower());
			}
		}
		
		/// <summary>
		/// Returns CodeBase, a URI string, of the entry assembly. Any exception gives an empty
		/// string, including the case where GetEntryAssembly returns null because the host is
		/// unmanaged.
		/// </summary>
		public string GetExeNameWhereWeAreLoaded()
		{
			try
			{
			    return Assembly.GetEntryAssembly().CodeBase;
			}

			catch (Exception)
			{
				return string.Empty;
			}
		}

		//Calls GetEmployeeNameFromEmployeeId and returns employee last name and first name
		public string GetEmployeeName(int employeeId)
		{
			if (AtgConnector != null && AtgConnector.IsReady)
			{
				var employeeObj = AtgConnector.AlohaEntities.FindEmployee(employeeId);
				if (employeeObj != null)
				{
					if (!string.IsNullOrEmpty(employeeObj.FirstName) || !string.IsNullOrEmpty(employeeObj.LastName))
					{
						return string.Format("{0} {1}", employeeObj.FirstName, employeeObj.LastName);
					}
				}
			}

			return GetEmployeeNameFromEmployeeId(employeeId);
		}

		/// <summary>
		/// A connector employee with an empty nickname falls through to the depot, so the connector
		/// is used only when it has a non-empty nickname.
		/// </summary>
		public string GetEmployeeNickName(int employeeId)
		{
			if (AtgConnector != null && AtgConnector.IsReady)
			{
				var employeeObj = AtgConnector.AlohaEntities.FindEmployee(employeeId);
				if (employeeObj != null
					&& !string.IsNullOrEmpty(employeeObj.NickName))
				{
					return employeeObj.NickName;
				}
			}
			return GetEmployeeNickNameFromEmployeeId(employeeId);
		}

		//Calls function FindObjectFromId with the employee enum since that contains the employee nick name
		public string GetEmployeeNickNameFromEmployeeId(int empId)
		{
			string empNickName = "";
			try
			{
				if (empId > 0)
				{
					FenviviaEnum pEnm = _fenviviaDepotObj.FindObjectFromId((int)COMEnums.COMEMPLOYEE_ENUM, empId);
					FENVIVIA.FenviviaObject pEmp = pEnm.First();
					empNickName = pEmp.GetStringVal("NICKNAME");

					if (string.IsNullOrEmpty(empNickName))
						empNickName = string.Empty;
				}
			}
			catch (Exception e)
			{
				_deboutObject.WriteException("GetEmployeeNickName", e);
			}
			return empNickName;
		}

		/// <summary>
		/// Returns the first match for the id in COMEMPLOYEE_ENUM. Any exception is swallowed
		/// without logging and yields null.
		/// </summary>
		private FENVIVIA.FenviviaObject GetEmployee(int currentEmployeeId)
		{
			try
			{
				FenviviaEnum pEnm = _fenviviaDepotObj.FindObjectFromId((int)COMEnums.COMEMPLOYEE_ENUM, currentEmployeeId);
				FENVIVIA.FenviviaObject pEmp = pEnm.First();
				return pEmp;
			}
			catch (Exception)
			{
			}
			return null;
		}

		/// <summary>
		/// No try here. Callers must pass an employee the depot can find, because the null from
		/// GetEmployee otherwise surfaces as an exception. EmpLoginTerminal and ClockedIn below
		/// share this rule; ClockedIn is true only when CLOCKED_IN equals 1.
		/// </summary>
		public int CurrentShift(int empId)
		{
			return GetEmployee(empId).GetLongVal("NUM_SHIFTS");
		}
		
		public int EmpLoginTerminal(int empId)
		{
			return GetEmployee(empId).GetLongVal("LOGINTERMINAL");
		}
		public bool ClockedIn(int empId)
		{
			return (GetEmployee(empId).GetLongVal("CLOCKED_IN") == 1);
		}

		/// <summary>
		/// Finds the job code by ID in COMJOB_CODE_ENUM. The result is true only when TRAINING
		/// reads exactly 1; a missing code or any exception gives false.
		/// </summary>
		public bool IsTrainingJobCode(int jobCode)
		{
			try
			{
				var enmJobCode = _fenviviaDepotObj.GetEnum((int)COMEnums.COMJOB_CODE_ENUM);
				var jObjJob = enmJobCode.FindFromLongAttr("ID", jobCode);

				// Not found, we have to assume there's nothing to get here, return false;
				if (null == jObjJob)
				{
					_deboutObject.Write("IsTrainingJobCode jobCode {0} not found returning false", jobCode);
					return false;
				}

				bool result = jObjJob.GetBoolVal("TRAINING") == 1;
				_deboutObject.Write(4, "IsTrainingJobCode {0} returning {1}", jobCode, result);
				return result;
			}
			catch (Exception e)
			{
				_deboutObject.WriteException("IsTrainingJobCode", e);
			}
			return false;
		}
		//Calls GetEmployee and returns employee job code
		public int GetEmployeeJobCode(int empId)
		{
			try
			{
				FENVIVIA.FenviviaObject pEmp = GetEmployee(empId);
				var pEmpShift =
					(FENVIVIA.FenviviaEnum)
						pEmp.GetEnum(
							(int)COMEnums.COMEMPLOYEE_SHIFT_BASE + CurrentShift(empId));

				FENVIVIA.FenviviaObject pShift = pEmpShift.First();
				return pShift.GetLongVal("JOBCODE");
			}
			catch (Exception Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write(LogSeverityLevel.Error, "GetEmployeeJobCode Error -> " + LastErrorMessage);
			}
			return -1;
		}

		//Calls FindObjectFromId function with the check enum and returns the check object
		private FENVIVIA.FenviviaObject GetAlohaCheck(int checkId)
		{
			FENVIVIA.FenviviaObject pCheck = null;
			try
			{
				FenviviaEnum pEnm = _fenviviaDepotObj.FindObjectFromId((int)COMEnums.COMTIME_CHECK_ENUM, checkId);
				if (pEnm != null)
				{
					pCheck = pEnm.First();
				}
			}
			catch (Exception Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write(LogSeverityLevel.Error, "GetAlohaCheck Error -> " + LastErrorMessage);
				pCheck = null;
			}
			return pCheck;
		}

		/// <summary>
		/// Returns TERMINALID of the check, or 0 when the check is not found or the read fails.
		/// </summary>
		public int GetTerminalIdWhereCheckClosed(int checkId)
		{
			int termIdWhereCheckClosed = 0;
			try
			{
				var alohaCheck = GetAlohaCheck(checkId);
				if (alohaCheck != null)
				{

					termIdWhereCheckClosed = alohaCheck.GetLongVal("TERMINALID");

				}
			}
			catch (Exception Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write(LogSeverityLevel.Error, "GetTerminalIdWhereCheckClosed Error -> " + LastErrorMessage);
			}
			return termIdWhereCheckClosed;
		}


		/// <summary>
		/// termId is not used; the result comes only from the depot check's CLOSED flag.
		/// </summary>
		public bool IsCheckClosed(int termId, int checkId)
		{
			return IsCheckClosedFenviviaDepot(checkId);
		}

		/// <summary>
		/// Returns false when the check cannot be loaded, so an unknown check id reads as open.
		/// CLOSED counts as true only when it equals 1.
		/// </summary>
		private bool IsCheckClosedFenviviaDepot(int checkId)
		{
			FENVIVIA.FenviviaObject alohaCheck = null;
			try
			{
				alohaCheck = GetAlohaCheck(checkId);
				if (alohaCheck != null)
				{
					return GetBoolValFromFenvivia(alohaCheck, "CLOSED");
				}
			}
			catch (Exception Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write(LogSeverityLevel.Error, "IsCheckClosedFenviviaDepot Error -> " + LastErrorMessage);
			}
			return false;
		}

		/// <summary>
		/// True only when REFUND equals 1. A missing check or a failed read gives false.
		/// </summary>
		public bool IsRefundCheck(int checkId)
		{
			try
			{
				FENVIVIA.FenviviaObject alohaCheck = GetAlohaCheck(checkId);
				if (alohaCheck != null)
				{
					return alohaCheck.GetLongVal("REFUND") == 1;
				}
			}
			catch (Exception Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write(LogSeverityLevel.Error, "IsRefundCheckFenviviaDepot Error -> " + LastErrorMessage);
			}
			return false;
		}

		//Calls SetDataOnCheck with name "eFreqAccount"
		// this holds the eFreq card number for postout support
		public void SetDataOnCheck(int checkIdValue, string cardNumber)
		{
			var debugInfo = DateTime.Now;
			
			SetDataOnCheck(checkIdValue, "eFreqAccount", cardNumber);

			_deboutObject.WriteTiming("SetDataOnCheck - eFreqAccount", debugInfo);
		}
		//Calls SetObjectAttribute from _fenviviaFuncsObj
		public void SetDataOnCheck(int checkId, string name, string value)
		{
			try
			{
				
				_fenviviaFuncsObj.SetObjectAttribute((int)COMEnums.COMTIME_CHECK_ENUM, checkId, name, value);
				var printvalue = string.IsNullOrEmpty(value) ? "empty" : value;
				_deboutObject.Write(LogSeverityLevel.Trace, string.Format("AFOHO.SetDataOnCheck._fenviviaFuncsObj.SetObjectAttribute check: {0} name: {1} value: {2}",
					checkId, name, printvalue));
			}
			catch (Exception Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write( LogSeverityLevel.Error, "*** AFOHO.SetDataOnCheck._fenviviaFuncsObj.SetObjectAttribute Error -> " + LastErrorMessage);
			}
		}
		
		/// <summary>
		/// Uses LoggedInEmpId as the employee for the loyalty-helper path of the four-argument
		/// overload.
		/// </summary>
		public string GetDataFromCheck(int checkId, string name, int termId)
		{
			return GetDataFromCheck(checkId, name, termId, LoggedInEmpId);
		}

		/// <summary>
		/// When the loyalty helper exists and name equals EFREQACCOUNT ignoring case, the card
		/// number comes from the first loyalty card on the check, not from the attribute. Any other
		/// name reads the attribute directly. The result is an empty string when that read throws.
		/// </summary>
		public string GetDataFromCheck(int checkId, string name, int termId, int empId)
		{
            if (IsEFreqLoyaltyHelperActive)
            {
                if (String.Compare(name, "EFREQACCOUNT", true) == 0)
                {
                    return GetLoyaltyCardNumberFromCheck(termId, empId, checkId);
                }
            }
			
			try
			{
				string value = _fenviviaFuncsObj.GetObjectAttribute((int)COMEnums.COMTIME_CHECK_ENUM, checkId, name);
				var printvalue = string.IsNullOrEmpty(value) ? "empty" : value;
				_deboutObject.Write(LogSeverityLevel.Trace, string.Format("GetDataFromCheck(GetObjectAttribute), name={0} checkID ->{1} returning Value: {2}", name, checkId, printvalue));
				return value;
				
			}
			catch (Exception Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write( LogSeverityLevel.Error, "GetDataFromCheck Error -> " + LastErrorMessage);
			}
			return "";
		}

		//Calls function FindFromLongAttr in _fenviviaDepotObj
		//returns the tender name
		private string GetTenderName(int tenderId)
		{
			string tenderName = "";
			FENVIVIA.FenviviaObject pDetails = null;
			try
			{
				FenviviaEnum pEnum = _fenviviaDepotObj.GetEnum((int)COMEnums.COMTENDER_ENUM);
				pDetails = pEnum.FindFromLongAttr("ID", tenderId);
				tenderName = pDetails.GetStringVal("NAME");
			}
			catch (System.Runtime.InteropServices.COMException e)
			{
				string ErrorMessage = COMErrorCodeClass.GetXMLErrorMessage(COMErrorCodeClass.ParseHResult(e));
				LastErrorMessage = ErrorMessage;
				_deboutObject.Write(LogSeverityLevel.Trace, "GetTenderName Error -> " + LastErrorMessage);
			}
			return tenderName;
		}

		//Calls FindFromLongAttr in _fenviviaDepotObj to get tender id
		private int GetTenderId(CardType cardType)
		{
			int tenderID = -1;
			FenviviaObject pDetails = null;
			try
			{
				FenviviaEnum pEnum = _fenviviaDepotObj.GetEnum((int)COMEnums.COMTENDER_ENUM);
				pDetails = pEnum.FindFromLongAttr("CARDTYPE", (int)cardType);
				tenderID = pDetails.GetLongVal("ID");
			}
			catch (System.Runtime.InteropServices.COMException e)
			{
				string ErrorMessage = COMErrorCodeClass.GetXMLErrorMessage(COMErrorCodeClass.ParseHResult(e));
				LastErrorMessage = ErrorMessage;
				_deboutObject.Write(LogSeverityLevel.Trace, "GetTenderId Error -> " + LastErrorMessage);
			}
			return tenderID;
		}

		//Calls GetCheckTotal in _fenviviaFuncsObj to get check total
		public void GetTotal(int checkId, ref double total)
		{
			total = 0;

			try
			{
				if (checkId > 0)
				{
					double subtotal, tax;
					subtotal = tax = 0;
					_fenviviaFuncsObj.GetCheckTotal(checkId, out subtotal, out tax);
					total = subtotal;
				}
			}
			catch (System.Runtime.InteropServices.COMException Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write( LogSeverityLevel.Error, "GetTotal Error -> " + LastErrorMessage);
			}
		}

		//Calls GetCheckEntries and checks whether the item was voided on the check
		public bool IsItemVoidedOnCheck(int checkId, int itemId)
		{
			try
			{
				_deboutObject.Write(LogSeverityLevel.Trace, "IsItemVoidedOnCheck called");

				ICheckEntry[] checkEntries = GetCheckEntries(checkId);

				foreach (var c in checkEntries)
				{
					if (c.ItemId == itemId)
					{
						if (TelteBex.ModifierCodesHelper.IsThisDeleted(c.ModifierCode))
						{
							_deboutObject.Write(LogSeverityLevel.Trace, "IsItemVoidedOnCheck {0} was voided", c.ItemId);
							return true;
						}
					}
				}
			}
			catch (Exception Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write( LogSeverityLevel.Error, "IsCardDeletedFromCheck Error -> " + LastErrorMessage);
			}
			return false;
		}


		/// <summary>
		/// Walks every entry so that each one is logged to the CheckDetails channel, marking
		/// matches. The result is true if at least one non-deleted entry has this item id. Item ids
		/// below 1 return false before any lookup.
		/// </summary>
		public bool IsItemFoundOnCheck(int checkId, int itemId)
		{
			bool found = false;
			try
			{
				if( itemId < 1 )
				{
					_deboutObject.Write(1, string.Format( "**** IsItemFoundOnCheck called to find item {0} on check {1}", itemId, checkId) );
					return false;
				}

				_deboutObject.Write(3, string.Format("IsItemFoundOnCheck called to find item {0} on check {1}", itemId, checkId));

				ICheckEntry[] checkEntries = GetCheckEntries(checkId);
				int EntryCount = checkEntries.Length;

				for (int i = 0; i < EntryCount; i++)
				{
					var checkEntry = checkEntries[i];
					var logInfo = string.Format("   o item Id={0} Name={1} menuItemId={2}", checkEntry.ItemId, checkEntry.LongDisplayName, checkEntry.MenuItemId);
					bool bFound = checkEntry.ItemId == itemId;
					if (bFound)
					{
						if (TelteBex.ModifierCodesHelper.IsThisDeleted(checkEntry.ModifierCode))
						{
							_deboutObject.WriteCustom("CheckDetails", logInfo + " was deleted");
						}
						else
						{
							_deboutObject.WriteCustom("CheckDetails", logInfo + " <-- Found");
							found = true;
						}
					}
					else
					{
						_deboutObject.WriteCustom("CheckDetails", logInfo);
					}
				}
			}
			catch (Exception Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write(LogSeverityLevel.Error, "*** IsItemFoundOnCheck Error -> " + LastErrorMessage);
			}
			return found;
		}

		//Calls GetCheckEntriesEx to check if the special message entry exists on the check
		public bool DoesSpecialMessageEntryExistOnCheck(int termId, int checkId, int specialMessageEntryId)
		{
			var bFound = false;
			_deboutObject.Write(4, "DoesSpecialMessageEntryExistOnCheck {0}", specialMessageEntryId);

			try
			{
				var checkEntriesEx = GetCheckEntriesEx(termId, checkId);

				for (int i = 0; checkEntriesEx != null && i < checkEntriesEx.Length; i++)
				{
					var checkEntry = checkEntriesEx[i];
					var logInfo = string.Format("   o entryId={0} itemId={1} desc={2} ", 
						checkEntry.entryIdEx, checkEntry.itemIdEx, checkEntry.longDisplayNameEx);

					if (TelteBex.ModifierCodesHelper.IsThisDeleted(checkEntry.modifierCodeEx))
					{
						_deboutObject.WriteCustom("CheckDetails", logInfo + " DELETED");
						continue;
					}

					if (checkEntry.entryIdEx == specialMessageEntryId)
					{
						_deboutObject.WriteCustom("CheckDetails", logInfo + " <-- FOUND");
						bFound = true;
					}
					else
					{
						_deboutObject.WriteCustom("CheckDetails", logInfo);
					}
				}

			}
			catch (System.Runtime.InteropServices.COMException Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write( LogSeverityLevel.Error, "DoesSpecialMessageEntryExistOnCheck Error -> " + LastErrorMessage);
			}

			_deboutObject.Write(3, "\\ DoesSpecialMessageEntryExistOnCheck {0} returns {1}", specialMessageEntryId, bFound);

			return bFound;
		}

		//Replaces unacceptable xml characters with acceptable values
		/// <summary>
		/// if you need to escape an xml, use this
		/// </summary>
		/// <param name="input">xml that contains violation of xml parsers, etc</param>
		/// <returns>xml that is safe for parsing</returns>
		public string EscapeXml(string input)
		{
			string output = string.Empty;
			// & must be replaced first; otherwise the & in entities produced by later replacements
			// would be escaped again. Example: "<" must become "&lt;", not "&amp;lt;". A null
			// input throws.
			output = input.Replace("&", "&amp;");
			output = output.Replace("'", "&apos;");
			output = output.Replace("\"", "&quot;");
			output = output.Replace(">", "&gt;");
			output = output.Replace("<", "&lt;");
			return output;
		}

		/// <summary>
		/// Used for the ICheckEntry shape, which carries no discount here. DiscountedPrice
		/// therefore equals Price, and the day part and category fields are left empty.
		/// </summary>
		private void parseFenviviaEntriesObjects(ICheckEntry entryObj, ref LoyaltyItem item)
		{
			item.ProductID = entryObj.ItemId;
			item.DayPartID = "";
			item.Price = entryObj.Price;
			item.CatergoryName = "";
			item.SubCatergoryName = "";
			item.Description = EscapeXml(entryObj.LongDisplayName);
			item.DiscountedPrice = entryObj.Price;
		}

		/// <summary>
		/// DiscountedPrice is the original price minus the entry discount, e.g. 5.00 - 1.50 = 3.50.
		/// EntryId is copied, which the ICheckEntry overload does not do.
		/// </summary>
		private void parseFenviviaEntriesObjects(ICheckEntryNewEx entryObj, ref LoyaltyItem item)
		{
			item.EntryId = entryObj.entryIdEx;
			item.ProductID = entryObj.itemIdEx;
			item.DayPartID = "";
			item.Price = entryObj.opriceEx;
			item.CatergoryName = "";
			item.SubCatergoryName = "";
			item.Description = EscapeXml(entryObj.longDisplayNameEx);
			item.DiscountedPrice = entryObj.opriceEx - entryObj.entry_discEx;
		}

		//Copies values from FenviviaObject to eFreqItem object
		private void parseFenviviaEntriesObjectsNew(ICheckEntryNewEx entryObj, ref eFreqItem item, int checkOrderMode)
		{
			item.ItemId = (uint)entryObj.itemIdEx;
			item.Price = entryObj.opriceEx;
			item.DiscountedPrice = entryObj.opriceEx - entryObj.entry_discEx;
			item.OrderMode = entryObj.modeEx;
			if (item.OrderMode == 0)
			{
				item.OrderMode = (uint)checkOrderMode;
			}
			item.OrderTime = TimeHandler.GetCurrentTimeT();// Don't have order time in fenvivia/ime, so using what we have, and avoiding time skew

			if (entryObj.entryTypeEx == 102)
				item.CompOrPromo = DiscountType.Promo;
			else if (entryObj.entryTypeEx == 103)
			{
				item.CompOrPromo = DiscountType.Comp;
			}
			else
			{
				item.CompOrPromo = DiscountType.None;
			}
		}
		
		/// <summary>
		/// Delegates to the loyalty helper, which returns the entry ids on the check tied to this
		/// card.
		/// </summary>
		public IList<int> GetCheckEntryIdsForCard(int termId, int checkId, string cardNumber, int empId)
		{
			return _loyaltyHelperObj.GetEntriesForCard(termId, empId, checkId, cardNumber);
		}
		
		/// <summary>
		/// Asks the factory for IARadApi7 on each call. The result is null when that interface is
		/// unavailable or the call throws a COM error; callers iterate the result inside their own
		/// try blocks.
		/// </summary>
		private ICheckEntry[] GetCheckEntries(int checkId)
		{
			ICheckEntry[] checkEntries = null;

			try
			{
				var balo = _alohaFOHFactory.GetARadAPI<IARadApi7>();
				if( balo != null )
				{
					checkEntries = balo.GetCheckEntries(checkId);
				}
			}
			catch (System.Runtime.InteropServices.COMException Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write( LogSeverityLevel.Error, "GetCheckEntries Error -> " + LastErrorMessage);
			}
			return checkEntries;
		}


		
		//Calls function GetCheckEntriesNewEx in IARadFenviviaFuncs23 to get array of ICheckEntryNewEx type
		private ICheckEntryNewEx[] GetCheckEntriesEx(int termId, int checkId)
		{
			ICheckEntryNewEx[] checkEntries = null;
			try
			{
				var fenviviaRad23 = _alohaFOHFactory.GetARadAPI<IARadFenviviaFuncs23>();
				if( fenviviaRad23 != null )
				{
					checkEntries = fenviviaRad23.GetCheckEntriesNewEx(termId, checkId);
				}
				else
				{
					_deboutObject.Write( LogSeverityLevel.Error, "GetCheckEntriesEx could not get IARadFenviviaFuncs23!" );
				}
			}
			catch (System.Runtime.InteropServices.COMException Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write( LogSeverityLevel.Error, "GetCheckEntriesEx Error -> " + LastErrorMessage);
			}
			catch (Exception e)
			{
				_deboutObject.WriteException("AlohaFOHObject.GetCheckEntriesEx", e);
			}
			return checkEntries;
		}

		//Calls GetCheckEntriesEx and returns the price and the discount of the entry
		public bool GetPricesFromEntry(int termId, int checkId, int entryId, out double entryPrice, out double entryDiscountPrice)
		{
			entryPrice = 0.0;
			entryDiscountPrice = 0.0;

			try
			{
				ICheckEntryNewEx[] orderInfoArray = GetCheckEntriesEx(termId, checkId);

				if (orderInfoArray == null)
				{
					_deboutObject.Write( LogSeverityLevel.Error, "orderInfoArray was null");
					return false;
				}

				foreach (var item in orderInfoArray)
				{
					if (item.entryIdEx == entryId)
					{
						entryPrice = item.fAmtEx;
						entryDiscountPrice = item.entry_discEx;
						return true;
					}
				}
			}
			catch (Exception e)
			{
				_deboutObject.WriteException("GetPricesFromEntry", e);
			}

			return false;
		}


		//Calls GetCheckEntriesEx to build the list of eFreq items on a check
		public int GetOrderInfoEx(int termId, int checkId, int openItemEntryId, int specialMessageEntryId, out List<eFreqItem> items)
		{
			int orderInfoResult = 0;

			_deboutObject.Write("Entered GetOrderInfoEx with {0}, {1}, {2}, {3}", termId, checkId, openItemEntryId, specialMessageEntryId);

			eFreqItem item = null;
			items = new List<eFreqItem>();

			try
			{
				ICheckEntryNewEx[] orderInfoArray = GetCheckEntriesEx(termId, checkId);

				if (orderInfoArray == null)
				{
					_deboutObject.Write(LogSeverityLevel.Error, "orderInfoArray was null");
					return -1;
				}

				// Need time of order, and we don't deliver that, so get from myobj
				FENVIVIA.EntryObject[] myEntries = GetEntriesObjectOnCheck(termId, checkId);
				
				// A null array here is only logged; every item then keeps the current time as
				// OrderTime.
				if (myEntries == null)
				{
					_deboutObject.Write(LogSeverityLevel.Error, "GetEntryObjectsOnCheck failed.");
				}

				_deboutObject.Write("Found {0} items in orderInfoArray", orderInfoArray.Length);
				int loyaltyItemEntryId = 0;
				
				var openItemId = AtgSettings.Instance.GetClientServiceProviderSetting("eFreq").GetIntValue("OpenItemId", 0);
				_deboutObject.Write("Using OpenItemId == {0}", openItemId);

				// Read once per call and applied to every entry whose own mode is 0.
				int checkOrderMode = GetCheckOrderMode(termId, checkId);

				for (int i = 0; i < orderInfoArray.Length; i++)
				{
					// Skipped, in order: deleted entries, entries whose item id equals OpenItemId,
					// the entry whose id equals specialMessageEntryId, entry type 1, entry types
					// 100 and up, and entries whose item id equals specialMessageEntryId.
					var checkEntry = orderInfoArray[i];

					var logInfo = string.Format(" GetOrderInfoEx - {0}, {1}, {2}", checkEntry.entryIdEx, checkEntry.itemIdEx, checkEntry.displayNameEx);

					if (TelteBex.ModifierCodesHelper.IsThisDeleted(checkEntry.modifierCodeEx))
					{
						continue;
					}

					// ignore things we aren't interested in
					if (checkEntry.itemIdEx == openItemId)
						continue;


					// exclude our specialMessageEntryId
					if (specialMessageEntryId == checkEntry.entryIdEx || 1 == checkEntry.entryTypeEx) // 1 (FENVIVIA_E_MSG) entries are fenvivia menu item button, ie not real items
					{
						_deboutObject.WriteCustom( "CheckDetails", logInfo + " is SpecialMessage");
						continue;
					}

					// Eliminate cosmetic items
					if (checkEntry.entryTypeEx >= 100)
					{	// entrytype is >= 100, so its a non-menuitem button entry (cosmetic)
						_deboutObject.WriteCustom("CheckDetails", logInfo + " is Cosmetic");
						continue;
					}

					// Test for using item marked for eFreq Message
					if (specialMessageEntryId == checkEntry.itemIdEx)
					{
						_deboutObject.Write(LogSeverityLevel.Trace, "GetOrderInfoEx, skipping specialmessage entry id {0}", specialMessageEntryId);
						continue;
					}

					_deboutObject.Write("Adding eFreqItem at n=={0}", i);
					item = new eFreqItem();
					item.CheckItemEntryID = (uint)checkEntry.entryIdEx;
					// Parent linking: a level-0 entry gets parent 0 and becomes the remembered
					// parent only when the next array entry has a non-zero level. Non-zero levels
					// get the remembered parent. Example: A(0), B(1), C(1), D(0) gives B and C
					// parent A's entry id, and D parent 0.
					if (checkEntry.levelEx == 0)
					{
						item.ParentCheckItemEntryId = 0;
						if (i + 1 < orderInfoArray.Length)
						{
							var nextItem = orderInfoArray[i + 1];
							if (nextItem.levelEx != 0)
							{
								loyaltyItemEntryId = (int)item.CheckItemEntryID;
							}
						}
					}
					else if (checkEntry.levelEx != 0)
					{
						item.ParentCheckItemEntryId = (uint)loyaltyItemEntryId;
					}
					parseFenviviaEntriesObjectsNew(checkEntry, ref item, checkOrderMode);
					var orderTime = 0;
					// The matching entry object must agree on both entry id and item id to supply
					// its Time.
					if (myEntries != null)
					{
						var entryObj = myEntries.FirstOrDefault(x => x.Id == checkEntry.entryIdEx && x.ItemId == checkEntry.itemIdEx);
						orderTime = entryObj.Time;
					}
					// Only a positive order time replaces the current time set in
					// parseFenviviaEntriesObjectsNew.
					if (orderTime > 0)
					{
						item.OrderTime = orderTime;
					}
					if (checkEntry.entryTypeEx == 0) // 0 is menuitem, therefore need to check if a promo refers to it
					{
						// Finds the first entry whose promo_real_idEx points at this menu item.
						// Type 134 on that entry marks the item as Promo.
						var promoEntry = Array.Find(orderInfoArray, item2 => item2.promo_real_idEx == checkEntry.entryIdEx);

						if (promoEntry.entryTypeEx == 134)
						{
							item.CompOrPromo = DiscountType.Promo;
						}
					}

					// Re-reads the check and its comps and promos for every item. A missing check
					// throws ArgumentException, which the outer catch turns into -1.
					item.DiscountedByCompOrPromo = IsDiscountedByCompOrPromo(checkId, checkEntry.entryIdEx );

					items.Add(item);
				}

				// Need to figure out which items were discounted by a comp..
				try
				{
					FenviviaObject check = _fenviviaDepotObj.FindObjectFromId((int)COMEnums.COMTIME_CHECK_ENUM, checkId).First();
					FenviviaEnum compsEnm = check.GetEnum((int)COMEnums.COMCHECK_COMPS);
					FenviviaObject compDetail = compsEnm.First();
					// what entries pertain to it?
					FenviviaEnum entriesEnm = compDetail.GetEnum((int)COMEnums.COMCOMPS_ENTRIES);
					foreach (FenviviaObject entry in entriesEnm)
					{
						foreach (var wanted in items)
						{
							if (wanted.CheckItemEntryID == entry.GetLongVal("ID"))
							{
								wanted.CompOrPromo = DiscountType.Comp;
							}
						}
					}
				}
				catch (System.Runtime.InteropServices.COMException e)
				{
					COMErrorCodeClass.ParseHResult(e, ref LastErrorMessage);
					_deboutObject.Write("No Comps on the check... continue...");
				}					
			}
			catch (System.Runtime.InteropServices.COMException Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write( LogSeverityLevel.Error, "GetOrderInfoEx Error -> " + LastErrorMessage);
				orderInfoResult = -1;
			}
			catch (Exception eTaeck)
			{
				_deboutObject.WriteException("AlohaFOHObject.GetOderInfoEx", eTaeck);
				orderInfoResult = -1;
			}

			return orderInfoResult;
		}

		// Determine what has been done to an entry... promo only, comp only, both, or none
		private TelteBex.DiscountType IsDiscountedByCompOrPromo(int checkId, int entryId)
		{
			// CheckHolder bundles the id with the check object so the comp and promo readers can
			// log both. A comp or promo with no entry list counts as applying to every entry.
			// Example: comp entries {7, 9} and one promo with no entries give entry 9 Comp|Promo
			// and entry 8 Promo only.
			var check = new CheckHolder();
			check.Id = checkId;
			check.SetCheck(GetAlohaCheck(checkId));

			if (check.GetCheck() == null)
			{
				_deboutObject.Write("Could not get check with id {0}, throwing error", checkId);
				throw new ArgumentException("Invalid check number", "checkId");
			}

			var comps = GetCompsOnCheck(check).Where(x => CompAppliesToEntry(x, entryId)).ToList();
			_deboutObject.Write("Found {0} comps on check {1} for entry {2}", comps.Count, checkId, entryId);

			var proms = GetPromosOnCheck(check).Where(x => PromoAppliesToEntry(x, entryId)).ToList();
			_deboutObject.Write("Found {0} promos on check {1} for entry {2}", proms.Count, checkId, entryId);

			if (proms.Count > 0 && comps.Count > 0)
				return TelteBex.DiscountType.Comp | TelteBex.DiscountType.Promo;
			else if (comps.Count > 0)
				return TelteBex.DiscountType.Comp;
			else if (proms.Count > 0)
				return TelteBex.DiscountType.Promo;

			return TelteBex.DiscountType.None;
		}

		/// <summary>
		/// Materializes the check's COMCHECK_COMPS child objects once so the count can be logged.
		/// GetPromosOnCheck below does the same for COMCHECK_PROMOS.
		/// </summary>
		private IEnumerable<FenviviaObject> GetCompsOnCheck(CheckHolder check)
		{
			int checkId = check.Id;
			var comps = GetFenviviaObjects(check.GetCheck(), COMEnums.COMCHECK_COMPS).ToList();
			_deboutObject.Write("Found {0} comps on check {1}", comps.Count, checkId);
			return comps;
		}

		private IEnumerable<FenviviaObject> GetPromosOnCheck(CheckHolder check)
		{
			int checkId = check.Id;
			var promos = GetFenviviaObjects(check.GetCheck(), COMEnums.COMCHECK_PROMOS).ToList();
			_deboutObject.Write("Found {0} promos on check {1}", promos.Count, checkId);
			return promos;
		}

		/// <summary>
		/// An empty entry list means the promo covers the whole check, so it applies. Otherwise the
		/// entry's id must appear among the IDs read from the promo's entries. CompAppliesToEntry
		/// below follows the same rule for comps.
		/// </summary>
		private bool PromoAppliesToEntry(FenviviaObject promo, int entryId)
		{
			var list = GetPromoEntries(promo).ToList();
			if (list.Count == 0) return true;

			// Each entry's list position is passed as its fallback ID, so an entry whose ID cannot
			// be read contributes its index instead.
			return list.Select((x, index) => GetObjectId(x, index)).Contains(entryId);
		}

		private bool CompAppliesToEntry(FenviviaObject comp, int entryId)
		{
			var list = GetCompEntries(comp).ToList();
			if (list.Count == 0) return true;

			return list.Select((x, index) => GetObjectId(x, index)).Contains(entryId);
		}

		private IEnumerable<FenviviaObject> GetPromoEntries(FenviviaObject promo)
		{
			int promotionId = GetPromotionId(promo);
			var entries = GetFenviviaObjects(promo, COMEnums.COMPROMOS_ENTRIES).ToList();
			_deboutObject.Write("Found {0} entries for promo with ID {1}", entries.Count, promotionId);
			return entries;
		}

		private IEnumerable<FenviviaObject> GetCompEntries(FenviviaObject comp)
		{
			int compTypeId = GetCompTypeId(comp);
			var entries = GetFenviviaObjects(comp, COMEnums.COMCOMPS_ENTRIES).ToList();
			_deboutObject.Write("Found {0} entries for comp with ID {1}", entries.Count, compTypeId);
			return entries;
		}

		/// <summary>
		/// Returns ID, or defaultId when obj is null or the read throws a COM error. The default is
		/// int.MinValue unless a caller supplies another.
		/// </summary>
		private int GetObjectId(FenviviaObject obj, int defaultId = int.MinValue)
		{
			int id = defaultId;
			try
			{
				if (obj != null)
				{
					id = obj.GetLongVal("ID");
				}
			}
			catch (System.Runtime.InteropServices.COMException)
			{
			}
			return id;
		}

		/// <summary>
		/// Read only for log lines; GetPromotionId below is used the same way.
		/// </summary>
		private int GetCompTypeId(FenviviaObject comp)
		{
			return comp.GetLongVal("COMPTYPE_ID");
		}

		private int GetPromotionId(FenviviaObject promo)
		{
			return promo.GetLongVal("PROMOTION_ID");
		}

		/// <summary>
		/// Collects the non-null children of obj's field enum. A null obj gives an empty list. A
		/// COM error returns the items gathered before it, so a partial list is possible.
		/// </summary>
		private IEnumerable<FenviviaObject> GetFenviviaObjects(FenviviaObject obj, COMEnums field)
		{
			var result = new List<FenviviaObject>();
			FenviviaEnum fenviviaEnum = null;
			if (obj != null)
			{
				try
				{
					fenviviaEnum = obj.GetEnum((int)field);
					foreach (FenviviaObject item in fenviviaEnum)
					{
						if (item != null)
							result.Add(item);
					}
				}
				catch (System.Runtime.InteropServices.COMException)
				{
					return result;
				}
			}
			return result;
		}

		/// <summary>
		/// LoyaltyItem variant. It skips deleted, open-item and special-message entries, but not
		/// cosmetic types or entry type 1, and it does no comp or promo detection. Only COM
		/// exceptions are caught; the result is -1 on those and when the entry array is null.
		/// </summary>
		public int GetOrderInfoEx(int termId, int checkId, int openItemEntryId, int specialMessageEntryId, out List<LoyaltyItem> items)
		{
			int orderInfoResult = 0;
			LoyaltyItem item = null;
			items = new List<LoyaltyItem>();

			try
			{
				ICheckEntryNewEx[] orderInfoArray = GetCheckEntriesEx(termId, checkId);

				if (orderInfoArray == null)
				{
					_deboutObject.Write(LogSeverityLevel.Error, "orderInfoArray was null");
					return -1;
				}

				var openItemId = AtgSettings.Instance.GetClientServiceProviderSetting("eFreq").GetIntValue("OpenItemId", 0);

				int loyaltyItemEntryId = 0;

				for (int i = 0; i < orderInfoArray.Length; i++)
				{
					var checkEntry = orderInfoArray[i];

					var logInfo = string.Format("   o {0} {1}", checkEntry.entryIdEx, checkEntry.displayNameEx);

					if (TelteBex.ModifierCodesHelper.IsThisDeleted(checkEntry.modifierCodeEx))
					{
						// ignore things we aren't interested in
						_deboutObject.WriteCustom("CheckDetails", logInfo + " was deleted");
						continue;
					}

					if (checkEntry.itemIdEx == openItemId)
					{
						_deboutObject.WriteCustom("CheckDetails", logInfo + " is OpenItem");
						continue;
					}

					// exclude our specialMessageEntryId
					if (specialMessageEntryId == checkEntry.itemIdEx)
					{
						_deboutObject.Write(4, logInfo + " is SpecialMessage");
						continue;
					}

					item = new LoyaltyItem();
					item.SequenceID = i;
					// SequenceID is the array index, skipped entries included, so gaps occur.
					// Example: A(0) at 0, a deleted entry at 1, B(0) at 2, C(1) at 3 gives B
					// sequence 2 as the remembered parent, and C parent 2.
					if (checkEntry.levelEx == 0)
					{
						_deboutObject.Write(4, logInfo + " adding at level 0");
						item.ParentSequenceID = 0;
						if (i + 1 < orderInfoArray.Length)
						{
							var nextItem = orderInfoArray[i + 1];
							if (nextItem.levelEx != 0)
							{
								loyaltyItemEntryId = item.SequenceID;
							}
						}
					}
					else if (checkEntry.levelEx != 0)
					{
						_deboutObject.Write(4, logInfo + " adding as child");
						item.ParentSequenceID = loyaltyItemEntryId;
					}
					parseFenviviaEntriesObjects(checkEntry, ref item);
					items.Add(item);
				}
			}
			catch (System.Runtime.InteropServices.COMException Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write( LogSeverityLevel.Error, "GetOrderInfoEx Error -> " + LastErrorMessage);
				orderInfoResult = -1;
			}
			return orderInfoResult;
		}

		#endregion

		#region Printing and Display methods

		/// <summary>
		/// Returns 0 whenever nothing throws, including when the printer is null and nothing
		/// printed. It returns -1 on any exception. SetLoyaltyPrintText treats 0 as printed and
		/// records the voucher.
		/// </summary>
		public int PrintToFenvivia(string sXmlToPrint)
		{
			int rc = -1;
			try
			{
				FenviviaPrinter fenviviaPrinter = _alohaFOHFactory.GetFenviviaPrinter();
				if (fenviviaPrinter != null)
				{
					fenviviaPrinter.PrintStream(sXmlToPrint);
				}
				else
				{
					_deboutObject.Write("fenviviaPrinter == null");
				}

				rc = 0;
			}
			catch (System.Runtime.InteropServices.COMException Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.WriteException("PrintToFenvivia", Error);
				_deboutObject.Write( LogSeverityLevel.Error, "PrintToFenvivia Error -> " + LastErrorMessage);
			}
			catch (Exception Error)
			{
				_deboutObject.WriteException("PrintToFenvivia", Error);
			}

			return rc;
		}

		/// <summary>
		/// Displays the text through the function object and then logs it. Failures are parsed and
		/// logged.
		/// </summary>
		public void ShowMessageOnAloha(string sMessage)
		{
			try
			{
				_fenviviaFuncsObj.DisplayMessage(sMessage);
				_deboutObject.Write(LogSeverityLevel.Trace, "ShowMessageOnAloha called, message: {0}", sMessage);
			}
			catch (Exception Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write(LogSeverityLevel.Error, "ShowMessageOnAloha Error -> " + LastErrorMessage);
			}
		}

		/// <summary>
		/// Due time 500 ms with an infinite period, so the callback runs once, on a thread-pool
		/// thread rather than the caller's. The text is taken from _messageToDisplay at that
		/// moment.
		/// </summary>
		public void ShowMessageDefered(string sMessage)
		{
			TimerCallback timerDelegate = new TimerCallback(ShowMessageOnTimer);
			_messageToDisplay = sMessage;
			_timer = new System.Threading.Timer(timerDelegate, null, 500, System.Threading.Timeout.Infinite);
		}

		//Calls ShowMessageOnAloha to display message
		private void ShowMessageOnTimer(object stateInfo)
		{
			ShowMessageOnAloha(_messageToDisplay);
		}
		#endregion

		#region Order and Screen methods

		//Calls GetLocalState and from the FenviviaObject returned returns current seat
		public int GetCurrentSeatFromLocalState(int termId)
		{
			_deboutObject.WriteFunctionStart("GetCurrentSeatFromLocalState", termId);
			int seat = 0;
			try
			{
				FENVIVIA.FenviviaObject localState = GetLocalState(termId);
				if (localState != null)
				{
					seat = localState.GetLongVal("CURRENT_SEAT");
				}
			}
			catch (Exception Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write(LogSeverityLevel.Error, "GetCurrentSeatFromLocalState Error -> " + LastErrorMessage);
			}
			return _deboutObject.WriteFunctionReturning("GetCurrentSeatFromLocalState", seat);
		}
		//Walks the entries of the check and returns the id of the entry with the given display name
		private int GetEntryIdFromOrder(int checkId, string idName)
		{
			FENVIVIA.FenviviaObject pCheck = null;
			FENVIVIA.FenviviaEnum pEnum = null;
			FENVIVIA.FenviviaObject pEntry = null;
			try
			{
				pCheck = GetAlohaCheck(checkId);
				if (pCheck != null)
				{
					pEnum = pCheck.GetEnum((int)COMEnums.COMCHECK_ENTRIES);
					if (pEnum != null)
					{
						pEntry = pEnum.First();
						while (pEntry != null)
						{
							long menuCode = pEntry.GetLongVal("MOD_CODE");
							string dispName = pEntry.GetStringVal("DISP_NAME");
							if (dispName == idName && !TelteBex.ModifierCodesHelper.IsThisDeleted((uint)menuCode))
							{
								return pEntry.GetLongVal("ID");
							}
							pEntry = pEnum.Next();
						}
					}
				}
				return -1;
			}
			catch (System.Runtime.InteropServices.COMException Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write(LogSeverityLevel.Error, "GetEntryIdFromOrder Error -> " + LastErrorMessage);
			}
			return -1;
		}

		//Calls ApplyPromo in _fenviviaFuncsObj with promo info
		public int ApplyPromo(int termId, int managerId, int checkId, int databasePromoId, double amount,
		                      string ident, int entryId)
		{
			_deboutObject.Write(3, "ApplyPromo {0} {1}", databasePromoId, amount);
			int promoRefundsValue = 0;
			try
			{
				_fenviviaFuncsObj.DeselectAllEntries(termId);
				_fenviviaFuncsObj.SelectEntry(termId, checkId, entryId);
				promoRefundsValue = _fenviviaFuncsObj.ApplyPromo(termId, managerId, checkId, databasePromoId, amount, ident);
			}
			catch (Exception Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write( LogSeverityLevel.Error, "ApplyPromo Error -> " + LastErrorMessage);
			}
			return promoRefundsValue;
		}

		//Calls ApplyComp in _fenviviaFuncsObj with comp info
		public int ApplyComp(int termId, int managerId, int checkId, int databaseCompId, double amount,
		                     string ident, int entryId)
		{
			_deboutObject.Write(3, "ApplyComp {0} {1}", databaseCompId, amount);
			int remainingTenderValue = 0;
			try
			{
				_fenviviaFuncsObj.DeselectAllEntries(termId);

				_fenviviaFuncsObj.SelectEntry(termId, checkId, entryId);

				remainingTenderValue = _fenviviaFuncsObj.ApplyComp(termId, managerId, checkId, databaseCompId, amount, "", ident);
			}
			catch (Exception Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write( LogSeverityLevel.Error, "ApplyComp Error -> " + LastErrorMessage);
			}
			return remainingTenderValue;
		}

		//Calls DeletePromo in _fenviviaFuncsObj to delete promo
		public void DeletePromo(int termId, int managerId, int checkId, int checkPromoId)
		{
			_deboutObject.Write(3, "DeletePromo {0}", checkPromoId);
			try
			{
				_fenviviaFuncsObj.DeletePromo(termId, managerId, checkId, checkPromoId);
			}
			catch (Exception Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write( LogSeverityLevel.Error, "DeletePromo Error -> " + LastErrorMessage);
			}
		}

		//Calls DeleteComp in _fenviviaFuncsObj to delete comp
		public bool DeleteComp(int termId, int managerId, int checkId, int checkCompId)
		{
			_deboutObject.Write(3, "DeleteComp {0}", checkCompId);
			try
			{
				_fenviviaFuncsObj.DeleteComp(termId, managerId, checkId, checkCompId);
				return true;
			}
			catch (Exception Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write( LogSeverityLevel.Error, "DeleteComp Error -> " + LastErrorMessage);
			}
			return false;
		}

		/// <summary>
		/// Overload that discards the error text.
		/// </summary>
		public bool ApplyRealTimeEFreqDiscounts( int termId, int employeeId, int checkId, int compId, int promoId, int priceChangeCount, ref FENVIVIA.eFreqPriceChange[] priceChanges )
		{
			string error = string.Empty;
			return ApplyRealTimeEFreqDiscounts(termId, employeeId, checkId, compId, promoId, priceChangeCount, ref priceChanges, out error);
		}

		//Calls ApplyRealTimeDiscountsFromEFreq in _eFreqHelperObj and calls RefreshCheck method to refresh the check in POS
		public bool ApplyRealTimeEFreqDiscounts(int termId, int employeeId, int checkId, int compId, int promoId, int priceChangeCount, ref FENVIVIA.eFreqPriceChange[] priceChanges, out string errorMessage)
		{
			_deboutObject.WriteFunctionStart("ApplyRealTimeEFreqDiscounts", termId, employeeId, checkId, compId, promoId, priceChangeCount);
			bool retVal = false;
			errorMessage = string.Empty;
			try
			{

				if (_eFreqHelperObj != null)
				{
					_eFreqHelperObj.ApplyRealTimeDiscountsFromEFreq(termId, employeeId, checkId, compId, promoId, priceChangeCount, ref priceChanges);
					Thread.Sleep(500);
					RefreshCheck(termId, checkId);
					retVal = true;
				}
			}
			catch (System.Runtime.InteropServices.COMException Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref errorMessage);
				_deboutObject.Write( LogSeverityLevel.Error, "ApplyRealTimeEFreqDiscounts Error -> " + errorMessage);
				retVal = false;
			}
            
            catch (Exception e)
            {
                _deboutObject.WriteException("ApplyRealTimeEFreqDiscounts", e);
                retVal = false;
            }
			finally
			{
				_deboutObject.WriteFunctionReturning("ApplyRealTimeEFreqDiscounts", retVal);
			}
            
			return retVal;
		}

		/// <summary>
		/// Wraps one card number in a one-element member array with an empty name.
		/// </summary>
		public LoyaltyMemberInfo[] CardNumberToLoyaltyMemberInfo(string cardNumber)
		{
			return new LoyaltyMemberInfo[] { new LoyaltyMemberInfo { CardNumber = cardNumber, Name = string.Empty } };
		}

		public bool RemoveRealTimeEfreqDiscounts(eFreqTransactionData data, string cardNumber)
		{
			return RemoveRealTimeEfreqDiscounts(data, CardNumberToLoyaltyMemberInfo(cardNumber));
		}

		//Calls function based on config to remove efreq discounts
		public bool RemoveRealTimeEfreqDiscounts(eFreqTransactionData data, LoyaltyMemberInfo[] loyaltyMemberInfo)
		{
			int termid, employeeId;
			if (data != null)
			{
				termid = data.TermId;
				employeeId = data.EmployeeID;
			}
			else
			{
				_deboutObject.Write(3, "RemoveRealTimeEfreqDiscounts: eFreqTransactionData is null;");
				return false;
			}
			int tableId = (int)data.TableID;
			int queueId = data.CheckDetailInfo != null ? (int)data.CheckDetailInfo.QueueId : 0;
			int checkId = (int)data.CheckID;

			return RemoveRealTimeEfreqDiscounts(termid, employeeId, tableId, queueId, checkId, loyaltyMemberInfo);
		}

		//Calls RemoveEFrequencyDiscounts in _loyaltyHelper5Obj or RemoveRealTimeEFrequencyDiscounts in EFreqHelper 
		//object depending on which is available
		public bool RemoveRealTimeEfreqDiscounts(int terminalId, int employeeId, int tableId, int queueId, int checkId, LoyaltyMemberInfo[] loyaltyMemberInfo)
		{
			_deboutObject.Write(3, "RemoveRealTimeEfreqDiscounts {0}", checkId);
			try
			{
				// A null member array gives a count of 0.
				int memberCount = loyaltyMemberInfo != null ? loyaltyMemberInfo.Length : 0;

				// Prefers SybeDorLoyaltyHelper5, which takes the table, queue and member list. Falls
				// back to the eFreq helper, which takes only terminal and check. Returns false
				// when neither is present.
				if (_loyaltyHelper5Obj != null)
				{
					_deboutObject.Write("Calling RemoveEFrequencyDiscounts with tableId-{0} checkID-{1}, QueueId-{2} ", tableId, checkId, queueId);
					_loyaltyHelper5Obj.RemoveEFrequencyDiscounts(terminalId, employeeId, tableId, queueId, checkId, memberCount, ref loyaltyMemberInfo);
				}
				else if (_eFreqHelperObj != null)
				{
					_deboutObject.Write("Calling RemoveRealTimeEFrequencyDiscounts with terminalId-{0} checkID-{1}", terminalId, checkId);
					_eFreqHelperObj.RemoveRealTimeEFrequencyDiscounts(terminalId, checkId);
				}
				else
				{
					return false;
				}
				// Reached only when one of the two helpers ran. It waits 500 ms and then refreshes
				// the check on the local terminal.
				Thread.Sleep(500);
				RefreshCheck(terminalId, checkId);
				return true;
			}
			catch (Exception Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write( LogSeverityLevel.Error, "RemoveRealTimeEFrequencyDiscounts/RemoveEFrequencyDiscounts Error -> " + LastErrorMessage);
			}
			return false;
		}

		//Calls ResetLogoutTimer in the Atg fenvivia helper to reset logout timer
		public void ResetLogoutTimer(int termId)
		{
			try
			{
				SybeDorFenviviaHelper iberhelper = _alohaFOHFactory.GetAtgFenviviaHelper();
				if (iberhelper != null)
				{
					iberhelper.ResetLogoutTimer(termId);
				}
			}
			catch (Exception Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write( LogSeverityLevel.Error, "ResetLogoutTimer Error -> " + LastErrorMessage);
			}
		}

		//Reads the comp enum in _fenviviaDepotObj and gets comp data and ids
		public IList<DiscountData> LoadComps()
		{
			_deboutObject.Write("Calling LoadComps");
			CompDataFromDB = new Dictionary<int, DiscountData>();
			try
			{
				FenviviaEnum CompEnum = _fenviviaDepotObj.GetEnum((int)COMEnums.COMCOMP_ENUM);

				foreach (FenviviaObject comp in CompEnum)
				{
					var disc = new DiscountData();
					disc.DiscountDBId = GetLongValFromFenvivia(comp, "ID");
					disc.eFreqType = GetBoolValFromFenvivia(comp, "EFREQCOMP");
					disc.ValidateThroughEfrequency = GetBoolValFromFenvivia(comp, "THRUEFREQ");
					disc.CardPrefix = GetStringValFromFenvivia(comp, "CARDPREFIX");
					disc.IsNumericOnly = GetBoolValFromFenvivia(comp, "IDNUMERIC");
					disc.CouponLength = GetLongValFromFenvivia(comp, "IDLENGTH");
					disc.PrintVoucher = GetBoolValFromFenvivia(comp, "PRTVOUCHER");

					if (!CompDataFromDB.ContainsKey(disc.DiscountDBId))
					{
						CompDataFromDB.Add(disc.DiscountDBId, disc);
					}
				}

				if( _deboutObject.IsCustomDeboutOn("CompsPromos") )
				{
					_deboutObject.Write("SetCompAndPromoLists got {0} Comps", CompDataFromDB.Count);
					foreach( DiscountData discData in CompDataFromDB.Values)
					{
						var disc = discData;
						_deboutObject.Write("   o " + disc.ToString());
					}
				}
			}
			catch (Exception e)
			{
				_deboutObject.WriteException("AlohaFOHObject.LoadComps", e);
			}
			return new List<DiscountData>(CompDataFromDB.Values);
		}

		//Reads the promo enum in _fenviviaDepotObj and gets promo data and ids
		public IList<DiscountData> LoadPromos()
		{
			_deboutObject.Write("Calling LoadPromos");
			PromoDataFromDB = new Dictionary<int, DiscountData>();
			try
			{
				FenviviaEnum Promos = _fenviviaDepotObj.GetEnum((int)COMEnums.COMPROM_ENUM);

				foreach (FenviviaObject fenviviaPromo in Promos)
				{
					var promo = new DiscountData();
					promo.DiscountDBId = GetLongValFromFenvivia(fenviviaPromo, "ID");
					promo.eFreqType = GetBoolValFromFenvivia(fenviviaPromo, "EFREQPROMO");
					promo.CompOrPromo = DiscountType.Promo; 
					if (!PromoDataFromDB.ContainsKey(promo.DiscountDBId))
					{
						PromoDataFromDB.Add(promo.DiscountDBId, promo);
					}
				}

				if( _deboutObject.IsCustomDeboutOn("CompsPromos") )
				{
					_deboutObject.Write("SetCompAndPromoLists got {0} Promos", PromoDataFromDB.Count);
					foreach( DiscountData discData in PromoDataFromDB.Values)
					{
						var disc = discData;
						_deboutObject.Write("   o " + disc.ToString());
					}
				}
			}
			catch (Exception e)
			{
				_deboutObject.WriteException("FenviviaDepotConnection.LoadPromos", e);
			}
			return new List<DiscountData>(PromoDataFromDB.Values);
		}

		//Calls SwitchAndDisplayFOHScreen function to switch screen to specified screenid
		public void SwitchToScreen(int checkId, int screenId)
		{
			try
			{
				_deboutObject.Write("SwitchToScreen called with screen id : {0}",
					screenId);
				if (_fenviviaRadFuncsObj != null)
				{
					int termNum = AtgSettings.Instance.TermNum;
					_fenviviaRadFuncsObj.SwitchAndDisplayFOHScreen(termNum, checkId, screenId);
				}
				else
				{
					 _deboutObject.Write("SwitchToScreen is not available at this time");
				}
			}
			catch (Exception e)
			{
				COMErrorCodeClass.ParseHResult(e, ref LastErrorMessage);
				_deboutObject.Write( "SwitchToScreen exception -", LastErrorMessage);
			}
		}

		//Calls AtgRefreshDisplay function in _refreshDispObj to refresh check
		public void RefreshCheck(int termId, int checkId)
		{
			_deboutObject.WriteFunctionStart("RefreshCheck", checkId);
			try
			{
				// only refresh the display on the local terminal
				if (AtgSettings.Instance.TermNum == termId)
				{
					if (_refreshDispObj != null && !isThisTableService())
					{
						_refreshDispObj.AtgRefreshDisplay(termId, checkId);
					}
					else
					{
						// Let us know which Quick Serve version we are...handle the call accordingly
						switch (_posVersion)
						{
							case POSCurrentVersionType.SAME_VERSION:
							case POSCurrentVersionType.LATER_VERSION:
								_deboutObject.Write("AtgRefreshDisplay is calling _fenviviaFuncsObj.RefreshCheckDisplay()");
								_fenviviaFuncsObj.RefreshCheckDisplay();
								break;
							default:
								break;
						}
					}
				}
				else
				{
					_deboutObject.Write("RefreshCheck. Term {0} is an interface terminal, so skip refresh check.", termId);
				}
			}
			catch (Exception Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write( "RefreshCheck exception ->", LastErrorMessage);
			}
			finally
			{
				_deboutObject.WriteFunctionEnd("RefreshCheck");
			}
		}

		//Calls RecallOrder in _fenviviaFuncsObj with queue id and table id
		public void RecallOrder(int termId, int queueId, int tableId)
		{
			_deboutObject.Write(3, "RecallOrder");
			try
			{
				_fenviviaFuncsObj.RecallOrder(termId, queueId, tableId);
			}
			catch (System.Runtime.InteropServices.COMException Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write( LogSeverityLevel.Error, "RecallOrder Error -> " + LastErrorMessage);
			}
			catch (Exception e)
			{
				_deboutObject.WriteException("RecallOrder ", e);
			}
		}
		#endregion

		#region Loyalty Methods

		public bool IsEFreqLoyaltyHelperActive { get { return _loyaltyHelperObj != null; } }
		
		/// <summary>
		/// Returns false without calling the helper when EmployeeId is 0 or below. The helper gets
		/// the local copy members by ref, so an array it substitutes is not handed back through
		/// LoyaltyMembers. It returns true once assignment and refresh complete.
		/// </summary>
		public bool AddCardToCheck(int TermId, int EmployeeId, int CheckId, int CardCount, ref LoyaltyMemberInfo[] LoyaltyMembers)
		{
			try
			{
				// Ask for employee as AddCardToCheck requires it..
				if (EmployeeId > 0)
				{
					_deboutObject.Write("AlohaFOHObject calling AddCardToCheck term={0} Employee={1} CheckId={2} CardCount={3}",
						TermId, EmployeeId, CheckId, CardCount);

					var members = LoyaltyMembers;
					_loyaltyHelperObj.AssignLoyaltyCards(TermId, EmployeeId, CheckId, CardCount, ref members);

					RefreshCheck(TermId, CheckId);
					return true;
				}
			}
			catch (System.Runtime.InteropServices.COMException Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write( LogSeverityLevel.Error, "AddCardToCheck Error -> " + LastErrorMessage);
			}
			catch (Exception e)
			{
				_deboutObject.WriteException("AddCardToCheck ", e);
			}

			_deboutObject.Write("AlohaFOHObject AddCardToCheck EmployeeId={0} returning false", EmployeeId);
			return false;
		}

		public POSCurrentVersionType GetCurrentVersion()
		{
			System.Version queueVersion43 = new System.Version(12, 3, 0, 0);
			POSCurrentVersionType queueVersion = POSCurrentVersionType.SAME_VERSION;
			switch (AtgSettings.Instance.POSVersion.CompareTo(queueVersion43))
			{
				case 0:
					queueVersion = POSCurrentVersionType.SAME_VERSION;
					break;
				case 1:
					queueVersion = POSCurrentVersionType.LATER_VERSION;
					break;
				case -1:
					queueVersion = POSCurrentVersionType.PREVIOUS_VERSION;
					break;
			}
			return queueVersion;
		}
		
		/// <summary>
		/// SAME_VERSION and LATER_VERSION read the card from the loyalty helper. PREVIOUS_VERSION
		/// reads the eFreqAccount check attribute.
		/// </summary>
		public string GetAccountNumberFromCheck(int termId, int checkId, int empId)
		{
			switch (_posVersion)
			{
				case POSCurrentVersionType.SAME_VERSION:
				case POSCurrentVersionType.LATER_VERSION:
					return GetLoyaltyCardNumberFromCheck(termId, empId, checkId);
				case POSCurrentVersionType.PREVIOUS_VERSION:
					return GetDataFromCheck(checkId, "eFreqAccount", termId, empId);
				default:
					return string.Empty;
			}
		}

		//Calls function GetLoyaltyCardsOnCheck to get card number assigned to the check
		public string GetLoyaltyCardNumberFromCheck(int TermId, int EmployeeId, int CheckId)
		{
			try
			{
				string[] cards = GetLoyaltyCardsOnCheck(TermId, EmployeeId, CheckId);

				if (cards != null)
				{
					return cards[0];
				}
			}
			catch (Exception Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write( LogSeverityLevel.Error, "IsCardDeletedFromCheck Error -> " + LastErrorMessage);
			}
			return string.Empty;
		}

		//Calls GetLoyaltyCardsOnCheck in _loyaltyHelperObj to get loyalty cards
		public string[] GetLoyaltyCardsOnCheck(int TermId, int EmployeeId, int CheckId)
		{
			try
			{
				_deboutObject.Write("GetLoyaltyCardsOnCheck - TermId={0}, EmployeeId={1}, checkId={2}",
					TermId, EmployeeId, CheckId);
				return _loyaltyHelperObj.GetLoyaltyCardsOnCheck(TermId, EmployeeId, CheckId);
			}
			catch (System.Runtime.InteropServices.COMException e)
			{
				COMErrorCode returnVal = COMErrorCodeClass.ParseHResult(e, ref LastErrorMessage);

				if (returnVal != COMErrorCode.ErrCOM_NoLoyaltyCard)
				{
					COMErrorCodeClass.ParseHResult(e, ref LastErrorMessage);
					_deboutObject.Write( LogSeverityLevel.Error, "GetLoyaltyCardsOnCheck Error -> " + LastErrorMessage);
				}
			}
			catch (Exception e)
			{
				_deboutObject.WriteException("GetLoyaltyCardsOnCheck ", e);
			}
			return null;
		}
		
		/// <summary>
		/// ASCII-encodes the input, so characters outside ASCII become '?' before hashing. The
		/// 20-byte SHA-1 digest is then written as 40 lowercase hex characters with no separator.
		/// </summary>
		private string GetSha1Hash(string input)
		{
			// Use input string to calculate SHA1 hash
			byte[] hash = System.Security.Cryptography.SHA1.Create().ComputeHash(System.Text.Encoding.ASCII.GetBytes(input));
			string separator = "";

			return string.Join(separator, hash.Select(x => x.ToString("x2")).ToArray());
		}

		//Calls SetLoyaltyPrintText in _loyaltyHelperObj to set text to be printed
		public void SetLoyaltyPrintText(eFreqTransactionData data)
		{
			_deboutObject.WriteFunctionStart("SetLoyaltyPrintText", data);
			
			try
			{
				if (data.GiftCardTenderAmount > 0)
				{
					_deboutObject.Write("GiftCardTenderAmount found, suppressing check text");
					SetLoyaltyPrintText(
						data.TermId,
						data.EmployeeID,
						(int) data.CheckID,
						data.CardNumber,
						string.Empty,
						string.Empty,
						string.Empty
						);
					return;
				}

				// Get a list of vouchers to print immediately
				var immediateVouchers = GetImmediateVoucherRewardIds().ToList();
				_deboutObject.Write(3, "Vouchers to print immediately: {0}", string.Join(", ", immediateVouchers.ToArray()));
				// What vouchers were awarded on this transaction?
				var vouchersToPrintImmediately = data.GetVouchersIncluding(immediateVouchers).ToList();
				_deboutObject.Write(3, "Found {0} vouchers to print immediately for check {1}", vouchersToPrintImmediately.Count, data.CheckID);

				// before we set the actions on the voucher, print the ones we are here to print
				if (!data.IsOfflineTransaction)
				{
					_deboutObject.Write(3, "#~~~#");
					var printCount = 0;
					foreach (var voucher in vouchersToPrintImmediately)
					{
						if (!VoucherPrintedAlready(voucher, (int)data.CheckID, data.TermId, data.EmployeeID))
						{
							var print = RalreTia.Messages.PrintHelper.PrintVoucherText(voucher, _deboutObject);
							// A voucher is recorded as printed only when PrintToFenvivia returns 0.
							if (0 == PrintToFenvivia(print))
							{
								_deboutObject.Write(3, "Printed voucher {0} for check {1}", ++printCount, data.CheckID);
								SetVoucherPrinted(voucher, (int)data.CheckID, data.TermId, data.EmployeeID);
							}
						}
					}
					_deboutObject.Write(3, "#~~~#");
				}
				else
				{
					_deboutObject.Write("Did not print any immediate vouchers.  AssignmentId = {0}, IsOfflineTransaction = {1}", data.AssignmentID, data.IsOfflineTransaction);
				}

				// Now that we've printed the ones we are supposed to print, we can set vouchers on the transaction
				var vouchersToPrint = data.GetVouchersExcluding(immediateVouchers);

				SetLoyaltyPrintText(data.TermId, data.EmployeeID, (int)data.CheckID, data.CardNumber, data.IsClaimID ? data.CheckTextToPrintClaimId : data.CheckTextToPrint, data.MemberText, vouchersToPrint);
			}
			catch (Exception Error)
			{
				_deboutObject.WriteException("SetLoyaltyPrintText", Error);
			}
			finally
			{
				_deboutObject.WriteFunctionEnd("SetLoyaltyPrintText");
			}
		}

		/// <summary>
		/// Hashes the voucher with its PRINT tags removed. It reads the comma list in VCHRPRNT,
		/// appends the hash if absent and writes the list back. Example: "h1,h2" plus h3 becomes
		/// "h1,h2,h3", and adding h2 again leaves it unchanged.
		/// </summary>
		public void SetVoucherPrinted(string voucher, int checkId, int termId, int employeeId)
		{
			var hash = GetSha1Hash(voucher.Replace("<PRINT>", "").Replace("</PRINT>", ""));
			var currentVouchers = GetDataFromCheck(checkId, "VCHRPRNT", termId, employeeId);

			List<string> store;

			if (currentVouchers == "")
			{ 
				store = new List<string>();
			}
			else
			{
				store = new List<string>(currentVouchers.Split(new char[] { ',' }));
			}

			if (!store.Contains(hash))
			{
				store.Add(hash);
			}

			string storeString = string.Join(",", store.ToArray());

			SetDataOnCheck(checkId, "VCHRPRNT", storeString);
		}

		/// <summary>
		/// Uses the same tag stripping and hashing as SetVoucherPrinted, so both sides agree. An
		/// empty attribute splits into one empty string, which never equals a hash, so the result
		/// is false.
		/// </summary>
		public bool VoucherPrintedAlready(string voucher, int checkId, int termId, int employeeId)
		{
			voucher = voucher.Replace("<PRINT>", "").Replace("</PRINT>", "");
			var hash = GetSha1Hash(voucher);
			return GetDataFromCheck(checkId, "VCHRPRNT", termId, employeeId).Split(new char[] { ',' }).Contains(hash);
		}

		// Read the list of vouchers to print immediately
		private IEnumerable<string> GetImmediateVoucherRewardIds()
		{
			AtgSetting setting;
			try
			{
				setting = AtgSettings.Instance.GetClientServiceProviderSetting("Efreq").GetSettingByKey("ImmediateVouchers");
				return setting.GetSettingKeys();
			}
			catch (KeyNotFoundException)
			{
				// Not found, return empty
				return Enumerable.Empty<string>();
			}
			catch (Exception e)
			{
				_deboutObject.WriteException("GetImmediateVoucherRewardIds", e);
				throw;
			}
		}

		/// <summary>
		/// The card number is masked in the start log. The three texts are logged at level 2 before
		/// being handed to the loyalty helper; failures are logged, not rethrown.
		/// </summary>
		private void SetLoyaltyPrintText(int TermId, int EmployeeId, int CheckId, string CardNumber,
			String CheckText, string GuestText, string VouchersToPrint)
		{
			_deboutObject.WriteFunctionStart(
				2, "SetLoyaltyPrintText",
				TermId, EmployeeId, CheckId,
				Utils.MaskCardTrack(CardNumber));
			try
			{
				_deboutObject.Write(2, "Check Text:");
				_deboutObject.Write(2, "{0}", CheckText);

				_deboutObject.Write(2, "Guest Text:");
				_deboutObject.Write(2, "{0}", GuestText);

				_deboutObject.Write(2, "Voucher Text:");
				_deboutObject.Write(2, "{0}", VouchersToPrint);
				
				_loyaltyHelperObj.SetLoyaltyPrintText(
					TermId, EmployeeId, CheckId,
					CardNumber, CheckText, GuestText,
					VouchersToPrint
					);
			}
			catch (System.Runtime.InteropServices.COMException Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write( LogSeverityLevel.Error, "SetLoyaltyPrintText Error -> " + LastErrorMessage);
			}
			catch (Exception Error)
			{
				_deboutObject.WriteException("SetLoyaltyPrintText ", Error);
			}
			finally
			{
				_deboutObject.WriteFunctionEnd(2, "SetLoyaltyPrintText");
			}
		}

		/// <summary>
		/// Returns false when the query throws, so a failure reads as quick service in
		/// RefreshCheck.
		/// </summary>
		public bool isThisTableService()
		{
			bool returnVal = false;

			try
			{
				returnVal = _fenviviaFuncsObj.IsTableService();
			}
			catch (System.Runtime.InteropServices.COMException e)
			{
				COMErrorCodeClass.ParseHResult(e, ref LastErrorMessage);
				_deboutObject.Write( LogSeverityLevel.Error, "isThisTableService Error -> " + LastErrorMessage);
			}
			catch (Exception e)
			{
				_deboutObject.WriteException("isThisTableService ", e);
			}
			return returnVal;
		}

		//Calls LogOut function in _fenviviaFuncsObj to logout user
		public void Logout()
		{
			try
			{
				_deboutObject.Write("--------- Form LogOut ------------ ");
				_fenviviaFuncsObj.LogOut(AtgSettings.Instance.TermNum);
			}
			catch (Exception e)
			{
				_deboutObject.Write("Could not log out user on local terminal");
				_deboutObject.WriteException("Logout", e);
			}
		}

		/// <summary>
		/// The card number is masked in logs, and the returned count is logged in the finally block
		/// on every path.
		/// </summary>
		public int GetAssignmentCount(string cardNumber, bool dontCountDeletedMembers)
		{
            _deboutObject.WriteFunctionStart("GetAssignmentCount", Utils.MaskCardTrack(cardNumber), dontCountDeletedMembers);

			int rval = 0;

			try
			{
				if (_loyaltyHelper2Obj != null)
				{
					// dontCountDeletedMembers is passed as 1 or 0. 0 is returned when
					// SybeDorLoyaltyHelper2 is missing or the call fails.
					rval = _loyaltyHelper2Obj.GetNumberOfVisitsForCard(cardNumber, dontCountDeletedMembers ? 1 : 0);
				}
				else
				{
					_deboutObject.Write(LogSeverityLevel.Error, "Could not get the assignment count, missing interface SybeDorLoyaltyHelper2");
					rval = 0;
				}
			}
			catch (System.Runtime.InteropServices.COMException Error)
			{
				COMErrorCodeClass.ParseHResult(Error, ref LastErrorMessage);
				_deboutObject.Write(LogSeverityLevel.Error, "GetAssignmentCount Error -> " + LastErrorMessage);
			}
			catch (Exception e)
			{
				_deboutObject.WriteException("GetAssignmentCount ", e);
			}
			finally
			{
				_deboutObject.WriteFunctionReturning("GetAssignmentCount", rval);
			}
			return rval;
		}
		#endregion

		#region Alohaversion 20
		/// <summary>
		/// Returns TABLE_ID of the check. A missing check or a failed read is logged and rethrown
		/// to the caller.
		/// </summary>
		public int GetTableIdForCheckId(int checkId)
		{
			_deboutObject.WriteFunctionStart("GetTableIdForCheckId", checkId);
			try
			{
				FenviviaObject pCheck = GetAlohaCheck(checkId);

				int tableId = pCheck.GetLongVal("TABLE_ID");

				return _deboutObject.WriteFunctionReturning("GetTableIdForCheckId", tableId);
			}
			catch (Exception e)
			{
				_deboutObject.WriteException("GetTableIdForCheckId", e);
				throw;
			}
		}

		/// <summary>
		/// Reads the table's QUEUE attribute as a string and parses it with int.Parse. A
		/// non-numeric or empty value throws a FormatException, which is logged and rethrown.
		/// </summary>
		public int GetQueueIdForCheckId(int checkId)
		{
			_deboutObject.WriteFunctionStart("GetQueueIdForCheckId", checkId);
			try
			{
				var tableId = GetTableIdForCheckId(checkId);
				var queueId = _fenviviaFuncsObj.GetObjectAttribute((int)COMEnums.COMTABLE_ENUM, tableId, "QUEUE");

				int result = int.Parse(queueId);
				return _deboutObject.WriteFunctionReturning("GetQueueIdForCheckId", result);
			}
			catch (Exception e)
			{
				_deboutObject.WriteException("GetQueueIdForCheckId", e);
				throw;
			}
		}

		#region Gift Cards
		/// <summary>
		/// When the connector is ready and not in table service, the result is 0 at once. Otherwise
		/// it sums AMOUNT over payments whose tender has DisableLoyalty, capped at the check
		/// subtotal. Example: 30 + 15 = 45 against a subtotal of 40 gives 40.
		/// </summary>
		public double GetGiftCardTenderAmount(int checkId)
		{
			_deboutObject.WriteFunctionStart("GetGiftCardTenderAmount", Utils.GetHumanReadableId(checkId));

			double tenderAmount = 0.0;

			if (AtgConnector != null && AtgConnector.IsReady)
            {
                if (!AtgConnector.AlohaEntities.IsTableService)
                {
                    return tenderAmount;
                }
            }
			
			try
			{
				int count = 0;

				try
				{
					_deboutObject.Write(4, "Get Check Object");
					var check = GetAlohaCheck(checkId);
					_deboutObject.Write(4, "Found Check Object");

					var paymentsEnum = check.GetEnum((int)COMEnums.COMCHECK_TENDERS);
					_deboutObject.Write(4, "Found Payments FenviviaEnum with {0} elements", paymentsEnum.Count);

					foreach (FenviviaObject payment in paymentsEnum)
					{
						count++;

						_deboutObject.Write(4, "Checking Payment {0}", count);

						var fenviviaTender = payment.GetLongVal("TENDER_ID");
						_deboutObject.Write(3, "Found Tender Id {0}", fenviviaTender);

						var tender = FindTender(fenviviaTender);

						_deboutObject.Write(4, "Found Tender Object");

						if (tender.DisableLoyalty)
						{
							_deboutObject.Write(4, "Getting Payment Amount");
							var amount = payment.GetDoubleVal("AMOUNT");
							_deboutObject.Write(2, "Found Tender with Disable Loyalty true, amount: {0}", amount);
							tenderAmount += amount;
						}
						else
						{
							_deboutObject.Write(2, "Tender is not disable loyalty");
						}
					}
				}
				catch (System.Runtime.InteropServices.COMException)
				{
				}

				_deboutObject.Write(2, "Processed {0} payments", count);

				double checkTotal = 0;
				GetTotal(checkId, ref checkTotal);
				if (tenderAmount > checkTotal)
				{
					_deboutObject.Write(2, "Updating return value based on check total: {0}", checkTotal);
					tenderAmount = checkTotal;
				}
				else
				{
					_deboutObject.Write(3, "Check total was not greater than gift card amount");
				}
			}
			catch (Exception e)
			{
				_deboutObject.WriteException("GetGiftCardTenderAmount", e);
				tenderAmount = 0.0;
			}
			finally
			{
				_deboutObject.WriteFunctionReturning("GetGiftCardTenderAmount", tenderAmount);
			}
			return tenderAmount;
		}

		/// <summary>
		/// DisableLoyalty is true for any non-zero DISLOYALTY. A duplicate ID makes Add throw; the
		/// catch logs it and the partial dictionary is returned.
		/// </summary>
		private Dictionary<int, Tender> LoadTenders()
		{
			_deboutObject.Write(2, "Calling LoadTenders()");
			var data = new Dictionary<int, Tender>();
			try
			{
				FenviviaEnum TenderEnum = _fenviviaDepotObj.GetEnum((int)COMEnums.COMTENDER_ENUM);

				foreach (FenviviaObject tender in TenderEnum)
				{
					var atgTender = new Tender()
					{
						Id = tender.GetLongVal("ID"),
						DisableLoyalty = !(0 == tender.GetBoolVal("DISLOYALTY")),
					};
					data.Add(atgTender.Id, atgTender);
				}
			}
			catch (Exception e)
			{
				_deboutObject.WriteException("AlohaFOHObject.LoadTenders", e);
			}
			
			return data;
		}

		/// <summary>
		/// Loaded once and kept for the object's lifetime, even when LoadTenders returned a partial
		/// or empty dictionary.
		/// </summary>
		public Dictionary<int, Tender> GetTenders()
		{
			return this._tfCache ?? (this._tfCache = LoadTenders());
		}

		/// <summary>
		/// Returns the cached tender, or null when the ID is not among the tenders loaded.
		/// </summary>
		public Tender FindTender(int tenderId)
		{
			if (GetTenders().ContainsKey(tenderId))
			{
                return _tfCache[tenderId];
			}
			else
				return null;
		}

		public void SetStoreConfiguration(int termId)
		{
			try
			{
				var efreqIni = AtgSettings.Instance.EfreqIniSettings;
			
				// Nothing is sent without SybeDorLoyaltyHelper5 or the eFreq ini settings.
				if (_loyaltyHelper5Obj == null)
				{
					_deboutObject.Write(TelteBex.LogSeverityLevel.Info, "SetStoreConfiguration: SybeDorLoyaltyHelper5 is missing.");
					return;
				}
			
				if (efreqIni == null)
				{
					_deboutObject.Write(TelteBex.LogSeverityLevel.Info, "SetStoreConfiguration: EfreqIniSettings is currently unvailable.");
					return;
				}
				
				// Each ini value key becomes one pair with an empty guid, its key, and its string
				// value (defaulting to empty). The attributes are sent only when at least one pair
				// exists.
				var properties = new List<IKeyValuePair>();
				var valueKeys = efreqIni.GetValueKeys();
				foreach (var key in valueKeys)
				{
					var kvPair = new IKeyValuePair();
					kvPair.m_Guid = string.Empty;
					kvPair.m_Key = key;
					kvPair.m_Value = efreqIni.GetStringValue(key, string.Empty);
					properties.Add(kvPair);
				}

				if (properties.Count > 0)
				{
					var loyaltyStoreAttributes = properties.ToArray();
					_loyaltyHelper5Obj.SetLoyaltyStoreAttributes(termId, ref loyaltyStoreAttributes);
					_deboutObject.Write(TelteBex.LogSeverityLevel.Trace, "Loyalty Store Attributes updated.");
				}
			}
			catch (System.Runtime.InteropServices.COMException e)
			{
				COMErrorCodeClass.ParseHResult(e, ref LastErrorMessage);
				_deboutObject.Write( LogSeverityLevel.Error, "SetStoreConfiguration Error -> " + LastErrorMessage);
			}
			catch (Exception e)
			{
				_deboutObject.WriteException("SetStoreConfiguration", e);
			}
		}

		/// <summary>
		/// hasAccessLevel stays false unless the connector is ready, employee ops come back with a
		/// non-negative code, and the ops report access. The returned AtgResult is
		/// default-constructed unless an exception occurs, in which case it wraps that exception.
		/// </summary>
		public AtgResult HasAccessLevelForFunction(int termId, int employee, ManagerFunctionTypes function, out bool hasAccessLevel)
		{
			AtgResult retVal = new AtgResult();
			hasAccessLevel = false;

			_deboutObject.WriteFunctionStart("HasAccessLevelForFunction", function);
			try
			{
				if (AtgConnector != null && AtgConnector.IsReady)
				{
					var emp = AtgConnector.AlohaEntities.FindEmployee(employee);
					IEmployeeOps employeeOps = null;
					
					var result = this.AtgConnector.AlohaEntities.FindTerminalOps(termId).GetEmployeeOps(emp, out employeeOps);
					if (result.Code >= 0 && employeeOps != null)
					{
						employeeOps.HasAccessLevelForFunction(function, out hasAccessLevel);
					}
				}
			}
			catch (Exception Error)
			{
				_deboutObject.WriteException("HasAccessLevelForFunction", Error);
				retVal = new AtgResult(Error);
			}

            return _deboutObject.WriteFunctionReturning("HasAccessLevelForFunction", retVal);
		}


		#endregion
		
		/// <summary>
		/// Returns 0 when the read throws; the failure is logged when bLog is true. The string,
		/// bool and double helpers below follow the same pattern with an empty string, false and 0.
		/// </summary>
		private int GetLongValFromFenvivia(FenviviaObject comp, string p)
		{
			return GetLongValFromFenvivia(comp, p, true);
		}

		private int GetLongValFromFenvivia(FenviviaObject fenviviaObj, string key, bool bLog)
		{
			try
			{
				return fenviviaObj.GetLongVal(key);
			}
			catch (Exception e)
			{
				if (bLog)
				{
					_deboutObject.Write("Error getting value for key: {0}", key);
					_deboutObject.WriteException("FenviviaDepotConnection.GetLongVal", e);
				}
			}
			return 0;
		}

		private string GetStringValFromFenvivia(FenviviaObject comp, string p)
		{
			return GetStringValFromFenvivia(comp, p, true);
		}

		private string GetStringValFromFenvivia(FenviviaObject fenviviaObj, string key, bool bLog)
		{
			try
			{
				return fenviviaObj.GetStringVal(key);
			}
			catch (Exception e)
			{
				if (bLog)
				{
					_deboutObject.Write("Error getting value for key: {0}", key);
					_deboutObject.WriteException("FenviviaDepotConnection.GetStringVal", e);
				}
			}
			return string.Empty;
		}

		private bool GetBoolValFromFenvivia(FenviviaObject comp, string p)
		{
			return GetBoolValFromFenvivia(comp, p, true);
		}

		/// <summary>
		/// A flag counts as true only when GetBoolVal returns exactly 1; any other value is false.
		/// </summary>
		private bool GetBoolValFromFenvivia(FenviviaObject fenviviaObj, string key, bool bLog)
		{
			try
			{
				return fenviviaObj.GetBoolVal(key) == 1;
			}
			catch (Exception e)
			{
				if (bLog)
				{
					_deboutObject.Write("Error getting value for key: {0}", key);
					_deboutObject.WriteException("FenviviaDepotConnection.GetBoolVal", e);
				}
			}
			return false;
		}

		private double GetDoubleValFromFenvivia(FenviviaObject comp, string p)
		{
			return GetDoubleValFromFenvivia(comp, p, true);
		}

		private double GetDoubleValFromFenvivia(FenviviaObject fenviviaObj, string key, bool bLog)
		{
			try
			{
				return fenviviaObj.GetDoubleVal(key);
			}
			catch (Exception e)
			{
				if (bLog)
				{
					_deboutObject.Write("Error getting value for key: {0}", key);
					_deboutObject.WriteException("FenviviaDepotConnection.GetDoubleVal", e);
				}
			}
			return 0;
		}
		#region Misc Methods
		/// <summary>
		/// Has no catch; the message loaders below rely on their own try blocks.
		/// </summary>
		public FenviviaEnum GetFenviviaEnum(COMEnums enumVal)
		{
			FenviviaEnum pEnum = _fenviviaDepotObj.GetEnum((int)enumVal);
			return pEnum;
		}

		/// <summary>
		/// Maps each user message to ten lines from MESSAGE01 to MESSAGE10 plus the POLE flag (1
		/// means true). The result is null on any exception, whereas an empty enum gives an empty
		/// list.
		/// </summary>
		public List<MainScreenMessage> LoadMainScreenUserMessage()
		{
			try
			{
				List<MainScreenMessage> rval = new List<MainScreenMessage>();
				FenviviaEnum pEnum = GetFenviviaEnum(COMEnums.COMUSERMSG_ENUM);
				foreach (FenviviaObject pFenvivia in pEnum)
				{
					MainScreenMessage msg = new MainScreenMessage();
					msg.Id = pFenvivia.GetLongVal("ID");
					msg.MessageLines = new string[10];

					msg.MessageLines[0] = pFenvivia.GetStringVal("MESSAGE01");
					msg.MessageLines[1] = pFenvivia.GetStringVal("MESSAGE02");
					msg.MessageLines[2] = pFenvivia.GetStringVal("MESSAGE03");
					msg.MessageLines[3] = pFenvivia.GetStringVal("MESSAGE04");
					msg.MessageLines[4] = pFenvivia.GetStringVal("MESSAGE05");
					msg.MessageLines[5] = pFenvivia.GetStringVal("MESSAGE06");
					msg.MessageLines[6] = pFenvivia.GetStringVal("MESSAGE07");
					msg.MessageLines[7] = pFenvivia.GetStringVal("MESSAGE08");
					msg.MessageLines[8] = pFenvivia.GetStringVal("MESSAGE09");
					msg.MessageLines[9] = pFenvivia.GetStringVal("MESSAGE10");
					msg.DisplayOnPole = pFenvivia.GetBoolVal("POLE") == 1;

					rval.Add(msg);
				}

				return rval;
			}
			catch (Exception ex)
			{
				_deboutObject.Write(LogSeverityLevel.Error, "LoadMainScreenUserMessage exception - {0}",
					new object[] { ex.Message });
			}
			return null;
		}

		/// <summary>
		/// Five text lines plus the employee and job code IDs per clock-in message. The result is
		/// null on any exception.
		/// </summary>
		public List<ClockInMessage> LoadClockInMessage()
		{
			try
			{
				List<ClockInMessage> rval = new List<ClockInMessage>();
				FenviviaEnum pEnum = GetFenviviaEnum(COMEnums.COMCLOCKIN_ENUM);
				foreach (FenviviaObject pFenvivia in pEnum)
				{
					ClockInMessage msg = new ClockInMessage();
					msg.Id = pFenvivia.GetLongVal("ID");
					msg.TextLines = new string[5];
					msg.TextLines[0] = pFenvivia.GetStringVal("LINE1");
					msg.TextLines[1] = pFenvivia.GetStringVal("LINE2");
					msg.TextLines[2] = pFenvivia.GetStringVal("LINE3");
					msg.TextLines[3] = pFenvivia.GetStringVal("LINE4");
					msg.TextLines[4] = pFenvivia.GetStringVal("LINE5");
					msg.EmployeeId = pFenvivia.GetLongVal("EMPLOYEE");
					msg.JobCodeId = pFenvivia.GetLongVal("JOBCODE");

					rval.Add(msg);
				}
				return rval;
			}
			catch (Exception ex)
			{
				_deboutObject.Write(LogSeverityLevel.Error, "LoadClockInMessage exception - {0}",
					new object[] { ex.Message });
			}
			return null;
		}

		/// <summary>
		/// TitleLines is allocated with two slots that stay null. MessageLines has six slots, of
		/// which only the first five are filled from MESSAGE1 to MESSAGE5. The result is null on
		/// any exception.
		/// </summary>
		public List<GuestCheckMessage> LoadGuestCheckMessage()
		{
			try
			{
				List<GuestCheckMessage> rval = new List<GuestCheckMessage>();
				FenviviaEnum pEnum = GetFenviviaEnum(COMEnums.COMGUESTMSGS_ENUM);
				foreach (FenviviaObject pFenvivia in pEnum)
				{
					GuestCheckMessage msg = new GuestCheckMessage();
					msg.Id = pFenvivia.GetLongVal("ID");
					msg.TitleLines = new string[2];
					msg.MessageLines = new string[6];
					msg.MessageLines[0] = pFenvivia.GetStringVal("MESSAGE1");
					msg.MessageLines[1] = pFenvivia.GetStringVal("MESSAGE2");
					msg.MessageLines[2] = pFenvivia.GetStringVal("MESSAGE3");
					msg.MessageLines[3] = pFenvivia.GetStringVal("MESSAGE4");
					msg.MessageLines[4] = pFenvivia.GetStringVal("MESSAGE5");
					msg.Name = pFenvivia.GetStringVal("NAME");

					rval.Add(msg);
				}
				return rval;
			}
			catch (Exception ex)
			{
				_deboutObject.Write(LogSeverityLevel.Error, "LoadGuestCheckMessage exception - {0}",
					new object[] { ex.Message });
			}
			return null;
		}

		/// <summary>
		/// The ID comes from MSGID, with five text lines and NAME as the description.
		/// LoadWaiveBreakMessage below reads its enum with the same layout. The result is null on
		/// any exception.
		/// </summary>
		public List<BreakReminderMessage> LoadBreakReminderMessage()
		{
			try
			{
				List<BreakReminderMessage> rval = new List<BreakReminderMessage>();
				FenviviaEnum pEnum = GetFenviviaEnum(COMEnums.COMBRKREMIND_ENUM);
				foreach (FenviviaObject pFenvivia in pEnum)
				{
					BreakReminderMessage msg = new BreakReminderMessage();
					msg.Id = pFenvivia.GetLongVal("MSGID");
					msg.Description = pFenvivia.GetStringVal("NAME");
					msg.TextLines = new string[5];
					msg.TextLines[0] = pFenvivia.GetStringVal("LINE1");
					msg.TextLines[1] = pFenvivia.GetStringVal("LINE2");
					msg.TextLines[2] = pFenvivia.GetStringVal("LINE3");
					msg.TextLines[3] = pFenvivia.GetStringVal("LINE4");
					msg.TextLines[4] = pFenvivia.GetStringVal("LINE5");

					rval.Add(msg);
				}
				return rval;
			}
			catch (Exception ex)
			{
				_deboutObject.Write(LogSeverityLevel.Error, "LoadBreakReminderMessage exception - {0}",
					new object[] { ex.Message });
			}
			return null;
		}

		public List<WaiveBreakMessage> LoadWaiveBreakMessage()
		{
			try
			{
				List<WaiveBreakMessage> rval = new List<WaiveBreakMessage>();
				FenviviaEnum pEnum = GetFenviviaEnum(COMEnums.COMWVBRK_ENUM);
				foreach (FenviviaObject pFenvivia in pEnum)
				{
					WaiveBreakMessage msg = new WaiveBreakMessage();
					msg.Id = pFenvivia.GetLongVal("MSGID");
					msg.Description = pFenvivia.GetStringVal("NAME");
					msg.TextLines = new string[5];
					msg.TextLines[0] = pFenvivia.GetStringVal("LINE1");
					msg.TextLines[1] = pFenvivia.GetStringVal("LINE2");
					msg.TextLines[2] = pFenvivia.GetStringVal("LINE3");
					msg.TextLines[3] = pFenvivia.GetStringVal("LINE4");
					msg.TextLines[4] = pFenvivia.GetStringVal("LINE5");

					rval.Add(msg);
				}
				return rval;
			}
			catch (Exception ex)
			{
				_deboutObject.Write(LogSeverityLevel.Error, "LoadWaiveBreakMessage exception - {0}",
					new object[] { ex.Message });
			}
			return null;
		}


		//Calls GetLoyaltyInfoFromCheck in CachedLoyaltyInfo and from the result sets properties
		//like AssignmentId, Redeem, Offline, ManagerManualEntry, ManagerMaxUse and ManagerSeriesUse
		public void UpdateTransactionDataFromCache(int checkId, ref eFreqTransactionData transactionData, int termId)
		{
			if (transactionData == null)
			{
				return;
			}

			var loyaltyData = CachedLoyalty.GetLoyaltyInfoFromCheck(checkId, transactionData.CardNumber, termId);

			if (loyaltyData == null)
				return;

			if (loyaltyData.AssignmentId > transactionData.AssignmentID)
				transactionData.AssignmentID = loyaltyData.AssignmentId;
			transactionData.Redeem = loyaltyData.Redeem;
			transactionData.IsOfflineTransaction = loyaltyData.Offline;
			if (loyaltyData.ManagerManualEntry != 0)
				transactionData.ManagerOverrideForManualCardEntry = loyaltyData.ManagerManualEntry;
			if (loyaltyData.ManagerMaxUse != 0)
				transactionData.ManagerOverrideForMaxVisits = loyaltyData.ManagerMaxUse;
			if (loyaltyData.ManagerSeriesUse != 0)
				transactionData.ManagerOverrideForSeriesCardUse = loyaltyData.ManagerSeriesUse;
		}
		#endregion

		//Calls DeleteLoyaltyMemberFromCheck in _loyaltyHelper4Obj to remove the card from the check
		public void DeleteMemberFromCheck(int termId, int checkId, string cardNumber)
		{
			_deboutObject.WriteFunctionStart("DeleteMemberFromCheck", checkId, Utils.MaskCardTrack(cardNumber));

			LoyaltyMemberInfo[] toDelete = new LoyaltyMemberInfo[] { new LoyaltyMemberInfo { CardNumber = cardNumber, Name = string.Empty } };

			_deboutObject.Write("Preparing to call loyaltyHelper4.DeleteLoyaltyMemberFromCheck({0}, {1}, 1, ref toDelete)", termId, checkId);
			try
			{
				_loyaltyHelper4Obj.DeleteLoyaltyMemberFromCheck(termId, checkId, 1, ref toDelete);
			}
			catch (Exception ex)
			{
				_deboutObject.WriteException("DeleteCard", ex);
				throw;
			}


			_deboutObject.WriteFunctionEnd("DeleteCard");
		}

		//Reads the day part of the check from the Fenvivia Depot
		public int GetDayPartIdFromCheck(int checkId)
		{
			_deboutObject.WriteFunctionStart(3, "GetDayPartIdFromCheck", checkId);

			int rval = 0;

			try
			{
				FenviviaObject pCheck = GetAlohaCheck(checkId);

				if (pCheck != null)
				{
					rval = GetLongValFromFenvivia(pCheck, "PERIOD");
				}

			}
			catch (Exception e)
			{
				_deboutObject.WriteException("GetDayPartIdFromCheck", e);
				rval = 0;
			}

			return _deboutObject.WriteFunctionReturning(3, "GetDayPartIdFromCheck", rval);
		}

		//Calls GetCheckObject in _AlohaBusinessObjectsInterface to get the revenue center
		public int GetRevenueCenter(int termId, int checkId)
		{
			_deboutObject.WriteFunctionStart(2, "GetRevenueCenter", termId, checkId);

			int rval = 0;

			try
			{
				FENVIVIA.CheckObject[] checkObject = _AlohaBusinessObjectsInterface.GetCheckObject(termId, checkId);
				rval = checkObject[0].RevenueId;
			}
			catch (Exception e)
			{
				_deboutObject.WriteException("GetRevenueCenter", e);
			}

			return _deboutObject.WriteFunctionReturning(3, "GetRevenueCenter", rval);
		}
		#endregion

		/// <summary>
		/// Walks every employee, each employee's shifts, and each shift's open-check enum, keeping
		/// checks whose CLOSED reads 0. An exception stops the walk, and the checks found so far
		/// are returned.
		/// </summary>
		public IEnumerable<FenviviaObject> GetOpenChecks()
		{
			_deboutObject.WriteFunctionStart(4, "GetOpenChecks called");
			List<FenviviaObject> checks = new List<FenviviaObject>();
			try
			{
				var employees = this.GetAllEmployees();
				foreach (var employee in employees)
				{
					var employeeShifts = GetChildObjects(employee, COMEnums.COMEMPLOYEE_SHIFT_ENUM);
					foreach (var shift in employeeShifts)
					{
						var shiftChecks = GetChildObjects(shift, COMEnums.COMEMPLOYEE_OPENCHECK_ENUM);
						foreach (var check in shiftChecks)
						{
							if (check.GetBoolVal("CLOSED") == 0)
							{
								checks.Add(check);
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				_deboutObject.WriteException("GetOpenChecks", e);
			}
			finally
			{
				_deboutObject.Write(4, "Found {0} open checks", checks.Count);
				_deboutObject.WriteFunctionReturning(4, "GetOpenChecks", checks);
			}
			return checks;
		}

		/// <summary>
		/// Collects employees with First/Next until null. Any exception silently ends the walk and
		/// keeps those already added.
		/// </summary>
		private IEnumerable<FenviviaObject> GetAllEmployees()
		{
			var result = new List<FenviviaObject>();
			_deboutObject.WriteFunctionStart(5, "GetAllEmployees");
			try
			{
				var employeesEnum = _fenviviaDepotObj.GetEnum((int) COMEnums.COMEMPLOYEE_ENUM);
				var entry = employeesEnum.First();
				while (entry != null)
				{
					result.Add(entry);
					entry = employeesEnum.Next();
				}
			}
			catch (Exception)
			{
			}

			_deboutObject.Write(5, "Found {0} employees", result.Count);

			return _deboutObject.WriteFunctionReturning(5, "GetAllEmployees", result);
		}
		
		/// <summary>
		/// Same First/Next collection over the parent's child enum, with failures swallowed and a
		/// partial list returned.
		/// </summary>
		private IEnumerable<FenviviaObject> GetChildObjects(IFenviviaObject iParentObj, COMEnums e)
		{
			_deboutObject.WriteFunctionStart(5, "GetChildObjects", iParentObj, e);
			var result = new List<FenviviaObject>();
			try
			{
				var enumObj = iParentObj.GetEnum((int)e);
				var entry = enumObj.First();	
				while (entry != null)
				{
					result.Add(entry);
					entry = enumObj.Next();
				}
			}
			catch (Exception)
			{
			}

			_deboutObject.Write(5, "Found {0} child objects", result.Count);

			return _deboutObject.WriteFunctionReturning(5, "GetChildObjects", result);
		}

		/// <summary>
		/// Caches the ID of the first employee in the depot enum and reads it again whenever the
		/// stored value is 0 or below. A failure stores and returns 0.
		/// </summary>
		public int GetExistingEmployeeId()
		{
			try
			{
				if (_storedemployeeId <= 0)
				{
					//this is just used so we don't have to log in a new employee
					//we really don't care whos id it is we just need something that will currently work on the pos system
					var emp = _fenviviaDepotObj.GetEnum((int)COMEnums.COMEMPLOYEE_ENUM).First();
					_storedemployeeId = emp.GetLongVal("ID");
				}
			}
			catch (Exception e)
			{
				_deboutObject.WriteException("GetExistingEmployeeId", e);
				_storedemployeeId = 0;
			}
			return _storedemployeeId;
		}

		/// <summary>
		/// Pairs a check id with its depot object so IsDiscountedByCompOrPromo can pass one value
		/// to the comp and promo readers, which log the id.
		/// </summary>
		private class CheckHolder
		{
			private FenviviaObject _check;

			public FenviviaObject GetCheck()
			{
				return _check;
			}

			public void SetCheck(FenviviaObject check)
			{
				_check = check;
			}

			public int Id { get; set; }
		}
	}
}
