using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AlohaFOHDriver;
using AlohaFOHLib;
using RalreTia;
using TelteBex;
using Xunit;

namespace WelnoTix.Tests
{
    /// <summary>
    /// The FOH stand-in creates the interceptor and raises the promo button's Custom event; the
    /// promo screen is driven by tapping its buttons.
    /// </summary>
    public class PromoScreenTests
    {
        /// <summary>A copy of the sample POS folder with the plug-in switched on.</summary>
        private static void UseSamplePos()
        {
            // Starts from the test assembly's folder and walks up the parents until one holds a
            // samples folder.
            string dir = Path.GetDirectoryName(typeof(PromoScreenTests).Assembly.Location);
            while (!Directory.Exists(Path.Combine(dir, "samples")))
                dir = Path.GetDirectoryName(dir);
            string sample = Path.Combine(dir, "samples", "AlohaPOS", "Aloha");
            // Each call gets a new folder, so changes to the cfg never reach the sample or another
            // test.
            string pos = Path.Combine(Path.GetTempPath(), "welnotix-pos-" + Guid.NewGuid().ToString("N"));
            foreach (string file in Directory.GetFiles(sample, "*", SearchOption.AllDirectories))
            {
                // The sample's other spellings of a folder (extdata -> EXTDATA, ...) are links: one copy of each.
                if (new DirectoryInfo(Path.GetDirectoryName(file)).Attributes.HasFlag(FileAttributes.ReparsePoint))
                    continue;
                // The file's path relative to the sample is kept under the new folder.
                string target = pos + file.Substring(sample.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            string cfg = Path.Combine(pos, "DATA", "AlohaTransactionGateway.PlugIns.cfg");
            // The WelnoTix entry is put just inside the AtgPlugIns element, which turns the
            // plug-in on for this POS copy.
            File.WriteAllText(cfg, File.ReadAllText(cfg).Replace("<AtgSetting key=\"AtgPlugIns\">", "<AtgSetting key=\"AtgPlugIns\">\n    <AtgSetting key=\"WelnoTix\" value=\"true\" />"));
            Environment.SetEnvironmentVariable("IBERDIR", pos);
            Environment.SetEnvironmentVariable("iberdir", pos);
            Environment.SetEnvironmentVariable("TERM", "1");
        }

        private static void Tap(Control control)
        {
            // OnClick is protected, so it is called by reflection; this raises Click even on a
            // control that is not focused or visible.
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
            // About one second of pumping (100 passes of 10 ms) lets the handlers, DialogDone and
            // any closing of the form finish.
            for (int i = 0; i < 100; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        [Fact]
        public void PromoButtonWithoutLicenceShowsAnEmptyScreenAndLeavesTheCheck()
        {
            UseSamplePos();
            FohState.EnsureLoaded();
            var host = new FohHost(TextWriter.Null);
            var pos = new Program(host, TextWriter.Null);
            pos.Execute("login 100 1234");
            pos.Execute("open 1");
            pos.Execute("add 1001");
            // The interceptor must be created before the Custom event, or no promo screen would be
            // opened.
            Assert.NotNull(host.Create(typeof(AlohaActivityHandler)));

            // The licensed FOH objects are refused, so no promos are loaded: the screen opens empty.
            pos.Execute("custom order_entry_promo");
            // Single fails if the screen did not open or opened twice.
            DisplayPromoScreen screen = Application.OpenForms.OfType<DisplayPromoScreen>().Single();
            Assert.Empty(screen.Controls.Find("Two Off", true));
            Tap(screen.Controls.Find("buttonCancel", true).Single());

            Assert.Empty(Application.OpenForms.OfType<DisplayPromoScreen>());
            FohCheck check = FohState.Check(FohState.Terminal(FohState.LocalTerminalId).CheckId);
            Assert.Empty(check.Promos);
            // Cancel leaves the check as it was: no promo added, and the balance still 8.50 to two
            // places.
            Assert.Equal(8.50, check.Balance, 2);
        }

        [Fact]
        public void TappingAPromoGivesBackItsIdAndAmount()
        {
            // The second promo has no Amount, so only the first has a known value to check.
            var promos = new List<Promos> { new Promos { Id = 20, Name = "Two Off", Amount = 2 }, new Promos { Id = 21, Name = "Ten Percent" } };
            using (var screen = new DisplayPromoScreen(new NullLogWriter(), promos))
            {
                AtgDialogDoneArgs done = null;
                screen.DialogDone += args => done = args;
                screen.HideDontClose = true;
                screen.Show();
                Tap(screen.Controls.Find("Two Off", true).Single());

                Assert.NotNull(done);
                Assert.Equal(DialogResult.OK, done.DialogResult);
                Assert.Equal(20, screen.PromoID);
                Assert.Equal(2, screen.PromoAmount);
            }
        }

        [Fact]
        public void TappingOneOfTwoPromosWithTheSameNameGivesBackThatPromo()
        {
            // Both buttons carry the same name, so Find returns two; tapping the first must give
            // id 20, which shows each button keeps its own promo rather than a lookup by name.
            var promos = new List<Promos> { new Promos { Id = 20, Name = "Two Off", Amount = 2 }, new Promos { Id = 21, Name = "Two Off", Amount = 3 } };
            using (var screen = new DisplayPromoScreen(new NullLogWriter(), promos))
            {
                screen.HideDontClose = true;
                screen.Show();
                Tap(screen.Controls.Find("Two Off", true)[0]);
                Assert.Equal(20, screen.PromoID);
            }
        }
    }
}
