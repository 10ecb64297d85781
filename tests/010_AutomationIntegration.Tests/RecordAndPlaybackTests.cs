/*
 * Runs one loyalty lookup round trip twice: first recorded by a separate agent process while a
 * loopback server answers, then played back by that agent after the server is gone. The agent's
 * output lines and the wrapper's log lines each go into a list that is locked and pulsed on every
 * add, and WaitFor blocks on a list until enough matching lines have arrived. The order of steps
 * matters. The agent must report that it is recording before any lookup is made, and both lookups
 * must be reported as recorded before PLAYBACK is set and "play" is written. The same wrapper
 * instance is used in both phases.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using System.Threading.Tasks;
using Aloha.Automation.Integration;
using AutomationIntegration;
using Fenvivia.Ixtafen.Loyalty.Common.Extensions;
using Fenvivia.Ixtafen.Loyalty.Common.PropBag;
using Fenvivia.Ixtafen.Loyalty.Server;
using Fenvivia.Ixtafen.Loyalty.Server.Api;
using Fenvivia.Ixtafen.Loyalty.Server.Exceptions;
using TelteBex;
using Xunit;

namespace AutomationIntegration.Tests
{
    public class RecordAndPlaybackTests
    {
        // An in-test stand-in for an interface: every call goes to the handler (method name, arguments).
        private class Fake<T> : RealProxy
        {
            /// <summary>
            /// Receives the called method's name and its in-arguments. Whatever it returns becomes
            /// the call's return value.
            /// </summary>
            private readonly Func<string, object[], object> m_Handler;
            public Fake(Func<string, object[], object> handler) : base(typeof(T)) { m_Handler = handler; }
            /// <summary>
            /// The cast holds because the base RealProxy was built with typeof(T), so the
            /// transparent proxy implements T.
            /// </summary>
            public T Object { get { return (T)GetTransparentProxy(); } }
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                // The reply carries no out-arguments (null, 0). For a void method such as
                // ILogWriter.Write, a null return is enough.
                return new ReturnMessage(m_Handler(call.MethodName, call.InArgs), null, 0, call.LogicalCallContext, call);
            }
        }

        // A loyalty server on loopback: a lookup for "Smith" finds member 6001, any other is refused.
        private sealed class LoyaltyServer : IDisposable
        {
            /// <summary>
            /// Port 0 lets the system pick a free port, which Port reads back from the bound
            /// endpoint.
            /// </summary>
            private readonly TcpListener m_Listener = new TcpListener(IPAddress.Loopback, 0);

            public LoyaltyServer()
            {
                // Start runs before the thread and before the constructor returns, so Port is
                // valid as soon as the object exists.
                m_Listener.Start();
                // A background thread cannot keep the test process alive after the test ends.
                new Thread(Serve) { IsBackground = true }.Start();
            }

            public int Port { get { return ((IPEndPoint)m_Listener.LocalEndpoint).Port; } }

            /// <summary>
            /// Reads the arguments as consecutive name, type-code, value triples, so its length
            /// must be a multiple of three. For example, Bag("result", DT_UINT, 0u) yields a single
            /// uint property.
            /// </summary>
            private static PropertyBagImpl Bag(params object[] nameTypeValue)
            {
                var bag = new PropertyBagImpl();
                for (int i = 0; i < nameTypeValue.Length; i += 3)
                    bag.addProperty((string)nameTypeValue[i], (int)nameTypeValue[i + 1], nameTypeValue[i + 2]);
                return bag;
            }

            /// <summary>
            /// Serves one connection at a time. Each message is an int length followed by that many
            /// bytes of a version-1 property bag codec stream. Any exception, including the one a
            /// stopped listener raises in AcceptTcpClient, ends the thread silently.
            /// </summary>
            private void Serve()
            {
                try
                {
                    while (true)
                    using (var client = m_Listener.AcceptTcpClient())
                    using (var stream = client.GetStream())
                    {
                        // The search text lives for one connection: a POST stores it and a later
                        // QUERY answers from it. If a QUERY comes first, it is answered as a
                        // failed lookup with the text left null.
                        string searchText = null;
                        while (true)
                        {
                            byte[] data;
                            // An IOException while reading the length prefix ends this connection
                            // and goes back to accepting the next one.
                            try { data = new byte[stream.ReadInt()]; }
                            catch (IOException) { break; }
                            stream.receive(data);
                            var request = (PropertyBagImpl)PropertyBagCodex.fromStream(new MemoryStream(data), 1);
                            var reply = new PropertyBagImpl();
                            // POST and any unrecognised command get an empty bag as the reply.
                            // Worked example: POST with "Jones" then QUERY gives result 1,
                            // errorCode 1281 and "No member matches Jones", which the playback
                            // test expects back.
                            if ((string)request.getProperty("command") == "POST")
                                searchText = (string)((PropertyBagImpl)request.getProperty("parameters")).getProperty("searchText");
                            else if ((string)request.getProperty("command") == "QUERY" && searchText == "Smith")
                                reply = Bag("result", PropertyBag.DT_UINT, 0u,
                                    "columnNames", PropertyBag.DT_ARRAY, new[] { Bag("columnName", PropertyBag.DT_STRING, "NAME") },
                                    "rows", PropertyBag.DT_ARRAY, new[] { Bag("cardNumber", PropertyBag.DT_STRING, "6001",
                                        "values", PropertyBag.DT_ARRAY, new[] { Bag("value", PropertyBag.DT_STRING, "Smith") }) });
                            else if ((string)request.getProperty("command") == "QUERY")
                                reply = Bag("result", PropertyBag.DT_UINT, 1u, "errorCode", PropertyBag.DT_UINT, 1281u,
                                    "errorMessage", PropertyBag.DT_STRING, "No member matches " + searchText);
                            var output = new MemoryStream();
                            PropertyBagCodex.toStream(reply, output, 1);
                            // The reply is framed the same way as the request: its length first,
                            // then its bytes.
                            stream.WriteInt((int)output.Length);
                            stream.Write(output.ToArray(), 0, (int)output.Length);
                        }
                    }
                }
                catch (Exception) { }
            }

            /// <summary>
            /// Stopping the listener makes the pending AcceptTcpClient throw, which ends Serve
            /// through its outer catch.
            /// </summary>
            public void Dispose() { m_Listener.Stop(); }
        }

        // The automation agent stand-in as built, run under its process name; its output lines are kept.
        private static Process StartAgent(string recording, List<string> output)
        {
            // Walks from the test assembly's folder up through each parent until the agent's build
            // output is found. It throws FileNotFoundException once the root has been passed.
            for (var dir = new DirectoryInfo(Path.GetDirectoryName(typeof(RecordAndPlaybackTests).Assembly.Location)); dir != null; dir = dir.Parent)
            {
                string agentDir = Path.Combine(dir.FullName, "stubs", "AutomationAgent", "bin", "Debug", "net48");
                if (File.Exists(Path.Combine(agentDir, "AutomationAgent")))
                {
                    // Standard input is redirected so the test can later send "play" and "quit".
                    // The argument string puts "AutomationAgent.exe" ahead of the recording path.
                    var agent = Process.Start(new ProcessStartInfo(Path.Combine(agentDir, "AutomationAgent"), "AutomationAgent.exe " + recording)
                    {
                        WorkingDirectory = agentDir, UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true
                    });
                    // A null Data marks the end of output and is skipped. PulseAll wakes any
                    // WaitFor blocked on this list.
                    agent.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) { output.Add(e.Data); Monitor.PulseAll(output); } };
                    agent.BeginOutputReadLine();
                    return agent;
                }
            }
            throw new FileNotFoundException("AutomationAgent build output");
        }

        /// <summary>
        /// Counts every matching line collected so far, including lines that arrived before the
        /// call. A single 60-second deadline covers all the waits. Each Monitor.Wait gets the
        /// remaining time, clamped at zero, and a timeout fails the assertion with every collected
        /// line as its message.
        /// </summary>
        private static void WaitFor(List<string> lines, Func<string, bool> match, int count)
        {
            DateTime until = DateTime.Now.AddSeconds(60);
            lock (lines)
                while (lines.FindAll(l => match(l)).Count < count)
                    Assert.True(Monitor.Wait(lines, until - DateTime.Now > TimeSpan.Zero ? until - DateTime.Now : TimeSpan.Zero), string.Join("\n", lines));
        }

        // A played-back call waits for its answer without a limit: the test waits a minute at most.
        private static T Within<T>(Func<T> call)
        {
            Task<T> task = Task.Run(call);
            Assert.True(((IAsyncResult)task).AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(60)), "not played back");
            // GetResult rethrows the call's own exception rather than an AggregateException, so
            // Assert.Throws around Within sees EFreqApiResponseException. A call still running
            // after the timeout keeps running on its pool thread.
            return task.GetAwaiter().GetResult();
        }

        [Fact]
        public void RecordsTwoLookupsThenPlaysThemBackWithoutTheLoyaltyServer()
        {
            var agentOutput = new List<string>();
            var logged = new List<string>();
            var log = new Fake<ILogWriter>((name, args) =>
            {
                // Only Write calls whose first argument is a string are kept; every other call is
                // ignored and returns null.
                if (name == "Write" && args.Length > 0 && args[0] is string)
                    lock (logged) { logged.Add((string)args[0]); Monitor.PulseAll(logged); }
                return null;
            });
            // A unique temp file per run keeps runs from sharing recordings; it is deleted in
            // finally.
            string recording = Path.Combine(Path.GetTempPath(), "automation-" + Guid.NewGuid().ToString("N") + ".log");
            Process agent = StartAgent(recording, agentOutput);
            try
            {
                WaitFor(agentOutput, l => l.StartsWith("Automation agent: recording"), 1);
                LoyaltyAutomationWrapper wrapper;
                using (var server = new LoyaltyServer())
                {
                    // The wrapper is declared outside the using block so it outlives the server
                    // and is reused for playback.
                    wrapper = new LoyaltyAutomationWrapper(ApiFactory.Create(new ApiOptions { Company = "ACME", StoreId = 12, Terminal = "T1", ServerName = "127.0.0.1", Port = server.Port }),
                        log.Object, AtgSettings.Instance);
                    // The server's row has cardNumber 6001, and the wrapper's result exposes it
                    // under MEMBER_ID.
                    Assert.Equal("6001", wrapper.TxLookup(Guid.NewGuid(), "Smith").Results.Rows[0]["MEMBER_ID"]);
                    // The server's refusal, errorCode 1281, surfaces as the exception's ErrorCode.
                    Assert.Equal(1281, Assert.Throws<EFreqApiResponseException>(() => wrapper.TxLookup(Guid.NewGuid(), "Jones")).ErrorCode);
                    AutomationClient.Instance.FinishSendingEvents();
                    // A count of 2 requires both the Smith and the Jones lookups to be recorded
                    // before the server is disposed.
                    WaitFor(agentOutput, l => l.StartsWith("recorded: Loyalty call TxLookup"), 2);
                }

                // Playback: the loyalty server is gone; the agent hands the recorded lookups back.
                System.Environment.SetEnvironmentVariable("PLAYBACK", "TRUE");
                Assert.True(AutomationClient.IsInPlaybackMode);
                agent.StandardInput.WriteLine("play");
                // With the server disposed, only the recorded reply can supply this row.
                Assert.Equal("Smith", Within(() => wrapper.TxLookup(Guid.NewGuid(), "Smith")).Results.Rows[0]["NAME"]);
                // The recorded failure is replayed with the same code and message the server
                // produced.
                var replayed = Assert.Throws<EFreqApiResponseException>(() => Within(() => wrapper.TxLookup(Guid.NewGuid(), "Jones")));
                Assert.Equal(1281, replayed.ErrorCode);
                Assert.Equal("No member matches Jones", replayed.Message);

                // A lookup that was not recorded gets no answer: the wrapper keeps waiting for one to be played.
                var unrecorded = new Thread(() => wrapper.TxLookup(Guid.NewGuid(), "Brown")) { IsBackground = true };
                // A background thread, so a call that never returns cannot hold the process open.
                unrecorded.Start();
                // This log line is written when the wrapper's first wait returns false, meaning no
                // played answer came.
                WaitFor(logged, l => l.StartsWith("Finished waiting first time with return of false"), 1);
                Assert.True(unrecorded.IsAlive);
            }
            finally
            {
                // Clearing PLAYBACK first keeps later tests in recording mode even if an assertion
                // failed.
                System.Environment.SetEnvironmentVariable("PLAYBACK", null);
                agent.StandardInput.WriteLine("quit");
                // The agent gets 10 seconds to exit after "quit" before it is killed.
                if (!agent.WaitForExit(10000))
                    agent.Kill();
                File.Delete(recording);
            }
        }
    }
}
