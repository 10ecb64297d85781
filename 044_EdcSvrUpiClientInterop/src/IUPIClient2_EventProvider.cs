/*
 * Bridges events raised by a COM object into managed delegates. The constructor keeps the source's
 * connection point container. The first add_ call looks up the event connection point and creates
 * the helper list, and every add_ call advises a fresh sink helper that holds one delegate and its
 * cookie. Each remove_ call finds the first helper carrying an equal delegate for that event and
 * unadvises its cookie; if that was the last helper of any kind, it also releases the connection
 * point, so the next add_ starts over. All add_ and remove_ calls serialize on a monitor held on
 * the instance itself.
 */
namespace EdcSvr.UpiClient.Interop
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Threading;

    internal sealed partial class IUPIClient2_EventProvider : IUPIClient2_Event, IDisposable
    {
        /// <summary>
        /// Holds one sink helper per subscribed handler, across all nine events. It is null before
        /// the first add and again after the last helper is removed, and the remove methods treat
        /// null as nothing to remove.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Connection point for the event interface. Init sets it together with the helper list,
        /// and the last removal clears both together. The add methods use its null state to decide
        /// whether Init must run.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
        /// <summary>
        /// Set once by the constructor and read only by Init to look up the connection point.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;

        /// <summary>
        /// Subscribes a handler by giving it its own sink helper and its own advise cookie. The
        /// same handler added twice therefore yields two helpers and two COM connections, and each
        /// must be removed separately.
        /// </summary>
        public void add_GetPluginName(IUPIClient2_GetPluginNameEventHandler handler)
        {
            // Locks the instance so a concurrent remove cannot release the connection point
            // between the null check and Advise. The finally below releases the lock even if Init
            // or Advise throws.
            Monitor.Enter(this);
            try
            {
                // Lazy setup: the connection point is looked up only when the first handler of any
                // event is added, or again after the last one was removed.
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                // A new helper per call, never reused, so each helper carries exactly one delegate
                // and one cookie.
                IUPIClient2_SinkHelper helper = new IUPIClient2_SinkHelper();
                int pdwCookie = 0;
                // Registers the helper with the COM source. If Advise throws, the helper is never
                // added to the list, so nothing is left behind to remove.
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                // The cookie is what Unadvise needs later; remove_GetPluginName reads it back from
                // the helper it finds in the list.
                helper.m_dwCookie = pdwCookie;
                // Only this one delegate field is set on the helper. The remove methods rely on
                // this: each checks its own event's field for null before comparing.
                helper.m_GetPluginNameDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as add_GetPluginName, with the handler stored in the helper's Init delegate
        /// field and the helper added to the shared list.
        /// </summary>
        public void add_Init(IUPIClient2_InitEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                IUPIClient2_SinkHelper helper = new IUPIClient2_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_InitDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same subscription pattern; the helper carries only the Configure delegate.
        /// </summary>
        public void add_Configure(IUPIClient2_ConfigureEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                IUPIClient2_SinkHelper helper = new IUPIClient2_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_ConfigureDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same subscription pattern; the helper carries only the ProcessRequest delegate.
        /// </summary>
        public void add_ProcessRequest(IUPIClient2_ProcessRequestEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                IUPIClient2_SinkHelper helper = new IUPIClient2_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_ProcessRequestDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same subscription pattern; the helper carries only the ShutDown delegate.
        /// </summary>
        public void add_ShutDown(IUPIClient2_ShutDownEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                IUPIClient2_SinkHelper helper = new IUPIClient2_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_ShutDownDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same subscription pattern; the helper carries only the IsCardTypeSupported delegate.
        /// </summary>
        public void add_IsCardTypeSupported(IUPIClient2_IsCardTypeSupportedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                IUPIClient2_SinkHelper helper = new IUPIClient2_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_IsCardTypeSupportedDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same subscription pattern; the helper carries only the GetSettlementProcessorID
        /// delegate.
        /// </summary>
        public void add_GetSettlementProcessorID(IUPIClient2_GetSettlementProcessorIDEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                IUPIClient2_SinkHelper helper = new IUPIClient2_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_GetSettlementProcessorIDDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same subscription pattern; the helper carries only the ConfigureWithIndex delegate.
        /// </summary>
        public void add_ConfigureWithIndex(IUPIClient2_ConfigureWithIndexEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                IUPIClient2_SinkHelper helper = new IUPIClient2_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_ConfigureWithIndexDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Last of the add methods; the helper carries only the GetVersion delegate and shares the
        /// list and connection point with all other events.
        /// </summary>
        public void add_GetVersion(IUPIClient2_GetVersionEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                IUPIClient2_SinkHelper helper = new IUPIClient2_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_GetVersionDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Hands disposal to Cleanup, then suppresses finalization for this instance. It does not
        /// take the monitor itself.
        /// </summary>
        public void Dispose() { this.Cleanup(); GC.SuppressFinalize(this); }

        /// <summary>
        /// Called only from the add methods, while the monitor is held and only when
        /// m_ConnectionPoint is null. It relies on the constructor having stored a container; a
        /// null container makes the FindConnectionPoint call throw NullReferenceException.
        /// </summary>
        private void Init()
        {
            IConnectionPoint ppCP;
            // Interface id of the outgoing event interface, built from a 16-byte array in the
            // layout the Guid(byte[]) constructor expects.
            Guid riid = new Guid(new byte[] { 0x9b, 0xb2, 0xf9, 0xf3, 0xc5, 0x33, 10, 0x42, 0x87, 0x3b, 0x51, 0x83, 100, 0xdf, 0x7a, 3 });

            // If the container does not offer this interface id, the call throws before either
            // field is assigned. m_ConnectionPoint then stays null, and the next add tries Init
            // again.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref riid, out ppCP);
            this.m_ConnectionPoint = ppCP;
            // A fresh list is needed because a full removal sets the old list to null.
            this.m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Removes only the first helper whose GetPluginName delegate equals the handler. Delegate
        /// equality compares target and method, so a new delegate built from the same method on the
        /// same object still matches. Removing an unknown handler, or removing before any add, does
        /// nothing.
        /// </summary>
        public void remove_GetPluginName(IUPIClient2_GetPluginNameEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                // Null means no handler of any event is subscribed, so there is no connection
                // point to unadvise.
                if (this.m_aEventSinkHelpers != null)
                {
                    // Count is taken before any removal, and it counts helpers for all events, not
                    // only this one.
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        IUPIClient2_SinkHelper helper = (IUPIClient2_SinkHelper)this.m_aEventSinkHelpers[i];
                        // The null check skips helpers that carry another event's delegate.
                        if ((helper.m_GetPluginNameDelegate != null) && helper.m_GetPluginNameDelegate.Equals(handler))
                        {
                            // Removal from the list comes before Unadvise. If Unadvise throws, the
                            // helper is already gone from the list and the connection point is
                            // kept.
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            // Uses the cookie that add_GetPluginName saved on this helper.
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // count is the size before RemoveAt, so count <= 1 means the list is
                            // now empty. Example: with one GetPluginName helper and one ShutDown
                            // helper, count is 2 and the connection point stays. Removing the
                            // ShutDown helper afterwards sees count 1 and releases it.
                            if (count <= 1)
                            {
                                // Drops the runtime callable wrapper's reference to the connection
                                // point. Both fields are then nulled, so the next add calls Init
                                // again.
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            // Leaving right after RemoveAt stops the loop from indexing past the
                            // shrunk list with the stale count, and limits each call to one
                            // helper.
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same search as remove_GetPluginName, keyed on the Init delegate field; a handler added
        /// twice needs two calls to remove.
        /// </summary>
        public void remove_Init(IUPIClient2_InitEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        IUPIClient2_SinkHelper helper = (IUPIClient2_SinkHelper)this.m_aEventSinkHelpers[i];
                        if ((helper.m_InitDelegate != null) && helper.m_InitDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same removal pattern, matching on the Configure delegate field.
        /// </summary>
        public void remove_Configure(IUPIClient2_ConfigureEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        IUPIClient2_SinkHelper helper = (IUPIClient2_SinkHelper)this.m_aEventSinkHelpers[i];
                        if ((helper.m_ConfigureDelegate != null) && helper.m_ConfigureDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same removal pattern, matching on the ProcessRequest delegate field.
        /// </summary>
        public void remove_ProcessRequest(IUPIClient2_ProcessRequestEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        IUPIClient2_SinkHelper helper = (IUPIClient2_SinkHelper)this.m_aEventSinkHelpers[i];
                        if ((helper.m_ProcessRequestDelegate != null) && helper.m_ProcessRequestDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same removal pattern, matching on the ShutDown delegate field.
        /// </summary>
        public void remove_ShutDown(IUPIClient2_ShutDownEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        IUPIClient2_SinkHelper helper = (IUPIClient2_SinkHelper)this.m_aEventSinkHelpers[i];
                        if ((helper.m_ShutDownDelegate != null) && helper.m_ShutDownDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same removal pattern, matching on the IsCardTypeSupported delegate field.
        /// </summary>
        public void remove_IsCardTypeSupported(IUPIClient2_IsCardTypeSupportedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        IUPIClient2_SinkHelper helper = (IUPIClient2_SinkHelper)this.m_aEventSinkHelpers[i];
                        if ((helper.m_IsCardTypeSupportedDelegate != null) && helper.m_IsCardTypeSupportedDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same removal pattern, matching on the GetSettlementProcessorID delegate field.
        /// </summary>
        public void remove_GetSettlementProcessorID(IUPIClient2_GetSettlementProcessorIDEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        IUPIClient2_SinkHelper helper = (IUPIClient2_SinkHelper)this.m_aEventSinkHelpers[i];
                        if ((helper.m_GetSettlementProcessorIDDelegate != null) && helper.m_GetSettlementProcessorIDDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same removal pattern, matching on the ConfigureWithIndex delegate field.
        /// </summary>
        public void remove_ConfigureWithIndex(IUPIClient2_ConfigureWithIndexEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        IUPIClient2_SinkHelper helper = (IUPIClient2_SinkHelper)this.m_aEventSinkHelpers[i];
                        if ((helper.m_ConfigureWithIndexDelegate != null) && helper.m_ConfigureWithIndexDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Last of the remove methods. Like the others, it releases the shared connection point
        /// when its helper was the last one of any event.
        /// </summary>
        public void remove_GetVersion(IUPIClient2_GetVersionEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        IUPIClient2_SinkHelper helper = (IUPIClient2_SinkHelper)this.m_aEventSinkHelpers[i];
                        if ((helper.m_GetVersionDelegate != null) && helper.m_GetVersionDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        /// <summary>
        /// The cast throws InvalidCastException here if the source does not expose
        /// IConnectionPointContainer. A null source passes the cast and fails only when the first
        /// add calls Init.
        /// </summary>
        public IUPIClient2_EventProvider(object eventSource) { this.m_ConnectionPointContainer = (IConnectionPointContainer)eventSource; }
    }
}
