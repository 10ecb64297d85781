/*
 * Coordinates the round trip between a loyalty request and the browser on a mobile terminal.
 * m_LastRequests keeps the latest tracker for each terminal; WebRequestTracker.Create fills it
 * through TrackRequest. FindOrCreateWebRequest reuses the terminal's uncompleted tracker if it
 * belongs to the same request. Otherwise OpenBrowserOnMobileDevice registers an
 * EventWebRequestHandler, raises an open-URL notification, and blocks until the device calls back
 * or AmobResponseTimeout passes. The handler is unregistered on every path.
 */
using Zallenix.Loyalty.TelteTor.Helpers;
using DaltaDex;
using SyveTix.REST;
using GalviVik;
using GalviVik.SubHandlers;
using System;
using System.Collections.Generic;

namespace Zallenix.Loyalty.TelteTor.Amob
{
    public class WebRequestManager
    {
        private readonly IGalviVikContext m_WebServerContext;
        private readonly IAmobNotifications m_AmobNotifications;
        private readonly WebServerSettings m_WebServerSettings;
        /// <summary>
        /// Keyed by terminal id, with one tracker per terminal that the next TrackRequest
        /// overwrites. Entries are never removed here; completed ones are filtered out when read.
        /// The dictionary also serves as the lock object.
        /// </summary>
        private Dictionary<int, IWebRequestTracker> m_LastRequests = new Dictionary<int, IWebRequestTracker>();

        public WebRequestManager(IGalviVikContext webServerContext, IAmobNotifications amobNotifications, WebServerSettings webServerSettings)
        {
            if (webServerContext == null)
                throw new ArgumentNullException("webServerContext");

            if (amobNotifications == null)
                throw new ArgumentNullException("amobNotifications");

            if (webServerSettings == null)
                throw new ArgumentNullException("webServerSettings");

            m_WebServerContext = webServerContext;
            m_AmobNotifications = amobNotifications;
            m_WebServerSettings = webServerSettings;
        }

        public IGalviVikContext WebServerContext
        {
            get { return m_WebServerContext; }
        }

        public WebServerSettings Settings
        {
            get { return m_WebServerSettings; }
        }

        public void TrackRequest(int termId, IWebRequestTracker webRequest)
        {
            lock (m_LastRequests)
            {
                m_LastRequests[termId] = webRequest;
            }
        }

        /// <summary>
        /// Returns null both when the terminal has no tracker and when its tracker has completed,
        /// that is, once GetHtmlResponse has returned or thrown.
        /// </summary>
        public IWebRequestTracker GetActiveRequestForTerminal(int termId)
        {
            IWebRequestTracker activeRequest = null;
            lock (m_LastRequests)
            {
                m_LastRequests.TryGetValue(termId, out activeRequest);
            }

            if (activeRequest != null && !activeRequest.IsCompleted)
                return activeRequest;

            return null;
        }

        /// <summary>
        /// Linear scan under the lock, comparing request references. Returns the first tracker
        /// found, or null if there is none or alohaRequest is null.
        /// </summary>
        public IWebRequestTracker FindWebRequest(IRequest alohaRequest)
        {
            if (alohaRequest == null)
                return null;

            lock (m_LastRequests)
            {
                foreach (KeyValuePair<int, IWebRequestTracker> kvp in m_LastRequests)
                {
                    if (kvp.Value.AlohaRequest == alohaRequest)
                        return kvp.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// Example: terminal 4 has an active tracker for request A. A call for terminal 4 with
        /// request B throws. A call with A returns the existing tracker without notifying the
        /// device again.
        /// </summary>
        public IWebRequestTracker FindOrCreateWebRequest(int termId, IRequest alohaRequest)
        {
            IWebRequestTracker tracker = this.GetActiveRequestForTerminal(termId);
            if (tracker == null)
            {
                tracker = OpenBrowserOnMobileDevice(termId, alohaRequest);
            }
            else
            {
                if (tracker.AlohaRequest != alohaRequest)
                    throw new InvalidOperationException(string.Format("Active HTTP web request found ({0}) but it doesn't belong to currently processed request ({1})", tracker.AlohaRequest, alohaRequest));
            }

            return tracker;
        }

        /// <summary>
        /// Blocks the calling thread for up to AmobResponseTimeout (20 s by default). It throws
        /// TimeoutException on timeout and OperationCanceledException when Cancel fired.
        /// </summary>
        private IWebRequestTracker OpenBrowserOnMobileDevice(int termId, IRequest alohaRequest)
        {
            string eventId = EventWebRequestHandler.GetNextEventId();

            Log.Write(string.Format("Registering web request handler - termId:{0}, eventId:{1} ", termId, eventId));

            EventWebRequestHandler handler = new EventWebRequestHandler(this, alohaRequest, termId, eventId);
            // Registered before the notification is raised, so a fast callback from the device
            // already finds its handler.
            this.m_WebServerContext.RegisterHandler(handler);
            try
            {
                OpenUrlEventInfo eventInfo = new OpenUrlEventInfo();
                eventInfo.EventType = OpenUrlEventType.TelteTor;
                eventInfo.Url = handler.BuildUrl(this.m_WebServerContext.UriPrefix, this.m_WebServerContext.HandlerId);

                Log.Write(string.Format("Sending notification to Aloha Mobile - termId:{0}, event type: {1}, url: {2}", termId, eventInfo.EventType, eventInfo.Url)); 
                this.m_AmobNotifications.RaiseOpenUrl(termId, eventInfo);

                IWebRequestTracker tracker;
                // The tracker handed back here is the one Handle created, which is already tracked
                // for the terminal.
                bool resultReceived = handler.WaitForResult(this.m_WebServerSettings.AmobResponseTimeout, out tracker);
                if (!resultReceived)
                {
                    throw new TimeoutException(string.Format("Did not receive request on {0} in time (timeout = {1}s) ",
                                                             eventInfo.Url, m_WebServerSettings.AmobResponseTimeout.TotalSeconds));
                }

                // A signalled wait with a null tracker means EventWebRequestHandler.Cancel was
                // called.
                if (tracker == null)
                {
                    throw new OperationCanceledException(string.Format("Waiting for incoming request on {0} was cancelled by new workflow.",
                                                                       eventInfo.Url));
                }

                return tracker;
            }
            finally
            {
                // Runs on success, timeout, cancel, and also if RaiseOpenUrl throws, so no handler
                // stays registered.
                Log.Write(string.Format("Unregistering web request handler - termId:{0}, eventId:{1}", termId, eventId));
                this.m_WebServerContext.UnregisterHandler(handler);
            }
        }


    }
}
