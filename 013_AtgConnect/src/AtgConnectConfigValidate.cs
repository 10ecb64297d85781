/*
 * Reports the configuration as always valid, with an empty error message.
 */
using SybeDorCommon;

namespace AtgConnect
{
    public class AtgConnectConfigValidate : SybeDorConfigValidate
    {
        public bool CheckConfig()
        {
            return true;
        }

        public string GetErrorMessage()
        {
            return string.Empty;
        }
    }
}
