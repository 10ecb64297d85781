/*
 * Checks that the loyalty screen reads its font size from the Givex Client section the same way
 * whatever the thread culture is. The config file sits in a temporary POS folder, and the screen
 * is built while a German culture is active.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using LoyaltyScreens;
using TelteBex;
using Xunit;

namespace Zallenix.Tests
{
    public class LoyaltyScreenTests
    {
        // The Givex screen's font from the provider's Client section, on a machine whose culture
        // writes the dot as its thousands separator.
        [Fact]
        public void FontSizeReadsTheSameInEveryCulture()
        {
            string pos = Path.Combine(Path.GetTempPath(), "zallenix-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(pos, "DATA"));
            // FontSize is written with a dot as the decimal point.
            File.WriteAllText(Path.Combine(pos, "DATA", "AlohaTransactionGateway.cfg"),
                "<AtgSettings><AtgSetting key=\"AtgLoyalty\"><AtgSetting key=\"LoyaltyProviders\"><AtgSetting key=\"Givex\"><AtgSetting key=\"Client\">" +
                "<AtgSetting key=\"Font\"><AtgSetting key=\"FontName\" value=\"Arial\"/><AtgSetting key=\"FontSize\" value=\"14.25\"/></AtgSetting>" +
                "</AtgSetting></AtgSetting></AtgSetting></AtgSetting></AtgSettings>");
            Environment.SetEnvironmentVariable("IBERDIR", pos);
            // The culture is saved so finally can restore it; otherwise later tests on this thread
            // would run under de-DE.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // Settings are loaded before the culture switch, so only the screen's own reading
                // of the value runs under de-DE.
                AtgSettings.Instance.Reload();
                // de-DE treats "." as a thousands separator, so a culture-dependent parse of
                // "14.25" would give 1425 instead of 14.25.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");

                Assert.Equal(14.25f, new LoyaltyScreen(AtgSettings.Instance).Font.Size);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                Directory.Delete(pos, true);
            }
        }
    }
}
