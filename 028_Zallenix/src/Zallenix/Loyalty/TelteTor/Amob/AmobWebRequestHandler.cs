/*
 * Routes browser Action requests to the per-terminal state machine and blocks until the workflow
 * produces an HTML answer. CanHandle claims Action requests, except those starting with
 * "call?cmd=" and those carrying the event handler's action prefix. Handle strips the query string
 * from the action name and passes it to HandleCustomActivity. HandleCustomActivity cancels the
 * terminal's waiting POST and event handlers, builds a BasicRequest from the name and the optional
 * CheckId/EmployeeId values, and registers a tracker with the shared WebRequestManager. It then
 * pushes the request and waits on the tracker, while WorkflowFinishedEvent completes any tracker
 * the workflow left unanswered.
 */
namespace Zallenix.Loyalty.TelteTor.Amob
{
    using System;
    using System.Collections.Specialized;
    using System.Text;
    using SyveTix.Http;
    using SyveTix.REST;
    using DrasaRix.StateMachine;
    using GalviVik;
    using GalviVik.SubHandlers;
    using TelteBex;

    internal class AmobWebRequestHandler : AmobWebRequestHandlerBase
    {
        /// <summary>
        /// Gives the state machine for a terminal id; the same factory is shared with whatever else
        /// drives those workflows.
        /// </summary>
        private readonly StateMachineFactory m_StateMachineFactory;
        private readonly ILogWriter m_Debout;

        /// <summary>
        /// Both dependencies are checked here, and the manager is checked by the base constructor,
        /// so no member is null after construction.
        /// </summary>
        public AmobWebRequestHandler(WebRequestManager manager, StateMachineFactory stateMachineFactory, ILogWriter log)
            : base(manager)
        {
            if (stateMachineFactory == null)
            {
                throw new ArgumentNullException("stateMachineFactory");
            }
            if (log == null)
            {
                throw new ArgumentNullException("log");
            }

            m_StateMachineFactory = stateMachineFactory;
            m_Debout = log;
        }

        public override bool CanHandle(RequestType type, HttpRequest request, int termId, string parameter)
        {
            if (type == RequestType.Action)
            {
                // Excluded so that another handler can claim these requests.
                if (parameter.StartsWith("call?cmd=", StringComparison.InvariantCultureIgnoreCase))
                {
                    return false;
                }

                // BuildActionParameter with an empty action yields the prefix
                // EventWebRequestHandler uses, so any action in that family is left to it.
                if (parameter.StartsWith(EventWebRequestHandler.BuildActionParameter(string.Empty),
                    StringComparison.InvariantCultureIgnoreCase))
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// For example a parameter of "Redeem?CheckId=5" becomes the action name "Redeem". The
        /// CheckId is still read later from the request's own parameters, not from this string.
        /// Non-Action requests get 501 Not Implemented.
        /// </summary>
        public override RESTResponse Handle(GalviVik.IGalviVikContext context, RequestType type, HttpRequest request, int termId, string parameter)
        {
            if (type == RequestType.Action)
            {
                if (parameter != null)
                {
                    // remove parameters from the URL
                    int pos = parameter.IndexOf('?');
                    if (pos >= 0)
                    {
                        parameter = parameter.Substring(0, pos);
                    }
                }

                return HandleCustomActivity(context, request, termId, parameter);
            }

            return new RESTResponse(System.Net.HttpStatusCode.NotImplemented);
        }

        /// <summary>
        /// Runs on the web request's thread and does not return until the tracker has a response,
        /// or GetHtmlResponse throws.
        /// </summary>
        private RESTResponse HandleCustomActivity(GalviVik.IGalviVikContext context, HttpRequest request, int termId, string actionName)
        {
            m_Debout.Write("CustomActivity received termId:{0}, activity name:{1}", termId, actionName);

            // cancel the previous request first of all
            CancelPendingUserInputHandlers(context, termId);

            // get the state machine
            StateMachine sm = m_StateMachineFactory.GetOrCreate(termId);

            // create the request
            BasicRequest alohaRequest = new BasicRequest(actionName);

            // create the web request tracker
            WebRequestTracker tracker = WebRequestTracker.Create(Manager, termId, alohaRequest);
            // Keys are matched case-insensitively and any other keys are ignored. A value that is
            // not an integer makes int.Parse throw, and that exception is not caught in this
            // method.
            NameValueCollection parameters = request.GetParameters();
            foreach (string key in parameters.AllKeys)
            {
                if (key.Equals("CheckId", StringComparison.InvariantCultureIgnoreCase))
                {
                    string value = parameters[key];
                    m_Debout.Write("Parsing CheckId \"{0}\"", value);
                    alohaRequest.CheckId = int.Parse(value);
                }
                else if (key.Equals("EmployeeId", StringComparison.InvariantCultureIgnoreCase))
                {
                    string value = parameters[key];
                    m_Debout.Write("Parsing EmployeeId \"{0}\"", value);
                    alohaRequest.EmployeeId = int.Parse(value);
                }
            }

            // The handler subscribes before pushing the request, so a workflow that finishes at once
            // is not missed, and unsubscribes in finally, so the state machine keeps no reference to
            // it once this request has been answered.
            sm.WorkflowFinishedEvent += WorkflowFinishedEvent;
            // Only TimeoutException is turned into a response; any other exception propagates to
            // the caller after the finally block removes the subscription.
            try
            {
                m_Debout.Write("Starting new workflow termId:{0}, id:{1}", termId, alohaRequest.Id);
                sm.PushRequest(alohaRequest, false);

                // wait for web response
                return tracker.GetHtmlResponse();
            }
            catch (TimeoutException)
            {
                m_Debout.Write("No response from workflow termId:{0}, action:{1}. Sending request timeout to web browser.", termId, actionName);
                return new RESTResponse(System.Net.HttpStatusCode.RequestTimeout);
            }
            finally
            {
                sm.WorkflowFinishedEvent -= WorkflowFinishedEvent;
            }
        }

        /// <summary>
        /// Invoked by the state machine for every finished workflow, including ones this handler
        /// did not start. The lookup by request therefore returns null for foreign requests, and
        /// those are skipped.
        /// </summary>
        private void WorkflowFinishedEvent(IRequest request, bool isApproved, string approvalCode, string errorMessage)
        {
            try
            {
                IWebRequestTracker tracker = Manager.FindWebRequest(request);
                if (tracker != null)
                {
                    // Completing the tracker with a null body releases the thread blocked in
                    // GetHtmlResponse, which would otherwise wait for its timeout.
                    if (!tracker.IsCompleted)
                    {
                        m_Debout.Write("Workflow finished but no web response was provided. Responding with 'NoContent'.");

                        // no response was provided for any reason, respond with 'No Content'
                        tracker.PushHtmlResponse(null, Encoding.UTF8);
                    }
                }
            }
            catch (Exception e)
            {
                m_Debout.WriteException("AmobWebRequestHandler.WorkflowFinishedEvent", e, "WorkflowFinishedEvent", 132);
            }
        }

        // cancel pending user input requests workflows
        private void CancelPendingUserInputHandlers(GalviVik.IGalviVikContext webServer, int termId)
        {
            var handlers = webServer.GetHandlers();
            // The foreach casts every registered handler to ZallenixWebRequestHandlerBase, so a
            // handler of any other type would make this loop throw InvalidCastException.
            foreach (ZallenixWebRequestHandlerBase handlerBase in handlers)
            {
                PostWebRequestHandler postHandler = handlerBase as PostWebRequestHandler;
                if (postHandler != null && postHandler.TerminalId == termId)
                {
                    // Cancel clears the POST handler's result and signals its wait handle, so its
                    // waiter receives null.
                    postHandler.Cancel();
                }

                EventWebRequestHandler eventHandler = handlerBase as EventWebRequestHandler;
                if (eventHandler != null && eventHandler.TerminalId == termId)
                {
                    eventHandler.Cancel();
                }
            }
        }
    }
}
