/*
 * Tests the AtgConnect entity catalogue and the terminal, employee, table, queue, check and
 * promotion operations against the POS fixture shared by the "POS" collection. Catalogue tests
 * change a POS record through FohState, then call the catalogue's private SystemEventsThread by
 * reflection with a built SystemEvent, so the reload runs on the test thread before the Find
 * methods are checked. Each test that logs in logs out again in finally, because the terminal
 * refuses a second employee while one is logged in and the fixture outlives the test. Result codes
 * are 0 on success and nonzero on refusal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AlohaFOHLib;
using AtgConnect;
using Xunit;

namespace AtgConnect.Tests
{
    /// <summary>
    /// The "POS" collection hands these tests one shared PosFixture, and xUnit runs the tests of
    /// one collection one after another rather than in parallel.
    /// </summary>
    [Collection("POS")]
    public class AlohaEntitiesTests
    {
        private readonly PosFixture m_Pos;

        public AlohaEntitiesTests(PosFixture pos)
        {
            m_Pos = pos;
        }

        /// <summary>
        /// Fails the test unless the login code is 0; the returned employee stays logged in until
        /// the caller calls LogOut.
        /// </summary>
        private IEmployeeOps LogIn(string password)
        {
            IEmployeeOps employee;
            AtgResult result = m_Pos.Terminal.LogInPassword(password, out employee);
            Assert.Equal(0, result.Code);
            return employee;
        }

        [Fact]
        public void Catalogue_IsLoadedFromThePos()
        {
            Assert.True(m_Pos.Entities.IsReady);
            Assert.Equal("Ann", m_Pos.Entities.FindEmployee(100).FirstName);
            Assert.NotNull(m_Pos.Entities.FindItem(1001));
            Assert.NotNull(m_Pos.Entities.FindOrderMode(1));
            // The tender ids are sorted before comparing, so the order the catalogue keeps them in
            // does not matter.
            Assert.Equal(new[] { 1, 2, 3 }, m_Pos.Entities.Tenders.Select(t => t.Id).OrderBy(id => id));
            // An unknown item id gives null rather than throwing.
            Assert.Null(m_Pos.Entities.FindItem(4242));
        }

        [Fact]
        public void Item_ChangedAtThePos_KeepsItsIncludedModifiersAndIsTheSubmenusItem()
        {
            Item fries = m_Pos.Entities.FindItem(1002);
            // The included modifier is set on the cached item before the reload, so the assertion
            // below shows the reload carries it over.
            fries.IncludedModifiers = new List<IncludedModifier> { new IncludedModifier { ModifierItemId = 1003 } };
            // The POS record for item 1002 gets PRICE 3.75, which the reload must pick up as the
            // item's Price.
            FohState.Record(12, 1002).Fields["PRICE"] = "3.75";
            var changed = new SybeDorAlohaActivityReceiver.SystemEvent(1, TelteBex.SystemEventTypes.ItemChanged, 1002) { FiredTime = DateTime.Now.AddSeconds(-2) };
            // The method is private, so it is looked up by reflection and given an array holding
            // just this one event.
            m_Pos.Entities.GetType().GetMethod("SystemEventsThread", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(m_Pos.Entities, new object[] { new[] { changed } });

            Item reloaded = m_Pos.Entities.FindItem(1002);
            Assert.Equal(3.75, reloaded.Price);
            Assert.Equal(1003, Assert.Single(reloaded.IncludedModifiers).ModifierItemId);
            // Assert.Same requires that the submenu's first entry points at the reloaded instance
            // itself, not at an older copy.
            Assert.Same(reloaded, m_Pos.Entities.FindSubmenu(30).SubmenuItems[0].Item);
        }

        [Fact]
        public void Submenu_ChangedAtThePos_IsTheMenusSubmenu()
        {
            // Submenu 30's record gains item 1001 in its ITEM02 field, so the reloaded submenu
            // should list two items.
            FohState.Record(28, 30).Fields["ITEM02"] = "1001";
            var changed = new SybeDorAlohaActivityReceiver.SystemEvent(1, TelteBex.SystemEventTypes.SubmenuChanged, 30) { FiredTime = DateTime.Now.AddSeconds(-2) };
            m_Pos.Entities.GetType().GetMethod("SystemEventsThread", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(m_Pos.Entities, new object[] { new[] { changed } });

            Assert.Equal(2, m_Pos.Entities.FindSubmenu(30).SubmenuItems.Count);
            // Menu 5 must list exactly one submenu, and it must be the same instance
            // FindSubmenu(30) returns after the reload.
            Assert.Same(m_Pos.Entities.FindSubmenu(30), Assert.Single(m_Pos.Entities.FindMenu(5).SubMenus));
        }

        [Fact]
        public void Terminal_LogsInByPassword_AndRefusesASecondEmployee()
        {
            IEmployeeOps employee = LogIn("1234");
            try
            {
                Assert.Equal(100, employee.Data.Id);
                IEmployeeOps other;
                // With employee 100 still logged in, logging in with password 2345 must be
                // refused.
                Assert.NotEqual(0, m_Pos.Terminal.LogInPassword("2345", out other).Code);
            }
            finally
            {
                Assert.Equal(0, m_Pos.Terminal.LogOut().Code);
            }
            // With nobody logged in, a second LogOut fails, which shows the first one took effect.
            Assert.NotEqual(0, m_Pos.Terminal.LogOut().Code);
        }

        [Fact]
        public void Terminal_ReportsAPosErrorForASurchargeOrACustomReport()
        {
            double surcharge;
            // Both calls must return this one error code; unchecked lets the hex literal, larger
            // than int.MaxValue, be cast to a negative int.
            Assert.Equal(unchecked((int)0x80004001), m_Pos.Terminal.GetTenderSurcharge(1, 20.0, out surcharge).Code);
            Assert.Equal(unchecked((int)0x80004001), m_Pos.Terminal.PrintCustomReport("Daily").Code);
        }

        [Fact]
        public void Employee_ClocksInAndOut_AClockedInEmployeeStaysIn()
        {
            IEmployeeOps employee = LogIn("2345");
            try
            {
                Assert.Equal(0, employee.ClockIn(2).Code);
                Assert.True(employee.ClockedIn);
                Assert.True(employee.CurrentShift.Used);
                Assert.Equal(1, employee.CurrentShift.TermId);
                // Clocking in again while already in still returns 0, so a repeat is not treated
                // as an error.
                Assert.Equal(0, employee.ClockIn(2).Code);
                // The POS side is checked as employee 101, the one password 2345 logs in.
                Assert.True(FohState.IsClockedIn(101));
                Assert.Equal(0, employee.ClockOut(0).Code);
                Assert.False(FohState.IsClockedIn(101));
            }
            finally
            {
                m_Pos.Terminal.LogOut();
            }
        }

        [Fact]
        public void Table_OpensFromItsDefinitionOnce()
        {
            LogIn("1234");
            try
            {
                ITableOps table, again;
                Assert.Equal(0, m_Pos.Terminal.AddTable(m_Pos.Entities.FindTableDefinition(2), 4, out table).Code);
                // Opening the same table definition a second time is refused while the first table
                // stands.
                Assert.NotEqual(0, m_Pos.Terminal.AddTable(m_Pos.Entities.FindTableDefinition(2), 2, out again).Code);
                // FohState confirms the POS holds the table with definition 2 and four guests.
                Assert.Contains(FohState.Tables, t => t.Id == table.Id && t.TableDefId == 2 && t.Guests == 4);
            }
            finally
            {
                m_Pos.Terminal.LogOut();
            }
        }

        [Fact]
        public void Queue_TakesANewOrder_AndAnUnknownQueueIsRefused()
        {
            LogIn("1234");
            try
            {
                IQueueOps queue;
                // Queue 9 is unknown and gives -1, while queue 1 is found.
                Assert.Equal(-1, m_Pos.Terminal.GetQueue(9, out queue).Code);
                Assert.Equal(0, m_Pos.Terminal.GetQueue(1, out queue).Code);
                ITableOps order;
                Assert.Equal(0, queue.AddOrder("Drive 1", 1, out order).Code);
                Assert.Contains(FohState.Tables, t => t.Id == order.Id && t.Name == "Drive 1");
            }
            finally
            {
                m_Pos.Terminal.LogOut();
            }
        }

        [Fact]
        public void Check_OnATab_IsOrderedPaidAndClosed()
        {
            IEmployeeOps employee = LogIn("1234");
            try
            {
                // An earlier test on the shared fixture may have left employee 100 clocked in, so
                // ClockIn is only called when needed.
                if (!employee.ClockedIn)
                    Assert.Equal(0, employee.ClockIn(1).Code);

                ITableOps tab;
                Assert.Equal(0, m_Pos.Terminal.AddTab("Smith", out tab).Code);
                ICheckOps check;
                Assert.Equal(0, employee.AddCheck(tab, out check).Code);
                int entryId;
                Assert.Equal(0, check.AddItem(m_Pos.Entities.FindItem(1001), out entryId).Code);
                Assert.Equal(0, check.OrderAllItems(m_Pos.Entities.FindOrderMode(1)).Code);
                Payment payment;
                // An exact cash payment pays the whole check; with item 1001 as the only entry it
                // comes to 8.50 and is listed against tender 1.
                Assert.Equal(0, check.ApplyCashPaymentExact(out payment).Code);
                // The third argument compares the doubles rounded to two decimal places.
                Assert.Equal(8.50, payment.Amount, 2);
                Assert.Contains(check.GetPayments(), p => p.Id == payment.Id && p.Tender.Id == 1);
                Assert.Equal(0, check.CloseCheck().Code);

                // The closed state, the amount paid and the single entry are read back from
                // FohState, so the check is confirmed on the POS side and not only in the
                // AtgConnect object.
                FohCheck posCheck = FohState.Check(check.Id);
                Assert.True(posCheck.Closed);
                Assert.Equal(8.50, posCheck.Paid, 2);
                Assert.Equal(1001, posCheck.Entries.Single().ItemId);
            }
            finally
            {
                m_Pos.Terminal.LogOut();
            }
        }

        [Fact]
        public void Promotion_OnACheck_IsListed()
        {
            IEmployeeOps employee = LogIn("1234");
            try
            {
                if (!employee.ClockedIn)
                    Assert.Equal(0, employee.ClockIn(1).Code);

                ITableOps tab;
                Assert.Equal(0, m_Pos.Terminal.AddTab("Brown", out tab).Code);
                ICheckOps check;
                Assert.Equal(0, employee.AddCheck(tab, out check).Code);
                int entryId;
                Assert.Equal(0, check.AddItem(m_Pos.Entities.FindItem(1001), out entryId).Code);
                // Applied at the POS: the stand-in serializes no promotions, so they are read from the check.
                int promoId = FohState.ApplyPromo(1, 100, check.Id, 20, 0, null);
                // The id ApplyPromo returned must appear among the check's promotions with promo
                // type 20.
                Assert.Contains(check.GetPromotions(), p => p.Id == promoId && p.PromoType.Id == 20);
            }
            finally
            {
                m_Pos.Terminal.LogOut();
            }
        }
    }
}
