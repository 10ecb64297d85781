/*
 * Exposes six COM events (GetVersion, GetPluginName, Init, Configure, ProcessRequest, ShutDown) as
 * .NET add/remove handler methods by subscribing sink helper objects to one connection point found
 * on the COM object passed to the constructor. The first add looks up the connection point and
 * starts a helper list. Each add then advises a new helper carrying a single delegate. Each remove
 * unadvises the first helper whose delegate for that event equals the handler. When the last
 * helper of any event is removed, the connection point is released and both fields are cleared, so
 * a later add looks it up again. Every add and remove holds a lock on the provider instance.
 */
namespace EdcSvr.UpiClient.Interop {
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Threading;

    internal sealed partial class IUPIClient_EventProvider : IUPIClient_Event, IDisposable {
        /// <summary>
        /// Set once by the constructor; Init asks it for the connection point whenever
        /// m_ConnectionPoint is null.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// One list shared by all six events, and each helper in it has only one of its delegate
        /// fields set. It is null before the first add and after the last remove.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null until the first add and again after the last remove; add methods use this null
        /// check to decide whether to call Init.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Called only by the add methods while they hold the lock and only when m_ConnectionPoint
        /// is null. At those times the helper list is null too, so replacing it with a new
        /// ArrayList loses no subscriptions.
        /// </summary>
        private void Init() {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pPoint = null;
            // Identifier of the outgoing event interface whose connection point is looked up;
            // FindConnectionPoint takes it by ref, which is why it sits in a local.
            Guid tmp = new Guid(new byte[] {
                0x9a, 0xb2, 0xf9, 0xf3, 0xc5, 0x33, 0x0a, 0x42, 
                0x87, 0x3b, 0x51, 0x83, 0x64, 0xdf, 0x7a, 0x03});
            // If the container has no connection point for this identifier, the call fails and the
            // exception leaves the add method after the finally block releases the lock.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref tmp, out pPoint);
            this.m_ConnectionPoint = pPoint;
            this.m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Each call creates its own helper and COM subscription, so adding the same handler twice
        /// gives two helpers with two cookies, and both are called when the event fires.
        /// </summary>
        public void add_GetVersion(IUPIClient_GetVersionEventHandler handler) {
            // Locks on the provider instance, so adds and removes for every event are serialized
            // with each other and with any other code that locks this object.
            Monitor.Enter(this);
            try {
                IUPIClient_SinkHelper helper;
                if (this.m_ConnectionPoint == null) {
                    this.Init();
                }
                // A new helper per handler keeps one delegate and one cookie together, which lets
                // remove unadvise exactly that subscription.
                helper = new IUPIClient_SinkHelper();
                int cookie = 0;
                // The helper is advised before it is stored. If Advise throws, nothing is added to
                // the list and the lock is still released.
                this.m_ConnectionPoint.Advise(helper, out cookie);
                // The cookie returned by Advise is the only key Unadvise accepts, so it is kept on
                // the helper for the matching remove.
                helper.m_dwCookie = cookie;
                helper.m_GetVersionDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Does nothing if no handler is registered or none matches. With duplicates, one call
        /// removes only the first matching helper in list order.
        /// </summary>
        public void remove_GetVersion(IUPIClient_GetVersionEventHandler handler) {
            Monitor.Enter(this);
            try {
                // Null here means nothing was ever added or the last helper was already removed
                // and the connection point released.
                if (this.m_aEventSinkHelpers != null) {
                    // The count is read before RemoveAt and covers helpers of all six events, not
                    // only GetVersion.
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++) {
                        IUPIClient_SinkHelper helper = (IUPIClient_SinkHelper)this.m_aEventSinkHelpers[i];
                        // Helpers registered for other events have a null GetVersion delegate and
                        // are skipped. Delegate equality matches a handler built from the same
                        // method and target as the one added.
                        if (helper.m_GetVersionDelegate != null && helper.m_GetVersionDelegate.Equals(handler)) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            // The helper is removed from the list before Unadvise. If Unadvise
                            // throws, the list no longer holds that helper.
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Compares the count from before removal. Example: with one Init and
                            // one ShutDown helper, removing ShutDown sees 2 and keeps the
                            // connection point; removing Init next sees 1, releases the point and
                            // nulls both fields, so the next add calls Init again.
                            if (count <= 1) {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            // Leaving right after RemoveAt is required, because the loop bound
                            // still holds the old count and the next index could run past the
                            // shortened list.
                            break;
                        }
                    }
                }
            }
            finally {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as add_GetVersion, storing the handler in the helper's GetPluginName field.
        /// </summary>
        public void add_GetPluginName(IUPIClient_GetPluginNameEventHandler handler) {
            Monitor.Enter(this);
            try {
                IUPIClient_SinkHelper helper;
                if (this.m_ConnectionPoint == null) {
                    this.Init();
                }
                helper = new IUPIClient_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_GetPluginNameDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same matching and release rules as remove_GetVersion, comparing only the GetPluginName
        /// field.
        /// </summary>
        public void remove_GetPluginName(IUPIClient_GetPluginNameEventHandler handler) {
            Monitor.Enter(this);
            try {
                if (this.m_aEventSinkHelpers != null) {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++) {
                        IUPIClient_SinkHelper helper = (IUPIClient_SinkHelper)this.m_aEventSinkHelpers[i];
                        if (helper.m_GetPluginNameDelegate != null && helper.m_GetPluginNameDelegate.Equals(handler)) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1) {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as add_GetVersion for the Init event. It is unrelated to the private Init
        /// method, which this still calls when no connection point is held.
        /// </summary>
        public void add_Init(IUPIClient_InitEventHandler handler) {
            Monitor.Enter(this);
            try {
                IUPIClient_SinkHelper helper;
                if (this.m_ConnectionPoint == null) {
                    this.Init();
                }
                helper = new IUPIClient_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_InitDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same matching and release rules as remove_GetVersion, comparing only the Init delegate
        /// field.
        /// </summary>
        public void remove_Init(IUPIClient_InitEventHandler handler) {
            Monitor.Enter(this);
            try {
                if (this.m_aEventSinkHelpers != null) {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++) {
                        IUPIClient_SinkHelper helper = (IUPIClient_SinkHelper)this.m_aEventSinkHelpers[i];
                        if (helper.m_InitDelegate != null && helper.m_InitDelegate.Equals(handler)) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1) {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as add_GetVersion, storing the handler in the helper's Configure field.
        /// </summary>
        public void add_Configure(IUPIClient_ConfigureEventHandler handler) {
            Monitor.Enter(this);
            try {
                IUPIClient_SinkHelper helper;
                if (this.m_ConnectionPoint == null) {
                    this.Init();
                }
                helper = new IUPIClient_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_ConfigureDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same matching and release rules as remove_GetVersion, comparing only the Configure
        /// field.
        /// </summary>
        public void remove_Configure(IUPIClient_ConfigureEventHandler handler) {
            Monitor.Enter(this);
            try {
                if (this.m_aEventSinkHelpers != null) {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++) {
                        IUPIClient_SinkHelper helper = (IUPIClient_SinkHelper)this.m_aEventSinkHelpers[i];
                        if (helper.m_ConfigureDelegate != null && helper.m_ConfigureDelegate.Equals(handler)) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1) {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as add_GetVersion, storing the handler in the helper's ProcessRequest field.
        /// </summary>
        public void add_ProcessRequest(IUPIClient_ProcessRequestEventHandler handler) {
            Monitor.Enter(this);
            try {
                IUPIClient_SinkHelper helper;
                if (this.m_ConnectionPoint == null) {
                    this.Init();
                }
                helper = new IUPIClient_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_ProcessRequestDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same matching and release rules as remove_GetVersion, comparing only the ProcessRequest
        /// field.
        /// </summary>
        public void remove_ProcessRequest(IUPIClient_ProcessRequestEventHandler handler) {
            Monitor.Enter(this);
            try {
                if (this.m_aEventSinkHelpers != null) {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++) {
                        IUPIClient_SinkHelper helper = (IUPIClient_SinkHelper)this.m_aEventSinkHelpers[i];
                        if (helper.m_ProcessRequestDelegate != null && helper.m_ProcessRequestDelegate.Equals(handler)) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1) {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as add_GetVersion, storing the handler in the helper's ShutDown field.
        /// </summary>
        public void add_ShutDown(IUPIClient_ShutDownEventHandler handler) {
            Monitor.Enter(this);
            try {
                IUPIClient_SinkHelper helper;
                if (this.m_ConnectionPoint == null) {
                    this.Init();
                }
                helper = new IUPIClient_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_ShutDownDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same matching and release rules as remove_GetVersion, comparing only the ShutDown field.
        /// </summary>
        public void remove_ShutDown(IUPIClient_ShutDownEventHandler handler) {
            Monitor.Enter(this);
            try {
                if (this.m_aEventSinkHelpers != null) {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++) {
                        IUPIClient_SinkHelper helper = (IUPIClient_SinkHelper)this.m_aEventSinkHelpers[i];
                        if (helper.m_ShutDownDelegate != null && helper.m_ShutDownDelegate.Equals(handler)) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1) {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Only stores the container; no connection point is looked up until the first add. An
        /// object that does not implement IConnectionPointContainer makes the cast throw
        /// InvalidCastException here.
        /// </summary>
        public IUPIClient_EventProvider(object connectionPointContainer) {
            this.m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)connectionPointContainer;
        }

        /// <summary>
        /// Calls Cleanup, then GC.SuppressFinalize, so the finalizer does not run for an instance
        /// that has been disposed.
        /// </summary>
        public void Dispose() {
            this.Cleanup();
            GC.SuppressFinalize(this);
        }
    }
}
