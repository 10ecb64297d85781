/*
 * Turns item messages into display commands by keeping, per check id, a CheckTree of the current
 * order and a TreeTracker. Add, delete and update messages only change the tree and remember the
 * message in _taxTotalDtoForTransaction. When BaseConsumer closes the transaction, the tracker
 * compares the tree, and each resulting command is stamped with that message, formatted into bytes
 * and sent through the derived SendRecord. Start, cancel and finish messages send a command at
 * once. Both dictionaries are reset when an order starts and removed when it ends or is cancelled.
 */
using System;
using System.Collections.Generic;
using TelteBex;
using TelmeRix.Data;
using TelmeRix.Consumers.Utils;

namespace TelmeRix.Consumers
{
    public abstract class FormattedMessageConsumer : SocketConsumer
    {
        /// <summary>
        /// The acknowledge byte that MireVia passes to the client with each record.
        /// </summary>
        public const byte ACK = 0x06;
        public const byte NAK = 0x15;

        private readonly IDisplayBoardCommandFormatter _formatter;
        private readonly bool _enableConsolidation;
        /// <summary>
        /// Keyed by check id. Entries are created lazily by the getters, replaced in
        /// HandleStartOrder and removed by Cleanup.
        /// </summary>
        private readonly IDictionary<int, CheckTree> _checkTrees = new Dictionary<int, CheckTree>();
        private readonly IDictionary<int, TreeTracker> _trackers = new Dictionary<int, TreeTracker>();

        /// <summary>
        /// Holds the most recent item message of the open transaction. It is null after
        /// StartTransaction until an item changes, and while it is null FinishTransaction sends
        /// nothing.
        /// </summary>
        protected DisplayBoardTaxTotalMessageDto _taxTotalDtoForTransaction = null;

        public FormattedMessageConsumer(
            int displayId,
            int termId,
            IDisplayBoardRouter router,
            ITerminalStatusMonitor terminalStatusMonitor,
            IStorageHelper storageHelper,
            ISafeTCPClient client,
            ILogWriter debout,
            IDisplayBoardCommandFormatter formatter,
            bool consolidateItems)
            : base(displayId, termId, router, terminalStatusMonitor, storageHelper, client, debout)
        {
            _formatter = formatter;
            _enableConsolidation = consolidateItems;
        }

        /// <summary>
        /// Creates an empty tree on first use, so item messages for a check with no prior
        /// StartOrder still have a tree to change.
        /// </summary>
        private CheckTree GetCheckTree(int checkId)
        {
            if (!_checkTrees.ContainsKey(checkId))
            {
                _checkTrees.Add(checkId, new CheckTree());
            }
            return _checkTrees[checkId];
        }

        private CheckTree GetCheckTree(DisplayBoardMessageDto dto)
        {
            return GetCheckTree(dto.CheckId);
        }

        private TreeTracker GetTracker(int checkId)
        {
            if (!_trackers.ContainsKey(checkId))
            {
                _trackers.Add(checkId, new TreeTracker());
            }
            return _trackers[checkId];
        }

        private TreeTracker GetTracker(DisplayBoardMessageDto dto)
        {
            return GetTracker(dto.CheckId);
        }

        /// <summary>
        /// Drops both the tree and the tracker for the check, so a later message with the same
        /// check id starts from empty.
        /// </summary>
        private void Cleanup(DisplayBoardMessageDto dto)
        {
            if (_trackers.ContainsKey(dto.CheckId))
            {
                _trackers.Remove(dto.CheckId);
            }
            if (_checkTrees.ContainsKey(dto.CheckId))
            {
                _checkTrees.Remove(dto.CheckId);
            }
        }

        protected override void StartTransaction()
        {
            _debout.WriteFunctionStart("StartTransaction");
            _taxTotalDtoForTransaction = null;
            _debout.WriteFunctionEnd("StartTransaction");
        }

        /// <summary>
        /// Only the check of the last item message is compared, so a transaction that touched
        /// several checks sends commands for that one check only.
        /// </summary>
        protected override void FinishTransaction()
        {
            _debout.WriteFunctionStart("FinishTransaction");
            if (_taxTotalDtoForTransaction != null)
            {
                var cid = _taxTotalDtoForTransaction.CheckId;
                var checkTree = GetCheckTree(cid);
                if(_enableConsolidation)
                {
                    // The consolidated tree is used only for the comparison.
                    checkTree = TreeConsolidator.Consolidate(checkTree);
                }
                var tracker = GetTracker(cid);
                var cmdList = tracker.Compare(checkTree);

                // compare iterrates through the tree and returns a list of commands
                foreach (var command in cmdList)
                {
                    command.Update(_taxTotalDtoForTransaction);
                    // The result of SendCommand is ignored here, so a rejected record is not
                    // retried.
                    SendCommand(command);
                }

                // Trim the deleted entries
                var tree = GetCheckTree(cid);
                tree.Cleanup();
            }
            else
            {
                _debout.Write("No updates for transaction");
            }
            _debout.WriteFunctionEnd("FinishTransaction");
        }

        /// <summary>
        /// Exceptions are logged and rethrown, so BaseConsumer's worker logs them again and moves
        /// on; every handler below follows the same pattern.
        /// </summary>
        protected override void HandleAddItem(int displayId, AddItemDto addItemDto)
        {
            try
            {
                _debout.WriteFunctionStart(LogSeverityLevel.Trace, "HandleAddItem", displayId, addItemDto);

                var checkTree = GetCheckTree(addItemDto);
                checkTree.Add(addItemDto.Entry);
                // The last item message in the transaction wins; FinishTransaction stamps each
                // command with its data.
                _taxTotalDtoForTransaction = addItemDto;
            }
            catch (Exception ex)
            {
                _debout.WriteException("HandleAddItem", ex);
                throw;
            }
            finally
            {
                _debout.WriteFunctionEnd("HandleAddItem");
            }
        }

        protected override void HandleCancelOrder(int displayId, CancelOrderDto cancelOrderDto)
        {
            try
            {
                _debout.WriteFunctionStart(LogSeverityLevel.Trace, "HandleCancelOrder", displayId, cancelOrderDto);

                // BaseConsumer has already closed the open transaction, so pending changes go out
                // before this cancel. State is dropped before sending, so the check is cleared
                // even if the send throws.
                CommandInfo cmd = CommandInfo.CancelCommand();
                Cleanup(cancelOrderDto);
                SendCommand(cmd);
            }
            catch (Exception ex)
            {
                _debout.WriteException("HandleCancelOrder", ex);
                throw;
            }
            finally
            {
                _debout.WriteFunctionEnd("HandleCancelOrder");
            }
        }

        protected override void HandleDeleteItem(int displayId, DeleteItemDto deleteItemDto)
        {
            try
            {
                _debout.WriteFunctionStart(LogSeverityLevel.Trace, "HandleDeleteItem", displayId, deleteItemDto);

                var checkTree = GetCheckTree(deleteItemDto);
                checkTree.Delete(deleteItemDto.Entry);
                _taxTotalDtoForTransaction = deleteItemDto;
            }
            catch (Exception ex)
            {
                _debout.WriteException("HandleDeleteItem", ex);
                throw;
            }
            finally
            {
                _debout.WriteFunctionEnd("HandleDeleteItem");
            }
        }

        protected override void HandleFinishOrder(int displayId, FinishOrderDto finishOrderDto)
        {
            try
            {
                _debout.WriteFunctionStart(LogSeverityLevel.Trace, "HandleFinishOrder", displayId, finishOrderDto);

                // The end command is built from the finish message, and the check's state is
                // dropped before the record is sent.
                var cmdEnd = CommandInfo.EndCommand(finishOrderDto);
                Cleanup(finishOrderDto);
                SendRecord(_formatter.Translate(cmdEnd));
            }
            catch (Exception ex)
            {
                _debout.WriteException("HandleFinishOrder", ex);
                throw;
            }
            finally
            {
                _debout.WriteFunctionEnd("HandleFinishOrder");
            }
        }

        protected override void HandleStartOrder(int displayId, StartOrderDto startOrderDto)
        {
            try
            {
                _debout.WriteFunctionStart(LogSeverityLevel.Trace, "HandleStartOrder", displayId, startOrderDto);

                // Indexer assignment replaces any tree or tracker left over from an earlier order
                // with the same check id.
                _checkTrees[startOrderDto.CheckId] = new CheckTree();
                _trackers[startOrderDto.CheckId] = new TreeTracker();
                CommandInfo cmdStart = CommandInfo.StartCommand();

                // A false result from the derived SendRecord triggers one cancel. If the cancel
                // succeeds, the start is sent once more, and the result of that retry is only
                // logged.
                if (!SendCommand(cmdStart))
                {
                    // cancel the order and then restart
                    _debout.Write("Start order command unsuccessful, attempting to cancel and restart...");
                    CommandInfo cmdCancel = CommandInfo.CancelCommand();

                    if (SendCommand(cmdCancel))
                    {
                        _debout.Write("Cancel was successful, attempting to restart.");
                        var result = SendCommand(cmdStart);

                        _debout.Write("Start order command result: {0}", result);
                    }
                    else
                    {
                        _debout.Write("Cancel was unsuccessful, did not receive expected ACK response.");
                    }
                }
                else
                {
                    _debout.Write("Start order command was successful.");
                }
            }
            catch (Exception ex)
            {
                _debout.WriteException("HandleStartOrder", ex);
                throw;
            }
            finally
            {
                _debout.WriteFunctionEnd("HandleStartOrder");
            }
        }

        protected override void HandleUpdateItem(int displayId, UpdateItemDto updateItemDto)
        {
            try
            {
                _debout.WriteFunctionStart(LogSeverityLevel.Trace, "HandleUpdateItem", displayId, updateItemDto);

                var checkTree = GetCheckTree(updateItemDto);
                checkTree.Modify(updateItemDto.OriginalEntry, updateItemDto.ChangedEntry);
                _taxTotalDtoForTransaction = updateItemDto;
            }
            catch (Exception ex)
            {
                _debout.WriteException("HandleUpdateItem", ex);
                throw;
            }
            finally
            {
                _debout.WriteFunctionEnd("HandleUpdateItem");
            }
        }

        /// <summary>
        /// Converts a CommandInfo to bytes through the formatter and returns whatever the derived
        /// SendRecord reports.
        /// </summary>
        private bool SendCommand(CommandInfo command)
        {
            var record = _formatter.Translate(command);
            return SendRecord(record);
        }

        /// <summary>
        /// Implemented per board type; HandleStartOrder treats false as a failed start.
        /// </summary>
        protected abstract bool SendRecord(byte[] record);
    }
}
