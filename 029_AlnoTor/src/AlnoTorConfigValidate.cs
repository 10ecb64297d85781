/*
 * Reports plugin configuration as valid without inspecting any settings. The parameterless check
 * forwards to the settings overload using the shared AtgSettings instance.
 */
using TelteBex;
using SybeDorCommon;

namespace AlnoTor
{
    /// <summary>
    /// Verify correct config for this plugin
    /// </summary>
    public class AlnoTorConfigValidate : SybeDorConfigValidate
    {
        public const string Section = "ZallenixEmployeeSurvey";

        private string errors;

        public bool CheckConfig(AtgSettings settings)
        {
            return true;
        }

        public bool CheckConfig()
        {
            return CheckConfig(AtgSettings.Instance);
        }

        /// <summary>
        /// Nothing in this class assigns errors, so this returns null.
        /// </summary>
        public string GetErrorMessage()
        {
            return errors;
        }

    }
}
