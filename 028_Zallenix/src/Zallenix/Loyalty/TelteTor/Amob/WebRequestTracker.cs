/*
 * A one-shot rendezvous between the HTTP thread, waiting in GetHtmlResponse, and plugin code that
 * supplies HTML through PushHtmlResponse. Instances are made only through Create, which also
 * registers the tracker with the manager for its terminal. That registration lets the manager's
 * lookup methods find it while the browser is still waiting.
 */
using SyveTix.REST;
using System;
using System.Net;
using System.Text;
using System.Threading;

namespace Zallenix.Loyalty.TelteTor.Amob
{
    //This class is used as a responder of the AMOB request
    internal class WebRequestTracker : IWebRequestTracker
    {
        private readonly WebRequestManager m_Manager;
        private readonly TimeSpan m_ResponseTimeout;
        private readonly IRequest m_AlohaRequest; 
        /// <summary>
        /// The first push wins; later pushes are ignored, so the response cannot change once the
        /// waiter may have read it.
        /// </summary>
        private bool m_IsResponseSet;
        /// <summary>
        /// Set when GetHtmlResponse finishes by any path; the manager then stops treating the
        /// tracker as active.
        /// </summary>
        private bool m_IsCompleted;
        private object m_Lock = new object();
        private RESTResponse m_ResponseContent;
        private ManualResetEvent m_WaitHandle = new ManualResetEvent(false);
        
        private WebRequestTracker(WebRequestManager manager, IRequest alohaRequest, TimeSpan responseTimeout)
        {
            if (manager == null)
                throw new ArgumentNullException("manager");
            
            m_Manager = manager;
            m_AlohaRequest = alohaRequest;
            m_ResponseTimeout = responseTimeout;
        }

        public static WebRequestTracker Create(WebRequestManager manager, int termId, IRequest alohaRequest)
        {
            // The wait limit comes from PluginProcessingTimeout (30 s by default).
            WebRequestTracker tracker = new WebRequestTracker(manager, alohaRequest, manager.Settings.PluginProcessingTimeout);
            manager.TrackRequest(termId, tracker);
            return tracker;
        }

        public bool IsCompleted
        {
            get { return m_IsCompleted; }
        }

        public WebRequestManager Manager
        {
            get { return this.m_Manager; }
        }

        public IRequest AlohaRequest
        {
            get { return m_AlohaRequest; }
        }

        /// <summary>
        /// Throws TimeoutException if nothing is pushed in time. The finally block marks the
        /// tracker completed on both paths.
        /// </summary>
        public RESTResponse GetHtmlResponse()
        {
            try
            {
                bool receivedResponse = m_WaitHandle.WaitOne(m_ResponseTimeout);
                if (!receivedResponse)
                    throw new TimeoutException();

                lock (m_Lock)
                {
                    return m_ResponseContent;
                }
            }
            finally
            {
                m_IsCompleted = true;
            }
        }

        /// <summary>
        /// Wraps the bytes as a 200 text/html response with the given encoding, and only on the
        /// first call.
        /// </summary>
        public void PushHtmlResponse(byte[] htmlContent, Encoding encoding)
        {
            lock (m_Lock)
            {
                if (!m_IsResponseSet)
                {
                    m_ResponseContent = new RESTResponse(HttpStatusCode.OK, htmlContent, "text/html", encoding);
                    m_IsResponseSet = true;
                    // Signalled inside the lock after the content is assigned, so the woken reader
                    // sees the response.
                    m_WaitHandle.Set();
                }
            }
        }
    }
}
