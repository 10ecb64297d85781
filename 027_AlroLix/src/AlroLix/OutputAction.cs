/*
 * Pairs an output action type with a message template; Clone copies both values into a new
 * instance, and since strings are immutable the copy is independent.
 */
using System;
using System.Xml.Serialization;

namespace AlroLix
{
    [Serializable]
    public class OutputAction : ICloneable
    {
        public OutputActionType OutputActionType { get; set; }
        public string MessageTemplate { get; set; }

        public object Clone()
        {
            var newOutputAction = new OutputAction
            {
                OutputActionType = OutputActionType,
                MessageTemplate = MessageTemplate
            };
            return newOutputAction;
        }
    }
}
