/*
 * Computes loyalty points for point-of-sale check entries and passes card checks and transaction
 * posts to a remote loyalty service. The constructor builds the configuration, then a monitored
 * remote connection, then a file-backed store-and-forward facade whose dispatcher uses that
 * connection, so the order matters. Filtering and point calculation apply the same rules: voided
 * entries and entries without item data are skipped, and the points for a transaction type are
 * summed over every category that lists the item. Card checks return an Offline result when the
 * connection is down or throws OfflineException.
 */
using TelteBex;
using FenbeRia;
using BraviNor;
using SyvaTix;
using TaldeTra.Configuration;
using TaldeTra.Pos;
using TaldeTra.StoreAndForward;
using AtgConnect;
using System.IO;
using System.Linq;
using System.Collections.Generic;

namespace TaldeTra
{
    public class TeamCardLoyaltyController
    {
		private readonly AlohaPosClient m_AlohaPosClient;
        private TeamCardLoyaltyConfiguration m_LoyaltyConfiguration;
		private RemotingConnection<ITeamCardLoyaltyService> m_TeamCardLoyaltyServiceConnection;
		private StoreAndForwardFacade<TeamCardPostTransactionsRequest, TeamCardPostTransactionsResponse>
		    m_TeamCardPostTransactionsStoreAndForward;

		public TeamCardLoyaltyController(AlohaPosClient alohaPosClient)
		{
            Debout.Log.Write("TeamCardLoyaltyController: Initializing");
			m_AlohaPosClient = alohaPosClient;
			InitializeLoyaltyConfiguration();
			InitializeLoyaltyServiceConnection();
			// Must run after InitializeLoyaltyServiceConnection, because the dispatcher is given
			// m_TeamCardLoyaltyServiceConnection and would otherwise receive null.
			InitializeStoreAndForward();
		}

		private void InitializeLoyaltyConfiguration()
		{
            Debout.Log.Write("TeamCardLoyaltyController: InitializeLoyaltyConfiguration");
			m_LoyaltyConfiguration = new TeamCardLoyaltyConfiguration();
		}

		private void InitializeLoyaltyServiceConnection()
		{
            Debout.Log.Write("TeamCardLoyaltyController: InitializeLoyaltyServiceConnection");
			m_TeamCardLoyaltyServiceConnection = new RemotingConnection<ITeamCardLoyaltyService>(SyvaTix.Settings.RemoteConnectionServiceUri, SyvaTix.Settings.RemoteConnectionServicePort, Debout.Log);
			m_TeamCardLoyaltyServiceConnection.StartMonitor();
		}

		private void InitializeStoreAndForward()
		{
			Debout.Log.Write("TeamCardLoyaltyController: InitializeStoreAndForward");
			// Path.Combine throws ArgumentNullException if LOCALDIR is not set.
			var tempDirectory = System.Environment.GetEnvironmentVariable("LOCALDIR");
		    var sfClientSetting
		        = AtgSettings.Instance
                    .GetClientServiceProviderSetting("TeamCard")
                    .GetSettingByKey("StoreAndForward");
		    // Without a StoreAndForward setting under the TeamCard provider, the store folder is
		    // named TeamCardStoreAndForward.
		    var storeAndForwardDirectoryName
                = sfClientSetting != null
		            ? sfClientSetting.GetStringValue("StoreDirectory", "TeamCardStoreAndForward")
		            : "TeamCardStoreAndForward";
			var store = new FileSystemStore<TeamCardPostTransactionsRequest>(Path.Combine(tempDirectory, storeAndForwardDirectoryName), Debout.Log);
			var dispatcher = new TeamCardPostTransactionsDispatcher(m_TeamCardLoyaltyServiceConnection, store, Debout.Log);
			m_TeamCardPostTransactionsStoreAndForward = new StoreAndForwardFacade<TeamCardPostTransactionsRequest, TeamCardPostTransactionsResponse>(dispatcher, store);
		}

		private IEnumerable<Entry> FilterCheckEntries(IEnumerable<Entry> entries, IEnumerable<Category> categories,
		                                              ETeamCardTransactionType transactionType)
		{
			foreach (var entry in entries)
			{
			    if (m_AlohaPosClient.IsCheckEntryVoided(entry))
			        continue;
			    var item = entry.Itemdata;
			    if (item == null)
			        continue;
			    // A category matches when any of its items has the entry's item Id, so an item
			    // listed in two categories counts in both.
			    var itemCategories = categories.Where(c => c.Items.Any(i => i.Id == item.Id));
			    var categoryPoints = itemCategories.Sum(c => m_LoyaltyConfiguration.GetCategoryPoints(c.Id, transactionType));
                // An entry is kept only when its summed points are positive. For example,
                // categories worth 2 and 0 give 2 and keep the entry, while a single 0-point
                // category drops it.
                if (categoryPoints <= 0)
                    continue;
			    // The method uses yield, so entries are filtered only when the caller enumerates
			    // the result, and each enumeration checks the voids again.
			    yield return entry;
			}
		}

		public IEnumerable<Entry> FilterAwardCheckEntries(IEnumerable<Entry> entries, IEnumerable<Category> categories)
		{
			return FilterCheckEntries(entries, categories, ETeamCardTransactionType.Award);
		}

		public IEnumerable<Entry> FilterRedeemCheckEntries(IEnumerable<Entry> entries, IEnumerable<Category> categories)
		{
			return FilterCheckEntries(entries, categories, ETeamCardTransactionType.Redeem);
		}

		private double CalculatePoints(IEnumerable<Entry> entries, IEnumerable<Category> categories,
		                              ETeamCardTransactionType transactionType)
		{
			var pointsTotal = 0.0;
			foreach (var entry in entries)
			{
				if (m_AlohaPosClient.IsCheckEntryVoided(entry))
					continue;

			    var item = entry.Itemdata;
			    if (item == null)
			        continue;
			    var itemCategories = categories.Where(c => c.Items.Any(i => i.Id == item.Id));
			    // Each matching category adds the entry amount times that category's points. For
			    // example, an amount of 3.5 in categories worth 2 and 1 gives 7 + 3.5 = 10.5.
			    // Unlike the filter, zero or negative totals are still added.
			    var categoryPoints = itemCategories.Sum(c => entry.Amt * m_LoyaltyConfiguration.GetCategoryPoints(c.Id, transactionType));
                pointsTotal += categoryPoints;
			}
			return pointsTotal;
		}

		public double CalculateAwardPoints(IEnumerable<Entry> entries, IEnumerable<Category> categories)
		{
			return CalculatePoints(entries, categories, ETeamCardTransactionType.Award);
		}

		public double CalculateRedeemPoints(IEnumerable<Entry> entries, IEnumerable<Category> categories)
		{
			return CalculatePoints(entries, categories, ETeamCardTransactionType.Redeem);
		}

		public TeamCardCheckResponse CheckCard(TeamCardCheckRequest request)
		{
            Debout.Log.Write("TeamCardLoyaltyController: CheckCard");
			try
			{
				// Online is the connection's status flag, and the monitor started during
				// construction keeps it current.
				if (m_TeamCardLoyaltyServiceConnection.Online)
				{
				    Debout.Log.Write("TeamCardLoyaltyController: CheckCard - online.");
				    return m_TeamCardLoyaltyServiceConnection.Remote.CheckCard(request);
				}
                Debout.Log.Write("TeamCardLoyaltyController: CheckCard - offline.");
			    return new TeamCardCheckResponse() { Result = ETeamCardResult.Offline };
			}
            catch (OfflineException)
            {
                // An OfflineException from the remote call gives the same Offline result as the
                // flag check.
                return new TeamCardCheckResponse() { Result = ETeamCardResult.Offline };
            }
		}

        public TeamCardPostTransactionsResponse PostTransactions(TeamCardPostTransactionsRequest request)
        {
            Debout.Log.Write("TeamCardLoyaltyController: PostTransactions");
            try
            {
                // Sending goes through the store-and-forward facade, not straight through the
                // connection. An OfflineException from it becomes an Offline response.
                return m_TeamCardPostTransactionsStoreAndForward.Dispatch(request);
            }
            catch (OfflineException)
            {
                return new TeamCardPostTransactionsResponse() { Result = ETeamCardResult.Offline };
            }
        }

		public void StoreAndForwardPostTransactions(TeamCardPostTransactionsRequest request)
		{
            Debout.Log.Write("TeamCardLoyaltyController: StoreAndForwardPostTransactions");
			// The facade saves the request in its file store for later sending, so the caller gets
			// no response.
			m_TeamCardPostTransactionsStoreAndForward.PersistAndExecuteLater(request);
		}

	}
}
