/*
 * Checks how the depot connection builds tender groups when one group id is listed twice, and that
 * the catalogue keeps a clock-in message's employee and job code. The first test swaps in a
 * factory whose POS API lists group 5 twice, creates the internal FenviviaDepotConnection by
 * reflection and calls its private LoadTenderGroupTenders. It restores the direct factory in
 * finally, so later tests of the collection see the usual POS objects.
 */
using System.Collections.Generic;
using System.Reflection;
using AlohaFOHLib;
using AtgConnect;
using AtgConnect.Helpers;
using AtgConnect.UserMessages;
using Xunit;

namespace AtgConnect.Tests
{
    /// <summary>The stand-in's POS objects, with a tender-group list that names group 5 twice.</summary>
    internal class DuplicateTenderGroupsApi : CARadApiClass, IARadTenderGroups
    {
        public TenderGroup[] GetTenderGroups()
        {
            return new[] { new TenderGroup { Id = 5, Name = "Cards" }, new TenderGroup { Id = 5, Name = "Cards again" } };
        }

        public TenderGroupTender[] GetTenderGroupTenders()
        {
            return new[] { new TenderGroupTender { GroupId = 5, TenderId = 2 } };
        }
    }

    internal class DuplicateTenderGroupsFactory : DirectFohFactory, IAlohaConnectFactory
    {
        /// <summary>
        /// The new method hides the base GetARadApi; because the class re-lists
        /// IAlohaConnectFactory, calls through that interface reach this version and get the
        /// duplicate list.
        /// </summary>
        public new IARadApi GetARadApi() { return new DuplicateTenderGroupsApi(); }
    }

    [Collection("POS")]
    public class DepotLoadTests
    {
        private readonly PosFixture m_Pos;

        public DepotLoadTests(PosFixture pos)
        {
            m_Pos = pos;
        }

        [Fact]
        public void TenderGroups_WithARepeatedId_TheReturnedGroupHasItsTenders()
        {
            AlohaConnectFactory.SetConnectFactory(new DuplicateTenderGroupsFactory());
            try
            {
                // Passing true to Activator.CreateInstance allows a non-public constructor.
                var depot = System.Activator.CreateInstance(typeof(AlohaConnectFactory).Assembly.GetType("AtgConnect.Helpers.FenviviaDepotConnection"), true);
                var groups = (Dictionary<int, TenderGroupTenders>)depot.GetType()
                    .GetMethod("LoadTenderGroupTenders", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(depot, null);
                // The first listing of id 5, "Cards", is the group that comes back, and it holds
                // tender 2 from the group-tender list.
                Assert.Equal("Cards", groups[5].Name);
                Assert.Equal(new[] { 2 }, groups[5].TenderIds);
            }
            finally
            {
                AlohaConnectFactory.SetConnectFactory(new DirectFohFactory());
            }
        }

        [Fact]
        public void ClockInMessage_KeepsItsEmployeeAndJobCode()
        {
            // Assert.Single requires exactly one clock-in message in the catalogue.
            ClockInMessage message = Assert.Single(m_Pos.Entities.ClockInMessages);
            Assert.Equal("Welcome", message.TextLines[0]);
            Assert.Equal(100, message.EmployeeId);
            Assert.Equal(2, message.JobCodeId);
        }
    }
}
