/*
 * Drives the built AlohaTransactionGateway host end to end. FindHostDir walks up to the host's
 * build output, SampleCopy copies the sample POS tree to a temporary folder, and StartHost runs
 * the host under mono against that copy, blocking until stdout reports Started. Tests then call
 * objects the host publishes over .NET remoting TCP or read its DEBOUT logs through LogShows, and
 * stop the host by closing its standard input. The PlugInLoader tests instead load assemblies
 * directly, with a predicate for the per-name switch and a callback collecting log lines.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;
using AlnoTor;
using AlohaFOHDriver;
using SybeDorCommon;
using Xunit;

namespace AlohaTransactionGateway.Tests
{
    public class GatewayHostTests
    {
        // The host as built, with the PlugIns folder its build fills.
        private static readonly string HostDir = FindHostDir();

        /// <summary>
        /// Checks each directory from the test assembly's folder up to the root for
        /// AlohaTransactionGateway/bin/Debug/net48 holding the exe; the first hit wins, and
        /// reaching the root throws. As HostDir is a static field initialiser, that exception
        /// surfaces as a TypeInitializationException.
        /// </summary>
        private static string FindHostDir()
        {
            for (DirectoryInfo dir = new DirectoryInfo(Path.GetDirectoryName(typeof(GatewayHostTests).Assembly.Location)); dir != null; dir = dir.Parent)
            {
                string candidate = Path.Combine(dir.FullName, "AlohaTransactionGateway", "bin", "Debug", "net48");
                if (File.Exists(Path.Combine(candidate, "AlohaTransactionGateway.exe")))
                {
                    return candidate;
                }
            }
            throw new DirectoryNotFoundException("AlohaTransactionGateway build output");
        }

        private static string SampleCopy()
        {
            string dir = Path.Combine(Path.GetTempPath(), "atg-" + Guid.NewGuid().ToString("N"));
            // HostDir ends in AlohaTransactionGateway/bin/Debug/net48, so four ".." steps reach
            // the folder holding samples; GetFullPath resolves them so the enumerated file paths
            // start with exactly this string.
            string sample = Path.GetFullPath(Path.Combine(HostDir, "..", "..", "..", "..", "samples", "AlohaPOS", "Aloha"));
            foreach (string file in Directory.GetFiles(sample, "*", SearchOption.AllDirectories))
            {
                // The sample's other spellings of a folder (extdata -> EXTDATA, ...) are links: one copy of each.
                if (new DirectoryInfo(Path.GetDirectoryName(file)).Attributes.HasFlag(FileAttributes.ReparsePoint))
                    continue;
                // Substring drops the sample path and its separator: sample/DATA/x.cfg becomes
                // dir/DATA/x.cfg. The folder is created first because File.Copy does not create
                // folders.
                string target = Path.Combine(dir, file.Substring(sample.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            return dir;
        }

        [Fact]
        public void BuiltPlugInsFolderLoadsAlnoTorUnlicensed()
        {
            List<string> log = new List<string>();
            // The switch predicate turns on only ZallenixNetPromoter, and log.Add collects each
            // line the loader writes, searched below.
            PlugInLoader loader = new PlugInLoader(name => name == "ZallenixNetPromoter", log.Add);

            List<PlugInAssembly> plugIns = loader.LoadFolder(Path.Combine(HostDir, "PlugIns"));

            PlugInAssembly alnoTor = plugIns.Find(p => Path.GetFileName(p.File) == "AlnoTor.dll");
            // AlnoTor.dll is loaded even though its licensing class logs that it is not licensed,
            // with no features.
            Assert.True(alnoTor.Loaded);
            Assert.Contains(log, line => line.Contains("AlnoTor.AlnoTorLicensing") && line.Contains("not licensed, features: none"));
        }

        [Fact]
        public void PlugInsLoadOnlyWithLicenceClassLicenceAndSwitch()
        {
            PlugInLoader switchedOff = new PlugInLoader(name => false, line => { });
            PlugInLoader switchedOn = new PlugInLoader(name => true, line => { });

            // Each Load reports why an assembly stayed out: a switch that is off, an assembly with
            // no SybeDorPlugInLicense class, or a licence class without a licence.
            Assert.Equal("switched off in AtgPlugIns", switchedOff.Load(Path.Combine(HostDir, "PlugIns", "AlnoTor.dll")).Reason);
            Assert.Equal("no SybeDorPlugInLicense class", switchedOn.Load(Path.Combine(HostDir, "SybeDorCommon.dll")).Reason);
            // This assembly carries a licence that does not always load: without a licence it stays out.
            Assert.Equal("not licensed", switchedOn.Load(typeof(LicensedOnlyPlugIn).Assembly.Location).Reason);
        }

        /// <summary>Waits up to 30 s for a line of the POS log of that name that matches.</summary>
        private static bool LogShows(string pos, string logName, Func<string, bool> match)
        {
            // Polls every 200 ms for up to 30 s, reopening each matching TMP file and reading it
            // from the start, so lines written since the last pass are found. FileShare.ReadWrite
            // allows reading while the host still writes. The match delegate sees every line and
            // may record state, as the waitlist test does.
            for (Stopwatch waited = Stopwatch.StartNew(); waited.Elapsed < TimeSpan.FromSeconds(30); Thread.Sleep(200))
            {
                foreach (string file in Directory.GetFiles(Path.Combine(pos, "TMP"), "DEBOUT." + logName + ".*"))
                {
                    using (StreamReader log = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    {
                        string line;
                        while ((line = log.ReadLine()) != null)
                        {
                            if (match(line))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        private static Process StartHost(string pos)
        {
            // UseShellExecute must be false for redirection: stdout is read for Started and later
            // activity lines, and stdin is closed to stop the host.
            ProcessStartInfo start = new ProcessStartInfo("mono", "AlohaTransactionGateway.exe")
            {
                WorkingDirectory = HostDir,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            // Each variable is set under both upper and lower case names, all pointing at the
            // sample copy.
            foreach (string name in new[] { "IBERDIR", "iberdir", "LOCALDIR", "localdir" })
            {
                start.EnvironmentVariables[name] = pos;
            }
            // MONO_IOMAP=all makes Mono resolve file paths case-insensitively.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            // Terminal 1 (the terminal number is read from the digits of TERM).
            start.EnvironmentVariables["TERM"] = "1";
            Process host = Process.Start(start);
            string line;
            // Skips output until a line ends with Started; if the host exits first, ReadLine
            // returns null and the loop ends anyway.
            while ((line = host.StandardOutput.ReadLine()) != null && !line.EndsWith("Started"))
            {
            }
            // The client channel is registered once per test process, since registering the same
            // channel again throws.
            if (ChannelServices.GetChannel("tcp") == null)
            {
                ChannelServices.RegisterChannel(new TcpClientChannel(), false);
            }
            return host;
        }

        [Fact]
        public void PosActivityFedByTheFohReachesTheHostsReceiver()
        {
            string pos = SampleCopy();
            using (Process host = StartHost(pos))
            {
                try
                {
                    // FohHost writes to a discarded StringWriter; its Receiver is a remoting proxy
                    // for the host's activity receiver at the tcp URI given, which Raise calls.
                    FohHost foh = new FohHost(new StringWriter())
                    {
                        Receiver = (SybeDorAlohaActivityReceiver.SybeDorAlohaActivityReceiver)Activator.GetObject(
                            typeof(SybeDorAlohaActivityReceiver.SybeDorAlohaActivityReceiver), "tcp://127.0.0.1:8899/BelriLio.rem"),
                    };
                    // Raise takes the event name and the alternating name/value pairs built by
                    // Values.
                    foh.Raise("ClockIn", FohHost.Values("SourceTermId", 1, "EmployeeId", 100, "EmpName", "Ann Lee", "JobcodeId", 1, "JobName", "Server"));

                    string line;
                    // Reads the host's stdout until the activity line; the assertion then checks
                    // that the values arrive in the order raised.
                    while ((line = host.StandardOutput.ReadLine()) != null && !line.Contains("Activity ClockInEvent"))
                    {
                    }
                    Assert.EndsWith("Activity ClockInEvent(1, 100, Ann Lee, 1, Server)", line);
                }
                finally
                {
                    // Closing stdin is what stops the host; it gets 20 s to exit before the copy
                    // is deleted.
                    host.StandardInput.Close();
                    host.WaitForExit(20000);
                }
            }
            Directory.Delete(pos, true);
        }

        [Fact]
        public void WaitlistSubscribingDuringStartUpGetsTheFohsActivity()
        {
            string pos = SampleCopy();
            using (Process host = StartHost(pos))
            {
                try
                {
                    // 043 subscribes once, while the plug-ins start: the subscription ends without an error.
                    string subscribed = null;
                    Assert.True(LogShows(pos, "AtgWaitlist", line =>
                    {
                        // The first of two lines decides: the InitializeActivityReceiver line
                        // records "subscribed", while a BackOnline line is kept as text so a
                        // failed assertion shows it. Returning true on either stops LogShows at
                        // that line.
                        subscribed = line.Contains("\\ InitializeActivityReceiver") ? "subscribed" : line.Contains("in activityConnection_BackOnline") ? line : null;
                        return subscribed != null;
                    }));
                    Assert.Equal("subscribed", subscribed);

                    FohHost foh = new FohHost(new StringWriter())
                    {
                        Receiver = (SybeDorAlohaActivityReceiver.SybeDorAlohaActivityReceiver)Activator.GetObject(
                            typeof(SybeDorAlohaActivityReceiver.SybeDorAlohaActivityReceiver), "tcp://127.0.0.1:8899/BelriLio.rem"),
                    };
                    foh.Raise("OpenCheck", FohHost.Values("EmployeeId", 100, "QueueId", 1, "TableId", 1, "CheckId", 2));
                    // Its handler asks the terminal for the opened check.
                    Assert.True(LogShows(pos, "AtgWaitlist", line => line.Contains(":7788/AtgFOHConnect.rem")));
                }
                finally
                {
                    host.StandardInput.Close();
                    host.WaitForExit(20000);
                }
            }
            Directory.Delete(pos, true);
        }

        [Fact]
        public void CustomActivityOfCylaVexReachesTheLoyaltyPlugInsHandler()
        {
            string pos = SampleCopy();
            using (Process host = StartHost(pos))
            {
                // 083 as shipped (its config names the host's REST port) on terminal 1 of this machine.
                ProcessStartInfo start = new ProcessStartInfo("mono", "CylaVex.exe -ca=_SendConfirmationMsg")
                {
                    WorkingDirectory = Path.GetFullPath(Path.Combine(HostDir, "..", "..", "..", "..", "083_CylaVex", "bin", "Debug", "net48")),
                    UseShellExecute = false,
                };
                start.EnvironmentVariables["TERMSTR"] = "127.0.0.";
                start.EnvironmentVariables["TERM"] = "1";
                using (Process cylaVex = Process.Start(start))
                {
                    try
                    {
                        // MelbeVel's log gets this line when the handler receives the custom
                        // activity named on CylaVex's command line.
                        Assert.True(LogShows(pos, "MelbeVel", line => line.Contains("Received custom activity '_SendConfirmationMsg'")));
                    }
                    finally
                    {
                        // CylaVex may still be running when the line appears, so it is killed
                        // before the host is stopped.
                        if (!cylaVex.HasExited)
                        {
                            cylaVex.Kill();
                        }
                        host.StandardInput.Close();
                        host.WaitForExit(20000);
                    }
                }
            }
            Directory.Delete(pos, true);
        }

        [Fact]
        public void ClientStoresSurveyScoreThroughRunningHost()
        {
            string pos = SampleCopy();
            using (Process host = StartHost(pos))
            {
                SybeDorNetPromoterService survey = (SybeDorNetPromoterService)Activator.GetObject(
                    typeof(SybeDorNetPromoterService), "tcp://127.0.0.1:8899/AlnoTor.rem");

                // Employee 4711 starts out eligible, and storing score 8 makes it ineligible.
                // Score 11 for 4712 is not stored, so 4712 stays eligible and is absent from the
                // file.
                Assert.True(survey.ShouldEmployeeBeSurveyed(4711));
                survey.SaveEmployeeResponse(4711, 8);
                survey.SaveEmployeeResponse(4712, 11);
                Assert.False(survey.ShouldEmployeeBeSurveyed(4711));
                Assert.True(survey.ShouldEmployeeBeSurveyed(4712));

                host.StandardInput.Close();
                // The host must exit with code 0 within 20 s; the stored responses are read from
                // EXTDATA only after that.
                Assert.True(host.WaitForExit(20000));
                Assert.Equal(0, host.ExitCode);
            }
            string stored = File.ReadAllText(Path.Combine(pos, "EXTDATA", "EmpPrompt.xml"));
            Assert.Contains("<EmpID>4711</EmpID>", stored);
            Assert.Contains("<PromptScore>8</PromptScore>", stored);
            Assert.DoesNotContain("4712", stored);
            Directory.Delete(pos, true);
        }
    }

    /// <summary>A plug-in licence that loads only with an active licence.</summary>
    public class LicensedOnlyPlugIn : SybeDorPlugInLicense
    {
        public string GetLicenseInfo() { return ""; }
        public string ActivationKey { get { return ""; } }
        /// <summary>
        /// With AlwaysLoad false this class does not admit the assembly on its own; without an
        /// active licence the loader reports "not licensed".
        /// </summary>
        public bool AlwaysLoad { get { return false; } }
        public void SetLicenseReference(SybeDorPlugInLicenseCallback licenseObject) { }
        public IEnumerable<string> GetConfigNames() { yield return "LicensedOnly"; }
        public bool IgnoreConfigSetting { get { return true; } }
    }
}
