/*
 * Tests the rewards loyalty plug-in against settings written to a throwaway POS folder. The static
 * constructor runs before either test: it writes the plug-in's cfg with two card prefixes and an
 * open item id, then points the POS folder variable at it. One test loads the plug-in into the
 * activity host and reads the host's log lines to see where start-up stops. The other calls the
 * loyalty controller's card-number checks directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AlohaTransactionGateway.ActivityHost;
using AtgIxdavelRewardsLoyaltyClient.Controllers;
using TelteBex;
using Xunit;

namespace AtgIxdavelRewardsLoyaltyClient.Tests
{
    public class IxdavelRewardsTests
    {
        static IxdavelRewardsTests()
        {
            string pos = Path.Combine(Path.GetTempPath(), "ixdavel-tests");
            Directory.CreateDirectory(Path.Combine(pos, "TMP"));
            Directory.CreateDirectory(Path.Combine(pos, "DATA"));
            // The controller reads the prefix list and the open item from this file, so it must
            // exist before any test creates one.
            File.WriteAllText(Path.Combine(pos, "DATA", "AlohaTransactionGateway.IxdavelRewards.cfg"),
                "<AtgSettings><AtgSetting key=\"AtgLoyalty\"><AtgSetting key=\"LoyaltyProviders\"><AtgSetting key=\"IxdavelRewards\"><AtgSetting key=\"Client\">" +
                "<AtgSetting key=\"CardNumberPrefixes\" value=\"6012,,7777\" /><AtgSetting key=\"OpenItemId\" value=\"9100\" />" +
                "</AtgSetting></AtgSetting></AtgSetting></AtgSetting></AtgSettings>");
            // Both spellings of the variable are set so that any reader of the POS folder finds
            // the same one.
            Environment.SetEnvironmentVariable("iberdir", pos);
            Environment.SetEnvironmentVariable("IBERDIR", pos);
        }

        [Fact]
        public void HostStartsIxdavelRewardsOnlyWithThePosPeripherals()
        {
            List<string> hostLog = new List<string>();
            // The host reports through the callback, so hostLog collects every line it writes and
            // the asserts below can search them.
            ActivityPluginHost host = new ActivityPluginHost(line => hostLog.Add(line), new NullLogWriter(), 1);

            host.Load(new[] { typeof(IxdavelRewardsLoyaltyClient) });

            // The card reader comes from the POS peripherals, a licensed COM object that this
            // machine does not get: the plug-in is not started and subscribes to nothing.
            Assert.Contains(hostLog, line => line.StartsWith("AtgIxdavelRewardsLoyaltyClient.IxdavelRewardsLoyaltyClient.Initialize failed"));
            Assert.DoesNotContain(hostLog, line => line.StartsWith("Activity plug-in started"));
        }

        [Fact]
        public void CardNumbersNeedAPrefixSixteenDigitsAndTheCheckDigit()
        {
            LoyaltyController loyalty = new LoyaltyController();

            // Each rule is tried on its own: one number passes for each listed prefix, then a
            // wrong last digit (8 for 7), an unlisted prefix (5012), 15 digits and an empty string
            // each fail.
            Assert.True(loyalty.ValidateCardNumber("6012000012345677"));
            Assert.True(loyalty.ValidateCardNumber("7777000012345670"));
            Assert.False(loyalty.ValidateCardNumber("6012000012345678"));
            Assert.False(loyalty.ValidateCardNumber("5012000012345677"));
            Assert.False(loyalty.ValidateCardNumber("601200001234567"));
            Assert.False(loyalty.ValidateCardNumber(""));
            // A swipe gives the first 16 digits of the account data; none gives no number.
            Assert.Equal("6012000012345677", loyalty.ReformatMagCardNumber("6012000012345677=2512"));
            // Input with no account digits comes back as an empty string, not null.
            Assert.Equal(string.Empty, loyalty.ReformatMagCardNumber("NO NUMBER"));
        }
    }
}
