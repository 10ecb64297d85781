using System;
using Fenvivia.Ixtafen.Loyalty.Common.ChangeTracking.ChangeTracker;
using Fenvivia.Ixtafen.Loyalty.Common.Collections;
using Fenvivia.Ixtafen.Loyalty.Common.Data.SpParser;
using Fenvivia.Ixtafen.Loyalty.Common.Entity;
using Xunit;

namespace FenviviaIxtafenLoyaltyCommon.Tests
{
    public class CommonToolsTests
    {
        [Fact]
        public void StoredProcedureCallIsParsed()
        {
            var sp = StoredProcedureParser.Parse("@rc = dbo.GetMember @card = @cardNumber OUTPUT, @store");

            Assert.Equal("dbo.GetMember", sp.Name);
            Assert.Equal("@rc", sp.ReturnValueName);
            Assert.Equal("@card", sp.Parameters[0].SpParamName);
            Assert.Equal("@cardNumber", sp.Parameters[0].SubstituteVariableName);
            Assert.Equal(ParameterDirection.Out, sp.Parameters[0].Direction);
            Assert.Equal("@store", sp.Parameters[1].SubstituteVariableName);
            Assert.Throws<SpParserCompilationException>(() => StoredProcedureParser.Parse("dbo.a.b"));
        }

        public class Counter { public int N; }

        [Fact]
        public void TableCellsAreFoundByColumnName()
        {
            var table = TableFactory.Create<Counter>();
            table.AddColumns("Item", "Qty");
            table.AddRows(2);
            table.Cell(1, "QTY").Value.N = 3;

            Assert.Same(table.Row(1).Cell(1), table.FindCells(c => c.Value.N == 3)[0]);
            Assert.Equal(2, table.GetCells("qty").Count);
            Assert.Throws<Exception>(() => table.AddColumn("Price"));
        }

        public class Member : DataEntity
        {
            private string _name;
            public string Name { get { return _name; } set { Set("Name", ref _name, value); } }
        }

        [Fact]
        public void EditIsTrackedAndCancelled()
        {
            var member = new Member();
            member.BeginLoading();
            member.Name = "Ann";
            member.EndLoading();
            Assert.Equal(ChangeTrackerState.Loaded, member.ObjectState);

            member.BeginEdit();
            member.Name = "Bob";
            Assert.True(member.IsDirty);
            Assert.Equal("Ann", member.Changes[0].OriginalValue);

            member.CancelEdit();
            Assert.Equal("Ann", member.Name);
        }
    }
}
