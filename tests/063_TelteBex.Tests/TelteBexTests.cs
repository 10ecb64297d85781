/*
 * Tests the TelteBex shared library. It covers settings read from the sample POS folder, defaults
 * and validation for missing keys, the DeboutWriter log file and its behaviour when the file
 * cannot be opened, and a full update run in a child process over a copy of the sample. It also
 * checks the check id and card track helpers and the COM error and licence lookups. SampleRoot
 * finds samples/AlohaPOS above the test output, and CopySample gives tests that change files their
 * own copy in the temp folder. AtgSettings.Instance is a process-wide singleton, so the settings
 * test sets IBERDIR and TERM and calls Reload before reading it.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using TelteBex;
using Xunit;

namespace TelteBex.Tests
{
    public class TelteBexTests
    {
        // samples/AlohaPOS, found above the test output folder.
        private static string SampleRoot()
        {
            // Walks parent folders until one contains samples/AlohaPOS; reaching the root without
            // a match throws DirectoryNotFoundException.
            for (DirectoryInfo dir = new DirectoryInfo(Path.GetDirectoryName(typeof(TelteBexTests).Assembly.Location)); dir != null; dir = dir.Parent)
            {
                string candidate = Path.Combine(dir.FullName, "samples", "AlohaPOS");
                if (Directory.Exists(candidate))
                {
                    return candidate;
                }
            }
            throw new DirectoryNotFoundException("samples/AlohaPOS");
        }

        private static string CopySample()
        {
            string root = Path.Combine(Path.GetTempPath(), "telte-" + Guid.NewGuid().ToString("N"));
            foreach (string file in Directory.GetFiles(SampleRoot(), "*", SearchOption.AllDirectories))
            {
                // The sample's other spellings of a folder (extdata -> EXTDATA, ...) are links: one copy of each.
                if (new DirectoryInfo(Path.GetDirectoryName(file)).Attributes.HasFlag(FileAttributes.ReparsePoint))
                    continue;
                // The sample root's length strips the source prefix, and the rest of the path is
                // placed under the copy.
                string target = root + file.Substring(SampleRoot().Length);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            return root;
        }

        [Fact]
        public void SettingsAreReadFromTheSamplePosFolder()
        {
            Environment.SetEnvironmentVariable("IBERDIR", Path.Combine(SampleRoot(), "Aloha"));
            Environment.SetEnvironmentVariable("TERM", "2");
            // Reload makes the singleton read the new IBERDIR and TERM instead of values an
            // earlier test left in it.
            AtgSettings.Instance.Reload();
            AtgSettings settings = AtgSettings.Instance;

            Assert.Equal(2, settings.TermNum);
            Assert.Equal("TERM2", settings.TermStr);
            // A dotted name addresses a key inside a nested section.
            Assert.Equal(30000, settings.GetIntValue("AtgConnect.GetGiftCardBalanceWaitTime", 0));
            Assert.Equal(9001, settings.GetClientServiceProviderSetting("Efreq").GetIntValue("OpenItemId"));
            Assert.Equal(8080, settings.GetLoyaltyServiceProvider("Efreq").HostPort);
            Assert.Equal("Bold", settings.GetClientInterfaceFont("MemberRewardInfo", string.Empty).FontStyle);
            Assert.Equal("Sample Store", settings.AlohaIniSettings.GetStringValue("UNITNAME"));
            Assert.Equal(new DateTime(2026, 12, 13), settings.DOB);
            Assert.Equal(15, settings.POSVersion.Major);
        }

        [Fact]
        public void MissingSettingsFallBackToTheCallersDefaultAndFailValidation()
        {
            // A section built with no values, so lookups fall back to the caller's default: 7 and
            // true here.
            AtgSetting section = new AtgSetting("S", null);
            Assert.Equal(7, section.GetIntValue("A.B", 7));
            Assert.True(section.GetBoolValue("Flag", true));
            Assert.Null(AtgSettings.Instance.GetLoyaltyServiceProvider("NoSuchProvider"));
            // The validator walks AtgLoyalty, then LoyaltyProviders, then Efreq, and the test
            // expects the HostIP key check on the sample to throw ConfigurationErrorsException.
            Assert.Throws<ConfigurationErrorsException>(() =>
                new AtgSettingsSectionValidator(AtgSettings.Instance, "AtgLoyalty").ValidateSection("LoyaltyProviders").ValidateSection("Efreq").ValidateKey("HostIP"));
        }

        [Fact]
        public void DeboutWriterWritesItsLogFileUnderTmp()
        {
            string root = Path.Combine(Path.GetTempPath(), "telte-log-" + Guid.NewGuid().ToString("N"));
            ILogWriter log = DeboutWriter.ProvideLogWriter("TestProcess", root, "DEBOUT.Test");
            log.Write(LogSeverityLevel.Warning, "disk {0} full", "C");
            // Flush writes the buffered line to disk before the folder is searched.
            log.Flush();

            string[] files = Directory.GetFiles(Path.Combine(root, "TMP"), "DEBOUT.Test.*.txt");
            Assert.Single(files);
            // The arguments are formatted into the message, and the process name is written in
            // brackets before the quoted text.
            Assert.Contains("[TestProcess],\"disk C full\"", File.ReadAllText(files[0]));
        }

        // A log file that cannot be opened (a folder in its place) must not hold the writers'
        // shared lock: Flush returns, and the lines go out once the file can be opened.
        [Fact]
        public void DeboutWriterFlushReturnsWhileItsLogFileCannotBeOpened()
        {
            string root = Path.Combine(Path.GetTempPath(), "telte-log-" + Guid.NewGuid().ToString("N"));
            ILogWriter log = DeboutWriter.ProvideLogWriter("TestProcess", root, "DEBOUT.Blocked");
            // Builds the writer's file name (prefix, today's date as yyyyMMdd, terminal id) and
            // puts a folder at that path so the file cannot be opened.
            string file = Path.Combine(root, "TMP", string.Format("DEBOUT.Blocked.{0:yyyyMMdd}.{1}.txt", DateTime.Now, DeboutWriter.GetTermId()));
            Directory.CreateDirectory(file);
            try
            {
                log.Write(LogSeverityLevel.Warning, "kept for later");
                // Flush runs on a task, so a hang shows up as a 5-second timeout rather than a
                // blocked test run.
                Assert.True(Task.Run(() => log.Flush()).Wait(5000));
            }
            finally
            {
                // Removing the folder lets the writer's retry open the file.
                Directory.Delete(file);
            }

            // The writer's own thread tries again.
            for (int i = 0; i < 50 && !(File.Exists(file) && File.ReadAllText(file).Contains("\"kept for later\"")); i++)
            {
                // Polls up to 50 times, 100 ms apart (about 5 seconds), for the background retry
                // to write the kept line.
                Thread.Sleep(100);
            }
            Assert.Contains("\"kept for later\"", File.ReadAllText(file));
        }

        // WelvaLor itself, run over a copy of the sample: files leave NewUpdates, the sync list
        // gains the new lines, and a licence no larger than the installed one stays where it is.
        [Fact]
        public void UpdateRunMovesNewUpdatesAndMergesTheSyncList()
        {
            string root = CopySample();
            // The incoming licence is 3 bytes ("new") and the installed one is 17 bytes, so the
            // run must leave the installed file in place.
            File.WriteAllText(Path.Combine(root, "Atg", "NewUpdates", "Bin", "radacctl.lic"), "new");
            Directory.CreateDirectory(Path.Combine(root, "Atg", "Bin"));
            File.WriteAllText(Path.Combine(root, "Atg", "Bin", "radacctl.lic"), "installed licence");

            // Starts the current executable with the TelteBex assembly path as its argument, so
            // the update runs as a separate process inside the copied folder.
            ProcessStartInfo start = new ProcessStartInfo(Process.GetCurrentProcess().MainModule.FileName, "\"" + typeof(DeboutWriter).Assembly.Location + "\"");
            start.UseShellExecute = false;
            start.WorkingDirectory = root;
            // MONO_IOMAP=all makes Mono resolve file paths without regard to case.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            start.EnvironmentVariables["IBERDIR"] = Path.Combine(root, "Aloha");
            start.EnvironmentVariables["iberdir"] = Path.Combine(root, "Aloha");
            using (Process process = Process.Start(start))
            {
                Assert.True(process.WaitForExit(60000));
                Assert.Equal(0, process.ExitCode);
            }

            Assert.True(File.Exists(Path.Combine(root, "Atg", "Bin", "PlugIns", "SamplePlugIn.txt")));
            Assert.False(File.Exists(Path.Combine(root, "Atg", "NewUpdates", "PlugIns", "SamplePlugIn.txt")));
            Assert.Equal("installed licence", File.ReadAllText(Path.Combine(root, "Atg", "Bin", "radacctl.lic")));
            string[] syncList = File.ReadAllLines(Path.Combine(root, "Aloha", "Bin", "syncinclusionlist.cfg"));
            // The sync list keeps its comment and its existing line, and gains just the moved
            // plug-in path.
            Assert.Equal(new[] { "; files the POS copies to the terminals", "Aloha.ini", "Atg\\Bin\\PlugIns\\SamplePlugIn.txt" }, syncList);
            string log = File.ReadAllText(Directory.GetFiles(Path.Combine(root, "Aloha", "TMP"), "DEBOUT.*")[0]);
            Assert.Contains("Moved 3 files", log);
        }

        [Fact]
        public void CheckIdsAndCardTracksFollowThePosRules()
        {
            // Packs 3 above bit 20 and 42 below it. The test expects the readable form 30042 (3,
            // then 42 padded to four digits), and expects the reverse conversion to return the
            // packed value.
            int alohaId = (3 << 20) | 42;
            Assert.Equal(30042UL, Utils.GetHumanReadableId(alohaId));
            Assert.Equal((ulong)alohaId, Utils.GetAlohaIdFromHumanReadableId(30042));
            // Track 1 (%B…^) and track 2 (;…=) layouts must both yield the same card number.
            Assert.Equal("4111111111111111", Utils.GetCardNumberFromTrack("%B4111111111111111^DOE/JOHN^2512101?"));
            Assert.Equal("4111111111111111", Utils.GetCardNumberFromTrack(";4111111111111111=2512101?"));
            // Masking keeps the last four digits and replaces the other twelve with stars.
            Assert.Equal("************1111", Utils.MaskCreditCardNumber("4111111111111111"));
        }

        [Fact]
        public void ComErrorsAndLicencesAreReadAsThePosReportsThem()
        {
            string message = null;
            // ParseHResult maps the exception's HRESULT to a COMErrorCode and sets message through
            // the ref parameter.
            COMErrorCode code = COMErrorCodeClass.ParseHResult(new COMException("busy", unchecked((int)0xC004014E)), ref message);
            Assert.Equal(COMErrorCode.ErrCOM_FOHCOM_CurrentlyBusy, code);
            Assert.Equal("FOHCOM Currently Busy", message);
            Assert.False(LicenseUtils.IsActive("{3818BCAC-61D4-4D08-84B7-FB7048B9B854}"));
            // The test expects EFREQ in the list to match the lower-case "efreq".
            Assert.True(LicenseUtils.Contains(new[] { "EFREQ" }, "braretec", "efreq"));
            // Without COM a class is created only when its own licence provider takes the key; the FOH's refuses every key.
            Assert.Equal(unchecked((int)0x80040154), Assert.Throws<COMException>(() => ComUtils.GetLicensedComObject<IDisposable, object>("key")).ErrorCode);
            Assert.Equal(unchecked((int)0x80040112), Assert.Throws<COMException>(() => ComUtils.GetLicensedComObject<AlohaFOHLib.IFenviviaDepot, AlohaFOHLib.FenviviaDepotClass>("key")).ErrorCode);
        }
    }
}
