/*
 * Checks that the ZallenixPayPal settings section holds the Server, MerchantEmail, CurrencyCode
 * and PayPalTenderId keys, returning the outcome as a bool and keeping any failure text for
 * GetErrorMessage.
 */
using System;
using TelteBex;

namespace PridaZo
{
    public class ZallenixPayPalConfigValidate : MarshalByRefObject, SybeDorCommon.SybeDorConfigValidate
    {
        public const string Section = "ZallenixPayPal";

        private string errors = string.Empty;

        public bool CheckConfig(AtgSettings settings)
        {
            try
            {
                return new AtgSettingsSectionValidator(settings, Section)
                .ValidateKey("Server")
                .ValidateKey("MerchantEmail")
                .ValidateKey("CurrencyCode")
                .ValidateKey("PayPalTenderId")
                .Finish();
            }
            catch (Exception exception)
            {
                // Any exception from building or running the validator becomes a false result; its
                // message stays in errors until a later failure replaces it, because a success
                // does not clear it.
                errors = exception.Message;
            }
            return false;

        }

        public bool CheckConfig()
        {
            return this.CheckConfig(AtgSettings.Instance);
        }

        public string GetErrorMessage()
        {
            return this.errors;
        }
    }
}
