using System;

namespace Aloha.Platform.Serialization
{
    /// <summary>
    /// represents an known error during aloha serialization
    /// </summary>
    public class RegisterOverriderException : Exception
    {
        /// <summary>
        /// initializes
        /// </summary>
        /// <param name="t">the type not marked with overrider attribute</param>
        public RegisterOverriderException(Type t) : base("Error trying to register as overrider type " + t.Name + ", type is not marked with OverriderAttribute") { }
    }
}
