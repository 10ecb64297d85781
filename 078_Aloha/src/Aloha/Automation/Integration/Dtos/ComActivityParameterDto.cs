using System;
using Aloha.Automation.Integration.Com;
using Aloha.Automation.Integration.Serialization;

namespace Aloha.Automation.Integration.Dtos
{
    /// <summary>
    ///   A parameter that is defined on an activities method signature
    /// </summary>
    [Serializable]
    [SerializedWithKey(TypeCodes.ComActivityParameter)]
    public class ComActivityParameterDto : IComActivityParameter
    {
        /// <summary>
        ///   Constructs a new ComActivityParameter with the specified name and value
        /// </summary>
        /// <param name = "name">The name of this parameter</param>
        /// <param name = "value">The value used as an argument for this parameter</param>
        public ComActivityParameterDto(string name, string value)
        {
            // Both values are stored as given, with no null check, so either may be null.
            Name = name;
            // Value stays a string here. Converting it to the parameter's type happens on the
            // receiving side.
            Value = value;
        }

        /// <summary>
        /// Constructs a new ComActivityParameter.  Typically only used during deserialization.
        /// </summary>
        [DeserializationConstructor]
        public ComActivityParameterDto()
        {
        }

        /// <summary>
        ///   The name of the parameter should be the same exact name that the method signature on the other end takes
        /// </summary>
        [SerializedWithKey(1)]
        public string Name { get; set; }

        /// <summary>
        ///   The value used as an argument for this parameter should be an application primitive type.  It will be coerced at the other end
        /// </summary>
        [SerializedWithKey(2)]
        public string Value { get; set; }
    }
}
