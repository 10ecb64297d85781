/*
 * Routes mobile-order databus events to display boards. DatabusMessageReceived wraps each incoming
 * XmlDocument and queues it, and a background thread started in the constructor dequeues messages
 * one at a time and dispatches them by root element name. An OrderReleased message that has a
 * check id is shown at once; one carrying only a reference id is remembered until a matching
 * OrderCheckedIn brings the check id. Showing an order means choosing a board from the check-in
 * summary, checking that this terminal should drive it, querying the check, and raising
 * StartOrder, one AddItem per entry and FinishOrder through the RoutedMessage event. Dispose stops
 * the worker thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml;
using TelteBex;
using TelteBex.Databus;
using AtgConnect;
using TelmeRix.Data;
using TelmeRix.Translator;

namespace TelmeRix
{
    public class MobileOrderRouter : IDisplayBoardRouter, IDisposable
    {
        private readonly ILogWriter _debout;
        private readonly IDatabusManager _dbManager;
        private readonly IStorageHelper _routeStorage;
        private readonly IAlohaEntities _entities;
        private readonly DisplayBoardConfiguration _config;
        private readonly Translator.CheckEntryExtractor _extractor;
        private readonly ITerminalOps _termOps;
        private readonly Thread _msgProcessThread;
        /// <summary>
        /// Set only by Dispose. The worker checks it after each wake-up, so Dispose must also
        /// signal the event for the loop to see it.
        /// </summary>
        private bool _stopRequested;
        private readonly ITerminalStatusMonitor _termMonitor;
        /// <summary>
        /// Starts with an empty handler, so GetInvocationList in SendRoutedMessage always has at
        /// least one delegate to walk.
        /// </summary>
        public event RoutedMessageDelegate RoutedMessage = (param0, param1) => { };

        /// <summary>
        /// Holds reference ids from OrderReleased messages that lacked a check id, waiting for
        /// their OrderCheckedIn; the bool value is never read. It is touched only from the worker
        /// thread, through ProcessAtoMessage.
        /// </summary>
        private readonly Dictionary<int, bool> _storedOrders = new Dictionary<int, bool>();
        /// <summary>
        /// Upper bound on how long RaiseOrderMessages keeps re-querying a check whose data is not
        /// yet available.
        /// </summary>
        private readonly TimeSpan _maxWait = TimeSpan.FromSeconds(5);

        public MobileOrderRouter(ILogWriter debout, IDatabusManager dbManager, IStorageHelper routeHelper, IAlohaEntities entities, ITerminalStatusMonitor termMon,
            DisplayBoardConfiguration dbConfig,
            int termId)
        {
            _debout = debout;
            _dbManager = dbManager;
            _routeStorage = routeHelper;
            _entities = entities;
            _config = dbConfig;
            _termMonitor = termMon;
            _extractor = new CheckEntryExtractor(entities, debout, dbConfig.UseLongNames);
            // Terminal operations for the given id. Its Id decides which terminal handles a board
            // and is stamped on every DTO sent.
            _termOps = _entities.FindTerminalOps(termId);
            // The worker is started before subscribing to Receive, so it is already waiting when
            // the first message is queued. As a background thread it does not keep the process
            // alive.
            _msgProcessThread = new Thread(ProcessMessagesLoop)
                                       {
                                           IsBackground = true,
                                           Name = "DatabusRouterProcess"
                                       };
            _msgProcessThread.Start();
            _dbManager.Receive += DatabusMessageReceived;
            _debout.Write("MobileOrderRouter has been constructured");
        }

        private void SendRoutedMessage(int displayId, DisplayBoardMessages msgType, DisplayBoardMessageDto dto)
        {
            var evtArgs = new RoutedMessageEventArgs
            {
                DisplayBoardId = displayId,
                MessageData = dto,
                MessageType = msgType
            };
            try
            {
                // Each subscriber is invoked separately, so an exception from one is logged and
                // the remaining subscribers still receive the message.
                var delegates = RoutedMessage.GetInvocationList();
                foreach (RoutedMessageDelegate del in delegates)
                {
                    try
                    {
                        del(this, evtArgs);
                    }
                    catch (Exception x)
                    {
                        _debout.Write("SendRoutedMessage Inner", new object[] { x });
                    }
                }
            }
            catch (Exception x)
            {
                _debout.Write("SendRoutedMessage Outer", new object[] { x });
            }
        }

        /// <summary>
        /// Signalled by DatabusMessageReceived and Dispose; each Set releases one WaitOne.
        /// </summary>
        private readonly AutoResetEvent _msgReceivedEvent = new AutoResetEvent(false);
        /// <summary>
        /// Guards _messageQueue, which the databus receive callback fills and the worker thread
        /// drains.
        /// </summary>
        private readonly object _queueLock = new object();
        private readonly Queue<AtoDatabusMessage> _messageQueue = new Queue<AtoDatabusMessage>();

        /// <summary>
        /// Waits on the event, then takes one message per wake-up. AutoResetEvent does not count
        /// signals, so the event is set again while messages remain queued.
        /// </summary>
        private void ProcessMessagesLoop()
        {
            while (true)
            {
                try
                {
                    // wait for a message to show up
                    _msgReceivedEvent.WaitOne();

                    // if we've been trying to gracefully shut down, let's do that
                    if (_stopRequested)
                    {
                        _debout.Write("Shutdown requested, exiting ProcessMessagesLoop");
                        break;
                    }

                    // get the next message
                    AtoDatabusMessage msg;
                    // The lock covers only the dequeue. Processing can sleep for seconds in
                    // RaiseOrderMessages, and this keeps it from blocking DatabusMessageReceived
                    // while more messages are queued.
                    lock (_queueLock)
                    {
                        // A wake-up can find the queue empty when a Set from
                        // DatabusMessageReceived lands after the re-signal below already let the
                        // worker take that message; the loop then just waits again.
                        if (_messageQueue.Count == 0)
                            continue;

                        msg = _messageQueue.Dequeue();
                        if (_messageQueue.Count > 0)
                            _msgReceivedEvent.Set();
                    }

                    // process the message
                    ProcessAtoMessage(msg);
                }
                catch (Exception x)
                {
                    // Exceptions are logged and the loop keeps running, so one bad message does
                    // not stop the worker.
                    _debout.WriteException("ProcessMessagesLoop", x, "ProcessMessagesLoop", 100);
                }
            }
        }

        private void ProcessAtoMessage(AtoDatabusMessage msg)
        {
            try
            {
                // RootName is the document element's local name, so a namespace prefix does not
                // affect the match; the comparison is case-sensitive.
                switch (msg.RootName)
                {
                    case "OrderReleased":
                        HandleOrderReleased(msg);
                        break;
                    case "OrderCheckedIn":
                        HandleCheckedIn(msg);
                        break;
                    default:
                        _debout.Write(
                            "Ignoring databus message with root name of {0}, expected either OrderReleased or OrderCheckedIn",
                            new object[] { msg.RootName });
                        break;
                }
            }
            catch (Exception x)
            {
                _debout.WriteException("ProcessAtoMessage", x, "ProcessAtoMessage", 127);
            }
        }

        private void DatabusMessageReceived(XmlDocument doc)
        {
            try
            {
                _debout.Write("Received databus message:\n{0}", new object[] { doc.OuterXml });
                // Only wraps the document. Its attributes are parsed later, on the worker thread,
                // when first read.
                var msg = new AtoDatabusMessage(doc);

                lock (_queueLock)
                {
                    _messageQueue.Enqueue(msg);
                }

                // Set after the lock is released, so the woken worker does not immediately contend
                // for it.
                _msgReceivedEvent.Set();
            }
            catch (Exception x)
            {
                _debout.WriteException("DatabusClientOnReceive", x, "DatabusMessageReceived", 145);
            }
        }

        private void HandleCheckedIn(AtoDatabusMessage msg)
        {
            // if there's no ref-id then we won't be able to know what check to display - skip these messages
            if (msg.RefId != null)
            {
                // Only reference ids stored by HandleOrderReleased are acted on. A check-in whose
                // reference id was never stored is ignored.
                if (HasStoredOrder(msg.RefId.Value))
                {
                    if (msg.CheckId != null)
                    {
                        PrepareToShowOrder(msg.CheckId.Value, msg.CheckInSummary);
                    }
                    else
                    {
                        _debout.Write(LogSeverityLevel.Warning,
                                      "Checked in a previously released order, but did not get a check id.  Order reference id {0}",
                                      new object[] { msg.RefId.Value });
                    }
                    // The stored id is dropped whether or not a check id came, so each stored
                    // release is handled by at most one check-in.
                    RemoveStoredOrder(msg.RefId.Value);
                }
            }
        }

        private void HandleOrderReleased(AtoDatabusMessage msg)
        {
            // A release that already carries a check id is shown at once and nothing is stored, so
            // HandleCheckedIn later ignores its check-in.
            if (msg.CheckId != null)
            {
                PrepareToShowOrder(msg.CheckId.Value, msg.CheckInSummary);
            }
            else if (msg.RefId != null)
            {
                StoreReleasedOrderId(msg.RefId.Value);
            }
            else
            {
                _debout.Write(LogSeverityLevel.Warning,
                              "Possibly malformed OrderReleased message, could not find reference ID");
            }
        }

        /// <summary>
        /// Board selection and raising run synchronously on the worker thread, bracketed by start
        /// and end log entries.
        /// </summary>
        private void PrepareToShowOrder(int checkId, string checkInSummary)
        {
            _debout.WriteFunctionStart("PrepareToShowOrder", new object[] { checkId });

            // get the display board
            var displayBoard = GetDisplayBoardForSummary(checkInSummary);
            // A null board means either no board matched or another terminal handles it;
            // GetDisplayBoardForSummary has already logged the reason.
            if (displayBoard != null)
            {
                RaiseOrderMessages(displayBoard, checkId);
            }
            else
            {
                _debout.Write("Could not find a display board to use for check Id {0}, check in summary: {1}",
                              new object[] { checkId, checkInSummary });
            }

            _debout.WriteFunctionEnd("PrepareToShowOrder");
        }

        private void RaiseOrderMessages(DisplayBoardData displayBoard, int checkId)
        {
            // get the check info
            ICheckOps ops;
            // GetCheckOps returns ops through the out parameter. The query string selects entries
            // with children, comps and promos, and the retry loop below repeats it unchanged.
            _termOps.GetCheckOps(checkId, out ops);
            // sometimes the check data doesn't seem to show up right away, retry up to 5 seconds, max
            // to get the right data
            var check =
                ops.Query(
                    "[.entries[.children], .comps[.entries, .effective_comp_type], .promos[.entries, .promo_type, .effective_upsell]]");
            // Worked count: stepping down from 5 s in 200 ms steps, the loop runs at most 25
            // times. That means up to 26 queries and about 5 s of sleeping before giving up.
            for (TimeSpan current = _maxWait; 
                 check == null && current.TotalMilliseconds > 0;
                 current -= TimeSpan.FromMilliseconds(200))
            {
                Thread.Sleep(TimeSpan.FromMilliseconds(200));
                check =
                    ops.Query(
                        "[.entries[.children], .comps[.entries, .effective_comp_type], .promos[.entries, .promo_type, .effective_upsell]]");
            }

            if (check == null)
            {
                _debout.Write(LogSeverityLevel.Warning,
                              "Waited {0} and did not find check data for check {1}, ignoring message",
                              new object[] { _maxWait, checkId });
                return;
            }

            var entries = _extractor.GetAllEntries(check);


            // start the process
            SendRoutedMessage(displayBoard.Id, DisplayBoardMessages.StartOrder,
                              new StartOrderDto { CheckId = checkId, TermId = _termOps.Id });
            // One AddItem is sent per extracted entry. Each repeats the whole check's subtotal,
            // tax and total, formatted as currency in the current culture.
            foreach (var e in entries)
            {
                SendRoutedMessage(displayBoard.Id, DisplayBoardMessages.AddItem, new AddItemDto
                    {
                        CheckId = checkId,
                        Entry = e,
                        Subtotal = check.Subtotal.ToString("C"),
                        Tax = check.Tax.ToString("C"),
                        TermId = _termOps.Id,
                        Total = check.Total.ToString("C")
                    });
            }
            // Blocks the worker thread for the board's display time before FinishOrder, so queued
            // databus messages wait until it elapses.
            Thread.Sleep(TimeSpan.FromSeconds(displayBoard.OnlineOrderDisplaySeconds));
            SendRoutedMessage(displayBoard.Id, DisplayBoardMessages.FinishOrder,
                              new FinishOrderDto
                                  {
                                      CheckId = checkId,
                                      Subtotal = check.Subtotal.ToString("C"),
                                      Tax = check.Tax.ToString("C"),
                                      TermId = _termOps.Id,
                                      Total = check.Total.ToString("C")
                                  });
        }

        private DisplayBoardData GetDisplayBoardForSummary(string checkInSummary)
        {
            // check to see if there is a display board, we might not have one for this summary
            var displayBoard = _config.GetAllBoardData()
                                      .FirstOrDefault(
                                          x =>
                                          x.CheckInSummary.Any(
                                              summary =>
                                              summary.Equals(checkInSummary,
                                                             StringComparison.InvariantCultureIgnoreCase)));
            if (displayBoard == null)
            {
                _debout.Write(LogSeverityLevel.Error,
                              "Could not find display board for check-in {0}, databus message ignored",
                              new object[] { checkInSummary });
                return null;
            }

            // if the terminal is already connected to the displayboard, then proceed
            RouteInfo routeInfo = _routeStorage.MasterRouteStorage.LoadRoute(displayBoard.Id);
            // A connected route pins the board to its terminal. This terminal proceeds only when
            // it is that terminal; otherwise the message is left to the other one.
            if (routeInfo != null && routeInfo.IsConnected)
            {
                if (routeInfo.TermId == _termOps.Id)
                {
                    _debout.Write(
                        "This terminal is currently connected to display board {0}, message will be processed.",
                        new object[] { displayBoard.Id });
                    return displayBoard;
                }
                _debout.Write(
                    "Terminal {0} is currently connected to display board {1}, message will be processed by that terminal",
                    new object[] { routeInfo.TermId, displayBoard.Id });
                return null;
            }

            // if this terminal controls this display, then proceed
            foreach (var termId in displayBoard.ControlTerminals)
            {
                if (termId == _termOps.Id)
                {
                    return displayBoard;
                }
                if (_termMonitor.IsTerminalOnline(termId))
                {
                    _debout.Write("Terminal {0} should control display {1}, but it is offline",
                                  new object[] { termId, displayBoard.Id });
                    break;
                }
            }

            _debout.Write("This terminal is not configured to control display board {0}, ignoring databus message.",
                          new object[] { displayBoard.Id });
            return null;
        }

        private void RemoveStoredOrder(int value)
        {
            if (_storedOrders.ContainsKey(value))
            {
                _storedOrders.Remove(value);
            }
        }

        private bool HasStoredOrder(int value)
        {
            return _storedOrders.ContainsKey(value);
        }

        private void StoreReleasedOrderId(int value)
        {
            // Dictionary.Add throws on a reference id that is already stored, for example two
            // OrderReleased messages for ref 42 with no check id. ProcessAtoMessage catches and
            // logs that exception.
            _storedOrders.Add(value, true);
        }

        public void Dispose()
        {
            // The flag is set before signalling, since the worker checks it right after waking.
            _stopRequested = true;
            _msgReceivedEvent.Set();
            // always politely ask threads to exit first
            bool doAbort = !_msgProcessThread.Join(TimeSpan.FromMilliseconds(200));
            // but if things don't stop in a reasonable amount of time (200ms), then stop waiting and just kill it
            if (doAbort)
            {
                _msgProcessThread.Abort();
            }
        }

        /// <summary>
        /// Wraps one databus XmlDocument and lazily reads attributes of its root element. It caches
        /// each result, including a missing or unparsable value as null, so each attribute is
        /// looked up at most once.
        /// </summary>
        class AtoDatabusMessage
        {
            private readonly XmlDocument _xml;
            private bool _refIdLoaded;
            private int? _refId;
            private bool _checkIdLoaded;
            private int? _checkId;
            private bool _summaryLoaded;
            private string _summary;

            public AtoDatabusMessage(XmlDocument xml)
            {
                _xml = xml;
            }

            public string RootName
            {
                get { return _xml.DocumentElement.LocalName; }
            }

            public int? CheckId
            {
                get { return LoadOnce("AlohaCheckId", ref _checkIdLoaded, ref _checkId); }
            }

            public int? RefId
            {
                get { return LoadOnce("ReferenceId", ref _refIdLoaded, ref _refId); }
            }

            public string CheckInSummary
            {
                get { return LoadOnce("CheckInSummary", ref _summaryLoaded, ref _summary); }
            }

            /// <summary>
            /// A missing attribute leaves attr null, and the Value access throws, which returns
            /// null; a value that is not an integer leaves storage null. In either case loaded is
            /// already true, so later reads return the cached null.
            /// </summary>
            private int? LoadOnce(string name, ref bool loaded, ref int? storage)
            {
                if (loaded)
                {
                    return storage;
                }
                loaded = true;

                try
                {
                    var attr = _xml.DocumentElement.Attributes[name];
                    int val;
                    if (int.TryParse(attr.Value, out val))
                    {
                        storage = val;
                    }
                    return storage;
                }
                catch (Exception)
                {
                    return null;
                }
            }

            /// <summary>
            /// Same caching as the integer overload, except the attribute text is kept as is, empty
            /// string included. A missing attribute yields null.
            /// </summary>
            private string LoadOnce(string name, ref bool loaded, ref string storage)
            {
                if (loaded)
                {
                    return storage;
                }
                loaded = true;

                try
                {
                    var attr = _xml.DocumentElement.Attributes[name];
                    storage = attr.Value;
                }
                catch (Exception)
                {
                }

                return storage;
            }
        }
    }
}
