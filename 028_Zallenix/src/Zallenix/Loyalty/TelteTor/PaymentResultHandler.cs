/*
 * Turns the state machine's event-driven workflow into a blocking call. Execute subscribes to
 * WorkflowFinishedEvent, pushes the request, and waits. PaymentFinished builds the result when the
 * event reports this same request object, then releases the wait. If pushing throws, a
 * non-approved result carrying the exception message is returned instead.
 */
using System;
using System.Threading;
using Zallenix.Loyalty.TelteTor.Entities;
using AlroLix;
using DrasaRix.StateMachine;

namespace Zallenix.Loyalty.TelteTor
{
    class PaymentResultHandler
    {
        public PaymentResultHandler(StateMachine stateMachine, IRequest initialRequest)
        {
            m_StateMachine = stateMachine;
            m_InitialRequest = initialRequest;
        }


        public PaymentResult Execute()
        {
            // Subscribing before the push ensures that a workflow finishing at once cannot be
            // missed.
            m_StateMachine.WorkflowFinishedEvent += PaymentFinished;
            try
            {
                m_StateMachine.PushRequest(m_InitialRequest, false);
                // There is no timeout. Execute returns only after PaymentFinished sets the event
                // for this request.
                m_Wait.WaitOne();
                return m_PaymentResult;
            }
            catch (Exception ex)
            {
                return CreatePaymentResult(false, string.Empty, ex.Message);
            }
            finally
            {
                // Unsubscribing in finally stops this handler from receiving events after Execute
                // returns, on success or on exception.
                m_StateMachine.WorkflowFinishedEvent -= PaymentFinished;
            }
        }


        #region Private

        private readonly StateMachine m_StateMachine;
        private readonly IRequest m_InitialRequest;

        private PaymentResult m_PaymentResult;
        /// <summary>
        /// The event is never reset, so an instance serves one Execute call.
        /// </summary>
        private readonly ManualResetEvent m_Wait = new ManualResetEvent(false);


        private void PaymentFinished(IRequest request, bool isApproved, string approvalCode, string errorMessage)
        {
        	// This is a reference comparison, so finished events for other requests on the same
        	// state machine are ignored.
        	if (request == m_InitialRequest)
        	{
        		// The result is stored before Set so that the waiting thread reads it once
        		// released.
        		m_PaymentResult = CreatePaymentResult(isApproved, approvalCode, errorMessage);
        		m_Wait.Set();
        	}
        }


        private PaymentResult CreatePaymentResult(bool isApproved, string approvalCode, string message)
        {
            return new PaymentResult {IsApproved = isApproved, ApprovalCode = approvalCode, ResultMsg = message};
        }

        #endregion
    }
}
