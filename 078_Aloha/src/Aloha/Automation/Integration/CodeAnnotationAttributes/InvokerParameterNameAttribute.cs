using System;

namespace Aloha.Automation.Integration.CodeAnnotationAttributes
{
    /// <summary>
    ///Indicates that the marked parameter holds the name of a parameter of the invoking method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
    public sealed class InvokerParameterNameAttribute : Attribute
    {
    }
}
