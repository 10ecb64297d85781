/*
 * Tracks whether the Aloha entities are ready for one terminal id, and hands out disposable
 * holders for check, employee and table operations on that terminal. Initialize gets the entities
 * and the interceptor container from the factory, subscribes to ready-state changes, raises
 * BackOnline, and runs the ready handler at once if the entities are already ready. The ready
 * handler finds the local terminal ops and rebuilds the category-to-item lookup. It tells
 * ReadyStateChanged listeners only when the accepted state really changes. The holder factories
 * throw when the connection is not ready, the local terminal is missing, or the lookup fails.
 */
using System;
using System.Collections.Generic;
using TelteBex;
using AtgConnect;
using Aloha;
using Zallenix.Loyalty.Givex.Connect;
using CheckOps;
using ConnectionState;
using EmployeeOps;
using Exceptions;
using Promotions;
using StateExceptions;
using TableOps;

namespace Provider
{
	internal class AtgConnectProvider : IConnectionStatus
	{
		private ILogWriter logWriter;
		/// <summary>
		/// Terminal id used to find the local terminal ops on every ready event.
		/// </summary>
		private int tuid;
		#region AtgConnect Interface

		public event RemotingConnection<IAlohaEntities>.BackOnlineEventHandler BackOnline;
		public event ReadyStateChangedDel ReadyStateChanged;

		private IAlohaEntities alohaEntities;
		public IAlohaEntities GetAlohaEntities()
		{
			return alohaEntities;
		}

		private ITerminalOps localTerminalOps;
		public ITerminalOps GetLocalTerminalOps()
		{
			return localTerminalOps;
		}

		private IPeripheralInterceptorContainer peripheralInterceptorContainer;
		public IPeripheralInterceptorContainer GetPeripheralInterceptors()
		{
			return peripheralInterceptorContainer;
		}

		/// <summary>
		/// Maps a category id to the set of its item ids; the bool values are always true. It is
		/// replaced as a whole on each rebuild and is empty until the first successful ready event.
		/// </summary>
		private Dictionary<int, Dictionary<long, bool>> categoryItemDict;
		public Dictionary<int, Dictionary<long, bool>> GetCategoryItems()
		{
			return categoryItemDict;
		}

		private IWorkstation workstation;

		public IWorkstation GetWorkstation()
		{
			return workstation;
		}


		/// <summary>
		/// Last accepted ready state. It stays unchanged when a ready event arrives but the local
		/// terminal cannot be found.
		/// </summary>
		private bool isReady;
		public bool IsConnected()
		{
			return isReady;
		}

		#endregion

		/// <summary>
		/// True once Initialize has obtained the entities, whether or not they are ready yet.
		/// </summary>
		public bool IsOnline()
		{
			return (GetAlohaEntities() != null);
		}
		public AtgConnectProvider(int tuid , ILogWriter logWriter )
		{
			if (logWriter == null)
				throw new ArgumentNullException("logWriter");

			this.logWriter = logWriter;
			this.tuid = tuid;

			categoryItemDict = new Dictionary<int, Dictionary<long, bool>>();

			workstation = new CheckPromotionHandler(this, logWriter);
		}

		public void Initialize()
		{
			logWriter.WriteFunctionStart("AtgConnectProvider.Initialize");
			try
			{
				// Any failure in these steps is logged and swallowed, so callers see it only as
				// IsOnline or IsConnected staying false.
				alohaEntities = AlohaEntitiesFactory.GetAlohaEntities();
				GetAlohaEntities().ReadyStateChanged += EntitiesReadyStateChanged;
				peripheralInterceptorContainer = AlohaEntitiesFactory.GetPeripheralInterceptorContainer();

				if (BackOnline != null)
					BackOnline(this);

				// Calls the handler directly so that the terminal lookup and the listeners still
				// run when the entities are already ready at start.
				if (GetAlohaEntities().IsReady)
				{
					EntitiesReadyStateChanged(
						new ReadyStateChangedArgs(true, string.Empty));
				}
			}
			catch (Exception e)
			{
				logWriter.WriteException("AtgConnectProvider.Initialize", e);
			}
			logWriter.WriteFunctionEnd("AtgConnectProvider.Initialize");
		}
		private void EntitiesReadyStateChanged(ReadyStateChangedArgs args)
		{
			try
			{
				LogIsReady(args);

				// Captured before isReady is overwritten, so that transitions can be detected. For
				// example, false then true with the terminal found raises ReadyStateChanged, while
				// true then true only rebuilds the categories.
				var oldState = IsConnected();
				isReady = args.NewState;
				// On a not-ready event the terminal ops and the category lookup keep their
				// previous values.
				if (IsConnected())
				{
					localTerminalOps = GetAlohaEntities().FindTerminalOps(tuid);
					if (GetLocalTerminalOps() == null)
					{

						logWriter.Write(LogSeverityLevel.Information,
							"EntitiesReadyStateChanged(): LocalTerminalOps is null");

						// The previous state is kept so a later ready event is still seen as a
						// transition and listeners are told then.
						isReady = oldState;
						return;
					}
					BuildCategoryItems();
				}
				if (oldState != args.NewState)
				{
					if (ReadyStateChanged != null)
					{
						ReadyStateChanged(args);
					}
				}
			}
			catch (Exception e)
			{
				// Exceptions are logged here instead of being passed back to the raiser of the
				// event.
				logWriter.WriteException("AlohaEntities ReadyStateChanged fired", e);
			}
		}


		/// <summary>
		/// Builds into a fresh dictionary and swaps it in at the end, so readers never see a
		/// half-built lookup. Categories with null Items are skipped and duplicate item ids
		/// collapse. For example, category 5 with items 10, 10 and 11 gives {5: {10, 11}}.
		/// </summary>
		private void BuildCategoryItems()
		{
			IList<Category> categories = GetAlohaEntities().Categories;
			var categoryItems = new Dictionary<int, Dictionary<long, bool>>();
			if (categories != null)
			{
				foreach (Category category in categories)
				{
					if (category.Items != null)
					{
						var items = new Dictionary<long, bool>();
						foreach (Item item in category.Items)
						{
							items[item.Id] = true;
						}
						categoryItems[category.Id] = items;
					}
				}
			}
			categoryItemDict = categoryItems;
		}


		/// <summary>
		/// Runs before isReady is updated, so OldState logs the previous value.
		/// </summary>
		private void LogIsReady(ReadyStateChangedArgs readyStateChangedArgs)
		{
			string additionalInfo = string.Empty;
			if (!string.IsNullOrEmpty(readyStateChangedArgs.Line1))
			{
				additionalInfo = ", Line1 = " + readyStateChangedArgs.Line1;
			}

			logWriter.Write("AtgConnect ReadyStateChanged: IsReady = {0}, OldState = {1}{2}",
				readyStateChangedArgs.NewState, IsConnected(), additionalInfo);
		}

		#region Connection Methods

		/// <summary>
		/// Readiness is checked before the terminal. A failed AtgResult becomes a ProviderException
		/// carrying the result's message.
		/// </summary>
		private ICheckOps GetCheckOps(int checkId)
		{
			EnsureReady();
			EnsureLocalTerminal();

			ICheckOps ops;
			var result = GetLocalTerminalOps().GetCheckOps(checkId, out ops);
			TestResult(result);

			return ops;
		}

		private IEmployeeOps GetEmployeeOps(Employee employee)
		{
			EnsureReady();
			EnsureLocalTerminal();

			IEmployeeOps ops;
			var result = GetLocalTerminalOps().GetEmployeeOps(employee, out ops);
			TestResult(result);

			return ops;
		}

		private ITableOps GetTableOps(int tableId)
		{
			EnsureReady();
			EnsureLocalTerminal();

			// A null lookup becomes an EntityNotFoundException, for example "TableOps 7 not found"
			// for table 7.
			ITableOps ops = GetLocalTerminalOps().FindTable(tableId);
			if (ops == null)
			{
				throw new EntityNotFoundException("TableOps", tableId);
			}

			return ops;
		}

		public void EnsureReady()
		{
			if (!IsConnected())
			{
				throw new NotReadyException("AtgConnect is not ready");
			}
		}

		public void EnsureLocalTerminal()
		{
			if (GetLocalTerminalOps() == null)
			{
				string error = "Loyalty module could not access local terminal.\n" +
							   "Terminals have not been loaded properly by AtgConnect.";

				logWriter.Write(
					LogSeverityLevel.Information,
					"GetCheckOps: LocalTerminal == null. " + error);
				throw new ProviderException(error);
			}
		}

		private void TestResult(AtgResult result)
		{
			if (AtgResult.Failed(result))
			{
				throw new ProviderException(result);
			}
		}
		#endregion	//Methods



		/// <summary>
		/// The caller must dispose the returned holder, which closes the ops through the same
		/// terminal ops. If validation fails, no holder is created.
		/// </summary>
		public CheckOpsHolder CreateCheckOpsHolder(int checkId)
		{
			return new CheckOpsHolder(GetLocalTerminalOps(), GetCheckOps(checkId));
		}
		public EmployeeOpsHolder CreateEmployeeOpsHolder(Employee employee)
		{
			return new EmployeeOpsHolder(GetLocalTerminalOps(), GetEmployeeOps(employee));

		}
		public TableOpsHolder CreateTableOpsHolder(int tableId)
		{
			return new TableOpsHolder(GetLocalTerminalOps(), GetTableOps(tableId));
		}
	}
}
