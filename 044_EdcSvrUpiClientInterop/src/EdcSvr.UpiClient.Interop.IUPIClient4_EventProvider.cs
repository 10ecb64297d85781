/*
 * Exposes eleven .NET events over one COM connection point of the source object, and all of them
 * share a single connection point and a single list of sink helpers. Each add, for any event,
 * looks the connection point up if none is held, advises a new helper carrying only that event's
 * delegate, and stores the helper with its cookie. Each remove scans the shared list for the first
 * helper whose field for that event equals the given delegate and unadvises it. If that helper was
 * the last one in the list, the remove also releases the connection point, so a later add looks it
 * up again. Every accessor locks on the instance.
 */
namespace EdcSvr.UpiClient.Interop
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Threading;

    internal sealed partial class IUPIClient4_EventProvider : IUPIClient4_Event, IDisposable
    {
        /// <summary>
        /// Kept from the constructor so the connection point can be found again after the last
        /// helper was removed and it was released.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Shared by all eleven events. Every add appends here whatever its event, so the count
        /// that decides when to release the connection point spans all events, not just one.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null before the first add and after the last helper is removed. It is set together with
        /// m_aEventSinkHelpers in InitConnectionPoint, so while it is non-null the list can be
        /// used.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        public event IUPIClient4_ConfigureEventHandler Configure
        {
            add
            {
                // Locks on the provider instance itself. Adds and removes for every event are
                // serialized, and any other code that locks this object shares the same lock.
                Monitor.Enter(this);
                try
                {
                    // The first add, or the first one after the list emptied, asks the container
                    // for the connection point.
                    if (this.m_ConnectionPoint == null)
                    {
                        this.InitConnectionPoint();
                    }
                    // A fresh helper is made for each subscription, even for a delegate already
                    // added. Adding the same delegate twice gives two helpers, two cookies and two
                    // advised sinks.
                    IUPIClient4_SinkHelper helper = new IUPIClient4_SinkHelper();
                    int pdwCookie = 0;
                    // If Advise throws, the helper is never stored and the finally block still
                    // releases the lock. The cookie is recorded only after Advise returns it.
                    this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                    helper.m_dwCookie = pdwCookie;
                    helper.m_ConfigureDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        // count is read before any removal. The loop breaks right after RemoveAt,
                        // so indexes shifted by the removal are never read.
                        int count = this.m_aEventSinkHelpers.Count;
                        int index = 0;
                        if (0 < count)
                        {
                            do
                            {
                                IUPIClient4_SinkHelper helper = (IUPIClient4_SinkHelper) this.m_aEventSinkHelpers[index];
                                // Helpers made for other events have a null Configure field and
                                // are skipped. Delegate equality compares target and method, so an
                                // equal delegate built separately still matches.
                                if ((helper.m_ConfigureDelegate != null) && ((helper.m_ConfigureDelegate.Equals(value) ? 1 : 0) != 0))
                                {
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    // Unadvise uses the cookie returned by the matching add. Only
                                    // the first match is removed, so a delegate added twice needs
                                    // two removes.
                                    this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                    // Worked case: the list is [Configure A, GetVersion B,
                                    // Configure A]. Removing Configure A sees count 3, takes index
                                    // 0 and breaks here, leaving [GetVersion B, Configure A]
                                    // advised.
                                    if (count > 1)
                                    {
                                        break;
                                    }
                                    // Reached only when the list held just this helper, so it is
                                    // now empty. The connection point is released and both fields
                                    // are cleared, and the next add of any event calls
                                    // InitConnectionPoint again.
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                    break;
                                }
                                index++;
                            }
                            while (index < count);
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        public event IUPIClient4_ConfigureWithIndexEventHandler ConfigureWithIndex
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        // A subscription to another event may already have set m_ConnectionPoint,
                        // in which case this add reuses that connection point without a new
                        // lookup.
                        this.InitConnectionPoint();
                    }
                    IUPIClient4_SinkHelper helper = new IUPIClient4_SinkHelper();
                    int pdwCookie = 0;
                    this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                    helper.m_dwCookie = pdwCookie;
                    // Only this event's field is set on the helper. Its other delegate fields stay
                    // null, which is how each remove accessor tells helpers apart.
                    helper.m_ConfigureWithIndexDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    // The list is null when nothing has been added or after the last helper was
                    // removed, and a remove then does nothing.
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        int index = 0;
                        if (0 < count)
                        {
                            do
                            {
                                IUPIClient4_SinkHelper helper = (IUPIClient4_SinkHelper) this.m_aEventSinkHelpers[index];
                                // A delegate never added to this event, including one added only
                                // to another event, matches no helper. The loop then runs to count
                                // and nothing changes.
                                if ((helper.m_ConfigureWithIndexDelegate != null) && ((helper.m_ConfigureWithIndexDelegate.Equals(value) ? 1 : 0) != 0))
                                {
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                    if (count > 1)
                                    {
                                        break;
                                    }
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                    break;
                                }
                                index++;
                            }
                            while (index < count);
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        public event IUPIClient4_GetPluginNameEventHandler GetPluginName
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    // Because the list is shared, a remove on any other event that empties it
                    // resets this field to null, and this check then triggers a fresh lookup.
                    if (this.m_ConnectionPoint == null)
                    {
                        this.InitConnectionPoint();
                    }
                    IUPIClient4_SinkHelper helper = new IUPIClient4_SinkHelper();
                    int pdwCookie = 0;
                    // The helper passed to Advise is the sink the source object holds. The
                    // returned cookie is the only handle later used to unadvise it.
                    this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                    helper.m_dwCookie = pdwCookie;
                    helper.m_GetPluginNameDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        int index = 0;
                        if (0 < count)
                        {
                            do
                            {
                                IUPIClient4_SinkHelper helper = (IUPIClient4_SinkHelper) this.m_aEventSinkHelpers[index];
                                // Only the GetPluginName field is compared, so a helper holding
                                // the same delegate under another event is left in place.
                                if ((helper.m_GetPluginNameDelegate != null) && ((helper.m_GetPluginNameDelegate.Equals(value) ? 1 : 0) != 0))
                                {
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                    // count includes helpers of all events. With one GetPluginName
                                    // helper and one helper of any other event, removing
                                    // GetPluginName breaks here and keeps the connection point.
                                    if (count > 1)
                                    {
                                        break;
                                    }
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                    break;
                                }
                                index++;
                            }
                            while (index < count);
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        public event IUPIClient4_GetSettlementProcessorIDEventHandler GetSettlementProcessorID
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.InitConnectionPoint();
                    }
                    IUPIClient4_SinkHelper helper = new IUPIClient4_SinkHelper();
                    int pdwCookie = 0;
                    this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                    helper.m_dwCookie = pdwCookie;
                    // The delegate is stored after Advise returns, and the helper joins the list
                    // only once both its cookie and delegate are set.
                    helper.m_GetSettlementProcessorIDDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        int index = 0;
                        if (0 < count)
                        {
                            do
                            {
                                IUPIClient4_SinkHelper helper = (IUPIClient4_SinkHelper) this.m_aEventSinkHelpers[index];
                                // The null check means Equals is called only on helpers made for
                                // this event.
                                if ((helper.m_GetSettlementProcessorIDDelegate != null) && ((helper.m_GetSettlementProcessorIDDelegate.Equals(value) ? 1 : 0) != 0))
                                {
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                    if (count > 1)
                                    {
                                        break;
                                    }
                                    // Only the connection point is released.
                                    // m_ConnectionPointContainer is kept, so the provider can
                                    // advise new subscriptions after this.
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                    break;
                                }
                                index++;
                            }
                            while (index < count);
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        public event IUPIClient4_GetVersionEventHandler GetVersion
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.InitConnectionPoint();
                    }
                    IUPIClient4_SinkHelper helper = new IUPIClient4_SinkHelper();
                    int pdwCookie = 0;
                    this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                    helper.m_dwCookie = pdwCookie;
                    helper.m_GetVersionDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        int index = 0;
                        if (0 < count)
                        {
                            do
                            {
                                IUPIClient4_SinkHelper helper = (IUPIClient4_SinkHelper) this.m_aEventSinkHelpers[index];
                                // Worked case, continued from Configure with [GetVersion B,
                                // Configure A]: removing GetVersion B matches index 0 with count
                                // 2, unadvises only its cookie, and leaves [Configure A].
                                if ((helper.m_GetVersionDelegate != null) && ((helper.m_GetVersionDelegate.Equals(value) ? 1 : 0) != 0))
                                {
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                    if (count > 1)
                                    {
                                        break;
                                    }
                                    // The same step in the Configure remove ends that case:
                                    // removing Configure A then sees count 1, reaches this branch
                                    // and clears both fields. A further remove finds a null list
                                    // and returns.
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                    break;
                                }
                                index++;
                            }
                            while (index < count);
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// This is an event, distinct from the InitConnectionPoint method. Subscribing to it
        /// advises a helper like every other event here.
        /// </summary>
        public event IUPIClient4_InitEventHandler Init
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        // Calls the lookup method InitConnectionPoint, not the Init event declared
                        // here.
                        this.InitConnectionPoint();
                    }
                    IUPIClient4_SinkHelper helper = new IUPIClient4_SinkHelper();
                    int pdwCookie = 0;
                    this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                    helper.m_dwCookie = pdwCookie;
                    helper.m_InitDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        int index = 0;
                        if (0 < count)
                        {
                            do
                            {
                                IUPIClient4_SinkHelper helper = (IUPIClient4_SinkHelper) this.m_aEventSinkHelpers[index];
                                // Helpers whose Init field is null are skipped before Equals is
                                // reached, so only Init subscriptions can match.
                                if ((helper.m_InitDelegate != null) && ((helper.m_InitDelegate.Equals(value) ? 1 : 0) != 0))
                                {
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                    if (count > 1)
                                    {
                                        break;
                                    }
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                    break;
                                }
                                index++;
                            }
                            while (index < count);
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        public event IUPIClient4_IsCardTypeSupportedEventHandler IsCardTypeSupported
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.InitConnectionPoint();
                    }
                    IUPIClient4_SinkHelper helper = new IUPIClient4_SinkHelper();
                    int pdwCookie = 0;
                    this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                    helper.m_dwCookie = pdwCookie;
                    helper.m_IsCardTypeSupportedDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        int index = 0;
                        if (0 < count)
                        {
                            do
                            {
                                IUPIClient4_SinkHelper helper = (IUPIClient4_SinkHelper) this.m_aEventSinkHelpers[index];
                                // Scanning starts at index 0, so when a delegate was added more
                                // than once, the oldest helper holding it is removed first.
                                if ((helper.m_IsCardTypeSupportedDelegate != null) && ((helper.m_IsCardTypeSupportedDelegate.Equals(value) ? 1 : 0) != 0))
                                {
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                    if (count > 1)
                                    {
                                        break;
                                    }
                                    // After this release the list is null too, so a later remove
                                    // for any event skips the scan entirely.
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                    break;
                                }
                                index++;
                            }
                            while (index < count);
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        public event IUPIClient4_IsRealtimeReversalRequiredEventHandler IsRealtimeReversalRequired
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.InitConnectionPoint();
                    }
                    IUPIClient4_SinkHelper helper = new IUPIClient4_SinkHelper();
                    int pdwCookie = 0;
                    this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                    helper.m_dwCookie = pdwCookie;
                    // Each subscription adds one advised sink to the shared connection point.
                    // Three subscriptions across any events mean three sinks and three list
                    // entries.
                    helper.m_IsRealtimeReversalRequiredDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        int index = 0;
                        if (0 < count)
                        {
                            do
                            {
                                IUPIClient4_SinkHelper helper = (IUPIClient4_SinkHelper) this.m_aEventSinkHelpers[index];
                                // Matching is per event. Removing IsRealtimeReversalRequired
                                // cannot unadvise a helper made for ProcessRequest, even if both
                                // hold the same delegate.
                                if ((helper.m_IsRealtimeReversalRequiredDelegate != null) && ((helper.m_IsRealtimeReversalRequiredDelegate.Equals(value) ? 1 : 0) != 0))
                                {
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                    if (count > 1)
                                    {
                                        break;
                                    }
                                    // Releasing here happens inside the lock, so no add can use
                                    // the connection point between its release and the fields
                                    // being cleared.
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                    break;
                                }
                                index++;
                            }
                            while (index < count);
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        public event IUPIClient4_ProcessRequestEventHandler ProcessRequest
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.InitConnectionPoint();
                    }
                    IUPIClient4_SinkHelper helper = new IUPIClient4_SinkHelper();
                    int pdwCookie = 0;
                    this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                    helper.m_dwCookie = pdwCookie;
                    // The helper is appended last, so list order is subscription order across all
                    // events. Removes rely on that order when choosing the first match.
                    helper.m_ProcessRequestDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        int index = 0;
                        if (0 < count)
                        {
                            do
                            {
                                IUPIClient4_SinkHelper helper = (IUPIClient4_SinkHelper) this.m_aEventSinkHelpers[index];
                                // The equality test here and in every other remove accessor reads
                                // a different field of the same helper type.
                                if ((helper.m_ProcessRequestDelegate != null) && ((helper.m_ProcessRequestDelegate.Equals(value) ? 1 : 0) != 0))
                                {
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    // Unadvise runs after RemoveAt. If Unadvise throws, the helper
                                    // is already out of the list, and the finally block still
                                    // releases the lock.
                                    this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                    if (count > 1)
                                    {
                                        break;
                                    }
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                    break;
                                }
                                index++;
                            }
                            while (index < count);
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        public event IUPIClient4_RequiresUniquePosTerminalIdForSettlementEventHandler RequiresUniquePosTerminalIdForSettlement
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.InitConnectionPoint();
                    }
                    IUPIClient4_SinkHelper helper = new IUPIClient4_SinkHelper();
                    int pdwCookie = 0;
                    this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                    helper.m_dwCookie = pdwCookie;
                    // Set only on this helper. An add to another event never writes this field, so
                    // removes for this event see only their own subscriptions.
                    helper.m_RequiresUniquePosTerminalIdForSettlementDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        int index = 0;
                        if (0 < count)
                        {
                            do
                            {
                                IUPIClient4_SinkHelper helper = (IUPIClient4_SinkHelper) this.m_aEventSinkHelpers[index];
                                // A remove that finds no match leaves the connection point held
                                // even if no helper for this event remains, because only the total
                                // count across events decides the release.
                                if ((helper.m_RequiresUniquePosTerminalIdForSettlementDelegate != null) && ((helper.m_RequiresUniquePosTerminalIdForSettlementDelegate.Equals(value) ? 1 : 0) != 0))
                                {
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                    if (count > 1)
                                    {
                                        break;
                                    }
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                    break;
                                }
                                index++;
                            }
                            while (index < count);
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        public event IUPIClient4_ShutDownEventHandler ShutDown
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.InitConnectionPoint();
                    }
                    IUPIClient4_SinkHelper helper = new IUPIClient4_SinkHelper();
                    int pdwCookie = 0;
                    this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                    helper.m_dwCookie = pdwCookie;
                    // Like every add, this leaves the connection point and list non-null, and both
                    // stay that way until a remove takes out the list's only helper.
                    helper.m_ShutDownDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        int index = 0;
                        if (0 < count)
                        {
                            do
                            {
                                IUPIClient4_SinkHelper helper = (IUPIClient4_SinkHelper) this.m_aEventSinkHelpers[index];
                                // When the list held several helpers, removing the ShutDown one
                                // leaves the other events advised.
                                if ((helper.m_ShutDownDelegate != null) && ((helper.m_ShutDownDelegate.Equals(value) ? 1 : 0) != 0))
                                {
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                    if (count > 1)
                                    {
                                        break;
                                    }
                                    // After this, m_ConnectionPoint is null, so the next add to
                                    // any of the eleven events performs a new FindConnectionPoint
                                    // through InitConnectionPoint.
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                    break;
                                }
                                index++;
                            }
                            while (index < count);
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Called only from add accessors, with the lock held and m_ConnectionPoint null. The GUID
        /// names the outgoing interface requested from the container.
        /// </summary>
        private void InitConnectionPoint()
        {
            IConnectionPoint ppCP = null;
            Guid guid = new Guid(new byte[] { 
                0xe1, 0x72, 0x5e, 140, 0x9c, 150, 0xd2, 70, 0x83, 0xf5, 0xdd, 0xa8, 0x63, 0x80, 0x2e, 0xc0
             });
            // If the container cannot supply that connection point, the call throws and neither
            // field changes, so the add fails and its finally block releases the lock.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref guid, out ppCP);
            this.m_ConnectionPoint = ppCP;
            // Creating the list here keeps it non-null exactly while a connection point is held.
            // The remove accessors depend on this when they test only the list before calling
            // Unadvise.
            this.m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// The cast throws InvalidCastException when the object does not implement
        /// IConnectionPointContainer. No connection point is requested until the first add.
        /// </summary>
        public IUPIClient4_EventProvider(object RCWObject)
        {
            this.m_ConnectionPointContainer = (IConnectionPointContainer) RCWObject;
        }

        public void Dispose()
        {
            // Suppressing finalization after Cleanup keeps the collector from running it a second
            // time.
            this.Cleanup();
            GC.SuppressFinalize(this);
        }
    }
}
