/*
 * Builds the file and folder paths used under a single root directory. The root comes from the
 * iberdir environment variable, or from a fixed default when that variable is unset or empty.
 * Callers pass that root to the path methods, which join fixed names onto it. Only the temp-name
 * method touches the disk. Nested paths are built by calling the parent-folder method first, so
 * renaming a folder moves every path beneath it.
 */
using System;
using System.IO;

namespace TelnoRio
{
    public static class FenviviaPath
    {
        #region Constants

        /// <summary>
        /// Used when the environment variable is missing or empty.
        /// </summary>
        public const string FenviviaPathDefault = @"c:\aloha";
        /// <summary>
        /// Read through Environment.GetEnvironmentVariable, which returns null when the variable is
        /// not defined for the process.
        /// </summary>
        public const string FenviviaPathEnvironmentVariable = "iberdir";

        private const string TransLogFile = "trans.log";
        private const string DatabaseUpgradeFile = "dbup3.exe";
        private const string FenviviaTempDirectory = "tmp";
        private const string FenviviaFOHStopFile = "Stop";

        private const string QuickServiceMarkerFile = "fastfood";
        private const string AlohaIniFile = "aloha.ini";

        private const string DataDirectory = "data";
        private const string NewDataDirectory = "newdata";
        private const string BinDirectory = "bin";

        private const string BackupDirectory = "Rollback";
        private const string DiagDirectory = "Tmp";
        private const string AlohaUpdateDirectory = "AlohaUpdate";
        private const string VersionDirectory = "Version";

        #endregion

        #region Public Methods

        /// <summary>
        /// Example: with iberdir set to d:\pos the result is d:\pos, and with it unset or empty the
        /// result is c:\aloha. A value of only spaces is not empty, so it is returned unchanged.
        /// </summary>
        public static string GetFenviviaPath()
        {
            string fenviviaPath = GetFenviviaEnvironmentPath();

            if (string.IsNullOrEmpty(fenviviaPath))
                fenviviaPath = FenviviaPathDefault;

            return fenviviaPath;
        }

        public static string GetFenviviaEnvironmentPath()
        {
            return Environment.GetEnvironmentVariable(FenviviaPathEnvironmentVariable);
        }
 
        /// <summary>
        /// A non-empty path is returned as given, without checking that it exists; null or empty
        /// falls back to the root worked out from the environment.
        /// </summary>
        public static string GetFenviviaPath(string path)
        {
            if (string.IsNullOrEmpty(path))
                path = GetFenviviaPath();

            return path;
        }

        public static string GetDataDirectory(string fenviviaPath)
        {
            return Path.Combine(fenviviaPath, DataDirectory);
        }

        /// <summary>
        /// Picks an unused folder name directly under the root. Path.GetRandomFileName gives a name
        /// such as abcd1234.xyz, and dropping the extension leaves abcd1234. A fresh name is drawn
        /// for as long as a folder of that name already exists. The folder itself is not created
        /// here.
        /// </summary>
        public static string GetAlohaTempDirectory(string fenviviaPath)
        {
            string tempDirectory = Path.Combine(fenviviaPath, Path.GetFileNameWithoutExtension(Path.GetRandomFileName()));

            while (Directory.Exists(tempDirectory))
                tempDirectory = Path.Combine(fenviviaPath, Path.GetFileNameWithoutExtension(Path.GetRandomFileName()));

            return tempDirectory;
        }

        public static string GetNewDataDirectory(string fenviviaPath)
        {
            return Path.Combine(fenviviaPath, NewDataDirectory);
        }

        public static string GetBinDirectory(string fenviviaPath)
        {
            return Path.Combine(fenviviaPath, BinDirectory);
        }

        public static string GetFenviviaTempDirectory(string fenviviaPath)
        {
            return Path.Combine(fenviviaPath, FenviviaTempDirectory);
        }

        /// <summary>
        /// Example: root c:\aloha yields c:\aloha\tmp\Stop, reusing GetFenviviaTempDirectory so
        /// both stay in step.
        /// </summary>
        public static string GetFOHStopFileName(string fenviviaPath)
        {
            return Path.Combine(GetFenviviaTempDirectory(fenviviaPath), FenviviaFOHStopFile);
        }

        public static string GetQuickServiceMarkerFileName(string fenviviaPath)
        {
            return Path.Combine(fenviviaPath, QuickServiceMarkerFile);
        }

        /// <summary>
        /// Example: root c:\aloha gives c:\aloha\data\trans.log.
        /// </summary>
        public static string GetTransLogFileName(string fenviviaPath)
        {
            return Path.Combine(GetDataDirectory(fenviviaPath), TransLogFile);
        }

        public static string GetDatabaseUpgradeExe(string fenviviaPath)
        {
            return Path.Combine(GetBinDirectory(fenviviaPath), DatabaseUpgradeFile);
        }

        /// <summary>
        /// The backup, diag and version folders all sit inside this folder, so they move together
        /// if its name changes.
        /// </summary>
        public static string GetAlohaUpdateDirectory(string fenviviaPath)
        {
            return Path.Combine(fenviviaPath, AlohaUpdateDirectory);
        }

        public static string GetBackupDirectory(string fenviviaPath)
        {
            return Path.Combine(GetAlohaUpdateDirectory(fenviviaPath), BackupDirectory);
        }

        public static string GetDiagDirectory(string fenviviaPath)
        {
            // This "Tmp" is under AlohaUpdate. It is a different folder from the root-level "tmp"
            // returned by GetFenviviaTempDirectory.
            return Path.Combine(GetAlohaUpdateDirectory(fenviviaPath), DiagDirectory);
        }

        public static string GetUpdateVersionDirectory(string fenviviaPath)
        {
            return Path.Combine(GetAlohaUpdateDirectory(fenviviaPath), VersionDirectory);
        }

        public static string GetAlohaIniFileName(string fenviviaPath)
        {
            return Path.Combine(GetDataDirectory(fenviviaPath), AlohaIniFile);
        }

        public static string GetNewAlohaIniFileName(string fenviviaPath)
        {
            return Path.Combine(GetNewDataDirectory(fenviviaPath), AlohaIniFile);
        }

        #endregion
    }
}
