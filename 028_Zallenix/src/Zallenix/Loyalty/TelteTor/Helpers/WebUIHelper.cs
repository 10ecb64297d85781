/*
 * Shows an HTML form on a terminal and blocks until the user posts it back or the wait times out.
 * A post handler keyed by terminal id and dialog id is registered before the page is pushed. The
 * method then waits on that handler, and the finally block removes it whether the wait succeeds,
 * times out or throws. A null request or a timeout both return false, with an empty collection and
 * a null post request.
 */
using System;
using System.Collections.Specialized;
using Zallenix.Loyalty.TelteTor.Amob;

namespace Zallenix.Loyalty.TelteTor.Helpers
{
    internal static class WebUIHelper
    {
        public static bool SendHtmlResponseAndWaitForPost(
            IWebRequestTracker webRequest,
            byte[] content,
            System.Text.Encoding encoding,
            int termId,
            String dialogGuid,
            TimeSpan timeout,
            out NameValueCollection postData,
            out IWebRequestTracker postRequest)
        {
            if (webRequest == null)
            {
                Log.Write("Cannot send response to a web request (webRequest = NULL)");
                // Out parameters must be set before returning, so the failure path returns an
                // empty collection rather than null and callers can read it without a null check.
                postData = new NameValueCollection();
                postRequest = null;
                return false;
            }

            // prepare a post request handler
            Log.Write(string.Format("Registering post request handler - termId:{0}, dialog id: {1}", termId, dialogGuid));
            PostWebRequestHandler handler = new PostWebRequestHandler(webRequest.Manager, webRequest.AlohaRequest, termId, dialogGuid);
            // Registration comes before the push so that a submit arriving right after the page
            // appears already finds a matching handler.
            webRequest.Manager.WebServerContext.RegisterHandler(handler);

            try
            {
                // send the response to update the form content.
                Log.Write(string.Format("Sending form content - termId:{0}, dialog id: {1}", termId, dialogGuid));
                webRequest.PushHtmlResponse(content, encoding);

                // wait until user entered and submitted the data.
                Log.Write(string.Format("Waiting for user entering inputs - termId:{0}, dialog id: {1}", termId, dialogGuid));
                // A null result means no post reached this handler within the timeout.
                var result = handler.WaitForResult(timeout);

                // check if user entered data in time (or timeout)
                if (result == null)
                {
                    Log.Write(string.Format("Did not receive user inputs in time (timeout:{0}) - termId:{1}, dialog id: {2}", timeout, termId, dialogGuid));
                    postData = new NameValueCollection();
                    postRequest = null;
                    return false;
                }

                // success
                postData = result.Data;
                postRequest = result.Request;
                return true;
            }
            finally
            {
                Log.Write(string.Format("Unregistering post request handler - termId:{0}, dialog id: {1}", termId, dialogGuid));
                // This sits in finally so the handler is removed even when the push or the wait
                // throws. A stale handler would otherwise stay registered for this terminal and
                // dialog id.
                webRequest.Manager.WebServerContext.UnregisterHandler(handler);
            }
        }
    }
}
