/*
 * Tests for several shared helpers, each built fresh inside its own test: parsing a
 * stored-procedure call, a table of cells addressed by column name, change tracking on data
 * entities, a properties file, SQL text built from named placeholders, a process queue's wait, and
 * an XML DOM writer. Tests that change process-wide state (the thread culture, the ProcessQueueID
 * environment variable, a temp file) restore or remove it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Fenvivia.Ixtafen.Loyalty.Common.ChangeTracking.ChangeTracker;
using Fenvivia.Ixtafen.Loyalty.Common.Collections;
using Fenvivia.Ixtafen.Loyalty.Common.Configuration.Custom;
using Fenvivia.Ixtafen.Loyalty.Common.Data;
using Fenvivia.Ixtafen.Loyalty.Common.Data.SpParser;
using Fenvivia.Ixtafen.Loyalty.Common.Entity;
using Fenvivia.Ixtafen.Loyalty.Common.Threading;
using Fenvivia.Ixtafen.Loyalty.Common.Xml;
using Xunit;

namespace FenviviaIxtafenLoyaltyCommon.Tests
{
    public class CommonToolsTests
    {
        [Fact]
        public void StoredProcedureCallIsParsed()
        {
            // The call text has a return variable, a schema-qualified name, one parameter mapped
            // to a substitute variable and marked OUTPUT, and one bare parameter.
            var sp = StoredProcedureParser.Parse("@rc = dbo.GetMember @card = @cardNumber OUTPUT, @store");

            Assert.Equal("dbo.GetMember", sp.Name);
            Assert.Equal("@rc", sp.ReturnValueName);
            Assert.Equal("@card", sp.Parameters[0].SpParamName);
            Assert.Equal("@cardNumber", sp.Parameters[0].SubstituteVariableName);
            Assert.Equal(ParameterDirection.Out, sp.Parameters[0].Direction);
            // For the bare "@store" only its substitute name is checked.
            Assert.Equal("@store", sp.Parameters[1].SubstituteVariableName);
            // A three-part name is expected to be rejected with the parser's compilation
            // exception.
            Assert.Throws<SpParserCompilationException>(() => StoredProcedureParser.Parse("dbo.a.b"));
        }

        /// <summary>
        /// Being a class, a cell's value can be changed in place through Value.N, as the table test
        /// does.
        /// </summary>
        public class Counter { public int N; }

        [Fact]
        public void TableCellsAreFoundByColumnName()
        {
            var table = TableFactory.Create<Counter>();
            table.AddColumns("Item", "Qty");
            table.AddRows(2);
            // "QTY" finds the column added as "Qty", and the later "qty" lookup does too, so
            // column names are matched without regard to case.
            table.Cell(1, "QTY").Value.N = 3;

            // Row(1).Cell(1) is the cell set through "QTY", so "Qty" sits at index 1 and "Item" at
            // index 0.
            Assert.Same(table.Row(1).Cell(1), table.FindCells(c => c.Value.N == 3)[0]);
            // One cell per row: two rows give 2.
            Assert.Equal(2, table.GetCells("qty").Count);
            // Adding a column once rows exist must throw exactly Exception, since Assert.Throws
            // matches the exact type.
            Assert.Throws<Exception>(() => table.AddColumn("Price"));
        }

        public class Member : DataEntity
        {
            private string _name;
            /// <summary>
            /// Passing the property name to Set lets the base entity record the old value for
            /// change tracking.
            /// </summary>
            public string Name { get { return _name; } set { Set("Name", ref _name, value); } }
        }

        [Fact]
        public void EditIsTrackedAndCancelled()
        {
            var member = new Member();
            member.BeginLoading();
            member.Name = "Ann";
            // Values set between BeginLoading and EndLoading count as loaded, not as edits.
            member.EndLoading();
            Assert.Equal(ChangeTrackerState.Loaded, member.ObjectState);

            member.BeginEdit();
            member.Name = "Bob";
            Assert.True(member.IsDirty);
            // The change entry keeps the value from before the edit, "Ann", while Name now reads
            // "Bob".
            Assert.Equal("Ann", member.Changes[0].OriginalValue);

            member.CancelEdit();
            Assert.Equal("Ann", member.Name);
        }

        [Fact]
        public void AcceptedEditIsNoLongerChanged()
        {
            var member = new Member();
            member.BeginLoading();
            member.Name = "Ann";
            member.EndLoading();

            member.BeginEdit();
            member.Name = "Bob";
            // AcceptChanges returns the entity to Loaded and empties its change list.
            member.AcceptChanges();
            Assert.False(member.IsChanged);
            Assert.Equal(ChangeTrackerState.Loaded, member.ObjectState);
            Assert.Empty(member.Changes);
        }

        public class Card : DataEntity
        {
            private string _number;
            /// <summary>
            /// The setter passes its own method (set_Number) rather than a name string.
            /// </summary>
            public string Number { get { return _number; } set { Set(MethodBase.GetCurrentMethod(), ref _number, value); } }
        }

        [Fact]
        public void EditThroughTheMethodSetterIsDirtyUntilCancelled()
        {
            var card = new Card();
            card.BeginEdit();
            card.Number = "6001";
            Assert.True(card.IsDirty);

            card.CancelEdit();
            // With no loading first, cancelling goes back to the starting null.
            Assert.Null(card.Number);
            Assert.False(card.IsDirty);
        }

        [Fact]
        public void PropertyValueWithAnEqualsSignSurvivesWriteAndRead()
        {
            // A GUID in the name keeps concurrent runs from sharing the file.
            var file = Path.Combine(Path.GetTempPath(), "ixtafen-props-" + Guid.NewGuid().ToString("N") + ".txt");
            try
            {
                // The value itself holds '=' signs, and reading back must keep all of it under the
                // key "Db".
                new Dictionary<string, string> { { "Db", "Server=pos;Database=loyalty" } }.WriteProperties(file);
                Assert.Equal("Server=pos;Database=loyalty", CustomPropertyHelper.ReadProperties(file)["Db"]);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void SqlNamesThatPrefixOthersAreSubstitutedWhole()
        {
            // "@card" is a prefix of "@cardNumber", so each placeholder must be replaced whole;
            // the int goes in bare and the string quoted.
            string sql = Sql.Create("SELECT * FROM card WHERE store = @card AND number = @cardNumber", "card", 7, "cardNumber", "6001");
            Assert.Equal("SELECT * FROM card WHERE store = 7 AND number = '6001'", sql);
        }

        [Fact]
        public void SqlValueIsNotReadForTheNextPlaceholder()
        {
            // The email contains "@store"; if the substituted text were scanned again, it would
            // become 'bob7.com'.
            string sql = Sql.Create("UPDATE member SET email = @email WHERE store = @store", "email", "bob@store.com", "store", 7);
            Assert.Equal("UPDATE member SET email = 'bob@store.com' WHERE store = 7", sql);
        }

        [Fact]
        public void SqlDecimalKeepsAPointUnderACommaCulture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // Under de-DE the decimal separator is a comma, yet the SQL must read 1.5.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal("UPDATE card SET points = 1.5", (string)Sql.Create("UPDATE card SET points = @points", "points", 1.5m));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ClearedPausedQueueDoesNotBlockTheWait()
        {
            var queue = new ProcessQueue(1);
            queue.Pause();
            // While paused, the submitted entry does not start, and ClearQueue then drops it.
            queue.Submit("true", "");
            queue.ClearQueue();
            // Running the wait on a task with a 5-second limit makes a hang fail the test instead
            // of stalling it.
            Assert.True(Task.Run(() => queue.WaitForAllComplete()).Wait(5000));
        }

        [Fact]
        public void MissingCommandCompletesWhenTheHostInheritedAQueueId()
        {
            Environment.SetEnvironmentVariable("ProcessQueueID", "outer");
            try
            {
                var queue = new ProcessQueue(1);
                var done = new List<string>();
                queue.ProcessCompleteEvent += (sender, info) => done.Add(info.Id);
                // A command path that does not exist must still raise the completion event for the
                // returned id.
                string id = queue.Submit("/nonexistent/ixtafen-command", "");
                Assert.True(Task.Run(() => queue.WaitForAllComplete()).Wait(5000));
                Assert.Equal(new[] { id }, done);
            }
            finally
            {
                Environment.SetEnvironmentVariable("ProcessQueueID", null);
            }
        }

        [Fact]
        public void ElementAfterAFailedSearchGoesUnderTheCurrentNode()
        {
            var writer = new XmlDomWriter("Request");
            // After the search finds nothing, the next element must still be added under the root.
            Assert.Null(writer.SearchSingleNode("/Request/Member"));
            writer.AddElement("Card", "6001");
            Assert.Equal("<Request><Card>6001</Card></Request>", writer.ToString());
        }
    }
}
