/*
 * Runs OrderPoint and REST client discovery in one process to check that display orders and
 * log-ins reach a ZallenixOrderPointClientHandler. The constructor writes a settings file into a
 * temporary POS folder, points IBERDIR at it and reloads the settings. It then creates OrderPoint
 * on the REST server before starting the server, and only then starts discovery with the order
 * point factory. Dispose stops discovery before the server and deletes the folder.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using DraneLor;
using SybeDorAlohaActivityReceiver;
using SybeDorDisplayBoard;
using SyveTix.Http;
using SyveTix.REST;
using TelmeRix.Consumers;
using TelmeRix.Consumers.Utils;
using TelmeRix.Data;
using TelteBex;
using Xunit;

namespace TelmeRix.Tests
{
    // The simple OCD board of terminal 1 on the REST server (127.0.0.1, ports from the POS folder's
    // settings), and the discovery that creates its order point client (019).
    public class OrderPointTests : IDisposable
    {
        /// <summary>
        /// A GUID gives each test instance its own folder.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "TelmeRixTests" + Guid.NewGuid().ToString("N"));
        private readonly AtgRestServer _server;
        private readonly RESTClientDiscovery _discovery;
        private readonly RouterOfTest _router = new RouterOfTest();
        private readonly Fake<SybeDorAlohaActivityEvents> _activity = new Fake<SybeDorAlohaActivityEvents>();

        public OrderPointTests()
        {
            Directory.CreateDirectory(Path.Combine(_dir, "DATA"));
            // Settings with a fixed local port and a discovery group bound to the loopback
            // interface.
            File.WriteAllText(Path.Combine(_dir, "DATA", "AlohaTransactionGateway.cfg"),
                "<AtgSettings><AtgSetting key=\"AlohaTransactionGateway\">" +
                "<AtgSetting key=\"EQL_LocalPort\"><AtgSetting key=\"port\" value=\"18958\"/></AtgSetting>" +
                "<AtgSetting key=\"RestDiscoveryPort\"><AtgSetting key=\"port\" value=\"45958\"/><AtgSetting key=\"group\" value=\"239.255.77.58\"/><AtgSetting key=\"interface\" value=\"127.0.0.1\"/></AtgSetting>" +
                "</AtgSetting></AtgSettings>");
            Environment.SetEnvironmentVariable("IBERDIR", _dir);
            // A test class run earlier may have read the settings before this folder was set.
            AtgSettings.Instance.Reload();

            _server = AtgRestServer.Initialize(ZallenixRestServerLocation.EQL_Local);
            var producerFactory = new HttpProducerFactory(new NullLogWriter());
            // The OrderPoint is not kept in a field; the test reaches it only through the router
            // and the activity events passed here.
            new OrderPoint(1, 1, _server, producerFactory, new LoginTracker(_activity.Object), _router, new NullLogWriter());
            _server.Start();
            _discovery = new RESTClientDiscovery(_server, producerFactory, new NullLogWriter());
            _discovery.Factories.Add(new ZallenixOrderPointClientHandlerFactory());
            _discovery.Start();
        }

        public void Dispose()
        {
            _discovery.Dispose();
            _server.Stop();
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void OrdersAndLogInsReachTheOrderPointClient()
        {
            // Waits up to 20 seconds for discovery to produce the client.
            var client = _discovery.WaitForClient<ZallenixOrderPointClientHandler>(20000);
            Assert.NotNull(client);
            Assert.Equal(1, client.TerminalId);
            var orders = new BlockingCollection<DisplayUpdateData>();
            var logIns = new BlockingCollection<int>();
            // Handlers are attached before anything is sent, so no order or log-in can be missed.
            client.StartOrderEvent += data => orders.Add(data);
            client.UpdateOrderEvent += data => orders.Add(data);
            client.LogInEvent += termId => logIns.Add(termId);

            DisplayUpdateData order;
            _router.Send(DisplayBoardMessages.StartOrder, new StartOrderDto());
            Assert.True(orders.TryTake(out order, 10000), "the start did not reach the client");
            // Check 10 is the default check of RouterOfTest.
            Assert.Equal(10, order.CheckId);

            // The amounts are sent as text from double.ToString and are expected back as the
            // number 1.99 in SubTotal.
            _router.Send(DisplayBoardMessages.AddItem, new AddItemDto
            {
                Entry = new DisplayBoardEntryDto { Id = new EntryIdentifier { Id = 1 }, Name = "Burger", Price = 1.99.ToString() },
                Subtotal = 1.99.ToString(), Tax = 0.1.ToString(), Total = 2.09.ToString()
            });
            Assert.True(orders.TryTake(out order, 10000), "the update did not reach the client");
            Assert.Equal("Burger", order.CheckEntries[0].DisplayName);
            Assert.Equal(1.99, order.SubTotal);

            int logIn;
            // Raises LogInEvent for terminal 1; the client's handler receives the terminal id.
            _activity.Raise("LogInEvent", 1, 100, "Ann");
            Assert.True(logIns.TryTake(out logIn, 10000), "the log-in did not reach the client");
            Assert.True(client.IsLoggedIn);
        }
    }
}
