using System;
using System.Collections.Generic;
using Zallenix.Loyalty.TelteTor;
using Zallenix.Loyalty.TelteTor.Amob;
using Zallenix.Loyalty.TelteTor.Helpers;
using Zallenix.Loyalty.TelteTor.QRCode;
using AlroLix;
using FenbeRia;
using BraviNor;
using AtgConnect;
using TelteBex;
using Newtonsoft.Json;
using PaymentRequest = Zallenix.Loyalty.TelteTor.PaymentRequest;

namespace DrasaRix.StateMachine
{
    /// <summary>
    /// Checks that the request can run on this terminal: a request that needs authentication
    /// needs an employee (its own or the one logged in), and every request needs a check (its
    /// own or the terminal's current one), which is opened for the following states.
    /// </summary>
    internal class ValidateRequestState : BaseState
    {
        /// <summary>
        /// A POS that cannot be asked (not ready, or its objects refused) fails the request.
        /// </summary>
        public override void Handle(StateContext context)
        {
            try
            {
                DoHandle(context);
            }
            catch (Exception ex)
            {
                m_Debout.WriteException("ValidateRequestState.Handle", ex);
                FailRequest(context, "Cannot validate the request.");
            }
        }

        private void DoHandle(StateContext context)
        {
            IRequest request = context.AlohaRequest;
            ITerminalOps terminalOps = context.AlohaEntities.FindTerminalOps(context.TerminalId);
            if (context.NeedsAuthentication && request.EmployeeId == null &&
                (terminalOps == null || terminalOps.CurrentLoggedInEmployee == null))
            {
                FailRequest(context, string.Format("No employee is logged in on terminal {0}.", context.TerminalId));
                return;
            }

            int checkId = request.CheckId ?? context.AlohaEntities.GetCurrentCheckId();
            if (checkId <= 0)
            {
                FailRequest(context, string.Format("No check is open on terminal {0}.", context.TerminalId));
                return;
            }
            try
            {
                context.CheckOps = AlohaPOSHelper.GetCheckOps(context.TerminalId, checkId);
            }
            catch (Exception ex)
            {
                FailRequest(context, ex.Message);
                return;
            }
            GoToState<AskForInputState>(context);
        }
    }

    /// <summary>
    /// Sends the workflow's message to the MELLALIN web service through the back office and keeps
    /// the reply, whose result code decides the standard action and the output. A call definition
    /// that is not enabled makes no call and counts as a success. When the back office is offline
    /// the result is a timeout; a definition that allows offline work stores the request to be
    /// sent later. A workflow with no standard action (NoAction) goes straight to its output.
    /// </summary>
    internal class CallWebServiceState : BaseState
    {
        private ReqMsgFactory m_ReqMsgFactory;

        public override void Handle(StateContext context)
        {
            WebServiceCallDefinition definition = context.Workflow.WebServiceDefinition;
            if (!definition.IsEnabled)
            {
                context.WebServiceResponse = new WebServiceResponse(null, ServiceCallResult.Success) { Refs = context.RefValues };
                GoToNextState(context);
                return;
            }

            WebServiceRequestWrapper wrapper;
            try
            {
                if (m_ReqMsgFactory == null)
                    m_ReqMsgFactory = new ReqMsgFactory(CreateItemToCategoryDictionary(context.AlohaEntities));
                wrapper = m_ReqMsgFactory.BuildRequest(definition.MessageType, definition, context.CheckOps, context);
                m_Debout.Write("Web service request: " + JsonConvert.SerializeObject(wrapper.Message));
            }
            catch (Exception ex)
            {
                m_Debout.WriteException("CallWebServiceState.Handle", ex);
                FailRequest(context, "Cannot build the web service request.");
                return;
            }
            context.WebServiceRequestWrapper = wrapper;

            WebServiceResponse response;
            try
            {
                response = context.MellaLinTransactionsStoreAndForward.Dispatch(wrapper);
            }
            catch (OfflineException ex)
            {
                m_Debout.Write(LogSeverityLevel.Warn, "MELLALIN back office is offline: " + ex.Message);
                if (definition.Offline)
                {
                    wrapper.Stored = true;
                    context.MellaLinTransactionsStoreAndForward.PersistAndExecuteLater(wrapper);
                }
                response = new WebServiceResponse(null, ServiceCallResult.Timeout);
            }
            response.Refs = context.RefValues;
            context.WebServiceResponse = response;
            GoToNextState(context);
        }

        private void GoToNextState(StateContext context)
        {
            if (context.Workflow.StandardAction is NoAction)
                GoToState<PostActionState>(context);
            else
                GoToState<StandardActionState>(context);
        }

        internal static IDictionary<long, Category> CreateItemToCategoryDictionary(IAlohaEntities alohaEntities)
        {
            var itemToCategory = new Dictionary<long, Category>();
            foreach (Category category in alohaEntities.Categories)
            {
                if (category.Items == null)
                    continue;
                foreach (AtgConnect.Item item in category.Items)
                {
                    if (!itemToCategory.ContainsKey(item.Id))
                        itemToCategory.Add(item.Id, category);
                }
            }
            return itemToCategory;
        }
    }
}
