// Stand-in for the CLAP command-line parser library (CLAP.VerbAttribute, CLAP.ParameterAttribute),
// with the members that 083_CylaVex uses.
using System;

namespace CLAP
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class VerbAttribute : Attribute
    {
        // The verb that runs when the command line names none.
        public bool IsDefault { get; set; }
    }

    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class ParameterAttribute : Attribute
    {
        // Other names of the parameter, comma-separated.
        public string Aliases { get; set; }
        public bool Required { get; set; }
    }

    public sealed class ExceptionContext
    {
        public ExceptionContext(Exception exception) { Exception = exception; }
        public Exception Exception { get; private set; }
    }
}
