/*
 * Drives the loyalty UI plug-in's controllers, dialogs, member storage and config check against
 * RealProxy fakes that log each call by name and answer from a table keyed by method name. The
 * static constructor gives every test one temporary POS directory: TMP and DATA folders, old debug
 * output cleared, an ini file, and the directory variables pointed at it. A fake's answer reaches
 * the code two ways: through the result event it raises during a call whose first argument is a
 * string, and as the call's return value when the answer's data fits the return type. Flows
 * through AsyncLoyaltyClient are awaited on RecordingPresenter.Done, and real WinForms dialogs are
 * driven by Pump.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using System.Windows.Forms;
using Aloha.Loyalty;
using AlohaTransactionGateway.ActivityHost;
using RalreTia;
using RalreTia.POS.UI;
using Amib.Threading;
using CardNumberMasking;
using ListBoxCollections;
using ConfigValidation;
using EnterpriseLoyaltyUi;
using SybeDorAlohaActivityReceiver;
using SybeDorEnterpriseLoyaltyClient;
using TelteBex;
using Xunit;

namespace DrariRio.Tests
{
    public class LoyaltyUiTests
    {
        /// <summary>
        /// Static so the static constructor can prepare it once for every test in this class.
        /// </summary>
        private static readonly string Pos = Path.Combine(Path.GetTempPath(), "drariRio-tests");
        private static readonly ILogWriter Log = new NullLogWriter();

        static LoyaltyUiTests()
        {
            Directory.CreateDirectory(Path.Combine(Pos, "TMP"));
            Directory.CreateDirectory(Path.Combine(Pos, "DATA"));
            // Old debug files are deleted so the first test's search for the not-ready line finds
            // only this run's output.
            foreach (string file in Directory.GetFiles(Path.Combine(Pos, "TMP"), "DEBOUT.IxtaRo*"))
            {
                File.Delete(file);
            }
            // Loyalty Revisit is switched on, eFrequency is not.
            File.WriteAllText(Path.Combine(Pos, "aloha.ini"), "[Aloha]\r\nDOB=12/13/2026\r\nLOYALTYREVISIT=TRUE\r\n");
            // Both spellings of the first name are set, along with the third, all to the same
            // temporary directory.
            foreach (string name in new[] { "iberdir", "IBERDIR", "LOCALDIR" })
            {
                Environment.SetEnvironmentVariable(name, Pos);
            }
            Aloha.Translation.LanguageManager.Instance.AddLanguage("en");
        }

        /// <summary>
        /// An interface whose calls are recorded by name; as the enterprise loyalty service it answers
        /// each request by method name through its result event; a call whose return type the answer's data fits
        /// returns that data.
        /// </summary>
        private class Fake : RealProxy
        {
            /// <summary>
            /// The LoyaltyResult to hand out for each method name; methods with no entry get an
            /// empty LoyaltyResult through the event and a default return value.
            /// </summary>
            public readonly Dictionary<string, LoyaltyResult> Answers = new Dictionary<string, LoyaltyResult>();
            public readonly List<string> Calls = new List<string>();
            /// <summary>
            /// Handlers attached to the interface's result event; the transparent proxy passes the
            /// event's add_ and remove_ accessors to Invoke as ordinary calls, handled first below.
            /// </summary>
            private LoyaltyOperationResult m_Results;

            public Fake(Type type) : base(type) { }

            public InternalLoyaltyInterface Service { get { return (InternalLoyaltyInterface)GetTransparentProxy(); } }

            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                LoyaltyResult answer;
                // Every call is logged, accessors included, under a lock because the async client
                // calls from pool threads.
                lock (Calls) Calls.Add(call.MethodName);
                if (call.MethodName == "add_LoyaltyOperationResultEvent")
                    m_Results += (LoyaltyOperationResult)call.Args[0];
                else if (call.MethodName == "remove_LoyaltyOperationResultEvent")
                    m_Results -= (LoyaltyOperationResult)call.Args[0];
                else if (call.ArgCount > 0 && call.Args[0] is string && m_Results != null)
                    m_Results((string)call.Args[0], Answers.TryGetValue(call.MethodName, out answer) ? answer : new LoyaltyResult());
                Type type = ((MethodInfo)call.MethodBase).ReturnType;
                // Value types get their default (false, 0) so the proxy can unbox them; reference
                // types and void get null.
                object value = type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
                // The answer's data is returned only if it is an instance of the return type: data
                // true for a bool method returns true, while a DataTable answer to the same method
                // would leave false.
                if (Answers.TryGetValue(call.MethodName, out answer) && type.IsInstanceOfType(answer.data))
                    value = answer.data;
                // A plain return with no out arguments and the caller's logical call context.
                return new ReturnMessage(value, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>
        /// The enterprise loyalty service answering a dynamic comp from its request: the amount added to a balance of 40.00.
        /// </summary>
        private class CompService : Fake
        {
            /// <summary>
            /// Each ProcessDynamicComp call's full argument array, in call order.
            /// </summary>
            public readonly List<object[]> Processed = new List<object[]>();

            public CompService() : base(typeof(InternalLoyaltyInterface)) { }

            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                if (call.MethodName == "ProcessDynamicComp")
                {
                    lock (Processed) Processed.Add(call.Args);
                    // Built before the base call so both the event and the return value carry it:
                    // argument 1 is the card, argument 2 the amount, and an amount of 12.50 gives
                    // a balance of 52.50.
                    Answers["ProcessDynamicComp"] = new LoyaltyResult { data = new DynamicCompProcessResult { CardNumber = (string)call.Args[1], AmountAdded = (decimal)call.Args[2], CardBalance = 40.00m + (decimal)call.Args[2] } };
                }
                return base.Invoke(msg);
            }
        }

        /// <summary>
        /// The enterprise loyalty service answering each card assignment with the next queued answer, once the gate is open.
        /// </summary>
        private class AssignService : Fake
        {
            /// <summary>
            /// One answer is dequeued per AssignCardToLoyalty call, in order; a call beyond the
            /// queued answers makes Dequeue throw.
            /// </summary>
            public readonly Queue<LoyaltyResult> Assignments = new Queue<LoyaltyResult>();
            /// <summary>
            /// Starts open; a test resets it to hold an assignment call on its pool thread until
            /// Set, and WaitOne gives up after 10 s either way.
            /// </summary>
            public readonly ManualResetEvent Gate = new ManualResetEvent(true);

            public AssignService() : base(typeof(InternalLoyaltyInterface)) { }

            public override IMessage Invoke(IMessage msg)
            {
                if (((IMethodCallMessage)msg).MethodName == "AssignCardToLoyalty")
                {
                    Gate.WaitOne(10000);
                    Answers["AssignCardToLoyalty"] = Assignments.Dequeue();
                }
                return base.Invoke(msg);
            }
        }

        /// <summary>
        /// The POS connection: every right is held when Rights is set; the check attributes written are kept.
        /// </summary>
        private class PosConnection : Fake
        {
            /// <summary>
            /// Volatile because the test thread sets these while pool threads read them.
            /// </summary>
            public volatile bool Rights;
            public volatile int Writes;
            /// <summary>
            /// One-shot: the first SetObjectAttribute after it is set fails, and the flag clears
            /// itself.
            /// </summary>
            public volatile bool FailNextWrite;
            /// <summary>
            /// Attribute names are matched without case; argument 2 of SetObjectAttribute is the
            /// name and argument 3 the value.
            /// </summary>
            public readonly Dictionary<string, string> Attributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            public PosConnection() : base(typeof(SybeDorConnectProvider)) { }

            public SybeDorConnectProvider Provider { get { return (SybeDorConnectProvider)GetTransparentProxy(); } }

            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                if (call.MethodName == "HasEmployeeAccessLevel")
                    return new ReturnMessage(Rights, null, 0, call.LogicalCallContext, call);
                if (call.MethodName == "SetObjectAttribute" && FailNextWrite)
                {
                    FailNextWrite = false;
                    // A ReturnMessage carrying an exception makes the transparent proxy throw it
                    // to the caller.
                    return new ReturnMessage(new InvalidOperationException("The POS refused the attribute"), call);
                }
                if (call.MethodName == "SetObjectAttribute")
                    lock (Attributes) { Attributes[(string)call.Args[2]] = (string)call.Args[3]; Writes++; }
                return base.Invoke(msg);
            }
        }

        private class RecordingPresenter : IPresenter
        {
            public readonly List<string> Calls = new List<string>();
            public readonly ManualResetEvent Done = new ManualResetEvent(false);
            /// <summary>
            /// A new base SynchronizationContext on each read; its Post queues work on the thread
            /// pool.
            /// </summary>
            public SynchronizationContext SynchronizationContext { get { return new SynchronizationContext(); } }
            private void Add(string call) { lock (Calls) Calls.Add(call); }
            public void WaitScreenStart() { Add("wait"); }
            /// <summary>
            /// Done is a manual-reset event, so the first end releases every wait and stays set.
            /// </summary>
            public void WaitScreenEnd() { Add("end"); Done.Set(); }
            public void ShowMessage(string message) { Add("message: " + message); }
            public IManagerApprovalController Approval;
            /// <summary>
            /// Kept so a test can close the manager approval dialog itself.
            /// </summary>
            public void ShowManagerApprovalDialog(IManagerApprovalController controller) { Approval = controller; Add("approval"); }
            public void ShowLoyaltyDialog(LoyaltyScreenController controller) { Add("loyalty"); }
            public void ShowMemberSelectionDialog(MemberSelectionController controller) { Add("selection"); }
            public void ShowMemberEntryDialog(MemberEntryScreenController controller) { Add("entry"); }
        }

        private class RecordingManager : ILoyaltyIntegrationManager
        {
            public readonly List<object> Clients = new List<object>();
            public void Register<T>(ILoyaltyIntegration integration, T clientInterface) { }
            public void Unregister(ILoyaltyIntegration integration) { }
            /// <summary>
            /// Only AddClient is captured; the plug-in's clients are read from this list.
            /// </summary>
            public void AddClient<T>(ILoyaltyIntegrationClient<T> client) { Clients.Add(client); }
        }

        private static Settings NewSettings()
        {
            Settings settings = new Settings(AtgSettings.Instance);
            settings.InitializeLocalizableStrings();
            return settings;
        }

        private static AsyncLoyaltyClient Client(Fake service, Fake connection)
        {
            // The base SynchronizationContext posts completions to the thread pool, so they do not
            // need a pumped message loop.
            return new AsyncLoyaltyClient(service.Service, (SybeDorConnectProvider)connection.GetTransparentProxy(), new SynchronizationContext(), new SmartThreadPool(), Log);
        }

        private static void Pump(System.Func<bool> done)
        {
            // Up to 1000 rounds of message processing and a 10 ms sleep (about 10 s); the final
            // assert fails the test if the condition never came true.
            for (int i = 0; i < 1000 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(done());
        }

        /// <summary>The text of the message the presenter shows, dismissed once read.</summary>
        private static string ShownMessage()
        {
            Pump(() => Application.OpenForms.OfType<POSMessageForm>().Any());
            POSMessageForm form = Application.OpenForms.OfType<POSMessageForm>().First();
            // The dialog's first message label holds the text.
            string text = form.Controls.Find("lblMessage1", true)[0].Text;
            form.Close();
            // Waits until the form is gone, so a later call does not find this same form again.
            Pump(() => !Application.OpenForms.OfType<POSMessageForm>().Any());
            return text;
        }

        [Fact]
        public void PlugInJoinsTheLoyaltyManagerAndLeavesSwipesUntilThePosIsReady()
        {
            List<string> hostLog = new List<string>();
            ActivityPluginHost host = new ActivityPluginHost(hostLog.Add, Log, 1);
            RecordingManager manager = new RecordingManager();
            // Registered before Load, so the plug-in can get the manager when it starts.
            host.Register<ILoyaltyIntegrationManager>(manager);

            host.Load(new[] { typeof(LoyaltyUiPlugin) });

            Assert.Contains("Activity plug-in started: EnterpriseLoyaltyUi.LoyaltyUiPlugin", hostLog);
            // The plug-in adds exactly one client of the internal loyalty interface.
            var client = (ILoyaltyIntegrationClient<InternalLoyaltyInterface>)Assert.Single(manager.Clients);
            client.SetIntegration(new Fake(typeof(InternalLoyaltyInterface)).Service);
            bool processed = false;
            client.LoyaltyCardDetected(new CardDetectedArgs { CardNumber = "AE12345678901234", CheckId = 5, EmployeeId = 100 }, args => processed = true);

            // The POS objects are licensed COM objects this machine does not get, so the connection
            // never becomes ready and the swipe is left alone.
            Assert.False(processed);
            string debout = null;
            // Polls up to 50 times at 200 ms (about 10 s); files are opened with
            // FileShare.ReadWrite because their writer may still hold them, and debout keeps the
            // text of the last file read.
            for (int i = 0; i < 50 && (debout == null || !debout.Contains("LoyaltyCardDetected: ZallenixConnect is not ready yet.")); i++)
            {
                Thread.Sleep(200);
                foreach (string file in Directory.GetFiles(Path.Combine(Pos, "TMP"), "DEBOUT.IxtaRo*"))
                    using (var reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                        debout = reader.ReadToEnd();
            }
            Assert.Contains("LoyaltyCardDetected: ZallenixConnect is not ready yet.", debout);
        }

        [Fact]
        public void ManualEntryAssignsThePaddedCardAndShowsWhatTheServiceRefuses()
        {
            // One success with no message and two refusals, each error code with the message the
            // presenter is expected to show.
            var cases = new[]
            {
                new { Answer = new LoyaltyResult { data = new LoyaltyAssignmentInfo { MemberId = "7", MemberName = "Ann Lee" } }, Message = (string)null },
                new { Answer = new LoyaltyResult { failureReason = "bad card", errorCode = ErrorCodes.InvalidCardNumber }, Message = "message: The card number is invalid." },
                new { Answer = new LoyaltyResult { failureReason = "in use", errorCode = ErrorCodes.MultipleOpenAssignments }, Message = "message: This card is being used by another check" },
            };
            foreach (var c in cases)
            {
                Fake service = new Fake(typeof(InternalLoyaltyInterface));
                service.Answers["AssignCard"] = c.Answer;
                RecordingPresenter presenter = new RecordingPresenter();
                SingleMemberLoyaltyScreenController controller = new SingleMemberLoyaltyScreenController(Log, presenter, NewSettings());
                // The check already holds one member, so MemberList[0] is that member and the new
                // card is appended after it.
                CheckData check = new CheckData { Members = new[] { new LoyaltyMember { CardNumber = "11111000000001", CardName = "Bob" } } };
                controller.SetContext(new LoyaltyContext { CheckId = 5, EmployeeId = 100, CheckData = check });
                Fake connection = new Fake(typeof(SybeDorConnectProvider));
                controller.SetLoyalty(Client(service, connection));

                // The eight typed digits are expected to become the 14-digit card 22222000000333:
                // the first five digits, six zeros, then the last three.
                controller.OnManualEntry("22222333");

                Assert.True(presenter.Done.WaitOne(10000));
                Assert.True(controller.MemberList[0].IsOnCheck);
                // The card is appended even when the service refuses it.
                Assert.Equal("22222000000333", controller.MemberList.Last.CardNumber);
                Assert.Equal("wait", presenter.Calls[0]);
                Assert.Equal("end", presenter.Calls[presenter.Calls.Count - 1]);
                // Only an assignment the service took refreshes the check.
                Assert.Equal(c.Message == null, connection.Calls.Contains("RefreshCheck"));
                // A success shows only the wait screen and its end; a refusal's message comes
                // second, between them.
                if (c.Message == null)
                    Assert.Equal(2, presenter.Calls.Count);
                else
                    Assert.StartsWith(c.Message, presenter.Calls[1]);
            }
        }

        [Fact]
        public void LoyaltyScreenTakesTheTypedCardAndShowsOnlyTheSearchesConfigured()
        {
            RecordingPresenter presenter = new RecordingPresenter();
            SingleMemberLoyaltyScreenController controller = new SingleMemberLoyaltyScreenController(Log, presenter, NewSettings());
            // Only the name search text is configured, so the name button shows with it while
            // phone search and forgot stay hidden.
            controller.UpdateConfiguration(new AtgSetting(new Dictionary<string, string> { { "alternateEntryNameButtonText", "Name" } }));
            controller.SetContext(new LoyaltyContext { CheckId = 5, EmployeeId = 100, CheckData = new CheckData() });
            Fake service = new Fake(typeof(InternalLoyaltyInterface));
            service.Answers["AssignCard"] = new LoyaltyResult { data = new LoyaltyAssignmentInfo { MemberId = "7", MemberName = "Ann Lee" } };
            controller.SetLoyalty(Client(service, new Fake(typeof(SybeDorConnectProvider))));

            using (NumberPad pad = new NumberPad(new NumberPadOptions(string.Empty, Color.RoyalBlue, Color.White, Color.RoyalBlue, Color.RoyalBlue), controller, Log))
            {
                ((ILoyaltyDialog)pad).Show();
                Control nameSearch = pad.Controls.Find("btnNameSearch", true)[0];
                // Waits up to 300 rounds of 10 ms for the name button to be enabled, processing
                // messages meanwhile.
                for (int i = 0; i < 300 && !nameSearch.Enabled; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
                Assert.Equal("Name", nameSearch.Text);
                Assert.True(nameSearch.Visible);
                Assert.False(pad.Controls.Find("btnPhoneSearch", true)[0].Visible);
                Assert.False(pad.Controls.Find("btnForgot", true)[0].Visible);

                // Types 22222333 and presses OK, processing messages after each click.
                foreach (string key in new[] { "2", "2", "2", "2", "2", "3", "3", "3", "OK" })
                {
                    ((Button)pad.Controls.Find("button" + key, true)[0]).PerformClick();
                    Application.DoEvents();
                }

                Assert.True(presenter.Done.WaitOne(10000));
                Assert.Equal("22222000000333", controller.MemberList.Last.CardNumber);
                // Exactly a wait and its end: the assignment was taken with no message.
                Assert.Equal(new[] { "wait", "end" }, presenter.Calls);
            }
        }

        [Fact]
        public void LookupAsksForTheNamesAndGoesBackWhenNoMemberMatches()
        {
            RecordingPresenter presenter = new RecordingPresenter();
            MemberEntryScreenController lookup = new MemberEntryScreenController(Log, presenter, NewSettings());
            lookup.UpdateConfiguration(new AtgSetting(new Dictionary<string, string>
            {
                { "alternateEntryPromptText", "Card" }, { "alternateEntryFirstNamePromptText", "First" }, { "alternateEntryLastNamePromptText", "Last" }
            }));
            lookup.LookupType = MemberLookupType.FirstThenLastName;
            // First-then-last lookup shows the two name prompts; a generic lookup shows the card
            // prompt and no second label.
            Assert.Equal(new[] { "First", "Last" }, lookup.GetInputLabelTexts());
            lookup.LookupType = MemberLookupType.Generic;
            Assert.Equal(new[] { "Card", null }, lookup.GetInputLabelTexts());

            Fake service = new Fake(typeof(InternalLoyaltyInterface));
            // An empty table means no member matched.
            service.Answers["PerformLookUp"] = new LoyaltyResult { data = new DataTable() };
            CancelType? canceled = null;
            lookup.Canceled += type => canceled = type;
            lookup.SetLoyalty(Client(service, new Fake(typeof(SybeDorConnectProvider))));
            lookup.OnOK(new[] { "Ann", "Lee" });

            Assert.True(presenter.Done.WaitOne(10000));
            Assert.Equal(CancelType.ReturnToPreviousScreen, canceled);
            Assert.Contains("message: There are no members that match the information entered", presenter.Calls);
        }

        // Opens the dynamic comp dialog of an employee allowed to comp, against the given loyalty service (a 40.00 card balance).
        private static void ShowDynamicCompDialog(Settings settings, CompService service)
        {
            service.Answers["GetDynamicCompBalance"] = new LoyaltyResult { data = 40.00m };
            Fake connection = new Fake(typeof(SybeDorConnectProvider));
            // The bool data fits HasEmployeeAccessLevel's return type, so the employee holds the
            // comp right and no manager approval is asked.
            connection.Answers["HasEmployeeAccessLevel"] = new LoyaltyResult { data = true };
            SybeDorConnectProvider pos = (SybeDorConnectProvider)connection.GetTransparentProxy();
            SmartThreadPool pool = new SmartThreadPool();
            // The real presenter opens real dialogs; the loyalty client below posts its
            // completions through this presenter's context.
            Presenter presenter = new Presenter(pos, pool, settings, Log);
            DynamicCompController controller = new DynamicCompController(Log, presenter, settings, pos);
            controller.SetLoyalty(new AsyncLoyaltyClient(service.Service, pos, presenter.SynchronizationContext, pool, Log));
            controller.SetContext(new LoyaltyContext { EmployeeId = 100 });

            presenter.ShowDynamicCompDialog(controller);
            Pump(() => presenter.IsDynamicCompDialogVisible);
        }

        [Fact]
        public void DynamicCompListsTheSeriesReasonsAndSendsTheKeyedCompWithinItsLimits()
        {
            Settings settings = NewSettings();
            CompService service = new CompService();
            // Two series, each with its own limits and reasons; the reasons listed follow the
            // series of the card keyed.
            service.Answers["GetDynamicCompConfig"] = new LoyaltyResult { data = new[]
            {
                new DynamicCompConfig { CardSeries = "11111", MaxBalance = 500.00m, MaxPerTransaction = 50.00m, CompReasons = new[] { new CompReason { ActivationId = 1, ActivationReason = "Birthday" } } },
                new DynamicCompConfig { CardSeries = "22222", MaxBalance = 100.00m, MaxPerTransaction = 20.00m, CompReasons = new[] { new CompReason { ActivationId = 7, ActivationReason = "Late order" }, new CompReason { ActivationId = 8, ActivationReason = "Cold food" } } },
            } };
            ShowDynamicCompDialog(settings, service);
            using (DynamicCompDlg dialog = Application.OpenForms.OfType<DynamicCompDlg>().Single())
            {
                Func<string, Control> find = name => dialog.Controls.Find(name, true)[0];
                // Clicks the digit buttons one by one, with 'K' standing for the OK button.
                Action<string> key = keys => { foreach (char k in keys) ((Button)find(k == 'K' ? "buttonOK" : "button" + k)).PerformClick(); };
                ListBox reasons = ((ListBoxDataList)find("listBoxOfReasons")).List;
                Assert.Equal("Dynamic Comp", find("lblMessage").Text);
                Assert.Equal(new[] { "Customer card number:", "Discount amount:" }, new[] { find("lblLabel1").Text, find("lblLabel2").Text });
                Assert.True(find("lblLabel1").Visible && find("lblLabel2").Visible);

                // A card in no series: the invalid series text, nothing listed.
                key("333331234K");
                Assert.Equal("The card number is not in a valid card series.", ShownMessage());
                Assert.Empty(reasons.Items);

                // The second series' card lists its reasons; an amount above its maximum per transaction sends nothing.
                key("2222212345K");
                Assert.Equal(new[] { "Late order", "Cold food" }, reasons.Items.Cast<ListBoxData>().Select(r => r.Name));
                reasons.SelectedIndex = 1;
                // Amounts are keyed without a decimal point: 2500 is 25.00, above the second
                // series' 20.00 per transaction.
                key("2500K");
                Assert.Equal("The amount exceeds the maximum of 20.00 allowed per transaction.", ShownMessage());
                Assert.Empty(service.Processed);

                // Within the limits: the card as keyed, 12.50 and the reason's id go out, and the result is shown.
                Pump(() => dialog.Visible);
                key("2222212345K");
                reasons.SelectedIndex = 1;
                key("1250K");
                Assert.Equal("Processing completed: 12.50 added to card 2222212345. The card balance is 52.50.", ShownMessage());
                // Skip(1) drops the first argument; the rest are the card as keyed, 12.50 from
                // keys 1250, and the id 8 of the second reason, selected at index 1.
                Assert.Equal(new object[] { "2222212345", 12.50m, 8 }, Assert.Single(service.Processed).Skip(1));
            }
        }

        [Fact]
        public void DynamicCompListsTheReasonsOfASwipedCardAndSendsItsComp()
        {
            Settings settings = NewSettings();
            CompService service = new CompService();
            service.Answers["GetDynamicCompConfig"] = new LoyaltyResult { data = new[]
            {
                new DynamicCompConfig { CardSeries = "22222", MaxBalance = 100.00m, MaxPerTransaction = 20.00m, CompReasons = new[] { new CompReason { ActivationId = 7, ActivationReason = "Late order" }, new CompReason { ActivationId = 8, ActivationReason = "Cold food" } } },
            } };
            ShowDynamicCompDialog(settings, service);
            using (DynamicCompDlg dialog = Application.OpenForms.OfType<DynamicCompDlg>().Single())
            {
                Func<string, Control> find = name => dialog.Controls.Find(name, true)[0];
                ListBox reasons = ((ListBoxDataList)find("listBoxOfReasons")).List;

                // The POS passes a swipe, once the dialog listens: the card's reasons are listed as for a keyed card.
                bool swiped = false;
                // Intercept is retried until the dialog accepts the swipe; once it has returned
                // true, the or keeps it from being called again.
                Pump(() => swiped || (swiped = ((AtgConnect.IMagcardInterceptor)dialog.MagCardData).Intercept(new AtgConnect.MagcardData { AccountNumber = "2222212345", Track2Info = "2222212345=2812" })));
                Pump(() => reasons.Items.Count == 2);
                reasons.SelectedIndex = 0;
                foreach (char k in "1250K")
                    ((Button)find(k == 'K' ? "buttonOK" : "button" + k)).PerformClick();

                Assert.Equal("Processing completed: 12.50 added to card 2222212345. The card balance is 52.50.", ShownMessage());
                // Reason index 0 is the one with id 7.
                Assert.Equal(new object[] { "2222212345", 12.50m, 7 }, Assert.Single(service.Processed).Skip(1));
            }
        }

        [Fact]
        public void DynamicCompApprovedByAManagerLoadsTheSeriesItsReasonsComeFrom()
        {
            CompService service = new CompService();
            service.Answers["GetDynamicCompConfig"] = new LoyaltyResult { data = new[]
            {
                new DynamicCompConfig { CardSeries = "22222", MaxBalance = 100.00m, MaxPerTransaction = 20.00m, CompReasons = new[] { new CompReason { ActivationId = 7, ActivationReason = "Late order" } } },
            } };
            RecordingPresenter presenter = new RecordingPresenter();
            Fake connection = new Fake(typeof(SybeDorConnectProvider));
            // This connection has no answers, so the access check returns false and the cashier
            // lacks the comp right.
            DynamicCompController controller = new DynamicCompController(Log, presenter, NewSettings(), (SybeDorConnectProvider)connection.GetTransparentProxy());
            controller.SetLoyalty(Client(service, connection));
            controller.SetContext(new LoyaltyContext { EmployeeId = 100 });

            // The cashier has no comp right: a manager approves on the first open.
            Assert.False(controller.OnShow());
            // Manager 200 confirms with OK.
            presenter.Approval.Closed(null, new ManagerConfirmationDialogClosedEventArgs(DialogResult.OK, 200));

            Assert.True(presenter.Done.WaitOne(10000));
            Assert.Equal(new[] { "Late order" }, controller.GetCompReasonsForCardNumber("2222212345").Select(r => r.Name));
        }

        [Fact]
        public void SelectedCardApprovedByTheCashierEndsTheWaitScreenItStarted()
        {
            AssignService service = new AssignService();
            // Three answers used in order: a manager override for too many checks, then an invalid
            // series, then a successful assignment.
            service.Assignments.Enqueue(new LoyaltyResult { failureReason = "visits", errorCode = ErrorCodes.ManagerOverrideRequiredMaxChecks });
            service.Assignments.Enqueue(new LoyaltyResult { failureReason = "series", errorCode = ErrorCodes.InvalidCardSeries });
            service.Assignments.Enqueue(new LoyaltyResult { data = new LoyaltyAssignmentInfo { MemberId = "7", MemberName = "Ann Lee" } });
            PosConnection pos = new PosConnection();
            RecordingPresenter presenter = new RecordingPresenter();
            // Storage writes go through the POS connection fake, which keeps the attributes
            // written.
            MultiMemberLoyaltyScreenController controller = new MultiMemberLoyaltyScreenController(Log, presenter, new MemberStorage(pos.Provider, Log), NewSettings());
            controller.SetContext(new LoyaltyContext { CheckId = 5, EmployeeId = 100, CheckData = new CheckData() });
            controller.SetLoyalty(Client(service, pos));

            // The cashier lacks the right the first answer asks for: the card waits for a manager.
            controller.OnManualEntry("22222333");
            MemberListItem card = controller.MemberList[0];
            // Rights is still false, so the first answer leaves the card waiting for a manager.
            Pump(() => card.Status == MemberStatus.ManagerRequired);

            // Selected once the cashier holds the rights: approved at once, and the next answer's approval too.
            pos.Rights = true;
            controller.OnMemberSelected(0);

            // Every wait screen started is ended.
            Pump(() => card.Status == MemberStatus.OK);
            // Equal counts show that each wait screen started was ended, and the next line checks
            // at least one was started.
            Assert.Equal(presenter.Calls.Count(c => c == "wait"), presenter.Calls.Count(c => c == "end"));
            Assert.Contains("wait", presenter.Calls);
        }

        [Fact]
        public void CardCanceledWhileItsAssignmentRunsLeavesLoyaltyAndTheCheck()
        {
            AssignService service = new AssignService();
            // Closed, so the first assignment call blocks on its pool thread until the cancel
            // below has run.
            service.Gate.Reset();
            service.Assignments.Enqueue(new LoyaltyResult { failureReason = "series", errorCode = ErrorCodes.InvalidCardSeries });
            service.Assignments.Enqueue(new LoyaltyResult { data = new LoyaltyAssignmentInfo { MemberId = "7", MemberName = "Ann Lee", AssignmentId = 3 } });
            PosConnection pos = new PosConnection { Rights = true };
            MultiMemberLoyaltyScreenController controller = new MultiMemberLoyaltyScreenController(Log, new RecordingPresenter(), new MemberStorage(pos.Provider, Log), NewSettings());
            controller.SetContext(new LoyaltyContext { CheckId = 5, EmployeeId = 100, CheckData = new CheckData() });
            controller.SetLoyalty(Client(service, pos));

            controller.OnManualEntry("22222333");
            controller.OnCancel();
            // Writes before the gate opens, so the wait below can tell a later write from earlier
            // ones.
            int writes = pos.Writes;
            // The assignment ends after the cancel, approved by the cashier's own right on the way.
            service.Gate.Set();

            // Returns on either a deletion from loyalty or a new attribute write; the assert then
            // requires the deletion.
            Pump(() => service.Calls.Contains("DeleteCardFromLoyalty") || pos.Writes > writes);
            Assert.Contains("DeleteCardFromLoyalty", service.Calls);
            // The next session on the check restores no card.
            MemberStorage next = new MemberStorage(pos.Provider, Log);
            // The attributes are copied under lock, since pool threads may still write them;
            // Restore returning nothing means no card was left on the check.
            lock (pos.Attributes) next.SetContext(new LoyaltyContext { CheckId = 5, CheckData = new CheckData { ObjectAttributes = new Dictionary<string, string>(pos.Attributes) } });
            Assert.Empty(next.Restore(new CardNumberMasker()));
        }

        [Fact]
        public void CardWhoseFirstWriteTheHostRefusedIsWrittenWhenStoredAgain()
        {
            // The first attribute write throws; later writes are stored.
            PosConnection pos = new PosConnection { FailNextWrite = true };
            MemberStorage storage = new MemberStorage(pos.Provider, Log);
            storage.SetContext(new LoyaltyContext { CheckId = 5, CheckData = new CheckData { ObjectAttributes = new Dictionary<string, string>() } });
            MemberListItem card = new MemberListItem(new CardNumberMasker()) { CardNumber = "22222000000333" };

            // The host refuses the first write; the same card stored again reaches the check.
            storage.Store(card);
            // Storing the same card again must write it, though the first write was refused.
            storage.Store(card);

            MemberStorage next = new MemberStorage(pos.Provider, Log);
            next.SetContext(new LoyaltyContext { CheckId = 5, CheckData = new CheckData { ObjectAttributes = new Dictionary<string, string>(pos.Attributes) } });
            // A fresh storage over the written attributes finds exactly that card.
            Assert.Equal(new[] { "22222000000333" }, next.Restore(new CardNumberMasker()).Select(m => m.CardNumber));
        }

        [Fact]
        public void CheckMembersKeepTheirPlaceOnTheCheckWhenRemovedAndAddedAgain()
        {
            CardNumberMasker mask = new CardNumberMasker();
            // A member that comes from the check starts marked as on the check.
            MemberList list = new MemberList(Log, mask, new[] { new LoyaltyMember { CardNumber = "AB12", CardName = "Ann" } });
            Assert.True(list[0].IsOnCheck);

            list.Remove(list[0]);
            // The card is matched to the check's member without case, so ab12 still counts as on
            // the check.
            list.Add(new MemberListItem(mask) { CardNumber = "ab12" });
            Assert.True(list[0].IsOnCheck);

            // Clearing the list forgets the check's members.
            list.Clear();
            list.Add(new MemberListItem(mask) { CardNumber = "AB12" });
            // After Clear the same card is a new one, not a check member.
            Assert.False(list[0].IsOnCheck);
        }

        [Fact]
        public void ConfigCheckNeedsEFrequencyBesideLoyaltyRevisit()
        {
            ConfigValidator validator = new ConfigValidator();

            // Expected to fail: the ini the static constructor writes turns on loyalty revisit but
            // has no EFREQUENCY line.
            Assert.False(validator.CheckConfig());
            Assert.Equal("EFREQUENCY must be TRUE in Aloha.ini.", validator.GetErrorMessage());
        }
    }
}
