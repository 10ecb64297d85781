using System;
using System.Collections.Generic;

namespace Aloha.Automation.Integration.CodeAnnotationAttributes
{
    /// <summary>
    /// When applied to a target attribute, specifies a requirement for any type marked with
    /// the target attribute to implement or inherit specific type or types. (Type is declared in JetBrains.Annotation namespace)
    /// </summary>
    /// <example>
	/// <code>
    /// [BaseTypeRequired(typeof(IComponent)] // Specify requirement
    /// public class ComponentAttribute : Attribute
    /// {}
    /// 
    /// [Component] // ComponentAttribute requires implementing IComponent interface
    /// public class MyComponent : IComponent
    /// {}
	/// </code>
    /// </example>
    [BaseTypeRequired(typeof(Attribute))]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class BaseTypeRequiredAttribute : Attribute
    {
        /// <summary>
        /// The array passed by the caller is kept as is, without a copy.
        /// </summary>
        private readonly Type[] myBaseTypes;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseTypeRequiredAttribute"/> class.
        /// </summary>
        /// <param name="baseTypes">The base types.</param>
        public BaseTypeRequiredAttribute(params Type[] baseTypes)
        {
            // A call with no arguments gives an empty array. An explicit null array argument
            // leaves null stored here.
            myBaseTypes = baseTypes;
        }

        /// <summary>
        /// Gets the base types.
        /// </summary>
        /// <value>
        /// The base types.
        /// </value>
        public IEnumerable<Type> BaseTypes
        {
            // The array is exposed as IEnumerable, but a caller that casts it back to Type[] can
            // change its entries.
            get { return myBaseTypes; }
        }
    }
}
