/*
 * Supplies the host with license answers. It reports an empty license text and activation key,
 * always loads, does not ignore config settings, and gives ZallenixTeamCardLoyalty as its only
 * config name.
 */
namespace TaldeTra {
    using System.Collections.Generic;
    using SybeDorCommon;

    public class TeamCardLoyaltyClientLicense : SybeDorPlugInLicense {
        public string GetLicenseInfo() {
            // Not implemented, can return empty string
            return "";
        }


        public string ActivationKey {
            get {
                // Not implemented, can return empty string
                return "";
            }
        }


        public bool AlwaysLoad {
            get { return true; }
        }


        public void SetLicenseReference(SybeDorPlugInLicenseCallback licenseObject) {
            // Not used
        }


        public IEnumerable<string> GetConfigNames() {
            yield return "ZallenixTeamCardLoyalty";
        }


        public bool IgnoreConfigSetting {
            get { return false; }
        }
    }
}
