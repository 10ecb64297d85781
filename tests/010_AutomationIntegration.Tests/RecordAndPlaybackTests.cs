using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using Aloha.Automation.Integration;
using Aloha.Automation.Integration.AlohaTransactionGateway.Dto;
using Aloha.Automation.Integration.Dtos;
using Aloha.Automation.Integration.Remoting;
using Aloha.Automation.Integration.Serialization;
using Aloha.Automation.Integration.Serialization.TypeSpecific;
using AutomationIntegration;
using Fenvivia.Ixtafen.Loyalty.Server.Api;
using TelteBex;
using Xunit;

namespace AutomationIntegration.Tests
{
    public class RecordAndPlaybackTests
    {
        // An in-test stand-in for an interface: every call goes to the handler (method name, arguments).
        private class Fake<T> : RealProxy
        {
            private readonly Func<string, object[], object> m_Handler;
            public Fake(Func<string, object[], object> handler) : base(typeof(T)) { m_Handler = handler; }
            public T Object { get { return (T)GetTransparentProxy(); } }
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                try
                {
                    return new ReturnMessage(m_Handler(call.MethodName, call.InArgs), null, 0, call.LogicalCallContext, call);
                }
                catch (Exception ex)
                {
                    return new ReturnMessage(ex, call);
                }
            }
        }

        [Fact]
        public void RecordsALoyaltyCallAndPlaysItBackToTheWrapper()
        {
            var serializer = new CompositeSerializer();
            var recorded = new List<object>();
            var localRecorder = new Server(SocketBoundary.CreateTcpSocket(), new IPEndPoint(IPAddress.Loopback, PublishingServer.LocalRecorderPort),
                new NetworkSerializer(new MemorySerializer(serializer)), new BackgroundProcessor(), () => new RunRepeatedlyProcessor());
            localRecorder.EntryReceived += (s, e) => { if (!e.IsCommandNamed("Ping")) lock (recorded) recorded.Add(e.Entry.Value); };
            Assert.True(localRecorder.Start());
            var publisher = new TcpListener(IPAddress.Loopback, SocketCommunicator.PublisherServerPort);
            publisher.Start();

            var logged = new List<string>();
            var playedSignal = new ManualResetEvent(false);
            var log = new Fake<ILogWriter>((name, args) =>
            {
                if (name == "Write" && args.Length > 0 && args[0] is string && ((string)args[0]).StartsWith("Receieved LoyaltyActivityDto"))
                {
                    lock (logged) logged.Add(string.Format((string)args[0], (object[])args[1]));
                    playedSignal.Set();
                }
                return null;
            });
            var loyaltyServer = new Fake<ILoyaltyApi>((name, args) =>
            {
                if (((TxGetOpenAssignmentsRequest)args[1]) == null)
                    throw new InvalidOperationException("no request");
                return new TxGetOpenAssignmentsResponse { cardNumber = "6001", reportText = name };
            });

            var wrapper = new LoyaltyAutomationWrapper(loyaltyServer.Object, log.Object, AtgSettings.Instance);
            TxGetOpenAssignmentsResponse answer = wrapper.TxGetOpenAssignments(Guid.NewGuid(), new TxGetOpenAssignmentsRequest());
            // A failing call is recorded with its exception and still reaches the caller.
            Assert.Throws<InvalidOperationException>(() => wrapper.TxGetOpenAssignments(Guid.NewGuid(), null));
            AutomationClient.Instance.FinishSendingEvents();

            Assert.Equal("6001", answer.cardNumber);
            List<LoyaltyActivityDto> calls;
            lock (recorded)
                calls = recorded.SelectMany(r => ((System.Collections.IEnumerable)r).Cast<EventDto>()).Select(e => e.Activity).OfType<LoyaltyActivityDto>().ToList();
            Assert.Equal(2, calls.Count);
            Assert.All(calls, c => Assert.Equal("TxGetOpenAssignments", c.MethodName));
            Assert.False(calls[0].ExceptionWasThrown);
            Assert.True(calls[1].ExceptionWasThrown);
            Assert.Equal("no request", calls[1].ExceptionMessage);

            // The automation player sends the recorded call back; the wrapper's registered player takes it.
            EventDto toPlay;
            lock (recorded)
                toPlay = recorded.SelectMany(r => ((System.Collections.IEnumerable)r).Cast<EventDto>()).First(e => e.Activity == calls[0]);
            using (Socket subscriber = publisher.AcceptSocket())
            {
                var communicator = new SocketCommunicator(serializer);
                communicator.Receive<LogEntry>(subscriber);
                Assert.True(communicator.Send(new LogEntry(toPlay), subscriber));
                Assert.True(playedSignal.WaitOne(5000));
            }
            publisher.Stop();
            lock (logged)
                Assert.Contains("TxGetOpenAssignments", Assert.Single(logged));
            // The recorded reply is kept encrypted; decrypted it is the loyalty server's answer.
            calls[0].Decrypt();
            Assert.Contains("\"cardNumber\":\"6001\"", calls[0].Response);
        }
    }
}
