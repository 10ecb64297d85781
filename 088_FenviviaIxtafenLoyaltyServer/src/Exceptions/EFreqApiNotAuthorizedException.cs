using System;
using System.Runtime.Serialization;

namespace Fenvivia.Ixtafen.Loyalty.Server.Exceptions
{
    /// <summary>
    /// The server refused the sign-in (company, password or machine).
    /// </summary>
    [Serializable]
    public class EFreqApiNotAuthorizedException : EFreqApiException
    {
        protected EFreqApiNotAuthorizedException(SerializationInfo info, StreamingContext ctx) : base(info, ctx)
        {
        }

        public EFreqApiNotAuthorizedException(int errorCode, string message) : base(errorCode, message)
        {
        }
    }
}
