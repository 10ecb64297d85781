using System;
using System.Runtime.Remoting;
using System.Runtime.Serialization;

namespace DaltaDex.eFreq.EnterpriseLoyalty
{
    /// <summary>
    /// Offline failure carrying an error code. It serializes its two fields the same way as
    /// AssignAbortException.
    /// </summary>
    [Serializable()]
    public class OfflineException : RemotingException, ISerializable
    {
        /// <summary>
        /// Constructor of offline exception class.
        /// </summary>
        public OfflineException()
        {
        }

        /// <summary>
        /// Constructor of offline exception class.
        /// </summary>
        /// <param name="errorCode">Error code given by eFreq</param>
        /// <param name="message">Exception message</param>
        public OfflineException(int errorCode, string message)
            : base(message)
        {
            ErrorCode = errorCode;
            ErrorMessage = message;
        }

        /// <summary>
        /// Constructor of offline exception class.
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="innerException">Inner exception</param>
        public OfflineException(string message, Exception innerException)
            : base(message, innerException)
        { }

        /// <summary>
        /// Class constructor, used by the runtime, for defining the values of
        /// serializable member fields upon deserialization.
        /// </summary>
        /// <param name="info">Serialization info bundle.</param>
        /// <param name="context">Serialization context block.</param>
        public OfflineException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            ErrorCode = info.GetInt32("ErrorCode");
            ErrorMessage = (string)info.GetValue("ErrorMessage", typeof(string));
        }
        public int ErrorCode;
        public string ErrorMessage;

        /// <summary>
        /// Method is overriden, adding serializable fields with their values
        /// to the serialization info bundle before serialization.
        /// </summary>
        /// <param name="info">Serialization info bundle.</param>
        /// <param name="context">Serialization context block.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ErrorCode", ErrorCode);
            info.AddValue("ErrorMessage", ErrorMessage);
        }
    }
}
