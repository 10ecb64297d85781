/*
 * Sends a call from the command line to a TalroNexService hosted in this process. The test
 * publishes the service on the "TalroNexExe" IPC port, subscribes to its static event, runs
 * TalroNex.exe under mono with switches, and checks both its log file and the event's joined
 * arguments. Unsubscribing, disconnecting and unregistering in finally leave the channel free for
 * a later run. A second test parses switches directly with CommandLineUtils.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using SybeDorAlohaActivityReceiver;
using Xunit;

namespace TalroNex.Tests
{
    public class TalroNexTests
    {
        [Fact]
        public void CallFromCommandLineArrivesAtTalroNexService()
        {
            // The receiver's side, as the host opens it: TalroNexService on the IPC port "TalroNexExe".
            IpcServerChannel server = new IpcServerChannel(new Hashtable { { "portName", "TalroNexExe" }, { "name", "talronex-test" } }, null);
            // Registers without security (false), so the child process can connect.
            ChannelServices.RegisterChannel(server, false);
            TalroNexService service = new TalroNexService();
            // Publishes this instance under the URI "TalroNexService" on that port.
            RemotingServices.Marshal(service, "TalroNexService");
            BlockingCollection<string> calls = new BlockingCollection<string>();
            // Joins the event's arguments with "|" so a single string can be compared.
            TalroNexDelegate record = (custom, termId, empNumber, tableId, serverName) => calls.Add(string.Join("|", custom, termId, empNumber, tableId, serverName));
            TalroNexService.TalroNexEvent += record;
            try
            {
                // TalroNex runs as its own process, as a POS button starts it.
                ProcessStartInfo start = new ProcessStartInfo("mono", "TalroNex.exe /CUSTOM=GiftCard /TERMID=1 /empnumber:100 /SERVER=BOH")
                {
                    WorkingDirectory = Path.GetDirectoryName(typeof(CommandLineUtils).Assembly.Location),
                    UseShellExecute = false,
                };
                // Its log goes to the POS folder's TMP, as under the POS.
                string pos = Path.Combine(Path.GetTempPath(), "talronex-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(Path.Combine(pos, "TMP"));
                // Both spellings are set so the child finds the folder whichever case it reads.
                start.EnvironmentVariables["IBERDIR"] = pos;
                start.EnvironmentVariables["iberdir"] = pos;
                using (Process talroNex = Process.Start(start))
                {
                    // Gives the child 30 seconds to exit; otherwise the test fails.
                    Assert.True(talroNex.WaitForExit(30000));
                }
                // The first DEBOUT.TalroNex file in TMP must record the command line it was given.
                Assert.Contains("/CUSTOM=GiftCard", File.ReadAllText(Directory.GetFiles(Path.Combine(pos, "TMP"), "DEBOUT.TalroNex*")[0]));
                Directory.Delete(pos, true);

                string call;
                // Waits up to 10 seconds, since the event may be raised on a remoting thread.
                Assert.True(calls.TryTake(out call, 10000));
                // No /TABLEID was passed, so the table id arrives as 0.
                Assert.Equal("GiftCard|1|100|0|BOH", call);
            }
            finally
            {
                TalroNexService.TalroNexEvent -= record;
                RemotingServices.Disconnect(service);
                ChannelServices.UnregisterChannel(server);
            }
        }

        [Fact]
        public void SwitchesParseByNameWithDefaultsForMissingOnes()
        {
            // Matching is by name regardless of case, with either "=" or ":" as the separator.
            // "/TERMIDX" does not match "/TERMID".
            CommandLineUtils args = new CommandLineUtils(new[] { "/custom=Open Tab", "/TABLEID:12", "/TERMIDX=4" });

            Assert.Equal("Open Tab", args.GetParameter("/CUSTOM"));
            Assert.Equal(12, args.GetParameter<int>("/TABLEID", 0));
            Assert.Equal(0, args.GetParameter<int>("/TERMID", 0));
            Assert.Null(args.GetParameter("/SERVER"));
            // A value that cannot be parsed as an int throws FormatException rather than falling
            // back to the default.
            Assert.Throws<FormatException>(() => new CommandLineUtils(new[] { "/TERMID=one" }).GetParameter<int>("/TERMID", 0));
        }
    }
}
