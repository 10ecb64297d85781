/*
 * Tests the IxtaRo loyalty plug-in's pieces one at a time with interfaces answered by lambdas:
 * starting under the activity host, the connection manager that queues actions the loyalty server
 * cannot take and replays them, the retrying API wrapper, the store configuration file with its
 * card-series check, and the verifier that refuses requests on missing or closed checks. A static
 * constructor points the POS environment variables at one temporary folder before any test runs.
 * Tests that write files get a folder of their own from NewFolder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using Amib.Threading;
using AlohaTransactionGateway.ActivityHost;
using AtgConnect;
using Fenvivia.Ixtafen.Loyalty.Server.Api;
using Fenvivia.Ixtafen.Loyalty.Server.Exceptions;
using global::IxtaRo.Interfaces;
using global::IxtaRo.OfflineManagement;
using LoyaltyRetry;
using StoreConfigFile;
using SybeDorEnterpriseLoyaltyClient;
using TelteBex;
using Xunit;

namespace IxtaRo.Tests
{
    public class IxtaRoTests
    {
        /// <summary>
        /// One shared POS folder for the whole class; only NewFolder's subfolders differ between
        /// tests.
        /// </summary>
        private static readonly string Pos = Path.Combine(Path.GetTempPath(), "ixtaro-tests");

        static IxtaRoTests()
        {
            Directory.CreateDirectory(Path.Combine(Pos, "TMP"));
            // Both spellings are set because environment variable names are case-sensitive on some
            // platforms.
            Environment.SetEnvironmentVariable("iberdir", Pos);
            Environment.SetEnvironmentVariable("IBERDIR", Pos);
            Environment.SetEnvironmentVariable("LOCALDIR", Pos);
            Environment.SetEnvironmentVariable("TERM", "1");
        }

        private static string NewFolder(string name)
        {
            // A random suffix keeps each test's queue and error files apart from those of other
            // tests and earlier runs.
            string folder = Path.Combine(Pos, name + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void HostStartsIxtaRoToWaitForThePosObjects()
        {
            List<string> hostLog = new List<string>();
            // hostLog.Add collects the host's status lines for the assertion below.
            ActivityPluginHost host = new ActivityPluginHost(hostLog.Add, new NullLogWriter(), 1);

            host.Load(new[] { typeof(global::IxtaRo.IxtaRo) });
            host.Close();

            Assert.Contains("Activity plug-in started: IxtaRo.IxtaRo", hostLog);
            // The POS objects are licensed COM objects this machine does not get, so the loyalty
            // service is not set up: the plug-in waits for them to become ready.
            Assert.False(AlohaEntitiesFactory.GetAlohaEntities().IsReady);
        }

        [Fact]
        public void ActionsTheServerCannotTakeAreQueuedAndReplayed()
        {
            string folder = NewFolder("queue");
            bool serverUp = false;
            List<string> sent = new List<string>();
            Fake<ILoyaltyApi> api = new Fake<ILoyaltyApi>((name, args) =>
            {
                // The throw comes before sent.Add, so sent lists only calls made once the server
                // is up.
                if (!serverUp) throw new SocketException(10061);
                sent.Add(name);
                if (name == "TxAssign") return new TxAssignResponse { cardNumber = "1234", rewards = { new RewardDetails { rewardProgramID = 7 } } };
                if (name == "TxDelete") throw new EFreqApiException(256, "refused");
                return null;
            });
            Dictionary<uint, bool> online = new Dictionary<uint, bool>();
            Fake<IOfflineCheckFlagsManager> flags = new Fake<IOfflineCheckFlagsManager>((name, args) =>
            {
                if (name == "SetCheckOnlineFlag") online[(uint)args[0]] = (bool)args[1];
                // A check counts as online until SetCheckOnlineFlag records otherwise.
                return name == "GetCheckOnlineFlag" ? (object)(!online.ContainsKey((uint)args[0]) || online[(uint)args[0]]) : null;
            });
            Fake<ILoyaltyDataAccess> data = new Fake<ILoyaltyDataAccess>((name, args) => name == "get_CheckFlagsManager" ? flags.Object : null);
            LoyaltyActionQueue queue = new LoyaltyActionQueue(new NullLogWriter(), Path.Combine(folder, "loyaltyqueue"), Path.Combine(folder, "loyaltyerrors"));
            // The manager gets the API, the data access whose flags manager is the lambda above,
            // and the queue backed by the two files in this test's folder.
            LoyaltyConnectionManager manager = new LoyaltyConnectionManager(new NullLogWriter(), api.Object, data.Object, queue);

            // Offline the assign is answered without rewards and the check is flagged offline; the
            // close of that check then goes to the queue behind it.
            TxAssignResponse response = manager.TxAssign(Guid.NewGuid(), new TxAssignRequest { checkID = 42, cardNumber = "1234" });
            System.Threading.Thread.Sleep(50);
            manager.TxClose(Guid.NewGuid(), new TxCloseRequest { checkID = 42, cardNumber = "1234" });
            // The offline assign returns no rewards, flags check 42 offline, and leaves two
            // actions queued: the assign and the close.
            Assert.Empty(response.rewards);
            Assert.False(online[42]);
            Assert.Equal(2, queue.Count);

            serverUp = true;
            // Replay sends the queued assign; its answer carries reward program 7, which the
            // manager follows with TxAccept before the queued close.
            manager.TryToReconnect();
            // The replayed assign is accepted with its rewards rejected.
            Assert.Equal(new[] { "TxAssign", "TxAccept", "TxClose" }, sent);
            Assert.Equal(0, queue.Count);

            // A refusal of the server reaches the caller and is not queued.
            Assert.Throws<EFreqApiException>(() => manager.TxDelete(Guid.NewGuid(), new TxDeleteRequest { checkID = 43 }));
            // The refused delete leaves the queue empty.
            Assert.Equal(0, queue.Count);
        }

        [Fact]
        public void AnAcceptAndCloseTheServerCannotTakeIsQueued()
        {
            string folder = NewFolder("acceptclose");
            Fake<ILoyaltyApi> down = new Fake<ILoyaltyApi>((name, args) => { throw new SocketException(10061); });
            Fake<IOfflineCheckFlagsManager> flags = new Fake<IOfflineCheckFlagsManager>((name, args) => name == "GetCheckOnlineFlag" ? (object)true : null);
            Fake<ILoyaltyDataAccess> data = new Fake<ILoyaltyDataAccess>((name, args) => name == "get_CheckFlagsManager" ? flags.Object : null);
            LoyaltyActionQueue queue = new LoyaltyActionQueue(new NullLogWriter(), Path.Combine(folder, "loyaltyqueue"), Path.Combine(folder, "loyaltyerrors"));
            LoyaltyConnectionManager manager = new LoyaltyConnectionManager(new NullLogWriter(), new LoyaltyApiLogging.LoggingLoyaltyApi(down.Object), data.Object, queue);

            // The logging layer of the plug-in's server client passes the failure on, so the
            // accept and close of the check is kept for later.
            manager.TxAcceptClose(Guid.NewGuid(), new TxAcceptRequest { checkID = 42, cardNumber = "1234" }, Guid.NewGuid(), new TxCloseRequest { checkID = 42, cardNumber = "1234" });
            // Accept and close go into the queue as one action.
            Assert.Equal(1, queue.Count);
        }

        [Fact]
        public void ServerCallsAreTriedAgainOnlyForNetworkFailures()
        {
            int tries = 0;
            // Allows three attempts: the first two throw IOException, the third returns CLAIM42,
            // so tries ends at 3.
            RetryingLoyaltyApi retrying = new RetryingLoyaltyApi(new NullLogWriter(), 3, 1, new Fake<ILoyaltyApi>((name, args) =>
            {
                if (++tries < 3) throw new IOException("connection reset");
                return "CLAIM42";
            }).Object);
            Assert.Equal("CLAIM42", retrying.GetClaimId(1, 42, DateTime.Today));
            Assert.Equal(3, tries);

            tries = 0;
            RetryingLoyaltyApi down = new RetryingLoyaltyApi(new NullLogWriter(), 3, 1, new Fake<ILoyaltyApi>((name, args) => { tries++; throw new SocketException(10061); }).Object);
            // A SocketException on every attempt is thrown to the caller after the third try.
            Assert.Throws<SocketException>(() => down.TxLookup(Guid.NewGuid(), "smith"));
            Assert.Equal(3, tries);

            tries = 0;
            RetryingLoyaltyApi refusing = new RetryingLoyaltyApi(new NullLogWriter(), 3, 1, new Fake<ILoyaltyApi>((name, args) => { tries++; throw new EFreqApiException(256, "invalid card"); }).Object);
            Assert.Throws<EFreqApiException>(() => refusing.TxLookup(Guid.NewGuid(), "smith"));
            // The API's own refusal is thrown at once, after one try.
            Assert.Equal(1, tries);
        }

        [Fact]
        public void StoreConfigurationIsKeptInEnterpriseJsonAndChecksCardSeries()
        {
            string file = Path.Combine(NewFolder("config"), "enterprise.json");
            SmartThreadPool pool = new SmartThreadPool();
            // The manager is given the thread pool the test waits on and shuts down.
            StoreConfigFileManager manager = new StoreConfigFileManager(file, pool, new NullLogWriter());
            manager.Configuration = new StoreConfiguration
            {
                series = new List<SeriesInfo> { new SeriesInfo { prefix = "60" } },
                seriesRange = new List<SeriesRangeInfo> { new SeriesRangeInfo { rangePrefix = "AE", rangeStartNumber = 100, rangeEndNumber = 199 } }
            };
            // Waits for the pool to go idle so the configuration is in the file before a second
            // manager reads it back.
            pool.WaitForIdle();

            StoreConfiguration reread = new StoreConfigFileManager(file, pool, new NullLogWriter()).Configuration;
            // 6012345678 matches the series prefix 60 and AE150 falls inside the AE range 100 to
            // 199; AE200 is past the range end and is refused with error code 512.
            reread.CheckCard("6012345678");
            reread.CheckCard("AE150");
            Assert.Equal(512, Assert.Throws<EFreqApiException>(() => reread.CheckCard("AE200")).ErrorCode);
            // A store without series takes any card.
            new StoreConfiguration().CheckCard("AE200");
            pool.Shutdown();
        }

        [Fact]
        public void LoyaltyRequestsOnMissingOrClosedChecksAreRefused()
        {
            Fake<ICheckOps> open = new Fake<ICheckOps>((name, args) => name == "get_Closed" ? (object)false : null);
            Fake<ICheckOps> closed = new Fake<ICheckOps>((name, args) => name == "get_Closed" ? (object)true : null);
            Fake<ITerminalOps> terminal = new Fake<ITerminalOps>((name, args) =>
            {
                if (name != "GetCheckOps") return null;
                int checkId = (int)args[0];
                // Check 1 is open and check 2 closed; for any other id the out argument is null
                // and the result is a failure.
                args[1] = checkId == 1 ? open.Object : checkId == 2 ? closed.Object : null;
                return checkId <= 2 ? new AtgResult() : new AtgResult(-1, "not found", "not found");
            });
            Fake<IAlohaEntities> entities = new Fake<IAlohaEntities>((name, args) => name == "FindTerminalOps" ? terminal.Object : null);
            Fake<ExternalLoyaltyInterface> api = new Fake<ExternalLoyaltyInterface>((name, args) => name == "RequestLoyaltyStatus" ? (object)5 : null);
            // The verifier looks up checks through terminal 1's ops before passing a request on to
            // the loyalty interface.
            LoyaltyDataVerifier verifier = new LoyaltyDataVerifier(api.Object, entities.Object, 1);

            Assert.Equal(5, verifier.RequestLoyaltyStatus(1, "1234"));
            Assert.Throws<LoyaltyCheckClosedException>(() => verifier.RequestLoyaltyStatus(2, "1234"));
            Assert.Throws<LoyaltyCheckNotFoundException>(() => verifier.DeleteCard("r1", 3, "1234", 0, new LoyaltyManagerApproval()));
            // Only the request on the open check reaches the loyalty interface; the closed and
            // missing checks are refused before any call.
            Assert.Equal(1, api.Calls.Count(call => call == "RequestLoyaltyStatus"));
            Assert.DoesNotContain("DeleteCard", api.Calls);
        }
    }
}
