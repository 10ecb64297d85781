/*
 * Releases the connection-point state of the six COM event providers. Each provider's finalizer
 * calls its Cleanup, which hands its connection point, its list of sink helpers and a lambda that
 * reads the cookie from its own helper type to the shared Release.
 */
namespace EdcSvr.UpiClient.Interop
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Threading;

    /// <summary>
    /// The providers' finalizer work: unadvise every sink still attached, then release the
    /// connection point. It runs from Dispose and from the finalizer, so it throws nothing.
    /// </summary>
    internal static class EventSinkCleanup
    {
        /// <summary>
        /// cookieOf lets one routine serve every provider, since each provider keeps its cookie on
        /// a different sink helper class.
        /// </summary>
        internal static void Release(object provider, IConnectionPoint connectionPoint, ArrayList sinkHelpers, Func<object, int> cookieOf)
        {
            // Holding the provider's monitor keeps the sink list from being walked while other
            // code locked on the same provider changes it.
            Monitor.Enter(provider);
            try
            {
                // A null connection point has nothing to unadvise or release.
                if (connectionPoint != null)
                {
                    foreach (object helper in sinkHelpers)
                    {
                        // Each cookie is the one returned when that sink was advised; unadvising
                        // it stops the COM server from calling that sink.
                        connectionPoint.Unadvise(cookieOf(helper));
                    }
                    Marshal.ReleaseComObject(connectionPoint);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Exit is in finally, so the monitor is freed even when an exception is swallowed.
                Monitor.Exit(provider);
            }
        }
    }

    internal sealed partial class IUPIClient_EventProvider
    {
        /// <summary>
        /// The same pattern repeats for each provider below, each lambda casting to that provider's
        /// own sink helper type.
        /// </summary>
        ~IUPIClient_EventProvider() { this.Cleanup(); }
        private void Cleanup() { EventSinkCleanup.Release(this, this.m_ConnectionPoint, this.m_aEventSinkHelpers, h => ((IUPIClient_SinkHelper)h).m_dwCookie); }
    }

    internal sealed partial class IUPIClient2_EventProvider
    {
        ~IUPIClient2_EventProvider() { this.Cleanup(); }
        private void Cleanup() { EventSinkCleanup.Release(this, this.m_ConnectionPoint, this.m_aEventSinkHelpers, h => ((IUPIClient2_SinkHelper)h).m_dwCookie); }
    }

    internal sealed partial class IUPIClient3_EventProvider
    {
        ~IUPIClient3_EventProvider() { this.Cleanup(); }
        private void Cleanup() { EventSinkCleanup.Release(this, this.m_ConnectionPoint, this.m_aEventSinkHelpers, h => ((IUPIClient3_SinkHelper)h).m_dwCookie); }
    }

    internal sealed partial class IUPIClient4_EventProvider
    {
        ~IUPIClient4_EventProvider() { this.Cleanup(); }
        private void Cleanup() { EventSinkCleanup.Release(this, this.m_ConnectionPoint, this.m_aEventSinkHelpers, h => ((IUPIClient4_SinkHelper)h).m_dwCookie); }
    }

    internal sealed partial class IEdcStatus_EventProvider
    {
        ~IEdcStatus_EventProvider() { this.Cleanup(); }
        private void Cleanup() { EventSinkCleanup.Release(this, this.m_ConnectionPoint, this.m_aEventSinkHelpers, h => ((IEdcStatus_SinkHelper)h).m_dwCookie); }
    }

    internal sealed partial class IEdcSettleInfo_EventProvider
    {
        ~IEdcSettleInfo_EventProvider() { this.Cleanup(); }
        private void Cleanup() { EventSinkCleanup.Release(this, this.m_ConnectionPoint, this.m_aEventSinkHelpers, h => ((IEdcSettleInfo_SinkHelper)h).m_dwCookie); }
    }
}
