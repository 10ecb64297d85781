/*
 * Checks that the TeamCard plug-in does not start under the activity host without its POS objects,
 * and that category points are read from a hand-built POS table. The static constructor makes a
 * temporary POS folder, points the directory variables at it and writes TEAMCARD.DBF before any
 * test runs, so the configuration in the lookup test reads those three records.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using AlohaTransactionGateway.ActivityHost;
using SyvaTix;
using TaldeTra.Configuration;
using TelteBex;
using Xunit;

namespace TaldeTra.Tests
{
    public class TeamCardTests
    {
        private static readonly string Pos = Path.Combine(Path.GetTempPath(), "taldetra-tests");

        static TeamCardTests()
        {
            Directory.CreateDirectory(Path.Combine(Pos, "TMP"));
            Directory.CreateDirectory(Path.Combine(Pos, "DATA"));
            // Both spellings are set, since variable names are case-sensitive on some platforms.
            Environment.SetEnvironmentVariable("iberdir", Pos);
            Environment.SetEnvironmentVariable("IBERDIR", Pos);
            Environment.SetEnvironmentVariable("LOCALDIR", Pos);
            // The POS table of category points: category 10 awards 2 and redeems 0, category 20
            // awards 0 and redeems 5; the third record is deleted.
            WriteDbf(Path.Combine(Pos, "DATA", "TEAMCARD.DBF"), new[] { "CATID", "AWARDPTS", "REDEEMPTS" },
                new[] { " 10 2 0", " 20 0 5", "*30 9 9" });
        }

        /// <summary>A dBASE III file with numeric fields of width 2 and no decimals.</summary>
        private static void WriteDbf(string path, string[] fields, string[] records)
        {
            using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
            {
                // One deletion-flag byte plus two characters per field: 7 for the three fields
                // here.
                int recordLength = 1 + 2 * fields.Length;
                writer.Write((byte)3);
                writer.Write(new byte[] { 126, 12, 13 });
                writer.Write(records.Length);
                // Header length is the 32-byte file header, 32 bytes per field descriptor and the
                // 0x0D terminator: 33 + 96 = 129 for three fields.
                writer.Write((short)(33 + 32 * fields.Length));
                writer.Write((short)recordLength);
                // Reserved bytes that complete the 32-byte file header.
                writer.Write(new byte[20]);
                foreach (string field in fields)
                {
                    byte[] descriptor = new byte[32];
                    Encoding.ASCII.GetBytes(field).CopyTo(descriptor, 0);
                    // Offset 11 of a descriptor holds the field type, offset 16 its width.
                    descriptor[11] = (byte)'N';
                    descriptor[16] = 2;
                    writer.Write(descriptor);
                }
                writer.Write((byte)0x0D);
                foreach (string record in records)
                {
                    // Padding and then cutting makes every record exactly recordLength bytes, so
                    // no record shifts the ones after it; " 10 2 0" splits into flag " ", then
                    // "10", " 2" and " 0".
                    writer.Write(Encoding.ASCII.GetBytes(record.PadRight(recordLength).Substring(0, recordLength)));
                }
                // End-of-file marker after the last record.
                writer.Write((byte)0x1A);
            }
        }

        [Fact]
        public void HostStartsTeamCardOnlyWithThePosObjects()
        {
            List<string> hostLog = new List<string>();
            ActivityPluginHost host = new ActivityPluginHost(line => hostLog.Add(line), new NullLogWriter(), 1);

            host.Load(new[] { typeof(TeamCardLoyaltyClient) });

            // TeamCard begins with the POS business objects, licensed COM objects that this
            // machine does not get: the plug-in is not started and subscribes to nothing.
            Assert.Contains(hostLog, line => line.StartsWith("TaldeTra.TeamCardLoyaltyClient.Initialize failed"));
            // The missing start line shows that the failed Initialize kept the plug-in from
            // starting.
            Assert.DoesNotContain(hostLog, line => line.StartsWith("Activity plug-in started"));
        }

        [Fact]
        public void CategoryPointsComeFromTeamCardDbf()
        {
            TeamCardLoyaltyConfiguration configuration = new TeamCardLoyaltyConfiguration();

            // Category 10's record " 10 2 0" gives award " 2" and redeem " 0".
            Assert.Equal(2, configuration.GetCategoryPoints(10, ETeamCardTransactionType.Award));
            Assert.Equal(0, configuration.GetCategoryPoints(10, ETeamCardTransactionType.Redeem));
            Assert.Equal(5, configuration.GetCategoryPoints(20, ETeamCardTransactionType.Redeem));
            // Deleted records and unknown categories give no points.
            Assert.Equal(0, configuration.GetCategoryPoints(30, ETeamCardTransactionType.Award));
            Assert.Equal(0, configuration.GetCategoryPoints(99, ETeamCardTransactionType.Award));
        }
    }
}
