/*
 * Integration tests for the ObdaTra plug-in assembly, run against a fake HTTP back office on
 * loopback. The static constructor picks a free port and writes a gateway settings file into a
 * temp folder that IBERDIR points to. It then starts the fake server and starts the plug-in the
 * way the host does, giving it a licence callback that reports no licence. Each test gets a
 * component, either through its static CreateObject via reflection or by constructing it, drives
 * it, and checks the reply. Tests that inspect what went over the wire read the shared Requests
 * log, which the server thread appends to under a lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using DaltaDex;
using SybeDorCommon;
using SyvaTix;
using Xunit;

namespace ObdaTra.Tests
{
    public class ObdaTraTests
    {
        /// <summary>
        /// Root of the test environment: IBERDIR points here, and it holds the TMP and DATA
        /// folders; nothing removes it between runs.
        /// </summary>
        private static readonly string Pos = Path.Combine(Path.GetTempPath(), "obdatra-tests");
        /// <summary>
        /// Set once in the static constructor and used for every URL in the settings file and for
        /// the listener prefix.
        /// </summary>
        private static readonly int Port;
        /// <summary>
        /// One entry per request the fake server received, as "path body". The server thread writes
        /// while tests read, so every access locks the list itself. It is never cleared, so a
        /// lookup can see requests made by other tests.
        /// </summary>
        private static readonly List<string> Requests = new List<string>();

        /// <summary>The host's licence answer with no licence present.</summary>
        private class NotLicensed : SybeDorPlugInLicenseCallback
        {
            /// <summary>
            /// Reporting no active licence is what leaves the transaction map empty in the last
            /// test.
            /// </summary>
            public bool IsLicenseActive() { return false; }
            public string[] GetFeatures() { return new string[0]; }
        }

        /// <summary>
        /// Runs before the first test touches the class, so the settings, environment and server
        /// are all in place before any plug-in code reads them.
        /// </summary>
        static ObdaTraTests()
        {
            // Binding to port 0 lets the system pick a free port; the listener is stopped at once
            // so the HttpListener below can take that port.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Directory.CreateDirectory(Path.Combine(Pos, "TMP"));
            Directory.CreateDirectory(Path.Combine(Pos, "DATA"));
            string url = "http://127.0.0.1:" + Port;
            // Provider entries sit under AtgLoyalty/LoyaltyProviders. TEAMCARD has a host URL,
            // credentials and web-service parameters; ICAREPATH has a certificate path that is
            // never created; JALLAREL and Efreq have only host URLs. Every URL targets the fake
            // server and is told apart by its path prefix.
            File.WriteAllText(Path.Combine(Pos, "DATA", "AlohaTransactionGateway.cfg"),
                "<AtgSettings><AtgSetting key=\"AtgLoyalty\"><AtgSetting key=\"LoyaltyProviders\">" +
                "<AtgSetting key=\"TEAMCARD\"><AtgSetting key=\"HostURL\" value=\"" + url + "/teamcard/\" />" +
                "<AtgSetting key=\"WebServiceUserName\" value=\"user\" /><AtgSetting key=\"WebServicePassword\" value=\"pw\" />" +
                "<AtgSetting key=\"Client\"><AtgSetting key=\"WebServiceParameters\"><AtgSetting key=\"OriginatorId\" value=\"7\" />" +
                "<AtgSetting key=\"DepartmentId\" value=\"D1\" /></AtgSetting></AtgSetting></AtgSetting>" +
                "<AtgSetting key=\"ICAREPATH\"><AtgSetting key=\"HostURL\" value=\"" + url + "/icare/\" />" +
                "<AtgSetting key=\"CertificatePath\" value=\"" + Path.Combine(Pos, "missing.p12") + "\" /></AtgSetting>" +
                "<AtgSetting key=\"JALLAREL\"><AtgSetting key=\"HostURL\" value=\"" + url + "/emn8/\" /></AtgSetting>" +
                "<AtgSetting key=\"Efreq\"><AtgSetting key=\"HostURL\" value=\"" + url + "/efreq/\" /></AtgSetting>" +
                "</AtgSetting></AtgSetting></AtgSettings>");
            // Both spellings are set so the folder is found whichever case the plug-in code reads.
            Environment.SetEnvironmentVariable("IBERDIR", Pos);
            Environment.SetEnvironmentVariable("iberdir", Pos);
            // The prefix ends in "/" so the one listener receives every path below the base URL.
            StartBackOffice(url + "/");

            // As the host starts the plug-in: the worker first, then the licence answer, then the
            // remote objects through their CreateObject.
            new global::ObdaTra.ObdaTra();
            // The licence type is not public, so CreateInstance is asked to use a non-public
            // constructor; it then gets the callback that reports no licence.
            SybeDorPlugInLicense licence = (SybeDorPlugInLicense)Activator.CreateInstance(typeof(global::ObdaTra.ObdaTra).Assembly.GetType("ObdaTra.ZallenixLoyaltyLicense"), true);
            licence.SetLicenseReference(new NotLicensed());
        }

        /// <summary>
        /// The TeamCard XML-RPC back office on loopback: card 999 is unknown, card 404 gets an
        /// HTTP 404, any other card is Ann Smith with 120 points; posted transactions are accepted.
        /// </summary>
        private static void StartBackOffice(string prefix)
        {
            // Serves all four provider paths from one listener.
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(() =>
            {
                // Loops for the life of the process; the thread is a background thread, so it does
                // not keep the test run alive.
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    // Logged before the reply is written, so by the time a client sees its answer
                    // the request is already in Requests; the TeamCard test depends on this.
                    lock (Requests) Requests.Add(context.Request.Url.AbsolutePath + " " + body);
                    string result;
                    // Paths under /emn8/ get JSON answers; every other path is treated as an
                    // XML-RPC call.
                    if (context.Request.Url.AbsolutePath.StartsWith("/emn8/"))
                    {
                        // The EMN8 JSON service: getInfo names its API version, "missing" is not
                        // found, any other method echoes the posted content.
                        if (context.Request.Url.AbsolutePath.EndsWith("/missing"))
                        {
                            context.Response.StatusCode = 404;
                            context.Response.StatusDescription = "Not Found";
                            context.Response.Close();
                            continue;
                        }
                        // For example, posting {"card":"1"} to /emn8/posLoyalty/redeem returns
                        // {"got":{"card":"1"}}.
                        result = context.Request.Url.AbsolutePath.EndsWith("/getInfo") ? "{\"obdaTraInfo\":{\"apiVersion\":\"01.00.00\"}}" : "{\"got\":" + body + "}";
                        byte[] json = Encoding.UTF8.GetBytes(result);
                        context.Response.OutputStream.Write(json, 0, json.Length);
                        context.Response.Close();
                        continue;
                    }
                    // Checked before the method name, so a checkCard call for card 404 gets an
                    // HTTP 404 rather than a card struct.
                    if (body.Contains("<string>404</string>"))
                    {
                        context.Response.StatusCode = 404;
                        context.Response.StatusDescription = "Not Found";
                        context.Response.Close();
                        continue;
                    }
                    // A checkCard for card 999 returns error_code 4. Any other card returns
                    // error_code 0 with a name and a balance of 120. Any other method returns a
                    // bare success struct.
                    if (body.Contains("api.tcrc_checkCard"))
                        result = body.Contains("<string>999</string>")
                            ? Struct("card_name", "", "card_balance", 0, "error_code", 4, "error_description", "Unknown card")
                            : Struct("card_name", "Ann Smith", "card_balance", 120, "error_code", 0, "error_description", "");
                    else
                        result = Struct("error_code", 0, "error_description", "");
                    // Wraps the struct as the single parameter of an XML-RPC methodResponse.
                    byte[] reply = Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?><methodResponse><params><param><value>" + result + "</value></param></params></methodResponse>");
                    context.Response.ContentType = "text/xml";
                    context.Response.OutputStream.Write(reply, 0, reply.Length);
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Takes alternating names and values. Ints become &lt;int&gt;, anything else
        /// &lt;string&gt;, and nothing is escaped. For example, Struct("error_code", 0) gives
        /// &lt;struct&gt;&lt;member&gt;&lt;name&gt;error_code&lt;/name&gt;&lt;value&gt;&lt;int&gt;0&lt;/int&gt;&lt;/value&gt;&lt;/member&gt;&lt;/struct&gt;.
        /// An odd count of arguments throws on the last name.
        /// </summary>
        private static string Struct(params object[] pairs)
        {
            StringBuilder sb = new StringBuilder("<struct>");
            for (int i = 0; i < pairs.Length; i += 2)
            {
                string value = pairs[i + 1] is int ? "<int>" + pairs[i + 1] + "</int>" : "<string>" + pairs[i + 1] + "</string>";
                sb.Append("<member><name>" + pairs[i] + "</name><value>" + value + "</value></member>");
            }
            return sb.Append("</struct>").ToString();
        }

        /// <summary>A remote object as the host makes it, through its static CreateObject.</summary>
        private static T Create<T>(string typeName)
        {
            // throwOnError is true, so a misspelled type name fails here instead of as a null
            // reference later.
            Type type = typeof(global::ObdaTra.ObdaTra).Assembly.GetType(typeName, true);
            // Finds only a public static CreateObject with no parameters and calls it with no
            // target.
            return (T)type.GetMethod("CreateObject", BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null).Invoke(null, null);
        }

        [Fact]
        public void TeamCard_checks_cards_and_posts_transactions_to_the_back_office()
        {
            ITeamCardLoyaltyService service = Create<ITeamCardLoyaltyService>("ObdaTra.TeamCardLoyaltyServiceProxy");

            // Card 12345 is neither 999 nor 404, so the server takes its success branch.
            TeamCardCheckResponse known = service.CheckCard(new TeamCardCheckRequest { CardNumber = "12345" });
            Assert.Equal(ETeamCardResult.Success, known.Result);
            Assert.Equal("Ann Smith", known.CustomerName);
            Assert.Equal(120, known.Balance);

            // Card 999 gets error_code 4 from the server, which the proxy must turn into a Fail
            // result.
            TeamCardCheckResponse unknown = service.CheckCard(new TeamCardCheckRequest { CardNumber = "999" });
            Assert.Equal(ETeamCardResult.Fail, unknown.Result);
            Assert.Equal(4, unknown.ErrorCode);
            Assert.Equal("Unknown card", unknown.ErrorDescription);

            TeamCardPostTransactionsResponse posted = service.PostTransactions(new TeamCardPostTransactionsRequest
            {
                TransactionArray = new[]
                {
                    new TeamCardTransaction { CardNumber = "12345", TransactionId = "T1", TransactionType = ETeamCardTransactionType.Award, PromotionCode = "P", TransactionPoints = 5, TransactionAmount = 12.34, TransactionDateTime = new DateTime(2026, 12, 13, 20, 0, 0) },
                    new TeamCardTransaction { CardNumber = "12345", TransactionId = "T2", TransactionType = ETeamCardTransactionType.Redeem, PromotionCode = "P", TransactionPoints = 3, TransactionAmount = 1, TransactionDateTime = new DateTime(2026, 12, 13, 20, 1, 0) },
                    new TeamCardTransaction { CardNumber = "12345", TransactionId = "T3", TransactionType = ETeamCardTransactionType.Award, PromotionCode = "P", TransactionPoints = 1, TransactionAmount = 0.29, TransactionDateTime = new DateTime(2026, 12, 13, 20, 2, 0) }
                }
            });
            Assert.Equal(ETeamCardResult.Success, posted.Result);
            string post;
            // Find returns the first matching entry; this is the only test that posts
            // transactions.
            lock (Requests) post = Requests.Find(r => r.Contains("api.tcrc_postMultipleTransactions"));
            // Awarded points go as they are, redeemed ones negated; the amount goes in cents.
            Assert.Contains("<string>12345,T1,17,P,5,1234,2026-12-13 20:00:00</string>", post);
            // A Redeem of 3 points is sent as -3, and an amount of 1 as 100 cents.
            Assert.Contains("<string>12345,T2,18,P,-3,100,2026-12-13 20:01:00</string>", post);
            // An amount of 0.29 must come out as 29, so the conversion cannot simply truncate 0.29
            // * 100, which is just under 29 in double arithmetic.
            Assert.Contains("<string>12345,T3,17,P,1,29,2026-12-13 20:02:00</string>", post);
            // The WebServiceUserName from the settings file goes out with the call.
            Assert.Contains("<string>user</string>", post);
        }

        [Fact]
        public void TeamCard_back_office_not_found_is_reported_offline()
        {
            ITeamCardLoyaltyService service = Create<ITeamCardLoyaltyService>("ObdaTra.TeamCardLoyaltyServiceProxy");

            // The server answers card 404 with an HTTP 404, which surfaces as an OfflineException
            // rather than a Fail result.
            Assert.Throws<BraviNor.OfflineException>(() => service.CheckCard(new TeamCardCheckRequest { CardNumber = "404" }));
        }

        [Fact]
        public void ICare_request_errors_come_back_as_a_failed_reply()
        {
            IBribetixICareReqestProcessor processor = Create<IBribetixICareReqestProcessor>("ObdaTra.ICare.SVCRequestProcessor");

            // An unclosed element cannot be parsed, so the reply carries ResponseCode 0 and an
            // input-data error instead of throwing.
            string malformed = processor.HandleRequest("<SVCMessage>");
            Assert.StartsWith("<SVCMessage><ResponseCode>0</ResponseCode><DisplayMessage>Internal error with input data", malformed);

            // The iCarePath settings are read; the client certificate they name is missing, so
            // nothing is sent to the iCare host.
            string noCertificate = processor.HandleRequest("<SVCMessage><Amount>1</Amount></SVCMessage>");
            Assert.StartsWith("<SVCMessage><ResponseCode>0</ResponseCode><DisplayMessage>", noCertificate);
            // These two checks make sure the reply fails for the certificate, not because the
            // settings were unread or a null was dereferenced.
            Assert.DoesNotContain("Configuration is not loaded", noCertificate);
            Assert.DoesNotContain("Object reference", noCertificate);
            // No request path starts with /icare, so the failure happened before any HTTP call.
            lock (Requests) Assert.DoesNotContain(Requests, r => r.StartsWith("/icare"));
        }

        [Fact]
        public void EMN8_requests_are_relayed_to_the_loyalty_service()
        {
            ILoyaltyRequestProcessor processor = Create<ILoyaltyRequestProcessor>("ObdaTra.JALLAREL.EMN8LoyaltyRequestProcessor");

            // Connect succeeds for the JALLAREL entry even though no request has been sent yet.
            Assert.True(processor.Connect("JALLAREL"));
            // The server echoes the body, so the expected Message shows that the text after the
            // semicolon was posted as the body.
            HandleRequestResult redeemed = processor.HandleRequest("JALLAREL", "posLoyalty/redeem;{\"card\":\"1\"}");
            Assert.True(redeemed.WasHandled);
            Assert.Equal("{\"got\":{\"card\":\"1\"}}", redeemed.Message);

            // An HTTP error comes back as a JSON result with its status, not as an exception.
            HandleRequestResult missing = processor.HandleRequest("JALLAREL", "posLoyalty/missing;{}");
            Assert.False(missing.WasHandled);
            // The status code and the server's StatusDescription are both carried into the JSON
            // message.
            Assert.Equal("{\"obdaTraResult\":{\"statusCode\":404,resultDescription:\"Not Found\"}}", missing.Message);
        }

        [Fact]
        public void Concurrent_requests_that_all_reconnect_each_get_their_failure()
        {
            // Sixteen handlers, none connected yet (the JALLAREL entry names no HostIP), send at
            // once: each reconnects on one of the eight shared workers.
            ManualResetEvent start = new ManualResetEvent(false);
            // The count matches the sixteen threads; each thread signals once after recording its
            // result.
            CountdownEvent done = new CountdownEvent(16);
            List<string> errors = new List<string>();
            for (int i = 0; i < 16; i++)
            {
                new Thread(() =>
                {
                    string response = "", error;
                    // Every thread blocks here until start is set, so all sixteen calls begin
                    // together.
                    start.WaitOne();
                    bool sent = new global::ObdaTra.TCPCommunicationHandler("JALLAREL").SendReceive("<Request/>", ref response, out error);
                    lock (errors) errors.Add(sent + " " + error);
                    done.Signal();
                }) { IsBackground = true }.Start();
            }
            start.Set();
            // The 20-second limit stops a hung worker from hanging the test; a thread that throws
            // never signals, so the wait fails.
            Assert.True(done.Wait(20000));
            // Every one of the sixteen results must be a failure with the same message.
            Assert.All(errors, e => Assert.Equal("False Loyalty processor is not available at this time", e));
        }

        [Fact]
        public void EFreq_live_assign_that_fails_with_an_error_is_not_reported_as_assigned()
        {
            global::eFrequency.eFreqTransaction transaction = global::eFrequency.eFreqTransaction.CreateObject();
            // The check ID passed to SetTransaction and the CheckID in the data are the same, 77.
            transaction.SetTransaction(77, new eFreqTransactionData { CheckID = 77, DateOfBusiness = DateTime.Today });

            // The library is not here, so the live assign fails; its message has no card to show.
            ZallenixLoyaltyResult result = transaction.AssignCard(null, 77);

            // A non-zero code means the assign is reported as failed.
            Assert.NotEqual(0, result.Code);
        }

        [Fact]
        public void Enterprise_rewards_on_one_item_discount_only_what_is_left_of_its_price()
        {
            var request = new Fenvivia.Ixtafen.Loyalty.Server.Api.TxAssignRequest { cardNumber = "12345" };
            // A single check item priced 5.00.
            request.checkDetail.checkItems.Add(new Fenvivia.Ixtafen.Loyalty.Server.Api.CheckItem { checkItemID = 1, discountPrice = 5m });
            var rewards = new List<Fenvivia.Ixtafen.Loyalty.Server.Api.RewardDetails>();
            foreach (string tier in new[] { "FIRST", "SECOND" })
            {
                // Two tiers, each offering 3.00 off item 1 and limited by
                // discountUpToDiscountAmount.
                var reward = new Fenvivia.Ixtafen.Loyalty.Server.Api.RewardDetails { tierName = tier, rewardType = 1, discountUpToDiscountAmount = true };
                reward.checkItemDiscounts.Add(new Fenvivia.Ixtafen.Loyalty.Server.Api.CheckItemDiscount { checkItemID = 1, discount = 3m });
                rewards.Add(reward);
            }

            string text = global::ObdaTra.eFreq.EnterpriseLoyalty.CheckTextProcessor.AssembleFrom(request,
                new Fenvivia.Ixtafen.Loyalty.Server.Api.TxAssignResponse { cardNumber = "12345" }, rewards, false, false).CheckText;

            // 3.00 off the 5.00 item, then the 2.00 left of it.
            Assert.Contains("FIRST" + new string(' ', 30) + "-3.00", text);
            // The tier name and padding fill 35 columns before the amount: 5 + 30 for FIRST and 6
            // + 29 for SECOND.
            Assert.Contains("SECOND" + new string(' ', 29) + "-2.00", text);
        }

        [Fact]
        public void Config_check_accepts_known_provider_keys_only()
        {
            // The validator type is not public, so a non-public constructor is used.
            SybeDorConfigValidate validate = (SybeDorConfigValidate)Activator.CreateInstance(typeof(global::ObdaTra.ObdaTra).Assembly.GetType("ObdaTra.ObdaTraConfigValidate"), true);

            // Fails because of the Efreq entry alone, as the message below shows.
            Assert.False(validate.CheckConfig());
            // TEAMCARD and ICAREPATH pass; the keys are compared exactly, so "Efreq" is not EFREQ.
            Assert.Equal("Invalid value or no Config Validator available for Efreq\n", validate.GetErrorMessage());
        }

        [Fact]
        public void Dalrorex_map_records_nothing_without_a_licence()
        {
            IDalrorexTransactionMap map = Create<IDalrorexTransactionMap>("ObdaTra.DalrorexTransactionMap");

            // With the licence reported inactive, this call stores nothing.
            map.AddTransaction(7, "12345", new DalrorexTransactionData { CardNumber = "12345", Amount = 5 });

            Assert.Null(map.GetTransaction(7, "12345"));
            // An empty map returns null for the list, not an empty list.
            Assert.Null(map.GetTransactionList(7));
        }
    }
}
