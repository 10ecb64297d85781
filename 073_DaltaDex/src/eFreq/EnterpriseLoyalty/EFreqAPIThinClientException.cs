using System;
using System.Runtime.Remoting;
using System.Runtime.Serialization;

namespace DaltaDex.eFreq.EnterpriseLoyalty
{
    /// <summary>
    /// Thin client failure with an error code; same serialization scheme as the other exceptions.
    /// </summary>
    [Serializable()]
    public class EfreqApiThinClientException : RemotingException, ISerializable
    {
        /// <summary>
        /// Constructor of thin client exception class.
        /// </summary>
        public EfreqApiThinClientException()
        {
        }

        public int ErrorCode;
        public string ErrorMessage;
        
        /// <summary>
        /// Constructor of thin client exception class.
        /// </summary>
        /// <param name="errorCode">Error code given by eFreq</param>
        /// <param name="message">Exception message</param>
        public EfreqApiThinClientException(int errorCode, string message)
            : base(message)
        {
            this.ErrorCode = errorCode;
            ErrorMessage = message;
        }

        /// <summary>
        /// Constructor of thin client exception class.
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="innerException">Inner exception</param>
        public EfreqApiThinClientException(string message, Exception innerException)
            : base(message, innerException)
        { }

        /// <summary>
        /// Class constructor, used by the runtime, for defining the values of
        /// serializable member fields upon deserialization.
        /// </summary>
        /// <param name="info">Serialization info bundle.</param>
        /// <param name="context">Serialization context block.</param>
        public EfreqApiThinClientException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.ErrorCode = info.GetInt32("ErrorCode");
            this.ErrorMessage = (string)info.GetValue("ErrorMessage", typeof(string));
        }

        /// <summary>
        /// Method is overriden, adding serializable fields with their values
        /// to the serialization info bundle before serialization.
        /// </summary>
        /// <param name="info">Serialization info bundle.</param>
        /// <param name="context">Serialization context block.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ErrorCode", this.ErrorCode);
            info.AddValue("ErrorMessage", this.ErrorMessage);
        }
    }
}
