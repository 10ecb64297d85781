/*
 * Defines one workflow: an id, an operation type, a standard action chosen from that type, a
 * web-service call definition, and output actions keyed by service call result. A new workflow
 * starts as a sidebar action with NoAction. Setting OperationType later does not replace the
 * action until SetStandardActionAccordingToOperationType is called. Clone builds a deep copy
 * through each part's own Clone.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace AlroLix
{
    [Serializable]
    public class Workflow : ICloneable
    {
        public string Id { get; set; }
        public OperationType OperationType { get; set; }
        public StandardAction StandardAction { get; set; }
        public WebServiceCallDefinition WebServiceDefinition { get; set; }
        public SerializableDictionary<ServiceCallResult, OutputAction[]> OutputActions { get; set; }

        public Workflow()
        {
            WebServiceDefinition = new WebServiceCallDefinition();
            // Every declared ServiceCallResult gets its own entry, each with a fresh array holding
            // a Print then a Display action with no message template.
            var serviceCallResults = Enum.GetValues(typeof(ServiceCallResult));

            OutputActions = new SerializableDictionary<ServiceCallResult, OutputAction[]>();
            foreach (ServiceCallResult serviceCallResult in serviceCallResults)
                OutputActions.Add(serviceCallResult, new[] { new OutputAction { OutputActionType = OutputActionType.Print }, new OutputAction { OutputActionType = OutputActionType.Display }, });
            
            OperationType = OperationType.SidebarAction;
            SetStandardActionAccordingToOperationType();
        }

        public void SetStandardActionAccordingToOperationType()
        {
            // Any value not listed leaves StandardAction as it was.
            switch(OperationType)
            {
                case OperationType.SidebarAction:
                    StandardAction = new NoAction();
                    break;

                case OperationType.ApplyPayment:
                    StandardAction = new ApplyPaymentAction();
                    break;

                case OperationType.RemovePayment:
                    StandardAction = new RemovePaymentAction();
                    break;

                case OperationType.AddItem:
                    StandardAction = new AddItemAction();
                    break;

                case OperationType.AddWebServiceSelection:
                    StandardAction = new AddWebServiceSelection();
                    break;
            }
        }

        public object Clone()
        {
            // The object initializer runs the constructor first, so the default output actions are
            // built and then replaced by the empty dictionary filled below. StandardAction and
            // WebServiceDefinition must be non-null here.
            var newWorkflow = new Workflow
            {
                Id = Id,
                OperationType = OperationType,
                StandardAction = (StandardAction)StandardAction.Clone(),
                WebServiceDefinition = (WebServiceCallDefinition)WebServiceDefinition.Clone(),
                OutputActions = new SerializableDictionary<ServiceCallResult, OutputAction[]>()
            };

            // Each array is rebuilt from cloned OutputAction objects, so edits to the copy's
            // actions do not affect this workflow.
            foreach(KeyValuePair<ServiceCallResult, OutputAction[]> outputAction in OutputActions)
            {
                var newOutputActions = new List<OutputAction>();
                foreach(OutputAction action in outputAction.Value)
                    newOutputActions.Add((OutputAction)action.Clone());

                newWorkflow.OutputActions.Add(outputAction.Key, newOutputActions.ToArray());
            }

            return newWorkflow;
        }
    }
}
