/*
 * Lets terminals share a display board, using one connection record per board in shared storage.
 * Before a StartOrder is handled, it waits until no other online terminal holds the board, then
 * records this terminal as connected. After a FinishOrder or CancelOrder, it closes the client and
 * records this terminal as disconnected.
 */
using System;
using System.Threading;
using TelteBex;
using TelmeRix.Data;
using TelmeRix.Consumers.Utils;

namespace TelmeRix.Consumers
{
    public abstract class SocketConsumer : BaseConsumer
    {
        private const int BoardInUseWait = 200;
        private readonly ITerminalStatusMonitor _terminalStatusMonitor;
        private readonly IStorageHelper _storageHelper;
        private readonly int _displayId;
        private readonly int _termId;
        protected readonly ISafeTCPClient Client;

        protected SocketConsumer(
            int displayId,
            int termId,
            IDisplayBoardRouter router,
            ITerminalStatusMonitor terminalStatusMonitor,
            IStorageHelper storageHelper,
            ISafeTCPClient client,
            ILogWriter debout)
            : base(router, debout)
        {
            _terminalStatusMonitor = terminalStatusMonitor;
            _storageHelper = storageHelper;
            _displayId = displayId;
            _termId = termId;

            Client = client;
            if (storageHelper == null)
            {
                throw new ArgumentNullException("storageHelper");
            }

            if (client == null)
            {
                throw new ArgumentNullException("client");
            }

            if (terminalStatusMonitor == null)
            {
                throw new ArgumentNullException("terminalStatusMonitor");
            }
        }

        protected override void ProcessMessage(RoutedMessageEventArgs msg)
        {
            if (msg.MessageType == DisplayBoardMessages.StartOrder)
            {
                // Polls every 200 ms with no limit. For example, if the record says terminal 3 is
                // connected, this is terminal 5 and terminal 3 is online, the worker waits. Once
                // terminal 3 goes offline the loop ends, even though the record still says it is
                // connected.
                while (IsBoardInUse())
                {
                    Thread.Sleep(BoardInUseWait);
                }

                AddConnection();
            }

            base.ProcessMessage(msg);

            if (msg.MessageType == DisplayBoardMessages.FinishOrder ||
                msg.MessageType == DisplayBoardMessages.CancelOrder)
            {
                // Runs after the base handler, so the end or cancel record is sent before the
                // client closes.
                RemoveConnection();
            }
        }

        private void RemoveConnection()
        {
            Client.CloseConnection();
            _storageHelper.MasterConnectionStorage.StoreConnection(_displayId, new ConnectionInfo(_termId, false));
        }

        private void AddConnection()
        {
            _storageHelper.MasterConnectionStorage.StoreConnection(_displayId, new ConnectionInfo(_termId, true));
        }

        /// <summary>
        /// The board counts as free when there is no record, when the record is this terminal's
        /// own, when it says disconnected, or when its terminal is offline.
        /// </summary>
        private bool IsBoardInUse()
        {
            var boardInUse = _storageHelper.MasterConnectionStorage.LoadConnection(_displayId);
            if (boardInUse != null
                && boardInUse.TermId != _termId
                && boardInUse.IsConnected
                && _terminalStatusMonitor.IsTerminalOnline(boardInUse.TermId))
            {
                return true;
            }
            return false;
        }

        protected override bool CanHandleMessage(RoutedMessageEventArgs msg)
        {
            // Non-StartOrder messages for this board are discarded while Client.Connected is
            // false; StartOrder always passes so that it can claim the board.
            return msg.DisplayBoardId == _displayId
                && ((msg.MessageType == DisplayBoardMessages.StartOrder) || Client.Connected);
        }
    }
}
