/*
 * Runs requests one at a time on a dedicated worker thread. PushRequest queues a request under
 * m_Lock and pulses. The worker thread dequeues it, picks the first matching workflow and calls
 * Handle on the shared StateContext's current state until IsRequestInProgress returns false. The
 * workflow runs outside the lock, so callers can queue more requests meanwhile. m_Lock is held for
 * each use of the queue, the no-authentication set and m_ProcessedRequest. Each outcome is raised
 * through WorkflowFinishedEvent on the worker thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Zallenix.Loyalty.TelteTor;
using Zallenix.Loyalty.TelteTor.Amob;
using AlroLix;
using FenbeRia;
using AtgConnect;
using Helpers = Zallenix.Loyalty.TelteTor.Helpers;
using PaymentRequest = Zallenix.Loyalty.TelteTor.PaymentRequest;

namespace DrasaRix.StateMachine
{
    public class StateMachine
    {

        #region Public Events
        /// <summary>
        /// isApproved is true only for a response whose ServiceResult is Success. Handlers run on
        /// the worker thread, so a slow handler delays the next request.
        /// </summary>
        public delegate void WorkflowFinishedDelegate(IRequest request, bool isApproved, string approvalCode, string errorMessage);
        public event WorkflowFinishedDelegate WorkflowFinishedEvent;
        #endregion

        #region Const

        private const string WorkflowNotFound = "Requested workflow couldn't be found";

        #endregion

        #region Private fields

        private object m_Lock = new object();
        /// <summary>
        /// One context serves every request, so it must be back at IdleState when a request ends,
        /// whether the request succeeded or failed.
        /// </summary>
        private StateContext m_StateContext;
        /// <summary>
        /// Read by Run only between requests; Stop pulses the monitor so a worker blocked in
        /// Monitor.Wait sees it.
        /// </summary>
        private bool m_Stopping;
        private Thread m_Thread;
        private Queue<IRequest> m_requestQueue = new Queue<IRequest>();
        /// <summary>
        /// Holds requests pushed with needsAuthentication false until Run dequeues them.
        /// </summary>
        private HashSet<IRequest> m_NoAuthenticationRequests = new HashSet<IRequest>();
        private IRequest m_CurrentRequest;
        /// <summary>
        /// Set under the lock while a request runs and cleared before the worker waits. PushRequest
        /// compares against it to drop duplicates.
        /// </summary>
        private IRequest m_ProcessedRequest;
        private readonly Configuration m_Configuration;

        #endregion

        #region Constructors

        public StateMachine(
            Configuration configuration,
            StoreAndForwardFacade<WebServiceRequestWrapper, WebServiceResponse> mellaLinTransactionsStoreAndForward,
            IAmobNotifications alohaMobileNotifications,
            WebRequestManager webRequestManager,
            int termId,
            bool isAlohaMobile
            )
        {
            m_StateContext = new StateContext(
                AlohaEntitiesFactory.GetAlohaEntities(),
                mellaLinTransactionsStoreAndForward,
                this,
                alohaMobileNotifications,
                webRequestManager,
                termId,
                isAlohaMobile
                );
            m_Configuration = configuration;

            // The thread starts inside the constructor. m_Configuration and the context are
            // assigned before it starts, because Run reads them.
            m_Thread = new Thread(this.Run);
            m_Thread.Name = "State machine thread";
            // STA is set because the states show Windows Forms dialogs on this thread.
            m_Thread.SetApartmentState(ApartmentState.STA);
            m_Thread.Start();
        }
        #endregion

        #region Public methods
        public void PushRequest(IRequest request, bool preventMultiple = false, bool needsAuthentication = true)
        {
            Helpers.Log.Write(TelteBex.LogSeverityLevel.Info, string.Format("BasicRequest '{0}' arrived", request));

            lock (m_Lock)
            {
                // Only BasicRequests with equal Ids count as duplicates. If BasicRequest "X" is
                // running or queued, a second "X" is dropped, while payment requests are never
                // dropped.
                if (preventMultiple)
                {
                    if (RequestIdEquals(request, m_ProcessedRequest) || ContainsRequestId(m_requestQueue, request))
                    {
                        Helpers.Log.Write(TelteBex.LogSeverityLevel.Info, string.Format("Same type of request ('{0}') is already being processed on this state machine - discarding!", request));
                        return;
                    }
                }

                m_requestQueue.Enqueue(request);
                // Run removes the entry when it dequeues the request. If the same instance is
                // queued twice, only its first run skips authentication.
                if (!needsAuthentication)
                    m_NoAuthenticationRequests.Add(request);
                Monitor.Pulse(m_Lock);
            }
        }

        /// <summary>
        /// Stopping takes effect only between requests: a running workflow finishes, and requests
        /// still queued stay unprocessed. The thread is not joined.
        /// </summary>
        public void Stop()
        {
            lock (m_Lock)
            {
                m_Stopping = true;
                Monitor.Pulse(m_Lock);
            }
        }
        #endregion

        #region Private methods

        private Workflow FindCurrentWorkflow()
        {
            // Workflows are searched in configuration order, and the first match wins.
            foreach (Workflow current in m_Configuration.Workflows)
            {
                if (IsMatchingWorkflow(m_CurrentRequest, current))
                    return current;
            }
            return null;
        }

        /// <summary>
        /// A BasicRequest matches on Id. A PaymentRequest matches on operation type plus the tender
        /// of an apply or remove payment action. Anything else finds no workflow.
        /// </summary>
        private bool IsMatchingWorkflow(IRequest request, Workflow workflow)
        {
            if (request is BasicRequest)
            {
                var basicRequest = (BasicRequest)request;
                return basicRequest.Id.Equals(workflow.Id);
            }

            if (request is PaymentRequest)
            {
                var paymentRequest = (PaymentRequest)request;

                if (paymentRequest.OperationType == workflow.OperationType)
                {
                    if (workflow.StandardAction is ApplyPaymentAction)
                    {
                        var action = (ApplyPaymentAction)workflow.StandardAction;
                        return action.TenderId == paymentRequest.TenderId;
                    }

                    if (workflow.StandardAction is RemovePaymentAction)
                    {
                        var action = (RemovePaymentAction)workflow.StandardAction;
                        return action.TenderId == paymentRequest.TenderId;
                    }
                }
            }

            return false;
        }

        private static bool ContainsRequestId(IEnumerable<IRequest> multipleRequests, IRequest req)
        {
            foreach (var reqOnMultipleReq in multipleRequests)
            {
                if (RequestIdEquals(req, reqOnMultipleReq))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Non-BasicRequests and nulls are never equal, which keeps payment requests out of
        /// duplicate checks.
        /// </summary>
        private static bool RequestIdEquals(IRequest req1, IRequest req2)
        {
            return
                req1 != null &&
                req2 != null &&
                req1 is BasicRequest &&
                req2 is BasicRequest &&
                ((BasicRequest)req1).Id == ((BasicRequest)req2).Id;
        }

        private void Run()
        {
            try
            {
                while (!m_Stopping)
                {
                    lock (this.m_Lock)
                    {
                        // Cleared before waiting, so a request pushed while the worker is idle is
                        // not taken as a duplicate of the one that just finished.
                        this.m_ProcessedRequest = null;
                        if (this.m_requestQueue.Count == 0 && !this.m_Stopping)
                        {
                            // Waits only once, so one pulse must come with at least one queued
                            // item or with m_Stopping set; PushRequest always enqueues before it
                            // pulses, Stop sets m_Stopping before it pulses.
                            Monitor.Wait(this.m_Lock);
                        }
                        if (this.m_Stopping)
                            break;
                        this.m_CurrentRequest = this.m_requestQueue.Dequeue();
                        this.m_ProcessedRequest = this.m_CurrentRequest;
                        // Remove returns true only for a request pushed with needsAuthentication
                        // false, so the set entry is used up here.
                        this.m_StateContext.NeedsAuthentication = !this.m_NoAuthenticationRequests.Remove(this.m_CurrentRequest);
                    }

                    this.m_StateContext.Workflow = this.FindCurrentWorkflow();

                    if (this.m_StateContext.Workflow == null)
                    {
                        // No state is handled, so the context keeps its IdleState and no check is
                        // opened.
                        NotifyWorkflowFinished(false, string.Empty, WorkflowNotFound);
                        Helpers.Log.Write(TelteBex.LogSeverityLevel.Error, WorkflowNotFound);
                        m_CurrentRequest = null;
                    }
                    else
                    {
                        // The states read the request from here; ValidateRequestState takes its
                        // check and employee from it.
                        m_StateContext.AlohaRequest = this.m_CurrentRequest;
                        try
                        {
                            // Each Handle moves the context to its next state. The do-while makes
                            // sure an idle context is handled at least once, which starts the
                            // request.
                            do
                            {
                                this.m_StateContext.State.Handle(this.m_StateContext);
                            } while (this.m_StateContext.IsRequestInProgress());
                        }
                        catch (Exception handlerError)
                        {
                            Helpers.Log.Write(TelteBex.LogSeverityLevel.Error, "Error processing state machine request: " + handlerError.ToString());
                            // Ends the request as PostActionState does (check released, context
                            // idle), so the next request starts from IdleState.
                            try
                            {
                                if (m_StateContext.CheckOps != null)
                                    m_StateContext.AlohaEntities.FindTerminalOps(m_StateContext.TerminalId).CloseCheckOps(m_StateContext.CheckOps);
                            }
                            catch (Exception closeError)
                            {
                                Helpers.Log.Write(TelteBex.LogSeverityLevel.Error, "Error releasing the check: " + closeError.ToString());
                            }
                            m_StateContext.Reset();
                            m_StateContext.GoToState<IdleState>();
                            // Raised before m_CurrentRequest is cleared, because
                            // NotifyWorkflowFinished passes that field to handlers.
                            this.NotifyWorkflowFinished(false, string.Empty, handlerError.Message);
                            m_StateContext.AlohaRequest = m_CurrentRequest = null;
                            continue;
                        }
                        // A null response, such as after cancelled input, reports (false, "", "").
                        // Every reply whose ServiceResult is not Success, including an offline
                        // timeout, also reports false.
                        this.NotifyWorkflowFinished(this.IsResponseSuccessful(m_StateContext.WebServiceResponse),
                            this.GetApprovalCode(m_StateContext.WebServiceResponse),
                            this.GetErrorMessage(m_StateContext.WebServiceResponse)
                            );
                        m_StateContext.AlohaRequest = m_CurrentRequest = null;

                    }
                }
            }
            catch (Exception e)
            {
                // An exception outside state handling ends the loop and the thread for good; later
                // pushed requests are queued but never processed.
                Helpers.Log.Write(TelteBex.LogSeverityLevel.Error, "Error processing state machine request: " + e.ToString());
                Helpers.Log.Write(TelteBex.LogSeverityLevel.Info, "State machine thread will be terminated.");
            }
        }

        private void NotifyWorkflowFinished(bool isSuccess, string approvalCode, string errorMessage)
        {
            if (this.WorkflowFinishedEvent != null)
                this.WorkflowFinishedEvent(this.m_CurrentRequest, isSuccess, approvalCode, errorMessage);
        }

        private bool IsResponseSuccessful(WebServiceResponse response)
        {
            if (response == null)
                return false;

            return (response.ServiceResult == ServiceCallResult.Success);
        }

        /// <summary>
        /// A null response gives an empty approval code, not null, so handlers always receive a
        /// string.
        /// </summary>
        private string GetApprovalCode(WebServiceResponse response)
        {
            if (response == null)
                return string.Empty;

            return response.ApprovalCode;
        }

        private string GetErrorMessage(WebServiceResponse response)
        {
            if (response == null)
                return string.Empty;

            return response.ErrorMessageEng;
        }
        #endregion
    }
}
