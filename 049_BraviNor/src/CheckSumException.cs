/*
 * Exception raised when a request's stored checksum differs from the value recomputed from its own
 * content.
 */
using System;

namespace BraviNor
{
    [Serializable]
    public class CheckSumException : Exception
    {
        public CheckSumException()
        {
            
        }

        public CheckSumException(string message): base(message)
        {
            
        }

        /// <summary>
        /// Deserialization constructor, so the exception can be rebuilt from serialized data.
        /// </summary>
        public CheckSumException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
            
        }
    }
}
