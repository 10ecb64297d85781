/*
 * Checks DisplayBoardRouter with two MireVia boards, board 1 controlled by terminal 1 and board 2
 * by terminal 2. Order sends a DTO from terminal 1 through SourceOfMessages, and each routed
 * message is recorded synchronously as board:type. Take returns the recorded messages and clears
 * them, so each assertion sees only what was routed since the last Take. Routes are stored through
 * StorageHelper in an in-memory PosAttributes.
 */
using System.Collections.Generic;
using System.Linq;
using AtgConnect;
using TelmeRix.Data;
using TelteBex;
using Xunit;

namespace TelmeRix.Tests
{
    public class RouterTests
    {
        private readonly SourceOfMessages _source = new SourceOfMessages();
        private readonly TerminalsOnline _monitor = new TerminalsOnline();
        private readonly StorageHelper _storage;
        private readonly List<string> _routed = new List<string>();

        public RouterTests()
        {
            var attributes = new PosAttributes();
            var entities = new Fake<IAlohaEntities>(attributes.Handle);
            _storage = new StorageHelper(1, entities.Object, new Master(), new NullLogWriter());
            var config = new DisplayBoardConfiguration(new DisplayBoardData[]
            {
                new TestBoard(1, DisplayBoardTypes.MIREVIA, 1),
                new TestBoard(2, DisplayBoardTypes.MIREVIA, 2)
            });
            var router = new DisplayBoardRouter(config, _monitor, _storage, _source, new NullLogWriter());
            router.RoutedMessage += (sender, args) => _routed.Add(string.Format("{0}:{1}", args.DisplayBoardId, args.MessageType));
        }

        private void Order(DisplayBoardMessages type, int checkId)
        {
            // Any type other than StartOrder or AddItem gets a FinishOrderDto.
            DisplayBoardMessageDto dto = type == DisplayBoardMessages.StartOrder ? new StartOrderDto()
                : type == DisplayBoardMessages.AddItem ? new AddItemDto { Entry = new DisplayBoardEntryDto { Id = new EntryIdentifier { Id = 1 }, Name = "Burger", Price = "1.99" } }
                : (DisplayBoardMessageDto)new FinishOrderDto();
            dto.TermId = 1;
            dto.CheckId = checkId;
            _source.Send(type, dto);
        }

        private string[] Take()
        {
            var taken = _routed.ToArray();
            _routed.Clear();
            return taken;
        }

        [Fact]
        public void OrdersGoToTheControlledBoardAndARerouteMovesTheOrder()
        {
            Order(DisplayBoardMessages.StartOrder, 10);
            Order(DisplayBoardMessages.AddItem, 10);
            Assert.Equal(new[] { "1:StartOrder", "1:AddItem" }, Take());

            // For the current order only: the old board cancels it, the new board gets it again.
            _source.Send(DisplayBoardMessages.RerouteBoard, new RerouteDisplayBoardDto { TermId = 1, DisplayBoardId = 2, CurrentOrderOnly = true });
            Assert.Equal(new[] { "1:CancelOrder", "2:StartOrder", "2:AddItem" }, Take());
            Assert.Equal("1,1,10", _storage.MasterRouteStorage.LoadRoute(2).ToString());

            // Check 10 finishes on board 2, while the new check 11 goes back to board 1 because
            // the reroute covered only the current order.
            Order(DisplayBoardMessages.FinishOrder, 10);
            Order(DisplayBoardMessages.StartOrder, 11);
            Assert.Equal(new[] { "2:FinishOrder", "1:StartOrder" }, Take());
        }

        [Fact]
        public void ABoardHeldByAnotherOnlineTerminalIsNotTaken()
        {
            // Board 1 is stored as held by terminal 2, which is online, so nothing from terminal 1
            // is routed.
            _storage.MasterRouteStorage.StoreRoute(1, new RouteInfo(2, true, null));
            _monitor.Online.Add(2);
            Order(DisplayBoardMessages.StartOrder, 10);
            Order(DisplayBoardMessages.AddItem, 10);
            Assert.Empty(Take());

            // Once terminal 2 is offline, terminal 1 takes board 1 for its next order.
            _monitor.Online.Clear();
            Order(DisplayBoardMessages.StartOrder, 11);
            Assert.Equal(new[] { "1:StartOrder" }, Take());
        }
    }
}
