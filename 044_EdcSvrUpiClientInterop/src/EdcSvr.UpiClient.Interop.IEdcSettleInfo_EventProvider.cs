/*
 * Bridges a .NET event to a COM connection point of the source object. Subscribing to ISettleInfo
 * looks the connection point up on first use, advises a new sink helper that carries the delegate,
 * and keeps that helper with its cookie in a list. Unsubscribing unadvises the first helper
 * holding an equal delegate. When that was the list's only helper, it releases the connection
 * point and drops the list. Both accessors lock on the instance, so adds and removes never
 * interleave.
 */
namespace EdcSvr.UpiClient.Interop
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Threading;

    internal sealed partial class IEdcSettleInfo_EventProvider : IEdcSettleInfo_Event, IDisposable
    {
        /// <summary>
        /// Kept for the provider's lifetime, so the connection point can be looked up again after
        /// it has been released.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Null before the first add and after the last helper is removed, always together with
        /// m_ConnectionPoint.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;

        public event IEdcSettleInfo_ISettleInfoEventHandler ISettleInfo
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    IEdcSettleInfo_SinkHelper helper = new IEdcSettleInfo_SinkHelper();
                    int pdwCookie = 0;
                    // The helper is stored only once Advise has returned its cookie. If Advise
                    // throws, nothing is added and the finally block still releases the lock.
                    this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                    helper.m_dwCookie = pdwCookie;
                    helper.m_ISettleInfoDelegate = value;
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
                                IEdcSettleInfo_SinkHelper helper = (IEdcSettleInfo_SinkHelper) this.m_aEventSinkHelpers[index];
                                if ((helper.m_ISettleInfoDelegate != null) && ((helper.m_ISettleInfoDelegate.Equals(value) ? 1 : 0) != 0))
                                {
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                    // count is the size before RemoveAt, so count > 1 means
                                    // helpers remain and the connection point stays. With count 1
                                    // the list is now empty.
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

        private void Init()
        {
            IConnectionPoint ppCP = null;
            // Identifies the outgoing interface requested from the container. The list is created
            // here, so it is non-null whenever a connection point is held.
            Guid guid = new Guid(new byte[] { 
                130, 0x22, 0x24, 0x45, 0x60, 0x40, 0xe9, 0x43, 0xbc, 0xdb, 0x2e, 0xcb, 0xa7, 5, 0x85, 0x56
             });
            this.m_ConnectionPointContainer.FindConnectionPoint(ref guid, out ppCP);
            this.m_ConnectionPoint = ppCP;
            this.m_aEventSinkHelpers = new ArrayList();
        }

        public IEdcSettleInfo_EventProvider(object RCWObject)
        {
            this.m_ConnectionPointContainer = (IConnectionPointContainer) RCWObject;
        }

        public void Dispose()
        {
            this.Cleanup();
            GC.SuppressFinalize(this);
        }
    }
}
