/*
 * Tests the loyalty API client against a loopback server that speaks its length-framed
 * property-bag protocol. A TxAssign call sends POST, QUERY and ACK bags in that order, and the
 * reply to QUERY is mapped into the response's rewards and vouchers. Server errors in that reply
 * are raised as exceptions carrying the code, and an authorization code gets its own exception
 * type. Each test gives the server a reply function per command, then checks both the response and
 * the requests the server kept.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Fenvivia.Ixtafen.Loyalty.Common.Extensions;
using Fenvivia.Ixtafen.Loyalty.Common.PropBag;
using Fenvivia.Ixtafen.Loyalty.Server;
using Fenvivia.Ixtafen.Loyalty.Server.Api;
using Fenvivia.Ixtafen.Loyalty.Server.Exceptions;
using Xunit;

namespace FenviviaIxtafenLoyaltyServer.Tests
{
    public class LoyaltyApiTests
    {
        /// <summary>
        /// A loyalty server on loopback: answers each framed request bag with the reply the test
        /// gives for its command, and keeps the requests it got.
        /// </summary>
        private sealed class LoopbackServer : IDisposable
        {
            /// <summary>
            /// Port 0 takes a free port; Port reads back the one actually bound.
            /// </summary>
            private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
            private readonly Func<PropertyBagImpl, PropertyBagImpl> _reply;
            /// <summary>
            /// Requests is filled on the server thread, so additions take its lock.
            /// </summary>
            public readonly List<PropertyBagImpl> Requests = new List<PropertyBagImpl>();

            public LoopbackServer(Func<PropertyBagImpl, PropertyBagImpl> reply)
            {
                _reply = reply;
                _listener.Start();
                // A background thread does not keep the test process alive if Serve is still
                // blocked in accept.
                new Thread(Serve) { IsBackground = true }.Start();
            }

            public int Port { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }

            /// <summary>
            /// Clients are served one at a time. Each frame is a four-byte length followed by that
            /// many bytes of an encoded bag, and every request frame gets one reply frame in the
            /// same form.
            /// </summary>
            private void Serve()
            {
                try
                {
                    // When Dispose stops the listener, the blocked accept throws and the outer
                    // catch ends the thread.
                    while (true)
                    {
                        using (var client = _listener.AcceptTcpClient())
                        using (var stream = client.GetStream())
                        {
                            while (true)
                            {
                                byte[] data;
                                // A failed length read means the client has closed, so the loop
                                // moves on to accept the next connection.
                                try { data = new byte[stream.ReadInt()]; }
                                catch (IOException) { break; }
                                stream.receive(data);
                                // The codec argument 1 matches the one used to encode the reply
                                // below.
                                var request = (PropertyBagImpl)PropertyBagCodex.fromStream(new MemoryStream(data), 1);
                                lock (Requests) Requests.Add(request);
                                var output = new MemoryStream();
                                PropertyBagCodex.toStream(_reply(request), output, 1);
                                // The reply's length goes first, so the client knows how many
                                // bytes to read.
                                stream.WriteInt((int)output.Length);
                                stream.Write(output.ToArray(), 0, (int)output.Length);
                            }
                        }
                    }
                }
                catch (Exception) { }
            }

            public void Dispose() { _listener.Stop(); }
        }

        /// <summary>
        /// Arguments come in triples of name, type constant and value. A count that is not a
        /// multiple of three throws on the missing entries.
        /// </summary>
        private static PropertyBagImpl Bag(params object[] nameTypeValue)
        {
            var bag = new PropertyBagImpl();
            for (int i = 0; i < nameTypeValue.Length; i += 3)
                bag.addProperty((string)nameTypeValue[i], (int)nameTypeValue[i + 1], nameTypeValue[i + 2]);
            return bag;
        }

        private static ILoyaltyApi CreateApi(LoopbackServer server)
        {
            // Company, store and terminal are fixed. The server name and port point the API at the
            // loopback server.
            return ApiFactory.Create(new ApiOptions { Company = "ACME", StoreId = 12, Terminal = "T1", ServerName = "127.0.0.1", Port = server.Port });
        }

        [Fact]
        public void AssignPostsQueriesAndMapsTheRewards()
        {
            var reward = Bag("tierID", PropertyBag.DT_UINT, 3u, "rewardProgramID", PropertyBag.DT_UINT, 7u,
                "hstRewardProgramID", PropertyBag.DT_UINT, 70u, "tierName", PropertyBag.DT_STRING, "Free Soda",
                "rewardType", PropertyBag.DT_UINT, 1u, "iteration", PropertyBag.DT_UINT, 1u,
                "voucherText", PropertyBag.DT_STRING, "<PRINTLINE>Soda</PRINTLINE>");
            var checkVoucher = Bag("voucherText", PropertyBag.DT_STRING, "<PRINT><DOCTYPE>57</DOCTYPE><COMMANDS>Thanks</COMMANDS></PRINT>");
            var answer = Bag("result", PropertyBag.DT_UINT, 0u, "cardNumber", PropertyBag.DT_STRING, "6001",
                "maximumRewardsToAccept", PropertyBag.DT_UINT, 2u,
                "rewards", PropertyBag.DT_ARRAY, new PropertyBagImpl[] { reward },
                "checkTextVouchers", PropertyBag.DT_ARRAY, new PropertyBagImpl[] { checkVoucher });

            // Only QUERY gets the prepared answer; POST and ACK get an empty bag.
            using (var server = new LoopbackServer(r => (string)r.getProperty("command") == "QUERY" ? answer : new PropertyBagImpl()))
            {
                var request = new TxAssignRequest { cardNumber = "6001", checkID = 15, dateOfBusiness = new DateTime(2015, 3, 7) };
                var response = CreateApi(server).TxAssign(Guid.NewGuid(), request);

                Assert.Equal("6001", response.cardNumber);
                Assert.Equal(2, response.maximumRewardsToAccept);
                Assert.Equal("Free Soda", response.rewards[0].tierName);
                Assert.Equal("<PRINTLINE>Soda</PRINTLINE>", response.rewards[0].voucherText1);
                // The single check voucher given comes back as otherVoucherText.
                Assert.Equal("<PRINT><DOCTYPE>57</DOCTYPE><COMMANDS>Thanks</COMMANDS></PRINT>", response.otherVoucherText);
                // No immediate voucher is in the answer, so that text is empty rather than null.
                Assert.Equal("", response.immediateVoucherText);

                // One TxAssign makes three exchanges, in the order POST, QUERY, ACK.
                Assert.Equal(new[] { "POST", "QUERY", "ACK" }, server.Requests.ConvertAll(r => (string)r.getProperty("command")));
                var post = server.Requests[0];
                Assert.Equal("TxAssign", post.getProperty("txFunction"));
                Assert.Equal("ACME", post.getProperty("companyId"));
                // The request's own fields travel in a nested "parameters" bag inside the POST.
                Assert.Equal("6001", ((PropertyBagImpl)post.getProperty("parameters")).getProperty("cardNumber"));
            }
        }

        [Fact]
        public void ServerErrorIsRaisedWithItsCode()
        {
            // A result of 1 marks a failure, and errorCode 769 should come back in the exception.
            var answer = Bag("result", PropertyBag.DT_UINT, 1u, "errorCode", PropertyBag.DT_UINT, 769u,
                "errorMessage", PropertyBag.DT_STRING, "The member has reached the maximum visit per day limit.");
            using (var server = new LoopbackServer(r => (string)r.getProperty("command") == "QUERY" ? answer : new PropertyBagImpl()))
            {
                var error = Assert.Throws<EFreqApiResponseException>(() =>
                    CreateApi(server).TxAssign(Guid.NewGuid(), new TxAssignRequest { cardNumber = "6001", checkID = 15 }));
                Assert.Equal(769, error.ErrorCode);
                // All three exchanges still reach the server, including the ACK after the failing
                // QUERY.
                Assert.Equal(3, server.Requests.Count);
            }

            var refused = Bag("result", PropertyBag.DT_UINT, 1u, "errorCode", PropertyBag.DT_UINT, (uint)ApiConstants.FQ_ERROR_AUTHORIZATION,
                "errorMessage", PropertyBag.DT_STRING, "Bad password");
            // This server answers every command with the authorization error.
            using (var server = new LoopbackServer(r => refused))
            {
                var error = Assert.Throws<EFreqApiNotAuthorizedException>(() =>
                    CreateApi(server).TxTransfer(Guid.NewGuid(), new TxTransferRequest { cardNumber = "6001", oldCheckID = 15, newCheckID = 16 }));
                // The exception's message is the server's errorMessage.
                Assert.Equal("Bad password", error.Message);
            }
        }

        [Fact]
        public void ClaimIdShiftsAndEncodesInBase32()
        {
            // The server only has to exist for the API to be created; it answers each command with
            // an empty bag. The claim id is checked against a fixed expected string for these
            // arguments.
            using (var server = new LoopbackServer(r => new PropertyBagImpl()))
            {
                Assert.Equal("*yg-x-bnwys", CreateApi(server).GetClaimId(12, 6, new DateTime(2015, 3, 7)));
            }
        }
    }
}
