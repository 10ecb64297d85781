/*
 * Checks which chits the print interceptor suppresses when a FOH host creates it and prints
 * through it. Each test writes the gateway config and aloha.ini into a temp POS folder that
 * IBERDIR points to, reloads AtgSettings, and then has the host create PrintInterceptor. Settings
 * must run before Create because the host's decision to load the interceptor follows the reloaded
 * plug-in switch. The constructor loads the sample FOH data, logs in, and opens a table and a
 * check with item 1001 begun. Chit then prints that check, and a null result means it was
 * suppressed.
 */
using System;
using System.IO;
using AlohaFOHDriver;
using AlohaFOHLib;
using InterceptPrinting;
using TelteBex;
using Xunit;

namespace AtgChitPrinting.Tests
{
    /// <summary>The chit print interceptor as the FOH (stubs/AlohaFOH driver) creates it and sends it chits.</summary>
    public class ChitPrintingTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder.
        /// </summary>
        private readonly string m_pos = Path.Combine(Path.GetTempPath(), "chitprinting-" + Guid.NewGuid().ToString("N"));
        private readonly FohHost m_host = new FohHost(new StringWriter());
        private FohCheck m_check;

        public ChitPrintingTests()
        {
            Directory.CreateDirectory(Path.Combine(m_pos, "DATA"));
            Environment.SetEnvironmentVariable("IBERDIR", m_pos);
            FohState.Load(Path.Combine(Path.GetDirectoryName(typeof(FohState).Assembly.Location), "foh-data.txt"));
            FohState.LogIn(1, 100, "1234");
            m_check = FohState.Check(FohState.AddCheck(1, FohState.AddTable(1, 1, 1, null, 2)));
            FohState.BeginItem(1, m_check.Id, 1001, null, 0, 0);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("IBERDIR", null);
            Directory.Delete(m_pos, true);
        }

        /// <summary>
        /// The ini gives printer 1 as expediter, a bar-chit override on printer 3, and a
        /// kitchen-chit override list "1,x,4". The tests expect kitchen chits to be dropped on
        /// printer 3 and bar chits on printer 4.
        /// </summary>
        private void Settings(bool pluginOn, string version, string chitBoth)
        {
            File.WriteAllText(Path.Combine(m_pos, "DATA", "AlohaTransactionGateway.cfg"),
                "<AtgSettings><AtgSetting key=\"AtgPlugIns\"><AtgSetting key=\"AtgChitPrinting\" value=\"" + pluginOn + "\" /></AtgSetting></AtgSettings>");
            File.WriteAllLines(Path.Combine(m_pos, "aloha.ini"), new[]
            {
                "[Aloha]", "VERSION=" + version, "CHITBOTH=" + chitBoth, "EXPEDITER=1",
                "OVERRIDECHITBarChit=3", "OVERRIDECHITKitchenChit=1,x,4"
            });
            AtgSettings.Instance.Reload();
        }

        private string Chit(int printer, EnumChitType type, int partCount)
        {
            // Returns what the host prints for the chit; null means the interceptor swallowed it.
            return m_host.Print(DOCTYPES.denCHIT, (int)DOCTYPES.denCHIT, Program.Receipt(m_check, (int)DOCTYPES.denCHIT, printer, (int)type, partCount));
        }

        [Fact]
        public void FohLoadsInterceptorAndSuppressesKitchenChitsOnOverridePrinters()
        {
            Settings(true, "12.3.0.0", "TRUE");
            Assert.NotNull(m_host.Create(typeof(PrintInterceptor)));

            // Printer 3 carries the bar override, so the kitchen chit is dropped while the bar
            // chit still prints.
            Assert.Null(Chit(3, EnumChitType.KitchenChit, 0));
            Assert.NotNull(Chit(3, EnumChitType.BarChit, 0));
            Assert.Null(Chit(4, EnumChitType.BarChit, 0));
            Assert.NotNull(Chit(4, EnumChitType.KitchenChit, 0));
            // Printer 2 has no override, so nothing is dropped there.
            Assert.NotNull(Chit(2, EnumChitType.KitchenChit, 0));
        }

        [Fact]
        public void ReceiptsAndTheExpediterPrinterAreNeverSuppressed()
        {
            Settings(true, "12.3.0.0", "TRUE");
            m_host.Create(typeof(PrintInterceptor));

            // A part count of 1 prints even on printer 3, so receipts are exempt.
            Assert.NotNull(Chit(3, EnumChitType.KitchenChit, 1));
            Assert.NotNull(Chit(1, EnumChitType.BarChit, 0));
        }

        [Theory]
        [InlineData("13.0.0.0", "TRUE")]
        [InlineData("12.3.0.0", "FALSE")]
        public void NothingIsSuppressedOnNewerPosOrWithoutChitBoth(string version, string chitBoth)
        {
            Settings(true, version, chitBoth);
            m_host.Create(typeof(PrintInterceptor));

            // Either version 13 or CHITBOTH=FALSE alone is enough to turn suppression off.
            Assert.NotNull(Chit(3, EnumChitType.KitchenChit, 0));
        }

        [Fact]
        public void OtherDocumentsAndUnreadableStreamsPrintUnchanged()
        {
            Settings(true, "12.3.0.0", "TRUE");
            var interceptor = (IInterceptAlohaPrinting)m_host.Create(typeof(PrintInterceptor));
            string kitchenChit = Program.Receipt(m_check, (int)DOCTYPES.denCHIT, 3, (int)EnumChitType.KitchenChit, 0);

            // Calling PrintXML directly with document type 2 returns the chit text unchanged, and
            // text that cannot be parsed as a chit comes back as given.
            Assert.Equal(kitchenChit, interceptor.PrintXML(2, kitchenChit));
            Assert.Equal("<PRINT>", interceptor.PrintXML(1, "<PRINT>"));
        }

        [Fact]
        public void FohDoesNotLoadTheInterceptorWhenTheFeatureIsOff()
        {
            Settings(false, "12.3.0.0", "TRUE");

            Assert.Null(m_host.Create(typeof(PrintInterceptor)));
            Assert.Empty(m_host.PrintInterceptors);
        }
    }
}
