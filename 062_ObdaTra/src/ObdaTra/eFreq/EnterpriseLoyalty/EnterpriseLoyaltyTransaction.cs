/*
 * Exposes an enterprise loyalty server to POS callers as one shared remoting object. The
 * constructor builds a retrying loyalty API from the enterprise settings and creates a
 * DefaultLogic config store and an EnterpriseLoyaltyOperations object, all sharing one 8-worker
 * thread pool. It then queues a store-configuration request whose results come back through an
 * event handler. LoyaltyInit records whether that setup finished; the card operations check it
 * first and call the offline-due-to-config helper when it is false. Report, assign, accept, close
 * and delete forward to EnterpriseLoyaltyOperations and pass failures through
 * EnterpriseLoyaltyHelper before converting or rethrowing them, while card validation reads the
 * cached card-series configuration instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelteBex;
using AutomationIntegration;
using EnterpriseLoyaltyBackground;
using SybeDorServiceProxy;
using DaltaDex;
using DaltaDex.eFreq.EnterpriseLoyalty;
using Fenvivia.Ixtafen.Loyalty.Common;
using Fenvivia.Ixtafen.Loyalty.Server;
using Fenvivia.Ixtafen.Loyalty.Server.Api;
using Fenvivia.Ixtafen.Loyalty.Server.Exceptions;

namespace ObdaTra.eFreq.EnterpriseLoyalty
{
	[ZallenixRemoteSingleton("DaltaDex.IEnterpriseLoyalty.rem", "TalleNoFreqLoyalty")]
	public class EnterpriseLoyaltyTransaction : MarshalByRefObject, IEnterpriseLoyalty, IDisposable
	{
		#region Private Properties

		/// <summary>
		/// Stays null when CreateApi returns null or setup throws, in which case LoyaltyInit is
		/// false.
		/// </summary>
		private EnterpriseLoyaltyOperations transactionFenvivia;
		private DefaultLogic storageManager;

		/// <summary>
		/// Assigned once by CreateObject; the private constructor means no other instance is built
		/// from outside the class.
		/// </summary>
		private static EnterpriseLoyaltyTransaction uniqueInstance; // UniqueInstance

		private bool disposedValue;

		/// <summary>
		/// Created lazily by SThreadPool and handed to the config serializer, DefaultLogic and
		/// EnterpriseLoyaltyOperations, so all their background work shares these workers.
		/// </summary>
		private static Amib.Threading.SmartThreadPool _smartThreadPool;

		private static ILogWriter mDebout
		{
			get { return global::ObdaTra.LoyaltyLog.Writer; }
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// True only after the API was built, every dependency was created and the configuration
		/// request was queued; any earlier failure leaves it false.
		/// </summary>
		public bool LoyaltyInit { get; set; }

		#endregion

		#region Constructor

		/// <summary>
		/// All setup runs synchronously here except the queued configuration request, so the first
		/// CreateObject call pays for connecting to the settings and building the API.
		/// </summary>
		private EnterpriseLoyaltyTransaction()
		{
			mDebout.Write("EnterpriseLoyaltyTransaction created");

			InitializeLoyaltyEntities();
		}

		#endregion

		#region Destructor

		~EnterpriseLoyaltyTransaction()
		{
			// Calling Dispose( ) isn't always guaranteed,
			// so let's call it from here.
			Dispose(false);
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Only sets the flag; neither path releases the thread pool, the API or the event
		/// subscription.
		/// </summary>
		protected void Dispose(bool disposing)
		{
			disposedValue = true;
		}

		#endregion

		#region Public Methods

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion

		#region Public Static Methods

		/// <summary>
		/// After the first call this returns the cached instance without constructing again.
		/// </summary>
		public static EnterpriseLoyaltyTransaction CreateObject()
		{
			if (uniqueInstance != null)
				return uniqueInstance;

			uniqueInstance = new EnterpriseLoyaltyTransaction();
			return uniqueInstance;
		}

		public override object InitializeLifetimeService()
		{
			return null; // Means infinite lifetime for remoting objects.
		}

		#endregion

		public string ReportEFreqMember(string cardNumber)
		{
			mDebout.WriteFunctionEnclosed("ReportEFreqMember", true);

			try
			{
				if (!LoyaltyInit)
					EnterpriseLoyaltyHelper.ThrowOfflineDueToConfigException("ReportEFreqMember");

				var report = transactionFenvivia.GetReport(cardNumber);
				return report;
			}
			catch (Exception e)
			{
				// Every exception reaches the offline helper first, including the one raised by
				// the LoyaltyInit check; if it returns, an exception whose exact type is
				// EFreqApiException (subclasses fail the GetType test) becomes an
				// EfreqApiThinClientException with the same code and message, and anything else is
				// rethrown with its stack intact.
				EnterpriseLoyaltyHelper.ThrowOfflineException("ReportEFreqMember", e);
				if (e.GetType() == typeof (EFreqApiException))
				{
					var efreqApiException = (EFreqApiException)e;
					throw new EfreqApiThinClientException(efreqApiException.ErrorCode, efreqApiException.Message);
				}
				throw;
			}
			finally
			{
				mDebout.WriteFunctionEnclosed("ReportEFreqMember", false);				
			}
		}

		/// <summary>
		/// Unlike the other operations, this one never throws: any exception, including the
		/// offline-config one, is logged and reported as false.
		/// </summary>
		public bool IsCardSeriesAndRangeValid(string cardNumber)
		{
			mDebout.WriteFunctionEnclosed("IsCardSeriesAndRangeValid", true);

			try
			{
				if (!LoyaltyInit)
					EnterpriseLoyaltyHelper.ThrowOfflineDueToConfigException("IsCardSeriesAndRangeValid");

				mDebout.Write("IsCardSeriesAndRangeValid CardNumber={0}", cardNumber);
				// Only 14-character numbers are checked; any other length returns false. For
				// example "12345000000042" gives series "12345" and remainder 42.
				if (cardNumber.Length == 14)
				{
					const int cCardSeriesPrefixSize = 5;
					var seriesValue = cardNumber.Substring(0, cCardSeriesPrefixSize); //First 5-digits
					Int64 cardNumberSansSeriesValue = 0;
					var cardNumberSansSeriesValueString = cardNumber.Substring(cCardSeriesPrefixSize); //Remaining 9 digits
					// If the remainder does not parse, the value stays 0 and is still compared
					// against the ranges.
					Int64.TryParse(cardNumberSansSeriesValueString, out cardNumberSansSeriesValue);
					mDebout.Write("IsCardSeriesAndRangeValid Series={0}, cardNumberSansSeriesValue={1}", seriesValue, cardNumberSansSeriesValue);

					// An unknown series returns false without looking at any range.
					CardSeriesInfo cardSeriesInfo = storageManager.CardSeriesConfiguration.Get(seriesValue);
					if (cardSeriesInfo == null)
						return false;

					//foreach series range, check if the card number is in that range
					foreach(CardRange range in cardSeriesInfo.CardRanges)
					{
						mDebout.Write("IsCardSeriesAndRangeValid cardSeriesInfo.RangeStartNumber={0}, cardSeriesInfo.RangeEndNumber={1}", range.RangeStart, range.RangeEnd);
						// Both bounds are inclusive, and the first range that contains the number
						// ends the search.
						if(range.RangeStart <= cardNumberSansSeriesValue && range.RangeEnd >= cardNumberSansSeriesValue)
							return true;
					}
				}
				return false;
			}
			catch (Exception e)
			{
				mDebout.WriteException("IsCardSeriesAndRangeValid", e);
				return false;
			}
			finally
			{
				mDebout.WriteFunctionEnclosed("IsCardSeriesAndRangeValid", false);
			}
		}

		/// <summary>
		/// Returns true without touching any loyalty state, so it succeeds even when LoyaltyInit is
		/// false.
		/// </summary>
		public bool Ping()
		{
			return true;
		}

		/// <summary>
		/// Created on first access with a fixed 8 workers (minimum and maximum equal); later
		/// accesses return the same pool.
		/// </summary>
		public static Amib.Threading.SmartThreadPool SThreadPool
		{
			get
			{
				if (_smartThreadPool == null)
					_smartThreadPool =
						new Amib.Threading.SmartThreadPool(new Amib.Threading.STPStartInfo { MaxWorkerThreads = 8, MinWorkerThreads = 8 });
				return _smartThreadPool;
			}
		}

		#region Private Methods

		private void InitializeLoyaltyEntities()
		{
			mDebout.WriteFunctionEnclosed("InitializeLoyaltyServiceWithEntities", true);

			try
			{
				// The configuration file path is the extdata folder under FenviviaDir.
				string fenviviaPath = System.IO.Path.Combine(AtgSettings.Instance.FenviviaDir, "extdata");
				// The configuration file is read from the extdata folder under FenviviaDir.
				var cfgFilePath = System.IO.Path.Combine(fenviviaPath, "Enterprise_loylaty_cfg.json");

				var loyaltyConfigStorage = new StoreConfigManagement.EnterpriseLoyaltyConfigFileSerializer(cfgFilePath, SThreadPool, mDebout);

				var api = CreateApi(AtgSettings.Instance, mDebout);
				// A null API leaves storageManager and transactionFenvivia null and marks loyalty
				// as not initialized.
				if (api != null)
				{
					storageManager = new DefaultLogic(mDebout, api, loyaltyConfigStorage, SThreadPool);

					var loyaltyHelper =
						new LoyaltyAutomationWrapper(api,
							mDebout.ProvidePrefixWriter("LoyaltyAutomationWrapper"), AtgSettings.Instance);

					transactionFenvivia = new EnterpriseLoyaltyOperations(mDebout, AtgSettings.Instance, loyaltyHelper, SThreadPool);
					// Must run after storageManager is assigned, because it subscribes to and
					// calls that object.
					LoadStoreConfiguration();

					// Set before the queued configuration load completes, so operations may run
					// before the first configuration arrives.
					LoyaltyInit = true;
				}
				else
					LoyaltyInit = false;
			}
			catch (Exception e)
			{
				// Any exception here, even one raised after storageManager was created, leaves
				// LoyaltyInit false.
				mDebout.WriteException("InitializeLoyaltyServiceWithEntities", e);
				LoyaltyInit = false;
			}
			mDebout.WriteFunctionEnclosed("InitializeLoyaltyServiceWithEntities", false);
		}

		private void LoadStoreConfiguration()
		{
			// Load configuration asynchronously
			storageManager.InitConfig += LoyaltyServiceOnConfigurationUpdated;
			// The handler is attached before the request is queued so a configuration raised by
			// that request is not missed.
			SThreadPool.QueueWorkItem(() => { storageManager.RequestStoreConfiguration(); });
		}

		/// <summary>
		/// Starts empty and is replaced wholesale by the configuration handler; GetLoyaltyConfig
		/// hands out the live reference.
		/// </summary>
		private IDictionary<string, string> loyaltyConfig = new Dictionary<string, string>();

		public IDictionary<string, string> GetLoyaltyConfig()
		{
			return loyaltyConfig;
		}

		private IOrderedEnumerable<KeyValuePair<string, string>> loyaltyConfigSorted;
		/// <summary>
		/// Used only by AssignImpl, so card assignments run one at a time across all callers of
		/// this shared object.
		/// </summary>
		private object _synchObject = new object();
		private void LoyaltyServiceOnConfigurationUpdated(IDictionary<string, string> loyaltyConfigData, bool cached)
		{
			// Assigned before the equality check, so loyaltyConfig always refers to the newest
			// dictionary even when its contents repeat.
			loyaltyConfig = loyaltyConfigData;

			// Sorting by key makes the comparison ignore dictionary order; SequenceEqual compares
			// each key/value pair with default string equality. OrderBy is deferred, so the stored
			// sequence re-enumerates its dictionary each time it is compared.
			var newConfigSorted = loyaltyConfigData.OrderBy(r => r.Key);
			if (loyaltyConfigSorted != null &&
				loyaltyConfigSorted.SequenceEqual(newConfigSorted))
			{
				mDebout.Write("Ignoring OnConfigurationUpdated, new data is the same as previously received");
				return;
			}
			loyaltyConfigSorted = newConfigSorted;

			mDebout.Write("Received updated configuration, cached: {0}", cached);
		}

		private static Fenvivia.Ixtafen.Loyalty.Server.Api.ILoyaltyApi CreateApi(AtgSettings settings, ILogWriter debout)
		{
			try
			{
				var ipAddress = settings.EnterpriseIniSettings.GetIPEndPoint("EnterpriseServer", debout);
				debout.Write("CreateAPI - ServerAddress={0}", ipAddress);
				// Terminal is the concatenation of TermStr and TermNum, and the server address and
				// port come from the EnterpriseServer endpoint setting.
				var options = new ApiOptions
				{
					Company = settings.EnterpriseIniSettings.GetStringValue("CompanyID"),
					StoreId = settings.EnterpriseIniSettings.GetIntValue("StoreID"),
					Terminal = settings.TermStr + settings.TermNum,
					ConnectionTimeout = 3000,
					ReceiveTimeout = 60000,
					MachineId = 1,
					Password = settings.EnterpriseIniSettings.GetStringValue("CompanyPassword"),
					Port = ipAddress.Port,
					ServerName = ipAddress.Address.ToString()
				};
				var apiFenvivia = ApiFactory.Create(options);
				// The raw API is wrapped first in a retry layer and then in an exception-handling
				// layer; the outermost wrapper is what DefaultLogic and the automation wrapper
				// receive.
				var retryingApiFenvivia = new global::LoyaltyRetry.LoyaltyApiWithRetry(debout, 3, 2000, apiFenvivia);
				var retryingApiFenviviaWithExceptions = new RetryingLoyaltyApiTHandleExceptions(retryingApiFenvivia);
				return retryingApiFenviviaWithExceptions;
			}
			catch (Exception e)
			{
				// Any failure, including a missing or unreadable setting, is logged and yields
				// null, which InitializeLoyaltyEntities treats as not initialized.
				debout.WriteException("CreateApi", e);
				return null;
			}
		}

		#endregion

		#region Interface Implementation

		private ELTxAssignResponse AssignImpl(eFreqTransactionData args)
		{
			lock (_synchObject)
			{
				mDebout.WriteFunctionEnclosed("AssignCard.AssignImpl - " + args.CheckID + ", " + args.CardNumber, true);

				// This check sits outside the try, so its exception goes straight to the caller
				// without the conversions below.
				if (!LoyaltyInit)
					EnterpriseLoyaltyHelper.ThrowOfflineDueToConfigException("AssignCard.AssignImpl");

				TxAssignResponse resp = null;
				try
				{
					resp = transactionFenvivia.PerformApiAssignment(args);
					var assignResponse = EnterpriseLoyaltyHelper.FromTxAssignResponse(args, resp);
					return assignResponse; //This is the response to be passed back to the POS.
				}
				catch (Exception e)
				{
					// The abort helpers are given the exception in this order before the offline
					// helper and the EFreqApiException conversion.
					EnterpriseLoyaltyHelper.ThrowAssignAbortFromEFreqApiResponseException(e);
					EnterpriseLoyaltyHelper.ThrowAssignAbortFromEFreqApiAbortException(e);
					EnterpriseLoyaltyHelper.ThrowOfflineException("AssignImpl", e);
					if (e.GetType() == typeof (EFreqApiException))
					{
						var efreqApiException = (EFreqApiException)e;
						throw new EfreqApiThinClientException(efreqApiException.ErrorCode, efreqApiException.Message);
					}
					throw;
				}
				finally 
				{
					// Print data is logged only when the API returned a response, even if
					// converting that response then threw.
					if(resp != null)
						DeboutLoyaltyPrintData(args);

					mDebout.WriteFunctionEnclosed("AssignCard.AssignImpl", false);
				}
			}
		}

		public static void DeboutLoyaltyPrintData(eFreqTransactionData args)
		{
			// Debug out print data.
			mDebout.Write(3, "#~~~#");
			mDebout.Write(3, "Finishing AssignImpl.");
			if (args != null)
			{
				mDebout.Write(3, "eFreqTransactionData CheckText = {0}, AssignmentVoucherText = {1}, MemberText = {2}", args.CheckTextToPrint, args.AssignmentVoucherText, args.MemberText);
				// Each reward tier key maps to a list of vouchers, and every voucher in it is
				// written at log level 3.
				mDebout.Write(3, "Preparing to print vouchers for {0} different reward tiers", args.VouchersToPrint.Keys.Count);
				foreach (var key in args.VouchersToPrint.Keys)
				{
					var vouchersList = args.VouchersToPrint[key];
					mDebout.Write(3, "Reward Tier {0} has {1} vouchers", key, vouchersList.Count);
					foreach (var voucher in vouchersList)
						mDebout.Write(3, "eFreqTransactionData.VouchersToPrint[{0}] = {1}", key, voucher);
				}
			}
			mDebout.Write(3, "#~~~#");
		}

		public ELTxAssignResponse AssignCard(eFreqTransactionData transactionData)
		{
			return AssignImpl(transactionData);
		}

		public void AcceptRewards(eFreqTransactionData transactionData, IList<ELAcceptedReward> acceptedRewards,
			IList<ELRejectedReward> rejectedRewards)
		{
            mDebout.WriteFunctionEnclosed("AcceptRewards - " + transactionData.CheckID + "," + transactionData.CardNumber, true);

            try
            {
                if (!LoyaltyInit)
                    EnterpriseLoyaltyHelper.ThrowOfflineDueToConfigException("AcceptRewards");

                //save info to rewardsbackup, then call delete wen done
                var rewardsBack = new RewardsBackup { CheckId = (int)transactionData.CheckID, CardNumber = transactionData.CardNumber, AcceptedRewards = EnterpriseLoyaltyHelper.FromELAcceptedReward(acceptedRewards), RejectedRewards = EnterpriseLoyaltyHelper.FromELRejectedReward(rejectedRewards) };
                // The backup is stored before the API call, keyed by the check id cast to int, so
                // a failed accept leaves a record for that check.
                RewardsBackupHandler.Add((int)transactionData.CheckID, rewardsBack);

                transactionFenvivia.PerformApiAccept(transactionData, EnterpriseLoyaltyHelper.FromELAcceptedReward(acceptedRewards), EnterpriseLoyaltyHelper.FromELRejectedReward(rejectedRewards));

                // After a successful accept, the backup is kept for QS transactions and removed
                // for all others; a failed call never reaches this removal.
                if (!transactionData.IsQS)
                    RewardsBackupHandler.Remove((int)transactionData.CheckID);
            }
            catch (Exception e)
            {
                // Accept uses the not-authorized abort helper where AssignImpl uses the
                // response-exception helper; the remaining conversion steps match the other
                // operations.
                EnterpriseLoyaltyHelper.ThrowAssignAbortFromEFreqApiNotAuthorizedException(e);
                EnterpriseLoyaltyHelper.ThrowAssignAbortFromEFreqApiAbortException(e);
                EnterpriseLoyaltyHelper.ThrowOfflineException("AcceptRewards", e);
                if (e.GetType() == typeof(EFreqApiException))
                {
                    var efreqApiException = (EFreqApiException)e;
                    throw new EfreqApiThinClientException(efreqApiException.ErrorCode, efreqApiException.Message);
                }
                throw;
            }
            finally
            {
                mDebout.WriteFunctionEnclosed("AcceptRewards", false);
            }
		}

		public void Close(eFreqTransactionData transactionData)
		{
			mDebout.WriteFunctionEnclosed("Close", true);

			try
			{
				if (!LoyaltyInit)
					EnterpriseLoyaltyHelper.ThrowOfflineDueToConfigException("Close");
				// Closing a transaction is done by EnterpriseLoyaltyOperations.Finalize, with the
				// same error conversion as Delete.
				transactionFenvivia.Finalize(transactionData);
			}
			catch (Exception e)
			{
				EnterpriseLoyaltyHelper.ThrowOfflineException("Close", e);
				if (e.GetType() == typeof (EFreqApiException))
				{
					var efreqApiException = (EFreqApiException)e;
					throw new EfreqApiThinClientException(efreqApiException.ErrorCode, efreqApiException.Message);
				}
				throw;
			}
			finally
			{
				mDebout.WriteFunctionEnclosed("Close", false);
			}
		}

		public void Delete(eFreqTransactionData transactionData)
		{
			mDebout.WriteFunctionEnclosed("Delete", true);

            try
            {
                if (!LoyaltyInit)
                    EnterpriseLoyaltyHelper.ThrowOfflineDueToConfigException("Delete");
                transactionFenvivia.Delete(transactionData);
            }
            catch (Exception e)
            {
                EnterpriseLoyaltyHelper.ThrowOfflineException("Delete", e);
                if (e.GetType() == typeof(EFreqApiException))
                {
                    var efreqApiException = (EFreqApiException)e;
                    throw new EfreqApiThinClientException(efreqApiException.ErrorCode, efreqApiException.Message);
                }
                throw;
            }
            finally
            {
                mDebout.WriteFunctionEnclosed("Delete", false);
            }
		}

		#endregion
	}
}
