using System;

namespace TelteBex
{
    /// <summary>
    /// Licence questions the plug-ins ask. The licence itself comes from the host's licence
    /// callback; nothing here grants one.
    /// </summary>
    public static class LicenseUtils
    {
        /// <summary>
        /// Whether the plug-in's activation key is activated on this site. No activation is
        /// recorded here, so every key answers "not active".
        /// </summary>
        public static bool IsActive(string activationKey)
        {
            return false;
        }

        /// <summary>
        /// The licence test a plug-in makes before it records work (the number names the licensed
        /// item). No licence is recorded here, so it answers "not licensed".
        /// </summary>
        public static bool InterlockedCompareTestAndExchange(int licenseItem)
        {
            return false;
        }

        /// <summary>Whether the licensed features name any of the given ones (case-insensitive).</summary>
        public static bool Contains(string[] features, params string[] names)
        {
            if (features == null || names == null)
            {
                return false;
            }
            foreach (string feature in features)
            {
                foreach (string name in names)
                {
                    if (string.Equals(feature, name, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
