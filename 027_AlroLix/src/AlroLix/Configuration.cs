/*
 * Holds the root list of workflows and deep-copies it by cloning each workflow into a new list, so
 * a copy shares no Workflow objects with the original.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace AlroLix
{
    [Serializable]

    public class Configuration : ICloneable
    {
        private BindingList<Workflow> _Workflows;

        /// <summary>
        /// Browsable(false) keeps the list out of property-grid style editors.
        /// </summary>
        [Browsable(false)]
        public BindingList<Workflow> Workflows
        {
            get { return _Workflows;}
            set { _Workflows = value; }
        }

        public Configuration()
        {
            // Starts with an empty list so Clone and callers can iterate without a null check.
            _Workflows = new BindingList<Workflow>();
        }

        public object Clone()
        {
            List<Workflow> newWorkflows = new List<Workflow>();
            foreach (Workflow workflow in _Workflows)
                newWorkflows.Add(workflow.Clone() as Workflow);

            return new Configuration
            {
                Workflows = new BindingList<Workflow>(newWorkflows),
            };
        }
    }
}
