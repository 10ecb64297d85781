/*
 * Runs one ActivityPluginHost per process with BelriLio's receiver published on a loopback
 * remoting channel, and calls it through a remoting proxy. RecordingPlugIn, loaded by the host,
 * writes one line per event it receives into a shared BlockingCollection, and ReceiverHolder keeps
 * the receiver object the host passes it. All tests share the host, the proxy and that collection.
 * Each test therefore takes only the lines its own calls produce and skips the Startup lines the
 * plug-in writes when it starts.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using AlohaTransactionGateway.ActivityHost;
using SybeDorAlohaActivityReceiver;
using SybeDorServiceProxy;
using TelteBex;
using Xunit;

namespace BelriLio.Tests
{
    /// <summary>An activity plug-in as the host loads one: it subscribes to the host's events.</summary>
    public class RecordingPlugIn : SybeDorAlohaActivityPluginBase
    {
        /// <summary>
        /// Static and shared by every test, so lines left by one test are still there for the next;
        /// TryTake removes them one at a time.
        /// </summary>
        public static readonly BlockingCollection<string> Calls = new BlockingCollection<string>();

        public void Initialize(SybeDorAlohaActivityPluginHost activity)
        {
            // Each handler formats only some of its arguments, and the tests compare against those
            // exact strings.
            activity.LogInEvent += (termId, employeeId, name) => Calls.Add(string.Format("LogIn {0} {1} {2}", termId, employeeId, name));
            activity.AddItemEvent += (termId, employeeId, queueId, tableId, checkId, entryId) => Calls.Add(string.Format("AddItem {0} {1}", termId, entryId));
            activity.ItemAvailabilityEvent += (termId, itemId, itemCount, isAvailable, timeStamp) => Calls.Add("ItemAvailability " + itemId);
            activity.SetMasterTerminalEvent += (termId, terminalId) => Calls.Add("SetMasterTerminal " + terminalId);
        }

        public void Startup(int sourceTermId, int mainWindowHandle)
        {
            // Written when the host starts the plug-in; the tests skip these lines with
            // NextExcept.
            Calls.Add("Startup " + sourceTermId);
        }

        public void Shutdown(SybeDorAlohaActivityPluginHost activity)
        {
        }
    }

    public class ReceiverHolder : SybeDorActivityEventHandler
    {
        public static SybeDorAlohaActivityReceiver.SybeDorAlohaActivityReceiver Receiver;

        public void SetActivityObject(SybeDorAlohaActivityReceiver.SybeDorAlohaActivityReceiver handler)
        {
            // Kept in a static so a test can compare it with the object BelriLio.CreateObject
            // returns.
            Receiver = handler;
        }
    }

    public class ActivityReceiverTests
    {
        private static readonly List<string> HostLog = new List<string>();
        private static readonly ActivityPluginHost Host;
        private static readonly SybeDorAlohaActivityReceiver.SybeDorAlohaActivityReceiver Client;

        // One receiver per process (BelriLio is a singleton), published on a loopback channel the way
        // the host publishes it.
        static ActivityReceiverTests()
        {
            // Port 0 leaves the choice of port to the OS and bindTo keeps the channel on loopback,
            // so the URL is read back from the channel rather than built.
            IDictionary properties = new Hashtable { { "name", "activity-tests" }, { "port", 0 }, { "bindTo", "127.0.0.1" } };
            // TypeFilterLevel.Full lets the server formatter deserialize types that the Low level
            // would refuse in incoming calls.
            TcpChannel channel = new TcpChannel(properties, new BinaryClientFormatterSinkProvider(), new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full });
            ChannelServices.RegisterChannel(channel, false);
            Host = new ActivityPluginHost(line => { lock (HostLog) HostLog.Add(line); }, new NullLogWriter(), 1);
            Host.Open(BelriLio.CreateObject(new NullLogWriter()));
            Host.Load(new[] { typeof(RecordingPlugIn), typeof(ReceiverHolder) });
            // GetUrlsForUri gives the URL, with the port actually bound, for the object published
            // under Connection.URI.
            string url = channel.GetUrlsForUri(Connection.URI)[0];
            Client = (SybeDorAlohaActivityReceiver.SybeDorAlohaActivityReceiver)Activator.GetObject(typeof(SybeDorAlohaActivityReceiver.SybeDorAlohaActivityReceiver), url);
        }

        private static string Next()
        {
            string call;
            // Blocks for up to ten seconds for the next line and fails the test if none arrives.
            Assert.True(RecordingPlugIn.Calls.TryTake(out call, 10000), "no call reached the plug-in");
            return call;
        }

        private static string NextExcept(string prefix)
        {
            string call;
            // Discards lines that start with prefix and returns the first that does not; if only
            // such lines come, Next fails on its timeout.
            while ((call = Next()).StartsWith(prefix)) { }
            return call;
        }

        [Fact]
        public void LogInOnBelriLioRemIsLoggedAndReachesSubscribedPlugIn()
        {
            Client.LogIn(3, 100, "Alice");

            Assert.Equal("LogIn 3 100 Alice", NextExcept("Startup"));
            lock (HostLog)
            {
                Assert.Contains("Activity LogInEvent(3, 100, Alice)", HostLog);
                Assert.Contains("Activity plug-in started: " + typeof(RecordingPlugIn).FullName, HostLog);
            }
            // The host handed ReceiverHolder the same object that BelriLio.CreateObject returns.
            Assert.Same(BelriLio.CreateObject(), ReceiverHolder.Receiver);
            // No plug-in rewrites print documents: the receiver hands the document back for printing.
            Assert.Equal("<check/>", Client.PrintXML(3, 1, "<check/>"));
        }

        [Fact]
        public void UnlicensedReceiverKeepsLicensedEventsFromSubscribers()
        {
            Assert.False(Global.IsLicensed);

            Client.ItemAvailability(1, 42, 0, false, DateTime.Now);
            Client.AddItem(1, 100, 0, 5, 7, 9);

            Assert.Equal("AddItem 1 9", NextExcept("Startup"));
            // ItemAvailability was sent before AddItem, yet the next non-Startup line is AddItem
            // and no ItemAvailability line is left in the queue.
            Assert.DoesNotContain(RecordingPlugIn.Calls, call => call.StartsWith("ItemAvailability"));
        }

        [Fact]
        public void HostFollowsMasterTerminalAndServesRegisteredObjects()
        {
            // Terminal 2 announces terminal 1 as master; the host follows, and with master 1 it
            // reports IsMaster true.
            Client.SetMasterTerminal(2, 1);
            Assert.Equal("SetMasterTerminal 1", NextExcept("Startup"));
            // The receiver hands each subscriber the change through its thread pool, so the host may hear it just after the plug-in.
            System.Threading.SpinWait.SpinUntil(() => Host.MasterTerminalId == 1, 10000);
            // SpinUntil's result is not checked, so this Assert is what fails if the host never
            // catches up.
            Assert.Equal(1, Host.MasterTerminalId);
            Assert.True(Host.IsMaster);

            // The tracker is taken before the second change so the test can see it follow the
            // master from 1 to 2.
            IMasterTracker tracker = Host.GetMasterTracker(new NullLogWriter());
            Client.SetMasterTerminal(1, 2);
            Assert.Equal("SetMasterTerminal 2", NextExcept("Startup"));
            System.Threading.SpinWait.SpinUntil(() => tracker.MasterTermId == 2 && Host.MasterTerminalId == 2, 10000);
            Assert.Equal(2, tracker.MasterTermId);
            // With master 2, IsMaster turns false.
            Assert.False(Host.IsMaster);

            RecordingPlugIn handler = new RecordingPlugIn();
            // Register stores the instance under the given type: Get returns that same instance,
            // and after Unregister it returns null.
            Host.Register<SybeDorAlohaActivityPluginBase>(handler);
            Assert.Same(handler, Host.Get<SybeDorAlohaActivityPluginBase>());
            Host.Unregister<SybeDorAlohaActivityPluginBase>(handler);
            Assert.Null(Host.Get<SybeDorAlohaActivityPluginBase>());
        }
    }
}
