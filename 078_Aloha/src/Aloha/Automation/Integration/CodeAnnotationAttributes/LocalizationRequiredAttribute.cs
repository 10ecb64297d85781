using System;

namespace Aloha.Automation.Integration.CodeAnnotationAttributes
{
    /// <summary>
    /// Indicates that marked symbol should be localized or not (declared in JetBrains.Annotation namespace)
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class LocalizationRequiredAttribute : Attribute
    {
        /// <summary>
        /// localizationRequired.
        /// </summary>
        /// <param name="required">Whether localization is required</param>
        public LocalizationRequiredAttribute(bool required)
        {
            // The value is stored exactly as passed. It is settable later too, which changes what
            // Equals compares.
            Required = required;
        }

        /// <summary>
        /// Gets a value indicating whether required.
        /// </summary>
        /// <returns>
        /// true if required; otherwise, false.
        /// </returns>
        public bool Required { get; set; }

        /// <summary>
        /// Determines whether the given object is a LocalizationRequiredAttribute with the same requirement.
        /// </summary>
        /// <param name="obj">The object to compare with</param>
        public override bool Equals(object obj)
        {
            LocalizationRequiredAttribute attribute = obj as LocalizationRequiredAttribute;
            // Two instances are equal when both are this type and Required matches. Null or any
            // other type gives false.
            return attribute != null && attribute.Required == Required;
        }

        /// <summary>
        /// Returns the hash code of this attribute.
        /// </summary>
        public override int GetHashCode()
        {
            // This uses the base hash, which is computed from the attribute's fields. Required is
            // its only field.
            return base.GetHashCode();
        }
    }
}
