using System;
using System.Reflection;

namespace Aloha.Platform.Serialization
{
    /// <summary>
    /// represents an known error during aloha serialization
    /// </summary>
    public class RegisterSurrogateException : Exception
    {
        /// <summary>
        /// initializes
        /// </summary>
        /// <param name="m">the method whose type is not marked with surrogate attribute</param>
        public RegisterSurrogateException(MethodInfo m) : base("Error trying to register as surrogate method " + m.Name + " defined in type " + m.DeclaringType.Name + ", type is not marked with SurrogateAttribute") { }
    }
}
