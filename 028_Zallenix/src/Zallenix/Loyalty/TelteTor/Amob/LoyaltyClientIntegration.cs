/*
 * Exposes a per-terminal loyalty integration object over REST and, on demand, over .NET remoting.
 * LoyaltyClientIntegrationServerHandler builds the REST endpoint under the "EvreRioIntegration"
 * prefix and hands the integration a weak reference back to itself. The integration uses that
 * reference to skip work while the builder is initializing. Its card and lookup operations answer
 * through LoyaltyOperationResultEvent with a "Not implemented" failure, and its query methods
 * return empty arrays or -1. The Raise methods call each subscriber separately, logging exceptions
 * so one failing subscriber does not stop the rest. BeginRemoting and EndRemoting do their work on
 * new threads, guarded by a lock and flag that are static and so shared by every instance in the
 * process.
 */
using System;
using DaltaDex;
using System.Collections.Generic;
using TelteBex;
using System.Threading;
using System.Runtime.Remoting;
using SyveTix.REST;
using SyveTix.Http;
using System.Runtime.Remoting.Channels;

namespace Zallenix.Loyalty.TelteTor.Amob
{
    /// <summary>
    /// Binds one LoyaltyClientIntegration instance to a REST server built by the base class from
    /// the given client factory and handler id.
    /// </summary>
    internal class LoyaltyClientIntegrationServerHandler : RESTServerBuilder<ILoyaltyClientIntegration>
    {
        public LoyaltyClientIntegrationServerHandler(HttpProducerFactoryBase clientFactory, LoyaltyClientIntegration loyaltyInt, string handlerId) 
            : base(loyaltyInt, clientFactory, handlerId)
        {
            _loyaltyIntegration = loyaltyInt;
            // The builder already holds the integration strongly, so a weak back-reference keeps
            // the integration from holding the builder alive. Builder must be assigned before any
            // operation calls IsInitializing, which dereferences it.
            _loyaltyIntegration.Builder = new WeakReference(this);
        }

        private LoyaltyClientIntegration _loyaltyIntegration;

        public override string UriPrefix
        {
            get { return "EvreRioIntegration"; }
        }
    }

    /// <summary>
    /// Instances come only from CreateObject, because the constructor is private.
    /// </summary>
    public class LoyaltyClientIntegration : MarshalByRefObject, ILoyaltyClientIntegration, SybeDorCommon.SybeDorServiceBase, IAmobNotifications
    {
        internal WeakReference Builder;

        private ILogWriter Debout
        {
            get { return _debout; }
        }

        readonly ILogWriter _debout;
        readonly int _terminalId;
        /// <summary>
        /// Static, so one lock and one flag cover all terminals' instances: remoting channels are
        /// set up at most once per process, not once per object.
        /// </summary>
        private static object _remotingLock = new object();
        private static bool _isRemoting = false;
        private static bool IsRemotingOn
        {
            get { return _isRemoting; }
            set { _isRemoting = value; }
        }

        /// <summary>
        /// Records the terminal id and writes a separator line and a creation message to the debug
        /// log.
        /// </summary>
        private LoyaltyClientIntegration(ILogWriter logWriter, int terminalId)
        {
            _debout = logWriter;
            _debout.Write(LogSeverityLevel.Debug,
                "....................................................");
            _debout.Write(LogSeverityLevel.Debug,
                "LoyaltyClientIntegration created for terminal {0}", terminalId);
            _debout.Write(LogSeverityLevel.Debug, "");
            _terminalId = terminalId;
        }

        /// <summary>
        /// logWriter must be non-null, since it is written to before the object exists.
        /// </summary>
        public static LoyaltyClientIntegration CreateObject(ILogWriter logWriter, int termNum)
        {
            logWriter.Write("LoyaltyClientIntegration.CreateObject");
            return new LoyaltyClientIntegration(logWriter, termNum);
        }

        /// <summary>
        /// Returns false once the builder has been collected. The cast requires the builder target
        /// to be a RESTServerBuilder&lt;ILoyaltyClientIntegration&gt;, which
        /// LoyaltyClientIntegrationServerHandler is.
        /// </summary>
        private bool IsInitializing()
        {
            return Builder.IsAlive &&
                   Builder.Target != null &&
                   ((RESTServerBuilder<ILoyaltyClientIntegration>)Builder.Target).IsInitializing;
        }

        /// <summary>
        /// Each event starts with a no-op handler that outside code cannot remove, so
        /// GetInvocationList in the Raise methods always has at least one entry.
        /// </summary>
        public event DaltaDex.LoyaltyOperationResult LoyaltyOperationResultEvent = new DaltaDex.LoyaltyOperationResult(delegate { });
        public event DaltaDex.OpenUrlDelegate OpenUrlEvent = new DaltaDex.OpenUrlDelegate(delegate { });
        public event DaltaDex.RefreshCheckDelegate RefreshCheckEvent = new DaltaDex.RefreshCheckDelegate(delegate { });
        public event DaltaDex.LoyaltyCallbackDelegate LoyaltyCallbackEvent = new DaltaDex.LoyaltyCallbackDelegate(delegate { });

        /// <summary>
        /// Created once per instance, so Ping keeps returning the same value for this object and a
        /// replacement instance answers with a different one.
        /// </summary>
        Guid _ping = Guid.NewGuid();
        public void AssignCard(string reqId,
            int checkId,
            string cardId,
            int empId,
            LoyaltyManagerOverride mgrApproval,
            IList<int> entries)
        {
            // While initializing, no result event is raised at all, so a caller waiting on reqId
            // receives nothing.
            if (IsInitializing()) { return; }

            RaiseLoyaltyOperationResult(reqId, new LoyaltyResult { failureReason = "Not implemented" });
        }

        public void AssignCard(string reqId,
            int checkId,
            string cardId,
            string magCard,
            int empId,
            LoyaltyManagerOverride mgrApproval,
            IList<int> entries)
        {
            if (IsInitializing()) { return; }

            RaiseLoyaltyOperationResult(reqId, new LoyaltyResult { failureReason = "Not implemented" });
        }

        public void AssignMagCard(string reqId,
            int checkId,
            string magCard,
            int employeeId,
            LoyaltyManagerOverride managerOverride,
            IList<int> entries)
        {
            if (IsInitializing()) { return; }

            RaiseLoyaltyOperationResult(reqId, new LoyaltyResult { failureReason = "Not implemented" });
        }

        public void PerformLookUp(string reqId, string[] searchText, memberLookupType lookupType)
        {
            if (IsInitializing()) { return; }

            RaiseLoyaltyOperationResult(reqId, new LoyaltyResult { failureReason = "Not implemented" });
        }

        /// <summary>
        /// An empty array means no lookup type is offered.
        /// </summary>
        public memberLookupType[] SupportedLookupTypes()
        {
            return new memberLookupType[0];
        }

        public void DeleteCard(string reqId,
            int checkId,
            string cardId,
            int empId,
            LoyaltyManagerOverride mgrApproval)
        {
            if (IsInitializing()) { return; }

            RaiseLoyaltyOperationResult(reqId, new LoyaltyResult { failureReason = "Not implemented" });
        }

        public int RequestLoyaltyStatus(int checkId, string cardId)
        {
            return -1;
        }

        public TelteBex.LoyaltyMemberCheckInfo[] GetLoyaltyCheckInfo(int checkId, int empId) {
            return new TelteBex.LoyaltyMemberCheckInfo[0];
        }

        public Guid Ping()
        {
            return _ping;
        }

        public void LoyaltyCallbackComplete(LoyaltyCallbackResponse response)
        {
            if (IsInitializing()) { return; }
            throw new NotImplementedException();
        }

        /// <summary>
        /// Each receiver runs inside its own try block, so an exception from one is logged and the
        /// rest are still called.
        /// </summary>
        public void RaiseLoyaltyOperationResult(string reqId, LoyaltyResult result)
        {
            Delegate[] receivers = LoyaltyOperationResultEvent.GetInvocationList();
            if (receivers != null)
            {
                foreach (LoyaltyOperationResult receiver in receivers)
                {
                    try { receiver(reqId, result); }
                    catch (Exception e) { _debout.WriteException("RaiseLoyaltyOperationResult", e, "RaiseLoyaltyOperationResult", 130); }
                }
            }
        }

        public void RaiseOpenUrl(int termId, OpenUrlEventInfo details)
        {
            _debout.Write(TelteBex.LogSeverityLevel.Debug, String.Format("Raising OpenUrl event - termId:{0}, type:{1}, url:{2}",
                termId, details.EventType, details.Url));

            // Same per-receiver isolation as RaiseLoyaltyOperationResult. details is read for the
            // log message first, so it must not be null.
            Delegate[] receivers = OpenUrlEvent.GetInvocationList();
            if (receivers != null)
            {
                foreach (OpenUrlDelegate receiver in receivers)
                {
                    try { receiver(termId, details); }
                    catch (Exception e) { _debout.WriteException("RaiseOpenUrl", e, "RaiseOpenUrl", 150); }
                }
            }
        }

        public void RaiseRefreshCheck(int termId, int checkId)
        {
            _debout.Write(TelteBex.LogSeverityLevel.Debug, String.Format("Raising RefreshCheck event - termId:{0}, checkId:{1}",
                termId, checkId));

            // Same per-receiver isolation as RaiseLoyaltyOperationResult.
            Delegate[] receivers = RefreshCheckEvent.GetInvocationList();
            if (receivers != null)
            {
                foreach (RefreshCheckDelegate receiver in receivers)
                {
                    try { receiver(termId, checkId); }
                    catch (Exception e) { _debout.WriteException("RaiseRefreshCheck", e, "RaiseRefreshCheck", 170); }
                }
            }
        }

        /// <summary>
        /// Returns at once; the channel setup runs on a new thread under _remotingLock, so the
        /// caller cannot tell when or whether it succeeded except through the log.
        /// </summary>
        internal void BeginRemoting()
        {
            Debout.Write("BeginRemoting");
            Thread t = new Thread(delegate()
            {
                lock (_remotingLock)
                {
                    try
                    {
                        // The flag makes a second call a logged no-op. ExposeRemotingObjects logs
                        // and swallows its own exceptions, so only a throw from CreateChannels
                        // leaves the flag false.
                        if (!IsRemotingOn)
                        {
                            Debout.Write("IsRemotingOn was false, starting remoting");
                            TwoWaysServerTerminal.CreateChannels(7780, "AlviNorIntegration", true, Debout);
                            ExposeRemotingObjects();
                            IsRemotingOn = true;
                            Debout.Write(LogSeverityLevel.Information, "Setting IsRemoting to {0}", _isRemoting);
                        }
                        else
                        {
                            Debout.Write(LogSeverityLevel.Warning, "IsRemoting was true, not restarting remoting");
                        }
                    }
                    catch (Exception exc)
                    {
                        Debout.WriteException("BeginRemoting", exc, "BeginRemoting", 224);
                    }
                }
            });
            t.Start();
        }

        void ExposeRemotingObjects()
        {
            Debout.Write("ExposeRemotingObjects");
            try
            {
                // Publishes this very instance under "LoyaltyClientIntegration.rem", which is why
                // the class derives from MarshalByRefObject.
                TwoWaysServerTerminal.StartServerActivateRemoteObject(
                    this, "LoyaltyClientIntegration.rem");
            }
            catch (Exception exc)
            {
                Debout.WriteException("ExposeRemotingObjects", exc, "ExposeRemotingObjects", 240);
            }
        }

        /// <summary>
        /// Like BeginRemoting this runs on a new thread. When the two are called close together,
        /// the order in which their threads take the lock is not fixed.
        /// </summary>
        public void EndRemoting()
        {
            Debout.Write("EndRemoting");
            Thread t2 = new Thread(delegate()
            {
                // obtain lock so that we don't
                // call EndRemoting on two threads
                lock (_remotingLock)
                {
                    try
                    {
                        if (IsRemotingOn)
                        {
                            Debout.Write("IsRemotingOn is true, disconnecting");
                            // Unregisters every channel registered in the process, not only the
                            // ones BeginRemoting created.
                            IChannel[] chs = ChannelServices.RegisteredChannels;
                            foreach (IChannel ch in chs)
                                ChannelServices.UnregisterChannel(ch);
                            IsRemotingOn = false;
                        }
                        else
                        {
                            Debout.Write(LogSeverityLevel.Warning, "IsRemotingOn was false, no need to stop");
                        }
                    }
                    catch (Exception exc)
                    {
                        Debout.WriteException("EndRemoting", exc, "EndRemoting", 271);
                    }
                }
            });
            t2.Start();
        }
    }
}
