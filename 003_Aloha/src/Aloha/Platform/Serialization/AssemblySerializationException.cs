using System;

namespace Aloha.Platform.Serialization
{
    /// <summary>
    /// represents an known error during aloha serialization
    /// </summary>
    public class AssemblySerializationException : Exception
    {
        /// <summary>
        /// initializes
        /// </summary>
        /// <param name="message">the error that occurred</param>
        public AssemblySerializationException(String message) : base(message) { }
    }
}
