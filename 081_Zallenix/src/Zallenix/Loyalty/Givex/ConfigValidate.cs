using TelteBex;
using TelteBex.Config;
using TelteBex.Config.Loyalty;
using SybeDorCommon;

namespace Zallenix.Loyalty.Givex
{
    public partial class ConfigValidate : SybeDorConfigValidate
    {
        private string m_ErrorMessage;

        /// <summary>
        /// Validates against the shared settings instance; the message from GetErrorMessage belongs
        /// to the last check.
        /// </summary>
        public bool CheckConfig()
        {
            return CheckConfig(AtgSettings.Instance);
        }

        public string GetErrorMessage()
        {
            return m_ErrorMessage;
        }
    }
}
