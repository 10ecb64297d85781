using System;

namespace Aloha.Platform.Serialization
{
    /// <summary>
    /// represents an known error during aloha serialization
    /// </summary>
    public class SerializationException : Exception
    {
        /// <summary>
        /// initializes
        /// </summary>
        public SerializationException() : base() { }
        /// <summary>
        /// initializes
        /// </summary>
        /// <param name="message">the error that occurred</param>
        public SerializationException(String message) : base(message) { }
    }
}
