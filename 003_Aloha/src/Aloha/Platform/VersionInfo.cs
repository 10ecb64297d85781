using System;

namespace Aloha.Platform
{
    public static class VersionInfo
    {
        // These values ARE changed during the build process, by ReleaseVersionInfo.exe
        public const string Version = "1.2.4.197";
        /// <summary>
        /// These constants compile into callers, so dependent assemblies must rebuild to see new
        /// values.
        /// </summary>
        public const string Configuration = "Release";
        public const string CompanyName = "Melbevia Systems, Inc.";
        public const string ProductName = "Aloha";
        public const string EndCopyrightYear = "2011";

        // These values are NOT changed during the build process, by ReleaseVersionInfo.exe
        public const string Copyright = "Copyright © Melbevia Systems, Inc. 2005-2011";
        /// <summary>
        /// Empty culture marks the assembly as culture-neutral.
        /// </summary>
        public const string Culture = "";
        public const string Trademark = "Aloha is a registered trademark of Melbevia Systems, Inc.";
    }
}
