/*
 * Validates the AtgWaitlist configuration section and collects error text for GetErrorMessage.
 * CheckConfig requires ServiceType and OpenItemId in every case, then requires further keys
 * depending on the service type, and rejects unknown types. The result is true only when both the
 * section validator's Finish and the service type check pass; an exception appends its message and
 * returns false.
 */
using System;
using TelteBex;
namespace DraroTia
{
    public class DraroTiaConfigValidator : SybeDorCommon.SybeDorConfigValidate
    {
        public const string Section = "AtgWaitlist";

        /// <summary>
        /// Error text accumulates across calls on the same instance; nothing here clears it.
        /// </summary>
        readonly System.Text.StringBuilder errors = new System.Text.StringBuilder();
        public bool CheckConfig(TelteBex.AtgSettings settings)
        {
           var isValid = true;
            try
            {
                var validator = new AtgSettingsSectionValidator(settings, Section ).
                    ValidateKey("ServiceType").
                    ValidateKey("OpenItemId");

                // An unset or unknown value is an error here rather than a fallback; the simulator
                // type needs no extra keys.
                switch (settings.GetStringValue("AtgWaitlist.ServiceType", ""))
                {
                    case "AtgAlohaGuestManagerSimulator":
                        break;
                    case "AtgAlohaGuestManager":
                        //PELMENIX requires this
                        validator.ValidateSection("GMService").
                                        ValidateKey("ip").
                                        ValidateKey("port").
                                        EndSection();
                        // TextMessage and TextingServicePhoneNumber are optional, but once either
                        // one is set, both are required.
                        if (!string.IsNullOrEmpty(settings.GetStringValue("AtgWaitlist.TextMessage", "")) ||
                            !string.IsNullOrEmpty(settings.GetStringValue("AtgWaitlist.TextingServicePhoneNumber", "")))
                        {
                            validator.ValidateKey("TextMessage").ValidateKey("TextingServicePhoneNumber");
                        }
                        break;
                    case "TalteMex":
                        validator.ValidateKey("SendPortSecure").
                            ValidateKey("RecvPortSecure").
                            ValidateKey("URL").
                            ValidateKey("UpdateURL").
                            ValidateKey("SystemId");
                        break;
                    default:
                        errors.AppendLine(String.Format("AtgWaitlist.ServiceType is set to invalid value \"{0}\"",
                            settings.GetStringValue("AtgWaitlist.ServiceType", "")));
                        errors.AppendLine("\tvalid values are AtgAlohaGuestManager or TalteMex");
                        isValid = false;
                        break;
                }
                // Finish is called for every service type, and its result is combined with
                // isValid, so an invalid type gives false even when all keys pass.
                return validator.Finish() ? isValid : false;
            }
            catch (Exception e)
            {
                errors.Append(e.Message);
            }
            return false;
        }

        public bool CheckConfig()
        {
            // Validates the global settings instance.
            return CheckConfig(TelteBex.AtgSettings.Instance);
        }

        public string GetErrorMessage()
        {
            return errors.ToString();
        }
    }
}
