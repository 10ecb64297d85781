using System;
using System.Runtime.Serialization;

namespace Fenvivia.Ixtafen.Loyalty.Server.Exceptions
{
    /// <summary>
    /// A failure reported by the loyalty API; ErrorCode is the server's code, 0 when the client
    /// itself rejected the call.
    /// </summary>
    [Serializable]
    public class EFreqApiException : EFreqException
    {
        public int ErrorCode { get; private set; }

        protected EFreqApiException(SerializationInfo info, StreamingContext ctx) : base(info, ctx)
        {
            ErrorCode = info.GetInt32("ErrorCode");
        }

        public EFreqApiException(string message) : base(message)
        {
        }

        public EFreqApiException(int errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ErrorCode", ErrorCode);
        }
    }
}
