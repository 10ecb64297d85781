/*
 * Manages the entities object that AlohaEntitiesFactory supplies: it tracks whether that object is
 * ready, and it hands out terminal operations for the stored RVC value and operations for single
 * checks. Initialize must run first. It fetches the entities and the interceptor container,
 * subscribes to their ready-state event, and replays a ready state that was reached before the
 * subscription. EntitiesReadyStateChanged keeps the readiness flag and the terminal ops current,
 * and it passes only real state changes on to ReadyStateChanged subscribers. GetCheckOps checks
 * readiness before asking the terminal ops for a check, and GetCheckSnapshot builds on it.
 */
using System;
using TelteBex;
using AtgConnect;
using App.Connection;
using CheckSnapshots;
using LoyaltyIntegration.Logging;

namespace Terminal.Connectivity
{
    internal class AlohaConnectProvider : IConnectionHost
    {
        private ILogWriter m_writer;
        /// <summary>
        /// Passed to FindTerminalOps each time the entities report ready, so the terminal ops are
        /// looked up again after every ready transition.
        /// </summary>
        private int m_RVC;

        public event RemotingConnection<IAlohaEntities>.WentOfflineEventHandler WentOffline;
        public event RemotingConnection<IAlohaEntities>.BackOnlineEventHandler BackOnline;
        public event ReadyStateChangedDel ReadyStateChanged;

        private IAlohaEntities m_alohaEntities;
        private ITerminalOps m_localTerminalOps;
        private IPeripheralInterceptorContainer m_peripheralInterceptorContainer;
        /// <summary>
        /// Holds the last state the ready event reported and starts as false; IsConnected returns
        /// it.
        /// </summary>
        private bool m_entitiesIsReady;

        public IAlohaEntities GetEntities()
        {
            return m_alohaEntities;
        }

        public ITerminalOps GetTerminalOps()
        {
            return m_localTerminalOps;
        }

        public IPeripheralInterceptorContainer GetPeripheralInterceptors()
        {
            return m_peripheralInterceptorContainer;
        }

        public bool IsConnected()
        {
            return m_entitiesIsReady;
        }

        /// <summary>
        /// Only tells whether Initialize obtained an entities object, not whether that object is
        /// ready, so it can be true while IsConnected is false.
        /// </summary>
        public bool IsReady()
        {
            return (GetEntities() != null);
        }

        public AlohaConnectProvider(ILogWriter debout, int RVC)
        {
            if (debout == null)
            {
                throw new ArgumentNullException("debout");
            }

            // The constructor only stores its arguments; no entities exist until Initialize runs.
            m_writer = debout;
            m_RVC = RVC;
        }

        public void Initialize()
        {
            // Using WriteFunctionStart and WriteFunctionEnd since we don't have IDisposable here.
            m_writer.WriteFunctionStart("AtgConnectProvider.Initialize");

            try
            {
                m_alohaEntities = AlohaEntitiesFactory.GetAlohaEntities();
                GetEntities().ReadyStateChanged += EntitiesReadyStateChanged;
                m_peripheralInterceptorContainer = AlohaEntitiesFactory.GetPeripheralInterceptorContainer();

                // BackOnline is raised after every successful fetch, before any ready
                // notification, and only when it has subscribers.
                if (BackOnline != null)
                {
                    BackOnline(this);
                }

                if (GetEntities().IsReady) // If EntitiesReadyStateChanged already fired before we registered for it
                {
                    // The handler compares against m_entitiesIsReady, which is still false here
                    // unless the event already ran, so this replay raises ReadyStateChanged
                    // exactly once.
                    EntitiesReadyStateChanged(new ReadyStateChangedArgs(true, string.Empty));
                }
            }
            catch (Exception exception)
            {
                // Exceptions are logged and not rethrown, so callers get no failure signal from
                // Initialize.
                m_writer.WriteException("AtgConnectProvider.Initialize", exception, "Initialize", 98);
            }

            m_writer.WriteFunctionEnd("AtgConnectProvider.Initialize");
        }

        private void EntitiesReadyStateChanged(ReadyStateChangedArgs args)
        {
            try
            {
                string message = "AlohaEntities ReadyStateChnged fired IsReady: " + args.NewState
                    + " old state: " + IsConnected();
                if (!String.IsNullOrEmpty(args.Line1))
                {
                    message += " OldState: " + args.Line1;
                }

                m_writer.Write(message);

                // This is computed before the field is overwritten. For example, an old state of
                // false and a new state of true gives true, while a repeated true gives false.
                bool notify = (IsConnected() != args.NewState);
                m_entitiesIsReady = args.NewState;

                // On a not-ready state the previous terminal ops stay assigned, but GetCheckOps
                // checks IsConnected first.
                if (IsConnected())
                {
                    m_localTerminalOps = GetEntities().FindTerminalOps(this.m_RVC);

                    // Make sure that our LocalTerminalOps object has been loaded properly.
                    if (GetTerminalOps() == null)
                    {
                        m_writer.Write(LogSeverityLevel.Error, "EntitiesReadyStateChanged(): LocalTerminalOps is null");
                        // Returning here skips the ReadyStateChanged notification, although
                        // m_entitiesIsReady already holds the new state.
                        return;
                    }
                }

                // Only fire event when state was really changed.
                if (notify)
                {
                    ReadyStateChanged?.Invoke(args);
                }
            }
            catch (Exception exception)
            {
                // Errors are logged and not passed back to whatever raised the ready event.
                m_writer.WriteException("AlohaEntities ReadyStateChanged fired", exception, "EntitiesReadyStateChanged", 135);
            }
        }

        #region CheckHandle Load Sequence

        public CheckSnapshot GetCheckSnapshot(int checkHandle, CheckOptions options)
        {
            AtgResult result;
            // The result is not used here; a null return covers every failure, and the reason is
            // lost.
            ICheckOps checkOps = GetCheckOps(checkHandle, out result);

            if (checkOps == null)
            {
                return null;
            }

            CheckSnapshot snapshot = new CheckSnapshot(checkOps, GetEntities(), m_writer);

            // Each flag is tested on its own, in a fixed order. For example, Entries|Payments
            // loads entries and then payments and skips promotions and comps.
            if ((options & CheckOptions.Entries) == CheckOptions.Entries)
            {
                snapshot.LoadEntries();
            }

            if ((options & CheckOptions.Promotions) == CheckOptions.Promotions)
            {
                snapshot.LoadPromotions();
            }

            if ((options & CheckOptions.Comps) == CheckOptions.Comps)
            {
                snapshot.LoadComps();
            }

            if ((options & CheckOptions.Payments) == CheckOptions.Payments)
            {
                snapshot.LoadPayments();
            }

            return snapshot;
        }

        public ICheckOps GetCheckOps(int checkHandle, out AtgResult result)
        {
            if (!IsConnected())
            {
                // Not being ready gives code -1 and is not logged, unlike a missing terminal ops
                // object below.
                result = new AtgResult();
                result.Code = -1;
                result.Message = result.UserMessage = "AtgConnect is not ready";
                return null;
            }

            if (GetTerminalOps() == null)
            {
                string errorMessage = "LocalTerminal is null in AtgConnectProvider. Terminals have not been loaded properly by AtgConnect.";
                m_writer.Write(LogSeverityLevel.Error, "GetCheckOps: " + errorMessage);
                result = new AtgResult(-1, errorMessage, errorMessage, false);
                return null;
            }

            ICheckOps checkOps;
            // The status comes back as the return value, and the check ops come back through the
            // out parameter.
            result = GetTerminalOps().GetCheckOps(checkHandle, out checkOps);

            if (AtgResult.Failed(result))
            {
                // A failed result is logged and handed back to the caller through the out
                // parameter, and null is returned.
                LoyaltyLogger.LogGetCheckOpsFailed(m_writer, checkHandle, result);
                return null;
            }

            return checkOps;
        }

        #endregion
    }
}
