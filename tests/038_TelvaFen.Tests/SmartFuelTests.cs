using System;
using System.Collections.Generic;
using System.IO;
using AlohaFOHDriver;
using AlohaFOHLib;
using Xunit;

namespace TelvaFen.Tests
{
    /// <summary>The FOH stand-in creates the interceptors and hands them card swipes.</summary>
    public class SmartFuelTests
    {
        /// <summary>A copy of the sample POS folder with the plug-in switched on.</summary>
        private static void UseSamplePos()
        {
            string dir = Path.GetDirectoryName(typeof(SmartFuelTests).Assembly.Location);
            // Climbs from the test assembly's folder one parent at a time until it reaches a
            // folder that holds samples.
            while (!Directory.Exists(Path.Combine(dir, "samples")))
                dir = Path.GetDirectoryName(dir);
            string sample = Path.Combine(dir, "samples", "AlohaPOS", "Aloha");
            // A new GUID per call gives every test its own POS folder, so files copied or edited
            // by one test never meet another's.
            string pos = Path.Combine(Path.GetTempPath(), "telvafen-pos-" + Guid.NewGuid().ToString("N"));
            foreach (string file in Directory.GetFiles(sample, "*", SearchOption.AllDirectories))
            {
                // The sample's other spellings of a folder (extdata -> EXTDATA, ...) are links: one copy of each.
                if (new DirectoryInfo(Path.GetDirectoryName(file)).Attributes.HasFlag(FileAttributes.ReparsePoint))
                    continue;
                // file starts with sample, so the remainder keeps its leading separator: with
                // sample .../Aloha and file .../Aloha/DATA/x.cfg, the target is pos + /DATA/x.cfg.
                string target = pos + file.Substring(sample.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            string cfg = Path.Combine(pos, "DATA", "AlohaTransactionGateway.PlugIns.cfg");
            // Inserts the ZallenixSmartFuelLoyalty switch as the first child of every AtgPlugIns
            // setting element; a file without that element is written back unchanged.
            File.WriteAllText(cfg, File.ReadAllText(cfg).Replace("<AtgSetting key=\"AtgPlugIns\">", "<AtgSetting key=\"AtgPlugIns\">\n    <AtgSetting key=\"ZallenixSmartFuelLoyalty\" value=\"true\" />"));
            Directory.CreateDirectory(Path.Combine(pos, "LOCAL"));
            // These variables stay set for the rest of the process, so a later test still sees
            // this copy unless it calls UseSamplePos again.
            Environment.SetEnvironmentVariable("IBERDIR", pos);
            Environment.SetEnvironmentVariable("iberdir", pos);
            Environment.SetEnvironmentVariable("LOCALDIR", Path.Combine(pos, "LOCAL"));
            Environment.SetEnvironmentVariable("TERM", "1");
        }

        [Fact]
        public void WithoutLicenceTheLoyaltyPlugInIsNotLoadedAndSwipesPassThrough()
        {
            UseSamplePos();
            FohState.EnsureLoaded();
            var output = new StringWriter();
            var host = new FohHost(output);

            // The licensed FOH objects are refused, so the FOH cannot create the activity handler.
            Assert.Null(host.Create(typeof(AlohaActivityHandler)));
            Assert.Contains("cannot create TelvaFen.AlohaActivityHandler", output.ToString());
            // Swipe returns false because no handler was created, so nothing takes the SmartFuel
            // card.
            Assert.False(host.Swipe("6362000011112222", "", "", "", ";6362000011112222=?"));
        }

        [Fact]
        public void WithoutTheFohObjectsTheReceiptPrintsUnchanged()
        {
            UseSamplePos();
            FohState.EnsureLoaded();
            // The licensed FOH objects are refused, so the print interceptor has none.
            var interceptor = new PrintInterceptor();
            string receipt = "<PRINT><CHECKID>2</CHECKID><COMMANDS><PRINTLEFTRIGHT><LEFT>Total</LEFT><RIGHT>8.50</RIGHT></PRINTLEFTRIGHT></COMMANDS></PRINT>";

            // PrintXML hands back the exact input string for check 2.
            Assert.Equal(receipt, interceptor.PrintXML(2, receipt));
        }

        [Fact]
        public void OnlySixteenDigitSmartFuelCardsAreTaken()
        {
            var received = new List<string>();
            // The listener passes each card number it accepts to received.Add, in swipe order.
            var listener = new MagCardListener(received.Add);
            var peripherals = new InterceptAlohaPeripheralsClass();
            var host = new FohHost(TextWriter.Null);
            // Registered directly on the peripherals object, without UseSamplePos or EnsureLoaded.
            peripherals.RegisterMagcardInterceptor(listener);
            try
            {
                Assert.True(host.Swipe("6362000011112222", "", "", "", ""));
                Assert.True(host.Swipe("3083000011112222", "", "", "", ""));
                // 4111111111111111 has sixteen digits but neither accepted prefix, and
                // 636200001111 has the 6362 prefix but only twelve digits, so both return false.
                Assert.False(host.Swipe("4111111111111111", "", "", "", ""));
                Assert.False(host.Swipe("636200001111", "", "", "", ""));
            }
            finally
            {
                // Released in finally, so a failed assertion still takes the listener off the
                // peripherals.
                peripherals.ReleaseMagcardInterceptor(listener);
            }
            // Only the two taken numbers were passed on, in the order they were swiped.
            Assert.Equal(new[] { "6362000011112222", "3083000011112222" }, received);
        }
    }
}
