/*
 * Keeps, per check id, the messages needed to redraw that check on another board, in compacted
 * form. StartOrder opens a fresh list and AddItem appends to it. UpdateItem rewrites the matching
 * add, and the adds of its children, in place, while DeleteItem removes the matching add.
 * FinishOrder or CancelOrder drops the check. The lists therefore hold only start and add
 * messages, so replaying one in order rebuilds the current order. DisplayBoardRouter feeds it
 * every incoming message and reads it through HasCheckStarted and GetMessagesForCheck.
 */
using System.Collections.Generic;
using System.Linq;
using TelteBex;
using TelmeRix.Data;

namespace TelmeRix.Router
{
    public class MessageCache
    {
        private readonly ILogWriter _debout;
        /// <summary>
        /// Keyed by check id; list order is the order in which items were added, and replay follows
        /// it.
        /// </summary>
        private readonly Dictionary<int, List<DisplayBoardMessageEventArgs>> _checkMessages = new Dictionary<int, List<DisplayBoardMessageEventArgs>>();

        public MessageCache(ILogWriter debout)
        {
            _debout = debout;
        }

        public void AddMessage(DisplayBoardMessageEventArgs args)
        {
            // Types not listed here, such as RerouteBoard, are not cached.
            switch (args.MessageType)
            {
                case DisplayBoardMessages.StartOrder:
                    HandleStart(args);
                    break;
                case DisplayBoardMessages.AddItem:
                    HandleAdd(args);
                    break;
                case DisplayBoardMessages.UpdateItem:
                    HandleUpdate(args);
                    break;
                case DisplayBoardMessages.DeleteItem:
                    HandleDelete(args);
                    break;
                case DisplayBoardMessages.CancelOrder:
                case DisplayBoardMessages.FinishOrder:
                    HandleComplete(args);
                    break;
            }
        }

        private void HandleStart(DisplayBoardMessageEventArgs args)
        {
            // A repeated start for the same check discards everything already cached for it.
            _checkMessages[args.MessageDto.CheckId] = new List<DisplayBoardMessageEventArgs> {args};
        }

        private void HandleComplete(DisplayBoardMessageEventArgs args)
        {
            // A finish or cancel for a check with no cached start is logged and ignored.
            if (!_checkMessages.ContainsKey(args.MessageDto.CheckId))
            {
                _debout.Write(LogSeverityLevel.Debug, "Unexpected finish message for check {0} before check was started.", args.MessageDto.CheckId);
                return;
            }

            _checkMessages.Remove(args.MessageDto.CheckId);
        }

        private void HandleAdd(DisplayBoardMessageEventArgs args)
        {
            // An add that arrives before its check's start is logged and dropped.
            if (!_checkMessages.ContainsKey(args.MessageDto.CheckId))
            {
                _debout.Write(LogSeverityLevel.Debug, "Unexpected add message for check {0} before check was started.", args.MessageDto.CheckId);
                return;
            }

            _checkMessages[args.MessageDto.CheckId].Add(args);
        }

        private void HandleUpdate(DisplayBoardMessageEventArgs args)
        {
            var checkId = args.MessageDto.CheckId;
            var updateDto = args.MessageDto as UpdateItemDto;
            if (updateDto == null)
            {
                _debout.Write(LogSeverityLevel.Error, "Could not get data object for Delete message");
                return;
            }


            if (!_checkMessages.ContainsKey(checkId))
            {
                _debout.Write(LogSeverityLevel.Debug, "Unexpected update message for check {0} before check was started.", checkId);
                return;
            }

            // Matches the first cached add whose entry id equals the update's original entry id.
            var addMessage = _checkMessages[checkId].FirstOrDefault(x => {
                if(x.MessageType == DisplayBoardMessages.AddItem)
                {
                    var addData = x.MessageDto as AddItemDto;
                    if(addData != null)
                    {
                        return addData.Entry.Id.Equals(updateDto.OriginalEntry.Id);
                    }
                }
                return false;
            });

            if (addMessage != null)
            {
                var item = addMessage.MessageDto as AddItemDto;
                if(item == null)
                {
                    _debout.Write(LogSeverityLevel.Error, "Could not get data object for Add message", updateDto.OriginalEntry.Id);
                    return;
                }
                // The replacement goes back at the same index so the item keeps its place in the
                // replay; for example, updating A in [start, add A, add B] gives [start, add A',
                // add B].
                var addIdx = _checkMessages[checkId].IndexOf(addMessage);

                _checkMessages[checkId].Remove(addMessage);
                // The replacement carries the changed entry and the check totals taken from the
                // update.
                _checkMessages[checkId].Insert(addIdx, new DisplayBoardMessageEventArgs(DisplayBoardMessages.AddItem,
                                                                                        new AddItemDto
                                                                                            {
                                                                                                CheckId
                                                                                                    = checkId,
                                                                                                Entry = updateDto.ChangedEntry,
                                                                                                Subtotal = updateDto.Subtotal,
                                                                                                Tax = updateDto.Tax,
                                                                                                Total = updateDto.Total,
                                                                                                TermId = updateDto.TermId
                                                                                            }));

                UpdateChildren(checkId, updateDto);
            }
            else
            {
                _debout.Write(LogSeverityLevel.Error, "Could not find add item corresponding to Update of {0}", updateDto.OriginalEntry.Id);
            }
        }

        /// <summary>
        /// Rewrites every cached add whose entry's parent id equals the updated entry's original
        /// id, pointing it at the changed parent and copying the update's totals. Indexes are
        /// captured with ToList before the loop, and each child is replaced at the same index, so
        /// the list length and the saved indexes stay valid.
        /// </summary>
        private void UpdateChildren(int checkId, UpdateItemDto updateDto)
        {
            var originalParentEntry = updateDto.OriginalEntry;
            var newParentEntry = updateDto.ChangedEntry;
            // Messages that are not adds get a null Parent and are filtered out.
            var addChildrenMessages = _checkMessages[checkId].Select((msg, idx) => new {Index = idx, Data = msg, Parent = ( msg.MessageDto as AddItemDto)?.Entry.Parent })
                                                             .Where(x => x != null && x.Parent != null && x.Parent.Id.Equals(originalParentEntry.Id)).ToList();

            foreach (var childUpdate in addChildrenMessages)
            {
                var addChild = childUpdate.Data.MessageDto as AddItemDto;
                var newChild = new DisplayBoardMessageEventArgs(DisplayBoardMessages.AddItem,
                                                                new AddItemDto
                                                                    {
                                                                        TermId = updateDto.TermId,
                                                                        CheckId = updateDto.CheckId,
                                                                        Subtotal = updateDto.Subtotal,
                                                                        Tax = updateDto.Tax,
                                                                        Total = updateDto.Total,
                                                                        Entry = new DisplayBoardEntryDto
                                                                        {
                                                                            Id = addChild.Entry.Id,
                                                                            Name = addChild.Entry.Name,
                                                                            Price = addChild.Entry.Price,
                                                                            Parent = newParentEntry,
                                                                        }
                                                                    });

                _checkMessages[checkId].RemoveAt(childUpdate.Index);
                _checkMessages[checkId].Insert(childUpdate.Index, newChild);
            }
        }

        private void HandleDelete(DisplayBoardMessageEventArgs args)
        {
            var checkId = args.MessageDto.CheckId;
            var deleteDto = args.MessageDto as DeleteItemDto;
            if (deleteDto == null)
            {
                _debout.Write(LogSeverityLevel.Error, "Could not get data object for Delete message");
                return;
            }

            if (!_checkMessages.ContainsKey(checkId))
            {
                _debout.Write(LogSeverityLevel.Debug, "Unexpected delete message for check {0} before check was started.", checkId);
                return;
            }

            // Only the first add with the deleted entry's id is removed.
            var addMessage = _checkMessages[checkId].FirstOrDefault(x => {
                if(x.MessageType == DisplayBoardMessages.AddItem)
                {
                    var addData = x.MessageDto as AddItemDto;
                    if(addData != null)
                    {
                        return addData.Entry.Id.Equals(deleteDto.Entry.Id);
                    }
                }
                return false;
            });

            if (addMessage == null)
            {
                _debout.Write(LogSeverityLevel.Error, "Could not find add item corresponding to Delete of {0}", deleteDto.Entry.Id);
                return;
            }

            _checkMessages[checkId].Remove(addMessage);
        }

        /// <summary>
        /// Returns the cached list itself rather than a copy, so nothing may be added to the cache
        /// for this check while a caller enumerates it. An unknown check yields an empty sequence.
        /// </summary>
        public IEnumerable<DisplayBoardMessageEventArgs> GetMessagesForCheck(int checkId)
        {
            if (!_checkMessages.ContainsKey(checkId))
            {
                _debout.Write(LogSeverityLevel.Error, "Unable to get check messages for check {0}", checkId);
                return Enumerable.Empty<DisplayBoardMessageEventArgs>();
            }

            return _checkMessages[checkId];
        }

        /// <summary>
        /// True from a check's start until its finish or cancel removes it.
        /// </summary>
        public bool HasCheckStarted(int checkId)
        {
            return _checkMessages.ContainsKey(checkId) && _checkMessages[checkId].Count > 0;
        }
    }
}
