/*
 * Runs the launcher's non-public static Main by reflection against a temp copy of the sample POS
 * folder, the way the POS starts it. In one test, a WinForms timer answers each form the launcher
 * opens while Main runs, and records the order of the screens. The other test starts an
 * AlohaActivityHandler, wraps its TenderCheck delegate and checks which command lines reach it.
 * UseSamplePos must run first, since it sets the IBERDIR and TERM that the launcher reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RalreTia;
using RalriNix;
using Xunit;

namespace RalriNix.Tests
{
    /// <summary>RalriNix.exe's Main is run as the POS starts it: with TEST, and with a CHECKID.</summary>
    public class LauncherTests
    {
        private static void Main(params string[] args)
        {
            // Startup.Launcher is looked up in the assembly that holds MemberSelection. The args
            // array is wrapped in an object array so that it binds to the single string[]
            // parameter.
            typeof(MemberSelection).Assembly.GetType("Startup.Launcher").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { args });
        }

        /// <summary>A copy of the sample POS folder with the Dalrorex client section.</summary>
        private static void UseSamplePos()
        {
            string dir = Path.GetDirectoryName(typeof(LauncherTests).Assembly.Location);
            // Walks up from the test output folder until a parent holds a samples folder.
            while (!Directory.Exists(Path.Combine(dir, "samples")))
                dir = Path.GetDirectoryName(dir);
            string sample = Path.Combine(dir, "samples", "AlohaPOS", "Aloha");
            string pos = Path.Combine(Path.GetTempPath(), "ralrinix-pos-" + Guid.NewGuid().ToString("N"));
            foreach (string file in Directory.GetFiles(sample, "*", SearchOption.AllDirectories))
            {
                // The sample's other spellings of a folder (extdata -> EXTDATA, ...) are links: one copy of each.
                if (new DirectoryInfo(Path.GetDirectoryName(file)).Attributes.HasFlag(FileAttributes.ReparsePoint))
                    continue;
                // Cutting the sample root off the source path leaves the relative path, which is
                // then placed under the new folder.
                string target = pos + file.Substring(sample.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            // Adds a Dalrorex Client section, with a Navy back color and an empty Comps key, to
            // the copied DATA folder.
            File.WriteAllText(Path.Combine(pos, "DATA", "AlohaTransactionGateway.Dalrorex.cfg"),
                "<AtgSettings><AtgSetting key=\"AtgLoyalty\"><AtgSetting key=\"LoyaltyProviders\"><AtgSetting key=\"Dalrorex\"><AtgSetting key=\"Client\">" +
                "<AtgSetting key=\"VelranexBackColor\" value=\"Navy\" /><AtgSetting key=\"Comps\" /></AtgSetting></AtgSetting></AtgSetting></AtgSetting></AtgSettings>");
            Environment.SetEnvironmentVariable("IBERDIR", pos);
            // Both spellings are set because environment lookups are case-sensitive on non-Windows
            // hosts.
            Environment.SetEnvironmentVariable("iberdir", pos);
            Environment.SetEnvironmentVariable("TERM", "1");
        }

        private static void Press(Control form, string name)
        {
            // The keyboard's OK is hidden when the keypad is not shown, so every button is tapped
            // through its Click handlers.
            Control control = form.Controls.Find(name, true).First();
            // OnClick is protected, so it is invoked by reflection.
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void TestWalksThroughTheKeyboardAndTheMemberScreens()
        {
            UseSamplePos();
            var seen = new List<string>();
            string memberInfo = null;
            // A WinForms timer ticks on the UI thread's message loop, which the launcher's forms
            // keep running while Main is inside them. Each tick inspects the topmost visible form
            // and presses it.
            var timer = new Timer { Interval = 50 };
            // A pressed form is skipped on later ticks so that a slow close is not answered twice.
            // Keyboard is never added, because it needs one OK per input line.
            var answered = new HashSet<Form>();
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                if (form == null || answered.Contains(form))
                    return;
                // Repeated ticks on the same form record its name only once.
                if (seen.LastOrDefault() != form.GetType().Name)
                    seen.Add(form.GetType().Name);
                if (form is Keyboard)
                {
                    Press(form, "buttonCellOK"); // one OK for each of its input lines
                    return;
                }
                answered.Add(form);
                if (form is MemberSelection)
                    ((ListBox)form.Controls.Find("lstItems", true).Single()).SelectedIndex = 2;
                if (form is MemberInformation)
                    memberInfo = form.Controls.Find("lblMemberInfo", true).Single().Text;
                Press(form, "btnOk");
            };
            timer.Start();
            Main("TEST");
            // Main returns only after the last screen closes, and only then is the timer stopped.
            timer.Stop();

            Assert.Equal(new[] { "Keyboard", "MemberSelection", "MemberInformation", "MemberRewardApplication" }, seen);
            Assert.StartsWith("Test2 Player2\nCard 123412341234123402\nPoints 20", memberInfo);
        }

        [Fact]
        public void CheckIdReachesTheTenderOfTheHandlerTheFohStartedOnlyAfterTheFlag()
        {
            UseSamplePos();
            var tendered = new List<int>();
            var handler = new AlohaActivityHandler();
            handler.Startup(0);
            // The original delegate is kept and still called, so the wrapper only records the ids.
            Action<int> tender = AlohaActivityHandler.Service.TenderCheck;
            AlohaActivityHandler.Service.TenderCheck = id => { tendered.Add(id); tender(id); };
            try
            {
                // The test expects "/CheckId 1042" to tender check 1042 once, and the bare "1042"
                // without the flag not at all.
                Main("/CheckId", "1042");
                Main("1042");
            }
            finally
            {
                // Runs even if Main throws, so the handler started here does not outlive the test.
                handler.Shutdown();
            }
            Assert.NotNull(tender);
            Assert.Equal(new[] { 1042 }, tendered);
        }
    }
}
