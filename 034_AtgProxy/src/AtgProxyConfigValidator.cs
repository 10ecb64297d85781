/*
 * Checks that the AtgProxy settings section contains a Forwards section and that every subsection
 * of it holds ip and port keys. It returns true or false and keeps any exception message for
 * GetErrorMessage.
 */
using System;

using TelteBex;

using SybeDorCommon;

namespace AtgProxy
{
    public class AtgProxyConfigValidator : SybeDorConfigValidate
    {
        public const String Section = "AtgProxy";
        public bool CheckConfig(AtgSettings settings)
        {
            bool success = false;
            try
            {
                AtgSettingsSectionValidator atgSectionValidator = new AtgSettingsSectionValidator(settings, Section);
                // Each call returns the validator used for the next step. The two EndSection calls
                // close the per-subsection scope first and then Forwards.
                atgSectionValidator = atgSectionValidator.ValidateSection("Forwards");
                atgSectionValidator = atgSectionValidator.ValidateEachSubsection();
                atgSectionValidator = atgSectionValidator.ValidateKey("ip");
                atgSectionValidator = atgSectionValidator.ValidateKey("port");
                atgSectionValidator = atgSectionValidator.EndSection();
                atgSectionValidator = atgSectionValidator.EndSection();
                success = atgSectionValidator.Finish();
            }
            catch (Exception e)
            {
                // success stays false on this path, so a check that throws yields false and leaves
                // its message here.
                errors = e.Message;
            }
            return success;
        }
        public bool CheckConfig()
        {
            return CheckConfig(AtgSettings.Instance);
        }
        private String errors = String.Empty;
        public String GetErrorMessage()
        {
            return errors;
        }
    }
}
