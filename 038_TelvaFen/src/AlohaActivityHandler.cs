/*
 * Links a payment terminal's card reader to a loyalty service by hooking host activity events.
 * Startup calls InitMainObjects, which registers MagCardEventHandler for card swipes. Each swipe
 * runs AssignCardToCheck on its own thread: a valid card on a check with no transaction id gets an
 * open item and a request saved as "<transaction id>.tmp" in the queue folder. CloseCheck reloads
 * that file, adds the check's aggregated items, authorizes it and deletes the file. Refunds and
 * the deletion of the open item (DeleteItems) discard the file instead. All of these share the
 * lazily created fields set in InitMainObjects.
 */
using AlohaFOHLib;
using TelteBex;
using RalreTia;
using VelroTec;
using INTERCEPTACTIVITYLib;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
namespace TelvaFen
{
	[ComVisible(true), Guid("A6574647-162F-4C68-81B8-FA7C56BE8A90")]
	public class AlohaActivityHandler : IInterceptAlohaActivity10, IInterceptAlohaActivity9, IInterceptAlohaActivity8, IInterceptAlohaActivity7, IInterceptAlohaActivity6, IInterceptAlohaActivity5, IInterceptAlohaActivity4, IInterceptAlohaActivity3, IInterceptAlohaActivity2, IInterceptAlohaActivity, IActivityLicense
	{
		/// <summary>
		/// Keys read from the service provider setting: partner id, store id, and a sub-setting
		/// that maps local terminal numbers to service terminal ids.
		/// </summary>
		private static string PartnerId = "PartnerId";

		private static string SmartFuelStoreId = "StoreId";

		private static string Terminals = "Terminals";

		/// <summary>
		/// Store ids shorter than this are left-padded with zeros; longer ones are kept whole.
		/// </summary>
		private static int StoreNumberLength = 4;

		private static string TmpRequestSuffix = "tmp";

		public int LocalTermId
		{
			get;
			private set;
		}

		public string ClientName
		{
			get;
			private set;
		}

		/// <summary>
		/// Held by AssignCardToCheck so that swipes, each handled on its own thread, assign cards
		/// one at a time.
		/// </summary>
		private object m_assignLock = new object();

		private AlohaFOHFactory m_alohaFohFactory = new AlohaFOHFactory();

		private SmartFuelAlohaFOHObject m_alohaFohObject;

		private CashierActivity m_cashierActivity;

		private IMagCardInterceptor m_magCardInterceptor;

		private AtgSetting m_settings;

		/// <summary>
		/// Folder under LOCALDIR that holds one serialized request per check that has a card
		/// assigned but has not yet been closed.
		/// </summary>
		private string m_pathToQueuedFohTransactions;

		/// <summary>
		/// Item ids from the marker category named in the settings, handed to the promo collector
		/// when reading a check.
		/// </summary>
		private Dictionary<int, bool> m_vmMarkerCategoryItemIds;

		public AlohaActivityHandler()
		{
			// Loading is refused by throwing from the constructor when the plugin flag is off or
			// the terminal is the interface server.
			bool pluginEnabled = AtgSettings.Instance.GetSettingByKey("AtgPlugIns").GetBoolValue("ZallenixSmartFuelLoyalty", false);
			if (!pluginEnabled)
			{
				Debout.Log.Write("Cannot load ZallenixSmartFuelLoyalty : ZallenixSmartFuelLoyalty is turned off in ZallenixPlugIns configuration");
				throw new Exception("Client Cannot Load because feature is turned off in configuration file");
			}
			this.LocalTermId = AtgSettings.Instance.TermNum;
			this.m_alohaFohObject = new SmartFuelAlohaFOHObject(this.m_alohaFohFactory, Debout.Log);
			Debout.Log.Write("Checking LocalTermId {0} to see if Interface Server", new object[]
			{
				this.LocalTermId
			});
			if (this.m_alohaFohObject.IsInterfaceServer(this.LocalTermId))
			{
				// ClientName is only assigned in InitMainObjects, so here it is still null and the
				// message shows nothing in its place.
				Debout.Log.Write("Cannot load " + this.ClientName + " in Interface Server id: {0}, aborting", new object[]
				{
					this.LocalTermId
				});
				throw new Exception("Client Cannot Load in Interface Server");
			}
		}

		public void Startup(int hMainWnd)
		{
			this.InitMainObjects();
		}

		[ComRegisterFunction]
		private static void Reg(string regKey)
		{
			// The key passed in starts with "HKEY_CLASSES_ROOT\" (18 characters); it is removed so
			// the path is relative to ClassesRoot.
			Registry.ClassesRoot.CreateSubKey(regKey.Substring(18) + "\\Implemented Categories\\{9A2AD147-C505-45ec-9383-666A3487A3A0}");
			Console.WriteLine("TelvaFen AlohaActivityHandler Registration called...");
		}

		[ComUnregisterFunction]
		private static void Unreg(string regKey)
		{
			// Errors are ignored, so unregistering succeeds even when the category key is already
			// gone.
			try
			{
				Registry.ClassesRoot.DeleteSubKey(regKey.Substring(18) + "\\Implemented Categories\\{9A2AD147-C505-45ec-9383-666A3487A3A0}");
				Console.WriteLine("TelvaFen AlohaActivityHandler UnRegistration called...");
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Date, time and transaction id all come from a single DateTime.Now, so the three fields
		/// agree.
		/// </summary>
		private SmartFuelAccumulationRequest BuildSmartFuelAccumulationRequest(string cardNumber)
		{
			SmartFuelAccumulationRequest smartFuelAccumulationRequest = new SmartFuelAccumulationRequest();
			smartFuelAccumulationRequest.PartnerId = this.m_settings.GetStringValue(AlohaActivityHandler.PartnerId);
			smartFuelAccumulationRequest.TerminalId = this.LocalTermId.ToString();
			// The service terminal id is looked up under the Terminals setting, using the local
			// terminal number as the key.
			smartFuelAccumulationRequest.SfTerminalId = this.m_settings.GetSettingByKey(AlohaActivityHandler.Terminals).GetStringValue(this.LocalTermId.ToString());
			DateTime now = DateTime.Now;
			smartFuelAccumulationRequest.SiteDate = string.Format("{0:yyyyMMdd}", now);
			smartFuelAccumulationRequest.SiteTime = string.Format("{0:HHmmss}", now);
			smartFuelAccumulationRequest.SfTransactionId = this.BuildSmartFuelTransactionId(now);
			smartFuelAccumulationRequest.CardNumber = cardNumber;
			return smartFuelAccumulationRequest;
		}

		/// <summary>
		/// Only the low 16 bits of the check id are kept. For example, terminal 3 with check id
		/// 70000 gives 70000 &amp; 65535 = 4464, then 30000 + 4464 = 34464.
		/// </summary>
		private long GetHumanCheckId(int checkId, int termId)
		{
			return termId * 10000 + (checkId & 65535);
		}

		/// <summary>
		/// Id layout is store id (padded to 4), yyMMdd, HHmmss, terminal (at least 2 digits) and a
		/// 6-digit check number. Store "27", terminal 5 and check 123 give "0027" + date + time +
		/// "05" + "050123".
		/// </summary>
		private string BuildSmartFuelTransactionId(DateTime dateTime)
		{
			StringBuilder stringBuilder = new StringBuilder();
			string storeId = this.m_settings.GetStringValue(AlohaActivityHandler.SmartFuelStoreId);
			while (storeId.Length < AlohaActivityHandler.StoreNumberLength)
			{
				storeId = storeId.Insert(0, "0");
			}
			string siteDate = string.Format("{0:yyMMdd}", dateTime);
			string siteTime = string.Format("{0:HHmmss}", dateTime);
			string terminalId = string.Format("{0:D2}", this.LocalTermId);
			// Uses the terminal's current check, the same check AssignCardToCheck attaches the
			// card to.
			int currentCheckIdFromLocalState = this.m_alohaFohObject.GetCurrentCheckIdFromLocalState();
			string checkNumber = string.Format("{0:D6}", this.GetHumanCheckId(currentCheckIdFromLocalState, this.LocalTermId));
			// Numbers with more than six digits keep only their last six. Terminal 123 and check 1
			// give 1230001, which becomes "230001".
			if (!string.IsNullOrEmpty(checkNumber) && checkNumber.Length > 6)
			{
				checkNumber = checkNumber.Substring(checkNumber.Length - 6);
			}
			stringBuilder.Append(storeId).Append(siteDate).Append(siteTime).Append(terminalId).Append(checkNumber);
			return stringBuilder.ToString();
		}

		private void MagCardEventHandler(string cardNum)
		{
			try
			{
				Debout.Log.Write(LogSeverityLevel.VERBOSE, string.Format("AlohaActivity MagCardEventHandler card={0}", Utils.MaskCreditCardNumber(cardNum)));
				// The listener callback returns at once; the COM work for the swipe runs on this
				// new STA thread.
				Thread thread = new Thread(new ParameterizedThreadStart(this.AssignCardToCheck));
				thread.SetApartmentState(ApartmentState.STA);
				thread.Start(cardNum);
			}
			catch (Exception e)
			{
				Debout.Log.WriteException("MagCardEventHandler", e, "MagCardEventHandler", 168);
			}
		}

		/// <summary>
		/// Only checks carrying a transaction id are handled. A refund discards its saved request.
		/// A reprint leaves the request in place. Any other close sends the request with the
		/// check's items and then deletes the file.
		/// </summary>
		public void CloseCheck(int EmployeeId, int QueueId, int TableId, int CheckId)
		{
			try
			{
				Debout.Log.Write(LogSeverityLevel.VERBOSE, "AlohaActivityHandler::CloseCheck called. CheckId=" + CheckId);
				string sfTransactionIdFromCheck = this.m_cashierActivity.GetSfTransactionIdFromCheck(CheckId);
				if (!string.IsNullOrEmpty(sfTransactionIdFromCheck))
				{
					if (this.m_cashierActivity.IsRefundSale(CheckId))
					{
						this.DeleteCashedTransactionRequest(sfTransactionIdFromCheck);
					}
					else
					{
						if (!this.m_cashierActivity.IsReprint(CheckId))
						{
							SmartFuelAccumulationRequest request = this.RetrieveCashedTransactionRequest(sfTransactionIdFromCheck);
							ICollection<SFItemInfo> itemInfos = this.CollectItemsInfosFromCheck(CheckId);
							request.SetItemInfos(itemInfos);
							// If Authorize throws, the catch below skips the delete, so the
							// request file stays in the queue folder.
							this.m_cashierActivity.Authorize(CheckId, request);
							this.DeleteCashedTransactionRequest(sfTransactionIdFromCheck);
						}
					}
				}
			}
			catch (Exception e)
			{
				Debout.Log.WriteException("CloseCheck", e, "CloseCheck", 205);
			}
		}

		/// <summary>
		/// Entries are grouped by catalog id and the open item is skipped. Two entries for catalog
		/// 101, one with count 1 and 250 cents and one with count 2 and 500 cents, become a single
		/// info with count 3 and 750 cents. An empty check gives an empty collection.
		/// </summary>
		private ICollection<SFItemInfo> CollectItemsInfosFromCheck(int checkId)
		{
			Dictionary<int, SFItemInfo> itemInfosByCatalogId = new Dictionary<int, SFItemInfo>();
			int openItemId = this.m_settings.GetIntValue(SmartFuelConstants.OpenItemIdKey);
			IList<CheckEntry> validItemsAndPromosFromCheck = this.GetValidItemsAndPromosFromCheck(checkId);
			foreach (CheckEntry entry in validItemsAndPromosFromCheck)
			{
				int catalogId = entry.CatalogId;
				if (catalogId != openItemId)
				{
					SFItemInfo itemInfo = null;
					itemInfosByCatalogId.TryGetValue(catalogId, out itemInfo);
					if (itemInfo == null)
					{
						itemInfo = new SFItemInfo(entry.CatalogId, entry.ItemCount, entry.PriceCents);
						itemInfosByCatalogId.Add(catalogId, itemInfo);
					}
					else
					{
						itemInfo.ItemCount += entry.ItemCount;
						itemInfo.TotalPriceCents += entry.PriceCents;
					}
				}
			}
			return itemInfosByCatalogId.Values;
		}

		/// <summary>
		/// Takes the first object of each enum, going from the depot to the local state and then to
		/// its current check.
		/// </summary>
		private FenviviaObject GetCurrentCheck()
		{
			FenviviaDepot fenviviaDepot = this.m_alohaFohFactory.GetFenviviaDepot();
			FenviviaEnum localStates = fenviviaDepot.GetEnum(800);
			FenviviaObject localState = localStates.First();
			FenviviaEnum currentChecks = localState.GetEnum(722);
			return currentChecks.First();
		}

		/// <summary>
		/// If an exception occurs, the entries collected before it are still returned.
		/// </summary>
		private List<CheckEntry> CollectItemEntriesFromCheck(FenviviaObject currentCheck)
		{
			List<CheckEntry> entries = new List<CheckEntry>();
			try
			{
				FenviviaEnum fenviviaEnum = currentCheck.GetEnum(542);
				COMUtils.CollectItemEntriesFromCheck(fenviviaEnum, entries);
			}
			catch (Exception e)
			{
				Debout.Log.Write(LogSeverityLevel.ERROR, "DoCollectItemEntriesFromCheck" + e.ToString());
			}
			return entries;
		}

		/// <summary>
		/// Returns an empty list, never null, when the collector throws or returns nothing. The
		/// promoItemEntryIds list it was passed is read afterwards by the caller.
		/// </summary>
		private IList<CheckEntry> CollectPromoEntriesFromCheck(FenviviaObject currentCheck, Dictionary<int, CheckEntry> itemDictionary, IList<int> promoItemEntryIds)
		{
			IList<CheckEntry> promoEntries = null;
			try
			{
				FenviviaEnum fenviviaEnum = currentCheck.GetEnum(544);
				promoEntries = COMUtils.CollectVmMarkerEntriesFromPromos(fenviviaEnum, itemDictionary, this.m_vmMarkerCategoryItemIds, promoItemEntryIds);
			}
			catch (Exception e)
			{
				Debout.Log.WriteException("CollectPromoEntriesFromCheck", e, "CollectPromoEntriesFromCheck", 280);
			}
			if (promoEntries == null)
			{
				promoEntries = new List<CheckEntry>();
			}
			return promoEntries;
		}

		/// <summary>
		/// Items are keyed by EntryId, so a repeated entry id keeps only its last entry. Item
		/// entries listed in promoItemEntryIds are dropped and the promo entries are added in their
		/// place. An exception leaves the result with whatever was added before it.
		/// </summary>
		private IList<CheckEntry> GetValidItemsAndPromosFromCheck(int checkId)
		{
			List<CheckEntry> validEntries = new List<CheckEntry>();
			try
			{
				// The check is looked up by the id given: the check being closed need not be the
				// terminal's current check.
				FenviviaObject currentCheck = this.m_alohaFohFactory.GetFenviviaDepot().FindObjectFromId(540, checkId).First();
				List<CheckEntry> itemEntries = this.CollectItemEntriesFromCheck(currentCheck);
				Dictionary<int, CheckEntry> itemsByEntryId = new Dictionary<int, CheckEntry>();
				foreach (CheckEntry entry in itemEntries)
				{
					itemsByEntryId[entry.EntryId] = entry;
				}
				IList<int> promoItemEntryIds = new List<int>();
				IList<CheckEntry> promoEntries = this.CollectPromoEntriesFromCheck(currentCheck, itemsByEntryId, promoItemEntryIds);
				foreach (int entryId in promoItemEntryIds)
				{
					itemsByEntryId.Remove(entryId);
				}
				foreach (CheckEntry item in itemsByEntryId.Values)
				{
					validEntries.Add(item);
				}
				validEntries.AddRange(promoEntries);
			}
			catch (Exception ex)
			{
				Debout.Log.Write(LogSeverityLevel.ERROR, ex.ToString());
			}
			return validEntries;
		}

		/// <summary>
		/// The file is named "&lt;SfTransactionId&gt;.tmp". Retrieve and Delete build the same name
		/// from the id stored on the check.
		/// </summary>
		private void PersistUnprocessedTransactionRequest(SmartFuelAccumulationRequest request)
		{
			string requestSerializeFileName = string.Format("{0}.{1}", request.SfTransactionId, AlohaActivityHandler.TmpRequestSuffix);
			SmartFuelAccumulationRequest.Serialize(Path.Combine(this.m_pathToQueuedFohTransactions, requestSerializeFileName), request);
		}

		private SmartFuelAccumulationRequest RetrieveCashedTransactionRequest(string sfTransactionId)
		{
			string requestSerializeFileName = string.Format("{0}.{1}", sfTransactionId, AlohaActivityHandler.TmpRequestSuffix);
			return SmartFuelAccumulationRequest.Deserialize(Path.Combine(this.m_pathToQueuedFohTransactions, requestSerializeFileName), Debout.Log);
		}

		/// <summary>
		/// Errors are logged and not rethrown, so a failed delete does not stop CloseCheck or
		/// DeleteItems.
		/// </summary>
		private void DeleteCashedTransactionRequest(string sfTransactionId)
		{
			try
			{
				string requestSerializeFileName = string.Format("{0}.{1}", sfTransactionId, AlohaActivityHandler.TmpRequestSuffix);
				File.Delete(Path.Combine(this.m_pathToQueuedFohTransactions, requestSerializeFileName));
			}
			catch (Exception e)
			{
				Debout.Log.WriteException("DeleteCashedTransactionRequest", e, "DeleteCashedTransactionRequest", 354);
			}
		}

		private void AssignCardToCheck(object cardNumberObj)
		{
			try
			{
				object assignLock;
				// Same as a lock statement: the monitor is released in the finally block even when
				// a step throws.
				Monitor.Enter(assignLock = this.m_assignLock);
				try
				{
					Debout.Log.Write(LogSeverityLevel.VERBOSE, string.Format("AlohaActivity.AssignCardToCheck called", new object[0]));
					string cardNumber = (string)cardNumberObj;
					// Calling this again is cheap because only null fields are created; it also
					// retries setup if Startup failed.
					if (this.InitMainObjects())
					{
						if (CardValidator.IsValidSmartFuelCard(cardNumber))
						{
							int currentCheckIdFromLocalState = this.m_alohaFohObject.GetCurrentCheckIdFromLocalState();
							string sfTransactionIdFromCheck = this.m_cashierActivity.GetSfTransactionIdFromCheck(currentCheckIdFromLocalState);
							// A check that already has a transaction id is left alone, so a second
							// swipe on the same check does nothing.
							if (string.IsNullOrEmpty(sfTransactionIdFromCheck))
							{
								SmartFuelAccumulationRequest request = this.BuildSmartFuelAccumulationRequest(cardNumber);
								bool itemAssigned = this.m_cashierActivity.AssignOpenItemToCheck(currentCheckIdFromLocalState, request.SfTransactionId, cardNumber);
								// The request is saved only after the open item is on the check,
								// so every saved file has a check that refers to it.
								if (itemAssigned)
								{
									this.PersistUnprocessedTransactionRequest(request);
								}
							}
						}
					}
				}
				finally
				{
					Monitor.Exit(assignLock);
				}
			}
			catch (Exception e)
			{
				Debout.Log.WriteException("AssignCardToCheck", e, "AssignCardToCheck", 397);
			}
		}

		/// <summary>
		/// Each field is created only while still null, so a partial failure is retried on the next
		/// call. It returns false when any step throws, for example when LOCALDIR is unset and
		/// Path.Combine gets null.
		/// </summary>
		private bool InitMainObjects()
		{
			try
			{
				if (this.m_cashierActivity == null)
				{
					this.m_cashierActivity = new CashierActivity(this.m_alohaFohObject, this.m_alohaFohFactory);
				}
				if (this.m_magCardInterceptor == null)
				{
					MagCardListener listener = new MagCardListener(new MagCardListener.MagCardValueReceive(this.MagCardEventHandler));
					this.m_magCardInterceptor = new AtgLoyaltyInterceptor(this.m_alohaFohFactory.GetInterceptPeripherals());
					this.m_magCardInterceptor.RegisterMagcardInterceptor(listener);
				}
				this.ClientName = "SmartFuelLoyaltyClient";
				if (this.m_settings == null)
				{
					this.m_settings = AtgSettings.Instance.GetClientServiceProviderSetting("SmartFuel");
				}
				if (this.m_pathToQueuedFohTransactions == null)
				{
					// CreateDirectory does nothing if the folder already exists.
					string localDir = Environment.GetEnvironmentVariable("LOCALDIR");
					this.m_pathToQueuedFohTransactions = Path.Combine(localDir, SmartFuelConstants.FohQueuedTransactionDir);
					Directory.CreateDirectory(this.m_pathToQueuedFohTransactions);
				}
				if (this.m_vmMarkerCategoryItemIds == null)
				{
					this.m_vmMarkerCategoryItemIds = this.InitVmMarkerCategoryItemIds();
				}
				return true;
			}
			catch (Exception e)
			{
				Debout.Log.WriteException("InitMainObjects", e, "InitMainObjects", 436);
			}
			return false;
		}

		/// <summary>
		/// Needs m_settings, so it must run after the settings are loaded above.
		/// </summary>
		private Dictionary<int, bool> InitVmMarkerCategoryItemIds()
		{
			int categoryId = this.m_settings.GetIntValue(SmartFuelConstants.ValueMealMarkerCategoryKey);
			return COMUtils.CollectItemIdsFromCategory(this.m_alohaFohFactory.GetFenviviaDepot(), categoryId);
		}

		/// <summary>
		/// There is no try/catch here, so exceptions reach the host.
		/// </summary>
		public void DeleteItems(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int ReasonId)
		{
			string sfTransactionIdFromCheck = this.m_cashierActivity.GetSfTransactionIdFromCheck(CheckId);
			if (!string.IsNullOrEmpty(sfTransactionIdFromCheck))
			{
				int openItemId = this.m_settings.GetIntValue(SmartFuelConstants.OpenItemIdKey);
				FenviviaObject localState = this.m_alohaFohObject.GetLocalState();
				FenviviaEnum records = localState.GetEnum(731);
				bool openItemDeleted = false;
				// The deletion counts as removing the open item only when a record has TYPE 0 and
				// its DATA equals the open item id. The loop stops at the first match.
				foreach (FenviviaObject record in records)
				{
					int type = record.GetLongVal("TYPE");
					if (type == 0)
					{
						int data = record.GetLongVal("DATA");
						if (openItemId == data)
						{
							openItemDeleted = true;
							break;
						}
					}
				}
				if (openItemDeleted)
				{
					// Clearing the id lets a later swipe on this check assign a card again,
					// because AssignCardToCheck only proceeds when the id is empty.
					this.m_alohaFohObject.SetDataOnCheckEx(CheckId, SmartFuelConstants.SFTXNID, "");
					this.DeleteCashedTransactionRequest(sfTransactionIdFromCheck);
				}
			}
		}

		/// <summary>
		/// These interface callbacks have no body, so the host events they receive cause no action.
		/// </summary>
		public void UnlockOrder(int TableId)
		{
		}

		public void AddTab(int EmployeeId, int FromTableId, int ToTableId)
		{
		}

		public void ApplyPayment(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId)
		{
		}

		public void OnClockTick()
		{
		}

		public void CloseTable(int EmployeeId, int QueueId, int TableId)
		{
		}

		public void OpenItem(int EmployeeId, int EntryId, int ItemId, string Description, double Price)
		{
		}

		public void FinalBump(int TableId)
		{
		}

		public void MasterDown()
		{
		}

		public void AdjustPayment(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId)
		{
		}

		public void HoldItems(int EmployeeId, int QueueId, int TableId, int CheckId)
		{
		}

		public void OrderItems(int EmployeeId, int QueueId, int TableId, int CheckId, int ModeId)
		{
		}

		public void OrderScreen_TableCheckSeatChanged(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int SeatNum)
		{
		}

		public void DeleteComp(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId)
		{
		}

		public void DeletePayment(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId)
		{
		}

		public void ModifyItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
		{
		}

		public void SaveTab(int EmployeeId, int TableId, string Name)
		{
		}

		public void DeletePromo(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
		{
		}

		public void FileServerDown()
		{
		}

		public void Custom(string Name)
		{
		}

		public void InitializationComplete()
		{
		}

		public void AuthorizePayment(int TableId, int CheckId, int PaymentId, int TransactionType, int TransactionResult)
		{
		}

		public void EnrollEmployee(int EmployeeId, int numTries)
		{
		}

		public void ChangeItemSize(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
		{
		}

		public void StartAddItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId, int ParentEntryId, int ModCodeId, int ItemId, string ItemName, double ItemPrice)
		{
		}

		public void SettleInfoChanged(string SettleInfo)
		{
		}

		public void SetMasterTerminal(int TerminalId)
		{
		}

		public void AcceptTable(int EmployeeId, int FromTableId, int ToTableId)
		{
		}

		public void CancelAddItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
		{
		}

		public void PreModifyItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
		{
		}

		public void AdvanceOrder(int EmployeeId, int QueueId, int TableId)
		{
		}

		public void IAmMaster()
		{
		}

		public void EventNotification(int EmployeeId, int TableId, ALOHA_ACTIVITY_EVENT_NOTIFICATION_TYPES EventNotification)
		{
		}

		public void ApplyPromo(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
		{
		}

		public void PostDeleteItems(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int ReasonId)
		{
		}

		public void LogOut(int EmployeeId, string Name)
		{
		}

		public void ClockIn(int EmployeeId, string EmpName, int JobcodeId, string JobName)
		{
		}

		public void RerouteDisplayBoard(int EmployeeId, int QueueId, int TableId, int CheckId, int DisplayBoardID, int ControllingTerminalID, int DefaultOrderModeOverride, int CurrentOrderOnly)
		{
		}

		public void LogIn(int EmployeeId, string Name)
		{
		}

		public void UpdateItems(int EmployeeId, int QueueId, int TableId, int CheckId)
		{
		}

		public void SplitCheck(int CheckId, int TableId, int QueueId, int EmployeeNumber, int NumberOfSplits, int SplitType)
		{
		}

		public void AddItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
		{
		}

		public void OpenCheck(int EmployeeId, int QueueId, int TableId, int CheckId)
		{
		}

		public void TransferTable(int FromEmployeeId, int ToEmployeeId, int TableId, string NewName, int IsGetCheck)
		{
		}

		public void ReassignCashDrawer(int EmployeeId, int DrawerId)
		{
		}

		public void CarryoverId(int Type, int OldId, int NewId)
		{
		}

		public void PostDeletePromo(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
		{
		}

		public void Bump(int TableId)
		{
		}

		public void FileServer(string serverName)
		{
		}

		public void DeassignCashDrawer(int EmployeeId, int DrawerId, int IsPublic)
		{
		}

		public void EnterFenviviaScreen(int TermId, int ScreenId)
		{
		}

		public void LockOrder(int TableId)
		{
		}

		public void SpecialMessage(int EmployeeId, int MessageId, string Message)
		{
		}

		public void ApplyComp(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId)
		{
		}

		public void ClockOut(int EmployeeId, string EmpName)
		{
		}

		public void NameOrder(int EmployeeId, int QueueId, int TableId, string Name, int CheckId)
		{
		}

		public void NameOrder(int EmployeeId, int QueueId, int TableId, string Name)
		{
		}

		public void PostDeleteComp(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId)
		{
		}

		public void ExitFenviviaScreen(int TermId, int ScreenId)
		{
		}

		public void AssignCashDrawer(int EmployeeId, int DrawerId, int IsPublic)
		{
		}

		public void SetQuickComboLevel(int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId, int nLevel, int nContext)
		{
		}

		public void Shutdown()
		{
		}

		public void TableToShowOnDispBChanged(int nTermID, int TableId)
		{
		}

		public void EndOfDay(int IsMaster)
		{
		}

		public void CombineOrder(int EmployeeId, int SrcQueueId, int SrcTableId, int SrcCheckId, int DstQueueId, int DstTableId, int DstCheckId)
		{
		}

		public void OpenTable(int EmployeeId, int QueueId, int TableId, int TableDefId, string Name)
		{
		}

		public string GetLicInfo()
		{
			Debout.Log.Write("AlohaActivityHandler.GetLicInfo called");
			return "181E0D0;2P1X3U1825534E004625460K0>102V4G4B4Y4;4S2G4A0P2L1O1K0V3L4W495O0W";
		}

		public void ReopenCheck(int EmployeeId, int QueueId, int TableId, int CheckId)
		{
		}

		public void CurrentCheckChanged(int TermId, int TableId, int CheckId)
		{
		}
	}
}
