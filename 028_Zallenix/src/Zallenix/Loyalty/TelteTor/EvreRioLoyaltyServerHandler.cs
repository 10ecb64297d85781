/*
 * Exposes POST routes under the "EvreRioLoyalty" prefix that turn JSON bodies into requests for a
 * per-terminal state machine. Pay and Void read a PaymentInfo and choose the terminal and
 * employee. They then block in PaymentResultHandler until the workflow reports the outcome of
 * their request. CustomActivity pushes a named BasicRequest to the default terminal's machine and
 * returns only an HTTP status. Each route logs its input on entry and its result on return through
 * Debout.
 */
using System;
using System.Net;
using TelteBex;
using AlroLix;
using Zallenix.Loyalty.TelteTor.Entities;
using SyveTix;
using SyveTix.Http;
using SyveTix.REST;
using DrasaRix.StateMachine;
using Newtonsoft.Json.Linq;

namespace Zallenix.Loyalty.TelteTor
{
    public class EvreRioLoyaltyServerHandler : RESTRouterHandlerServer
    {
        public override string UriPrefix
        {
            get { return "EvreRioLoyalty"; }
        }

        /// <summary>
        /// State machines are obtained from this factory per terminal id on every call.
        /// </summary>
        protected StateMachineFactory m_StateMachineFactory;
        protected int m_DefaultTerminalId;

        public EvreRioLoyaltyServerHandler(HttpProducerFactoryBase clientFactory, string handlerId,
            StateMachineFactory stateMachineFactory, int defaultTermId)
            : base(clientFactory, handlerId)
        {
            m_StateMachineFactory = stateMachineFactory;
            m_DefaultTerminalId = defaultTermId;
        }


        /// <summary>
        /// The anchored pattern matches the path /Pay exactly, not paths that merely contain it.
        /// </summary>
        [RESTHandlerAttribute("^/Pay$", RESTHandlerAttribute.MethodType.POST)]
        public PaymentResult Pay(JObject p)
        {
            Debout.WriteFunctionStart("EvreRioLoyaltyApi.Pay", p);

            // The JSON body must carry the payment under a property named "p".
            var paymentInfo = p.GetValue("p").ToObject<PaymentInfo>();
            // A terminal id of 0 means unspecified. With a default of 5, TerminalId 0 goes to
            // terminal 5 and TerminalId 3 goes to terminal 3.
            var termId = (paymentInfo.TerminalId == 0) ? m_DefaultTerminalId : paymentInfo.TerminalId;
            // An employee id of 0 is sent on as null.
            var employeeId = (paymentInfo.EmployeeId != 0) ? paymentInfo.EmployeeId : (int?) null;

            StateMachine stateMachine = m_StateMachineFactory.GetOrCreate(termId);
            PaymentRequest paymentRequest = new PaymentRequest(paymentInfo.Amount, paymentInfo.TenderId, OperationType.ApplyPayment, paymentInfo.CheckId, employeeId);
            PaymentResultHandler paymentResultHandler = new PaymentResultHandler(stateMachine, paymentRequest);

            // Blocks the request thread until the state machine finishes this exact request or the
            // push throws.
            PaymentResult result = paymentResultHandler.Execute();
            return Debout.WriteFunctionReturning("EvreRioLoyaltyApi.Pay", result);
        }


        [RESTHandlerAttribute("^/Void$", RESTHandlerAttribute.MethodType.POST)]
        public PaymentResult Void(JObject p)
        {
            Debout.WriteFunctionStart("EvreRioLoyaltyApi.Void", p);

            var paymentInfo = p.GetValue("p").ToObject<PaymentInfo>();
            var termId = (paymentInfo.TerminalId == 0) ? m_DefaultTerminalId : paymentInfo.TerminalId;
            var employeeId = (paymentInfo.EmployeeId != 0) ? paymentInfo.EmployeeId : (int?) null;

            StateMachine stateMachine = m_StateMachineFactory.GetOrCreate(termId);
            // Identical to Pay except for OperationType.RemovePayment.
            PaymentRequest paymentRequest = new PaymentRequest(paymentInfo.Amount, paymentInfo.TenderId, OperationType.RemovePayment, paymentInfo.CheckId, employeeId);
            PaymentResultHandler paymentResultHandler = new PaymentResultHandler(stateMachine, paymentRequest);

            PaymentResult result = paymentResultHandler.Execute();
            return Debout.WriteFunctionReturning("EvreRioLoyaltyApi.Void", result);
        }


        [RESTHandlerAttribute("^/CustomActivity$", RESTHandlerAttribute.MethodType.POST)]
        public RESTResponse CustomActivity(JObject p)
        {
            Debout.WriteFunctionStart("EvreRioLoyaltyApi.CustomActivity", p);

            var params_ = p.GetValue("p").ToObject<CustomActivityParams>();

            Debout.Write(LogSeverityLevel.Info, string.Format("Received custom activity '{0}'", params_.Name));

            // Custom activities carry no terminal id and always go to the default terminal.
            StateMachine stateMachine = m_StateMachineFactory.GetOrCreate(m_DefaultTerminalId);
            BasicRequest request = new BasicRequest(params_.Name);
            try
            {
                stateMachine.PushRequest(request, true);
            }
            catch
            {
                // Any exception from the push becomes a bare 500 with no error detail.
                return Debout.WriteFunctionReturning("EvreRioLoyaltyApi.CustomActivity", new RESTResponse(HttpStatusCode.InternalServerError));
            }

            // 204 because a successful activity has no response body.
            return Debout.WriteFunctionReturning("EvreRioLoyaltyApi.CustomActivity", new RESTResponse(HttpStatusCode.NoContent));
        }
    }
}
