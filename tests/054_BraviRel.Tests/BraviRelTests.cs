/*
 * Exercises the loyalty interceptor against a fresh copy of the sample POS folder. Tests that need
 * the POS call UseSamplePos, which points IBERDIR, iberdir and TERM at that copy. They then drive
 * the interceptor through FohHost, drive its screens with simulated button clicks, or serve its
 * remoting calls from LoyaltyTransaction and LoyaltyTransactionMap published on TCP port 8899. The
 * two remoting tests share that port and the static AlohaFOHObject instance. Each registers its
 * channel and publishes its objects before acting, and in finally undoes both and clears
 * instanceOfObject, so later tests again meet the refused licence. DirectFohFactory builds the POS
 * objects with plain constructors.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using AlohaFOHDriver;
using AlohaFOHLib;
using AtgConnect;
using BraviRel;
using DaltaDex;
using TelteBex;
using RalreTia;
using Xunit;
using MemberInfo = DaltaDex.MemberInfo;

namespace BraviRel.Tests
{
    /// <summary>
    /// The eFrequency loyalty interceptor as the FOH stand-in creates and starts it, its comp-code
    /// interception and its offline guest-check text.
    /// </summary>
    public class BraviRelTests
    {
        /// <summary>A copy of the sample POS folder, as the terminal's IBERDIR.</summary>
        private static void UseSamplePos()
        {
            // Walks up from the test assembly's folder until some parent holds a samples folder.
            // If none does, GetDirectoryName eventually returns null and Path.Combine throws.
            string dir = Path.GetDirectoryName(typeof(BraviRelTests).Assembly.Location);
            while (!Directory.Exists(Path.Combine(dir, "samples")))
                dir = Path.GetDirectoryName(dir);
            string sample = Path.Combine(dir, "samples", "AlohaPOS", "Aloha");
            // Every call gets a new GUID-named folder, so files a test writes into it, such as
            // efreq.ini or foh-data.txt, never reach another test's copy.
            string pos = Path.Combine(Path.GetTempPath(), "bravirel-pos-" + Guid.NewGuid().ToString("N"));
            foreach (string file in Directory.GetFiles(sample, "*", SearchOption.AllDirectories))
            {
                // The sample's other spellings of a folder (extdata -> EXTDATA, ...) are links: one copy of each.
                if (new DirectoryInfo(Path.GetDirectoryName(file)).Attributes.HasFlag(FileAttributes.ReparsePoint))
                    continue;
                // The path below the sample root is appended to the new root, so sample\DATA\x.cfg
                // becomes pos\DATA\x.cfg. The folder is created first because File.Copy does not
                // create folders.
                string target = pos + file.Substring(sample.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            // Both spellings of IBERDIR are set. Terminal 1 is the one the name-lookup test later
            // logs in on and reads its message from.
            Environment.SetEnvironmentVariable("IBERDIR", pos);
            Environment.SetEnvironmentVariable("iberdir", pos);
            Environment.SetEnvironmentVariable("TERM", "1");
        }

        [Fact]
        public void FohStartsTheInterceptorBehindTheRefusedLicence()
        {
            UseSamplePos();
            // FohState.Log is swapped for a StringWriter before host.Create, so the
            // licensed-creation request made during startup is recorded where the assertion below
            // searches for it.
            FohState.EnsureLoaded();
            var fohLog = new StringWriter();
            FohState.Log = fohLog;
            var host = new FohHost(TextWriter.Null);

            // Startup asks for the licensed FOH objects; the FOH refuses them, so the interceptor
            // stays loaded without its POS objects and the loyalty server is not reached.
            Assert.NotNull(host.Create(typeof(AlohaActivityHandler)));
            Assert.Contains("CreateInstanceLic(\"FenviviaFuncsClass\", \"refused: no licence\")", fohLog.ToString());
            // With no POS objects the interceptor never connects, so the static online flag stays
            // false. The name-lookup test reaches the opposite state only by invoking
            // RetryConnection and PingLoyaltyServer itself.
            Assert.False(AlohaActivityHandler.IsBOHLoyaltyServerOnline());
        }

        [Fact]
        public void OnlyCompsValidatedThroughEFrequencyAskForTheirCode()
        {
            var comps = new List<DiscountData>
            {
                new DiscountData { DiscountDBId = 7, ValidateThroughEfrequency = true },
                new DiscountData { DiscountDBId = 8, ValidateThroughEfrequency = false }
            };
            var asked = new List<int>();
            // The last constructor argument is the code prompt. Here it records each DiscountDBId
            // it is asked about and returns 0.
            var interceptor = new InterceptCompPromo(comps, new List<DiscountData>(), new NullLogWriter(), d => { asked.Add(d.DiscountDBId); return 0; });

            // The final argument is the discount id. Id 7 has ValidateThroughEfrequency set, so
            // the prompt runs and the call returns 0. Id 8 does not, so no prompt runs and 1 comes
            // back.
            Assert.Equal(0, interceptor.InterceptDiscount(DISCOUNTTYPE.DISCOUNTTYPE_ITEM, 0, 100, 1, 1, 2, 7));
            Assert.Equal(1, interceptor.InterceptDiscount(DISCOUNTTYPE.DISCOUNTTYPE_ITEM, 0, 100, 1, 1, 2, 8));
            // Only id 7 reached the prompt, which shows the comp that needs no validation skipped
            // it entirely.
            Assert.Equal(new[] { 7 }, asked);

            // A failing code prompt lets the discount through.
            var failing = new InterceptCompPromo(comps, new List<DiscountData>(), new NullLogWriter(), d => { throw new InvalidOperationException(); });
            // This prompt throws, and the interceptor returns 1, the same answer as for a comp
            // that needs no code, instead of letting the exception out.
            Assert.Equal(1, failing.InterceptDiscount(DISCOUNTTYPE.DISCOUNTTYPE_ITEM, 0, 100, 1, 1, 2, 7));
        }

        [Fact]
        public void OfflineGuestCheckTextMasksTheCardAndWrapsTheMessage()
        {
            // The expected text keeps the 16-digit card only as its first five and last four
            // digits, with the seven between starred: 12345*******3456.
            string text = AlohaActivityHandler.GetOfflineMessage(new NullLogWriter(), 2, "1234567890123456", null, "Your visit is logged and will be counted later");

            Assert.StartsWith("<PRINTLINE>Valued Member</PRINTLINE><PRINTLINE>Loyalty Card</PRINTLINE><PRINTLINE>12345*******3456</PRINTLINE>", text);
            Assert.Contains("<PRINTCENTERED>", text);
            Assert.DoesNotContain("1234567890123456", text);
        }

        [Fact]
        public void MemberEntryScreenHandsOnWhatItsKeyboardTyped()
        {
            UseSamplePos();
            // Both lookup types run on the same steps. Account finishes on the first OK, while
            // Name needs a second value before DialogDone fires.
            foreach (var lookup in new[] { memberLookupType.Account, memberLookupType.Name })
            {
                // Made as MemberLookupController.GetMemberEntryScreen makes it, then shown.
                using (var screen = new MemberEntryScreen(string.Empty, new AtgDialogOptions(), new NullLogWriter(), lookup) { HideDontClose = true })
                {
                    // DialogDone is captured into a local rather than awaited. HideDontClose keeps
                    // the form alive after it finishes, so Value1 and Value2 can still be read.
                    AtgDialogDoneArgs done = null;
                    screen.DialogDone += args => done = args;
                    screen.Show();
                    // Each click is followed by Application.DoEvents, so messages the click posts
                    // are handled before the next assertion.
                    Action<string> press = name => { ((Button)screen.Controls.Find(name, true)[0]).PerformClick(); Application.DoEvents(); };
                    Func<string, string> label = name => screen.Controls.Find(name, true)[0].Text;

                    // Digits 4 then 2. The display shows the typed text followed by <<, which the
                    // value itself does not keep, as Value1 of 42 shows below.
                    press("button4"); press("button2");
                    Assert.Equal("42<<", label("lblDisplayValue1"));
                    press("buttonOK");
                    if (lookup == memberLookupType.Name)
                    {
                        // The first value is finished: the next typing goes to the second label.
                        Assert.Null(done);
                        press("buttonL"); press("buttonE");
                        Assert.Equal("42", label("lblDisplayValue1"));
                        Assert.Equal("LE<<", label("lblDisplayValue2"));
                        press("buttonOK");
                        Assert.Equal("LE", screen.Value2);
                    }
                    // For Account this is the first OK's result. For Name it is the second OK's,
                    // since done was still null after the first.
                    Assert.Equal(DialogResult.OK, done.DialogResult);
                    Assert.Equal("42", screen.Value1);
                }
            }
        }

        [Fact]
        public void NumberPadWithAnEmptyPromptOpensWithoutAnInputField()
        {
            // An empty memberPrompt hides the pad's prompt and its value field.
            UseSamplePos();
            using (var pad = new NumberPad(new NumberPadOptions("Assign Member", Color.White, Color.Black, Color.White, Color.White), new NullLogWriter()))
            {
                pad.Show();
                // lblValue1 is read after Show because WinForms reports Visible as false for every
                // control of a form that has not been shown.
                Assert.False(pad.Controls.Find("lblValue1", true)[0].Visible);
            }
        }

        [Fact]
        public void MemberSelectionListsTheLookupsMembersAndHandsOnTheOneChosen()
        {
            // A lookup that found two members, as the loyalty server hands it on: MEMBER_ID (the
            // card number) first, then the lookup's own columns.
            var lookup = new LookupCompleteArgs(7);
            foreach (string column in new[] { "MEMBER_ID", "Card Number", "First Name", "Last Name" })
                lookup.dataTable.Columns.Add(column);
            lookup.dataTable.Rows.Add("6001", "6001", "Ann", "Smith");
            lookup.dataTable.Rows.Add("6002", "6002", "Bob", "Smith");

            // Made as MemberLookupController.GetMemberLookupSelectionScreen makes it, then shown.
            using (var screen = new MemberLookupSelection("Member Lookup", new AtgDialogOptions(), new NullLogWriter(), lookup) { HideDontClose = true })
            {
                AtgDialogDoneArgs done = null;
                screen.DialogDone += args => done = args;
                screen.Show();
                var list = (ListView)screen.Controls.Find("listViewWithoutScrollBar1", true)[0];
                // One list item per lookup row, in row order. The item text is the card number,
                // which the first two columns both hold here.
                Assert.Equal(new[] { "6001", "6002" }, list.Items.Cast<ListViewItem>().Select(item => item.Text));

                // The cashier touches Bob's row and presses OK.
                list.Items[1].Focused = true;
                ((Button)screen.Controls.Find("buttonOK", true)[0]).PerformClick();
                // DoEvents lets the click's handling finish before DialogDone's arguments are
                // checked.
                Application.DoEvents();

                Assert.Equal(DialogResult.OK, done.DialogResult);
                // The chosen member is read from done.Sender, the screen that raised DialogDone,
                // so this also checks the sender is set.
                MemberInfo chosen = ((MemberLookupSelection)done.Sender).memberInfo;
                Assert.Equal("6002", chosen.CardNumber);
                Assert.Equal("Bob", chosen.FirstName);
                Assert.Equal("Smith", chosen.LastName);
            }
        }

        [Fact]
        public void NameLookupFromTheNumberPadPutsTheChosenMemberOnTheCheckOrAsksForItsReport()
        {
            // The POS folder: the eFreq client settings, assignment through the eFrequency
            // transaction, and the back-office loyalty server (SERVER) on this machine.
            UseSamplePos();
            // UseSamplePos set IBERDIR to the fresh copy. The settings files are written into it
            // before AtgSettings reloads.
            string pos = Environment.GetEnvironmentVariable("IBERDIR");
            // assignCallbackTimeout bounds how long the client waits for the server's answer. The
            // two prompt texts label the Name button and the entry screen's prompts.
            File.WriteAllText(Path.Combine(pos, "efreq.ini"), "[eFreq]\r\nalternateEntryNameButtonText=Name\r\n" +
                "alternateEntryFirstNamePromptText=First name\r\nalternateEntryLastNamePromptText=Last name\r\nassignCallbackTimeout=1000\r\n");
            // The client settings turn off the thin client and set EnableButtonDelay. lookUp below
            // still waits for btnNameSearch to become enabled before pressing it.
            File.WriteAllText(Path.Combine(pos, "DATA", "AlohaTransactionGateway.eFreq.cfg"), "<AtgSettings><AtgSetting key=\"AtgLoyalty.LoyaltyProviders.EFREQ.Client\">" +
                "<AtgSetting key=\"UseThinClient\" value=\"false\"/><AtgSetting key=\"EnableButtonDelay\" value=\"100\"/></AtgSetting></AtgSettings>");
            Environment.SetEnvironmentVariable("SERVER", "127.0.0.1");
            // Reload is needed because the settings singleton may already have read an earlier
            // test's folder.
            TelteBex.AtgSettings.Instance.Reload();

            // The loyalty server's transaction and transaction map, published as 062 publishes them.
            var transaction = new LoyaltyTransaction();
            // Full type filtering lets the server deserialise the delegates the client sends when
            // it subscribes to LookupCompleteEvent and the other events. Low filtering would
            // reject them.
            var channel = new TcpChannel(new Dictionary<string, object> { { "port", 8899 } }, null,
                new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full });
            // The channel is registered process-wide. The finally block must unregister it, or the
            // next test's channel on port 8899 cannot be registered.
            ChannelServices.RegisterChannel(channel, false);
            // The URIs are the well-known names the client connects to. One object serves every
            // caller, so its lists collect every call the client makes.
            RemotingServices.Marshal(transaction, "DaltaDex.IeFreqTransaction.rem");
            var transactionMap = new LoyaltyTransactionMap();
            RemotingServices.Marshal(transactionMap, "DaltaDex.IeFreqTransactionMap.rem");
            try
            {
                // The stand-in's POS objects made directly (the licensed creation is refused), with
                // an employee whose job's access level lets her look members up (no approval); she
                // is logged in on terminal 1 with a check open.
                string data = Path.Combine(pos, "foh-data.txt");
                // The FOH data file shipped beside the FohState assembly is copied with two lines
                // appended. One gives job 1 LOYMEMLOOK=1; the other defines employee 950 holding
                // job code 1 with ACCESS1=3.
                File.WriteAllLines(data, File.ReadAllLines(Path.Combine(Path.GetDirectoryName(typeof(FohState).Assembly.Location), "foh-data.txt"))
                    .Concat(new[] { "1 3 NAME=Host LOYMEMLOOK=1", "500 950 FIRSTNAME=Cat LASTNAME=Moss NICKNAME=Cat JOBCODES=1 JOBCODE1=1 ACCESS1=3" }));
                FohState.Load(data);
                var fohLog = new StringWriter();
                FohState.Log = fohLog;
                // The FOH object is built first. The entities factory is then given a separate
                // DirectFohFactory from AtgConnect.Tests and only afterwards initialised.
                AlohaFOHObject.CreateObject(new DirectFohFactory(), new TelteBex.NullLogWriter());
                AlohaEntitiesFactory.GetAlohaEntities(new AtgConnect.Tests.DirectFohFactory());
                AlohaEntitiesFactory.InitializeAlohaEntities();
                // Employee 950 logs in on terminal 1 and a check is opened on a new table. Its id
                // is what AssignCard and ReportEFreqMember are expected to receive.
                FohState.LogIn(1, 950, null);
                int checkId = FohState.AddCheck(1, FohState.AddTable(1, 1, 1, null, 2));

                // The FOH starts the interceptor; InitializationComplete stops at the licensed
                // discount interceptor, so what it does next (connect, watch the loyalty server) is
                // done here.
                var host = new FohHost(TextWriter.Null);
                var handler = (AlohaActivityHandler)host.Create(typeof(AlohaActivityHandler));
                // The private RetryConnection and PingLoyaltyServer are reached by reflection.
                // Renaming either breaks this test at run time, not at compile time.
                typeof(AlohaActivityHandler).GetMethod("RetryConnection", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(handler, null);
                typeof(AlohaActivityHandler).GetMethod("PingLoyaltyServer", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(handler, new object[] { true });
                // The online flag changes on another thread, so the test spins up to 10 seconds
                // for it rather than checking once.
                Assert.True(SpinWait.SpinUntil(AlohaActivityHandler.IsBOHLoyaltyServerOnline, 10000));
                // The LogIn event for employee 950 is raised before any lookup, after the server
                // is seen online.
                host.Raise("LogIn", FohHost.Values("EmployeeId", 950, "Name", "Cat Moss"));

                // Returns the last visible open form other than a WaitScreen, i.e. the screen the
                // cashier currently sees, or null when there is none.
                Func<Form> shown = () => Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && !(f is WaitScreen));
                Action<Form, string> press = (form, name) => { ((Button)form.Controls.Find(name, true)[0]).PerformClick(); Application.DoEvents(); };
                // The cashier opens the loyalty pad, presses Name and types the name.
                Func<string, string, string, Form> lookUp = (activity, first, last) =>
                {
                    // The custom activity name picks the flow. EFREQ_LOYALTY_PLUGIN ends in
                    // AssignCard for the chosen member, and EFREQ_MEMBER_REPORT ends in
                    // ReportEFreqMember.
                    host.Raise("Custom", FohHost.Values("name", activity));
                    Form pad = shown();
                    // Messages are pumped while waiting, since the button is enabled through the
                    // form's own message loop.
                    Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return pad.Controls.Find("btnNameSearch", true)[0].Enabled; }, 5000));
                    press(pad, "btnNameSearch");
                    Form entry = shown();
                    Assert.IsType<MemberEntryScreen>(entry);
                    foreach (string value in new[] { first, last })
                    {
                        // The text is set straight on the keyboard control instead of typed key by
                        // key. Each OK finishes one value: first name, then last name.
                        entry.Controls.Find("keyboard", true)[0].Text = value;
                        press(entry, "buttonOK");
                    }
                    // Returns whatever is shown once the second OK has been handled: the selection
                    // screen, or null when the server aborted the lookup.
                    return shown();
                };

                // A name with no member: the server's message, no selection.
                Assert.Null(lookUp("EFREQ_LOYALTY_PLUGIN", "Ann", "Jones"));
                // The abort's message from LoyaltyTransaction ends up as terminal 1's message.
                Assert.Equal("No member named Jones", FohState.Terminal(1).Message);

                // Two Smiths: the selection lists both, the second goes on the check.
                var selection = Assert.IsType<MemberLookupSelection>(lookUp("EFREQ_LOYALTY_PLUGIN", "Ann", "Smith"));
                // The lookup value is XML holding first and last name. LoyaltyTransaction matches
                // only the last name, which is why Ann Smith finds both Smiths.
                Assert.Equal("<name><first>Ann</first><last>Smith</last></name>", transaction.Lookups.Last());
                var list = (ListView)selection.Controls.Find("listViewWithoutScrollBar1", true)[0];
                Assert.Equal(new[] { "6001", "6002" }, list.Items.Cast<ListViewItem>().Select(item => item.Text));
                list.Items[1].Focused = true;
                press(selection, "buttonOK");
                // Assignment completes asynchronously. The FOH log is the failure message, so a
                // timeout shows what the FOH recorded.
                Assert.True(SpinWait.SpinUntil(() => transaction.Assigned.Count > 0, 10000), fohLog.ToString());
                Assert.Equal("6002 on check " + checkId, transaction.Assigned[0]);

                // For the member report the chosen member's report is asked for by card.
                selection = Assert.IsType<MemberLookupSelection>(lookUp("EFREQ_MEMBER_REPORT", "Cy", "Lee"));
                ((ListView)selection.Controls.Find("listViewWithoutScrollBar1", true)[0]).Items[0].Focused = true;
                press(selection, "buttonOK");
                Assert.True(SpinWait.SpinUntil(() => transaction.Reports.Count > 0, 10000), fohLog.ToString());
                Assert.Equal("6003 for check " + checkId, transaction.Reports[0]);

                // The check is closed: the loyalty server's answer to the close comes back.
                var cashier = (CashierActivity)typeof(AlohaActivityHandler).GetMethod("GetCashierActivity", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(handler, null);
                // Finalising with the check's transaction data returns 0 and must result in
                // exactly one CloseCard call for that check.
                Assert.Equal(0, cashier.SendFinalizeMessage(checkId, new eFreqTransactionData { CheckID = (uint)checkId, TermId = 1, EmployeeID = 950 }));
                Assert.Equal(new[] { checkId }, transaction.Closed);
            }
            finally
            {
                // The loyalty server watch stops and the FOH object made here is forgotten, so the
                // other tests start behind the refused licence again.
                RemotingInterfaceConnStatusSingleton.Instance.Quit();
                RemotingInterfaceConnStatusSingleton.Instance.ProcessRemotingServerConnDown();
                // Clearing the static instanceOfObject by reflection makes the next CreateObject
                // build a new FOH object. The field name is only checked at run time.
                typeof(AlohaFOHObject).GetField("instanceOfObject", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
                // Disconnecting both objects and unregistering the channel frees port 8899 and the
                // well-known URIs for the timeout test.
                RemotingServices.Disconnect(transaction);
                RemotingServices.Disconnect(transactionMap);
                ChannelServices.UnregisterChannel(channel);
            }
        }

        [Fact]
        public void MemberLookupThatTheServerNeverAnswersEndsAtTheCallbackTimeout()
        {
            // The eFreq client settings with a short callback timeout, and the back-office loyalty
            // server (SERVER) on this machine.
            UseSamplePos();
            string pos = Environment.GetEnvironmentVariable("IBERDIR");
            // Only the callback timeout is set here, so the lookup's wait is bounded by it.
            File.WriteAllText(Path.Combine(pos, "efreq.ini"), "[eFreq]\r\nassignCallbackTimeout=1000\r\n");
            Environment.SetEnvironmentVariable("SERVER", "127.0.0.1");
            TelteBex.AtgSettings.Instance.Reload();

            // The loyalty server takes the lookup and then sends neither a complete nor an abort.
            var transaction = new SilentLoyaltyTransaction();
            var channel = new TcpChannel(new Dictionary<string, object> { { "port", 8899 } }, null,
                new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full });
            ChannelServices.RegisterChannel(channel, false);
            // Declared outside try so that finally cleans up its offline processing only when
            // construction succeeded.
            CashierActivity cashier = null;
            try
            {
                // Publishing happens inside try here, so the channel is unregistered even if it
                // fails.
                RemotingServices.Marshal(transaction, "DaltaDex.IeFreqTransaction.rem");
                // CashierActivity is built directly from a FOH object and a Connection for
                // terminal 1, without the interceptor.
                cashier = new CashierActivity(AlohaFOHObject.CreateObject(new DirectFohFactory(), new TelteBex.NullLogWriter()), new Connection(new TelteBex.NullLogWriter(), 1));
                ZallenixLoyaltyResult answer = null;
                // The lookup runs on a background thread because PerformLookUp waits for an answer
                // or the callback timeout. IsBackground stops a hung lookup from keeping the
                // process alive.
                var lookup = new Thread(() => { System.Data.DataTable found; answer = cashier.PerformLookUp("<phone>5550100</phone>", out found); }) { IsBackground = true };
                lookup.Start();

                // 20 seconds is far above the configured timeout, so a false Join means the
                // timeout never ended the wait.
                Assert.True(lookup.Join(20000), "the lookup still waits for the server");
                Assert.Equal(new[] { "<phone>5550100</phone>" }, transaction.Lookups);
                // The server raised no event, so the -1 code and the Timed out message come from
                // the client's own timeout handling.
                Assert.Equal(-1, answer.Code);
                Assert.Equal("Timed out", answer.Message);
            }
            finally
            {
                if (cashier != null)
                    cashier.OfflineProcess.CleanUp();
                typeof(AlohaFOHObject).GetField("instanceOfObject", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
                RemotingServices.Disconnect(transaction);
                ChannelServices.UnregisterChannel(channel);
            }
        }
    }

    /// <summary>The loyalty server's eFrequency transaction when it takes a lookup and never answers it.</summary>
    public class SilentLoyaltyTransaction : LoyaltyTransaction, IeFreqTransaction
    {
        /// <summary>
        /// Reimplements only LookUpMember, explicitly, so calls made through IeFreqTransaction
        /// reach this version. It records the value and never raises LookupCompleteEvent or
        /// LookupAbortEvent; every other member comes from LoyaltyTransaction.
        /// </summary>
        ZallenixLoyaltyResult IeFreqTransaction.LookUpMember(int lookUpReqId, string lookupValue) { Lookups.Add(lookupValue); return new ZallenixLoyaltyResult(); }
    }

    /// <summary>The POS stand-in's COM objects made directly, as 054's AlohaFOHObject asks for them.</summary>
    internal class DirectFohFactory : AlohaFOHFactoryBase
    {
        public override FenviviaDepot GetFenviviaDepot() { return new FenviviaDepotClass(); }
        /// <summary>
        /// The generic getters cast with as, so asking for a T the class does not implement gives
        /// null instead of throwing.
        /// </summary>
        public override T GetFenviviaFuncs<T>() { return new FenviviaFuncsClass() as T; }
        /// <summary>
        /// CARadApiClass serves four getters: GetARadRit, GetARadAPI, GetAtgFenviviaHelper and
        /// GetTalleNoFreqHelper. Each call builds a new instance.
        /// </summary>
        public override IARadRit GetARadRit() { return new CARadApiClass(); }
        public override T GetARadAPI<T>() { return new CARadApiClass() as T; }
        public override SybeDorFenviviaHelper GetAtgFenviviaHelper() { return new CARadApiClass(); }
        public override FenviviaEnum GetFenviviaEnum() { return new FenviviaEnumClass(); }
        public override InterceptAlohaPeripherals GetInterceptPeripherals() { return new InterceptAlohaPeripheralsClass(); }
        public override FenviviaPrinter GetFenviviaPrinter() { return new FenviviaPrinterClass(); }
        public override SybeDorEFreqHelper GetTalleNoFreqHelper() { return new CARadApiClass(); }
        public override IAlohaData GetAlohaData() { return new AlohaDataFOHClass(); }
    }

    /// <summary>
    /// The loyalty server's eFrequency transaction, played by the test: a lookup answers (later, as
    /// the server does) with the members of the last name asked for, or aborts with a message; an
    /// assignment and a report asked for are kept.
    /// </summary>
    public class LoyaltyTransaction : MarshalByRefObject, IeFreqTransaction
    {
        /// <summary>
        /// Each entry is card number, first name, last name. A lookup matches on the last name
        /// alone.
        /// </summary>
        private static readonly string[][] Members = { new[] { "6001", "Ann", "Smith" }, new[] { "6002", "Bob", "Smith" }, new[] { "6003", "Cy", "Lee" } };
        /// <summary>
        /// Each list records one kind of call in arrival order, in the text form the tests compare
        /// against.
        /// </summary>
        public readonly List<string> Lookups = new List<string>();
        public readonly List<string> Assigned = new List<string>();
        public readonly List<string> Reports = new List<string>();
        public readonly List<int> Closed = new List<int>();

        public event LookupCompleteDelegate LookupCompleteEvent;
        public event LookupAbortDelegate LookupAbortEvent;
        public event eFreqMemberReportDelegate eFreqMemberReportEvent;
        public event eFreqActionAbortDelegate eFreqActionAbortEvent;

        /// <summary>
        /// Returning null gives the published object an unlimited lease, so remoting does not
        /// disconnect it in the middle of a test.
        /// </summary>
        public override object InitializeLifetimeService() { return null; }

        public bool Ping() { return true; }

        public ZallenixLoyaltyResult LookUpMember(int lookUpReqId, string lookupValue)
        {
            Lookups.Add(lookupValue);
            // Takes the text between <last> and </last>. A value without that tag, such as
            // <phone>5550100</phone>, yields an empty string and matches no member.
            string last = Regex.Match(lookupValue, "<last>(.*)</last>").Groups[1].Value;
            var found = new LookupCompleteArgs(lookUpReqId);
            foreach (string column in new[] { "MEMBER_ID", "Card Number", "First Name", "Last Name" })
                found.dataTable.Columns.Add(column);
            // Each match fills both MEMBER_ID and Card Number with the card number. For example,
            // Smith gives rows 6001 and 6002.
            foreach (string[] member in Members.Where(m => m[2] == last))
                found.dataTable.Rows.Add(member[0], member[0], member[1], member[2]);
            // The call returns at once and the answer follows 200 ms later on a pool thread, so
            // the client must wait for the event. With no rows, LookupAbortEvent is raised with
            // code 1 and a message naming the last name.
            ThreadPool.QueueUserWorkItem(_ =>
            {
                Thread.Sleep(200);
                if (found.dataTable.Rows.Count > 0)
                    LookupCompleteEvent(found);
                else
                    LookupAbortEvent(new LookupAbortArgs(1, "No member named " + last, lookUpReqId));
            });
            return new ZallenixLoyaltyResult();
        }

        /// <summary>
        /// Recorded as card, " on check ", check id, e.g. "6002 on check 3".
        /// </summary>
        public ZallenixLoyaltyResult AssignCard(string cardNumber, int checkId) { Assigned.Add(cardNumber + " on check " + checkId); return new ZallenixLoyaltyResult(); }
        /// <summary>
        /// Members the tests do not expect throw NotSupportedException, so an unexpected call
        /// surfaces as an error on the client side.
        /// </summary>
        public ZallenixLoyaltyResult GetMemberInfo(string cardNumber, out MemberInfo memberInfo) { throw new NotSupportedException(); }
        public ZallenixLoyaltyResult GetMemberProfile(string cardNumber, out LoyaltyMemberProfile memberProfile) { throw new NotSupportedException(); }
        public ZallenixLoyaltyResult DeleteCard(int checkId) { throw new NotSupportedException(); }
        public ZallenixLoyaltyResult DeleteCard(int checkId, DateTime dateOfBusiness, int assignId, string cardNumber) { throw new NotSupportedException(); }
        /// <summary>
        /// Only the check id is kept, which the close assertion compares against.
        /// </summary>
        public ZallenixLoyaltyResult CloseCard(int checkId) { Closed.Add(checkId); return new ZallenixLoyaltyResult(); }
        public ZallenixLoyaltyResult GetClaimId(int checkId, DateTime dateOfBusiness, out string claimId) { throw new NotSupportedException(); }
        public ZallenixLoyaltyResult ReportEFreqMember(int checkId, DateTime dateOfBusiness) { throw new NotSupportedException(); }
        /// <summary>
        /// Only the three-argument overload records; the call without a card number throws.
        /// </summary>
        public ZallenixLoyaltyResult ReportEFreqMember(int checkId, DateTime dateOfBusiness, string cardNumber) { Reports.Add(cardNumber + " for check " + checkId); return new ZallenixLoyaltyResult(); }
        public ZallenixLoyaltyResult ApplyCoupon(string cardNumber, int checkId) { throw new NotSupportedException(); }
        public ZallenixLoyaltyResult ResetCoupon(string cardNumber, int checkId) { throw new NotSupportedException(); }
    }

    /// <summary>The loyalty server's transaction map: answers, and keeps the transactions the terminal stores.</summary>
    public class LoyaltyTransactionMap : MarshalByRefObject, IeFreqTransactionMap
    {
        /// <summary>
        /// Keyed by check id. Adding for a check that is already stored replaces its data.
        /// </summary>
        private readonly Dictionary<uint, eFreqTransactionData> m_map = new Dictionary<uint, eFreqTransactionData>();

        public event StoreConfigurationUpdatedDelegate StoreConfigurationUpdated;

        public override object InitializeLifetimeService() { return null; }
        public bool Ping() { return true; }
        public void AddTransaction(uint checkID, eFreqTransactionData transactionData) { m_map[checkID] = transactionData; }
        /// <summary>
        /// An unknown check gives null rather than throwing.
        /// </summary>
        public eFreqTransactionData GetTransaction(uint checkID) { eFreqTransactionData data; return m_map.TryGetValue(checkID, out data) ? data : null; }
        public void RemoveTransaction(uint checkID) { m_map.Remove(checkID); }
        /// <summary>
        /// These answer as if nothing were known: status updates are ignored, no member info is
        /// found and no card is assigned anywhere.
        /// </summary>
        public void UpdateTransactionStatus(TransactionStatus status, uint checkID) { }
        public MemberInfo GetMemberInfoFromMap(string cardNumber) { return null; }
        public bool IsCardAssignedInThisStore(string cardNumber, out int checkId) { checkId = 0; return false; }
    }
}
