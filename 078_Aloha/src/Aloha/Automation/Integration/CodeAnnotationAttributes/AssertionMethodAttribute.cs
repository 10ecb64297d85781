using System;

namespace Aloha.Automation.Integration.CodeAnnotationAttributes
{
    /// <summary>
    /// Indicates that marked method asserts or ensures something. Typically used in unit testing.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class AssertionMethodAttribute : Attribute
    {
    }
}
