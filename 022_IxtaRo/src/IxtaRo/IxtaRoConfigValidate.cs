/*
 * Checks that the enterprise and Aloha settings hold what the loyalty plug-in needs, and keeps the
 * text of any exception so the host can read it back.
 */
namespace IxtaRo
{
    using TelteBex;
    using SybeDorCommon;
    using System;
    using System.Runtime.CompilerServices;

    public class IxtaRoConfigValidate : SybeDorConfigValidate
    {
        private string errorMsg;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CheckConfig(AtgSettings settings)
        {
            try
            {
                // Each ValidateKey checks one key in the enterprise section, Also switches the
                // chain to the Aloha section, and EFREQUENCY and LOYALTYREVISIT are expected to be
                // TRUE; Finish gives the result.
                return
                    new AtgSettingsSectionValidator(settings.EnterpriseIniSettings, "EnterpriseIni")
                    .ValidateKey("CompanyID")
                    .ValidateKey("CompanyPassword")
                    .ValidateKey("StoreID")
                    .ValidateKey("EnterpriseServer")
                    .Also(settings.AlohaIniSettings, "AlohaIni")
                    .ValidateValue("EFREQUENCY", (d => d.GetBoolValue("EFREQUENCY")), "TRUE")
                    .ValidateValue("LOYALTYREVISIT", d => d.GetBoolValue("LOYALTYREVISIT"), "TRUE")
                    .Finish();
            }
            catch (Exception ex)
            {
                // errorMsg is set only here, so when the chain returns false without throwing it
                // keeps its earlier value, which is null if nothing has thrown yet.
                errorMsg = ex.Message;
            }

            return false;
        }

        /// <summary>
        /// Validates the shared settings instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CheckConfig()
        {
            return this.CheckConfig(AtgSettings.Instance);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetErrorMessage()
        {
            return this.errorMsg;
        }
    }
}
