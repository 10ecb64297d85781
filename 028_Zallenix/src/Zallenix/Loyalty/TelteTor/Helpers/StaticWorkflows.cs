/*
 * Builds three fixed workflow definitions that send messages to one web service whose URL and
 * timeouts come from the "TelteTor" client service provider settings. The static constructor reads
 * those settings once, before the class is first used. Each read of Workflows then builds a new
 * list of three workflows. All three use the same URL, do no printing, take no standard action and
 * share one output-action table. Each workflow's Id is one of the public constants, so callers can
 * refer to a workflow by that name.
 */
using System.Collections.Generic;
using TelteBex;
using AlroLix;

namespace Zallenix.Loyalty.TelteTor.Helpers
{
    public class StaticWorkflows
    {
        public const string SendRemoveMsgWorkflow = "_SendRemoveMsg";
        public const string SendCloseCheckMsgWorkflow = "_SendCloseCheckMsg";
        public const string SendConfirmationMsgWorkflow = "_SendConfirmationMsg";

        private static readonly string WebServiceUrl;
        private static readonly int RemoveItemTimeout;
        private static readonly int CloseCheckTimeout;

        /// <summary>
        /// Runs once, before the first use of any static member, so the settings are read a single
        /// time per process. If reading them throws, the runtime wraps the error in a
        /// TypeInitializationException and every later use of the class fails.
        /// </summary>
        static StaticWorkflows()
        {
            var workflowSettings = AtgSettings.Instance.GetClientServiceProviderSetting("TelteTor");
            StaticWorkflows.WebServiceUrl = workflowSettings.GetStringValue("WebServiceUrl");
            StaticWorkflows.RemoveItemTimeout = workflowSettings.GetIntValue("RemoveItemTimeout");
            StaticWorkflows.CloseCheckTimeout = workflowSettings.GetIntValue("CloseCheckTimeout");
        }
        
        /// <summary>
        /// Builds a new list and new Workflow objects on every get, so changing the returned list
        /// does not affect later callers.
        /// </summary>
        public static IList<Workflow> Workflows
        {
            get
            {
                var workflows = new List<Workflow>();
                // This one dictionary instance is assigned to all three workflows. It maps every
                // call result (success, fail, unknown, timeout) to an empty action array, so no
                // output action follows any outcome. Changing it through one workflow changes it
                // for all three.
                var workflowOutputResult = new SerializableDictionary<ServiceCallResult, OutputAction[]>
                {
                    {ServiceCallResult.Success, new OutputAction[0]},
                    {ServiceCallResult.Fail, new OutputAction[0]},
                    {ServiceCallResult.Unknown, new OutputAction[0]},
                    {ServiceCallResult.Timeout, new OutputAction[0]},
                };

                // remove check item
                var removeMessageWorkflow = new Workflow
                {
                    Id = SendRemoveMsgWorkflow,
                    OperationType = OperationType.NoPrint,
                    StandardAction = new NoAction(),
                    OutputActions = workflowOutputResult,
                    WebServiceDefinition = new WebServiceCallDefinition
                    {
                        Url = StaticWorkflows.WebServiceUrl,
                        IsEnabled = true,
                        MessageType = WebServiceMessageType.ItemRemoved,
                        Timeout = StaticWorkflows.RemoveItemTimeout
                    }
                };
                // The list order is remove item, close check, then confirmation.
                workflows.Add(removeMessageWorkflow);

                // close check
                var closeCheckWorkflow = new Workflow
                {
                    Id = SendCloseCheckMsgWorkflow,
                    OperationType = OperationType.NoPrint,
                    StandardAction = new NoAction(),
                    OutputActions = workflowOutputResult,
                    WebServiceDefinition = new WebServiceCallDefinition
                    {
                        Url = StaticWorkflows.WebServiceUrl,
                        IsEnabled = true,
                        MessageType = WebServiceMessageType.CloseCheck,
                        Timeout = StaticWorkflows.CloseCheckTimeout
                    }
                };
                // The close-check message differs from the remove message only in its message type
                // and in using the configured CloseCheckTimeout.
                workflows.Add(closeCheckWorkflow);
                
                // post remove check item
                var confirmMessageWorkflow = new Workflow
                {
                    Id = SendConfirmationMsgWorkflow,
                    OperationType = OperationType.NoPrint,
                    StandardAction = new NoAction(),
                    OutputActions = workflowOutputResult,
                    WebServiceDefinition = new WebServiceCallDefinition
                    {
                        Url = StaticWorkflows.WebServiceUrl,
                        IsEnabled = true,
                        MessageType = WebServiceMessageType.PostComplete,
                        Timeout = 20
                    }
                };
                // Unlike the other two workflows, the confirmation workflow sets its timeout to
                // the literal 20 rather than to a value read from settings.
                workflows.Add(confirmMessageWorkflow);

                return workflows;
            }

        }
    }
}
