using System;
using System.Runtime.Serialization;

namespace Fenvivia.Ixtafen.Loyalty.Server.Exceptions
{
    /// <summary>
    /// The loyalty server did not answer, or could not be reached, within the configured timeout.
    /// </summary>
    [Serializable]
    public class CommunicationTimeoutException : EFreqException
    {
        protected CommunicationTimeoutException(SerializationInfo info, StreamingContext ctx) : base(info, ctx)
        {
        }

        public CommunicationTimeoutException(string message) : base(message)
        {
        }
    }
}
