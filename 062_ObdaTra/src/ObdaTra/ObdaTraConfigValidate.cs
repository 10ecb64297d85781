/*
 * Checks that each loyalty provider listed under AtgLoyalty.LoyaltyProviders has the configuration
 * sections and keys it needs. CheckConfig walks the provider keys and sends each to a
 * provider-specific check, which builds a chain on AtgSettingsSectionValidator. Each chain opens
 * nested sections, names any required keys, closes the sections and ends with Finish. Exceptions
 * are caught per provider and their messages are collected into one newline-separated text, so one
 * bad provider does not hide the others. That text is kept in a field that GetErrorMessage
 * returns, and an empty text means the check passed.
 */
using System;
using System.Text;
using System.Runtime.CompilerServices;

using TelteBex;
using TelteBex.Config.Loyalty;


namespace ObdaTra
{
    /// <summary>
    /// This class is used to validate Loyalty configuration settings, to help reduce of the chance that 
    /// someone is operating with a unsupported loyalty configuration.
    /// </summary>
    public partial class ObdaTraConfigValidate : SybeDorCommon.SybeDorConfigValidate
    {
        /// <summary>
        /// Contains the error message from the last inspection of the config file.
        /// </summary>
        string m_SettingCheckErrorMessage;

        /// <summary>
        /// Returns true only when no provider added any error text. Every call replaces the stored
        /// message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CheckConfig(AtgSettings settings)
        {
            try
            {
                AtgSetting loyaltySetting = settings.GetSettingByKey("AtgLoyalty.LoyaltyProviders");

                StringBuilder sbErrorList = new StringBuilder();

                // Each key under the providers section is checked on its own; its value is not
                // looked at.
                foreach (string loyaltyKey in loyaltySetting.GetSettingKeys())
                {
                    try
                    {
                        // The match is exact and case-sensitive. For example, a key written as
                        // "Givex" goes to the default branch and is reported as invalid, while
                        // "GIVEX" reaches CheckGivexConfig.
                        switch (loyaltyKey)
                        {
                            case "EFREQ":
                                CheckEFreqConfig(settings);
                                break;
                            case "ATGGENERICLOYALTY":
                                CheckGenericConfig(settings);
                                break;
                            case "GIVEX":
                                CheckGivexConfig(settings);
                                break;
                            case "DALROREX":
                                CheckDalrorexConfig(settings);
                                break;
                            case "JALLAREL":
                                CheckEMN8Config(settings);
                                break;
                            case "TEAMCARD":
                                CheckTeamCardConfig(settings);
                                break;
                            case "KOBIE":
                                CheckKobieConfig(settings);
                                break;
                            case "BRARETEC":
                                CheckBraretecConfig(settings);
                                break;
                            // This key and the four after it are accepted without any further
                            // check, so they never add an error.
                            case "KEY":
                                break;
                            case "ATGLANDARENLOYALTY":
                                break;
                            case "ICAREPATH":
                                break;
                            case "TESCOCLUBCARD":
                                break;
                            case "TELTETOR":
                                break;
                            default:
                                // An unknown key adds a line of text but does not stop the loop,
                                // so the remaining keys are still checked.
                                sbErrorList.Append(string.Format("Invalid value or no Config Validator available for {0}\n", loyaltyKey));
                                break;
                        }
                    }
                    catch (Exception e)
                    {
                        // Each caught message ends with a newline, so two failing providers
                        // produce two lines.
                        sbErrorList.Append(e.Message);
                        sbErrorList.Append("\n");
                    }
                }

                // The stored message is overwritten on every call, so it only reflects the latest
                // check.
                m_SettingCheckErrorMessage = sbErrorList.ToString();

                // A providers section with no keys leaves the list empty, and the check then
                // passes.
                return string.IsNullOrEmpty(m_SettingCheckErrorMessage);
            }
            catch (Exception e)
            {
                // A failure outside the per-key handling, such as while reading the providers
                // setting, replaces the whole message with that single exception text.
                m_SettingCheckErrorMessage = e.Message;
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckEFreqConfig(AtgSettings settings)
        {
            // The HostURL key must be present inside LoyaltyProviders/Efreq.
            new AtgSettingsSectionValidator(settings, "AtgLoyalty")
                .ValidateSection("LoyaltyProviders")
                .ValidateSection("Efreq")
                .ValidateKey("HostURL")
                .EndSection()
                .EndSection()
                .Finish();
        }

         [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckGenericConfig(AtgSettings settings)
        {
            // After both sections are closed, Also continues the chain on
            // settings.AlohaIniSettings under the label "AlohaIni".
            AtgSettingsSectionValidator valid =  new AtgSettingsSectionValidator(settings, "AtgLoyalty")
                .ValidateSection("LoyaltyProviders")
                .ValidateSection("AtgGenericLoyalty")
                .EndSection()
                .EndSection()
                .Also(settings.AlohaIniSettings, "AlohaIni");

            // The value of ATG_LOYALTY_PROMO is read with GetBoolValue and compared with the
            // expected value "TRUE". Finish is called only after this step.
            valid.ValidateValue("ATG_LOYALTY_PROMO", x => x.GetBoolValue("ATG_LOYALTY_PROMO") , "TRUE")
                .Finish();
        }

         [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckDalrorexConfig(AtgSettings settings)
        {
            // The HostURL key must be present inside LoyaltyProviders/Dalrorex.
            new AtgSettingsSectionValidator(settings, "AtgLoyalty")
               .ValidateSection("LoyaltyProviders")
               .ValidateSection("Dalrorex")
               .ValidateKey("HostURL")
               .EndSection()
               .EndSection()
               .Finish();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckGivexConfig(AtgSettings settings)
        {
            // Only the section is required; its host settings are read when the processor connects.
            new AtgSettingsSectionValidator(settings, "AtgLoyalty")
                .ValidateSection("LoyaltyProviders")
                .ValidateSection("Givex")
                .EndSection()
                .EndSection()
                .Finish();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckEMN8Config(AtgSettings settings)
        {
            // The JALLAREL key is handled here; only the section itself must exist and no keys are
            // required.
            new AtgSettingsSectionValidator(settings, "AtgLoyalty")
                .ValidateSection("LoyaltyProviders")
                .ValidateSection("JALLAREL")
                .EndSection()
                .EndSection()
                .Finish();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckTeamCardConfig(AtgSettings settings)
        {
            // TeamCardLoyaltyService posts to HostURL.
            new AtgSettingsSectionValidator(settings, "AtgLoyalty")
                .ValidateSection("LoyaltyProviders")
                .ValidateSection("TeamCard")
                .ValidateKey("HostURL")
                .EndSection()
                .EndSection()
                .Finish();
        }

         [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckKobieConfig(AtgSettings settings)
        {
            // Kobie needs both HostIP and HostPort, where most other providers need a single
            // HostURL.
            new AtgSettingsSectionValidator(settings, "AtgLoyalty")
                .ValidateSection("LoyaltyProviders")
                .ValidateSection("Kobie")
                .ValidateKey("HostIP")
                .ValidateKey("HostPort")
                .EndSection()
                .EndSection()
                .Finish();
        }

         [MethodImpl(MethodImplOptions.NoInlining)]
         private void CheckBraretecConfig(AtgSettings settings)
         {
             // The section name here is upper-case BRARETEC, the same spelling as the switch key.
             new AtgSettingsSectionValidator(settings, "AtgLoyalty")
                 .ValidateSection("LoyaltyProviders")
                 .ValidateSection("BRARETEC")
                 .ValidateKey("HostURL")
                 .EndSection()
                 .EndSection()
                 .Finish();
         }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CheckConfig()
        {
            // Runs the check against the shared AtgSettings.Instance.
            return this.CheckConfig(AtgSettings.Instance);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetErrorMessage()
        {
            // This is null until CheckConfig has run once, and empty after a check that passed.
            return this.m_SettingCheckErrorMessage;
        }
    }
}
