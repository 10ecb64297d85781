/*
 * Checks that MobileOrderRouter turns databus order notices into display-board messages. The
 * constructor wires Fake objects so that any check lookup through terminal 1 returns check 10 with
 * one burger. It also sets up board 3 to take check-ins summarized as "Curbside" and records each
 * routed message as board:type:check. Receive raises the databus Receive event with an XML
 * document, and Next waits for the next routed message.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Xml;
using Aloha;
using AtgConnect;
using TelmeRix.Data;
using TelteBex;
using TelteBex.Databus;
using Xunit;

namespace TelmeRix.Tests
{
    public class MobileOrderTests
    {
        private readonly Fake<IDatabusManager> _databus = new Fake<IDatabusManager>();
        private readonly BlockingCollection<string> _routed = new BlockingCollection<string>();

        public MobileOrderTests()
        {
            // Every ICheckOps call returns the same check, whichever check is asked for.
            var checkOps = new Fake<ICheckOps>((name, args) => new CheckDto
            {
                Id = 10, Subtotal = 1.99, Tax = 0.1, Total = 2.09,
                Entries = new List<EntryDto> { new EntryDto { Id = 1, DisplayName = "Burger", Price = 1.99 } }
            });
            var termOps = new Fake<ITerminalOps>((name, args) =>
            {
                // GetCheckOps returns the check ops through its second argument, an out parameter;
                // get_Id answers terminal 1.
                if (name == "GetCheckOps") args[1] = checkOps.Object;
                return name == "get_Id" ? (object)1 : null;
            });
            // Any call other than FindTerminalOps goes to a new PosAttributes, so attribute values
            // are not kept between calls.
            var entities = new Fake<IAlohaEntities>((name, args) => name == "FindTerminalOps" ? termOps.Object : new PosAttributes().Handle(name, args));
            var config = new DisplayBoardConfiguration(new DisplayBoardData[] { new TestBoard(3, DisplayBoardTypes.MIREVIA, 1).WithCheckIn("Curbside") });
            var router = new MobileOrderRouter(new NullLogWriter(), _databus.Object, new StorageHelper(1, entities.Object, new Master(), new NullLogWriter()),
                entities.Object, new TerminalsOnline(), config, 1);
            router.RoutedMessage += (sender, args) => _routed.Add(string.Format("{0}:{1}:{2}", args.DisplayBoardId, args.MessageType, args.MessageData.CheckId));
        }

        private void Receive(string xml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            _databus.Raise("Receive", doc);
        }

        private string Next()
        {
            string routed;
            Assert.True(_routed.TryTake(out routed, 10000), "no message was routed");
            return routed;
        }

        [Fact]
        public void ReleasedAndCheckedInOrdersAreShownOnTheCheckInBoard()
        {
            // The lower-case "curbside" is still expected to reach board 3, whose summary is
            // "Curbside".
            Receive("<OrderReleased AlohaCheckId=\"10\" CheckInSummary=\"curbside\" />");
            Assert.Equal(new[] { "3:StartOrder:10", "3:AddItem:10", "3:FinishOrder:10" }, new[] { Next(), Next(), Next() });

            // Released without a check: shown once it is checked in with one.
            Receive("<OrderReleased ReferenceId=\"5\" />");
            // Check 11 is expected only after the check-in, which links reference 5 to it.
            Receive("<OrderCheckedIn ReferenceId=\"5\" AlohaCheckId=\"11\" CheckInSummary=\"Curbside\" />");
            Assert.Equal("3:StartOrder:11", Next());
        }
    }
}
