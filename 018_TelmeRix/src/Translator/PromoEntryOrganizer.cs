/*
 * Passes a bundle of display-board messages through, keeping for each check id a list of promo
 * entries and the entries nested under each. Process hands each message to ProcessMessage, which
 * creates or drops a check's list on StartOrder and FinishOrder and sends add, delete and update
 * item messages to handlers that adjust those lists. An upsell add is not passed on; MoveEntries
 * replaces it with update messages plus one add, so the upsell lands first under its promo. The
 * cache lives across calls, so a check's StartOrder must come before its item messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelteBex;
using TelmeRix.Data;

namespace TelmeRix.Translator
{
    public class PromoEntryOrganizer : ITranslatorPostProcess
    {
        private readonly ILogWriter _debout;
        /// <summary>
        /// Keyed by check id; each list keeps promos in the order they were added, and persists
        /// between Process calls until FinishOrder.
        /// </summary>
        private readonly IDictionary<int, IList<PromoAndItems>> _checkPromos = new Dictionary<int, IList<PromoAndItems>>();

        /// <summary>
        /// Pairs a promo entry with the entries under it; the order of Children is the display
        /// order that MoveEntries shifts.
        /// </summary>
        private class PromoAndItems
        {
            public DisplayBoardEntryDto Promo { get; set; }
            public IList<DisplayBoardEntryDto> Children { get { return _children; } }

            private readonly List<DisplayBoardEntryDto> _children = new List<DisplayBoardEntryDto>(); 
        }

        public PromoEntryOrganizer(ILogWriter debout)
        {
            _debout = debout;
        }

        /// <summary>
        /// Handlers run eagerly through AddRange, so any exception they throw is caught here; the
        /// original input is then returned, but cache changes made before the failure stay.
        /// </summary>
        public IList<DisplayBoardTranslator.MessageData> Process(IList<DisplayBoardTranslator.MessageData> input)
        {
            try
            {
                var processMsgList = new List<DisplayBoardTranslator.MessageData>();
                foreach (var message in input)
                {
                    ProcessMessage(message, processMsgList);
                }

                return processMsgList;
            }
            catch (Exception ex)
            {
                _debout.Write(LogSeverityLevel.Error, "Exception occurred while processing message bundle, returning bundle unmodified.");
                _debout.WriteException("Process", ex, "Process", 42);

                return input;
            }
        }

        private void ProcessMessage(DisplayBoardTranslator.MessageData msg, List<DisplayBoardTranslator.MessageData> msgOutput)
        {
            switch (msg.MsgType)
            {
                case DisplayBoardMessages.StartOrder:
                    // Assigning rather than adding replaces any earlier list for the same check
                    // id, discarding its promos.
                    _checkPromos[msg.MsgData.CheckId] = new List<PromoAndItems>();
                    msgOutput.Add(msg);
                    break;
                case DisplayBoardMessages.FinishOrder:
                    // Removing an absent check id just returns false, so a FinishOrder without a
                    // StartOrder passes through quietly.
                    _checkPromos.Remove(msg.MsgData.CheckId);
                    msgOutput.Add(msg);
                    break;
                case DisplayBoardMessages.AddItem:
                    msgOutput.AddRange(HandleAddItemMessage(msg));
                    break;
                case DisplayBoardMessages.DeleteItem:
                    msgOutput.AddRange(HandleDeleteItemMessage(msg));
                    break;
                case DisplayBoardMessages.UpdateItem:
                    msgOutput.AddRange(HandleUpdateItemMessage(msg));
                    break;
                default:
                    msgOutput.Add(msg);
                    break;
            }
        }

        private IEnumerable<DisplayBoardTranslator.MessageData> HandleUpdateItemMessage(DisplayBoardTranslator.MessageData msg)
        {
            var updateDto = msg.MsgData as UpdateItemDto;
            var origEntry = updateDto.OriginalEntry;
            var changedEntry = updateDto.ChangedEntry;

            // Four transitions are handled: promo to promo, promo to regular, regular to promo,
            // and changes to a promo child's parent.
            if (origEntry.Id.Source == EntrySource.Promo)
            {
                if (changedEntry.Id.Source == EntrySource.Promo)
                {
                    // Promo changed to another promo
                    var promoInfo = FindPromoInfo(updateDto, origEntry);
                    // The cached record keeps its children, which are repointed to the new entry
                    // so later Equals lookups on child.Parent find this record.
                    promoInfo.Promo = changedEntry;

                    // Need to update parents
                    foreach (var promoChild in promoInfo.Children)
                    {
                        promoChild.Parent = changedEntry;
                    }
                }
                else
                {
                    // Promo changed to regular
                    RemovePromoInfo(updateDto, origEntry);
                }
            }
            else
            {
                if (changedEntry.Id.Source == EntrySource.Promo)
                {
                    // Regular changed to promo
                    AddPromoInfo(updateDto, changedEntry);
                }
                else if (origEntry.Parent != null && origEntry.Parent.Id.Source == EntrySource.Promo)
                {
                    if (changedEntry.Parent != null && changedEntry.Parent.Id.Source == EntrySource.Promo)
                    {
                        // Regular changed to, or stayed as promotion child
                        var promoInfo = FindPromoInfo(updateDto, changedEntry.Parent);
                        // Remove and Add use Equals; the changed entry is appended at the end, not
                        // put back at its old index.
                        promoInfo.Children.Remove(origEntry);
                        promoInfo.Children.Add(changedEntry);
                    }
                    else
                    {
                        // Was child of promo, no longer
                        var promoInfo = FindPromoInfo(updateDto, origEntry.Parent);
                        promoInfo.Children.Remove(origEntry);
                    }
                }
            }

            // Update messages always go out unchanged; only the cache is adjusted.
            yield return msg;
        }

        private IEnumerable<DisplayBoardTranslator.MessageData> HandleDeleteItemMessage(DisplayBoardTranslator.MessageData msg)
        {
            var deleteDto = msg.MsgData as DeleteItemDto;
            var entry = deleteDto.Entry;

            if (entry.Id.Source == EntrySource.Promo)
            {
                RemovePromoInfo(deleteDto, entry);
            }
            else if (entry.Parent != null && entry.Parent.Id.Source == EntrySource.Promo)
            {
                // FindPromoInfo never returns null, so Remove is safe even if the promo was never
                // cached.
                var promoInfo = FindPromoInfo(deleteDto, entry.Parent);
                promoInfo.Children.Remove(entry);
            }

            yield return msg;
        }

        private void RemovePromoInfo(DisplayBoardMessageDto msgDto, DisplayBoardEntryDto entry)
        {
            // The indexer throws KeyNotFoundException when the check had no StartOrder; Process
            // catches it. A promo not found is ignored.
            var promoAndItems = _checkPromos[msgDto.CheckId].FirstOrDefault(x => x.Promo.Equals(entry));

            if (promoAndItems != null)
            {
                _checkPromos[msgDto.CheckId].Remove(promoAndItems);
            }
        }

        private IEnumerable<DisplayBoardTranslator.MessageData> HandleAddItemMessage(DisplayBoardTranslator.MessageData msg)
        {
            var addDto = msg.MsgData as AddItemDto;
            var entry = addDto.Entry;

            // A top-level promo opens a new record; nested promos fall through to the later cases.
            if (entry.Id.Source == EntrySource.Promo && entry.Parent == null)
            {
                AddPromoInfo(addDto, entry);
                yield return msg;
                yield break;
            }

            // Only entries with the default source directly under a promo are recorded as its
            // children, appended in arrival order.
            if (entry.Id.Source == default(EntrySource) && entry.Parent != null && entry.Parent.Id.Source == EntrySource.Promo)
            {
                var promoInfo = FindPromoInfo(addDto, entry.Parent);
                promoInfo.Children.Add(entry);
                yield return msg;
                yield break;
            }

            // The upsell is put first under its promo and the original add is not emitted; the
            // messages from MoveEntries take its place.
            if (entry.Id.Source == EntrySource.Upsell)
            {
                var promoInfo = FindPromoInfo(addDto, entry.Parent);
                promoInfo.Children.Insert(0, entry);
                foreach (var moveMsg in MoveEntries(promoInfo, addDto, 0))
                {
                    yield return moveMsg;
                }
                yield break;
            }

            yield return msg;
        }

        /// <summary>
        /// Shifts each child's row down by one. Example: children [U, A, B] with U just inserted at
        /// 0 give update A to U, update B to A, then add B. With only U present the loop does not
        /// run and only add U is produced.
        /// </summary>
        private static IEnumerable<DisplayBoardTranslator.MessageData> MoveEntries(PromoAndItems promoAndItems, AddItemDto addDto, int startIdx)
        {
            for (var i = startIdx; i < promoAndItems.Children.Count - 1; ++i)
            {
                var updateDto = new UpdateItemDto();
                updateDto.OriginalEntry = promoAndItems.Children[i + 1];
                updateDto.ChangedEntry = promoAndItems.Children[i];
                updateDto.CheckId = addDto.CheckId;
                updateDto.TermId = addDto.TermId;
                // Totals are copied from the triggering add so every generated message carries the
                // same check figures.
                updateDto.Subtotal = addDto.Subtotal;
                updateDto.Tax = addDto.Tax;
                updateDto.Total = addDto.Total;
                var updateMsg = new DisplayBoardTranslator.MessageData {MsgData = updateDto, MsgType = DisplayBoardMessages.UpdateItem};

                yield return updateMsg;
            }

            // The last child has no existing row left after the shift, so it is sent as a fresh
            // add.
            var lastAddDto = new AddItemDto();
            lastAddDto.CheckId = addDto.CheckId;
            lastAddDto.TermId = addDto.TermId;
            lastAddDto.Subtotal = addDto.Subtotal;
            lastAddDto.Tax = addDto.Tax;
            lastAddDto.Total = addDto.Total;
            lastAddDto.Entry = promoAndItems.Children.Last();
            var lastAddMsg = new DisplayBoardTranslator.MessageData { MsgData = lastAddDto, MsgType = DisplayBoardMessages.AddItem };

            yield return lastAddMsg;
        }

        private void AddPromoInfo(DisplayBoardMessageDto msgDto, DisplayBoardEntryDto entry)
        {
            _checkPromos[msgDto.CheckId].Add(new PromoAndItems {Promo = entry});
        }

        /// <summary>
        /// Always returns a record; a missing promo is logged and a new empty record is cached for
        /// it, so later messages find it.
        /// </summary>
        private PromoAndItems FindPromoInfo(DisplayBoardMessageDto msgDto, DisplayBoardEntryDto promoEntry)
        {
            var promoDto = _checkPromos[msgDto.CheckId].FirstOrDefault(x => x.Promo.Equals(promoEntry));

            if (promoDto == null)
            {
                _debout.Write(LogSeverityLevel.Error, "Did not find promo {0} in cache, this should not happen.", promoEntry);
                promoDto = new PromoAndItems {Promo = promoEntry};
                _checkPromos[msgDto.CheckId].Add(promoDto);
            }
            return promoDto;
        }
    }
}
