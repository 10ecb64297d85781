/*
 * Checks that the AtgSettings contain the sections and keys the TelteTor client needs, and reports
 * the first failure as a message.
 */
using System;
using TelteBex;
using SybeDorCommon;

namespace Zallenix.Loyalty.TelteTor
{
    public class ConfigValidate : SybeDorConfigValidate
    {
        public bool CheckConfig(AtgSettings settings)
        {
            try
            {
                // The ValidateSection and EndSection calls must stay balanced. The nesting mirrors
                // AtgLoyalty/LoyaltyProviders/TelteTor/Client.
                return new AtgSettingsSectionValidator(settings, "AtgLoyalty")
                    .ValidateSection("LoyaltyProviders")
                    .ValidateSection("TelteTor")
                        .ValidateSection("Client")
                            .ValidateKey("UseOPOS")
                            .ValidateKey("WebServiceUrl")
                            .ValidateKey("AddItemMinorId")
                            .ValidateSection("StoreAndForward")
                                .ValidateKey("StoreDirectory")
                            .EndSection()
                            .ValidateSection("AmobWebServer")
                                .ValidateKey("WebServerEnabled")
                            .EndSection()
                        .EndSection()
                    .EndSection()
                  .EndSection()
                  .Finish();
            }
            catch (Exception e)
            {
                // errors is set only when the chain throws. If Finish returns false without
                // throwing, errors keeps its earlier value, which is null if nothing has failed
                // before.
                errors = e.Message;
                return false;
            }
        }


        public bool CheckConfig()
        {
            // This overload validates the shared AtgSettings.Instance.
            return CheckConfig(AtgSettings.Instance);
        }


        public string GetErrorMessage()
        {
            return errors;
        }


        #region Private
        private string errors;
        #endregion
    }
}
