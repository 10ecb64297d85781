using System;

namespace Aloha.Platform.Serialization
{
    /// <summary>
    /// represents an known error during aloha serialization
    /// </summary>
    public class AssertionException : Exception
    {
        /// <summary>
        /// initializes
        /// </summary>
        /// <param name="message">the error that occurred</param>
        public AssertionException(String message) : base(message) { }
    }
}
