/*
 * Builds an AtgDeboutConfig with Level 1 and an empty CustomDebouts array. The exception catch
 * discards any error, so null is returned only when building the object throws.
 */
using TelteBex;
using System;
using System.Security.Permissions;

namespace DeboutConfigLoading
{
    internal class DeboutConfigFactory
    {
        [EnvironmentPermission(SecurityAction.Assert, Read = "SERVER,LOCALDIR,IBERDIR,AtgDeboutLevel")]
        public static AtgDeboutConfig CreateConfig()
        {
            AtgDeboutConfig config = null;
            try
            {
                config = new AtgDeboutConfig();
                config.Level = 1;
                config.CustomDebouts = new string[0];
            }
            catch (Exception ex)
            {
                string message = ex.Message;
            }
            return config;
        }
    }
}
