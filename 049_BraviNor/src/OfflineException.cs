/*
 * Serializable exception that pairs a message with the earlier exception that caused it.
 */
using System;

namespace BraviNor
{
    [Serializable]
    public class OfflineException : Exception
    {
        public OfflineException()
        {
            
        }

        public OfflineException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
            
        }


        /// <summary>
        /// Keeping the original failure as InnerException preserves its type and stack trace for
        /// callers.
        /// </summary>
        public OfflineException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
