using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AlohaFOHLib;
using AlroLix;
using AlroLix.WebReference;
using AtgConnect;
using AtgConnect.Helpers;
using DrasaRix.StateMachine;
using FenbeRia;
using GalviVik;
using RalreTia;
using RalreTia.Controls.MultiTypeInput;
using Newtonsoft.Json.Linq;
using SyveTix.Http;
using TelteBex;
using Xunit;
using Zallenix.Loyalty.TelteTor;
using Zallenix.Loyalty.TelteTor.Amob;
using Zallenix.Loyalty.TelteTor.Entities;
using Zallenix.Loyalty.TelteTor.StoreAndForward;
using Configuration = AlroLix.Configuration;

namespace Zallenix.Tests
{
    /// <summary>The POS stand-in's COM objects created directly (licensed creation is refused).</summary>
    internal class DirectFohFactory : IAlohaConnectFactory
    {
        /// <summary>
        /// The four Fenvivia function getters each create a new FenviviaFuncsClass, one per
        /// interface version. No instance is cached, so every call gives its caller a separate
        /// object.
        /// </summary>
        public IFenviviaGiftCardActivation GetFenviviaFuncsGC() { return new FenviviaFuncsClass(); }
        public IFenviviaFuncs17 GetFenviviaFuncs() { return new FenviviaFuncsClass(); }
        public IFenviviaFuncs22 GetFenviviaFuncs22() { return new FenviviaFuncsClass(); }
        public IFenviviaFuncs24 GetFenviviaFuncs24() { return new FenviviaFuncsClass(); }
        public IFenviviaDepot GetFenviviaDepot() { return new FenviviaDepotClass(); }
        public IARadApi GetARadApi() { return new CARadApiClass(); }
        public IUpiFohUtil GetUpiFohUtil() { return new CUpiFohUtilClass(); }
        public IFenviviaTransLog2 GetFenviviaTransLog() { return new FenviviaTransLogClass(); }
        public IFenviviaPrinter GetFenviviaPrinter() { return new FenviviaPrinterClass(); }
        public IAlohaData GetAlohaData() { return new AlohaDataFOHClass(); }
        public InterceptAlohaPeripherals GetInterceptPeripherals() { return new InterceptAlohaPeripheralsClass(); }
        public InterceptAlohaDiscounts GetInterceptAlohaDiscounts() { return new InterceptAlohaDiscountsClass(); }
    }

    /// <summary>
    /// Test double of the back-office MELLALIN processor (062, not built): it keeps each message
    /// it gets and answers with the result code the test sets.
    /// </summary>
    public class BohProcessor : MarshalByRefObject, IUP2MEWebServiceProcessor
    {
        /// <summary>
        /// Holds every request message in arrival order. Tests read Last() to inspect the newest
        /// call and compare Count before and after to prove that no call was made.
        /// </summary>
        public readonly List<object> Messages = new List<object>();
        /// <summary>
        /// "00" matches the success code that every workflow here adds. A code outside that list,
        /// such as "51", makes the response unsuccessful.
        /// </summary>
        public string ResultCode = "00";
        /// <summary>
        /// Sent as ResItems only in ResMsg03 replies. It stays null unless a test sets it, and the
        /// selection test clears it again in its finally block.
        /// </summary>
        public ResItem03[] Items;
        private readonly Guid m_Ping = Guid.NewGuid();

        /// <summary>
        /// Returns the same Guid on every call for the life of this instance.
        /// </summary>
        public Guid Ping() { return m_Ping; }

        public WebServiceResponse ExecuteRequest(WebServiceRequestWrapper requestWrapper)
        {
            Messages.Add(requestWrapper.Message);
            // ApvlCd "A1" is what the pay test reads back as ApprovalCode, and ErrMsgEng
            // "Declined" is what the decline test reads as ResultMsg.
            var header = new ResponseHeader { ResID = "R1", ActCd = "ACT", ResCd = ResultCode, ApvlCd = "A1", ErrMsgEng = "Declined" };
            // Only a ReqMsg03 request gets a ResMsg03 with the configured items; every other
            // message type gets a bare ResMsg01.
            object reply = requestWrapper.Message is ReqMsg03 ? new ResMsg03 { ResHdr = header, ResItems = Items } : new ResMsg01 { ResHdr = header };
            // Success is judged by the request's own call definition. With success codes {"00"}, a
            // ResultCode of "51" gives false.
            return new WebServiceResponse(reply, requestWrapper.WebServiceCallDefinition.IsSuccessCode(ResultCode));
        }
    }

    /// <summary>
    /// The POS stand-in on terminal 1 with a scratch POS folder, the loyalty client settings, and
    /// the back-office processor published on 127.0.0.1:18829.
    /// </summary>
    public class LoyaltyFixture : IDisposable
    {
        /// <summary>
        /// CreateMachines is also given 18830, where nothing listens, to make the back office
        /// unreachable.
        /// </summary>
        public const int BohPort = 18829;
        /// <summary>
        /// Kept so Dispose can stop this listener explicitly.
        /// </summary>
        private readonly TcpChannel m_Channel;
        /// <summary>
        /// Records every factory and store-and-forward link that CreateMachines builds, so Dispose
        /// can stop and dispose them all.
        /// </summary>
        private readonly List<StateMachineFactory> m_Machines = new List<StateMachineFactory>();
        private readonly List<IDisposable> m_Links = new List<IDisposable>();

        public LoyaltyFixture()
        {
            // A Guid in the folder name keeps each fixture run in a fresh folder.
            Pos = Path.Combine(Path.GetTempPath(), "telte-tor-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(Pos, "DATA"));
            File.WriteAllText(Path.Combine(Pos, "DATA", "AlohaTransactionGateway.cfg"),
                "<AtgSettings><AtgSetting key=\"AlohaTransactionGateway\">" +
                "<AtgSetting key=\"LocalInstallationOnlyPort\"><AtgSetting key=\"port\" value=\"18828\"/></AtgSetting>" +
                "<AtgSetting key=\"RestDiscoveryPort\"><AtgSetting key=\"port\" value=\"45828\"/><AtgSetting key=\"group\" value=\"239.255.77.28\"/><AtgSetting key=\"interface\" value=\"127.0.0.1\"/></AtgSetting>" +
                "</AtgSetting><AtgSetting key=\"AtgLoyalty\"><AtgSetting key=\"LoyaltyProviders\"><AtgSetting key=\"TelteTor\"><AtgSetting key=\"Client\">" +
                "<AtgSetting key=\"WebServiceUrl\" value=\"http://127.0.0.1/PosServices.asmx\"/><AtgSetting key=\"AddItemMinorId\" value=\"7\"/>" +
                "<AtgSetting key=\"RemoveItemTimeout\" value=\"5\"/><AtgSetting key=\"CloseCheckTimeout\" value=\"5\"/>" +
                "</AtgSetting></AtgSetting></AtgSetting></AtgSetting></AtgSettings>");
            // UP2MESTORECODE and UP2METAXID become Ref1 "S01" and Ref2 "T99" in the pay test's
            // message.
            File.WriteAllText(Path.Combine(Pos, "aloha.ini"), "[Aloha]\r\nDOB=12/13/2026\r\nUP2MESTORECODE=S01\r\nUP2METAXID=T99\r\n");
            Environment.SetEnvironmentVariable("SERVER", "127.0.0.1");
            Environment.SetEnvironmentVariable("LOCALDIR", Pos);
            Environment.SetEnvironmentVariable("IBERDIR", Pos);
            // Both spellings are set because variable names differ by case on platforms where
            // environment names are case-sensitive.
            Environment.SetEnvironmentVariable("iberdir", Pos);
            Environment.SetEnvironmentVariable("TERM", "1");
            // The sample data shipped beside the FOH library must be loaded before AlohaEntities
            // starts on it.
            FohState.Load(Path.Combine(Path.GetDirectoryName(typeof(FohState).Assembly.Location), "foh-data.txt"));

            Entities = AlohaEntitiesFactory.GetAlohaEntities(new DirectFohFactory());
            AlohaEntitiesFactory.InitializeAlohaEntities();
            // Terminal 1 matches TERM=1 set above and the terminal id that every state machine
            // here is created for.
            Terminal = Entities.FindTerminalOps(1);

            // The channel listens on BohPort, bound to the loopback address only.
            IDictionary properties = new Hashtable { { "name", "TelteTorTests" }, { "port", BohPort }, { "bindTo", "127.0.0.1" } };
            // Full type filtering on the server formatter lets the remoting calls carry types that
            // the Low filter level refuses.
            m_Channel = new TcpChannel(properties, new BinaryClientFormatterSinkProvider(), new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full });
            ChannelServices.RegisterChannel(m_Channel, false);
            Boh = new BohProcessor();
            // The object URI is the same one that CreateMachines' RemotingConnection uses, so a
            // connection on BohPort reaches this instance.
            RemotingServices.Marshal(Boh, MELLALINCommonConstants.RemotingObjectUri);
        }

        public string Pos { get; private set; }
        public IAlohaEntities Entities { get; private set; }
        public ITerminalOps Terminal { get; private set; }
        public BohProcessor Boh { get; private set; }

        /// <summary>
        /// The state machines over the workflows, linked to the processor on that port; with a web
        /// request manager, terminal 1 is an Aloha Mobile terminal.
        /// </summary>
        public StateMachineFactory CreateMachines(int bohPort, params Workflow[] workflows)
        {
            // With no integration and no web request manager, the other overload creates a default
            // integration and runs terminal 1 as a regular terminal.
            return CreateMachines(bohPort, null, null, workflows);
        }

        public StateMachineFactory CreateMachines(int bohPort, LoyaltyClientIntegration integration, WebRequestManager webRequestManager, params Workflow[] workflows)
        {
            var configuration = new Configuration();
            foreach (Workflow workflow in workflows)
                configuration.Workflows.Add(workflow);
            // The connection targets whatever port the caller gives; on a port without a listener,
            // calls cannot reach Boh.
            var connection = new RemotingConnection<IUP2MEWebServiceProcessor>(MELLALINCommonConstants.RemotingObjectUri, bohPort, new NullLogWriter());
            // The store folder is named after the port, for example MellaLinStoreAndForward18830,
            // which the offline test counts files in.
            var store = new FileSystemStore<WebServiceRequestWrapper>(Path.Combine(Pos, "MellaLinStoreAndForward" + bohPort), new NullLogWriter());
            var storeAndForward = new StoreAndForwardFacade<WebServiceRequestWrapper, WebServiceResponse>(
                new MELLALINRequestDispatcher(connection, store, new NullLogWriter()), store);
            m_Links.Add(storeAndForward);
            // A caller's integration is used when given; otherwise a new one is created for
            // terminal 1.
            var factory = new StateMachineFactory(configuration, storeAndForward, integration ?? LoyaltyClientIntegration.CreateObject(new NullLogWriter(), 1), webRequestManager,
                webRequestManager == null ? 1 : 0);
            m_Machines.Add(factory);
            return factory;
        }

        public void Dispose()
        {
            // Machines are stopped first, then their store-and-forward links are disposed, and
            // only then is Boh disconnected.
            m_Machines.ForEach(machines => machines.Stop());
            m_Links.ForEach(link => link.Dispose());
            RemotingServices.Disconnect(Boh);
            m_Channel.StopListening(null);
            // Every registered channel is removed, not only this fixture's own, so later fixtures
            // in the process can register theirs again. Receivers stop listening before they are
            // unregistered.
            foreach (IChannel channel in ChannelServices.RegisteredChannels.ToList())
            {
                if (channel is IChannelReceiver)
                    ((IChannelReceiver)channel).StopListening(null);
                ChannelServices.UnregisterChannel(channel);
            }
        }
    }

    /// <summary>
    /// xUnit shares one LoyaltyFixture across the collection and runs its tests one after another,
    /// which keeps the shared Boh state from being used by two tests at once.
    /// </summary>
    [CollectionDefinition("TelteTor")]
    public class LoyaltyCollection : ICollectionFixture<LoyaltyFixture>
    {
    }

    [Collection("TelteTor")]
    public class WorkflowTests
    {
        private readonly LoyaltyFixture m_Pos;

        public WorkflowTests(LoyaltyFixture pos)
        {
            m_Pos = pos;
        }

        private static Workflow PayWorkflow()
        {
            // Pays with tender 2. PAY is the action code the pay test expects in the message
            // header. Offline lets a request that cannot be delivered be kept in the store.
            var workflow = new Workflow { Id = "Pay", OperationType = OperationType.ApplyPayment };
            workflow.SetStandardActionAccordingToOperationType();
            workflow.StandardAction.Configuration["TenderId"] = "2";
            workflow.WebServiceDefinition = new WebServiceCallDefinition { IsEnabled = true, MessageType = WebServiceMessageType.ReqMsg01, Timeout = 5, ActionCode = "PAY", Offline = true };
            workflow.WebServiceDefinition.SuccessCodes.Add("00");
            // RefParameters 0 and 1 fill Ref1 and Ref2. Ref3 is left unset and arrives as an empty
            // string.
            workflow.WebServiceDefinition.RefParameters[0] = new RefMerchantServiceId();
            workflow.WebServiceDefinition.RefParameters[1] = new RefAlohaIniConstant { Key = "UP2METAXID" };
            return workflow;
        }

        private ICheckOps OpenCheck(out IEmployeeOps employee, bool onTable = false)
        {
            // Password "1234" logs in the employee whose StfID "100" the pay test expects. A
            // failed login fails the test here.
            Assert.Equal(0, m_Pos.Terminal.LogInPassword("1234", out employee).Code);
            if (!employee.ClockedIn)
                Assert.Equal(0, employee.ClockIn(1).Code);
            ITableOps tab;
            if (onTable)
                Assert.Equal(0, m_Pos.Terminal.AddTable(m_Pos.Entities.FindTableDefinition(1), 2, out tab).Code);
            else
                Assert.Equal(0, m_Pos.Terminal.AddTab("Loyalty " + Guid.NewGuid().ToString("N").Substring(0, 6), out tab).Code);
            ICheckOps check;
            Assert.Equal(0, employee.AddCheck(tab, out check).Code);
            int entryId;
            // Every opened check starts with item 1001. Callers must log the terminal out
            // themselves.
            Assert.Equal(0, check.AddItem(m_Pos.Entities.FindItem(1001), out entryId).Code);
            return check;
        }

        private static PaymentResult Pay(StateMachine machine, int checkId)
        {
            // Requests 5 with tender 2; the pay test reads this back as DueAmt 5.00.
            var request = new PaymentRequest(5m, 2, OperationType.ApplyPayment, checkId, null);
            PaymentResult result = null;
            var done = new ManualResetEvent(false);
            machine.WorkflowFinishedEvent += (r, approved, code, error) =>
            {
                // Other requests on the same machine also raise the event, so only the one pushed
                // here records a result. The handler stays subscribed after it fires.
                if (r == request) { result = new PaymentResult { IsApproved = approved, ApprovalCode = code, ResultMsg = error }; done.Set(); }
            };
            machine.PushRequest(request);
            // Fails the test when no result arrives within 30 s.
            Assert.True(done.WaitOne(30000));
            return result;
        }

        [Fact]
        public void Pay_OverTheRestApi_SendsTheCheckToTheService_AndReturnsItsApproval()
        {
            IEmployeeOps employee;
            ICheckOps check = OpenCheck(out employee);
            try
            {
                m_Pos.Boh.ResultCode = "00";
                var handler = new EvreRioLoyaltyServerHandler(new HttpProducerFactory(new NullLogWriter()), "TelteTor", m_Pos.CreateMachines(LoyaltyFixture.BohPort, PayWorkflow()), 1);

                // The payment goes in under the property name "p", the way the REST handler
                // receives it.
                PaymentResult result = handler.Pay(JObject.FromObject(new { p = new PaymentInfo { CheckId = check.Id, TenderId = 2, Amount = 5m } }));

                Assert.True(result.IsApproved);
                Assert.Equal("A1", result.ApprovalCode);
                var message = (ReqMsg01)m_Pos.Boh.Messages.Last();
                Assert.Equal("PAY", message.ReqHdr.ActCd);
                Assert.Equal(5.00m, message.TrnHdr.DueAmt);
                Assert.Equal("1", message.TrnHdr.TerID);
                Assert.Equal("100", message.TrnHdr.StfID);
                // Ref3 is empty because PayWorkflow sets no third reference parameter.
                Assert.Equal(new[] { "S01", "T99", "" }, new[] { message.TrnHdr.Ref1, message.TrnHdr.Ref2, message.TrnHdr.Ref3 });
            }
            finally
            {
                m_Pos.Terminal.LogOut();
            }
        }

        [Fact]
        public void CustomActivity_AddItemWorkflow_AddsTheItemAndMarksItForTheService()
        {
            IEmployeeOps employee;
            ICheckOps check = OpenCheck(out employee);
            try
            {
                m_Pos.Boh.ResultCode = "00";
                var workflow = new Workflow { Id = "Reward", OperationType = OperationType.AddItem };
                workflow.SetStandardActionAccordingToOperationType();
                workflow.StandardAction.Configuration["ItemId"] = "1002";
                // CloseCheckNotification is what leaves the "CLKCHECK" flag on the check.
                workflow.WebServiceDefinition = new WebServiceCallDefinition { IsEnabled = true, MessageType = WebServiceMessageType.ReqMsg03, Timeout = 5, CloseCheckNotification = true };
                workflow.WebServiceDefinition.SuccessCodes.Add("00");
                StateMachine machine = m_Pos.CreateMachines(LoyaltyFixture.BohPort, workflow).GetOrCreate(1);
                var done = new ManualResetEvent(false);
                bool approved = false;
                machine.WorkflowFinishedEvent += (r, ok, code, error) => { approved = ok; done.Set(); };

                machine.PushRequest(new BasicRequest("Reward") { CheckId = check.Id }, true);

                Assert.True(done.WaitOne(30000));
                Assert.True(approved);
                FohEntry added = FohState.Check(check.Id).Entries.Single(e => e.ItemId == 1002);
                string minorId, closeFlag;
                // The minor id is stored per entry under "MID" plus the added entry's id.
                check.RestoreTrans("MID" + added.Id, out minorId);
                check.RestoreTrans("CLKCHECK", out closeFlag);
                Assert.Equal("7", minorId);
                Assert.Equal("True", closeFlag);
                Assert.IsType<ReqMsg03>(m_Pos.Boh.Messages.Last());
            }
            finally
            {
                m_Pos.Terminal.LogOut();
            }
        }

        [Fact]
        public void WebServiceSelection_AddsAnItemGivenWithNameAndAmount_AsAnOpenItemAtThatPrice()
        {
            IEmployeeOps employee;
            ICheckOps check = OpenCheck(out employee);
            try
            {
                m_Pos.Boh.ResultCode = "00";
                // The back office names item 1004 and prices it. The test expects it on the check
                // under that name and at that price, not under the item's own definition.
                m_Pos.Boh.Items = new[] { new ResItem03 { ItmID = "1004", ItmName = "Birthday Cake", ItmAmt = 4.50m, MinorID = 3 } };
                var workflow = new Workflow { Id = "Cake", OperationType = OperationType.AddWebServiceSelection };
                workflow.SetStandardActionAccordingToOperationType();
                workflow.WebServiceDefinition = new WebServiceCallDefinition { IsEnabled = true, MessageType = WebServiceMessageType.ReqMsg03, Timeout = 5 };
                workflow.WebServiceDefinition.SuccessCodes.Add("00");
                StateMachine machine = m_Pos.CreateMachines(LoyaltyFixture.BohPort, workflow).GetOrCreate(1);
                var done = new ManualResetEvent(false);
                machine.WorkflowFinishedEvent += (r, ok, code, error) => done.Set();

                machine.PushRequest(new BasicRequest("Cake") { CheckId = check.Id }, true);

                Assert.True(done.WaitOne(30000));
                FohEntry added = FohState.Check(check.Id).Entries.Single(e => e.ItemId == 1004);
                Assert.Equal("Birthday Cake", added.Name);
                Assert.Equal(4.50, added.Price);
            }
            finally
            {
                // Cleared so later tests that get ResMsg03 replies receive no items.
                m_Pos.Boh.Items = null;
                m_Pos.Terminal.LogOut();
            }
        }

        // A workflow whose back-office call asks for a numeric member number (4 to 8 digits) as Ref1.
        private static Workflow MemberNumberWorkflow(string id)
        {
            // No OperationType is set, so the workflow only makes the back-office call after
            // asking for the reference.
            var workflow = new Workflow { Id = id };
            workflow.WebServiceDefinition = new WebServiceCallDefinition { IsEnabled = true, MessageType = WebServiceMessageType.ReqMsg01, Timeout = 5 };
            workflow.WebServiceDefinition.SuccessCodes.Add("00");
            // Numeric with limits 4 and 8 becomes the input pattern [0-9]{4,8} on the device page.
            workflow.WebServiceDefinition.RefParameters[0] = new RefInputParameter { Message = "Member number", ParameterType = InputParameterType.Numeric, MinLimit = 4, MaxLimit = 8 };
            return workflow;
        }

        [Fact]
        public void AlohaMobile_Workflow_AsksForItsReferenceOnTheDevicePage()
        {
            IEmployeeOps employee;
            ICheckOps check = OpenCheck(out employee, true);
            // Logging out leaves the request's EmployeeId 100 as the only employee the workflow
            // has.
            m_Pos.Terminal.LogOut();
            m_Pos.Boh.ResultCode = "00";
            Workflow workflow = MemberNumberWorkflow("Lookup");
            var integration = LoyaltyClientIntegration.CreateObject(new NullLogWriter(), 1);
            var device = new GalviVikHandler(new HttpProducerFactory(new NullLogWriter()), "TelteTor");
            // The device waits 3 s for a page after its post: this workflow shows none.
            var settings = new WebServerSettings { AmobResponseTimeout = TimeSpan.FromSeconds(20), PluginProcessingTimeout = TimeSpan.FromSeconds(3), UserInputTimeout = TimeSpan.FromSeconds(20) };
            StateMachine machine = m_Pos.CreateMachines(LoyaltyFixture.BohPort, integration, new WebRequestManager(device, integration, settings), workflow).GetOrCreate(1);
            string url = null;
            var opened = new ManualResetEvent(false);
            // The opened URL carries the action id after "/Action/", which the device is then
            // asked to render.
            integration.OpenUrlEvent += (termId, info) => { url = info.Url; opened.Set(); };
            var done = new ManualResetEvent(false);
            machine.WorkflowFinishedEvent += (r, ok, code, error) => done.Set();

            machine.PushRequest(new BasicRequest("Lookup") { CheckId = check.Id, EmployeeId = 100 });

            Assert.True(opened.WaitOne(20000));
            // Adding 8, the length of "/Action/", leaves only the action id.
            string action = url.Substring(url.IndexOf("/Action/") + 8);
            string form = Encoding.UTF8.GetString(device.HandleAction(new HttpRequest("GET", "/GalviVik/TelteTor/Term/1/Action/" + action), "1", action).Data);
            Assert.Contains("Member number", form);
            Assert.Contains("pattern=\"[0-9]{4,8}\"", form);
            // Skips the 9 characters of "../Input/" and takes the next 36 as the dialog id.
            string dialogId = form.Substring(form.IndexOf("../Input/") + 9, 36);
            var post = new HttpRequest("POST", "/GalviVik/TelteTor/Term/1/Input/" + dialogId) { ContentBody = Encoding.UTF8.GetBytes("param0=12345678&Ok=OK") };
            // The reply to the input post is RequestTimeout because no page follows within the 3 s
            // PluginProcessingTimeout.
            Assert.Equal(System.Net.HttpStatusCode.RequestTimeout, device.HandleInput(post, "1", dialogId).HttpCode);

            Assert.True(done.WaitOne(20000));
            // The number typed on the device reaches the back office as Ref1.
            Assert.Equal("12345678", ((ReqMsg01)m_Pos.Boh.Messages.Last()).TrnHdr.Ref1);
        }

        /// <summary>The shown form of that type, once the workflow has opened it (null after 20 s).</summary>
        private static T ShownForm<T>() where T : Form
        {
            // Polls for up to 2000 × 10 ms, that is 20 s, looking only at forms that are visible.
            for (int i = 0; i < 2000; i++, Thread.Sleep(10))
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form != null)
                    return form;
            }
            return null;
        }

        private static void Press(Control form, params string[] buttons)
        {
            foreach (string name in buttons)
            {
                ((Button)form.Controls.Find(name, true)[0]).PerformClick();
                // Lets the form handle the click's messages before the next button is pressed.
                Application.DoEvents();
            }
        }

        [Fact]
        public void TerminalWorkflow_AsksForItsReferenceInTheInputDialog_AndEndsWithoutACallWhenCancelled()
        {
            IEmployeeOps employee;
            ICheckOps check = OpenCheck(out employee);
            m_Pos.Terminal.LogOut();
            m_Pos.Boh.ResultCode = "00";
            Workflow workflow = MemberNumberWorkflow("Member");
            StateMachine machine = m_Pos.CreateMachines(LoyaltyFixture.BohPort, workflow).GetOrCreate(1);
            // An AutoResetEvent lets the same wait be reused for the second, cancelled run.
            var done = new AutoResetEvent(false);
            machine.WorkflowFinishedEvent += (r, ok, code, error) => done.Set();

            machine.PushRequest(new BasicRequest("Member") { CheckId = check.Id, EmployeeId = 100 });
            MultiTypeInputDlg dialog = ShownForm<MultiTypeInputDlg>();
            Assert.NotNull(dialog);
            // On the dialog's thread, as a user would: the item's button opens the number pad, 12345 and OK there, then OK.
            dialog.BeginInvoke((MethodInvoker)(() =>
            {
                var typing = new System.Windows.Forms.Timer { Interval = 50 };
                // The timer ticks on the dialog's thread while the number pad is open. It stops
                // itself at the first pad it finds and then types 12345 and OK there.
                typing.Tick += (sender, e) => Application.OpenForms.OfType<NumberPad>().ToList()
                    .ForEach(pad => { typing.Stop(); Press(pad, "button1", "button2", "button3", "button4", "button5", "buttonCellOK"); });
                typing.Start();
                Press(dialog, "SetValueBtn", "OkButton");
            }));
            Assert.True(done.WaitOne(20000));
            Assert.Equal("12345", ((ReqMsg01)m_Pos.Boh.Messages.Last()).TrnHdr.Ref1);

            int calls = m_Pos.Boh.Messages.Count;
            machine.PushRequest(new BasicRequest("Member") { CheckId = check.Id, EmployeeId = 100 });
            dialog = ShownForm<MultiTypeInputDlg>();
            dialog.BeginInvoke((MethodInvoker)(() => Press(dialog, "CancelButton")));
            Assert.True(done.WaitOne(20000));
            // A cancelled input ends the workflow without any new back-office message.
            Assert.Equal(calls, m_Pos.Boh.Messages.Count);
        }

        [Fact]
        public void Pay_IsDeclined_OnAFailureCode_AndStoredWhenTheBackOfficeIsOffline()
        {
            IEmployeeOps employee;
            ICheckOps check = OpenCheck(out employee);
            try
            {
                // "51" is not among the workflow's success codes, so the payment is declined with
                // Boh's error text.
                m_Pos.Boh.ResultCode = "51";
                PaymentResult declined = Pay(m_Pos.CreateMachines(LoyaltyFixture.BohPort, PayWorkflow()).GetOrCreate(1), check.Id);
                Assert.False(declined.IsApproved);
                Assert.Equal("Declined", declined.ResultMsg);

                // Nothing listens on 18830, so the request cannot be delivered. Because the
                // workflow allows offline use, exactly one request file is kept in that port's
                // store.
                PaymentResult offline = Pay(m_Pos.CreateMachines(18830, PayWorkflow()).GetOrCreate(1), check.Id);
                Assert.False(offline.IsApproved);
                Assert.Single(Directory.GetFiles(Path.Combine(m_Pos.Pos, "MellaLinStoreAndForward18830")));
            }
            finally
            {
                m_Pos.Terminal.LogOut();
            }
        }

        [Fact]
        public void Requests_AreRefused_WithoutALoggedInEmployee_OrAWorkflow()
        {
            IEmployeeOps employee;
            ICheckOps check = OpenCheck(out employee);
            // With no one logged in and no EmployeeId on the request, the payment must be refused
            // before any back-office call.
            m_Pos.Terminal.LogOut();
            int calls = m_Pos.Boh.Messages.Count;
            StateMachine machine = m_Pos.CreateMachines(LoyaltyFixture.BohPort, PayWorkflow()).GetOrCreate(1);

            Assert.False(Pay(machine, check.Id).IsApproved);
            Assert.Equal(calls, m_Pos.Boh.Messages.Count);

            var done = new ManualResetEvent(false);
            string error = null;
            machine.WorkflowFinishedEvent += (r, ok, code, message) => { error = message; done.Set(); };
            // An id that matches no configured workflow ends with an error message rather than a
            // call.
            machine.PushRequest(new BasicRequest("NoSuchWorkflow"));
            Assert.True(done.WaitOne(30000));
            Assert.Equal("Requested workflow couldn't be found", error);
        }
    }
}
