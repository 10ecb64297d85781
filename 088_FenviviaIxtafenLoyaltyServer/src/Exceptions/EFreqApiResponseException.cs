using System;
using System.Runtime.Serialization;

namespace Fenvivia.Ixtafen.Loyalty.Server.Exceptions
{
    /// <summary>
    /// The server answered with an error, or its answer could not be read.
    /// </summary>
    [Serializable]
    public class EFreqApiResponseException : EFreqApiException
    {
        protected EFreqApiResponseException(SerializationInfo info, StreamingContext ctx) : base(info, ctx)
        {
        }

        public EFreqApiResponseException(int errorCode, string message) : base(errorCode, message)
        {
        }
    }
}
