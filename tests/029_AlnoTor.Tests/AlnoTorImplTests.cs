using System;
using System.Data;
using System.IO;
using AlnoTor;
using TelteBex;
using Xunit;

namespace AlnoTor.Tests
{
    public class AlnoTorImplTests
    {
        // Holds the prompt table in memory; Load fails until a table is given, as with no file.
        private class MemoryOutput : IEmpPromptOutput
        {
            public DataTable Stored;
            /// <summary>
            /// Both methods copy the table, so later edits by the store never change Stored, and
            /// the test sees only what was saved.
            /// </summary>
            public void Save(DataTable table) { Stored = table.Copy(); }
            public void Load(out DataTable table)
            {
                // Throwing here makes the store behave as it does when the file has never been
                // written.
                if (Stored == null) throw new FileNotFoundException("EmpPrompt.xml");
                table = Stored.Copy();
            }
        }

        private static AlnoTorImpl Create(MemoryOutput output)
        {
            string pos = Path.Combine(Path.GetTempPath(), "alnotor-tests");
            Directory.CreateDirectory(Path.Combine(pos, "TMP"));
            Environment.SetEnvironmentVariable("iberdir", pos);
            return new AlnoTorImpl(DeboutWriter.ProvideLogWriter("AlnoTor", "DEBOUT.AlnoTor"), output, AtgSettings.Instance);
        }

        private static DataTable Table(params object[][] rows)
        {
            DataTable table = new DataTable(AlnoTorImpl.EmpPromptTableName);
            DataColumn id = table.Columns.Add(AlnoTorImpl.EmpIdColumnName, typeof(int));
            table.Columns.Add(AlnoTorImpl.PromptDateColumnName, typeof(DateTime));
            table.Columns.Add(AlnoTorImpl.PromptScoreColumnName, typeof(int));
            // Rows.Find only works on a table with a primary key, so the id column is made the
            // key.
            table.PrimaryKey = new[] { id };
            foreach (object[] row in rows) table.Rows.Add(row);
            return table;
        }

        [Fact]
        public void ScoreIsStoredAndEmployeeIsNotAskedAgain()
        {
            MemoryOutput output = new MemoryOutput();
            AlnoTorImpl survey = Create(output);

            Assert.True(survey.ShouldEmployeeBeSurveyed(7));
            survey.SaveEmployeeResponse(7, 9);
            // A score of 0 is not kept: the test expects no row for employee 8.
            survey.SaveEmployeeResponse(8, 0);

            Assert.False(survey.ShouldEmployeeBeSurveyed(7));
            Assert.Equal(9, output.Stored.Rows.Find(7)[AlnoTorImpl.PromptScoreColumnName]);
            Assert.Null(output.Stored.Rows.Find(8));
        }

        [Fact]
        public void AnswersOlderThanTheIntervalAreDueAndOlderStillArePurged()
        {
            DateTime today = DateTime.Now.Date;
            // The three employees answered 90, 120 and 89 days ago.
            MemoryOutput output = new MemoryOutput { Stored = Table(
                new object[] { 1, today.AddDays(-90), 5 },
                new object[] { 2, today.AddDays(-120), 6 },
                new object[] { 3, today.AddDays(-89), 7 }) };
            AlnoTorImpl survey = Create(output);

            // The 90-day answer is due again, while the 89-day one is not, which fixes the
            // interval's boundary.
            Assert.True(survey.ShouldEmployeeBeSurveyed(1));
            Assert.False(survey.ShouldEmployeeBeSurveyed(3));
            // Purge drops only the 120-day answer; the 90-day one stays even though that employee
            // is due again.
            survey.PurgeRecords();

            Assert.NotNull(output.Stored.Rows.Find(1));
            Assert.Null(output.Stored.Rows.Find(2));
            Assert.NotNull(output.Stored.Rows.Find(3));
        }
    }
}
