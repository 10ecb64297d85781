/*
 * Checks the loyalty configuration. The parameterless check runs against the shared settings
 * instance, and the message is read back afterwards. Two helpers read the loyalty revisit and
 * e-frequency on/off flags from a settings group.
 */
using SybeDorCommon;
using TelteBex;

namespace ConfigValidation
{
    /// <summary>
    /// This class verifies the configuration needed for the Loyalty Revisit feature
    /// </summary>
    internal partial class ConfigValidator : SybeDorConfigValidate
    {
        /// <summary>
        /// Text that GetErrorMessage returns to the caller after a check.
        /// </summary>
        private string mstrMessage;

        public bool CheckConfig()
        {
            return CheckConfig(AtgSettings.Instance);
        }

        public string GetErrorMessage()
        {
            return mstrMessage;
        }

        private static bool IsLoyaltyRevisitEnabled(AtgSetting setting)
        {
            return setting.GetBoolValue("LOYALTYREVISIT");
        }

        private static bool IsEFrequencyEnabled(AtgSetting setting)
        {
            return setting.GetBoolValue("EFREQUENCY");
        }
    }
}
