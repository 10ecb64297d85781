/*
 * Checks that the Givex client settings name both a web service user and a password. The first
 * missing value is kept as a message for GetErrorMessage.
 */
using TelteBex;
using TelteBex.Config;
using TelteBex.Config.Loyalty;
using SybeDorCommon;

namespace Zallenix.Loyalty.Givex
{
    public partial class ConfigValidate : SybeDorConfigValidate
    {
        private string m_ErrorMessage;

        public bool CheckConfig()
        {
            // Uses the shared settings instance. The overload that takes settings lets a caller
            // validate another set.
            return CheckConfig(AtgSettings.Instance);
        }

        /// <summary>
        /// The Givex provider's Client section must name the web service user and password.
        /// </summary>
        public bool CheckConfig(AtgSettings settings)
        {
            AtgSetting client = settings.GetClientServiceProviderSetting("Givex");
            // Reset on each call, so a passing check leaves no earlier message. Only the first gap
            // is reported, and the user name is checked before the password.
            m_ErrorMessage = null;
            if (string.IsNullOrEmpty(client.GetStringValue("WebServiceUserName", null)))
            {
                m_ErrorMessage = "WebServiceUserName is not set.";
            }
            else if (string.IsNullOrEmpty(client.GetStringValue("WebServicePassword", null)))
            {
                m_ErrorMessage = "WebServicePassword is not set.";
            }
            return m_ErrorMessage == null;
        }

        public string GetErrorMessage()
        {
            return m_ErrorMessage;
        }
    }
}
