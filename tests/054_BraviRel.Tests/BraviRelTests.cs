using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AlohaFOHDriver;
using AlohaFOHLib;
using BraviRel;
using DaltaDex;
using TelteBex;
using RalreTia;
using Xunit;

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
            string dir = Path.GetDirectoryName(typeof(BraviRelTests).Assembly.Location);
            while (!Directory.Exists(Path.Combine(dir, "samples")))
                dir = Path.GetDirectoryName(dir);
            string sample = Path.Combine(dir, "samples", "AlohaPOS", "Aloha");
            string pos = Path.Combine(Path.GetTempPath(), "bravirel-pos-" + Guid.NewGuid().ToString("N"));
            foreach (string file in Directory.GetFiles(sample, "*", SearchOption.AllDirectories))
            {
                // The sample's other spellings of a folder (extdata -> EXTDATA, ...) are links: one copy of each.
                if (new DirectoryInfo(Path.GetDirectoryName(file)).Attributes.HasFlag(FileAttributes.ReparsePoint))
                    continue;
                string target = pos + file.Substring(sample.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            Environment.SetEnvironmentVariable("IBERDIR", pos);
            Environment.SetEnvironmentVariable("iberdir", pos);
            Environment.SetEnvironmentVariable("TERM", "1");
        }

        [Fact]
        public void FohStartsTheInterceptorBehindTheRefusedLicence()
        {
            UseSamplePos();
            FohState.EnsureLoaded();
            var fohLog = new StringWriter();
            FohState.Log = fohLog;
            var host = new FohHost(TextWriter.Null);

            // Startup asks for the licensed FOH objects; the FOH refuses them, so the interceptor
            // stays loaded without its POS objects and the loyalty server is not reached.
            Assert.NotNull(host.Create(typeof(AlohaActivityHandler)));
            Assert.Contains("CreateInstanceLic(\"FenviviaFuncsClass\", \"refused: no licence\")", fohLog.ToString());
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
            var interceptor = new InterceptCompPromo(comps, new List<DiscountData>(), new NullLogWriter(), d => { asked.Add(d.DiscountDBId); return 0; });

            Assert.Equal(0, interceptor.InterceptDiscount(DISCOUNTTYPE.DISCOUNTTYPE_ITEM, 0, 100, 1, 1, 2, 7));
            Assert.Equal(1, interceptor.InterceptDiscount(DISCOUNTTYPE.DISCOUNTTYPE_ITEM, 0, 100, 1, 1, 2, 8));
            Assert.Equal(new[] { 7 }, asked);

            // A failing code prompt lets the discount through.
            var failing = new InterceptCompPromo(comps, new List<DiscountData>(), new NullLogWriter(), d => { throw new InvalidOperationException(); });
            Assert.Equal(1, failing.InterceptDiscount(DISCOUNTTYPE.DISCOUNTTYPE_ITEM, 0, 100, 1, 1, 2, 7));
        }

        [Fact]
        public void OfflineGuestCheckTextMasksTheCardAndWrapsTheMessage()
        {
            string text = AlohaActivityHandler.GetOfflineMessage(new NullLogWriter(), 2, "1234567890123456", null, "Your visit is logged and will be counted later");

            Assert.StartsWith("<PRINTLINE>Valued Member</PRINTLINE><PRINTLINE>Loyalty Card</PRINTLINE><PRINTLINE>12345*******3456</PRINTLINE>", text);
            Assert.Contains("<PRINTCENTERED>", text);
            Assert.DoesNotContain("1234567890123456", text);
        }

        [Fact]
        public void MemberEntryScreenHandsOnWhatItsKeyboardTyped()
        {
            UseSamplePos();
            foreach (var lookup in new[] { memberLookupType.Account, memberLookupType.Name })
            {
                // Made as MemberLookupController.GetMemberEntryScreen makes it, then shown.
                using (var screen = new MemberEntryScreen(string.Empty, new AtgDialogOptions(), new NullLogWriter(), lookup) { HideDontClose = true })
                {
                    AtgDialogDoneArgs done = null;
                    screen.DialogDone += args => done = args;
                    screen.Show();
                    Action<string> press = name => { ((Button)screen.Controls.Find(name, true)[0]).PerformClick(); Application.DoEvents(); };
                    Func<string, string> label = name => screen.Controls.Find(name, true)[0].Text;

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
                    Assert.Equal(DialogResult.OK, done.DialogResult);
                    Assert.Equal("42", screen.Value1);
                }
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
                Assert.Equal(new[] { "6001", "6002" }, list.Items.Cast<ListViewItem>().Select(item => item.Text));

                // The cashier touches Bob's row and presses OK.
                list.Items[1].Focused = true;
                ((Button)screen.Controls.Find("buttonOK", true)[0]).PerformClick();
                Application.DoEvents();

                Assert.Equal(DialogResult.OK, done.DialogResult);
                MemberInfo chosen = ((MemberLookupSelection)done.Sender).memberInfo;
                Assert.Equal("6002", chosen.CardNumber);
                Assert.Equal("Bob", chosen.FirstName);
                Assert.Equal("Smith", chosen.LastName);
            }
        }
    }
}
