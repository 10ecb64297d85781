using System;

namespace Aloha.Automation.Integration.CodeAnnotationAttributes
{
    /// <summary>
    /// Indicates the condition parameter of the assertion method. The method itself should be
    /// marked by <see cref="AssertionMethodAttribute"/> attribute. The mandatory argument of
    /// the attribute is the assertion type. (Type assertion is declared in JetBrains.Annotation namespace)
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
    public sealed class AssertionConditionAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AssertionConditionAttribute"/> class.
        /// </summary>
        /// <param name="conditionType">
        /// Type of the condition.
        /// </param>
        public AssertionConditionAttribute(AssertionConditionType conditionType)
        {
            // The value is stored once. There is no setter, so it stays as set by the constructor.
            myConditionType = conditionType;
        }

        /// <summary>
        /// This is readonly: the condition type cannot change after construction.
        /// </summary>
        private readonly AssertionConditionType myConditionType;

        /// <summary>
        /// Gets condition type.
        /// </summary>
        /// <value>
        /// Type of the condition.
        /// </value>
        public AssertionConditionType ConditionType
        {
            // This returns the value supplied to the constructor.
            get { return myConditionType; }
        }
    }
}
