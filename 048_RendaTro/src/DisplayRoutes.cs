/*
 * Keeps a table that routes each active, configured display board to a terminal, mirrors every
 * table entry into an attribute store through IDisplayAttributeLookup, and manages the single
 * display client an instance uses to send data for the current check. The constructor must build
 * the board activation list before the routing table, because loading the table asks for board
 * types; board configuration entries and their clients are loaded lazily by GetRendaTros and
 * cached. A caller opens a client with OpenClient, sends with the SendToClient overloads and
 * closes with CloseClient, and each step reads or writes the Connected flag of that client's
 * routing entry. Under manual routing, Reroute rewrites entries and can save up to two previous
 * routes that RestoreRoute later writes back. Data sources, client factories, the logger and the
 * name caches are static, so every instance shares them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using TelteBex;
using DisplayBoards = TelteBex.Config.DisplayBoards;
using AtgConnect;

namespace RendaTro
{
    /// <summary>
    /// Each instance owns one routing table, one current client and two saved-route slots. The
    /// static delegates and caches declared below are shared by all instances and can be swapped
    /// before construction to change where data comes from.
    /// </summary>
    internal sealed class DisplayRoutes
    {
        /// <summary>
        /// Supplies the prefix that GetTerminalName puts before "_" and the terminal id when it
        /// builds the terminal name written into a routing attribute.
        /// </summary>
        public delegate string GetTermStrDelegate();
        public static GetTermStrDelegate GetTermStr;

        /// <summary>
        /// Board configuration items, each with a DisplayId, IPAddress, PortNumber and IsSimpleOcd
        /// held as strings; read by ActvDsplsSetup and GetRendaTros, which parse each field
        /// themselves.
        /// </summary>
        public delegate IList<DisplayBoards.DisplayBoardItem> GetDisplayBoardsDelegate();
        public static GetDisplayBoardsDelegate GetDisplayBoards;

        /// <summary>
        /// Auto-routing pairs of display id and terminal id. LoadInitialRoutingData,
        /// FindDisplayIdFromInitCtrlTerm and GetCountOfConnectedTerminals call it afresh each time,
        /// so they see current data rather than the cached table.
        /// </summary>
        public delegate IList<DisplayTerminalData> GetDisplayTerminalDataDelegate();
        public static GetDisplayTerminalDataDelegate GetDisplayTerminalData;

        /// <summary>
        /// Database rows for display boards, giving id, type, is_active, terminal and InitCtrlTerm;
        /// ActvDsplsSetup and LoadInitialRoutingData both read the rows in list order.
        /// </summary>
        public delegate IList<DisplayBoardData> GetDisplayBoardDataDelegate();
        public static GetDisplayBoardDataDelegate GetDisplayBoardData;

        /// <summary>
        /// Attribute store access used by BaseDisplayAttributeLookup; both return a success flag,
        /// and the getter's out value is only used after a true result.
        /// </summary>
        public delegate bool SetObjectAttributeDelegate(int objectClassId, int objectId, string name, string value);
        public static SetObjectAttributeDelegate SetObjectAttribute;

        public delegate bool GetObjectAttributeDelegate(int objectClassId, int objectId, string name, out string value);
        public static GetObjectAttributeDelegate GetObjectAttribute;

        /// <summary>
        /// Factory for boards with a port; GetMyClient calls it once per configuration entry and
        /// keeps the result in that entry.
        /// </summary>
        public delegate IClient CreateDisplayClientDelegate(string hostAddress, int portNumber);
        public static CreateDisplayClientDelegate CreateDisplayClient;

        /// <summary>
        /// Factory for SimpleOCD boards, which take only a host address; GetRendaTros gives those
        /// entries no port.
        /// </summary>
        public delegate IClient CreateOrderPointClientDelegate(string hostAddress);
        public static CreateOrderPointClientDelegate CreateOrderPointClient;

        public delegate bool IsDelegate();
        /// <summary>
        /// Read once by the instance constructor into SupportsAutoRouting, and read again on each
        /// call by the static helpers GetCountOfConnectedTerminals and
        /// MultiTerminalToDisplayPatternMatch.
        /// </summary>
        public static IsDelegate AutoRoutingSupported;
        /// <summary>
        /// Defaults to MultiTerminalToDisplayPatternMatch. The constructor stores its result in
        /// IsManualRoutingEnabled, while RepairTransactionLogRoutingData calls it again each time
        /// it runs.
        /// </summary>
        public static IsDelegate AreWeUsingManualRouting;

        /// <summary>
        /// Every attribute read and write in this class goes through this one static lookup, so
        /// replacing it changes the store for all instances at once.
        /// </summary>
        public static IDisplayAttributeLookup displayAttributeLookup;

        /// <summary>
        /// Both flags are captured once in the routing constructor; the parameterless constructor
        /// leaves them false.
        /// </summary>
        public bool SupportsAutoRouting { get; private set; }
        public bool IsManualRoutingEnabled { get; private set; }

        /// <summary>
        /// Check id passed to the last OpenClient. It suppresses a reconnect for the same check
        /// after a failure, appears in failure logs, and is passed back to OpenClient when Reroute
        /// or RestoreRoute reopen the client.
        /// </summary>
        private int _CheckNumber;

        /// <summary>
        /// Once set by a failed connect or send, the SendToClient overloads return true without
        /// sending anything. OpenClient for a different check, a successful ReopenClient, Reroute
        /// and RestoreRoute clear it.
        /// </summary>
        public bool CommunicationsError { get; set; }

        /// <summary>
        /// While true, IsClientConnected reports false and OpenClient and the SendToClient
        /// overloads refuse to work; CloseClient resets it in its finally block. It is volatile so
        /// a value written on one thread is seen by the others.
        /// </summary>
        private volatile bool _CancelClient;

        /// <summary>
        /// Marker appended after a comma to an attribute value when the route is connected, and
        /// compared exactly when parsing.
        /// </summary>
        private static string _Connected;
        /// <summary>
        /// Static, so the repair pass in SyncRoutingData is attempted on each sync until it
        /// succeeds once, after which no instance repeats it.
        /// </summary>
        private static bool _RepairedRouting;

        /// <summary>
        /// Backing field for AutoRouteData; filled on the first read and never refreshed.
        /// </summary>
        private IList<DisplayTerminalData> _AutoRouteData;

        /// <summary>
        /// Two slots of routes saved by a current-order-only Reroute: slot 0 holds the target
        /// display's previous route and slot 1 the previous route of the terminal's old display.
        /// RestoreRoute writes them back and empties them.
        /// </summary>
        private readonly DisplayTerminalData[] _SavedRouteData = new DisplayTerminalData[2];

        /// <summary>
        /// In-memory routing table. Position i is the index handed to the attribute lookup, so
        /// BaseDisplayAttributeLookup stores entry i under object id 10000 + i; the order comes
        /// from board data order in LoadInitialRoutingData.
        /// </summary>
        private DisplayTerminalData[] _TransactionLogData;

        /// <summary>
        /// One entry per database board row, in row order, holding id, type and active flag;
        /// GetDisplayType, IsDisplayActive and the type checks all search it by display id.
        /// </summary>
        private ActivationData[] _ActvDspls;

        /// <summary>
        /// Parsed board configuration with each board's client, built by GetRendaTros. It stays
        /// null while configuration is missing or invalid, so every later call tries to load it
        /// again.
        /// </summary>
        private RendaTros[] _AtgItms;

        /// <summary>
        /// String cache used by IdToString for log output; it grows by one entry per distinct id.
        /// </summary>
        private static readonly IDictionary<int, string> _IdStrings;
        /// <summary>
        /// Terminal and display name caches built by GetTerminalName and GetDisplayName.
        /// </summary>
        private static readonly IDictionary<int, string> _TerminalNames;
        private static readonly IDictionary<int, string> _DisplayNames;
        /// <summary>
        /// Maps both terminal names and display names back to ids; GetIdFromName reads it before
        /// falling back to parsing.
        /// </summary>
        private static readonly IDictionary<string, int> _NamesToIds;

        /// <summary>
        /// Set by the routing constructor and handed to every order-point client the default
        /// factory creates; a newer instance replaces it for all.
        /// </summary>
        internal static ZallenixOrderPointServerHandler RestServerHandler;

        /// <summary>
        /// Current connection. OpenClient sets it, CloseClient clears it, and
        /// GetCurrentDisplayAttributeIndex finds its routing entry by comparing this reference with
        /// the clients held in the configuration entries.
        /// </summary>
        private SafeClient _Client;

        /// <summary>
        /// Static logger used by the static helpers as well as instance methods, so it has to be
        /// set, normally by the routing constructor, before any of them run.
        /// </summary>
        internal static ILogWriter Debout { get; set; }

        /// <summary>
        /// Callback that Reroute and RestoreRoute invoke before closing the client, while the
        /// connection is still open.
        /// </summary>
        public delegate void ClearDisplayDelegate();

        /// <summary>
        /// Abstraction over the attribute store; index is the routing table position and displayId
        /// picks the attribute name.
        /// </summary>
        public interface IDisplayAttributeLookup
        {
            bool GetDisplayAttribute(int index, int displayId, out DisplayTerminalData data);
            bool SetDisplayAttribute(int index, DisplayTerminalData data);
        }

        /// <summary>
        /// Wires every static delegate to its default source and creates the shared caches. The
        /// display-board source is bound to AtgSettings.Instance here, so that instance is resolved
        /// when the type is first used.
        /// </summary>
        static DisplayRoutes()
        {
            GetTermStr = AlohaFOHObject.GetTermStr;
            GetDisplayBoards = AtgSettings.Instance.GetDisplayBoards;
            GetDisplayTerminalData = AlohaFOHObject.GetDisplayTerminalData;
            GetDisplayBoardData = AlohaFOHObject.GetDisplayBoardData;
            SetObjectAttribute = AlohaFOHObject.SetObjectAttribute;
            GetObjectAttribute = AlohaFOHObject.GetObjectAttribute;
            CreateDisplayClient = DefaultCreateDisplayClient;
            CreateOrderPointClient = DefaultCreateOrderPointClient;
            AutoRoutingSupported = AlohaFOHObject.IsAutoRoutingSupported;
            AreWeUsingManualRouting = MultiTerminalToDisplayPatternMatch;
            // The base lookup reads and writes the store directly through the GetObjectAttribute
            // and SetObjectAttribute delegates; DisplayAttributeLookup can be assigned instead to
            // use the remote path.
            displayAttributeLookup = new BaseDisplayAttributeLookup();
            _Connected = "Connected";
            _IdStrings = new Dictionary<int, string>();
            _TerminalNames = new Dictionary<int, string>();
            _DisplayNames = new Dictionary<int, string>();
            _NamesToIds = new Dictionary<string, int>();
        }

        /// <summary>
        /// Builds nothing: both routing flags stay false and the activation list, routing table and
        /// configuration remain unloaded.
        /// </summary>
        public DisplayRoutes()
        {
        }

        /// <summary>
        /// The order of steps matters: ActvDsplsSetup must run before LoadInitialRoutingData,
        /// because the table loader calls GetDisplayType, IsSupportedDisplayType and
        /// GetRendaTroIndex, which all read the activation list. Both setup steps return false on
        /// failure, and the constructor ignores those results.
        /// </summary>
        public DisplayRoutes(ZallenixOrderPointServerHandler restServerHandler, ILogWriter debout)
        {
            // These two statics are replaced for every instance, not only this one.
            RestServerHandler = restServerHandler;
            Debout = debout;
            _SavedRouteData = new DisplayTerminalData[2];
            // Captured once; changes in the underlying settings after construction are not seen by
            // this instance.
            SupportsAutoRouting = AutoRoutingSupported();
            IsManualRoutingEnabled = AreWeUsingManualRouting();
            ActvDsplsSetup();
            LoadInitialRoutingData();
        }

        /// <summary>
        /// Reports false while a close is pending even if the underlying client is still connected.
        /// </summary>
        public bool IsClientConnected
        {
            get
            {
                if (_CancelClient)
                    return false;

                return _Client != null && _Client.Connected;
            }
        }

        /// <summary>
        /// Returns true when a client object exists after the call, even if its Connect failed, and
        /// false when closing is pending, no client could be found, or an exception was logged.
        /// Example: check 42 fails to connect, so CommunicationsError is set and _CheckNumber is
        /// 42; a second call for 42 returns true at once without retrying, while a call for 43
        /// clears the error and tries again. A checkId of 0 or less never takes the shortcut.
        /// </summary>
        public bool OpenClient(int terminalId, int checkId)
        {
            try
            {
                if (_CancelClient)
                    return false;

                // A failed connection is not retried for the same check
                if (CommunicationsError && checkId > 0 && _CheckNumber == checkId)
                    return true;

                // Recording the check and clearing the error must happen before connecting, so a
                // new failure is tied to this check.
                _CheckNumber = checkId;
                CommunicationsError = false;

                int displayId;
                // OpenCheck only searches for a display when no client is connected; otherwise the
                // existing _Client is kept and only reconnected below.
                if (OpenCheck(terminalId, out displayId))
                {
                    Debout.Write("Opening Client connection from Terminal {0} to DisplayBoard {1}", IdToString(terminalId), IdToString(displayId));
                    // The returned SafeClient is the same reference stored in the configuration
                    // entry, which is what lets GetCurrentDisplayAttributeIndex find this client's
                    // routing entry later.
                    _Client = GetMyClient(displayId);
                    if (_Client == null)
                    {
                        Debout.Write(LogSeverityLevel.Error, "DisplayRoutes.OpenClient() : Could not create DisplayBoard client on Terminal {0}", IdToString(terminalId));
                    }
                    else
                    {
                        // The lookup matches _Client by reference, so it must run after _Client is
                        // assigned above.
                        int index = GetCurrentDisplayAttributeIndex();
                        if (index < 0)
                        {
                            Debout.Write(LogSeverityLevel.Error, "DisplayRoutes.OpenClient() : Cannot update transaction log");
                        }
                        else
                        {
                            Debout.Write("DisplayRoutes.OpenClient() : Updating transaction log");
                            // A fresh route keeps the display id, records the opening terminal and
                            // marks it connected; the store is written first and then the
                            // in-memory table is updated to the same value.
                            var route = new DisplayTerminalData();
                            route.DisplayID = _TransactionLogData[index].DisplayID;
                            route.InitCtrlTerm = terminalId;
                            route.Connected = true;
                            SetDisplayAttribute(index, route);
                            _TransactionLogData[index] = route;
                        }
                    }
                }

                // Also reached when OpenCheck refused because a client was already connected, so
                // that client gets a Connect attempt here.
                if (_Client != null)
                {
                    if (!_Client.Connect())
                    {
                        CommunicationsError = true;
                        Debout.Write(LogSeverityLevel.Warning, "Do to failure while attempting to make a connection, transaction {0} will not be sent to the OCD", _CheckNumber);
                    }
                    // True is returned even after a failed connect; callers learn of the failure
                    // through CommunicationsError, and sends are skipped until it is cleared.
                    return true;
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException("DisplayRoutes.OpenClient()", ex, "OpenClient", 314);
            }

            return false;
        }

        /// <summary>
        /// Closes the client and marks its routing entry as not connected. Under auto routing the
        /// terminal is also removed from the entry so the display is free for another terminal;
        /// under manual routing the assignment stays. The finally block clears _Client and the
        /// cancel flag even when closing throws.
        /// </summary>
        public void CloseClient(int terminalId)
        {
            if (_CancelClient || _Client == null)
                return;

            try
            {
                Debout.Write("Closing Client on Terminal {0}", IdToString(terminalId));
                _Client.Close();

                // The routing index is looked up while _Client is still set, because the lookup
                // matches on that reference; the finally block clears it only afterwards.
                int index = GetCurrentDisplayAttributeIndex();
                if (index < 0)
                {
                    Debout.Write(LogSeverityLevel.Error, "DisplayRoutes.CloseClient() : Cannot update transaction log");
                }
                else
                {
                    Debout.Write("DisplayRoutes.CloseClient() : Updating transaction log");
                    DisplayTerminalData route = _TransactionLogData[index];
                    route.Connected = false;
                    if (!IsManualRoutingEnabled)
                    {
                        route.InitCtrlTerm = 0;
                    }
                    SetDisplayAttribute(index, route);
                    _TransactionLogData[index] = route;
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException("DisplayRoutes.CloseClient()", ex, "CloseClient", 360);
            }
            finally
            {
                _Client = null;
                _CancelClient = false;
            }
        }

        /// <summary>
        /// Returns true whenever a client exists and no close is pending, whether or not the
        /// reconnect worked; only a successful reconnect clears CommunicationsError.
        /// </summary>
        public bool ReopenClient()
        {
            if (!_CancelClient && _Client != null)
            {
                if (_Client.Reconnect())
                {
                    CommunicationsError = false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns false while a close is pending, when no connected client is available, or after
        /// a logged exception. During a communications error it returns true without sending, so
        /// the rest of the check's data is dropped quietly; a failed write sets the error and still
        /// returns true.
        /// </summary>
        public bool SendToClient(byte[] data)
        {
            try
            {
                if (_CancelClient)
                {
                    Debout.Write(LogSeverityLevel.Warning, "Cannot send command to client while connection is being closed");
                    return false;
                }

                if (CommunicationsError)
                    return true;

                // GetMyClient() calls Connect each time; if that fails it returns null, and this
                // method returns false without setting CommunicationsError.
                IClient client = GetMyClient();
                if (client != null)
                {
                    Debout.Write("Sending data to \"{0}:{1}\"", client.HostAddress, client.PortNumber.ToString());
                    if (!client.Write(data))
                    {
                        CommunicationsError = true;
                        Debout.Write(LogSeverityLevel.Warning, "Do to failure while attempting to send data to TCP client, transaction {0} will not be sent to the OCD", _CheckNumber);
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException("DisplayRoutes.SendToClient()", ex, "SendToClient", 430);
            }

            return false;
        }

        /// <summary>
        /// Same flow as the plain overload, but SendReceive decides success from the reply using
        /// successByte.
        /// </summary>
        public bool SendToClient(byte[] data, byte successByte)
        {
            try
            {
                if (_CancelClient)
                {
                    Debout.Write(LogSeverityLevel.Warning, "Cannot send command to client while connection is being closed");
                    return false;
                }

                if (CommunicationsError)
                    return true;

                IClient client = GetMyClient();
                if (client != null)
                {
                    Debout.Write("Sending data to \"{0}:{1}\"", client.HostAddress, client.PortNumber.ToString());
                    if (!client.SendReceive(data, successByte))
                    {
                        CommunicationsError = true;
                        Debout.Write(LogSeverityLevel.Warning, "Do to failure while attempting to send data to TCP client, transaction {0} will not be sent to the OCD", _CheckNumber);
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException("DisplayRoutes.SendToClient(string, byte)", ex, "SendToClient", 476);
            }

            return false;
        }

        /// <summary>
        /// Same flow again, with the reply text returned in outString.
        /// </summary>
        public bool SendToClient(byte[] data, out string outString)
        {
            // Set before any early return so the out value is defined on every path.
            outString = string.Empty;
            try
            {
                if (_CancelClient)
                {
                    Debout.Write(LogSeverityLevel.Warning, "Cannot send command to client while connection is being closed");
                    return false;
                }

                if (CommunicationsError)
                    return true;

                IClient client = GetMyClient();
                if (client != null)
                {
                    Debout.Write("Sending data to \"{0}:{1}\"", client.HostAddress, client.PortNumber.ToString());
                    if (!client.SendReceive(data, out outString))
                    {
                        CommunicationsError = true;
                        Debout.Write(LogSeverityLevel.Warning, "Do to failure while attempting to send data to TCP client, transaction {0} will not be sent to the OCD", _CheckNumber);
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException("DisplayRoutes.SendToClient(string, out string)", ex, "SendToClient", 523);
            }

            return false;
        }

        /// <summary>
        /// Unlike the SendToClient overloads, this ignores the cancel flag and CommunicationsError
        /// and returns the client's own result. A null data object throws on GetType and ends up as
        /// a logged exception and a false result.
        /// </summary>
        public bool SendObjectToClient(string messageType, object data)
        {
            try
            {
                IClient client = GetMyClient();
                if (client != null)
                {
                    Debout.Write("Sending data object : Message Type \"{0}\", Data Type \"{1}\"", messageType, data.GetType().Name);
                    return client.SendObject(messageType, data);
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException("DisplayRoutes.SendObject(string messageType, object data)", ex, "SendObjectToClient", 545);
            }

            return false;
        }

        /// <summary>
        /// An id missing from the activation list yields the default struct, so the result is
        /// false.
        /// </summary>
        public bool IsDisplayActive(int displayId)
        {
            return FindActivationData(_ActvDspls, displayId).IsActive;
        }

        /// <summary>
        /// The board type comes from the activation list, which ActvDsplsSetup may have changed to
        /// SimpleOCD from configuration. A stored value below 0, or 11 and above, is logged and
        /// replaced with DisplayBoardTypes.None. An unknown display id gives the type of a default
        /// ActivationData.
        /// </summary>
        public DisplayBoardTypes GetDisplayType(int displayId)
        {
            DisplayBoardTypes displayType = Array.Find(_ActvDspls, a => a.DisplayId == displayId).Type;
            if ((int)displayType < 0 || (int)displayType >= 11)
            {
                Debout.Write(LogSeverityLevel.Warning, "Invalid active display type ({0}) specified in database", IdToString((int)displayType));
                displayType = DisplayBoardTypes.None;
            }
            return displayType;
        }

        /// <summary>
        /// Only the two NT types and SimpleOCD count; every other value, including None, gives
        /// false.
        /// </summary>
        public bool IsAtgDisplayType(DisplayBoardTypes displayType)
        {
            switch (displayType)
            {
                case DisplayBoardTypes.DelphiStandardNT:
                case DisplayBoardTypes.MireViaNT:
                case DisplayBoardTypes.SimpleOCD:
                    return true;
                default:
                    return false;
            }
        }

        public bool IsAtgDisplayType(int displayId)
        {
            return IsAtgDisplayType(GetDisplayType(displayId));
        }

        /// <summary>
        /// Accepts the three types IsAtgDisplayType accepts plus the two plain counterparts of the
        /// NT types; LoadInitialRoutingData skips boards of any other type.
        /// </summary>
        public bool IsSupportedDisplayType(int displayId)
        {
            switch (GetDisplayType(displayId))
            {
                case DisplayBoardTypes.MireVia:
                case DisplayBoardTypes.DelphiStandard:
                case DisplayBoardTypes.DelphiStandardNT:
                case DisplayBoardTypes.MireViaNT:
                case DisplayBoardTypes.SimpleOCD:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Under manual routing each NT type matches both itself and its plain counterpart, and
        /// SimpleOCD matches only SimpleOCD. Otherwise only a type that IsAtgDisplayType accepts
        /// matches, and then only itself. Example: MireVia with MireViaNT gives true under manual
        /// routing but false otherwise, because MireVia is not an ATG type.
        /// </summary>
        public bool IsEquivalent(DisplayBoardTypes type1, DisplayBoardTypes type2)
        {
            if (IsManualRoutingEnabled)
            {
                switch (type1)
                {
                    case DisplayBoardTypes.MireVia:
                    case DisplayBoardTypes.MireViaNT:
                        return type2 == DisplayBoardTypes.MireVia || type2 == DisplayBoardTypes.MireViaNT;
                    case DisplayBoardTypes.DelphiStandard:
                    case DisplayBoardTypes.DelphiStandardNT:
                        return type2 == DisplayBoardTypes.DelphiStandard || type2 == DisplayBoardTypes.DelphiStandardNT;
                    case DisplayBoardTypes.SimpleOCD:
                        return type2 == DisplayBoardTypes.SimpleOCD;
                    default:
                        return false;
                }
            }

            if (IsAtgDisplayType(type1))
                return type1 == type2;

            return false;
        }

        /// <summary>
        /// Searches the table by terminal through FindRoute, which can resync the table from the
        /// store; when nothing matches it returns a default route whose ids are 0.
        /// </summary>
        public DisplayTerminalData GetDisplayRoute(int terminalId)
        {
            return FindRoute(_TransactionLogData, route => route.InitCtrlTerm == terminalId);
        }

        /// <summary>
        /// Same as GetDisplayRoute but matches on display id.
        /// </summary>
        public DisplayTerminalData GetTerminalRoute(int displayId)
        {
            return FindRoute(_TransactionLogData, route => route.DisplayID == displayId);
        }

        /// <summary>
        /// Returns 0 when the terminal has no route, since the default route's DisplayID is 0.
        /// </summary>
        public int GetDisplayId(int terminalId)
        {
            return GetDisplayRoute(terminalId).DisplayID;
        }

        public int GetTerminalId(int displayId)
        {
            return GetTerminalRoute(displayId).InitCtrlTerm;
        }

        /// <summary>
        /// Maps terminal to display through the routing table, then display to a configuration
        /// entry, then returns that entry's IP address. An empty string comes back for a terminal
        /// id below 1, a terminal with no route (display 0 matches no entry, because GetRendaTros
        /// rejects ids of 0 or less), missing configuration, or an exception.
        /// </summary>
        public string GetDisplayAddressFromTerminalId(int terminalId)
        {
            try
            {
                if (terminalId <= 0)
                {
                    Debout.Write(LogSeverityLevel.Error, "GetDisplayAddress(): Invalid parameter: Terminal ID = {0}", IdToString(terminalId));
                    return string.Empty;
                }

                int displayId = GetDisplayId(terminalId);
                int index = GetRendaTroIndex(displayId, false);
                if (index < 0)
                    return string.Empty;

                RendaTros[] rendaTros = GetRendaTros();
                return rendaTros[index].IPAddress;
            }
            catch (Exception ex)
            {
                Debout.WriteException("DisplayRoutes.GetDisplayAddress()", ex, "GetDisplayAddressFromTerminalId", 735);
            }

            return string.Empty;
        }

        /// <summary>
        /// Logs the table row by row with its position number; debugLevel is passed through to the
        /// writer to choose the level.
        /// </summary>
        private void PrintRouteTable(int debugLevel, DisplayTerminalData[] routes)
        {
            if (routes == null)
                return;

            Debout.Write(debugLevel, LogSeverityLevel.Medium, "-----------------------------------------------");
            Debout.Write(debugLevel, LogSeverityLevel.Medium, "| Route | Displayboard | Terminal | Connected |");
            Debout.Write(debugLevel, LogSeverityLevel.Medium, "|-------|--------------| ---------|-----------|");
            int routeNumber = 0;
            foreach (DisplayTerminalData route in routes)
            {
                Debout.Write(debugLevel, LogSeverityLevel.Medium, "| {0, -5} | {1, -12} | {2, -8} | {3, -9} |",
                    IdToString(routeNumber), IdToString(route.DisplayID), IdToString(route.InitCtrlTerm), route.Connected.ToString());
                routeNumber++;
            }
            Debout.Write(debugLevel, LogSeverityLevel.Medium, "-----------------------------------------------");
        }

        /// <summary>
        /// Saves only into an empty slot (DisplayID of 0 or less), so the oldest route survives
        /// repeated temporary reroutes. Example: display 3 on terminal 1 is rerouted to terminal 2,
        /// so slot 0 becomes {3,1}; a second reroute to terminal 4 before restore leaves slot 0 as
        /// {3,1}.
        /// </summary>
        private void SavePreviousRoute(int slot, DisplayTerminalData route)
        {
            if (_SavedRouteData[slot].DisplayID > 0)
            {
                Debout.Write(LogSeverityLevel.Medium, "SavePreviousRoute : Keeping previous routing {{Terminal = {0}, DisplayBoard = {1}}} until it can be restored",
                    _SavedRouteData[slot].InitCtrlTerm, _SavedRouteData[slot].DisplayID);
                return;
            }

            Debout.Write(LogSeverityLevel.Medium, "SavePreviousRoute : Saving previous routing {{Terminal = {0}, DisplayBoard = {1}}}", route.InitCtrlTerm, route.DisplayID);
            _SavedRouteData[slot] = route;
        }

        /// <summary>
        /// True while either saved slot holds a route; Reroute refuses permanent reroutes while
        /// this is true.
        /// </summary>
        public bool RestoreRequired
        {
            get
            {
                bool nothingSaved = _SavedRouteData[0].IsEmpty && _SavedRouteData[1].IsEmpty;
                return !nothingSaved;
            }
        }

        /// <summary>
        /// Writes saved routes back under manual routing and returns true only when at least one
        /// saved route was still pending after the checks. A slot whose route already matches the
        /// store is just cleared. A display held by another connected terminal makes the method
        /// return false with the slots kept, so the restore can be tried again. If the local
        /// terminal's client is connected, it is cleared, closed and reopened around the rewrite.
        /// </summary>
        public bool RestoreRoute(int localTerminal, ClearDisplayDelegate ClearDisplay)
        {
            try
            {
                if (!RestoreRequired)
                    return false;

                if (localTerminal < 1)
                {
                    Debout.Write(LogSeverityLevel.Error, "DisplayRoutes.RestoreRoute() : Invalid parameter : localTerminal = {0}", IdToString(localTerminal));
                    return false;
                }

                if (IsManualRoutingEnabled)
                {
                    int first = 0;
                    int second = 1;

                    // Syncing first makes the comparisons below use stored values rather than
                    // possibly outdated in-memory ones.
                    if (!SyncRoutingData(_TransactionLogData))
                    {
                        Debout.Write(LogSeverityLevel.Error, "DisplayRoutes.RestoreRoute() : Could not restore previous routes");
                        return false;
                    }

                    int firstIndex = GetDisplayAttributeIndex(_SavedRouteData[first].DisplayID);
                    int secondIndex = GetDisplayAttributeIndex(_SavedRouteData[second].DisplayID);
                    // Neither saved display is in the table, so there is nothing to restore and
                    // the slots are left as they are.
                    if (firstIndex < 0 && secondIndex < 0)
                        return false;

                    Debout.Write(LogSeverityLevel.Medium, "RestoreRoute(localTerminal = {0}) : Checking if previous route(s) can be restored", IdToString(localTerminal));

                    bool reconnect = false;
                    if (firstIndex >= 0)
                    {
                        if (_SavedRouteData[first].InitCtrlTerm == _TransactionLogData[firstIndex].InitCtrlTerm &&
                            _SavedRouteData[first].DisplayID == _TransactionLogData[firstIndex].DisplayID)
                        {
                            Debout.Write(LogSeverityLevel.Medium, "Restore T1: Terminal {0} is already routed to display {1}",
                                IdToString(_TransactionLogData[firstIndex].InitCtrlTerm), IdToString(_TransactionLogData[firstIndex].DisplayID));
                            // The store already has the saved route, so the slot is emptied and
                            // index -1 marks it as done.
                            _SavedRouteData[first] = default(DisplayTerminalData);
                            firstIndex = -1;
                        }
                        else if (_TransactionLogData[firstIndex].Connected)
                        {
                            if (_TransactionLogData[firstIndex].InitCtrlTerm != localTerminal)
                            {
                                Debout.Write(LogSeverityLevel.Warning, "Restore T1: Cannot Restore terminal {0} to display {1} while terminal {2} is still connected to display {3}",
                                    IdToString(_SavedRouteData[first].InitCtrlTerm), IdToString(_SavedRouteData[first].DisplayID),
                                    IdToString(_TransactionLogData[firstIndex].InitCtrlTerm), IdToString(_TransactionLogData[firstIndex].DisplayID));
                                // Returning here keeps both slots, so a later call can retry once
                                // the other terminal disconnects.
                                return false;
                            }
                            // The local terminal's own connection must be closed before its route
                            // changes and reopened after.
                            reconnect = true;
                        }
                    }

                    if (secondIndex >= 0)
                    {
                        if (_SavedRouteData[second].InitCtrlTerm == _TransactionLogData[secondIndex].InitCtrlTerm &&
                            _SavedRouteData[second].DisplayID == _TransactionLogData[secondIndex].DisplayID)
                        {
                            Debout.Write(LogSeverityLevel.Medium, "Restore T2: Terminal {0} is already routed to display {1}",
                                IdToString(_TransactionLogData[secondIndex].InitCtrlTerm), IdToString(_TransactionLogData[secondIndex].DisplayID));
                            _SavedRouteData[second] = default(DisplayTerminalData);
                            secondIndex = -1;
                        }
                        else if (_TransactionLogData[secondIndex].Connected)
                        {
                            if (_TransactionLogData[secondIndex].InitCtrlTerm != localTerminal)
                            {
                                Debout.Write(LogSeverityLevel.Warning, "Restore T2: Cannot Restore terminal {0} to display {1} while terminal {2} is still connected to display {3}",
                                    IdToString(_SavedRouteData[second].InitCtrlTerm), IdToString(_SavedRouteData[second].DisplayID),
                                    IdToString(_TransactionLogData[secondIndex].InitCtrlTerm), IdToString(_TransactionLogData[secondIndex].DisplayID));
                                return false;
                            }
                            reconnect = true;
                        }
                    }

                    // ClearDisplay runs before CloseClient so the board is cleared while the
                    // connection is still open; CloseClient then marks the current entry as not
                    // connected.
                    if (reconnect)
                    {
                        if (ClearDisplay != null)
                        {
                            ClearDisplay();
                        }
                        CloseClient(localTerminal);
                    }

                    Debout.Write(LogSeverityLevel.Medium, "RestoreRoute(localTerminal = {0}) : Restoring route(s)", IdToString(localTerminal));

                    if (firstIndex >= 0)
                    {
                        // A saved route with no terminal is dropped without writing, and the slot
                        // is emptied in either case.
                        if (_SavedRouteData[first].InitCtrlTerm > 0)
                        {
                            _TransactionLogData[firstIndex] = _SavedRouteData[first];
                            SetDisplayAttribute(firstIndex, _TransactionLogData[firstIndex]);
                        }
                        _SavedRouteData[first] = default(DisplayTerminalData);
                    }

                    if (secondIndex >= 0)
                    {
                        if (_SavedRouteData[second].InitCtrlTerm > 0)
                        {
                            _TransactionLogData[secondIndex] = _SavedRouteData[second];
                            SetDisplayAttribute(secondIndex, _TransactionLogData[secondIndex]);
                        }
                        _SavedRouteData[second] = default(DisplayTerminalData);
                    }

                    // Clearing the error lets the reopened client send, and stops OpenClient from
                    // treating this check as already failed.
                    if (reconnect || firstIndex >= 0 || secondIndex >= 0)
                    {
                        CommunicationsError = false;
                    }

                    if (reconnect && !OpenClient(localTerminal, _CheckNumber))
                    {
                        // reconnect is only set on paths that leave their index at 0 or above, so
                        // at least one of the two indexes here is valid.
                        int logIndex = firstIndex >= 0 ? firstIndex : secondIndex;
                        Debout.Write(LogSeverityLevel.Error, "RestoreRoute() : Could not open client connection to DisplayBoard = {0}",
                            IdToString(_TransactionLogData[logIndex].DisplayID));
                    }

                    // Only a restored route produces true; when all slots matched the store
                    // already, the result is false.
                    if (firstIndex >= 0 || secondIndex >= 0)
                    {
                        PrintRouteTable(2, _TransactionLogData);
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException("DisplayRoutes.RestoreRoute", ex, "RestoreRoute", 985);
            }

            return false;
        }

        /// <summary>
        /// Manual-routing only: routes terminalId to displayId and removes terminalId from the
        /// display it had before. localTerminal is the terminal whose client may need closing and
        /// reopening. With currentOrderOnly the replaced routes are saved for RestoreRoute. Returns
        /// true only when the display's attribute was written. DisplayBoardInUseException is
        /// rethrown when another terminal holds a connection; other exceptions are logged and give
        /// false.
        /// </summary>
        public bool Reroute(int localTerminal, int terminalId, int displayId, bool currentOrderOnly, ClearDisplayDelegate clearDisplay)
        {
            try
            {
                Debout.Write(LogSeverityLevel.Medium, "DisplayRoutes.Reroute() : localTerminal = {0}, terminalId = {1}, displayId = {2}, currentOderOnly = {3}",
                    IdToString(localTerminal), IdToString(terminalId), IdToString(displayId), currentOrderOnly.ToString());

                if (!IsManualRoutingEnabled)
                    return false;

                if (localTerminal < 1)
                {
                    Debout.Write(LogSeverityLevel.Error, "DisplayRoutes.Reroute() : Invalid parameter : localTerminal = {0}", IdToString(localTerminal));
                    return false;
                }

                if (terminalId < 1)
                {
                    Debout.Write(LogSeverityLevel.Error, "DisplayRoutes.Reroute() : Invalid parameter : terminalId = {0}", IdToString(terminalId));
                    return false;
                }

                if (displayId < 1)
                {
                    Debout.Write(LogSeverityLevel.Error, "DisplayRoutes.Reroute() : Invalid parameter : displayId = {0}", IdToString(displayId));
                    return false;
                }

                // A permanent reroute is refused while a temporary one still awaits restore;
                // further temporary reroutes are allowed, and SavePreviousRoute keeps the first
                // saved routes.
                if (RestoreRequired && !currentOrderOnly)
                {
                    Debout.Write(LogSeverityLevel.Warning, "DisplayRoutes.Reroute() : Received unexpected reroute message before previous routing was restored");
                    return false;
                }

                // Resync first so the indexes and Connected flags below reflect the store.
                if (!SyncRoutingData(_TransactionLogData))
                    return false;

                int displayIndex = GetDisplayAttributeIndex(displayId);
                // The terminal may have no current display, which gives -1.
                int terminalIndex = GetDisplayAttributeIndexFromTerminal(terminalId);

                if (displayIndex < 0)
                {
                    if (IsDisplayActive(displayId))
                    {
                        Debout.Write(LogSeverityLevel.Error, "DisplayRoutes.Reroute() : Could not find active DisplayBaord {0} in routing table", IdToString(displayId));
                    }
                    else
                    {
                        Debout.Write(LogSeverityLevel.Warning, "DisplayRoutes.Reroute() : Cannot reroute inactive DisplayBaord {0}.", IdToString(displayId));
                    }
                    return false;
                }

                // Both indexes can only be equal here when both are 0 or above, because a display
                // index below 0 has already returned; the route already exists, so nothing changes
                // and false is returned.
                if (terminalIndex == displayIndex)
                {
                    Debout.Write(LogSeverityLevel.Medium, "DisplayRoutes.Reroute() : Terminal {0} is already routed to DisplayBaord {1}", IdToString(terminalId), IdToString(displayId));
                    return false;
                }

                bool reconnect = false;
                // A display connected by another terminal cannot be taken; if the local terminal
                // holds it, the client is closed now and reopened after the rewrite.
                if (_TransactionLogData[displayIndex].Connected)
                {
                    if (_TransactionLogData[displayIndex].InitCtrlTerm != localTerminal)
                    {
                        Debout.Write(LogSeverityLevel.Warning, "Route T1: Cannot Reroute terminal {0} to display {1} while terminal {2} is still connected to display {3}",
                            IdToString(terminalId), IdToString(displayId),
                            IdToString(_TransactionLogData[displayIndex].InitCtrlTerm), IdToString(_TransactionLogData[displayIndex].DisplayID));
                        throw new DisplayBoardInUseException(_TransactionLogData[displayIndex].DisplayID, _TransactionLogData[displayIndex].InitCtrlTerm);
                    }
                    reconnect = true;
                }

                // The same rule applies to the display the terminal is leaving.
                if (terminalIndex >= 0 && _TransactionLogData[terminalIndex].Connected)
                {
                    if (_TransactionLogData[terminalIndex].InitCtrlTerm != localTerminal)
                    {
                        Debout.Write(LogSeverityLevel.Warning, "Route T2: Cannot Reroute terminal {0} to display {1} while terminal {2} is still connected to display {3}",
                            IdToString(terminalId), IdToString(displayId),
                            IdToString(_TransactionLogData[terminalIndex].InitCtrlTerm), IdToString(_TransactionLogData[terminalIndex].DisplayID));
                        throw new DisplayBoardInUseException(_TransactionLogData[terminalIndex].DisplayID, _TransactionLogData[terminalIndex].InitCtrlTerm);
                    }
                    reconnect = true;
                }

                if (reconnect)
                {
                    if (clearDisplay != null)
                    {
                        clearDisplay();
                    }
                    CloseClient(localTerminal);
                }

                // Captured before being overwritten so it can be saved for a later restore.
                DisplayTerminalData previousDisplayRoute = _TransactionLogData[displayIndex];
                // The new route starts disconnected; OpenClient marks it connected when a client
                // opens.
                var newRoute = new DisplayTerminalData();
                newRoute.Connected = false;
                newRoute.DisplayID = displayId;
                newRoute.InitCtrlTerm = terminalId;

                // The table is only changed when the store accepts the new display route; if not,
                // both tables stay as they were and false is returned.
                bool updated = SetDisplayAttribute(displayIndex, newRoute);
                if (updated)
                {
                    if (currentOrderOnly)
                    {
                        SavePreviousRoute(0, previousDisplayRoute);
                    }
                    _TransactionLogData[displayIndex] = newRoute;

                    // Clears the terminal from its old display so a terminal routes to at most one
                    // display. Example: terminal 2 on display 5 at index 1 is rerouted to display
                    // 3 at index 0, giving index 0 = {3,2,not connected} and index 1 = {5,0}; with
                    // currentOrderOnly slot 0 keeps index 0's old route and slot 1 keeps {5,2}.
                    if (terminalIndex >= 0)
                    {
                        DisplayTerminalData previousTerminalRoute = _TransactionLogData[terminalIndex];
                        DisplayTerminalData clearedRoute = _TransactionLogData[terminalIndex];
                        clearedRoute.InitCtrlTerm = 0;
                        SetDisplayAttribute(terminalIndex, clearedRoute);
                        if (currentOrderOnly)
                        {
                            SavePreviousRoute(1, previousTerminalRoute);
                        }
                        _TransactionLogData[terminalIndex] = clearedRoute;
                    }
                }

                if (updated || reconnect)
                {
                    CommunicationsError = false;
                }

                // Reopening happens after the table is rewritten, so OpenCheck sees the new
                // routes.
                if (reconnect && !OpenClient(localTerminal, _CheckNumber))
                {
                    Debout.Write(LogSeverityLevel.Error, "Reroute() : Could not open client connection to DisplayBoard = {0}", IdToString(_TransactionLogData[displayIndex].DisplayID));
                }

                if (updated)
                {
                    PrintRouteTable(0, _TransactionLogData);
                }

                return updated;
            }
            catch (DisplayBoardInUseException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Debout.WriteException("DisplayRoutes.Reroute()", ex, "Reroute", 1217);
            }

            return false;
        }

        /// <summary>
        /// Forwards to the current client, so a client must be open when this is called.
        /// </summary>
        public void QueueSendDataCommand()
        {
            _Client.QueueSendDataCommand();
        }

        public void UnqueueSendDataCommand()
        {
            _Client.UnqueueSendDataCommand();
        }

        /// <summary>
        /// Attribute value format: the terminal name alone, or the name followed by "," and the
        /// connected marker when connected.
        /// </summary>
        private static string BuildTerminalAttributeValue(string terminalName, bool connected)
        {
            if (connected)
                return terminalName + "," + _Connected;

            return terminalName;
        }

        /// <summary>
        /// Splits on commas: the first part is the terminal name, and connected is true only when
        /// the second part exactly equals the marker. Example: "N_4,Connected" gives N_4 and true,
        /// while "N_4" or "N_4,other" give N_4 and false. A null or empty value gives false.
        /// </summary>
        private static bool ParseTerminalAttributeValue(string value, out string terminalName, out bool connected)
        {
            terminalName = string.Empty;
            connected = false;
            try
            {
                if (!string.IsNullOrEmpty(value))
                {
                    string[] parts = value.Split(new[] { ',' });
                    if (parts.Length > 0)
                    {
                        terminalName = parts[0];
                        if (parts.Length > 1 && !string.IsNullOrEmpty(parts[1]))
                        {
                            connected = _Connected.Equals(parts[1]);
                        }
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException("DisplayRoutes.ParseTerminalAttributeValue()", ex, "ParseTerminalAttributeValue", 1278);
            }

            return false;
        }

        /// <summary>
        /// Both wrappers go through the shared static lookup, so instance and static code use the
        /// same store.
        /// </summary>
        private static bool GetDisplayAttribute(int index, int displayId, out DisplayTerminalData data)
        {
            return displayAttributeLookup.GetDisplayAttribute(index, displayId, out data);
        }

        private static bool SetDisplayAttribute(int index, DisplayTerminalData data)
        {
            return displayAttributeLookup.SetDisplayAttribute(index, data);
        }

        /// <summary>
        /// Finds the first matching entry, then checks that entry's terminal against the store; on
        /// a mismatch the whole table is resynced in place and the search repeated, and a failed
        /// sync gives -1. Example: the table says display 3 has terminal 1 but the store says 2;
        /// searching for terminal 1 finds the entry, sees the mismatch, resyncs, and the repeated
        /// search returns -1. Only the matched entry is checked, so a search that finds nothing
        /// causes no sync.
        /// </summary>
        private static int FindRouteIndex(DisplayTerminalData[] routes, Predicate<DisplayTerminalData> match)
        {
            int index = Array.FindIndex(routes, match);
            DisplayTerminalData stored;
            if (index >= 0 && GetDisplayAttribute(index, routes[index].DisplayID, out stored) && stored.InitCtrlTerm != routes[index].InitCtrlTerm)
            {
                // The stored routing changed, so resynchronize before searching again
                index = -1;
                if (SyncRoutingData(routes))
                {
                    index = Array.FindIndex(routes, match);
                }
            }
            return index;
        }

        /// <summary>
        /// Returns a copy of the entry, or a default route when nothing matches.
        /// </summary>
        private static DisplayTerminalData FindRoute(DisplayTerminalData[] routes, Predicate<DisplayTerminalData> match)
        {
            int index = FindRouteIndex(routes, match);
            if (index >= 0)
                return routes[index];

            return default(DisplayTerminalData);
        }

        /// <summary>
        /// Returns the first entry with that display id, or a default ActivationData when none
        /// matches.
        /// </summary>
        private static ActivationData FindActivationData(ActivationData[] activationData, int displayId)
        {
            return Array.Find(activationData, a => a.DisplayId == displayId);
        }

        /// <summary>
        /// Caches the decimal text per id so repeated logging reuses one string.
        /// </summary>
        private static string IdToString(int id)
        {
            if (!_IdStrings.ContainsKey(id))
            {
                _IdStrings.Add(id, id.ToString());
            }
            return _IdStrings[id];
        }

        /// <summary>
        /// Builds the name from the current GetTermStr result and caches it; a later change in
        /// GetTermStr does not affect ids already cached. The reverse mapping is only added when
        /// the name is not yet known.
        /// </summary>
        private static string GetTerminalName(int terminalId)
        {
            if (!_TerminalNames.ContainsKey(terminalId))
            {
                string name = GetTermStr() + "_" + IdToString(terminalId);
                _TerminalNames.Add(terminalId, name);
                if (!_NamesToIds.ContainsKey(name))
                {
                    _NamesToIds.Add(name, terminalId);
                }
            }
            return _TerminalNames[terminalId];
        }

        /// <summary>
        /// The display name doubles as the attribute name under which the route for this display is
        /// stored.
        /// </summary>
        private static string GetDisplayName(int displayId)
        {
            if (!_DisplayNames.ContainsKey(displayId))
            {
                string name = "DsplyBrd_" + IdToString(displayId);
                _DisplayNames.Add(displayId, name);
                if (!_NamesToIds.ContainsKey(name))
                {
                    _NamesToIds.Add(name, displayId);
                }
            }
            return _DisplayNames[displayId];
        }

        /// <summary>
        /// Resolves a name through the reverse cache, otherwise parses the text after the first
        /// underscore. Example: "DsplyBrd_12" has '_' at 8, parsing starts at 9, and "12" gives 12,
        /// which is then cached. "_5" (underscore first), "Name_" (nothing after it) and "A_B_3"
        /// (text "B_3" not a number) all give -1 with an error logged. A parsed negative number is
        /// logged and returned as is, without caching.
        /// </summary>
        private static int GetIdFromName(string name)
        {
            int id = -1;
            if (string.IsNullOrEmpty(name))
            {
                Debout.Write(LogSeverityLevel.Warning, "DisplayRoutes.GetIdFromName() : Invalid argument : name is Null or Empty");
                return id;
            }

            if (_NamesToIds.TryGetValue(name, out id))
                return id;

            id = -1;
            int position = name.IndexOf('_');
            // The prefix increment moves past the underscore before the length check, so a
            // trailing underscore is rejected.
            if (position > 0 && ++position < name.Length)
            {
                if (!int.TryParse(name.Substring(position), out id))
                {
                    id = -1;
                }
            }

            if (id < 0)
            {
                Debout.Write(LogSeverityLevel.Error, "DisplayRoutes.GetIdFromName() : Invalid string format : name = \"{0}\" : Expected name format NAME_ID", name);
            }
            else
            {
                _NamesToIds.Add(name, id);
            }

            return id;
        }

        /// <summary>
        /// Runs only under manual routing. It reads every stored route and counts entries that have
        /// a terminal and entries whose terminal differs from the table. If every entry is
        /// assigned, or any is reassigned, the store is treated as set by the customer and only
        /// logged. Otherwise table routes are written into entries with no stored terminal.
        /// Example: stored {1,0,0} against table {1,2,3} writes entries 1 and 2; stored {4,0,0}
        /// counts one reassignment and writes nothing. An empty table counts as all assigned.
        /// </summary>
        private static bool RepairTransactionLogRoutingData(DisplayTerminalData[] routes)
        {
            if (!AreWeUsingManualRouting())
                return true;

            Debout.Write(LogSeverityLevel.Medium, "Validating transaction log routing data for Manual-Routing");

            int assignedCount = 0;
            int reassignedCount = 0;
            var storedRoutes = new DisplayTerminalData[routes.Length];
            for (int i = 0; i < routes.Length; i++)
            {
                DisplayTerminalData stored;
                if (GetDisplayAttribute(i, routes[i].DisplayID, out stored))
                {
                    // The display id is taken from the table so it matches the entry regardless of
                    // what the lookup filled in.
                    stored.DisplayID = routes[i].DisplayID;
                    storedRoutes[i] = stored;
                    if (stored.InitCtrlTerm > 0)
                    {
                        assignedCount++;
                        if (stored.InitCtrlTerm != routes[i].InitCtrlTerm)
                        {
                            reassignedCount++;
                        }
                    }
                }
            }

            bool customerRouted = false;
            if (assignedCount == routes.Length)
            {
                Debout.Write(LogSeverityLevel.Medium, "All OCDs have been assigned : Customer is responsible for manual routing at this point");
                customerRouted = true;
            }
            else if (reassignedCount > 0)
            {
                Debout.Write(LogSeverityLevel.Medium, "{0} of the OCDs has been assigned a terminal other than it intial terminal : Customer is responsible for manual routing at this point", reassignedCount);
                customerRouted = true;
            }

            if (customerRouted)
            {
                for (int i = 0; i < storedRoutes.Length; i++)
                {
                    if (storedRoutes[i].InitCtrlTerm > 0)
                    {
                        Debout.Write(LogSeverityLevel.Medium, "Terminal {0} is assigned to Display-Board {1}", storedRoutes[i].InitCtrlTerm, storedRoutes[i].DisplayID);
                    }
                    else
                    {
                        Debout.Write(LogSeverityLevel.Medium, "No Terminal is assigned to Display-Board {0}", storedRoutes[i].DisplayID);
                    }
                }
                return true;
            }

            Debout.Write("Updating transaction log routing data for Manual-Routing");
            for (int i = 0; i < routes.Length; i++)
            {
                // An entry whose read failed keeps the default stored route with terminal 0, so it
                // is written too; the first failed write stops the pass with false.
                if (storedRoutes[i].InitCtrlTerm <= 0 && !SetDisplayAttribute(i, routes[i]))
                {
                    Debout.Write(LogSeverityLevel.Error, "Could not update route for DisplayBoard {0}", routes[i].DisplayID.ToString());
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Runs the one-time repair first, then walks the table: a stored route replaces the table
        /// entry, and an entry with no stored route is written to the store. The first failed write
        /// returns false, and entries already processed keep their new values.
        /// </summary>
        private static bool SyncRoutingData(DisplayTerminalData[] routes)
        {
            if (!_RepairedRouting)
            {
                // A failed repair leaves the flag false, so the next sync tries again.
                _RepairedRouting = RepairTransactionLogRoutingData(routes);
                if (!_RepairedRouting)
                {
                    Debout.Write(LogSeverityLevel.Medium, "SyncRoutingData : RepairTransactionLogRoutingData failed to make repairs");
                    return false;
                }
                Debout.Write(LogSeverityLevel.Medium, "SyncRoutingData : RepairTransactionLogRoutingData completed successfully");
            }

            Debout.Write("Synchronizing routing data");
            for (int i = 0; i < routes.Length; i++)
            {
                DisplayTerminalData stored;
                if (GetDisplayAttribute(i, routes[i].DisplayID, out stored))
                {
                    routes[i] = stored;
                }
                else if (!SetDisplayAttribute(i, routes[i]))
                {
                    Debout.Write(LogSeverityLevel.Error, "Could not Synchronize route for DisplayBoard {0}", routes[i].DisplayID.ToString());
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Both helpers search the instance table through FindRouteIndex, so they can trigger a
        /// resync.
        /// </summary>
        private int GetDisplayAttributeIndexFromTerminal(int terminalId)
        {
            return FindRouteIndex(_TransactionLogData, route => route.InitCtrlTerm == terminalId);
        }

        private int GetDisplayAttributeIndex(int displayId)
        {
            return FindRouteIndex(_TransactionLogData, route => route.DisplayID == displayId);
        }

        /// <summary>
        /// Computed on first read and cached, so later routing changes are not reflected.
        /// </summary>
        public IList<DisplayTerminalData> AutoRouteData
        {
            get { return _AutoRouteData ?? (_AutoRouteData = GetAutoRouteData()); }
        }

        /// <summary>
        /// Without auto routing the result is an empty list rather than null.
        /// </summary>
        private IList<DisplayTerminalData> GetAutoRouteData()
        {
            if (SupportsAutoRouting)
            {
                return GetDisplayTerminalData();
            }

            return new List<DisplayTerminalData>();
        }

        /// <summary>
        /// Builds the routing table once from board data, skipping boards that are inactive, of an
        /// unsupported type or without configuration. With auto routing, an ATG-type board missing
        /// from the auto-route data is skipped, and the terminal is only filled in under manual
        /// routing, from the board row when unmatched or from the auto-route entry when matched.
        /// Without auto routing the board's InitCtrlTerm is used when positive, else its terminal.
        /// Returns true only if at least one entry was kept.
        /// </summary>
        private bool LoadInitialRoutingData()
        {
            if (_TransactionLogData != null)
                return true;

            // Rows are processed in list order, and that order fixes each table index and so each
            // attribute object id.
            var displayBoardData = GetDisplayBoardData();
            IList<DisplayTerminalData> autoRouteData = null;
            if (SupportsAutoRouting) 
            {
                autoRouteData = GetDisplayTerminalData();
                foreach (var displayTerminalData in autoRouteData)
                {
                    Debout.Write("ORIGINALROUTING: DisplayID {0}, InitCtrlTerm {1}", displayTerminalData.DisplayID, displayTerminalData.InitCtrlTerm);
                }
            }

            var terminalData = new List<DisplayTerminalData>(displayBoardData.Count);
            for (int i = 0; i < displayBoardData.Count; i++)
            {
                DisplayTerminalData data = new DisplayTerminalData();
                int id = displayBoardData[i].id;
                // Skip non-Active OCD Displays
                if (!displayBoardData[i].is_active)
                {
                    Debout.Write(LogSeverityLevel.Medium, "Display board {0} of type {1} is not active",
                        IdToString(id), GetDisplayType(id).ToString());
                    continue;
                }

                // GetDisplayType and IsSupportedDisplayType read the activation list, which is why
                // the constructor builds it first.
                if (!IsSupportedDisplayType(id))
                {
                    Debout.Write(LogSeverityLevel.Medium, "Active display board {0} of type {1} is not supported by ATG",
                        IdToString(id), GetDisplayType(id).ToString());
                    continue;
                }

                // This call loads and caches the configuration on first use; boards missing from
                // it never enter the table.
                int index = GetRendaTroIndex(id);
                if (index < 0)
                {
                    Debout.Write(LogSeverityLevel.Warning,
                        "Missing ATG Configuration for DisplayBoard {0}", IdToString(id));
                    continue;
                }

                data.DisplayID = id;
                data.InitCtrlTerm = 0;
                data.Connected = false;

                if (SupportsAutoRouting)
                {
                    // Routing data from transaction log.
                    // NOTE: Do not invert the logical order of setting the default terminal to zero and searching
                    // NOTE: the routing data. That is, make sure to search the routing data after setting the
                    // NOTE: default terminal to zero.
                    int matchIndex = autoRouteData.FindIndex(x => x.DisplayID == data.DisplayID);
                    // A board absent from the auto-route data is only kept when it is not an ATG
                    // type.
                    if (matchIndex < 0)
                    {
                        if (IsAtgDisplayType(data.DisplayID))
                        {
                            Debout.Write(LogSeverityLevel.Medium,"No terminal assigned to active display board {0}",
                                IdToString(data.DisplayID));
                            continue;
                        }

                        if (IsManualRoutingEnabled)
                        {
                            data.InitCtrlTerm = displayBoardData[i].terminal;
                        }
                    }
                    else
                    {
                        if (IsManualRoutingEnabled)
                        {
                            data.InitCtrlTerm = autoRouteData[matchIndex].InitCtrlTerm;
                        }
                    }
                }
                else
                {
                    if (displayBoardData[i].InitCtrlTerm > 0)
                    {
                        data.InitCtrlTerm = displayBoardData[i].InitCtrlTerm;
                    }
                    else
                    {
                        data.InitCtrlTerm = displayBoardData[i].terminal;
                    }
                }

                terminalData.Add(data);
            }

            // Once assigned, the early return at the top prevents any reload for this instance.
            _TransactionLogData = terminalData.ToArray();

            Debout.Write(LogSeverityLevel.Medium, "Default Display board data loaded");
            PrintRouteTable(0, _TransactionLogData);
            return _TransactionLogData.Length > 0;
        }

        /// <summary>
        /// Finds the configuration item whose DisplayId text parses to id and parses its
        /// IsSimpleOcd text with bool.TryParse; a missing item or unparsable text gives false.
        /// </summary>
        private bool IsSimpleOcd( IList<DisplayBoards.DisplayBoardItem> boardConfigs, int id)
        {
            var findIndex = boardConfigs.FindIndex(0, item => {int i; return int.TryParse(item.DisplayId, out i) && i == id; });
            if (findIndex < 0)
                return false;

            bool retVal = false;
            if (bool.TryParse(boardConfigs[findIndex].IsSimpleOcd, out retVal))
                return retVal;

            return false;
        }

        /// <summary>
        /// Builds the activation list once from database rows, replacing a board's type with
        /// SimpleOCD when configuration marks it so. The two data calls are made before the try
        /// block, so exceptions from them reach the caller, while errors inside the loop are logged
        /// and give false.
        /// </summary>
        private bool ActvDsplsSetup()
        {
            if (_ActvDspls != null)
                return true;

            var displayBoardInfo = GetDisplayBoardData();
            var boardConfigs = GetDisplayBoards();

            try
            {
                _ActvDspls = new ActivationData[displayBoardInfo.Count];
                for (int i = 0; i < displayBoardInfo.Count; i++)
                {
                    _ActvDspls[i] = new ActivationData { DisplayId = displayBoardInfo[i].id, Type = displayBoardInfo[i].type, IsActive = displayBoardInfo[i].is_active };

                    // Change type of simple OCD's, since Simple Displays look like Standard Displays to the DB
                    if (IsSimpleOcd(boardConfigs, displayBoardInfo[i].id))
                    {
                        Debout.Write(LogSeverityLevel.Warning, "Changing Display Board {0} type from ({1}) to ({2})", displayBoardInfo[i].id.ToString(), _ActvDspls[i].Type.ToString("G"), DisplayBoardTypes.SimpleOCD.ToString("G"));
                        _ActvDspls[i].Type = DisplayBoardTypes.SimpleOCD;
                    }

                    Debout.Write("ActiveDisplays[{0}]{{ DisplayID = {1}, IsActive = {2} }}", i, IdToString(_ActvDspls[i].DisplayId), _ActvDspls[i].IsActive ? "True" : "False");
                }

                return true;
            }
            catch (Exception ex)
            {
                Debout.WriteException("DisplayRoutes.LoadDisplayActivationData()", ex, "LoadDisplayActivationData", 1821);
            }

            return false;
        }

        /// <summary>
        /// Takes the display id argument to GetDisplayType and returns the default port and a log
        /// name for that type. SimpleOCD gets a name but port 0, and any other type gets port 0 and
        /// an empty name, so callers treat 0 as no default.
        /// </summary>
        private int GetOcdDefaultPortNumber(int displayType, out string whoIs)
        {
            whoIs = String.Empty;
            int portNumber = 0;

            // These are the default OCD Ports
            switch (GetDisplayType(displayType))
            {

                case DisplayBoardTypes.MireVia:
                    whoIs = "DISPLAY_BOARD_MIREVIA";
                    portNumber = 5557;
                    break;
                case DisplayBoardTypes.MireViaNT:
                    whoIs = "DISPLAY_BOARD_MIREVIA_ATG";
                    portNumber = 5557;
                    break;
                case DisplayBoardTypes.DelphiStandard:
                    whoIs = "DISPLAY_BOARD_DELPHI_STANDARD";
                    portNumber = 48501;
                    break;
                case DisplayBoardTypes.DelphiStandardNT:
                    whoIs = "DISPLAY_BOARD_DELPHI_STANDARD_ATG";
                    portNumber = 48501;
                    break;
                case DisplayBoardTypes.SimpleOCD:
                    whoIs = "DISPLAY_BOARD_SIMPLE_OCD_ATG";
                    break;
                
            }
            return portNumber;
        }

        /// <summary>
        /// Logged whenever the board configuration is empty or one of its entries is rejected.
        /// </summary>
        private void PrintAtgConfigError()
        {
            string explination = "\nPlease verify the following:\n  1. The AlohaTransactionGateway.cfg file exists.\n  2. The \"RendaTros\" section exists in the\n     AlohaTransactionGateway.cfg OR\n     AlohaTransactionGateway.RendaTro.cfg file.\n  3. The \"RendaTros\" section contains valid information.";
            Debout.Write(LogSeverityLevel.Medium, explination);
        }

        /// <summary>
        /// Accepts anything IPAddress.Parse accepts and logs the reason for a rejection; the text
        /// is only validated and not kept.
        /// </summary>
        private static bool CheckIpAddress(string cValue)
        {
            try
            {
                IPAddress.Parse(cValue);
                return true;
            }
            catch (ArgumentNullException)
            {
                Debout.Write(LogSeverityLevel.Error, "DisplayRoutes.CheckIpAddress() Exception: Host Address argument is null");
            }
            catch (FormatException)
            {
                Debout.Write(LogSeverityLevel.Error, "DisplayRoutes.CheckIpAddress() Exception: Invalid Host Address Format: {0}", cValue);
                Debout.Write("  Possible causes:");
                Debout.Write("    1) Incomplete address: 192.168.1 or something similar ");
                Debout.Write("    2) A leading 0 indicates that the value is in octal notation (range [0,7]): 08 and above are invalid");
                Debout.Write("          Example: 192.168.1.09 is not valid");
                Debout.Write("       Solution: Remove leading 0");
                Debout.Write("          Example: 192.168.1.9 is valid");

            }
            catch (Exception exception)
            {
                Debout.Write(LogSeverityLevel.Error, "DisplayRoutes.CheckIpAddress(): " + exception.Message);
            }

            return false;
        }

        /// <summary>
        /// Loads configuration on first call and caches it for the instance. One invalid id
        /// (non-numeric, or 0 and below) or invalid IP rejects the whole configuration, leaving the
        /// cache null so later calls retry and log again. An entry with no usable port and no
        /// default for its type is silently skipped. Example: a non-SimpleOCD board whose port text
        /// is empty or 0 gets its type's default port with a warning.
        /// </summary>
        private RendaTros[] GetRendaTros()
        {
            if (_AtgItms == null)
            {
                try
                {
                    IList<DisplayBoards.DisplayBoardItem> displayBoards = GetDisplayBoards();
                    if (displayBoards.Count < 1)
                    {
                        Debout.Write(LogSeverityLevel.Warning, "RendaTros Configuration is missing or empty");
                        PrintAtgConfigError();
                    }
                    else
                    {
                        var dEntries = new List<RendaTros>(displayBoards.Count);
                        string err = null;

                        for (int index = 0; index < displayBoards.Count; index++)
                        {
                            var entry = new RendaTros();
                            DisplayBoards.DisplayBoardItem dbConfigEntry = displayBoards[index];

                            // Get the TelmeRix ID
                            int usrVal;
                            if (int.TryParse(dbConfigEntry.DisplayId, out usrVal))
                            {
                                if (usrVal <= 0)
                                {
                                    err = string.Format("Invalid RendaTro ID = {0}", usrVal.ToString());
                                    // break stops at the first bad entry; the entries already
                                    // parsed are discarded because the array is only stored when
                                    // no error was found.
                                    break;
                                }
                                entry.DisplayId = usrVal;
                            }
                            else
                            {
                                err = string.Format("Invalid RendaTro ID = {0}", dbConfigEntry.DisplayId);
                                break;
                            }

                            // Get the TelmeRix IP Address
                            if (!CheckIpAddress(dbConfigEntry.IPAddress))
                            {
                                // The address is validated here but kept as text; clients are
                                // created from this text later.
                                err = string.Format("Invalid RendaTro IP Address = {0}", dbConfigEntry.IPAddress);
                                break;
                            }
                            entry.IPAddress = dbConfigEntry.IPAddress;

                            // Get the TelmeRix Port

                            // Do not assign a port if this is a Simple OCD, so that no raw bytes are sent to the Simple OCD
                            // when its client connects.
                            DisplayBoardTypes displayType = GetDisplayType(entry.DisplayId);
                            // SimpleOCD entries get port 0 and are marked so GetMyClient builds an
                            // order-point client for them.
                            if (displayType == DisplayBoardTypes.SimpleOCD)
                            {
                                entry.IsSimpleOcd = true;
                                usrVal = 0;
                            }
                            else
                            {
                                // A failed parse leaves usrVal 0, which goes down the default-port
                                // path.
                                int.TryParse(dbConfigEntry.PortNumber, out usrVal);
                                if (usrVal <= 0)
                                {
                                    string whoIs;

                                    int defaultPortNumber = GetOcdDefaultPortNumber(entry.DisplayId, out whoIs);
                                    if (defaultPortNumber <= 0)
                                    {
                                        if (displayType == DisplayBoardTypes.None)
                                        {
                                            continue;
                                        }

                                        Debout.Write(LogSeverityLevel.Warning, "Could not find default port for display type {0}", displayType.ToString());
                                        continue;
                                    }

                                    usrVal = defaultPortNumber;
                                    Debout.Write(LogSeverityLevel.Warning,
                                        "Setting \"{0}\" PortNumber to default value = {1}", whoIs,
                                        defaultPortNumber.ToString());
                                }
                            }
                            // Each stored entry starts with a null client; GetMyClient creates
                            // clients on demand.
                            entry.PortNumber = usrVal;

                            // Initiatilize Client object to null
                            entry.Client = null;

                            // Record RendaTro configuration
                            dEntries.Add(entry);
                        }

                        if (err == null)
                        {
                            _AtgItms = dEntries.ToArray();
                            Debout.Write("Successfully loaded RendaTros Configuration");
                        }
                        else
                        {
                            Debout.Write(LogSeverityLevel.Error, "ATG Configuration : " + err);
                            PrintAtgConfigError();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The cache is left null after an exception so the next call tries again.
                    _AtgItms = null;
                    Debout.WriteException("DisplayRoutes.GetRendaTros()", ex,
                        "GetRendaTros", 2028);
                }
            }

            return _AtgItms;
        }

        /// <summary>
        /// Returns the position of the display in the cached configuration, or -1 when
        /// configuration is unavailable or lacks the display; fLog adds an error log for a missing
        /// display. The cache is never rebuilt once set, so an index stays valid for later lookups.
        /// </summary>
        private int GetRendaTroIndex(int displayBoardId, bool fLog = false)
        {
            int retVal = -1;
            RendaTros[] rendaTros = GetRendaTros();
            if (rendaTros != null)
            {
                retVal = Array.FindIndex(rendaTros, a => a.DisplayId == displayBoardId);
                if (fLog && retVal < 0)
                {
                    Debout.Write(LogSeverityLevel.Error, "Missing ATG Configuration for DisplayBoard {0}",
                        IdToString(displayBoardId));
                }
            }
            return retVal;
        }

        /// <summary>
        /// Reads live data each call rather than the routing table and returns 0 when the terminal
        /// id is below 1 or nothing matches. With auto routing the first auto-route entry for the
        /// terminal wins; otherwise board rows are searched by InitCtrlTerm first and then by
        /// terminal.
        /// </summary>
        public int FindDisplayIdFromInitCtrlTerm(int terminalId)
        {
            int index;
            IList<DisplayTerminalData> displayTermInfo;
            IList<DisplayBoardData> displayBoardData;

            if (terminalId < 1)
            {
                Debout.Write(LogSeverityLevel.Error, "FindOriginalDisplayId() : Invalid parameter terminalId = {0}", IdToString(terminalId));
                return 0;
            }

            // First look in routing table because it is more accurate
            if (SupportsAutoRouting)
            {
                displayTermInfo = GetDisplayTerminalData();
                index = displayTermInfo.FindIndex(dt => dt.InitCtrlTerm == terminalId);
                if (index < 0)
                {
                    Debout.Write(LogSeverityLevel.Medium, "Could NOT Find Display Terminal Data for Terminal {0}",
                        IdToString(terminalId));
                    return 0;
                }
                return displayTermInfo[index].DisplayID;
            }

            // Must do it the old fashion way since AutoRouting is not supported
            displayBoardData = GetDisplayBoardData();
            index = displayBoardData.FindIndex(dt => dt.InitCtrlTerm == terminalId);
            if (index < 0)
            {
                index = displayBoardData.FindIndex(dt => dt.terminal == terminalId);
                if (index < 0)
                {
                    Debout.Write(LogSeverityLevel.Error, "Could NOT Find Display Board Data for Terminal {0}",
                        IdToString(terminalId));
                    return 0;
                }
            }
            return displayBoardData[index].id;
        }

        /// <summary>
        /// Finds the terminal's display from live data, then checks its table entry: a display not
        /// connected, connected with no terminal, or marked connected by this same terminal (a
        /// stale mark that is cleared in the store) can be used. A display connected by another
        /// terminal, or with no table entry, cannot. displayId is set even when false is returned.
        /// </summary>
        private bool AutoRoutedConnectablity(int terminalId, out int displayId)
        {
            int index;

            // No care what the DisplayBoard it is at this point
            displayId = FindDisplayIdFromInitCtrlTerm(terminalId);
            // FindDisplayIdFromInitCtrlTerm returns 0 when nothing is found, so this skips to the
            // false result.
            if (displayId > 0)
            {
                // Get the displays detailed routing information
                index = GetDisplayAttributeIndex(displayId);
                if (index < 0)
                {
                    if (IsDisplayActive(displayId))
                    {
                        // This is BAD, the terminal is not here someone needs to look at the ObjectAttributes.
                        Debout.Write(LogSeverityLevel.Warning,
                                     "There is no routing data for active DisplayBoard {0}", IdToString(displayId));
                    }

                    // Have to bail at this point because we don't have accurate data
                    return false;
                }
                else
                {
                    // Check whether the routing data reports the display as connected, and by which terminal.
                    if (_TransactionLogData[index].Connected)
                    {
                        // The owner recorded as connected decides the outcome.
                        if (_TransactionLogData[index].InitCtrlTerm > 0)
                        {
                            // See if this is the terminalId that shows the routing data as connected to the displayId
                            if (_TransactionLogData[index].InitCtrlTerm != terminalId)
                            {
                                Debout.Write(LogSeverityLevel.Medium, "Terminal {0} is connected to DisplayBoard {1}",
                                    IdToString(_TransactionLogData[index].InitCtrlTerm),
                                    IdToString(displayId));

                            }
                            else
                            {
                                // The routing data says this terminal is still connected to the display, which is stale.
                                Debout.Write(LogSeverityLevel.Warning,
                                             "Routing data incorrectly reports that Terminal {0} is already connected to DisplayBoard {1}",
                                             IdToString(_TransactionLogData[index].InitCtrlTerm),
                                             IdToString(_TransactionLogData[index].DisplayID));
                                Debout.Write(LogSeverityLevel.Medium, "Repairing routing data table");
                                // Array elements are variables, so this changes the stored struct
                                // in place before it is written back to the store.
                                _TransactionLogData[index].Connected = false;
                                SetDisplayAttribute(index, _TransactionLogData[index]);
                                return true;
                            }
                        }
                        else
                        {
                            // Connected but not terminal number, so we can connect but can't validate that the connection
                            // is to this terminalId.  Rare and bad case.
                            return true;
                        }
                    }
                    else
                    {
                        // Display is not connected, we can proceed
                        return true;
                    }
                }
            }

            // displayId may (0) or may not (not 0) be valid at this point, don't care.
            return false;
        }

        /// <summary>
        /// Uses the terminal's own table entry, found through FindRouteIndex, to choose the
        /// display. Any Connected mark on that entry is treated as stale, cleared and written back,
        /// since this terminal has no open client.
        /// </summary>
        private bool ManualRoutedConnectablity(int terminalId, out int displayId)
        {
            int displayIndex;
            displayId = 0;

            // Display information not necessarily in the same order as routing information, so we need to search the routing table for our terminal
            displayIndex = GetDisplayAttributeIndexFromTerminal(terminalId);
            // A terminal with no routing entry cannot connect, and displayId stays 0.
            if (displayIndex >= 0)
            {
                if (_TransactionLogData[displayIndex].Connected)
                {
                    // The routing data says this terminal is still connected to the display, which is stale.
                    Debout.Write(LogSeverityLevel.Warning,
                        "Routing data incorrectly reports that Terminal {0} is already connected to DisplayBoard {1}",
                        IdToString(_TransactionLogData[displayIndex].InitCtrlTerm),
                        IdToString(_TransactionLogData[displayIndex].DisplayID));

                    Debout.Write(LogSeverityLevel.Medium,"Repairing routing data table");
                    _TransactionLogData[displayIndex].Connected = false;
                    SetDisplayAttribute(displayIndex, _TransactionLogData[displayIndex]);
                }

                displayId = _TransactionLogData[displayIndex].DisplayID;
                return true;
            }

            // displayId may (0) or may not (not 0) be valid at this point, don't care.
            return false;
        }

        /// <summary>
        /// Searches for a display only when no client is connected, choosing the manual or auto
        /// rule by IsManualRoutingEnabled; with a connected client the result is false and
        /// displayId is 0.
        /// </summary>
        private bool OpenCheck(int terminalId, out int displayId)
        {
            // Determine which DisplayBoard (if any) the terminal can be connected to
            
            bool bReturn = false;

            displayId = 0;

            // This check keeps OpenClient from replacing a live client.
            if (!IsClientConnected)
            {
                if (IsManualRoutingEnabled)
                {
                    // Find out if the terminal is routed to a manual routed display board
                    Debout.Write(LogSeverityLevel.Medium, "Can we connect to a manual-routed display board", IdToString(terminalId));
                    bReturn = ManualRoutedConnectablity(terminalId, out displayId);
                }
                else
                {
                    // Check whether the terminal can connect to an auto routed display board
                    Debout.Write(LogSeverityLevel.Medium, "Can we connect to an auto-routed display board", IdToString(terminalId));
                    bReturn = AutoRoutedConnectablity(terminalId, out displayId);
                }
            }

            if (bReturn)
            {
                // So we are connecting to the display board at displayId
                Debout.Write(LogSeverityLevel.Medium, "We can connect DisplayBoard {0} to Terminal {1}", IdToString(displayId), IdToString(terminalId));
            }
            else
            {
                Debout.Write(LogSeverityLevel.Medium, "We cannot connect a DisplayBoard to Terminal {0}", IdToString(terminalId));
            }
            return bReturn;   
        }

        /// <summary>
        /// Finds the routing table index for the current client by locating the configuration entry
        /// holding the same client reference and then that entry's display in the table; -1 when
        /// there is no client, no configuration, or no match.
        /// </summary>
        private int GetCurrentDisplayAttributeIndex()
        {
            int retIndex = -1;
            if (_Client != null)
            {
                RendaTros[] rendaTros = GetRendaTros();
                if (rendaTros != null)
                {
                    // A reference match works because GetMyClient(int) hands out the very
                    // SafeClient stored in the entry.
                    int myIndex = Array.FindIndex(rendaTros, acc => acc.Client == _Client);

                    // Validate the our stuff is correct
                    if (myIndex < 0)
                    {
                        Debout.Write(LogSeverityLevel.Error, "Could not find current client information");
                    }
                    else
                    {
                        retIndex = GetDisplayAttributeIndex(rendaTros[myIndex].DisplayId);
                        if (retIndex < 0)
                        {
                            Debout.Write(LogSeverityLevel.Error,
                                         "Could not find current client Routing information");
                        }
                    }
                }
            }
            return retIndex;
        }

        /// <summary>
        /// Looks up the configuration entry for the display and creates its client once, choosing
        /// the order-point factory for SimpleOCD entries and the display factory otherwise. When no
        /// client is found the method returns a new SafeClient around null rather than null.
        /// </summary>
        private SafeClient GetMyClient(int displayId)
        {
            IClient client = null;
            try
            {
                if (displayId > 0)
                {
                    int index = GetRendaTroIndex(displayId, true);
                    if (index >= 0)
                    {
                        RendaTros[] rendaTros = GetRendaTros();
                        RendaTros atgItm = rendaTros[index];

                        // Create the client if it isn't already there
                        if (!atgItm.IsEmpty())
                        {
                            if (atgItm.Client == null)
                            {
                                if (atgItm.IsSimpleOcd)
                                {
                                    atgItm.Client = new SafeClient(CreateOrderPointClient(atgItm.IPAddress));
                                }
                                else
                                {
                                    atgItm.Client = new SafeClient(CreateDisplayClient(atgItm.IPAddress,
                                                                                       atgItm.PortNumber));
                                }
                                // RendaTros is a struct, so atgItm is a copy; writing it back
                                // keeps the created client, otherwise the next call would create
                                // another one and the reference match in
                                // GetCurrentDisplayAttributeIndex would fail.
                                rendaTros[index] = atgItm;
                            }
                            client = atgItm.Client;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException("DisplayRoutes.GetMyClient()", ex, "GetClientFromDisplayID", 2291);
            }

            // A stored SafeClient is returned unchanged, which preserves reference identity for
            // later matching.
            return client as SafeClient ?? new SafeClient(client);

        }

        /// <summary>
        /// Returns the current client after a Connect call, or null when there is none or Connect
        /// returns false; if Connect throws, the exception is logged and the client is still
        /// returned.
        /// </summary>
        private IClient GetMyClient()
        {
            IClient client = _Client;
            try
            {
                if (client != null)
                {
                    if (!client.Connect())
                    {
                        client = null;
                    }
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException("DisplayRoutes.GetClient()", ex, "GetOpenClient", 2316);
            }

            return client;
        }

        /// <summary>
        /// Both default factories wrap the new client in SafeClient and pass the logger held by
        /// Debout at that moment.
        /// </summary>
        private static IClient DefaultCreateDisplayClient(string hostAddress, int portNumber)
        {
            return new SafeClient(new DisplayClient(hostAddress, portNumber, Debout));
        }

        private static IClient DefaultCreateOrderPointClient(string hostAddress)
        {
            return new SafeClient(new OrderPointClient(RestServerHandler, hostAddress, Debout));
        }

        /// <summary>
        /// Counts auto-route entries naming the display, each one being a terminal routed to it;
        /// without auto routing the count is 0.
        /// </summary>
        private static int GetCountOfConnectedTerminals(int displayId)
        {
            int count = 0;

            if (AutoRoutingSupported())
            {
                IList<DisplayTerminalData> displayTerminalData = GetDisplayTerminalData();

                for (int i = 0; i < displayTerminalData.Count; ++i)
                {
                    if (displayTerminalData[i].DisplayID == displayId)
                        count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Returns false only when auto routing is supported and some active board has more than
        /// one auto-route entry; otherwise, including without auto routing, true. Example: active
        /// board 3 with entries for terminals 1 and 2 counts 2, giving false.
        /// </summary>
        private static bool MultiTerminalToDisplayPatternMatch()
        {
            bool retVal = true;

            if (AutoRoutingSupported())
            {
                IList<DisplayBoardData> boardData = GetDisplayBoardData();

                for (int i = 0; i < boardData.Count; ++i)
                {
                    if (boardData[i].is_active)
                    {
                        if (GetCountOfConnectedTerminals(boardData[i].id) > 1)
                        {
                            retVal = false;
                            break;
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Per-board type and active flag built by ActvDsplsSetup; its default value marks a board
        /// as inactive.
        /// </summary>
        private struct ActivationData
        {
            public int DisplayId { get; set; }
            public DisplayBoardTypes Type { get; set; }
            public bool IsActive { get; set; }
        }

        /// <summary>
        /// Parsed configuration for one board plus its lazily created client. It is a value type,
        /// so any change must be written back into the array.
        /// </summary>
        private struct RendaTros
        {
            public int DisplayId { get; set; }
            public string IPAddress { get; set; }
            public int PortNumber { get; set; }
            public SafeClient Client { get; set; }
            public bool IsSimpleOcd { get; set; }

            /// <summary>
            /// An entry counts as empty only when it has no id and no address.
            /// </summary>
            public bool IsEmpty()
            {
                return DisplayId == 0 && string.IsNullOrEmpty(IPAddress);
            }
        }

        /// <summary>
        /// Stores each route as an attribute keyed by the fixed object class 720, object id 10000
        /// plus the table index, and the display's name, with the terminal name and connected
        /// marker as value. Example: the entry at index 2 for display 7 is stored under object
        /// 10002 with the display's name.
        /// </summary>
        public class BaseDisplayAttributeLookup : IDisplayAttributeLookup
        {
            bool IDisplayAttributeLookup.GetDisplayAttribute(int index, int displayId, out DisplayTerminalData data)
            {
                string displayName = GetDisplayName(displayId);
                string value;
                string terminalName;
                bool connected;
                // A read counts only when the store call succeeds and the value parses; the
                // display id comes from the argument rather than the stored value.
                if (GetObjectAttribute(720, 10000 + index, displayName, out value) && ParseTerminalAttributeValue(value, out terminalName, out connected))
                {
                    data = new DisplayTerminalData();
                    data.DisplayID = displayId;
                    // Names registered by GetTerminalName map back through the cache; other names
                    // are parsed after the underscore and can give -1.
                    data.InitCtrlTerm = GetIdFromName(terminalName);
                    data.Connected = connected;
                    return true;
                }

                data = default(DisplayTerminalData);
                return false;
            }

            bool IDisplayAttributeLookup.SetDisplayAttribute(int index, DisplayTerminalData data)
            {
                // A cleared route with terminal 0 is stored under the name for terminal 0, which
                // reads back as 0.
                string terminalName = GetTerminalName(data.InitCtrlTerm);
                string displayName = GetDisplayName(data.DisplayID);
                string value = BuildTerminalAttributeValue(terminalName, data.Connected);
                return SetObjectAttribute(720, 10000 + index, displayName, value);
            }

            /// <summary>
            /// Virtual hooks over the static delegates so a subclass can route store access
            /// elsewhere.
            /// </summary>
            public virtual bool GetObjectAttribute(int objectClassId, int objectId, string name, out string value)
            {
                return DisplayRoutes.GetObjectAttribute(objectClassId, objectId, name, out value);
            }

            public virtual bool SetObjectAttribute(int objectClassId, int objectId, string name, string value)
            {
                return DisplayRoutes.SetObjectAttribute(objectClassId, objectId, name, value);
            }
        }

        /// <summary>
        /// Sends attribute reads and writes to the last master terminal when this terminal is not
        /// that master, and uses the local store when it is, or when the remote call cannot be
        /// made.
        /// </summary>
        public class DisplayAttributeLookup : BaseDisplayAttributeLookup
        {
            private readonly ILogWriter _Debout;
            /// <summary>
            /// Time limit given to each remote call attempt.
            /// </summary>
            private static readonly TimeSpan _Timeout = TimeSpan.FromMilliseconds(500d);
            private readonly TerminalConnectionManager<IAlohaEntities> _ConnectionManager;

            public DisplayAttributeLookup(ILogWriter debout)
            {
                // The logger is wrapped so every line from this class carries its prefix.
                _Debout = debout.ProvidePrefixWriter("DisplayAttributeLookup");
                _ConnectionManager = new TerminalConnectionManager<IAlohaEntities>(_Debout, AtgSettings.Instance.TermStr, "AtgFOHConnect.rem", 7788);
            }

            /// <summary>
            /// Read from settings on every call, so a change of master takes effect at once; 1 is
            /// used when the value is absent.
            /// </summary>
            private int GetLastMasterId()
            {
                return AtgSettings.Instance.DowntimeIniSettings.GetIntValue("LastMasterId", 1);
            }

            /// <summary>
            /// The remote result counts as success when the returned code is 0. The out value is
            /// set from the callback only after the connection manager reports the call was made;
            /// otherwise the local store answers.
            /// </summary>
            public override bool GetObjectAttribute(int constObjectClassId, int objectId, string dispName, out string outValue)
            {
                bool retVal = false;
                string value = null;

                // Ask the master terminal when this terminal is not the master
                if (GetLastMasterId() != AtgSettings.Instance.TermNum &&
                    _ConnectionManager.Get(GetLastMasterId(), _Timeout, entities =>
                    {
                        // value is captured by the callback, since an out parameter cannot be
                        // assigned inside a lambda.
                        retVal = entities.GetObjectAttribute(constObjectClassId, objectId, dispName, out value).Code == 0L;
                    }))
                {
                    outValue = value;
                    _Debout.Write("Remote GetObjectAttribute({0}, {1}, {2}, out {3}) returning {4}", constObjectClassId, objectId, dispName, outValue, retVal);
                    return retVal;
                }

                // Reached on the master itself or when the master could not be reached.
                retVal = DisplayRoutes.GetObjectAttribute(constObjectClassId, objectId, dispName, out outValue);
                _Debout.Write("Local GetObjectAttribute({0}, {1}, {2}, out {3}) returning {4}", constObjectClassId, objectId, dispName, outValue, retVal);
                return retVal;
            }

            /// <summary>
            /// Follows the same remote-then-local rule as the getter, with success again meaning a
            /// returned code of 0.
            /// </summary>
            public override bool SetObjectAttribute(int constObjectClassId, int objectId, string dispName, string value)
            {
                bool retVal = false;

                if (GetLastMasterId() != AtgSettings.Instance.TermNum &&
                    _ConnectionManager.Get(GetLastMasterId(), _Timeout, entities =>
                    {
                        retVal = entities.SetObjectAttribute(constObjectClassId, objectId, dispName, value).Code == 0L;
                    }))
                {
                    _Debout.Write("Remote SetObjectAttribute({0}, {1}, {2}, {3}) returning {4}", constObjectClassId, objectId, dispName, value, retVal);
                    return retVal;
                }

                // Local fallback, also used when this terminal is the master.
                retVal = DisplayRoutes.SetObjectAttribute(constObjectClassId, objectId, dispName, value);
                _Debout.Write("Local SetObjectAttribute({0}, {1}, {2}, {3}) returning {4}", constObjectClassId, objectId, dispName, value, retVal);
                return retVal;
            }
        }
    }
}
