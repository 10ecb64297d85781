/*
 * Tests the JALLAREL loyalty client directly and through FohHost, against one shared copy of the
 * sample POS folder whose gateway settings file gains a JALLAREL client entry. CreateService wires
 * the offline order manager, the provider and the service client in the order their dependencies
 * allow. Tests then set a BackOffice request processor to script replies, or set none to get
 * offline answers. CheckAttributes and DialogRecorder replace the check's attribute store and the
 * POS user interface, so discount storage and dialog choice are checked without a terminal.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using AlohaFOHDriver;
using AlohaFOHLib;
using App.AttributeStores;
using CheckSession;
using DaltaDex;
using Errors;
using InterceptPrinting;
using LoyaltyDiscounts;
using TelteBex;
using Xunit;
using Zallenix.Loyalty.JALLAREL;
using Zallenix.Loyalty.JALLAREL.WebService;

namespace Zallenix.Tests
{
    /// <summary>
    /// The JALLAREL loyalty client as the FOH stand-in starts it, its member sign-in through the
    /// back office's request processor, its offline store-and-forward and its discounts kept on the check.
    /// </summary>
    public class JallarelTests
    {
        /// <summary>
        /// Guards the one-time copy. pos stays set for the rest of the process, so every later call
        /// returns the same folder without copying again.
        /// </summary>
        private static readonly object PosLock = new object();
        private static string pos;

        /// <summary>A copy of the sample POS folder, with the JALLAREL client settings, as IBERDIR.</summary>
        private static string UseSamplePos()
        {
            lock (PosLock)
            {
                // Copying and rewriting the settings happen only once, under the lock.
                if (pos != null)
                    return pos;
                string dir = Path.GetDirectoryName(typeof(JallarelTests).Assembly.Location);
                while (!Directory.Exists(Path.Combine(dir, "samples")))
                    dir = Path.GetDirectoryName(dir);
                string sample = Path.Combine(dir, "samples", "AlohaPOS", "Aloha");
                pos = Path.Combine(Path.GetTempPath(), "jallarel-pos-" + Guid.NewGuid().ToString("N"));
                foreach (string file in Directory.GetFiles(sample, "*", SearchOption.AllDirectories))
                {
                    // The sample's other spellings of a folder (extdata -> EXTDATA, ...) are links: one copy of each.
                    if (new DirectoryInfo(Path.GetDirectoryName(file)).Attributes.HasFlag(FileAttributes.ReparsePoint))
                        continue;
                    string target = pos + file.Substring(sample.Length);
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    File.Copy(file, target);
                }
                // The JALLAREL client settings, SiteId store1 and OpenItemId 1004, become the
                // first child of LoyaltyProviders, and only if the file names no JALLAREL yet.
                // Without a LoyaltyProviders element, Replace finds nothing and the file stays as
                // it was.
                string cfg = Path.Combine(pos, "DATA", "AlohaTransactionGateway.cfg");
                string text = File.ReadAllText(cfg);
                if (!text.Contains("\"JALLAREL\""))
                {
                    File.WriteAllText(cfg, text.Replace("<AtgSetting key=\"LoyaltyProviders\">",
                        "<AtgSetting key=\"LoyaltyProviders\"><AtgSetting key=\"JALLAREL\"><AtgSetting key=\"Client\">" +
                        "<AtgSetting key=\"SiteId\" value=\"store1\" /><AtgSetting key=\"OpenItemId\" value=\"1004\" /></AtgSetting></AtgSetting>"));
                }
                Environment.SetEnvironmentVariable("IBERDIR", pos);
                Environment.SetEnvironmentVariable("iberdir", pos);
                Environment.SetEnvironmentVariable("TERM", "1");
                // Reload comes after the variables are set, so AtgSettings reads this folder,
                // including the inserted JALLAREL entry.
                AtgSettings.Instance.Reload();
                return pos;
            }
        }

        /// <summary>
        /// A scripted request processor. It records each request as provider name, a space and the
        /// message, and answers every request with success and the current Reply, which a test may
        /// change between calls.
        /// </summary>
        private class BackOffice : ILoyaltyRequestProcessor
        {
            public string Reply;
            public readonly List<string> Requests = new List<string>();
            public Guid Ping() { return Guid.Empty; }
            public bool Connect(string providerName, int timeout = -1) { return true; }
            public bool CloseConnections() { return true; }
            public HandleRequestResult HandleRequest(string providerName, string messageLoyalty)
            {
                Requests.Add(providerName + " " + messageLoyalty);
                return new HandleRequestResult(true, Reply);
            }
        }

        private class CheckAttributes : IAttributeStore
        {
            /// <summary>
            /// Values are keyed as check number, slash, key, e.g. "2/X". The storage class is
            /// ignored, so a value written under one class reads back under any class.
            /// </summary>
            private readonly Dictionary<string, string> values = new Dictionary<string, string>();
            public bool IsEnabled { get { return true; } }
            public string GetObjectAttribute(StorageClassId storageClassId, int checkNumber, string key)
            {
                string value;
                return values.TryGetValue(checkNumber + "/" + key, out value) ? value : null;
            }
            public bool SetObjectAttribute(StorageClassId storageClassId, int checkNumber, string key, string value)
            {
                values[checkNumber + "/" + key] = value;
                return true;
            }
        }

        /// <summary>Records which input dialog the presenter asks the POS screens to build.</summary>
        private class DialogRecorder : App.UserInterface.IUserInterface
        {
            /// <summary>
            /// Every factory method returns null; only the kind of dialog asked for is recorded, in
            /// call order.
            /// </summary>
            public readonly List<string> Built = new List<string>();
            public RalreTia.AtgConfirmDlg CreateConfirmDlg(string message, string question) { return null; }
            public void HideWaitScreen() { }
            public System.Threading.SynchronizationContext GetSyncContext() { return null; }
            public void ShowWaitScreen() { }
            public RalreTia.SybeDorInputDialog CreateNumberPad(string header, string message, InputSource intercept) { Built.Add("number pad"); return null; }
            public void ShowMessage(string message) { }
            public RalreTia.SybeDorInputDialog CreateKeyboard(string header, string message, InputSource intercept) { Built.Add("keyboard"); return null; }
            public Zallenix.Loyalty.JALLAREL.UI.Forms.RedeemRewards CreateRewardsDlg() { return null; }
        }

        /// <summary>
        /// The offline manager is built before the service that it later needs, so SetService comes
        /// last. Each call gets its own offline folder, so orders stored by one test never appear
        /// in another's.
        /// </summary>
        private static LoyaltyServices.LoyaltyServiceClient CreateService(out LoyaltyProviders.LoyaltyProvider provider, out string offlineDir)
        {
            UseSamplePos();
            var settings = new LoyaltyClient.LoyaltySettings(AtgSettings.Instance);
            offlineDir = Path.Combine(pos, "offline-" + Guid.NewGuid().ToString("N"));
            var offline = new OfflineTransactionProcessing.OfflineOrderManager(new Amib.Threading.SmartThreadPool(), offlineDir, new NullLogWriter());
            provider = new LoyaltyProviders.LoyaltyProvider(settings, offline, new NullLogWriter());
            var service = new LoyaltyServices.LoyaltyServiceClient(provider, settings, new NullLogWriter());
            offline.SetService(service);
            return service;
        }

        [Fact]
        public void FohStartsTheLoyaltyClientBehindTheRefusedLicence()
        {
            UseSamplePos();
            FohState.EnsureLoaded();
            var fohLog = new StringWriter();
            FohState.Log = fohLog;
            var host = new FohHost(TextWriter.Null);

            // Startup builds the client and asks for the licensed POS objects; the FOH refuses
            // them, so the client stays offline from the POS and receipts print as they are.
            Assert.NotNull(host.Create(typeof(AlohaActivityHandler)));
            Assert.NotNull(host.Create(typeof(AlohaInterceptPrinting)));
            Assert.Contains("CreateInstanceLic(\"FenviviaDepotClass\", \"refused: no licence\")", fohLog.ToString());
            Assert.NotNull(Controllers.LoyaltyClientController.CreateObject());
            string receipt = "<PRINT><CHECKID>2</CHECKID><COMMANDS><CUT>FULL</CUT></COMMANDS></PRINT>";
            // With no POS objects the receipt text passed to Print comes back unchanged.
            Assert.Equal(receipt, host.Print(DOCTYPES.RECEIPT, 2, receipt));
        }

        [Fact]
        public void MemberSignInGoesToTheBackOfficeRequestProcessor()
        {
            LoyaltyProviders.LoyaltyProvider provider;
            string offlineDir;
            var service = CreateService(out provider, out offlineDir);
            // The reply is the JSON the client parses: statusCode 0 for success, then the name,
            // points balance and account status the session exposes.
            var backOffice = new BackOffice { Reply = "{\"SignInLoyaltyMemberResult\":{\"statusCode\":0,\"firstName\":\"Ann\",\"loyaltyPointsBalance\":120,\"accountStatus\":\"ENROLLED\"}}" };
            provider.SetRequestProcessor(backOffice);

            IMemberSession member = service.Members.SignInWithPhoneNumber("5551234", 100);

            // A request is the provider name, then the route posLoyalty/signInLoyaltyMember, a
            // semicolon and the JSON body.
            Assert.StartsWith("JALLAREL posLoyalty/signInLoyaltyMember;{\"signInLoyaltyMemberRequest\":", backOffice.Requests[0]);
            Assert.Contains("\"phoneNumber\":\"5551234\"", backOffice.Requests[0]);
            Assert.Equal("Ann", member.FirstName);
            Assert.Equal(120, member.LoyaltyPointsBalance);
            Assert.Equal(AccountStatus.Enrolled, member.AccountStatus);
            Assert.True(member.IsOnline);

            // A card the host does not know comes back as status 11 and is thrown.
            backOffice.Reply = "{\"SignInLoyaltyMemberResult\":{\"statusCode\":11,\"resultDescription\":\"unknown card\"}}";
            // Status 11 is not turned into a session but thrown as a ServiceResultException that
            // IsCode11 recognises.
            var error = Assert.Throws<ServiceResultException>(() => service.Members.SignInWithLoyaltyCard("4000", 100));
            Assert.True(error.IsCode11());

            // Without a processor the sign-in is answered offline.
            provider.SetRequestProcessor(null);
            Assert.False(service.Members.SignInWithShortCode("ABC", 100).IsOnline);
        }

        [Fact]
        public void OrdersSubmittedWhileOfflineAreStoredForLater()
        {
            LoyaltyProviders.LoyaltyProvider provider;
            string offlineDir;
            var service = CreateService(out provider, out offlineDir);
            // No request processor is set on this provider, so the sign-in and the order that
            // follows are handled offline.
            IMemberSession member = service.Members.SignInWithPhoneNumber("5551234", 100);

            service.SubmitOrder(new Order { PosOrderId = 42, LineItems = new List<OrderItem>() }, member, 100);

            // The order is stored as one file in this test's offline folder. Its name carries the
            // order id 42 and its content the member's phone number.
            string[] stored = Directory.GetFiles(offlineDir);
            Assert.Single(stored);
            Assert.Contains("42", Path.GetFileName(stored[0]));
            Assert.Contains("5551234", File.ReadAllText(stored[0]));
        }

        [Fact]
        public void ARewardPricedAtTheWholeBalanceIsEligible()
        {
            // 100 points against a price of 100. Equality counts as eligible, and the name joins
            // description and price as "Coffee - 100 pts".
            var profile = new MemberProfiles.MemberProfile();
            profile.SetLoyaltyPoints(100);
            profile.SetDiscounts(new List<DiscountItem> { new DiscountItem { Description = "Coffee", Price = 100 } });

            var rewards = LoyaltyRewardItems.DiscountRewardItem.CreateRewards(profile);

            Assert.Equal("Coffee - 100 pts", rewards[0].Name);
            Assert.True(rewards[0].IsEligible);
        }

        [Fact]
        public void EveryRewardOfAMemberWithTenRewardsCanBeReachedOnTheRewardsScreen()
        {
            var rewards = new List<Zallenix.Loyalty.JALLAREL.UI.Forms.Reward>();
            for (int i = 0; i < 10; i++)
                rewards.Add(new Zallenix.Loyalty.JALLAREL.UI.Forms.Reward { Name = "Reward " + i, IsEligible = true });
            using (var form = new Zallenix.Loyalty.JALLAREL.UI.Forms.RedeemRewards(new RalreTia.AtgDialogOptions(), new NullLogWriter()) { AvailableRewards = rewards })
            {
                form.Show();
                System.Windows.Forms.Application.DoEvents();
                var panel = form.Controls.Find("panelRewardButtons", true)[0] as System.Windows.Forms.Panel;
                foreach (System.Windows.Forms.Control button in panel.Controls)
                {
                    // Each button is scrolled into view and must then lie wholly inside the
                    // panel's client area, so all ten can be reached.
                    panel.ScrollControlIntoView(button);
                    Assert.True(panel.ClientRectangle.Contains(button.Bounds), button.Text + " at " + button.Bounds);
                }
            }
        }

        [Fact]
        public void TheNumericPhoneScreenGetsTheNumberPadAndTheAlphaNumericCouponScreenTheKeyboard()
        {
            UseSamplePos();
            var ui = new DialogRecorder();
            // GetUninitializedObject skips the constructor. Only posHost and configuration are set
            // by reflection, the two fields these dialog methods reach.
            var presenter = (LoyaltyMemberAssignment.MemberAssignmentPresenter)FormatterServices.GetUninitializedObject(typeof(LoyaltyMemberAssignment.MemberAssignmentPresenter));
            var fields = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            typeof(LoyaltyMemberAssignment.MemberAssignmentPresenter).GetField("posHost", fields).SetValue(presenter, ui);
            typeof(LoyaltyMemberAssignment.MemberAssignmentPresenter).GetField("configuration", fields).SetValue(presenter, new LoyaltyClient.LoyaltySettings(AtgSettings.Instance));

            // The settings' defaults: the phone number screen is Numeric, the coupon screen AlphaNumeric.
            typeof(LoyaltyMemberAssignment.MemberAssignmentPresenter).GetMethod("PhoneNumberDialog", fields).Invoke(presenter, null);
            typeof(LoyaltyMemberAssignment.MemberAssignmentPresenter).GetMethod("CouponDialog", fields).Invoke(presenter, null);

            // The order follows the calls: the phone dialog's number pad first, then the coupon
            // dialog's keyboard.
            Assert.Equal(new[] { "number pad", "keyboard" }, ui.Built);
        }

        [Fact]
        public void LoyaltyDiscountsAreKeptOnTheCheck()
        {
            var storage = new CheckSessionStorage(new CheckAttributes(), 1, new NullLogWriter());
            var discount = new DiscountSession();
            discount.SetDiscountType(App.DiscountKinds.DiscountKind.Comp);
            discount.SetDiscountId(5);
            discount.SetDiscountCode("FREEFRIES");
            discount.LoyaltyCost = 100;
            discount.DiscountItem = new DiscountOrderItem { DiscountCode = "FREEFRIES" };

            // For check 2, an empty old list and one new discount. SyncDiscounts writes it to the
            // attribute store and reports true.
            Assert.True(storage.SyncDiscounts(2, new List<DiscountSession>(), new List<DiscountSession> { discount }));

            // A terminal that does not hold the discount reads it back from the check.
            var loaded = new List<DiscountSession>();
            // The uninitialised snapshot carries no discounts of its own, so what MergeDiscounts
            // loads comes from the attributes written above.
            var snapshot = (CheckSnapshots.CheckSnapshot)FormatterServices.GetUninitializedObject(typeof(CheckSnapshots.CheckSnapshot));
            storage.MergeDiscounts(2, snapshot, loaded);
            Assert.Single(loaded);
            Assert.Equal(App.DiscountKinds.DiscountKind.Comp, loaded[0].DiscountType);
            Assert.Equal(5, loaded[0].GetDiscountId());
            Assert.Equal("FREEFRIES", loaded[0].GetDiscountCode());
            Assert.Equal(100, loaded[0].LoyaltyCost);
            Assert.Equal(DiscountScope.Order, loaded[0].GetCategory());
        }
    }
}
