using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AlnoTor;
using AlohaTransactionGateway.ActivityHost;
using AtgConnect;
using TelteBex;
using Xunit;

namespace ZalraDor.Tests
{
    public class SurveyTests
    {
        // The survey store of 029 keeps its table here instead of EmpPrompt.xml.
        private class MemoryOutput : IEmpPromptOutput
        {
            public DataTable Stored;
            public void Save(DataTable table) { Stored = table.Copy(); }
            public void Load(out DataTable table)
            {
                if (Stored == null) throw new FileNotFoundException("EmpPrompt.xml");
                table = Stored.Copy();
            }
        }

        private static readonly List<string> HostLog = new List<string>();
        private static readonly MemoryOutput Output = new MemoryOutput();
        private static readonly AlnoTorImpl Survey;
        private static readonly SybeDorAlohaActivityReceiver.SybeDorAlohaActivityReceiver Client;

        // The back office on a loopback channel: 029's AlnoTor.rem, the activity receiver BelriLio.rem
        // and its plug-in host with ZalraDor initialized on it; the POS stand-in has started.
        // The POS folder of this run (a folder of an earlier run holds its logs).
        private static readonly string pos = Path.Combine(Path.GetTempPath(), "zalrador-tests-" + Guid.NewGuid().ToString("N"));

        static SurveyTests()
        {
            Directory.CreateDirectory(Path.Combine(pos, "TMP"));
            Environment.SetEnvironmentVariable("iberdir", pos);
            Environment.SetEnvironmentVariable("IBERDIR", pos);
            Environment.SetEnvironmentVariable("SERVER", "127.0.0.1");
            IDictionary properties = new Hashtable { { "name", "zalrador-tests" }, { "port", 0 }, { "bindTo", "127.0.0.1" } };
            TcpChannel channel = new TcpChannel(properties, new BinaryClientFormatterSinkProvider(), new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full });
            ChannelServices.RegisterChannel(channel, false);
            ILogWriter log = DeboutWriter.ProvideLogWriter("ZalraDorTests", "DEBOUT.ZalraDorTests");
            Survey = new AlnoTorImpl(log, Output, AtgSettings.Instance);
            RemotingServices.Marshal(Survey, "AlnoTor.rem");
            int port = new Uri(channel.GetUrlsForUri("AlnoTor.rem")[0]).Port;

            AlohaEntitiesFactory.InitializeAlohaEntities();
            ActivityPluginHost host = new ActivityPluginHost(line => { lock (HostLog) HostLog.Add(line); }, log, 1);
            host.Open(BelriLio.BelriLio.CreateObject(log));
            ZalraDorPlugin plugIn = new ZalraDorPlugin(log, new RemotingConnection<AlnoTor.SybeDorNetPromoterService>("AlnoTor.rem", port, log));
            plugIn.Initialize(host);
            plugIn.Startup(1, 0);
            Client = (SybeDorAlohaActivityReceiver.SybeDorAlohaActivityReceiver)Activator.GetObject(
                typeof(SybeDorAlohaActivityReceiver.SybeDorAlohaActivityReceiver), channel.GetUrlsForUri(SybeDorAlohaActivityReceiver.Connection.URI)[0]);
        }

        private static string ZalraDorLog()
        {
            // One file a day: a run over midnight writes two.
            return string.Concat(Directory.GetFiles(Path.Combine(pos, "TMP"), "DEBOUT.ZalraDorTests.*").OrderBy(f => f).Select(log =>
            {
                using (StreamReader reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    return reader.ReadToEnd();
                }
            }));
        }

        /// <summary>Shows the survey as ZalraDor does (Application.Run) and presses the button with the score, if any.</summary>
        private static Tuple<DialogResult, int> RunSurvey(TimeSpan timeout, int press)
        {
            EmployeeSurveyForm form = null;
            DialogResult result = DialogResult.None;
            Thread ui = new Thread(() =>
            {
                form = new EmployeeSurveyForm(new NullLogWriter(), "How likely are you to recommend us?", 100, timeout);
                ((RalreTia.AtgFormBase)form).DialogDone += args => result = args.DialogResult;
                Application.Run(form);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(SpinWait.SpinUntil(() => form != null && form.IsHandleCreated, 10000));
            if (press > 0)
            {
                form.Invoke((Action)(() => ((Button)form.Controls.Find("SurveyButton" + press, true)[0]).PerformClick()));
            }
            Assert.True(ui.Join(10000));
            return Tuple.Create(result, form.Score);
        }

        [Fact]
        public void ClockInOnBelriLioReachesZalraDorWhichWaitsForThePos()
        {
            // Once AlnoTor.rem answers, ZalraDor has 029 purge old answers (which saves the table).
            Assert.True(SpinWait.SpinUntil(() => Output.Stored != null, 10000));
            Client.ClockIn(1, 100, "Alice", 3, "Server");

            // The receiver raises its events on its own worker threads.
            Assert.True(SpinWait.SpinUntil(() => { lock (HostLog) return HostLog.Contains("Activity ClockInEvent(1, 100, Alice, 3, Server)"); }, 5000));
            Assert.True(SpinWait.SpinUntil(() => ZalraDorLog().Contains("ClockingIn"), 5000));
            // The POS objects are licensed COM objects that this machine does not get, so the POS
            // never reports ready: no survey is shown and 029 is neither asked nor sent a score.
            Assert.False(AlohaEntitiesFactory.GetAlohaEntities().IsReady);
            Assert.Contains("AlohaEntities is not ready! Cannot perform survey", ZalraDorLog());
            Assert.Empty(Application.OpenForms.OfType<EmployeeSurveyForm>());
            Assert.Null(Output.Stored.Rows.Find(100));
            Assert.True(Survey.ShouldEmployeeBeSurveyed(100));
        }

        [Fact]
        public void SurveyGivesThePressedScoreOrCancelsOnTimeout()
        {
            Assert.Equal(Tuple.Create(DialogResult.OK, 9), RunSurvey(TimeSpan.FromSeconds(30), 9));
            Assert.Equal(Tuple.Create(DialogResult.Cancel, 0), RunSurvey(TimeSpan.FromMilliseconds(300), 0));
        }
    }
}
