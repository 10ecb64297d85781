namespace EdcSvr.UpiClient.Interop
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Threading;

    /// <summary>
    /// Provides the implementation of the IEdcStatus_Event interface
    /// </summary>
    internal sealed partial class IEdcStatus_EventProvider : IEdcStatus_Event, IDisposable
    {
        /// <summary>
        /// Set once by the constructor. The connection point and the sink list are both obtained
        /// through it.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Set only while at least one handler is registered, and null otherwise.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Set and cleared together with the sink list.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Finds the server's connection point for this event interface and starts an empty sink
        /// list. It is called only under the lock, while m_ConnectionPoint is null.
        /// </summary>
        private void Init()
        {
            IConnectionPoint cp = null;

            // Identifies the event interface whose connection point is wanted.
            var theGUID = new Guid(new byte[] { 0xa4, 0x84, 0x69, 0x35, 0xe2, 0xb1, 0xd1, 0x11, 0x8f, 0x46, 0x0, 0x40, 0x5, 0x4a, 0xb0, 0xa4 });
            
            // With the ComTypes declaration, a failing HRESULT comes back as an exception, and the
            // caller's finally still releases the lock.
            m_ConnectionPointContainer.FindConnectionPoint(ref theGUID, out cp);

            this.m_ConnectionPoint = cp;
            this.m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Add the event handler.  If handler was the first to be added, will hook up to actual COM   
        /// connection point, and will advise it of the new connection.
        /// </summary>
        public void add_IStatus(IEdcStatus_IStatusEventHandler handler)
        {
            // Locks on this instance so that adds and removes can't interleave while the list and
            // the connection point change together.
            Monitor.Enter(this);

            try
            {
                // The connection point is looked up on the first add, and again on the first add
                // after every handler was removed.
                if (null == this.m_ConnectionPoint)
                    this.Init();

                IEdcStatus_SinkHelper sh;
                int theCookie = 0;
                sh = new IEdcStatus_SinkHelper();
                // Each handler gets its own sink and its own Advise cookie, so the server delivers
                // every event once per registered handler. If Advise throws, nothing is added to
                // the list and finally still releases the lock.
                this.m_ConnectionPoint.Advise(sh, out theCookie);
                // The cookie is kept so that remove can Unadvise exactly this connection.
                sh.m_dwCookie = theCookie;
                sh.m_IStatusDelegate = handler;
                this.m_aEventSinkHelpers.Add(sh);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Remove the event handler.  If handler was the last to be removed, will unhook from actual COM 
        ///	connection point, and will unadvise it of the removed connection.
        /// </summary>
        public void remove_IStatus(IEdcStatus_IStatusEventHandler handler)
        {
            Monitor.Enter(this);

            try
            {
                // This is null before the first add and again after the last remove, and then
                // there is nothing to remove.
                if (this.m_aEventSinkHelpers != null)
                {
                    int ixCnt = this.m_aEventSinkHelpers.Count;
                    for (int ix = 0; ix < ixCnt; ++ix)
                    {
                        IEdcStatus_SinkHelper sh = (IEdcStatus_SinkHelper)this.m_aEventSinkHelpers[ix];
                        // Only a sink holding this handler type can match, since each sink has
                        // just one delegate field set. A handler that was never added, or a null
                        // one, matches nothing and the call does nothing.
                        if ((sh.m_IStatusDelegate != null) && (sh.m_IStatusDelegate.Equals(handler)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(ix);
                            this.m_ConnectionPoint.Unadvise(sh.m_dwCookie);
                            // ixCnt is the count taken before RemoveAt, so a value of 1 means the
                            // list has just become empty. For example, with one handler left,
                            // ixCnt is 1 and the connection point is released here.
                            if (ixCnt <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                // Both fields go back to null together, so the next add sees a
                                // null connection point and runs Init again.
                                this.m_aEventSinkHelpers = null;
                            }
                            // Stop at the first match, because ixCnt is stale after RemoveAt. A
                            // handler added twice needs two removes.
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
        /// Add the event handler.  If handler was the first to be added, will hook up to actual COM   
        /// connection point, and will advise it of the new connection.
        /// </summary>
        public void add_IStatusPos(IEdcStatus_IStatusPosEventHandler handler)
        {
            Monitor.Enter(this);

            try
            {
                if (null == this.m_ConnectionPoint)
                    this.Init();

                IEdcStatus_SinkHelper sh;
                int theCookie = 0;
                sh = new IEdcStatus_SinkHelper();
                // This uses the same per-handler sink and cookie as add_IStatus.
                this.m_ConnectionPoint.Advise(sh, out theCookie);
                sh.m_dwCookie = theCookie;
                sh.m_IStatusPosDelegate = handler;
                this.m_aEventSinkHelpers.Add(sh);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Remove the event handler.  If handler was the last to be removed, will unhook from actual COM 
        ///	connection point, and will unadvise it of the removed connection.
        /// </summary>
        public void remove_IStatusPos(IEdcStatus_IStatusPosEventHandler handler)
        {
            Monitor.Enter(this);

            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int ixCnt = this.m_aEventSinkHelpers.Count;
                    for (int ix = 0; ix < ixCnt; ++ix)
                    {
                        IEdcStatus_SinkHelper sh = (IEdcStatus_SinkHelper)this.m_aEventSinkHelpers[ix];
                        if ((sh.m_IStatusPosDelegate != null) && (sh.m_IStatusPosDelegate.Equals(handler)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(ix);
                            this.m_ConnectionPoint.Unadvise(sh.m_dwCookie);
                            // As in remove_IStatus, a count of 1 taken before removal means the
                            // list is now empty.
                            if (ixCnt <= 1)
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
        /// Add the event handler.  If handler was the first to be added, will hook up to actual COM   
        /// connection point, and will advise it of the new connection.
        /// </summary>
        public void add_IDisplay(IEdcStatus_IDisplayEventHandler handler)
        {
            Monitor.Enter(this);

            try
            {
                if (null == this.m_ConnectionPoint)
                    this.Init();

                IEdcStatus_SinkHelper sh;
                int theCookie = 0;
                sh = new IEdcStatus_SinkHelper();
                // This uses the same per-handler sink and cookie as add_IStatus.
                this.m_ConnectionPoint.Advise(sh, out theCookie);
                sh.m_dwCookie = theCookie;
                sh.m_IDisplayDelegate = handler;
                this.m_aEventSinkHelpers.Add(sh);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Remove the event handler.  If handler was the last to be removed, will unhook from actual COM 
        ///	connection point, and will unadvise it of the removed connection.
        /// </summary>
        public void remove_IDisplay(IEdcStatus_IDisplayEventHandler handler)
        {
            Monitor.Enter(this);

            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int ixCnt = this.m_aEventSinkHelpers.Count;
                    for (int ix = 0; ix < ixCnt; ++ix)
                    {
                        IEdcStatus_SinkHelper sh = (IEdcStatus_SinkHelper)this.m_aEventSinkHelpers[ix];
                        if ((sh.m_IDisplayDelegate != null) && (sh.m_IDisplayDelegate.Equals(handler)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(ix);
                            this.m_ConnectionPoint.Unadvise(sh.m_dwCookie);
                            // As in remove_IStatus, a count of 1 taken before removal means the
                            // list is now empty.
                            if (ixCnt <= 1)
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
        /// Add the event handler.  If handler was the first to be added, will hook up to actual COM   
        /// connection point, and will advise it of the new connection.
        /// </summary>
        public void add_ISevereError(IEdcStatus_ISevereErrorEventHandler handler)
        {
            Monitor.Enter(this);

            try
            {
                if (null == this.m_ConnectionPoint)
                    this.Init();

                IEdcStatus_SinkHelper sh;
                int theCookie = 0;
                sh = new IEdcStatus_SinkHelper();
                // This uses the same per-handler sink and cookie as add_IStatus.
                this.m_ConnectionPoint.Advise(sh, out theCookie);
                sh.m_dwCookie = theCookie;
                sh.m_ISevereErrorDelegate = handler;
                this.m_aEventSinkHelpers.Add(sh);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Remove the event handler.  If handler was the last to be removed, will unhook from actual COM 
        ///	connection point, and will unadvise it of the removed connection.
        /// </summary>
        public void remove_ISevereError(IEdcStatus_ISevereErrorEventHandler handler)
        {
            Monitor.Enter(this);

            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int ixCnt = this.m_aEventSinkHelpers.Count;
                    for (int ix = 0; ix < ixCnt; ++ix)
                    {
                        IEdcStatus_SinkHelper sh = (IEdcStatus_SinkHelper)this.m_aEventSinkHelpers[ix];
                        if ((sh.m_ISevereErrorDelegate != null) && (sh.m_ISevereErrorDelegate.Equals(handler)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(ix);
                            this.m_ConnectionPoint.Unadvise(sh.m_dwCookie);
                            // As in remove_IStatus, a count of 1 taken before removal means the
                            // list is now empty.
                            if (ixCnt <= 1)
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
        /// Add the event handler.  If handler was the first to be added, will hook up to actual COM   
        /// connection point, and will advise it of the new connection.
        /// </summary>
        public void add_IServerShutdownWarn(IEdcStatus_IServerShutdownWarnEventHandler handler)
        {
            Monitor.Enter(this);

            try
            {
                if (null == this.m_ConnectionPoint)
                    this.Init();

                IEdcStatus_SinkHelper sh;
                int theCookie = 0;
                sh = new IEdcStatus_SinkHelper();
                // This uses the same per-handler sink and cookie as add_IStatus.
                this.m_ConnectionPoint.Advise(sh, out theCookie);
                sh.m_dwCookie = theCookie;
                sh.m_IServerShutdownWarnDelegate = handler;
                this.m_aEventSinkHelpers.Add(sh);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Remove the event handler.  If handler was the last to be removed, will unhook from actual COM 
        ///	connection point, and will unadvise it of the removed connection.
        /// </summary>
        public void remove_IServerShutdownWarn(IEdcStatus_IServerShutdownWarnEventHandler handler)
        {
            Monitor.Enter(this);

            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int ixCnt = this.m_aEventSinkHelpers.Count;
                    for (int ix = 0; ix < ixCnt; ++ix)
                    {
                        IEdcStatus_SinkHelper sh = (IEdcStatus_SinkHelper)this.m_aEventSinkHelpers[ix];
                        if ((sh.m_IServerShutdownWarnDelegate != null) && (sh.m_IServerShutdownWarnDelegate.Equals(handler)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(ix);
                            this.m_ConnectionPoint.Unadvise(sh.m_dwCookie);
                            // As in remove_IStatus, a count of 1 taken before removal means the
                            // list is now empty.
                            if (ixCnt <= 1)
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
        /// Add the event handler.  If handler was the first to be added, will hook up to actual COM   
        /// connection point, and will advise it of the new connection.
        /// </summary>
        public void add_IClientLoginStatus(IEdcStatus_IClientLoginStatusEventHandler handler)
        {
            Monitor.Enter(this);

            try
            {
                if (null == this.m_ConnectionPoint)
                    this.Init();

                IEdcStatus_SinkHelper sh;
                int theCookie = 0;
                sh = new IEdcStatus_SinkHelper();
                // This uses the same per-handler sink and cookie as add_IStatus.
                this.m_ConnectionPoint.Advise(sh, out theCookie);
                sh.m_dwCookie = theCookie;
                sh.m_IClientLoginStatusDelegate = handler;
                this.m_aEventSinkHelpers.Add(sh);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Remove the event handler.  If handler was the last to be removed, will unhook from actual COM 
        ///	connection point, and will unadvise it of the removed connection.
        /// </summary>
        public void remove_IClientLoginStatus(IEdcStatus_IClientLoginStatusEventHandler handler)
        {
            Monitor.Enter(this);

            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int ixCnt = this.m_aEventSinkHelpers.Count;
                    for (int ix = 0; ix < ixCnt; ++ix)
                    {
                        IEdcStatus_SinkHelper sh = (IEdcStatus_SinkHelper)this.m_aEventSinkHelpers[ix];
                        if ((sh.m_IClientLoginStatusDelegate != null) && (sh.m_IClientLoginStatusDelegate.Equals(handler)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(ix);
                            this.m_ConnectionPoint.Unadvise(sh.m_dwCookie);
                            // As in remove_IStatus, a count of 1 taken before removal means the
                            // list is now empty.
                            if (ixCnt <= 1)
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
        /// eventSource must be the COM object that raises the events. The cast throws InvalidCastException
        /// if it doesn't implement IConnectionPointContainer. No connection is made until a handler
        /// is added.
        /// </summary>
        public IEdcStatus_EventProvider(Object eventSource)
        {
            this.m_ConnectionPointContainer = (IConnectionPointContainer)eventSource;
        }

        public void Dispose()
        {
            // Runs the finalizer's cleanup directly, then suppresses finalization so it doesn't
            // run a second time.
            this.Cleanup();
            GC.SuppressFinalize(this);
        }
    }
}
