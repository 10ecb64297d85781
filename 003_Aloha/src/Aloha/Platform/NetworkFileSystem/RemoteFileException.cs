/*
 * A serializable exception type that adds no fields or behaviour, passing its message, inner
 * exception or serialized state straight to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Aloha.Platform.NetworkFileSystem
{
    [Serializable]
    internal class RemoteFileException : Exception
    {
        public RemoteFileException() { }

        public RemoteFileException(string message)
            : base(message) { }

        public RemoteFileException(string message, Exception innerException)
            : base(message, innerException) { }

        /// <summary>
        /// Runtime serialization calls this constructor to rebuild the exception from its
        /// serialized data.
        /// </summary>
        protected RemoteFileException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }
}
