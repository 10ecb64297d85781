/*
 * Lets a blocked caller wait for a mobile device to request one unique callback URL, then serves
 * that request. The manager registers an instance, sends the device the URL from BuildUrl, and
 * blocks in WaitForResult. When a matching request arrives, CanHandle accepts it. Handle then
 * creates a tracker, publishes it under m_ResultSync, signals the wait handle and keeps the HTTP
 * thread blocked until HTML is pushed to the tracker. Cancel signals the same handle with a null
 * result, so the waiter can tell a cancel from a real arrival.
 */
using Zallenix.Loyalty.TelteTor.Helpers;
using SyveTix.Http;
using SyveTix.REST;
using GalviVik;
using GalviVik.SubHandlers;
using System;
using System.Globalization;
using System.Net;
using System.Threading;

namespace Zallenix.Loyalty.TelteTor.Amob
{
    internal class EventWebRequestHandler : AmobWebRequestHandlerBase
    {
        private const string ACTION_NAME = "MELLALINLoyalty_OpenRequest";

        /// <summary>
        /// Shared by all instances. It starts at 0, so the first id handed out is "1".
        /// </summary>
        private static int EventIdCounter = 0;

        public int TerminalId { get; private set; }
        public string EventId { get; private set; }
        private readonly IRequest m_AlohaRequest;
        /// <summary>
        /// Manual-reset: once Handle or Cancel sets it, every later WaitForResult returns true at
        /// once.
        /// </summary>
        private ManualResetEvent m_WaitHandle;
        private IWebRequestTracker m_Result;
        /// <summary>
        /// Guards m_Result, which the HTTP thread in Handle, a cancelling thread and the waiting
        /// thread all touch.
        /// </summary>
        private object m_ResultSync = new object();

        public EventWebRequestHandler(WebRequestManager manager, IRequest alohaRequest, int termId, string eventId)
            : base(manager)
        {
            m_AlohaRequest = alohaRequest;
            this.TerminalId = termId;
            this.EventId = eventId;
            this.m_WaitHandle = new ManualResetEvent(false);
        }

        /// <summary>
        /// Interlocked.Increment gives concurrent callers distinct ids without a lock. Ids are
        /// decimal strings formatted with the invariant culture.
        /// </summary>
        public static string GetNextEventId()
        {
            return Interlocked.Increment(ref EventIdCounter).ToString(CultureInfo.InvariantCulture);
        }

        public string BuildUrl(string uriPrefix, string handlerId)
        {
            // The bracketed host and port tokens are left literal for the receiving side to fill
            // in. Example: prefix "p", handler "h", terminal 3, event 7 gives
            // .../p/h/Term/3/Action/MELLALINLoyalty_OpenRequest?eventId=7.
            return string.Format("http://[minor_host_ip]:[minor_host_port]/{0}/{1}/Term/{2}/Action/{3}",
                                        uriPrefix, handlerId, TerminalId, BuildActionParameter(EventId));
        }

        /// <summary>
        /// CanHandle uses this too, so the parameter it matches is exactly the one put into the
        /// URL. Example: "5" gives "MELLALINLoyalty_OpenRequest?eventId=5".
        /// </summary>
        public static string BuildActionParameter(string eventId)
        {
            return string.Format("{0}?eventId={1}", ACTION_NAME, eventId);
        }

        /// <summary>
        /// Returns true both when a request arrived and when Cancel ran; in the cancel case result
        /// is null. Returns false with a null result only on timeout.
        /// </summary>
        public bool WaitForResult(TimeSpan timeout, out IWebRequestTracker result)
        {
            if (this.m_WaitHandle.WaitOne(timeout))
            {
                lock (m_ResultSync)
                {
                    result = this.m_Result;
                }
                return true;
            }

            result = null;
            return false;
        }

        public void Cancel()
        {
            Log.Write(string.Format("Cancelling AMOB Event handler termId:{0}, eventId:{1}", TerminalId, EventId));
            // The result is cleared before Set, so a waiter that wakes up reads null rather than
            // an earlier tracker.
            lock (this.m_ResultSync)
            {
                this.m_Result = null;
            }
            this.m_WaitHandle.Set();
        }

        public override bool CanHandle(RequestType type, HttpRequest request, int termId, string parameter)
        {
            string actionParam = BuildActionParameter(EventId);
            // All three conditions must hold: an Action request, the same terminal, and the same
            // event parameter compared case-insensitively.
            return (type == RequestType.Action)
                && (termId == TerminalId)
                && string.Equals(parameter, actionParam, StringComparison.OrdinalIgnoreCase);
        }

        public override RESTResponse Handle(IGalviVikContext context, RequestType type, HttpRequest request, int termId, string parameter)
        {
            Log.Write(string.Format("Processing Event request termId:{0}, parameter:{1}", termId, parameter));
            // Create also records the tracker with the manager as this terminal's latest request.
            WebRequestTracker tracker = WebRequestTracker.Create(Manager, termId, m_AlohaRequest);

            lock (this.m_ResultSync)
            {
                this.m_Result = tracker;
            }
            // Set only after the tracker is stored, so the woken waiter never reads a stale value.
            this.m_WaitHandle.Set();

            try
            {
                // Blocks until PushHtmlResponse supplies content, or until PluginProcessingTimeout
                // passes.
                RESTResponse response = tracker.GetHtmlResponse();
                return response;
            }
            catch (TimeoutException)
            {
                // A timeout is turned into HTTP 408 for the browser instead of being thrown to the
                // web server.
                Log.Write(string.Format("No response generated for Event termId:{0}, parameter:{1}. Sending request timeout to web browser.", termId, parameter));
                return new RESTResponse(HttpStatusCode.RequestTimeout);
            }
        }
    }
}
