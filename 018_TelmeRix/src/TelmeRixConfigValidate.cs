using System;
using TelteBex;
using SybeDorCommon;

namespace TelmeRix
{
    /// <summary>
    /// Validate display board configuration
    /// </summary>
    public class TelmeRixConfigValidate : SybeDorConfigValidate
    {
        #region Private Variables
        /// <summary>
        /// Holds the message from the last failed check; stays null until a check fails and is not
        /// reset by a later passing check.
        /// </summary>
        private string errors = null;
        #endregion
        #region Implementation of SybeDorConfigValidate
        /// <summary>
        /// validate the configuration made for display board
        /// </summary>
        /// <param name="settings">Instance of the ZallenixConnect Setting Object</param>
        /// <returns>true if config is valid, false otherwise</returns>
        public bool CheckConfig(AtgSettings settings)
        {
            // The try block runs no checks, so this method currently always returns true and the
            // catch is never reached.
            try
            {
                // If no exceptions are thrown than the config is valid
                return true;
            }
            catch (Exception ex)
            {
                errors = ex.Message;
            }

            // Something is wrong with the config
            return false;
        }

        public bool CheckConfig()
        {
            // Validates against the shared settings instance.
            return CheckConfig(AtgSettings.Instance);
        }

        public string  GetErrorMessage()
        {
            return errors;
        }
        #endregion
    }
}
