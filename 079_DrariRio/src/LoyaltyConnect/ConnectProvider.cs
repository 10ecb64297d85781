using System;
using TelteBex;
using AtgConnect;
using AtgConnect.Serialization;
using Aloha;
using RalreTia.POS.UI;
using DrariRio;
using ConnectExceptions;
using ConnectStateExceptions;
using EmployeeExceptions;


namespace LoyaltyConnect
{
	internal class ConnectProvider : SybeDorConnectProvider
	{
		#region fields
		private static string InterceptAlohaDiscountsLicenseKey = "LICENSE_KEY_PLACEHOLDER";
		private object _lockObject;
		private bool _hasReadyStateChanged;
		private ILogWriter mLogWriter;
		private int mTerminalNumber;
		#endregion fields
		#region events

		public event ReadyStateChangedDel ReadyStateChanged;

		#endregion
		#region properties

		public GetCompSerialNumberValid ValidateComp { private get; set; }

		public IAlohaEntities AlohaEntities { get; private set; }

		public ITerminalOps LocalTerminal { get; private set; }

		public IPeripheralInterceptorContainer PeripheralInterceptors { get; private set; }

		public bool IsReady { get; private set; }

		public int CurrentlyLoggedInEmployeeId { get; set; }

		/// <summary>
		/// Returns if the terminal is in table service mode.
		/// </summary>
		public bool IsTableService
		{
			get
			{
				EnsureReady();
				return AlohaEntities.IsTableService;
			}
		}
		#endregion properties
		#region methods

		/// <summary>
		/// Stores the terminal number and the log writer.
		/// </summary>
		/// <param name="ATG_TERMINAL_NUMBER">The number of the local terminal.</param>
		/// <param name="logWriter">The log writer.</param>
		public ConnectProvider(int ATG_TERMINAL_NUMBER, ILogWriter logWriter)
		{
			_lockObject = new object();

			if (logWriter == null)
				throw new ArgumentNullException("logWriter");

			// Store a reference to the LogWriter object passed in from SI
			mLogWriter = logWriter;

			// Store provided info for locating the CAL
			mTerminalNumber = ATG_TERMINAL_NUMBER;

			// Initialize the delegate used to validate serial number of comps
			ValidateComp = Comp_GetSerialNumberForCustomServiceHandler;
		}

		/// <summary>
		/// Initializes the ATG Connect interface. Call this method only once,
		/// at application initialization time (or lazily).
		/// </summary>
		public void Initialize ()
		{
			mLogWriter.WriteFunctionStart("AtgConnectProvider.Initialize");
			try
			{
				this.AlohaEntities = AlohaEntitiesFactory.GetAlohaEntities ();

				// It is possible that the CAL "ready" state could have changed from not ready to ready
				// between the time when the out of process object was created and when the event hander
				// above was added. Therefore even though it is unusual to call methods out of process
				// during appliation initialization, it is necessary to do this check.
				this.AlohaEntities.ReadyStateChanged += AlohaEntities_ReadyStateChanged;
				// Both handlers stay subscribed; the second only registers the discount
				// interceptor once.
				this.AlohaEntities.ReadyStateChanged += OnAlohaEntitiesReadyStateChanged;
				// If the entities were already ready before the handlers were attached, no event
				// will arrive, so the ready path is run by hand here.
				if (this.AlohaEntities.IsReady)
				{
					AlohaEntities_ReadyStateChanged(new ReadyStateChangedArgs(true, string.Empty));
					OnAlohaEntitiesReadyStateChanged(new ReadyStateChangedArgs(true, string.Empty));
				}
			}
			catch (Exception ex)
			{
				// Failures are logged and swallowed, so the provider stays not ready rather than
				// stopping startup.
				mLogWriter.WriteException("AtgConnectProvider.Initialize", ex, "Initialize", 104);
			}
			mLogWriter.WriteFunctionEnd("AtgConnectProvider.Initialize");
		}

		/// <summary>
		/// Registers the discount interceptor the first time the ready state changes.
		/// </summary>
		/// <param name="args"></param>
		void OnAlohaEntitiesReadyStateChanged (ReadyStateChangedArgs args)
		{
			lock (_lockObject) {
				if (!_hasReadyStateChanged) {
					_hasReadyStateChanged = true;
				}
				else {
					return;
				}
			}
			// Runs at most once; the lock above makes only the first ready-state notification
			// pass, even if two arrive together.
			var interceptor = ComUtils.GetLicensedComObject<AlohaFOHLib.InterceptAlohaDiscounts,AlohaFOHLib.InterceptAlohaDiscountsClass>(InterceptAlohaDiscountsLicenseKey);
		
			// The interceptor routes serial number checks through Comp_GetSerialNumberHandler, so
			// a later assignment to ValidateComp still takes effect.
			var interceptAlohaDiscounts = new InterceptCompPromo(AlohaEntities.CompTypes, AlohaEntities.PromoTypes, mLogWriter, Comp_GetSerialNumberHandler);
			interceptor.RegisterAlohaDiscountInterceptor(interceptAlohaDiscounts);
			// Unsubscribing after registration stops further notifications; the flag above still
			// guards a call already in flight.
			AlohaEntities.ReadyStateChanged -= OnAlohaEntitiesReadyStateChanged;
		}

		/// <summary>
		/// Prints a piece of raw XML to a printer.
		/// </summary>
		/// <param name="xml"></param>
		public void PrintXML (string xml)
		{
			EnsureReady ();
			EnsureLocalTerminal ();
			var result= this.LocalTerminal.PrintXMLString(xml);
			
			ThrowIfFailed(result);
		}

		public int GetCurrentCheckId ()
		{
			EnsureReady ();
			return this.AlohaEntities.GetCurrentCheckId ();
		}

		public CheckData GetCheckData (int checkId)
		{
			try
			{
				AlohaData alohaData = AlohaEntitiesFactory.GetAlohaData();
				// The query asks for check attributes and loyalty members with their card info in
				// one fetch.
				var checkBytes = alohaData.GetObjectById("Check[ObjectAttribute, .loyalty_members[.card_info]]", checkId );
				var check = Aloha.CheckDto.Deserialize(checkBytes);
				// A check without a member list yields empty CheckData, the same as a read
				// failure.
				if (check != null && check.LoyaltyMembers != null)
				{
					return new CheckData(check.LoyaltyMembers, check.Attributes );
				}
			}
			catch (Exception ex)
			{
				mLogWriter.WriteException("GetLoyaltyMembersOnCheck", ex, "GetCheckData", 167);
			}
			// Never returns null: any failure or missing data gives an empty CheckData.
			return new CheckData();
		}

		public void RefreshCheck (int checkId)
		{
			EnsureReady ();
			EnsureLocalTerminal();
			// Initialised to null so the finally block closes the ops only if they were actually
			// obtained.
			ICheckOps checkOps = null;
			try
			{
				var result= this.LocalTerminal.GetCheckOps(checkId, out checkOps);
				ThrowIfFailed(result);

				checkOps.RefreshCheckDisplay ();
			}
			finally
			{
				if (checkOps != null)
				{
					LocalTerminal.CloseCheckOps (checkOps);
				}
			}
		}

		public bool HasEmployeeAccessLevel (int employeeId, ManagerFunctionTypes functionType)
		{
			EnsureReady ();
			EnsureLocalTerminal();

			// Ids of zero or below are treated as no employee and denied without a lookup.
			if (employeeId <= 0)
			{
				return false;
			}

			// An unknown employee gives false here instead of EmployeeNotFoundException.
			var employee = this.GetEmployee(employeeId, false);
			return employee != null && this.HasEmployeeAccessLevel(employee, functionType);
		}

		/// <summary>
		/// Creates an object that encapsulates display of and interaction with the
		/// FOH manager confirmation dialog.
		/// </summary>
		/// <returns></returns>
		public ManagerConfirmationDialog CreateManagerConfirmationDialog ()
		{
			EnsureReady ();
			EnsureLocalTerminal ();
			return new ManagerConfirmationDialog (this.LocalTerminal, this.mLogWriter);
		}

		public void ResetLogoutTimer ()
		{
			// No ready check here; a missing terminal or failure is only logged, so this never
			// throws to the caller.
			try
			{
				this.LocalTerminal.ResetLogoutTimer ();
			} catch (Exception ex)
			{
				mLogWriter.WriteException("ResetLogoutTimer", ex, "ResetLogoutTimer", 225);
			}
		}

		public void EnsureReady ()
		{
			if (!IsReady)
			{
				throw new NotReadyException ("AtgConnect is not ready");
			}
		}

		public void EnsureLocalTerminal ()
		{
			if (LocalTerminal == null)
			{
				var error = "Loyalty module could not access local terminal.\nTerminals have not been loaded properly by AtgConnect.";
				this.mLogWriter.Write (LogSeverityLevel.Error, "GetCheckOps: LocalTerminal == null. " + error);
				throw new ConnectException (error);
			}
		}

		public void ThrowIfFailed (AtgResult result)
		{
			if (AtgResult.Failed (result))
			{
				throw new ConnectException (result);
			}
		}

		void AlohaEntities_ReadyStateChanged (ReadyStateChangedArgs args)
		{
			// When this feature is allowed, ready-state changes are ignored entirely, so IsReady
			// stays false and LocalTerminal is never set.
			if(FeatureAndPerpetualLicenseProvider.IsFeatureAllowed("LoyltyModuleGen5"))
				return;

			try
			{
				LogAlohaEntities(args);

				// We have to actually change the ready state and compare it with old value to determine the notification has changed or not.
				bool readyStateChanged = (IsReady != args.NewState);
				IsReady = args.NewState;
				if (IsReady)
				{
					this.LocalTerminal = this.AlohaEntities.FindTerminalOps (mTerminalNumber);
					this.PeripheralInterceptors = AtgConnect.AlohaEntitiesFactory.GetPeripheralInterceptorContainer ();
					// With no local terminal the event is not forwarded, though IsReady is already
					// true; later calls fail in EnsureLocalTerminal.
					if (LocalTerminal == null)
					{
						mLogWriter.Write (LogSeverityLevel.Error, "EntitiesReadyStateChanged(): LocalTerminalOps is null, Terminal ID is " + mTerminalNumber);
						return;
					}
				}
				
				// Fire our event as if AtgConnect had done it.
				if (readyStateChanged && ReadyStateChanged != null)
				{
					ReadyStateChanged (args);
				}
			}
			catch (Exception ex)
			{
				mLogWriter.WriteException("EntitiesReadyStateChanged", ex, "EntitiesReadyStateChanged", 285);
			}
		}

		void LogAlohaEntities (ReadyStateChangedArgs args)
		{
			var extraLine = string.Empty;
			if (!string.IsNullOrEmpty(args.Line1))
			{
				extraLine = ", Line1 = " + args.Line1;
			}
			// Called before IsReady is updated, so this.IsReady logs the old state.
			this.mLogWriter.Write ("DrariRio: AtgConnect ReadyStateChanged: IsReady = {0}, OldState = {1}{2}", args.NewState, this.IsReady, extraLine);
		}

		Employee GetEmployee (int employeeId, bool throwIfNotFound = true)
		{
			var employee = this.AlohaEntities.FindEmployee (employeeId);
			if (employee == null && throwIfNotFound)
			{
				throw new EmployeeNotFoundException ("Employee", employeeId);
			}

			return employee;
		}

		bool HasEmployeeAccessLevel (Employee employee, ManagerFunctionTypes functionType)
		{
			IEmployeeOps employeeOps = null;
			try
			{
				// Employee ops must be closed on every path, including when a result check throws.
				var result = this.LocalTerminal.GetEmployeeOps (employee, out employeeOps);
				ThrowIfFailed (result);

				bool hasAccess;
				result = employeeOps.HasAccessLevelForFunction(functionType, out hasAccess);
				ThrowIfFailed(result);
				return hasAccess;
			}
			finally
			{
				if (employeeOps != null)
				{
					LocalTerminal.CloseEmployeeOps (employeeOps);
				}
			}
		}

		/// <summary>
		/// Updates a comp-related object. Typically only used for for storing
		/// results data on the object.
		/// </summary>
		/// <param name="objectType">The giftcard, check, item, qualifier, comp or promotion.</param>
		/// <param name="id">The unique id of the object.</param>
		/// <param name="name">The attribute name.</param>
		/// <param name="value">The attribute value.</param>
		/// <returns></returns>
		public bool SetObjectAttribute (StorageObject objectType, int id, string name, string value)
		{
			EnsureReady ();
			EnsureLocalTerminal ();

			var result = LocalTerminal.SetObjectAttribute (GetObjectType (objectType), id, name, value);
			return AtgResult.Succeeded (result);
		}

		static COMEnums GetObjectType (StorageObject storageClassId)
		{
			switch (storageClassId)
			{
				case StorageObject.Check:
					return COMEnums.INTERNAL_CHECKS;
				default:
					// Only checks are mapped; any other storage object throws.
					throw new NotSupportedException ("storageClassId");
			}
		}

		public void PrintToFenvivia (string xmlData)
		{
			// Unlike PrintXML, this skips the ready and terminal checks and ignores the result.
			LocalTerminal.PrintXMLString (xmlData);
		}

		public void SetDataOnCheck (int checkId, string name, string value)
		{
			LocalTerminal.SetObjectAttribute (COMEnums.INTERNAL_CHECKS, checkId, name, value);
		}

		/// <summary>
		/// Default do-nothing serial number validation function
		/// </summary>
		static int Comp_GetSerialNumberForCustomServiceHandler(CompType comp)
		{
			// Returns 0 for every comp; used until a real validator is assigned to ValidateComp.
			return 0;
		}

		/// <summary>
		/// For calling the core .dll serial number validation function
		/// </summary>
		/// <param name="comp"></param>
		/// <returns></returns>
		int Comp_GetSerialNumberHandler(CompType comp)
		{
			return ValidateComp(comp);
		}
		#endregion methods
	}
}
