/*
 * Exercises the static Dal against a throwaway SQLite file. Each test registers a connection
 * string for its own file, then runs DDL and parameterised commands through Dal.Perform and reads
 * the results back through the typed retrieval helpers. In finally it removes the connection and
 * deletes the file. The connection is process-wide static state, so registration and removal
 * bracket every use of Dal here. Row-to-object mapping is checked two ways: FieldMap column
 * renaming and integer-to-enum conversion.
 */
using System;
using System.IO;
using Fenvivia.Ixtafen.Loyalty.Common.Data;
using Xunit;

namespace FenviviaIxtafenLoyaltyCommon.Tests
{
    public class DalTests
    {
        public class Member
        {
            public long Id { get; set; }
            /// <summary>
            /// RetrieveList fills this property from the card_number column named here; the
            /// CardNumber assertion below depends on that mapping.
            /// </summary>
            [FieldMap("card_number")]
            public string CardNumber { get; set; }
        }

        /// <summary>
        /// The Dal runs on any registered ADO.NET provider; Mono's own SQLite provider serves here.
        /// </summary>
        [Fact]
        public void DalWritesReadsAndRollsBack()
        {
            // A fresh Guid-named file per test keeps runs from sharing rows or schema.
            var file = Path.Combine(Path.GetTempPath(), "ixtafen-dal-" + Guid.NewGuid().ToString("N") + ".db");
            Dal.SetConnectionString(new DalConnectionString("", "Data Source=" + file, "Mono.Data.Sqlite"));
            try
            {
                Dal.Perform("CREATE TABLE member (Id INTEGER PRIMARY KEY, card_number TEXT)");
                Dal.Perform(Dal.GetCommand().SetText("INSERT INTO member (card_number) VALUES (@card)").AddParameter("@card", "6001"));

                var members = Dal.RetrieveList<Member>("SELECT Id, card_number FROM member");
                Assert.Single(members);
                Assert.Equal("6001", members[0].CardNumber);

                // The using disposes the transaction without a commit, so the 6002 insert is
                // rolled back: HasActiveTransaction turns false and the count below stays at 1.
                using (Dal.BeginTransaction())
                {
                    Dal.Perform(Dal.GetCommand().SetText("INSERT INTO member (card_number) VALUES (@card)").AddParameter("@card", "6002"));
                    Assert.True(Dal.HasActiveTransaction());
                    // Only one transaction may be open at a time; a second BeginTransaction while
                    // one is active throws DalException.
                    Assert.Throws<DalException>(() => Dal.BeginTransaction());
                }
                Assert.False(Dal.HasActiveTransaction());
                Assert.Equal(1L, Dal.RetrieveScalar<long>("SELECT COUNT(*) FROM member"));

                // ExecInTran runs the delete inside a transaction whose effect is kept, unlike the
                // using block above: 1 row minus the deleted 6001 leaves 0.
                Dal.ExecInTran(() => Dal.Perform(Dal.GetCommand().SetText("DELETE FROM member WHERE card_number = @card").AddParameter("@card", "6001")));
                Assert.Equal(0, Dal.RetrieveTable("SELECT * FROM member").Rows.Count);
            }
            finally
            {
                // In finally, so a failed assertion still drops the registration and deletes the
                // file, in that order.
                Dal.RemoveConnectionString("");
                File.Delete(file);
            }
        }

        public enum Tier { Basic = 1, Gold = 2 }
        public class Account
        {
            public long Id { get; set; }
            public Tier? Tier { get; set; }
        }

        [Fact]
        public void IntegerColumnFillsANullableEnum()
        {
            var file = Path.Combine(Path.GetTempPath(), "ixtafen-dal-" + Guid.NewGuid().ToString("N") + ".db");
            Dal.SetConnectionString(new DalConnectionString("", "Data Source=" + file, "Mono.Data.Sqlite"));
            try
            {
                Dal.Perform("CREATE TABLE account (Id INTEGER PRIMARY KEY, Tier INTEGER)");
                Dal.Perform("INSERT INTO account (Tier) VALUES (2)");
                Dal.Perform("INSERT INTO account (Tier) VALUES (NULL)");

                // ORDER BY Id fixes the row order: the row holding 2 comes first and maps to
                // Tier.Gold (= 2), while the NULL row leaves the nullable Tier null instead of
                // failing the conversion.
                var accounts = Dal.RetrieveList<Account>("SELECT Id, Tier FROM account ORDER BY Id");
                Assert.Equal(Tier.Gold, accounts[0].Tier);
                Assert.Null(accounts[1].Tier);
            }
            finally
            {
                Dal.RemoveConnectionString("");
                File.Delete(file);
            }
        }
    }
}
