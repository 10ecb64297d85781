using System;

namespace Aloha.Automation.Integration.CodeAnnotationAttributes
{
    /// <summary>
    /// Indicates that the marked method builds string by format pattern and (optional) arguments. 
    /// Parameter, which contains format string, should be given in constructor. The format string 
    /// should be in <see cref="string.Format(IFormatProvider,string,object[])"/>-like form.
    /// </summary>
    /// <example><code>
    /// [StringFormatMethod("message")]
    /// public void ShowError(string message, params object[] args) { /* do something */ }
    /// 
    /// public void Foo() {
    ///   ShowError("Failed: {0}"); // Waring: Non-existing argument in format string
    /// }
    /// </code></example>
    [AttributeUsageAttribute(AttributeTargets.Method | AttributeTargets.Constructor, AllowMultiple = false, Inherited = true)]
    public sealed class StringFormatMethodAttribute : Attribute
    {
        /// <summary>
        /// The name must match a parameter of the marked method for the format check to apply.
        /// </summary>
        public StringFormatMethodAttribute(string formatParameterName)
        {
            myFormatParameterName = formatParameterName;
        }
        readonly string myFormatParameterName;
        public string FormatParameterName { get { return myFormatParameterName; } }
    }

    /// <summary>
    /// Indicates that method doesn't return under certain circumstances.
    /// If such method is invoked and its result is ignored, 
    /// ReSharper will provide a warning.
    /// </summary>
    /// <example><code>
    /// [TerminatesProgram]
    /// public void FatalExit() { }
    /// int Foo()
    /// {
    ///   FatalExit();  // warning: no return from this point on
    ///   DoSomething(); // no warning
    /// }
    /// </code></example>
    [AttributeUsageAttribute(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class TerminatesProgramAttribute : Attribute
    {
        /// <summary>
        /// Marker only; the attribute carries no data.
        /// </summary>
        public TerminatesProgramAttribute()
        {
        }
    }
}
