/*
 * Checks that the AtgLoyalty settings hold the nested LoyaltyProviders, TeamCard and Client
 * sections with the OpenItemId, OpenItemPrefix, CompId and CompName keys. CheckConfig returns the
 * validator's result, or false if it throws. When it throws, the exception message is kept for
 * GetErrorMessage.
 */
namespace TaldeTra {
    using System;
    using TelteBex;
    using SybeDorCommon;

    public class TeamCardLoyaltyClientConfigValidate : SybeDorConfigValidate {
        private string m_Errors;

        
        public bool CheckConfig() {
            try {
                // Make sure the dependent config sections for the TeamCard Client module are setup.
                return new AtgSettingsSectionValidator(AtgSettings.Instance, "AtgLoyalty")
                     .ValidateSection("LoyaltyProviders")
                         .ValidateSection("TeamCard")
                             .ValidateSection("Client")
                                 .ValidateKey("OpenItemId")
                                 .ValidateKey("OpenItemPrefix")
                                 .ValidateKey("CompId")
                                 .ValidateKey("CompName")
                             .EndSection()
                         .EndSection()
                     .EndSection()
                     .Finish();

            } catch (Exception ex) {
                // Only a thrown failure records a message; before one occurs, GetErrorMessage
                // returns null.
                m_Errors = ex.Message;
                return false;
            }
        }


        public string GetErrorMessage() {
            return m_Errors;
        }
    }
}
