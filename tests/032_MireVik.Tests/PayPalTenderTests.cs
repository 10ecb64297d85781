using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AlohaFOHDriver;
using AlohaFOHLib;
using RalreTia;
using Xunit;

namespace MireVik.Tests
{
    /// <summary>The FOH stand-in creates the interceptor and raises the PayPal tender button's Custom event.</summary>
    public class PayPalTenderTests
    {
        private static void UseSamplePos()
        {
            string dir = Path.GetDirectoryName(typeof(PayPalTenderTests).Assembly.Location);
            while (!Directory.Exists(Path.Combine(dir, "samples")))
                dir = Path.GetDirectoryName(dir);
            string sample = Path.Combine(dir, "samples", "AlohaPOS", "Aloha");
            Environment.SetEnvironmentVariable("IBERDIR", sample);
            Environment.SetEnvironmentVariable("iberdir", Path.Combine(Path.GetTempPath(), "mirevik-log-" + Guid.NewGuid().ToString("N")));
            Environment.SetEnvironmentVariable("TERM", "1");
        }

        [Fact]
        public void PayPalButtonBeforeThePosObjectsAreReadyAsksToWait()
        {
            UseSamplePos();
            FohState.EnsureLoaded();
            var host = new FohHost(TextWriter.Null);
            var pos = new Program(host, TextWriter.Null);
            pos.Execute("login 100 1234");
            pos.Execute("open 1");
            pos.Execute("add 1001");
            Assert.NotNull(host.Create(typeof(MireVik)));

            // Without a licence the POS entities never become ready, so the tab screen is not shown.
            host.Raise("Custom", FohHost.Values("Name", "PAYPALTENDER"));
            Application.DoEvents();
            AtgMessageBox box = Application.OpenForms.OfType<AtgMessageBox>().Single();
            Assert.Contains("has not completed loading", box.Controls.Find("lblMessage1", true).Single().Text);
            Assert.Empty(Application.OpenForms.OfType<global::MireVik.Forms.ChooseTabScreen>());

            // The button name is compared case-sensitively: another spelling does nothing.
            box.Close();
            host.Raise("Custom", FohHost.Values("Name", "PayPalTender"));
            Assert.Empty(Application.OpenForms.OfType<AtgMessageBox>().Where(f => f.Visible));
        }
    }
}
