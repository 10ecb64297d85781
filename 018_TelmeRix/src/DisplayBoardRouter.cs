/*
 * Routes display-board order messages from terminals to display boards and raises RoutedMessage
 * with the chosen board id. Each incoming message is first recorded in MessageCache and then
 * dispatched by type. The target board comes from the sending terminal's temporary route when its
 * check id matches, and otherwise from the terminal's permanent board. The result is 0, and the
 * message is dropped, when the master route record shows another online terminal connected to that
 * board. A reroute message cancels the check on the old board, stores a new permanent or one-order
 * route, and replays the cached messages of the check so the new board receives the whole order.
 * Start and end messages mark the board's master route record connected or disconnected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelteBex;
using TelmeRix.Data;
using TelmeRix.Router;
using SybeDorCommon;

namespace TelmeRix
{
    /// <summary>
    /// Routing state lives partly in memory (terminal-to-board map, temporary routes, unrouted
    /// checks, active check per board) and partly in master route storage; none of these
    /// collections is locked.
    /// </summary>
    public class DisplayBoardRouter : IDisplayBoardRouter
    {
        /// <summary>
        /// Initialized with an empty delegate so the event is never null and GetInvocationList in
        /// RaiseRoutedMessage always has at least one entry.
        /// </summary>
        public event RoutedMessageDelegate RoutedMessage = delegate { };
        private readonly ILogWriter _debout;
        private readonly ITerminalStatusMonitor _terminalMonitor;
        private readonly IStorageHelper _storageHelper;

        /// <summary>
        /// Permanent board per terminal: filled from each board's ControlTerminals, then overridden
        /// by stored permanent routes and by permanent reroutes. A terminal missing here makes
        /// GetDisplayForMessage throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<int, int> _termToDisplayBoardDictionary = new Dictionary<int, int>();
        /// <summary>
        /// One-order routes, at most one per terminal because AddTemporaryRoute updates an existing
        /// entry. A CheckId of 0 means the route is waiting for the terminal's next StartOrder to
        /// claim it.
        /// </summary>
        private readonly List<TemporaryRouteInfo> _tempRoutes = new List<TemporaryRouteInfo>();
        private readonly List<int> _unroutedChecks = new List<int>(); // This stores check ids that are not currently routed to a board, for example if a check was started off-board

        private readonly Dictionary<int, int> _displayActiveCheck = new Dictionary<int, int>(); // This stores the ongoing check for each display board
        
        private readonly Router.MessageCache _messageCache;
        private class TemporaryRouteInfo
        {
            public int CheckId;
            public int TermId;
            public int DisplayId;
        }

        public DisplayBoardRouter(DisplayBoardConfiguration config, ITerminalStatusMonitor terminalMonitor, IStorageHelper storageHelper,
            IDisplayBoardMessageSource src, ILogWriter debout)
        {
            _storageHelper = storageHelper;
            _debout = debout;
            _terminalMonitor = terminalMonitor;

            _messageCache = new Router.MessageCache(_debout);
            IList<DisplayBoardData> allBoardData = config.GetAllBoardData();

            foreach (DisplayBoardData boardData in allBoardData)
            {
                // A terminal listed under several boards ends up mapped to the last of them in
                // config order.
                foreach (int termId in boardData.ControlTerminals)
                {
                    _termToDisplayBoardDictionary[termId] = boardData.Id;
                }
            }

            // Stored routes must override the config mapping, so this runs after the loop. Ids are
            // sorted so that when one terminal has permanent records on boards 2 and 5, board 5
            // always wins.
            LoadUpdatedRoutes(allBoardData.Select(x=>x.Id).OrderBy(x=>x));

            // Subscribed last so no message is handled before the maps are built.
            src.DisplayBoardMessage += ProcessDisplayBoardMessage;
        }

        private void ProcessDisplayBoardMessage(object sender, DisplayBoardMessageEventArgs args)
        {
            // Cached before handling so a later reroute can replay it; RerouteBoard messages
            // themselves are not cached.
            _messageCache.AddMessage(args);
            HandleDisplayBoardMessage(args);
        }
        

        private void HandleDisplayBoardMessage(DisplayBoardMessageEventArgs args)
        {
            switch (args.MessageType)
            {
                case DisplayBoardMessages.StartOrder:
                    HandleStartOrderMessage(args);
                break;
                case DisplayBoardMessages.AddItem:
                case DisplayBoardMessages.DeleteItem:
                case DisplayBoardMessages.UpdateItem:
                    HandleUpdateOrderMessage(args);
                break;
                case DisplayBoardMessages.FinishOrder:
                case DisplayBoardMessages.CancelOrder:
                    HandleEndOrderMessage(args);
                break;
                case DisplayBoardMessages.RerouteBoard:
                    HandleRerouteMessage(args);
                break;
                default:
                    _debout.Write(LogSeverityLevel.Error,
                                           "Received unexpected message type {0}", (int)args.MessageType);
                break;
            }
        }

        private void HandleRerouteMessage(DisplayBoardMessageEventArgs args)
        {
            var reroute = args.MessageDto as RerouteDisplayBoardDto;
            if (reroute == null)
            {
                _debout.Write(LogSeverityLevel.Error, "Invalid cast occurred processing a Reroute message");
                return;
            }

            // The rerouting terminal's current board, found by the normal routing rules; it is 0
            // when another online terminal holds that board.
            var targetDb = GetDisplayForMessage(args.MessageDto);

            // A check id of 0 means no check was named, so the check shown on the current board is
            // used. LookupCheckId(0) returns 0 because RaiseRoutedMessage never records an active
            // check for board 0.
            if (reroute.CheckId == 0)
            {
                reroute.CheckId = LookupCheckId(targetDb);
            }
                
            _debout.Write("Received reroute: Term {0} to Display {1}, for Check {2}, current order only = {3}", reroute.TermId, reroute.DisplayBoardId, reroute.CheckId, reroute.CurrentOrderOnly);

            // When the target board is connected to another online terminal, the reroute is
            // dropped with only the log line above.
            if (!IsBoardInUse(reroute.DisplayBoardId, reroute.TermId))
            {
                // Disconnecting must come before storing the new route, since the old board's
                // record is reset only while it still names this terminal.
                DisconnectCurrentRoute(reroute.TermId, reroute.CheckId, targetDb);

                if (reroute.CurrentOrderOnly)
                {
                    AddTemporaryRoute(reroute.TermId, reroute.DisplayBoardId, reroute.CheckId);
                }
                else
                {
                    AddPermanentRoute(reroute.TermId, reroute.DisplayBoardId);
                }

                // Replay goes through HandleDisplayBoardMessage, not ProcessDisplayBoardMessage,
                // so the cache list is not modified while it is enumerated. Each replayed message
                // is routed by the new route; for example, the StartOrder and every AddItem of
                // check 57 go to the new board.
                ReplayMessagesForCheck(reroute.CheckId);
            }
        }

        private int LookupCheckId(int oldDisplayId)
        {
            if (_displayActiveCheck.ContainsKey(oldDisplayId))
            {
                return _displayActiveCheck[oldDisplayId];
            }
            return 0;
        }

        private void DisconnectCurrentRoute(int termId, int checkId, int displayId)
        {
            // Only a check the cache has seen start is cancelled on the old board; with displayId
            // 0 the cancel is dropped by RaiseRoutedMessage.
            if (checkId != 0 && _messageCache.HasCheckStarted(checkId))
            {
                SendCancelMessage(termId, checkId, displayId);
            }

            RouteInfo route = _storageHelper.MasterRouteStorage.LoadRoute(displayId);
            // The old board's record becomes disconnected with no check only if this terminal
            // still owns it.
            if (route != null && route.TermId == termId)
            {
                RouteInfo newRoute = new RouteInfo(termId, false, null);
                _storageHelper.MasterRouteStorage.StoreRoute(displayId, newRoute);
            }
        }

        private void SendCancelMessage(int termId, int checkId, int displayId)
        {
            RaiseRoutedMessage(displayId, DisplayBoardMessages.CancelOrder, new CancelOrderDto {CheckId = checkId, TermId = termId});
        }

        private void ReplayMessagesForCheck(int checkId)
        {
            if (checkId != 0 && _messageCache.HasCheckStarted(checkId))
            {
                foreach (var msg in _messageCache.GetMessagesForCheck(checkId))
                {
                    HandleDisplayBoardMessage(msg);
                }
            }
        }

        /// <summary>
        /// Same test as the end of GetDisplayForMessage: the board is in use only when its record
        /// belongs to another terminal, is connected, and that terminal is online.
        /// </summary>
        private bool IsBoardInUse(int displayBoardId, int termId)
        {
            RouteInfo route = _storageHelper.MasterRouteStorage.LoadRoute(displayBoardId);
            if (route != null && route.TermId != termId)
            {
                if (route.IsConnected && _terminalMonitor.IsTerminalOnline(route.TermId))
                {
                    // route in use by another device
                    return true;
                }
            }
            return false;
        }

        private void HandleEndOrderMessage(DisplayBoardMessageEventArgs args)
        {
            int targetDb = GetDisplayForMessage(args.MessageDto);

            // Raising a finish or cancel also clears the board's active check. The steps below
            // drop the first temporary route for the check, disconnect the board's record if this
            // terminal owns it, and remove the check from the unrouted list.
            RaiseRoutedMessage(targetDb, args.MessageType, args.MessageDto);

            ClearTemporaryRoutes(args.MessageDto.CheckId);
            MarkDisplayBoardUnused(targetDb, args.MessageDto);
            RemoveUnroutedCheckInfo(args.MessageDto.CheckId);
        }

        private void RemoveUnroutedCheckInfo(int checkId)
        {
            if (_unroutedChecks.Contains(checkId))
            {
                _unroutedChecks.Remove(checkId);
            }
        }

        private void MarkDisplayBoardUnused(int targetDb, DisplayBoardMessageDto messageDto)
        {
            RouteInfo info = _storageHelper.MasterRouteStorage.LoadRoute(targetDb);
            if (info != null && info.TermId == messageDto.TermId)
            {
                // Keeps the stored CheckId so only the connection flag changes.
                _storageHelper.MasterRouteStorage.StoreRoute(targetDb, new RouteInfo(messageDto.TermId, false, info.CheckId));
            }
        }

        private void ClearTemporaryRoutes(int checkId)
        {
            // Removes only the first temporary route carrying this check id.
            var tempRoute = _tempRoutes.FirstOrDefault(x => x.CheckId == checkId);
            if (tempRoute != null)
            {
                _tempRoutes.Remove(tempRoute);
            }
        }

        private void HandleUpdateOrderMessage(DisplayBoardMessageEventArgs args)
        {
            int targetDb = GetDisplayForMessage(args.MessageDto);
            RaiseRoutedMessage(targetDb, args.MessageType, args.MessageDto);
        }

        private void HandleStartOrderMessage(DisplayBoardMessageEventArgs args)
        {
            // A start can occur after we got master data for routes.  If so, we need to update the tempRoutes with the checkId of the start
            UpdateTempRoutesWithZeroCheckId(args.MessageDto.CheckId, args.MessageDto.TermId);

            // Returns 0 both for a check already marked unrouted and when another online terminal
            // holds the board.
            int targetDb = GetDisplayForMessage(args.MessageDto);
            if (targetDb == 0)
            {
                // If the start message returns 0 as the target db, then we shouldn't be routing this as there is a route in use already
                MarkCheckUnrouted(args.MessageDto.CheckId);
            }
            else
            {
                // The record is written before the start is raised. It is connected and carries
                // the check id of this board's temporary route, or null when the board is reached
                // by a permanent route.
                MarkDisplayBoardInUse(targetDb, args);

                RaiseRoutedMessage(targetDb, args.MessageType, args.MessageDto);
            }
        }

        private void UpdateTempRoutesWithZeroCheckId(int checkId, int termId)
        {
            // Only the temporary route of the terminal starting this check takes its check id.
            var tempRoutes = _tempRoutes.Where(x => x.CheckId == 0 && x.TermId == termId);
            foreach (var tempRoute in tempRoutes)
            {
                // Example: a one-order reroute of terminal 3 with no active check stores CheckId
                // 0; the next StartOrder from terminal 3 for check 57 sets it to 57, so
                // GetDisplayForMessage then matches it.
                tempRoute.CheckId = checkId;
            }
        }

        private void MarkCheckUnrouted(int checkId)
        {
            // Every later message for this check then routes to 0 and is dropped, until its finish
            // or cancel removes the entry.
            _unroutedChecks.Add(checkId);
        }

        private void MarkDisplayBoardInUse(int targetDb, DisplayBoardMessageEventArgs args)
        {
            if (targetDb != 0)
            {
                _storageHelper.MasterRouteStorage.StoreRoute(targetDb,
                                                             new RouteInfo(args.MessageDto.TermId, true, GetCheckForRoute(targetDb)));
            }
        }

        private int? GetCheckForRoute(int targetDb)
        {
            // Takes the first temporary route targeting this board, whichever terminal owns it.
            var tempRoute = _tempRoutes.FirstOrDefault(x => x.DisplayId == targetDb);
            if (tempRoute != null)
            {
                return tempRoute.CheckId;
            }
            return null;
        }

        /// <summary>
        /// Unrouted checks get 0. A temporary route of the sending terminal is used only when its
        /// check id matches; otherwise the route is discarded and the permanent mapping is used.
        /// The result becomes 0 when another online terminal is connected to the chosen board.
        /// </summary>
        private int GetDisplayForMessage(DisplayBoardMessageDto args)
        {
            int targetDb = 0;

            if (_unroutedChecks.Contains(args.CheckId))
            {
                // No valid target db for this start, skip it 
                return 0;
            }

            var tempRoute = _tempRoutes.FirstOrDefault(x => x.TermId == args.TermId);
            if (tempRoute != null && tempRoute.CheckId == args.CheckId)
            {
                targetDb = tempRoute.DisplayId;

            }
            else
            {
                // The route is not a temp route or the route is expired
                if (tempRoute != null)
                {
                    // A temporary route therefore lasts only for its own check; for example, the
                    // route for check 57 is removed when the same terminal sends a message for
                    // check 58.
                    _tempRoutes.Remove(tempRoute);
                }
                targetDb = _termToDisplayBoardDictionary[args.TermId];
            }

            RouteInfo info = _storageHelper.MasterRouteStorage.LoadRoute(targetDb);
            if (info != null && info.IsConnected && info.TermId != args.TermId && _terminalMonitor.IsTerminalOnline(info.TermId))
            {
                // Route is being used by someone else
                return 0;
            }

            return targetDb;
        }


        private void RaiseRoutedMessage(int displayBoardId, DisplayBoardMessages messageType, DisplayBoardMessageDto messageDto)
        {
            // Board 0 is the no-route value; such messages are logged and dropped without changing
            // the active checks.
            if (displayBoardId == 0)
            {
                _debout.Write(LogSeverityLevel.Debug, "Canceling message with invalid displayBoardId {0}", displayBoardId);
                return;
            }

            // LookupCheckId reads these entries when a reroute arrives with no check id.
            if (messageType == DisplayBoardMessages.StartOrder)
            {
                _displayActiveCheck[displayBoardId] = messageDto.CheckId;
            }
            else if (messageType == DisplayBoardMessages.CancelOrder || messageType == DisplayBoardMessages.FinishOrder)
            {
               if (_displayActiveCheck.ContainsKey(displayBoardId))
               {
                   _displayActiveCheck.Remove(displayBoardId);
               }
            }

            // Each subscriber is called on its own, so an exception from one is logged and the
            // rest still receive the message.
            foreach (RoutedMessageDelegate del in RoutedMessage.GetInvocationList())
            {
                try
                {
                    del(this, new RoutedMessageEventArgs { DisplayBoardId = displayBoardId, MessageData = messageDto, MessageType = messageType});
                }
                catch (Exception ex)
                {
                    _debout.WriteException("RaiseRoutedMessage", ex);
                }
            }
        }

        /// <summary>
        /// A stored record with a check id becomes a temporary route; one without becomes a
        /// permanent default.
        /// </summary>
        private void LoadUpdatedRoutes(IEnumerable<int> displayIds)
        {
            RouteInfo info;
            foreach (var displayId in displayIds)
            {
                try
                {
                    // Reads local storage, but AddTemporaryRoute writes the resulting record to
                    // master storage.
                    info = _storageHelper.LocalRouteStorage.LoadRoute(displayId);
                    if (info != null)
                    {
                        if (info.CheckId.HasValue)
                        {
                            AddTemporaryRoute(info.TermId, displayId, info.CheckId.Value);
                        }
                        else
                        {
                            _termToDisplayBoardDictionary[info.TermId] = displayId;
                        }
                    }

                }
                catch (Exception ex)
                {
                    _debout.WriteException("LoadUpdatedRoutes", ex);
                    // Rethrown, so one failing board aborts the constructor.
                    throw;
                }

            }

        }

        /// <summary>
        /// Stored as disconnected with no check; the in-memory mapping replaces the config board
        /// for this terminal.
        /// </summary>
        private void AddPermanentRoute(int termId, int displayBoardId)
        {
            var info = new RouteInfo(termId, false, null);
            _storageHelper.MasterRouteStorage.StoreRoute(displayBoardId, info);
            _termToDisplayBoardDictionary[termId] = displayBoardId;
        }

        /// <summary>
        /// The master record is stored disconnected and carries the check id. A second one-order
        /// reroute of the same terminal moves its single temporary route to the new board and
        /// check.
        /// </summary>
        private void AddTemporaryRoute(int termId, int dbId, int checkId)
        {
            var info = new RouteInfo(termId, false, checkId);
            _storageHelper.MasterRouteStorage.StoreRoute(dbId, info);

            var tempRouteInfo = _tempRoutes.FirstOrDefault(x=>x.TermId == termId);
            if (tempRouteInfo != null)
            {
                tempRouteInfo.DisplayId = dbId;
                tempRouteInfo.CheckId = checkId;
            }
            else
            {
                _tempRoutes.Add(new TemporaryRouteInfo { CheckId = checkId, DisplayId = dbId, TermId = termId});
            }

        }

    }
}
