/*
 * Receives three kinds of terminal request (GET Action, POST Input and GET Resources), each
 * matched by a route pattern that captures a terminal number and a name, and sends them all
 * through ProcessRequest. That method parses the number, unescapes the name and asks the
 * registered sub-handlers in order whether they accept the request. The first one that accepts
 * produces the response; if none does, the result is 404. The sub-handler list is shared state
 * that can change while requests are served, so every read and write of it happens under a lock on
 * the list.
 */
using SyveTix.Http;
using SyveTix.REST;
using GalviVik.SubHandlers;
using System.Collections.Generic;
using System.Net;
using System;
using System.Collections.ObjectModel;

namespace GalviVik
{
    /// <summary>
    /// Routes terminal requests under the "GalviVik" prefix to sub-handlers registered at runtime;
    /// the first registered handler whose CanHandle accepts a request serves it.
    /// </summary>
    public class GalviVikHandler : RESTRouterHandlerServer, IGalviVikContext
    {
        /// <summary>
        /// Registration order sets priority. Callers synchronize by locking on this list instance,
        /// which the code here never reassigns, so the lock object stays the same.
        /// </summary>
        private List<ZallenixWebRequestHandlerBase> m_SubHandlers = new List<ZallenixWebRequestHandlerBase>();

        public GalviVikHandler(HttpProducerFactoryBase clientFactory, string handlerId)
            : base(clientFactory, handlerId)
        {
        }

#region IGalviVikContext Members

        string IGalviVikContext.HandlerId
        {
            get { return HandlerId; }
        }

        public override string UriPrefix
        {
            get 
            {
                return "GalviVik";
            }
        }

        /// <summary>
        /// Copies the list under the lock and wraps the copy, so callers can enumerate the result
        /// while other threads register or unregister handlers without it changing underneath them.
        /// </summary>
        public ReadOnlyCollection<ZallenixWebRequestHandlerBase> GetHandlers()
        {
            List<ZallenixWebRequestHandlerBase> copy;

            lock (m_SubHandlers)
            {
                copy = new List<ZallenixWebRequestHandlerBase>(m_SubHandlers);
            }

            return new ReadOnlyCollection<ZallenixWebRequestHandlerBase>(copy);
        }

        /// <summary>
        /// Null is ignored silently. The same instance may be added twice; FindRequestHandler then
        /// stops at the earlier entry.
        /// </summary>
        public void RegisterHandler(ZallenixWebRequestHandlerBase handler)
        {
            if (handler == null)
            {
                return;
            }

            Debout.Write("Registering handler {0} ...", handler);
            lock (m_SubHandlers)
            {
                m_SubHandlers.Add(handler);
            }
        }

        /// <summary>
        /// Remove drops only the first occurrence, so an instance registered twice stays listed
        /// once.
        /// </summary>
        public void UnregisterHandler(ZallenixWebRequestHandlerBase handler)
        {
            if (handler == null)
            {
                return;
            }

            Debout.Write("Unregistering handler {0} ...", handler);
            lock (m_SubHandlers)
            {
                m_SubHandlers.Remove(handler);
            }
        }
#endregion

#region REST Action
        [RESTHandler(@"^/Term/(\d+)/Action/(.+)$", RESTHandlerAttribute.MethodType.GET)]
        public RESTResponse HandleAction(HttpRequest req, string termIdStr, string actionNameRaw)
        {
            Debout.Write("GET Action received termIdStr:{0}, actionNameUrl:{1}", termIdStr, actionNameRaw);
            return ProcessRequest(RequestType.Action, req, termIdStr, actionNameRaw);
        }
#endregion

#region REST Input
        [RESTHandler(@"^/Term/(\d+)/Input/(.+)$", RESTHandlerAttribute.MethodType.POST)]
        public RESTResponse HandleInput(HttpRequest req, string termIdStr, string inputNameRaw)
        {
            Debout.Write("POST Input received termIdStr:{0}, inputNameUrl:{1}", termIdStr, inputNameRaw);
            return ProcessRequest(RequestType.Input, req, termIdStr, inputNameRaw);
        }
#endregion

#region REST Resources
        [RESTHandler(@"^/Term/(\d+)/Resources/(.+)$", RESTHandlerAttribute.MethodType.GET)]
        public RESTResponse HandleResources(HttpRequest req, string termIdStr, string resourceNameRaw)
        {
            Debout.Write("GET Resources received termIdStr:{0}, resource:{1}", termIdStr, resourceNameRaw);
            return ProcessRequest(RequestType.Resource, req, termIdStr, resourceNameRaw);
        }
#endregion

        private RESTResponse ProcessRequest(RequestType requestType, HttpRequest request, string termIdStr, string parameterRaw)
        {
            // The route accepts only digits, but a number beyond int range, such as 9999999999,
            // makes int.Parse throw OverflowException.
            int termId = int.Parse(termIdStr);
            // Percent-escapes from the URL are decoded before matching, e.g. "img%20a.png" becomes
            // "img a.png".
            string parameter = Uri.UnescapeDataString(parameterRaw);

            Debout.Write("Searching handler for termId:{0}, type:{1}, parameter:{2}", termIdStr, requestType, parameter);
            ZallenixWebRequestHandlerBase handler = FindRequestHandler(requestType, request, termId, parameter);

            if (handler == null)
            {
                Debout.Write("No handler found for termId:{0}, type:{1}, parameter:{2}. Responsing with NOT FOUND.", termId, requestType, parameter);
                return new RESTResponse(HttpStatusCode.NotFound);
            }

            Debout.Write("Executing web request handler {0} for termId:{1}, type:{2}, parameter:{3}", handler, termId, requestType, parameter);
            // Runs outside the lock, so a slow handler does not hold up registration. The response
            // may be null and is passed back unchanged.
            RESTResponse resp = handler.Handle(this, requestType, request, termId, parameter);

            string statusCodeUser = resp == null ? "NULL" : GetUserFriendlyStatusCode(resp.HttpCode);
            Debout.Write("Responding with {0} for termId:{1}, type:{2}, parameter:{3}", statusCodeUser, termId, requestType, parameter);

            return resp;
        }

        /// <summary>
        /// Asks each sub-handler in registration order and returns the first that accepts.
        /// CanHandle is called while the lock is held.
        /// </summary>
        private ZallenixWebRequestHandlerBase FindRequestHandler(RequestType requestType, HttpRequest request, int termId, string parameter)
        {
            lock (m_SubHandlers)
            {
                foreach (ZallenixWebRequestHandlerBase item in m_SubHandlers)
                {
                    if (item.CanHandle(requestType, request, termId, parameter))
                    {
                        return item;
                    }
                }

                return null;
            }
        }

        public static string GetUserFriendlyStatusCode(HttpStatusCode status)
        {
            // Combines the numeric value and the enum name, e.g. NotFound gives "404 NotFound".
            return String.Format("{0} {1}", (int)status, status);
        }

    }
}
