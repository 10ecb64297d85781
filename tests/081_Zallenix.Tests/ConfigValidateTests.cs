/*
 * Checks the plug-in's configuration validation against a real AlohaTransactionGateway.cfg. The
 * file is written into a temporary POS folder that IBERDIR points to. The file is rewritten and
 * the settings reloaded between checks, so one validator sees first a Client section without the
 * password, then a complete one.
 */
using System;
using System.IO;
using TelteBex;
using Xunit;
using Zallenix.Loyalty.Givex;

namespace Zallenix.Tests
{
    public class ConfigValidateTests
    {
        // The check the host runs when it loads the plug-in: the Givex provider's Client section in
        // the POS folder's DATA\AlohaTransactionGateway.cfg must name the web service user and password.
        [Fact]
        public void CheckConfigNeedsTheWebServiceCredentials()
        {
            // A fresh folder per run keeps parallel or earlier runs from sharing a config file.
            string pos = Path.Combine(Path.GetTempPath(), "zallenix-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(pos, "DATA"));
            string cfg = Path.Combine(pos, "DATA", "AlohaTransactionGateway.cfg");
            // The {0} slot takes the Client section's settings, so each step only varies what sits
            // under Client.
            string client = "<AtgSettings><AtgSetting key=\"AtgLoyalty\"><AtgSetting key=\"LoyaltyProviders\"><AtgSetting key=\"Givex\"><AtgSetting key=\"Client\">{0}</AtgSetting></AtgSetting></AtgSetting></AtgSetting></AtgSettings>";
            Environment.SetEnvironmentVariable("IBERDIR", pos);
            try
            {
                File.WriteAllText(cfg, string.Format(client, "<AtgSetting key=\"WebServiceUserName\" value=\"store1\"/>"));
                // Reload rereads the shared settings instance from the file just written. Without
                // it the validator would still see the earlier contents.
                AtgSettings.Instance.Reload();
                var validate = new ConfigValidate();
                // Only the user name is set, so the check fails and names the password as missing.
                Assert.False(validate.CheckConfig());
                Assert.Equal("WebServicePassword is not set.", validate.GetErrorMessage());

                File.WriteAllText(cfg, string.Format(client, "<AtgSetting key=\"WebServiceUserName\" value=\"store1\"/><AtgSetting key=\"WebServicePassword\" value=\"pw\"/>"));
                AtgSettings.Instance.Reload();
                // The same validator instance passes once the reloaded settings carry both values.
                Assert.True(validate.CheckConfig());
            }
            finally
            {
                Directory.Delete(pos, true);
            }
        }
    }
}
