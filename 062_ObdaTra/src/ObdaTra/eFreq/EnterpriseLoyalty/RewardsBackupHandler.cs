/*
 * Keeps the accepted and rejected rewards for each check in a shared in-memory dictionary keyed by
 * check ID, and mirrors each entry as an XML file. Add writes to both memory and disk,
 * GetRewardsBackup reads memory first and then disk, and Remove deletes both. The file name is
 * built from check ID, today's date and card number, so a file is found on disk only on the same
 * day and with the same card number.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Fenvivia.Ixtafen.Loyalty.Server.Api;

#endregion

namespace ObdaTra.eFreq.EnterpriseLoyalty
{
    #region RewardsBackup class

    public class RewardsBackup
    {
        public int CheckId;
        public string CardNumber;
        public List<AcceptedReward> AcceptedRewards;
        public List<RejectedReward> RejectedRewards;
    }

    #endregion

    #region RewardsBackupHandler class

    public static class RewardsBackupHandler
    {
        #region Data Members

        /// <summary>
        /// Public and static, so every caller in the process shares this one map.
        /// </summary>
        public static Dictionary<int, RewardsBackup> RewardsBackups = new Dictionary<int, RewardsBackup>();

        #endregion

        #region Public and Private Methods

        /// <summary>
        /// Replaces any existing entry for checkId. The file name comes from rewardsBackup.CheckId
        /// and CardNumber, not from the checkId argument.
        /// </summary>
        public static void Add(int checkId, RewardsBackup rewardsBackup)
        {
            if (RewardsBackups.ContainsKey(checkId))
            {
                RewardsBackups[checkId] = rewardsBackup;
            }
            else
            {
                RewardsBackups.Add(checkId, rewardsBackup);
            }

            SaveRewardsBackupToDisk(rewardsBackup);
        }

        /// <summary>
        /// When neither memory nor disk has the entry, this returns a backup holding only CheckId
        /// and CardNumber, with null reward lists. A backup loaded from disk is not added to the
        /// dictionary.
        /// </summary>
        public static RewardsBackup GetRewardsBackup(int checkId, string cardNumber)
        {
            if (RewardsBackups.ContainsKey(checkId))
            {
                return RewardsBackups[checkId];
            }

            RewardsBackup rewardsBackup;
            LoadRewardsBackupFromDisk(checkId, cardNumber, out rewardsBackup);
            return rewardsBackup;
        }

        /// <summary>
        /// Acts only on entries that are in memory, so a file whose check is not in the dictionary
        /// stays on disk. Any exception is caught and ignored.
        /// </summary>
        public static void Remove(int checkId)
        {
            try
            {
                if (RewardsBackups.ContainsKey(checkId))
                {
                    DeleteRewardsBackupFromDisk(RewardsBackups[checkId]);
                    RewardsBackups.Remove(checkId);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Creates the folder if it is missing. On an exception it returns whatever rootFolder
        /// holds at that point: either an empty string or the folder path without a file name.
        /// </summary>
        private static string GetFilePath(RewardsBackup rewardsBackup)
        {
            string rootFolder = string.Empty;

            try
            {
                rootFolder = TelteBex.AtgSettings.Instance.ExtDataDir + @"\ATG\RewardsBackup";

                if (!Directory.Exists(rootFolder))
                {
                    Directory.CreateDirectory(rootFolder);
                }

                string cardNumber = rewardsBackup.CardNumber;
                // Strips one leading '*', so "*1234" and "1234" map to the same file.
                if (rewardsBackup.CardNumber.StartsWith("*"))
                {
                    cardNumber = cardNumber.Substring(1);
                }

                DateTime dateToday = DateTime.Today;
                // The parts are not zero-padded, so month 1 day 12 and month 11 day 2 both begin
                // with "112".
                string today = string.Format("{0}{1}{2}", dateToday.Month, dateToday.Day, dateToday.Year);
                // For example, CheckId 42 and card "*1234" give
                // LoyaltyRewards_42_<today>_1234.xml.
                string fileName = string.Format("LoyaltyRewards_{0}_{1}_{2}.xml", rewardsBackup.CheckId, today, cardNumber);

                string filePath = Path.Combine(rootFolder, fileName);

                global::ObdaTra.LoyaltyLog.Writer.Write("RewardsBackup GetFilePath={0}", new object[] { filePath });
                rootFolder = filePath;
            }
            catch (Exception ex)
            {
            }

            return rootFolder;
        }

        /// <summary>
        /// Serializes the whole object and overwrites any existing file. A failure is logged and
        /// never thrown.
        /// </summary>
        public static void SaveRewardsBackupToDisk(RewardsBackup rewardsBackup)
        {
            try
            {
                string filePath = GetFilePath(rewardsBackup);

                XmlSerializer serializer = new XmlSerializer(typeof(RewardsBackup));
                TextWriter textWriter = new StreamWriter(filePath);

                serializer.Serialize(textWriter, rewardsBackup);
                textWriter.Close();
            }
            catch (Exception ex)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("Exception in SaveRewardsBackupToDisk", ex,
                    "SaveRewardsBackupToDisk", 122);
            }
        }

        public static bool LoadRewardsBackupFromDisk(int checkId, string cardNumber, out RewardsBackup rewardsBackup)
        {
            // Set before the try so the out value is a usable stub even when the load fails.
            rewardsBackup = new RewardsBackup
                {
                    CheckId = checkId,
                    CardNumber = cardNumber
                };

            try
            {
                string filePath = GetFilePath(rewardsBackup);

                XmlSerializer serializer = new XmlSerializer(typeof(RewardsBackup));
                StreamReader reader = new StreamReader(filePath);

                RewardsBackup loadedBackup = (RewardsBackup)serializer.Deserialize(reader);
                reader.Close();
                rewardsBackup = loadedBackup;
            }
            catch (Exception ex)
            {
                // Any failure returns false, including a missing file or bad XML, and leaves the
                // stub in place.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true when no file exists, and false only when an exception occurs.
        /// </summary>
        public static bool DeleteRewardsBackupFromDisk(RewardsBackup rewardsBackup)
        {
            try
            {
                string filePath = GetFilePath(rewardsBackup);

                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }

            }
            catch (Exception ex)
            {
                return false;
            }

            return true;
        }

        #endregion
    }

    #endregion
}
