using System;
using System.Runtime.Serialization;

namespace Fenvivia.Ixtafen.Loyalty.Server.Exceptions
{
    /// <summary>
    /// A reward the client cannot apply to the check.
    /// </summary>
    [Serializable]
    public class EFreqApiRewardRejectionException : EFreqApiException
    {
        protected EFreqApiRewardRejectionException(SerializationInfo info, StreamingContext ctx) : base(info, ctx)
        {
        }

        public EFreqApiRewardRejectionException(string message) : base(message)
        {
        }
    }
}
