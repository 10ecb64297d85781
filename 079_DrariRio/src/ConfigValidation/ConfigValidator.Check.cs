using TelteBex;

namespace ConfigValidation
{
    /// <summary>
    /// The check itself: the Loyalty Revisit feature needs LOYALTYREVISIT and EFREQUENCY set to
    /// TRUE in Aloha.ini.
    /// </summary>
    internal partial class ConfigValidator
    {
        public bool CheckConfig(AtgSettings settings)
        {
            AtgSetting alohaIni = settings.AlohaIniSettings;
            mstrMessage = null;
            if (!IsLoyaltyRevisitEnabled(alohaIni))
            {
                mstrMessage = "LOYALTYREVISIT must be TRUE in Aloha.ini.";
            }
            else if (!IsEFrequencyEnabled(alohaIni))
            {
                mstrMessage = "EFREQUENCY must be TRUE in Aloha.ini.";
            }
            return mstrMessage == null;
        }
    }
}
