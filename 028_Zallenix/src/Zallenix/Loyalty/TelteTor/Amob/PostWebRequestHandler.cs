/*
 * Hands browser form input from a web request thread to a workflow thread that is waiting for it.
 * A handler is created for one terminal and one request. The workflow side blocks in
 * WaitForResult, and an Input POST for that terminal reaches Handle. Handle parses the body,
 * creates a tracker for the stored request, publishes a PostWebRequestResult and signals the wait
 * handle, then blocks until the workflow pushes the HTML reply through that tracker. Cancel
 * signals the same handle with a null result to release the waiter.
 */
namespace Zallenix.Loyalty.TelteTor.Amob
{
    using System;
    using SyveTix.Http;
    using SyveTix.REST;
    using GalviVik;
    using GalviVik.SubHandlers;
    using System.Collections.Specialized;
    using System.Threading;
    using System.Web;
    using HttpRequest = SyveTix.Http.HttpRequest;
    using System.Text;
    using Zallenix.Loyalty.TelteTor.Helpers;

    /// <summary>
    /// Pairs the tracker the workflow must answer through with the form fields the browser posted.
    /// </summary>
    internal class PostWebRequestResult
    {
        public PostWebRequestResult(WebRequestTracker request, NameValueCollection data)
        {
            Request = request;
            Data = data;
        }

        public WebRequestTracker Request
        {
            get;
            private set;
        }

        public NameValueCollection Data
        {
            get;
            private set;
        }
    }

    internal class PostWebRequestHandler : AmobWebRequestHandlerBase
    {
        private readonly IRequest m_AlohaRequest;
        /// <summary>
        /// A ManualResetEvent that is never reset, so after the first Set every later WaitForResult
        /// returns at once with whatever m_Result then holds.
        /// </summary>
        private ManualResetEvent m_WaitHandle;
        private PostWebRequestResult m_Result;
        private object m_ResultSync = new object();

        public PostWebRequestHandler(WebRequestManager manager, IRequest alohaRequest, int termId, string handlerId)
            : base(manager)
        {
            m_AlohaRequest = alohaRequest;

            TerminalId = termId;
            HandlerId = handlerId;

            m_WaitHandle = new ManualResetEvent(false);
        }

        public int TerminalId
        {
            get;
            private set;
        }

        public string HandlerId
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns null on timeout, or when Cancel ran before any post arrived, or after a later
        /// Cancel.
        /// </summary>
        public PostWebRequestResult WaitForResult(TimeSpan timeout)
        {
            if (!m_WaitHandle.WaitOne(timeout))
            {
                return null;
            }

            // synchronize since we may cancel it from another thread
            lock (m_ResultSync)
            {
                return m_Result;
            }
        }

        public void Cancel()
        {
            Log.Write(String.Format("Cancelling POST event handler termId:{0}, handlerId:{1}", 
                TerminalId, HandlerId));

            // Clearing under the lock before Set ensures a waiter woken by this call reads null,
            // not an earlier post's result.
            lock (m_ResultSync)
            {
                m_Result = null;
            }

            m_WaitHandle.Set();
        }

        /// <summary>
        /// Claims every Input request for its terminal whatever the parameter, so one handler per
        /// terminal is enough to catch its posts.
        /// </summary>
        public override bool CanHandle(RequestType type, HttpRequest request, int termId, string parameter)
        {
            return type == RequestType.Input &&
                   termId == TerminalId;
        }

        public override RESTResponse Handle(IGalviVikContext context, RequestType type, HttpRequest request, int termId, string parameter)
        {
            Log.Write(String.Format("Processing POST request termId:{0}, inputId:{1}",
                termId, parameter));

            string requestString = request.GetStringValue();

            // The body is treated as URL-encoded form data, for example "a=1&b=x" gives keys a and
            // b.
            NameValueCollection requestParameters = HttpUtility.ParseQueryString(requestString);

            StringBuilder builder = new StringBuilder();
            builder.AppendLine("Input parameters:");
            foreach (string parameterName in requestParameters.AllKeys)
            {
                builder.Append(parameterName);
                builder.Append("=");
                builder.AppendLine(requestParameters[parameterName]);
            }
            Log.Write(builder.ToString());

            // create the web request tracker
            WebRequestTracker tracker = WebRequestTracker.Create(Manager, termId, m_AlohaRequest);

            // signal the thread waiting for result
            lock (m_ResultSync)
            {
                // A second post for the same terminal replaces the stored result, and the waiter
                // sees whichever is present when it reads.
                m_Result = new PostWebRequestResult(tracker, requestParameters);
            }

            // Set only after m_Result is stored, so the woken workflow thread finds the new
            // result.
            m_WaitHandle.Set();

            try
            {
                // wait for web response
                return tracker.GetHtmlResponse();
            }
            catch (TimeoutException)
            {
                Log.Write(String.Format("No response from workflow termId:{0}, inputId:{1}. Sending request timeout to web browser.",
                    termId, parameter));
                return new RESTResponse(System.Net.HttpStatusCode.RequestTimeout);
            }
        }
    }
}
