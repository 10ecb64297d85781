/*
 * Answers the host's plug-in license contract with fixed values: the plug-in asks to be loaded,
 * names one configuration, does not ignore the configuration setting, and does not keep the
 * license callback it is given.
 */
namespace EnterpriseLoyaltyLicensing
{
    using SybeDorCommon;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    internal class EnterpriseLoyaltyPluginLicense : SybeDorPlugInLicense
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetLicenseInfo()
        {
            return "";
        }

        public string ActivationKey
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return "";
            }
        }

        public bool AlwaysLoad
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return true;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetLicenseReference(SybeDorPlugInLicenseCallback cb)
        {
        }

        /// <summary>
        /// Because this is an iterator, its single name is produced only when the caller enumerates
        /// the result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<string> GetConfigNames()
        {
            yield return "IxtaRo";
        }

        public bool IgnoreConfigSetting
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return false;
            }
        }
    }
}
