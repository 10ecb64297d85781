/*
 * Tests the socket paths that carry automation activities out for recording and back for playback.
 * In the first test a Server stands in for the local recorder and a raw TcpListener for the
 * publisher; AutomationClient.Instance records one COM activity, which arrives as a batch holding
 * one EventDto, then the test accepts the client's subscription, sends the event back and waits
 * for the registered player to run. The second test runs a PublishingServer in its own AppDomain
 * and checks that a subscriber connecting after a client that left unsubscribed is still taken.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Aloha.Automation.Integration;
using Aloha.Automation.Integration.Dtos;
using Aloha.Automation.Integration.Remoting;
using Aloha.Automation.Integration.Serialization;
using Aloha.Automation.Integration.Serialization.TypeSpecific;
using Xunit;

namespace Aloha.Tests
{
    public class RecordAndPlaybackTests
    {
        [Fact]
        public void RecordsAPosActivityAndPlaysItBack()
        {
            // One serializer for both sides: it reads what the client records and writes what the
            // test sends back for playback.
            var serializer = new CompositeSerializer();
            // The local recorder (the automation agent's side) on loopback port 8197.
            var recorded = new List<object>();
            var localRecorder = new Server(SocketBoundary.CreateTcpSocket(), new IPEndPoint(IPAddress.Loopback, PublishingServer.LocalRecorderPort),
                new NetworkSerializer(new MemorySerializer(serializer)), new BackgroundProcessor(), () => new RunRepeatedlyProcessor());
            // Ping commands are left out so only recorded batches are counted; the lock is needed
            // because entries arrive on the server's thread while the test reads the list on its
            // own.
            localRecorder.EntryReceived += (s, e) => { if (!e.IsCommandNamed("Ping")) lock (recorded) recorded.Add(e.Entry.Value); };
            Assert.True(localRecorder.Start());
            // The publisher of activities to play, on loopback port 8196.
            var publisher = new TcpListener(IPAddress.Loopback, SocketCommunicator.PublisherServerPort);
            // Started before the client is used, so the client's connection waits in the backlog
            // until AcceptSocket below.
            publisher.Start();

            ComActivityDto played = null;
            var playedSignal = new ManualResetEvent(false);
            var client = AutomationClient.Instance;
            // Registered before anything is played; the action stores the activity and releases
            // the wait below.
            client.RegisterActivityPlayer<ComActivityDto>(a => { played = a; playedSignal.Set(); }, "Plays {0}", "AddItem");
            client.Record(new ComActivityDto("IIberFuncs", "AddItem", new Dictionary<string, object> { { "ItemId", 1001 } }, null));
            // The list is read right after this with no wait, so the test relies on this call
            // having delivered the batch.
            client.FinishSendingEvents();

            object entry;
            lock (recorded) entry = Assert.Single(recorded);
            // The single entry is itself a collection, and it holds exactly one EventDto.
            var recordedEvent = (EventDto)Assert.Single((System.Collections.IEnumerable)entry);
            var activity = Assert.IsType<ComActivityDto>(recordedEvent.Activity);
            Assert.Equal("AddItem", activity.MethodName);

            using (Socket subscriber = publisher.AcceptSocket())
            {
                var communicator = new SocketCommunicator(serializer);
                // The first message the client sends on the publisher connection is a LogEntry
                // naming its module, Takeout here.
                Assert.Equal(Module.Takeout, communicator.Receive<LogEntry>(subscriber).Value);
                // The recorded event goes back wrapped the same way; the client hands it to the
                // ComActivityDto player registered above.
                Assert.True(communicator.Send(new LogEntry(recordedEvent), subscriber));
                Assert.True(playedSignal.WaitOne(5000));
            }
            publisher.Stop();
            Assert.Equal("IIberFuncs", played.InterfaceName);
            // Parameters are recorded encrypted; the played activity decrypts them.
            Assert.NotEqual("1001", Assert.Single(played.Parameters).Value);
            played.Decrypt();
            Assert.Equal("1001", Assert.Single(played.Parameters).Value);
        }

        [Fact]
        public void APublisherTakesAProductAfterAClientThatLeftWithoutSubscribing()
        {
            // The publisher holds port 8196 for good (it has no stop): it runs in a domain of its own, unloaded after.
            var setup = AppDomain.CurrentDomain.SetupInformation;
            // The new domain loads this test assembly from its own directory, so the callback's
            // type can be found there.
            setup.ApplicationBase = Path.GetDirectoryName(typeof(RecordAndPlaybackTests).Assembly.Location);
            AppDomain domain = AppDomain.CreateDomain("publisher", null, setup);
            // DoCallBack runs the static method inside the new domain; its result comes back
            // through the domain's data slot, since the two domains share no static state.
            domain.DoCallBack(SubscribeAfterAClientThatLeft);
            bool subscribed = (bool)domain.GetData("subscribed");
            // Unloading the domain releases the publisher and the port it holds.
            AppDomain.Unload(domain);
            Assert.True(subscribed);
        }

        private static void SubscribeAfterAClientThatLeft()
        {
            var publisher = new PublishingServer(new CompositeSerializer());
            publisher.Start();
            using (var leaving = new TcpClient())
                leaving.Connect(IPAddress.Loopback, SocketCommunicator.PublisherServerPort);
            Assert.True(new SubscribingClient(Module.Takeout, new CompositeSerializer()).Connect());
            bool subscribed = false;
            // Polls up to 50 times at 100 ms (about 5 s); the assignment inside the condition
            // keeps the last answer, so a timeout leaves false.
            for (int i = 0; i < 50 && !(subscribed = publisher.CanSendMessageTo(Module.Takeout)); i++)
                Thread.Sleep(100);
            // Read back by the parent test through GetData before it unloads this domain.
            AppDomain.CurrentDomain.SetData("subscribed", subscribed);
        }
    }
}
