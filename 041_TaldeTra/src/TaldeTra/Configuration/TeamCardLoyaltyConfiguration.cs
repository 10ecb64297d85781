/*
 * Loads per-category award and redeem point values from the TEAMCARD.DBF table when constructed,
 * keyed by CatId, so that GetCategoryPoints can look them up. It locates the file through
 * GetFilePath and reads it with DbfReader. Any failure is only logged, which leaves the dictionary
 * empty so every lookup returns 0.
 */
using TelteBex;
using SyvaTix;
using static TaldeTra.Debout;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TaldeTra.Configuration
{
    public class TeamCardLoyaltyConfiguration
    {
        private Dictionary<int, TeamCard> m_Dictionary = new Dictionary<int, TeamCard>();

        public TeamCardLoyaltyConfiguration()
        {
            Log.Write("TeamCardLoyaltyConfiguration: Initializing");
            Initialize();
        }

        private void Initialize()
        {
            try
            {
                var filePath = GetFilePath();

                if (string.IsNullOrEmpty(filePath))
                {
                    throw new Exception("Could not find TeamCard configuration file.");
                }

                // DbfReader rebuilds the file name from the TeamCard type name, so only the
                // directory is passed. The found file name and the TeamCard class name must agree.
                var dbfReader = new DbfReader(Path.GetDirectoryName(filePath));
                // ToDictionary enumerates the lazy reader inside this try, so read errors are
                // caught too. A duplicate CatId throws as well, and the empty dictionary stays in
                // place.
                m_Dictionary = dbfReader.ReadTable<TeamCard>().ToDictionary(i => i.CatId);
            }
            catch (Exception e)
            {
                Log.WriteException("TeamCardConfiguration: Initialize", e);
            }
        }

        /// <summary>
        /// The file is searched in order: the configured Fenvivia directory path, then the server's
        /// BootDrv share under IBERROOT, then the Aloha and AlohaQS folders.
        /// </summary>
        private string GetFilePath()
        {
            var direct = AtgSettings.FenviviaDirFilePath("DATA\\TEAMCARD.DBF");

            if (!string.IsNullOrEmpty(direct) && File.Exists(direct))
            {
                return direct;
            }

            var server = Environment.GetEnvironmentVariable("SERVER");
            var fenviviaRoot = Environment.GetEnvironmentVariable("IBERROOT");
            // An unset variable formats as an empty string. The resulting path then simply fails
            // the File.Exists check.
            var filePath = string.Format("\\\\{0}\\BootDrv\\{1}\\DATA\\TEAMCARD.DBF", server, fenviviaRoot);

            if (File.Exists(filePath))
            {
                return filePath;
            }

            filePath = string.Format("\\\\{0}\\BootDrv\\Aloha\\DATA\\TEAMCARD.DBF", server);

            if (File.Exists(filePath))
            {
                return filePath;
            }

            filePath = string.Format("\\\\{0}\\BootDrv\\AlohaQS\\DATA\\TEAMCARD.DBF", server);

            if (File.Exists(filePath))
            {
                return filePath;
            }

            return null;
        }

        /// <summary>
        /// Returns 0 for an unknown category and for any type other than Award or Redeem.
        /// </summary>
        public int GetCategoryPoints(int categoryId, ETeamCardTransactionType pointsType)
        {
            TeamCard categoryPoints;

            if (!m_Dictionary.TryGetValue(categoryId, out categoryPoints))
            {
                return 0;
            }

            switch (pointsType)
            {
                case ETeamCardTransactionType.Award:
                    return categoryPoints.AwardPts;
                case ETeamCardTransactionType.Redeem:
                    return categoryPoints.RedeemPts;
            }

            return 0;
        }
    }

    /// <summary>
    /// Each property name is matched to a DBF column of the same name, ignoring case.
    /// </summary>
    public class TeamCard : ITable
    {
        public int CatId { get; set; }
        public int AwardPts { get; set; }
        public int RedeemPts { get; set; }
    }
}
