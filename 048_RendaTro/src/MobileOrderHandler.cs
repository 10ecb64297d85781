/*
 * Turns mobile-order databus messages into queued display requests for a display board. Start
 * creates the databus client, wires a DelayedOrderSender to the MobileOrderReceived handlers, and
 * only then starts the client, so incoming messages always find the sender in place.
 * OnDatabusClientReceive routes OrderReleased and OrderCheckedIn messages. A release that carries
 * a check id is queued at once, while a release with only a reference id is remembered in
 * m_ReferenceIds until a matching check-in supplies the check id. The check-in summary text of
 * each message picks the display board through a map built in the constructor from settings.
 */
using System;
using System.Runtime.CompilerServices;
using System.Xml;
using TelteBex;
using TelteBex.Databus;

namespace RendaTro
{
    /// <summary>
    ///  This class is responsible for handling communication via Aloha Databus.  It takes in Aloha
    ///  Databus messages for check released and check checked in, and passes them along to rest of 
    ///  the display software to inform user of a mobile order check.
    /// </summary>
    class MobileOrderHandler : IDisposable
    {
        #region Private Member Vars and Methods

        private DelayedOrderSender m_DelayedSender;
        private bool m_Started = false;
        private MobileOrderReceivedDelegate m_MobileOrderReceived;
        private readonly ILogWriter m_Logger;
        private readonly int m_MosDatabusPort;
        private DatabusClientManager m_DbClient;

        /// <summary>
        /// Reference ids released without a check id that are waiting for their check-in. Only the
        /// presence of a key matters; the value is always true.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<int, bool> m_ReferenceIds;
        /// <summary>
        /// Maps check-in summary text to the numeric id of the display board configured for it.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<string, int> m_DisplayBoards;

        #endregion

        #region Constructor

        /// <summary>
        /// The display board of each check-in summary comes from the settings of each board:
        /// RendaTros.CheckInSummary.{id} and RendaTros.CheckInSummary2..4.{id}.
        /// </summary>
        public MobileOrderHandler(ILogWriter logger, int mosDatabusPort)
        {
            m_Logger = logger;
            m_MosDatabusPort = mosDatabusPort;
            m_ReferenceIds = new System.Collections.Generic.Dictionary<int, bool>();
            m_DisplayBoards = new System.Collections.Generic.Dictionary<string, int>();
            foreach (var board in AtgSettings.Instance.GetDisplayBoards())
            {
                int id;
                // TryParse in the loop condition skips boards whose DisplayId is not an integer.
                // Otherwise n runs from 1 to 4.
                for (int n = 1; n <= 4 && int.TryParse(board.DisplayId, out id); n++)
                {
                    // For board id 3 the keys read are RendaTros.CheckInSummary.3,
                    // RendaTros.CheckInSummary2.3, RendaTros.CheckInSummary3.3 and
                    // RendaTros.CheckInSummary4.3. The first key has no digit.
                    string summary = AtgSettings.Instance.GetStringValue(string.Format("RendaTros.CheckInSummary{0}.{1}", n == 1 ? "" : n.ToString(), id), string.Empty);
                    if (summary.Length > 0)
                    {
                        // Because this is an indexer assignment, a summary configured on several
                        // boards maps to the last board read. Empty values are skipped.
                        m_DisplayBoards[summary] = id;
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetDiscoveryPort(AtgSettings instance)
        {
            // Passes 1221 as the default value for the ATODATABUSDISCOVERYPORT setting.
            return instance.AlohaIniSettings.GetIntValue("ATODATABUSDISCOVERYPORT", 1221);
        }

        #endregion

        #region Static

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TimeSpan CalculateWaitTime(System.Collections.Generic.IEnumerable<DisplayTerminalData> displayTermInfo, int myTermId)
        {
            // Sorted ascending by InitCtrlTerm. SortedList.Add throws ArgumentException if two
            // entries share a terminal.
            System.Collections.Generic.SortedList<int, int> termList = new System.Collections.Generic.SortedList<int, int>();

            int? displayId = null;

            foreach (DisplayTerminalData info in displayTermInfo)
            {
                termList.Add(info.InitCtrlTerm, info.InitCtrlTerm);

                if (!displayId.HasValue)
                {
                    displayId = info.DisplayID;
                }
                else if (displayId != info.DisplayID)
                {
                    // Every entry must route to the same DisplayID.
                    throw new Exception("Mobile Order display feature does not support multiple display boards.");
                }
            }

            if (termList.Count == 0)
            {
                throw new Exception("No auto routing data available.");
            }

            // Each terminal ahead of myTermId in ascending order adds 2 seconds. Terminals 5, 2
            // and 9 sort to 2, 5, 9, so terminal 2 waits 0 s, terminal 5 waits 2 s and terminal 9
            // waits 4 s.
            int waitTime = 0;
            foreach (System.Collections.Generic.KeyValuePair<int, int> term in termList)
            {
                if (myTermId == term.Value)
                {
                    return TimeSpan.FromSeconds(waitTime);
                }
                else
                {
                    waitTime += 2;
                }
            }

            // Reached only when myTermId is not among the routing terminals.
            throw new Exception("Terminal does not route to this display board.");            
        }

        #endregion


        #region Public Methods

        public event MobileOrderReceivedDelegate MobileOrderReceived
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                // Same lock-free compare-exchange subscribe loop as
                // DelayedOrderSender.DisplayMobileOrder, retrying until no other thread changed
                // the field in between.
                MobileOrderReceivedDelegate previousHandler;
                MobileOrderReceivedDelegate currentHandler = m_MobileOrderReceived;
                do
                {
                    previousHandler = currentHandler;
                    MobileOrderReceivedDelegate newValue = (MobileOrderReceivedDelegate)System.Delegate.Combine(previousHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<MobileOrderReceivedDelegate>(ref m_MobileOrderReceived, newValue, previousHandler);
                } while ((object)currentHandler != (object)previousHandler);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                MobileOrderReceivedDelegate previousHandler;
                MobileOrderReceivedDelegate currentHandler = m_MobileOrderReceived;
                do
                {
                    previousHandler = currentHandler;
                    MobileOrderReceivedDelegate newValue = (MobileOrderReceivedDelegate)System.Delegate.Remove(previousHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<MobileOrderReceivedDelegate>(ref m_MobileOrderReceived, newValue, previousHandler);
                } while ((object)currentHandler != (object)previousHandler);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Start(TimeSpan delay)
        {
            // Later calls return without effect, so the databus client and the delayed sender are
            // created only once.
            if (m_Started)
            {
                return;
            }
            m_Started = true;

            m_Logger.Write("Databus Client Started");
            InitializeDbClient();

            m_DelayedSender = new DelayedOrderSender(m_Logger, delay);
            // Copies the handler list as it is at this moment. Handlers added to
            // MobileOrderReceived after Start are not forwarded, so subscribe before calling
            // Start.
            m_DelayedSender.DisplayMobileOrder += m_MobileOrderReceived;

            // Started last, so messages can arrive only after m_DelayedSender exists.
            m_DbClient.Start();
        }
        #endregion

        /// <summary>
        /// Dispose this class.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            // Releases the databus client created in Start.
            m_DbClient.Dispose();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeDbClient()
        {
            m_Logger.Write("MobileOrders: Initializing databus client manager on port {0}, conversation {1}, application {2}", m_MosDatabusPort, AtgSettings.Instance.TermStr, "AlohaTakeout");
            m_DbClient = new DatabusClientManager(m_MosDatabusPort, AtgSettings.Instance.TermStr, "AlohaTakeout", m_Logger);

            // Every received message is delivered to OnDatabusClientReceive.
            m_DbClient.Receive += new DatabusMessageDelegate(OnDatabusClientReceive);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnDatabusClientReceive(XmlDocument message)
        {
            try
            {
                ATODatabusMessage atoMessage = new ATODatabusMessage(message);

                // Dispatches on the root element name of the message.
                switch (atoMessage.RootName)
                {
                    case "OrderCheckedIn":
                        ReceiveOrderCheckedIn(atoMessage);
                        break;
                    case "OrderReleased":
                        ReceiveOrderReleased(atoMessage);
                        break;                       
                    default:
                        m_Logger.Write("Ignoring databus message with root name of {0}, expected either OrderReleased or OrderCheckedIn", atoMessage.RootName);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from parsing or handling, such as a duplicate reference id in
                // Release, are logged and not rethrown.
                m_Logger.WriteException("DatabusClientOnReceive", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReceiveOrderCheckedIn(ATODatabusMessage atoMessage)
        {

            // Check-in handling is skipped entirely when FeatureFlags.IsEnabled(216) returns true.
            if (FeatureFlags.FeatureFlags.IsEnabled(216))
            {
                return;
            }

            // Acts only on check-ins for a reference id recorded by an earlier release that had no
            // check id. All other check-ins are ignored without logging.
            if (atoMessage.RefId != null && IsReferenceIdActive(atoMessage.RefId.Value) == true)
            {
                if (atoMessage.CheckId != null)
                {
                    PrepareToShowOrder(atoMessage.CheckId.Value, atoMessage.CheckInSummary);
                }
                else
                {
                    m_Logger.Write(LogSeverityLevel.Warning, "Checked in a previously released order, but did not get a check id.  Order reference id {0}", atoMessage.RefId.Value);
                }
                // The reference id is removed whether or not a check id came with it, so a
                // repeated check-in for the same id is ignored.
                CheckIn(atoMessage.RefId.Value);
            }            
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReceiveOrderReleased(ATODatabusMessage atoMessage)
        {
            // A check id takes priority over the reference id, so such releases never enter
            // m_ReferenceIds.
            if (atoMessage.CheckId != null)
            {
                PrepareToShowOrder(atoMessage.CheckId.Value, atoMessage.CheckInSummary);
                return;
            }

            if (atoMessage.RefId != null)
            {
                // Remembered so that a later OrderCheckedIn can supply the check id.
                Release(atoMessage.RefId.Value);
                return;
            }

            m_Logger.Write(LogSeverityLevel.Warning, "Possibly malformed OrderReleased message, could not find reference ID");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckIn(int referenceId)
        {
            if (m_ReferenceIds.ContainsKey(referenceId))
            {
                m_ReferenceIds.Remove(referenceId);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsReferenceIdActive(int referenceId)
        {
            return m_ReferenceIds.ContainsKey(referenceId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Release(int referenceId)
        {
            // Dictionary.Add throws ArgumentException if the reference id is already waiting.
            m_ReferenceIds.Add(referenceId, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PrepareToShowOrder(int checkId, string checkInSummary)
        {
            m_Logger.WriteFunctionStart("PrepareToShowOrder", checkId);

            // Null when the summary is not configured for any board. The check is then only
            // logged.
            int? dispBoard = GetDisplayBoard(checkInSummary);
            if (dispBoard != null)
            {
                // Either raises the display event now or after the per-terminal delay that was
                // given to Start.
                m_DelayedSender.QueueCheck(checkId, dispBoard.Value);
            }
            else
            {
                m_Logger.Write("Could not find a display board to use for check Id {0}, check in summary: {1}", checkId, checkInSummary);
            }

            m_Logger.WriteFunctionEnd("PrepareToShowOrder");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private int? GetDisplayBoard(string checkInSummary)
        {
            // Matches exactly with the default string comparer of the dictionary. A null summary
            // makes ContainsKey throw ArgumentNullException, which the receive handler logs.
            if (!m_DisplayBoards.ContainsKey(checkInSummary))
            {
                return null;
            }

            return m_DisplayBoards[checkInSummary];
        }
    }   //  end MobileOrderHandler
}   //  end namespace
