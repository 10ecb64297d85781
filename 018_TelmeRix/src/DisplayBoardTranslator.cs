/*
 * Turns activity events from the point-of-sale host for one terminal into display board messages
 * (start, add, update, delete, finish, cancel, reroute). Item, comp, promo and close events go
 * through the wrapper that the debouncer builds around CheckUpdated. CheckUpdated queries the live
 * check, diffs it against the last stored snapshot, and lets the check's state decide which
 * messages to build. The messages then pass through the post-processors in order and are raised to
 * every subscriber. Only after that are the snapshot in _checks and the state in CheckStateMonitor
 * replaced, so each diff is always against what was last published.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Aloha;
using TelteBex;
using AtgConnect;
using TelmeRix.Data;
using TelmeRix.Translator;
using TelmeRix.Translator.Utils;
using SybeDorAlohaActivityReceiver;

namespace TelmeRix
{
    /// <summary>
    /// One instance serves one terminal, the one resolved from termId in the constructor; events
    /// carrying another terminal id are dropped in CheckUpdated.
    /// </summary>
    public class DisplayBoardTranslator : IDisplayBoardMessageSource
    {
        /// <summary>
        /// Lifecycle of a check as this translator sees it. NotStarted moves to Started or
        /// Finished, Started can fall back to NotStarted on cancel, and Finished never moves again.
        /// </summary>
        private enum CheckState
        {
            CheckNotStarted,
            CheckStarted,
            CheckFinished
        }

        /// <summary>
        /// Format string for every Subtotal, Tax and Total sent out. It stays "F2" unless the ini
        /// enables special currency, e.g. CurrencyDigits 3 gives "F3", so 12.5 prints as "12.500".
        /// </summary>
        private string _currencyFormatter = "F2";
        private readonly SybeDorAlohaActivityPluginHost _host;
        private readonly ILogWriter _debout;
        private readonly ITerminalOps _termOps;
        /// <summary>
        /// Last check snapshot published for each check id. GetCheck returns null for an id that
        /// was never stored.
        /// </summary>
        private readonly Dictionary<int, CheckDto> _checks = new Dictionary<int, CheckDto>();
        private readonly CheckEntryExtractor _entryExtractor;
        /// <summary>
        /// Callback with (termId, checkId) that every host check event is forwarded to; it ends in
        /// CheckUpdated.
        /// </summary>
        private readonly Action<int, int> _updateFunc;
        /// <summary>
        /// Starts as a no-op delegate so RaiseEvent can call GetInvocationList before anyone
        /// subscribes.
        /// </summary>
        private DisplayBoardMessageDelegate _displayBoardMessage = (sender, eventArgs) => { };
        private readonly CheckStateMonitor _checkStates;
        /// <summary>
        /// Applied in array order by CheckUpdated; each processor receives the list returned by the
        /// previous one.
        /// </summary>
        private readonly ITranslatorPostProcess[] _postProcessors;

        public event DisplayBoardMessageDelegate DisplayBoardMessage
        {
            // Lock-free subscribe. Combining delegates builds a new instance, and CompareExchange
            // installs it only if the field still holds the value read. If another thread swapped
            // it first, the returned value is used as the new base and the loop retries.
            add
            {
                var priorHandler = _displayBoardMessage;
                DisplayBoardMessageDelegate currentHandler;

                do
                {
                    currentHandler = priorHandler;
                    var newHandler = currentHandler + value;
                    priorHandler = Interlocked.CompareExchange(
                        ref _displayBoardMessage, newHandler, currentHandler);
                }
                while (!ReferenceEquals(priorHandler, currentHandler));
            }
            // Same compare-and-swap retry as add, removing the handler from the current delegate
            // instead of combining it.
            remove
            {
                var priorHandler = _displayBoardMessage;
                DisplayBoardMessageDelegate currentHandler;

                do
                {
                    currentHandler = priorHandler;
                    var newHandler = currentHandler - value;
                    priorHandler = Interlocked.CompareExchange(
                        ref _displayBoardMessage, newHandler, currentHandler);
                }
                while (!ReferenceEquals(priorHandler, currentHandler));
            }
        }

        /// <summary>
        /// The constructor subscribes to host events at its end, so everything the handlers use
        /// (terminal ops, state monitor, extractor, debounced callback, post-processors) is built
        /// first.
        /// </summary>
        public DisplayBoardTranslator(
            SybeDorAlohaActivityPluginHost host,
            ILogWriter deb,
            IAlohaEntities entities,
            int termId,
            Debouncer debouncer,
            bool useLongNames = false)
        {
            _host = host;
            _debout = deb;

            _termOps = entities.FindTerminalOps(termId);
            // A failure reading the ini settings is only logged, and the default "F2" formatter
            // stays in effect.
            try
            {
                var value = AtgSettings.Instance.AlohaIniSettings.GetBoolValue("UseSpecialCurrency", false);
                var digits = AtgSettings.Instance.AlohaIniSettings.GetIntValue("CurrencyDigits", 2);
                // CurrencyDigits only matters when UseSpecialCurrency is true; otherwise its value
                // is ignored.
                if (value)
                {
                    _currencyFormatter = string.Format("F{0}", digits);
                    _debout.Write(
                        "DisplayBoardTranslator: found to be using Special Currency with CurrencyDigits of {0}",
                        digits);
                }
            }
            catch (Exception e)
            {
                _debout.Write(
                    "DisplayBoardTranslator: caught exception when trying to get SpecialCurrency and CurrencyDigits from Aloha.ini. Exception: {0}",
                    e.Message);
            }

            _checkStates = new CheckStateMonitor(_termOps,_debout);

            _entryExtractor = new CheckEntryExtractor(entities, deb, useLongNames);

            
            // Host events call _updateFunc rather than CheckUpdated directly, so the debouncer
            // sits between them.
            _updateFunc = debouncer.Debounce(CheckUpdated);

            // MessageAggregator runs before PromoEntryOrganizer because of the order of this
            // array.
            _postProcessors = new ITranslatorPostProcess[]
            {
                new MessageAggregator(_debout.ProvidePrefixWriter("Process")),
                new PromoEntryOrganizer(_debout.ProvidePrefixWriter("PromoOrganizer"))
            };

            SetupEventHandlers();
            _debout.Write("Translator for term {0} constructed.", termId);
        }

        /// <summary>
        /// Every check-changing event below reduces to (termId, checkId) and goes to the same
        /// callback, since CheckUpdated recomputes the whole check each time instead of using the
        /// event's details.
        /// </summary>
        private void SetupEventHandlers()
        {
            _host.AddItemEvent += (termId, employeeId, queueId, tableId, checkId, entryId) =>
            {
                _updateFunc(termId, checkId);
            };

            _host.ApplyCompEvent += (termId, managerId, employeeId, queueId, tableId, checkId, typeId, compId) =>
            {
                _updateFunc(termId, checkId);
            };

            _host.ApplyPromoEvent += (termId, managerId, employeeId, queueId, tableId, checkId, promotionId, promoId) =>
            {
                _updateFunc(termId, checkId);
            };

            _host.ModifyItemEvent += (termId, employeeId, queueId, tableId, checkId, entryId) =>
            {
                _updateFunc(termId, checkId);
            };

            _host.PostDeleteCompEvent += (termId, managerId, employeeId, queueId, tableId, checkId, typeId, compId) =>
            {
                _updateFunc(termId, checkId);
            };

            _host.PostDeleteItemsEvent += (termId, managerId, employeeId, queueId, tableId, checkId, reasonId) =>
            {
                _updateFunc(termId, checkId);
            };

            _host.PostDeletePromoEvent += (termId, managerId, employeeId, queueId, tableId, checkId, promotionId, promoId) =>
            {
                _updateFunc(termId, checkId);
            };

            _host.UpdateItemsEvent += (termId, employeeId, queueId, tableId, checkId) =>
            {
                _updateFunc(termId, checkId);
            };

            _host.OrderItemsEvent += (termId, employeeId, queueId, tableId, checkId, modeId) =>
            {
                _updateFunc(termId, checkId);
            };

            _host.CloseCheckEvent += (termId, employeeId, queueId, tableId, checkId) =>
            {
                _updateFunc(termId, checkId);
            };

            _host.SetQuickComboLevelEvent +=
                (termId, employeeId, queueId, tableId, checkId, promotionId, promoId, level, context) =>
                {
                    _updateFunc(termId, checkId);
                };

            _host.ChangeItemSizeEvent += (termId, employeeId, queueId, tableId, checkId, entryId) =>
                {
                    _updateFunc(termId, checkId);
                };

            // Reroute does not go through the debounced callback; Rerouted raises its message
            // immediately.
            _host.RerouteDisplayBoardEvent += Rerouted;
        }

        /// <summary>
        /// Builds a RerouteBoard message from the host arguments. currentOrderOnly counts as true
        /// only when it equals 1; 0 or 2 both give false.
        /// </summary>
        private void Rerouted(
            int termId,
            int employeeId,
            int queueId,
            int tableId,
            int checkId,
            int displayBoardId,
            int controllingTerminalId,
            int defaultOrderModeOverrideId,
            int currentOrderOnly)
        {
            var message = new RerouteDisplayBoardDto
            {
                CheckId = checkId,
                CurrentOrderOnly = currentOrderOnly == 1,
                DisplayBoardId = displayBoardId,
                TermId = termId
            };

            RaiseEvent(DisplayBoardMessages.RerouteBoard, message);
        }

        /// <summary>
        /// Fetches the current check, works out the messages for the difference from the stored
        /// snapshot, publishes them, then saves the new snapshot and state. Any exception is logged
        /// and leaves both stores unchanged, so the next event diffs against the older snapshot.
        /// </summary>
        private void CheckUpdated(int termId, int checkId)
        {
            _debout.WriteFunctionStart("CheckUpdated", checkId);
            try
            {
                if (checkId == 0)
                {
                    // This sometimes happens when closing a check.  Aloha blows things away before they announce close check.  Should be harmless.
                    return;
                }

                // The host raises events for all terminals; only this translator's terminal is
                // processed.
                if (termId != _termOps.Id)
                {
                    _debout.Write("Translator is ignoring events for terminal {0}", termId);
                    return;
                }

                // If the check was cancelled thn the old check is the data we want to publish for the event.

                var oldCheck = GetCheck(checkId);

                // Aloha typically doesn't immediately update the check in the terminal after these events.  We need to force the update because our entry extractor depends on
                // the in memory terminal data to be updated. lots of hacking, yea!

                CheckDto newCheck;
                // The query asks for entries with children, comps with their entries and type, and
                // promos with entries, type and upsell, which is the data the entry extractor
                // reads.
                try
                {
                    ICheckOps checkOps;
                    _termOps.GetCheckOps(checkId, out checkOps);
                    newCheck =
                        checkOps.Query(
                            "[.entries[.children], .comps[.entries, .effective_comp_type], .promos[.entries, .promo_type, .effective_upsell]]");
                }
                catch (Exception)
                {
                    // When the check can't be read, an empty check with an empty entry list stands
                    // in. For a started check this leads to a CancelOrder in GetMessages.
                    _debout.Write("Could not find new check data for ID {0}", checkId);
                    newCheck = new CheckDto();
                    if (newCheck.Entries == null)
                    {
                        newCheck.Entries = new List<EntryDto>();
                    }
                }

                LogNewCheckData(newCheck);

                if (newCheck == null)
                {
                    // This really shouldn't happen.
                    _debout.Write(LogSeverityLevel.Info, "Could not get check {0} from Terminal", checkId);
                    return;
                }

                CheckState newState;

                // GetMessages returns lazy iterators, and ToList runs them here, before the
                // post-processors and before newState is stored.
                IList<MessageData> messages = GetMessages(oldCheck, newCheck, GetState(checkId), out newState).ToList();

                messages = _postProcessors.Aggregate(messages, (current, processor) => processor.Process(current));

                _debout.Write("Found {0} messages for check update", messages.Count);
                foreach (var message in messages)
                {
                    RaiseEvent(message.MsgType, message.MsgData);
                }

                // The snapshot and state are written after raising, so a handler sees the messages
                // before the stored data moves forward; handler exceptions are caught in
                // RaiseEvent and don't prevent this.
                _checks[checkId] = newCheck;
                _checkStates.SetState(checkId, newState);
            }
            catch (Exception ex)
            {
                _debout.WriteException(
                    "CheckUpdated",
                    ex);
            }
            finally
            {
                _debout.WriteFunctionEnd("CheckUpdated");
            }
        }

        /// <summary>
        /// Writes the check serialized to bytes and Base64-encoded, under the "Check" log category.
        /// </summary>
        private void LogNewCheckData(CheckDto newCheck)
        {
            var checkData = Convert.ToBase64String(CheckDto.SerializeToBytes(newCheck));
            _debout.WriteCustom("Check", "Processing check data:\n{0}", checkData);
        }

        /// <summary>
        /// Each subscriber is called separately with its own event args, so one throwing handler is
        /// logged and the rest still run. The invocation list is read once, so handlers added
        /// during the loop are not called for this message.
        /// </summary>
        private void RaiseEvent(DisplayBoardMessages msgType, DisplayBoardMessageDto msgData)
        {
            // WARNING, I need by value semantics here, so I put an explicit call to invoke.  C# delegates always have reference semantics minus special cases like this.  Sigh.  By default
            // anonymous delegates are not thread safe.
            var invocationList = _displayBoardMessage.GetInvocationList();

            foreach (var del in invocationList)
            {
                var handler = (DisplayBoardMessageDelegate)(del);

                try
                {
                    handler(this, new DisplayBoardMessageEventArgs(msgType, msgData));
                }
                catch (Exception ex)
                {
                    _debout.WriteException("CheckUpdated.RaiseEvents", ex);
                }
            }
        }

        private CheckState GetState(int checkId)
        {
            return _checkStates.GetState(checkId);
        }

        private CheckDto GetCheck(int checkId)
        {
            return _checks.ContainsKey(checkId) ? _checks[checkId] : null;
        }

        /// <summary>
        /// Pairs a message type with its payload; CheckUpdated raises one event per instance.
        /// </summary>
        public class MessageData
        {
            public DisplayBoardMessages MsgType;
            public DisplayBoardMessageDto MsgData;
        }

        /// <summary>
        /// Chooses messages from the previous state and the new check. For example, NotStarted with
        /// three entries all sent to the kitchen yields StartOrder, three AddItems and FinishOrder,
        /// with newState Finished. If any entry is unsent, it yields StartOrder and the AddItems,
        /// with newState Started.
        /// </summary>
        private IEnumerable<MessageData> GetMessages(CheckDto oldCheck, CheckDto newCheck, CheckState oldState, out CheckState newState)
        {
            switch (oldState)
            {
                // The check hasn't been created yet, waiting for the first item to get ringed in.
                case CheckState.CheckNotStarted:
                    // This is here to catch situations where the terminal is re-routed.
                    if (newCheck.Entries.Count > 0)
                    {
                        // Reached when the first update already shows every item sent, e.g. after
                        // a reroute, so the order is started and finished in one batch.
                        if (newCheck.Entries.TrueForAll(x => x.IsSentToKitchen))
                        {
                            newState = CheckState.CheckFinished;
                            return GetNewCheckMessages(newCheck)
                                .Concat(
                                    new[]
                                    {
                                        new MessageData
                                        {
                                            MsgType = DisplayBoardMessages.FinishOrder,
                                            MsgData = new FinishOrderDto
                                            {
                                                CheckId = (int)newCheck.Id,
                                                TermId = _termOps.Id,
                                                // Check.Subtotal and other aloha figures are stored as decimal but used to bounce out. We account for the situations where they use the Special/Underbar Currency so Total will match C11 and Pay at Pump. 
                                                Subtotal = newCheck.Subtotal.ToString(_currencyFormatter),
                                                Tax = newCheck.Tax.ToString(_currencyFormatter),
                                                Total = newCheck.Total.ToString(_currencyFormatter)
                                            }
                                        }
                                    });
                        }
                        else
                        {
                            newState = CheckState.CheckStarted;
                            return GetNewCheckMessages(newCheck);
                        }
                    }
                    else
                    {
                        // A check with no entries yet produces nothing and stays NotStarted,
                        // waiting for its first item.
                        newState = CheckState.CheckNotStarted;
                        return Enumerable.Empty<MessageData>();
                    }

                // The check has been created and we're waiting for orders to be sent to the back.
                case CheckState.CheckStarted:
                    // TrueForAll is true on an empty list, so the Count check keeps an emptied
                    // check from being marked finished; it goes to the cancel branch instead.
                    if (newCheck.Entries.TrueForAll(x => x.IsSentToKitchen) && newCheck.Entries.Count > 0)
                    {
                        newState = CheckState.CheckFinished;
                        // Oldcheck's id labels the diff messages while FinishOrder uses newCheck's
                        // id. Both lists are materialized because GetChangedCheckMessages scans
                        // them more than once.
                        return GetChangedCheckMessages(
                            newCheck,
                            _entryExtractor.GetAllEntries(oldCheck).ToList(),
                            _entryExtractor.GetAllEntries(newCheck).ToList(), (int)oldCheck.Id)
                            .Concat(
                                new[]
                                {
                                    new MessageData
                                    {
                                        MsgType = DisplayBoardMessages.FinishOrder,
                                        MsgData = new FinishOrderDto
                                        {
                                            CheckId = (int)newCheck.Id,
                                            Subtotal = newCheck.Subtotal.ToString(_currencyFormatter),
                                            Tax = newCheck.Tax.ToString(_currencyFormatter),
                                            Total = newCheck.Total.ToString(_currencyFormatter),
                                            // Check.Subtotal and other aloha figures are stored as decimal but used to bounce out. We account for the situations where they use the Special/Underbar Currency so Total will match C11 and Pay at Pump. 
                                            TermId = _termOps.Id,
                                        }
                                    }
                                });
                    }
                    else if (newCheck.Entries.Count == 0)
                    {
                        // All entries gone means the order was cancelled. The state goes back to
                        // NotStarted, so a later first item restarts the order with StartOrder.
                        newState = CheckState.CheckNotStarted;
                        return new[]
                        {
                            new MessageData
                            {
                                MsgType = DisplayBoardMessages.CancelOrder,
                                MsgData = new CancelOrderDto
                                {
                                    CheckId = (int)oldCheck.Id,
                                    TermId = _termOps.Id
                                }
                            }
                        }; ;
                    }
                    else
                    {
                        // Still open with items: only the differences are sent as DeleteItem,
                        // UpdateItem and AddItem messages.
                        newState = CheckState.CheckStarted;

                        var oldCheckEntries = _entryExtractor.GetAllEntries(oldCheck);
                        var newCheckEntries = _entryExtractor.GetAllEntries(newCheck);
                        return GetChangedCheckMessages(newCheck, oldCheckEntries, newCheckEntries, (int)oldCheck.Id);
                    }
                // The check is closed already.
                case CheckState.CheckFinished:
                    // A finished check publishes nothing further, whatever changes on it.
                    newState = CheckState.CheckFinished;
                    return Enumerable.Empty<MessageData>();
                default:
                    throw new ArgumentOutOfRangeException("oldState");
            }
        }

        /// <summary>
        /// Emits DeleteItems first, then UpdateItems, then AddItems, each with the new check's
        /// totals. Example: old {1 "Fries" 2.00}, new {1 "Fries" 3.00, 2 "Soda"} gives UpdateItem
        /// for 1 and AddItem for 2 and no delete, since entry 1 keeps its identity.
        /// </summary>
        private IEnumerable<MessageData> GetChangedCheckMessages(
            CheckDto newCheck,
            IList<DisplayBoardEntryDto> oldCheckEntries,
            IList<DisplayBoardEntryDto> newCheckEntries, int checkId)
        {
            // An old entry is deleted when no new entry has the same id and the same parent chain
            // under CompareEntries.
            var deletedEntries = oldCheckEntries.Where(x => !newCheckEntries.Any(y => CompareEntries(x, y))).ToList();

            _debout.Write("Found {0} deleted entries", deletedEntries.Count);
            foreach (var entry in deletedEntries)
            {
                yield return new MessageData
                {
                    MsgType = DisplayBoardMessages.DeleteItem,
                    MsgData = new DeleteItemDto
                    {
                        CheckId = checkId,
                        TermId = _termOps.Id,
                        Entry = entry,
                        Subtotal = newCheck.Subtotal.ToString(_currencyFormatter),
                        Tax = newCheck.Tax.ToString(_currencyFormatter),
                        Total = newCheck.Total.ToString(_currencyFormatter)
                    }
                };
            }

            var changed = GetChangedEntries(oldCheckEntries, newCheckEntries).ToList();

            _debout.Write("Found {0} changed entries", changed.Count);

            foreach (var change in changed)
            {
                yield return new MessageData
                {
                    MsgType = DisplayBoardMessages.UpdateItem,
                    MsgData = new UpdateItemDto
                    {
                        CheckId = checkId,
                        TermId = _termOps.Id,
                        ChangedEntry = change,
                        OriginalEntry = oldCheckEntries.First(x => x.Id.Equals(change.Id)),
                        Subtotal = newCheck.Subtotal.ToString(_currencyFormatter),
                        Tax = newCheck.Tax.ToString(_currencyFormatter),
                        Total = newCheck.Total.ToString(_currencyFormatter)
                    }
                };
            }

            // A new entry is added when no old entry matches it by id and parent chain; renamed or
            // repriced entries match and are not listed here.
            var newEntries = newCheckEntries.Where(x => !oldCheckEntries.Any(y => CompareEntries(x, y))).ToList();

            _debout.Write("Found {0} new entries", newEntries.Count);
            foreach (var entry in newEntries)
            {
                yield return new MessageData
                {
                    MsgType = DisplayBoardMessages.AddItem,
                    MsgData = new AddItemDto
                    {
                        CheckId = checkId,
                        TermId = _termOps.Id,
                        Entry = entry,
                        Subtotal = newCheck.Subtotal.ToString(_currencyFormatter),
                        Tax = newCheck.Tax.ToString(_currencyFormatter),
                        Total = newCheck.Total.ToString(_currencyFormatter)
                    }
                };
            }
        }

        /// <summary>
        /// Two entries are the same when their ids match and so do their parents, compared
        /// recursively up to the root. Two nulls are equal, while a null and a non-null are not.
        /// For example, entry 5 under parent 2 against entry 5 under parent 3 is false, which shows
        /// up as a delete plus an add.
        /// </summary>
        private bool CompareEntries(DisplayBoardEntryDto left, DisplayBoardEntryDto right)
        {
            _debout.WriteFunctionStart("CompareEntries", left, right);
            if (left == null)
            {
                return _debout.WriteFunctionReturning("CompareEntries", right == null);
            }

            if (right == null)
            {
                return _debout.WriteFunctionReturning("CompareEntries", false);
            }

            if (left.Id.Equals(right.Id))
            {
                if (left.Parent == null)
                {
                    return _debout.WriteFunctionReturning("CompareEntries", right.Parent == null);
                }

                return _debout.WriteFunctionReturning("CompareEntries", CompareEntries(left.Parent, right.Parent));
            }

            return _debout.WriteFunctionReturning("CompareEntries", false);
        }

        /// <summary>
        /// Pairs old and new entries with equal ids whose direct parents are both null or share an
        /// id, and returns the new entry when the name or price differs. Only one parent level is
        /// compared here, unlike CompareEntries.
        /// </summary>
        private IEnumerable<DisplayBoardEntryDto> GetChangedEntries(
            IEnumerable<DisplayBoardEntryDto> oldCheckEntries,
            IEnumerable<DisplayBoardEntryDto> newCheckEntries)
        {
            return oldCheckEntries
                .SelectMany(oldEntry => newCheckEntries
                    .Where(newEntry => oldEntry.Id.Equals(newEntry.Id))
                    .Where(newEntry => (oldEntry.Parent == null && newEntry.Parent == null)
                                       || (oldEntry.Parent != null && newEntry.Parent != null && oldEntry.Parent.Id.Equals(newEntry.Parent.Id)))
                    .Where(newEntry => !oldEntry.Name.Equals(newEntry.Name) || !oldEntry.Price.Equals(newEntry.Price)));
        }

        /// <summary>
        /// StartOrder comes first. Then every extracted entry is diffed against an empty list, so
        /// each one becomes an AddItem labelled with newCheck's id.
        /// </summary>
        private IEnumerable<MessageData> GetNewCheckMessages(CheckDto newCheck)
        {
            yield return new MessageData
            {
                MsgType = DisplayBoardMessages.StartOrder,
                MsgData = new StartOrderDto
                {
                    CheckId = (int)newCheck.Id,
                    TermId = _termOps.Id
                }
            };
            
            var oldCheckEntries = Enumerable.Empty<DisplayBoardEntryDto>().ToList();
            var newCheckEntries = _entryExtractor.GetAllEntries(newCheck);

            foreach (var msg in GetChangedCheckMessages(newCheck, oldCheckEntries, newCheckEntries, (int)newCheck.Id))
            {
                yield return msg;
            }
        }

        /// <summary>
        /// Keeps each check's state in memory. The Finished state is also written as an attribute
        /// on the check in the terminal, so GetState can report it even for a check missing from
        /// the dictionary.
        /// </summary>
        private class CheckStateMonitor
        {
            private const string FlagName = "NEWOCD";
            private readonly ITerminalOps _ops;
            private readonly ILogWriter _debout;
            private readonly Dictionary<int, CheckState> _checkStates = new Dictionary<int, CheckState>();

            public CheckStateMonitor(ITerminalOps ops, ILogWriter debout)
            {
                if (ops == null)
                {
                    throw new ArgumentNullException("ops");
                }

                _debout = debout;
                _ops = ops;
            }

            public CheckState GetState(int checkId)
            {
                _debout.WriteFunctionStart("GetState", checkId);
                if (IsAttributeSet(checkId))
                {
                    _debout.Write("GetState returning finished due to check attribute.");
                    return _debout.WriteFunctionReturning("GetState", CheckState.CheckFinished);
                }

                // A nullable is used so an unknown check can be told apart from one stored as
                // NotStarted.
                var state = _checkStates.ContainsKey(checkId) ? (CheckState?)_checkStates[checkId] : null;
                if (!state.HasValue)
                {
                    // A check seen for the first time is recorded as NotStarted before its state
                    // is returned.
                    SetState(checkId, CheckState.CheckNotStarted);
                    return _debout.WriteFunctionReturning("GetState", CheckState.CheckNotStarted);
                }

                return _debout.WriteFunctionReturning("GetState", state.Value);
            }
            /// <summary>
            /// Only Finished writes the terminal attribute; other states live only in the
            /// dictionary.
            /// </summary>
            public void SetState(int checkId, CheckState state)
            {
                if (state == CheckState.CheckFinished)
                {
                    SetAttribute(checkId);
                }

                _checkStates[checkId] = state;
            }

            private void SetAttribute(int checkId)
            {
                _debout.Write("Storing OCD flag on check");
                // Stores the string form of true under FlagName on the check object;
                // IsAttributeSet reads that same name back.
                _ops.SetObjectAttribute(COMEnums.INTERNAL_CHECKS, checkId, FlagName, bool.TrueString);
            }

            private bool IsAttributeSet(int checkId)
            {
                string value;
                _ops.GetObjectAttribute(COMEnums.INTERNAL_CHECKS, checkId, FlagName, out value);

                bool result;
                // The outcome depends on whether the stored string parses as a boolean at all, not
                // on the parsed value.
                var success = bool.TryParse(value, out result);

                if (success)
                {
                    _debout.Write("OCD flag on check was set.");
                }

                return success;
            }
        }
    }
}
