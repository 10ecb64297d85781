using TelteBex;

namespace ObdaTra
{
    static class Constants
    {
        public static class Loyalty
        {
            /// <summary>
            /// True when the site is set up for the Enterprise (Fenvivia) loyalty server: its
            /// enterprise.ini names an EnterpriseServer, as EnterpriseLoyaltyTransaction reads it.
            /// </summary>
            public static bool IsFenviviaConfig
            {
                get
                {
                    AtgSetting ini = AtgSettings.Instance.EnterpriseIniSettings;
                    return ini != null && !string.IsNullOrEmpty(ini.GetStringValue("EnterpriseServer", string.Empty));
                }
            }
        }
    }
}
