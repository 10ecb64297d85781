/*
 * Checks what display-board consumers send over the wire and how BaseConsumer and the check tree
 * helpers handle queued and consolidated work. Each protocol test opens a BoardListener on a
 * loopback port, connects a consumer to it through SafeTCPClient, sends DTOs through RouterOfTest
 * and reads the records the board received, one per Next call, in order. MireVia and Delphi send
 * framed text records that end in 0x04 and 0x03 respectively; SummitCOD sends JSON and waits for
 * JSON replies. Two tests need no socket: one keeps a consumer busy to build a backlog, the other
 * compares consolidated check trees.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using System.Threading;
using AtgConnect;
using TelmeRix.Consumers;
using TelmeRix.Consumers.Utils;
using TelmeRix.Data;
using TelteBex;
using Xunit;

namespace TelmeRix.Tests
{
    public class BoardOutputTests
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so the router and storage start
        /// empty every time.
        /// </summary>
        private readonly RouterOfTest _router = new RouterOfTest();
        /// <summary>
        /// StorageHelper for terminal 1 over an IAlohaEntities whose attribute calls go to a
        /// PosAttributes dictionary, so stored connections live only in memory.
        /// </summary>
        private readonly StorageHelper _storage = new StorageHelper(1, new Fake<IAlohaEntities>(new PosAttributes().Handle).Object, new Master(), new NullLogWriter());

        /// <summary>
        /// Prices are given as text; Add wraps the entry with the totals 1.99, 0.10 and 2.09.
        /// </summary>
        private static DisplayBoardEntryDto Burger(uint id)
        {
            return new DisplayBoardEntryDto { Id = new EntryIdentifier { Id = id }, Name = "Burger", Price = "1.99" };
        }

        private static AddItemDto Add(uint id)
        {
            return new AddItemDto { Entry = Burger(id), Subtotal = "1.99", Tax = "0.10", Total = "2.09" };
        }

        [Fact]
        public void MireViaBoardGetsFramedRecordsAndAcknowledgesThem()
        {
            // The board ends records at 0x04 and answers each one with the consumer's ACK byte;
            // the inner using disposes the consumer before the board stops.
            using (var board = new BoardListener(0x04, new byte[] { FormattedMessageConsumer.ACK }))
            using (var consumer = new MireVia(1, 1, _router, new TerminalsOnline(), _storage, new SafeTCPClient(board.EndPoint, null), new NullLogWriter()))
            {
                // RouterOfTest sets terminal 1, check 10 and board 1 on every message.
                _router.Send(DisplayBoardMessages.StartOrder, new StartOrderDto());
                Assert.Equal("\u0001SO01\u0004", board.Next());
                // After the start, the storage holds a connection for board 1.
                Assert.Equal("1,1", _storage.MasterConnectionStorage.LoadConnection(1).ToString());

                _router.Send(DisplayBoardMessages.AddItem, Add(1));
                // Amounts appear right-aligned without a decimal point, quantity first: 1 item,
                // 1.99 as 199, 0.10 as 10, 2.09 as 209, then the item name.
                Assert.Equal("\u0001AI01  1     199      10      209Burger\u0004", board.Next());

                _router.Send(DisplayBoardMessages.FinishOrder, new FinishOrderDto { Tax = "0.10", Total = "2.09" });
                // The end-of-order record carries only the tax and total, 10 and 209.
                Assert.Equal("\u0001EO      10      209\u0004", board.Next());
            }
        }

        [Fact]
        public void DelphiBoardGetsCommandsAndAnOrderTotalAfterTheItems()
        {
            // Delphi ends records at 0x03 and the board sends no reply.
            using (var board = new BoardListener(0x03, null))
            using (var consumer = new Delphi(1, 1, _router, new TerminalsOnline(), _storage, new SafeTCPClient(board.EndPoint, null), new NullLogWriter()))
            {
                _router.Send(DisplayBoardMessages.StartOrder, new StartOrderDto());
                Assert.Equal("\u0002SO01\u0003", board.Next());

                _router.Send(DisplayBoardMessages.AddItem, Add(1));
                Assert.Equal("\u0002AI01  1     199      10      209Burger\u0003", board.Next());
                // After each item Delphi also sends a TT record with tax and total, so a second
                // Next is read for the same AddItem.
                Assert.Equal("\u0002TT      10      209\u0003", board.Next());
            }
        }

        [Fact]
        public void SummitBoardIsClaimedAndGetsTheWholeOrderAsJson()
        {
            // With no end byte, the listener ends a JSON record when its braces balance, and then
            // sends this ACK object back.
            var ack = Encoding.ASCII.GetBytes("{\"Type\":\"ACK\",\"Detail\":\"\",\"Version\":\"1.0\"}");
            using (var board = new BoardListener(null, ack))
            using (var consumer = new SummitCOD(1, 1, _router, new TerminalsOnline(), _storage, new SafeTCPClient(board.EndPoint, null), new NullLogWriter()))
            {
                _router.Send(DisplayBoardMessages.StartOrder, new StartOrderDto());
                // The first start yields two messages, the claim with ID 0 and the order with ID
                // 1.
                Assert.StartsWith("{\"ID\":0,\"Type\":\"ClaimControl 1\"", board.Next());
                Assert.StartsWith("{\"ID\":1,\"Type\":\"CODOrder\"", board.Next());

                _router.Send(DisplayBoardMessages.AddItem, Add(1));
                var order = board.Next();
                // The price text "1.99" is sent as the number 1.99, and OrderID is check 10 as
                // text.
                Assert.Contains("\"Items\":{\"$Values\":[{\"Quantity\":1,\"Description\":\"Burger\",\"Price\":1.99,\"IsModifier\":false}]}", order);
                Assert.Contains("\"OrderID\":\"10\"", order);
            }
        }

        /// <summary>A board that records each message and stays busy with it until the gate opens.</summary>
        private class GatedConsumer : BaseConsumer
        {
            /// <summary>
            /// Each entry is the message kind followed by the check id, such as "Start10".
            /// </summary>
            public readonly BlockingCollection<string> Seen = new BlockingCollection<string>();
            /// <summary>
            /// Starts closed; ManualResetEvent stays signalled after one Set, so that Set releases
            /// every handler that waits at that point or later.
            /// </summary>
            public readonly ManualResetEvent Gate = new ManualResetEvent(false);
            public GatedConsumer(IDisplayBoardRouter router) : base(router, new NullLogWriter()) { }
            /// <summary>
            /// Blocking in the handler keeps the consumer busy, so the messages sent meanwhile
            /// queue up behind it.
            /// </summary>
            private void See(string what, DisplayBoardMessageDto dto) { Seen.Add(what + dto.CheckId); Gate.WaitOne(); }
            protected override void HandleAddItem(int displayId, AddItemDto dto) { See("Add", dto); }
            protected override void HandleCancelOrder(int displayId, CancelOrderDto dto) { See("Cancel", dto); }
            protected override void HandleDeleteItem(int displayId, DeleteItemDto dto) { See("Delete", dto); }
            protected override void HandleFinishOrder(int displayId, FinishOrderDto dto) { See("Finish", dto); }
            protected override void HandleStartOrder(int displayId, StartOrderDto dto) { See("Start", dto); }
            protected override void HandleUpdateItem(int displayId, UpdateItemDto dto) { See("Update", dto); }
            protected override bool CanHandleMessage(RoutedMessageEventArgs msg) { return true; }
        }

        [Fact]
        public void ABacklogDropsTheEndedChecksItemsButKeepsOtherChecks()
        {
            using (var consumer = new GatedConsumer(_router))
            {
                _router.Send(DisplayBoardMessages.StartOrder, new StartOrderDto());
                string seen;
                // Taking Start10 first proves that the handler is running and blocked before the
                // backlog is sent.
                Assert.True(consumer.Seen.TryTake(out seen, 10000) && seen == "Start10");
                // Queued while the board is busy: check 10's item is made pointless by its end.
                _router.Send(DisplayBoardMessages.AddItem, Add(1));
                // The third argument puts these two messages on check 11.
                _router.Send(DisplayBoardMessages.StartOrder, new StartOrderDto(), 11);
                _router.Send(DisplayBoardMessages.AddItem, Add(2), 11);
                _router.Send(DisplayBoardMessages.FinishOrder, new FinishOrderDto());
                consumer.Gate.Set();
                // Check 10's AddItem is expected to be dropped because its FinishOrder is already
                // queued, while check 11's messages are kept; Finish10 comes last, in the order
                // sent.
                foreach (var expected in new[] { "Start11", "Add11", "Finish10" })
                {
                    Assert.True(consumer.Seen.TryTake(out seen, 10000));
                    Assert.Equal(expected, seen);
                }
            }
        }

        [Fact]
        public void ConsolidatedRowsCountAndADeletedRowStaysUntilCleanup()
        {
            // Two entries with the same name and price but ids 1 and 2.
            var tree = new CheckTree();
            tree.Add(Burger(1));
            tree.Add(Burger(2));
            var tracker = new TreeTracker();
            // Consolidation merges them into one row, so the first comparison reports a single
            // AddItem with quantity 2.
            var added = tracker.Compare(TreeConsolidator.Consolidate(tree)).Single();
            Assert.Equal(DisplayBoardCommand.AddItem, added.Command);
            Assert.Equal(2, added.Quantity);

            // Deleting entry 1 leaves that row at quantity 1, which the tracker reports as an
            // UpdateItem.
            tree.Delete(Burger(1));
            var updated = tracker.Compare(TreeConsolidator.Consolidate(tree)).Single();
            Assert.Equal(DisplayBoardCommand.UpdateItem, updated.Command);
            Assert.Equal(1, updated.Quantity);
            // The deleted entry remains a child until Cleanup; afterwards only entry 2 is left.
            Assert.Equal(2, tree.Children.Count);
            tree.Cleanup();
            Assert.Equal(2u, tree.Children.Single().Entry.Id.Id);
        }
    }
}
