using System;
using System.Runtime.Serialization;

namespace Fenvivia.Ixtafen.Loyalty.Server.Exceptions
{
    /// <summary>
    /// The loyalty API was called before it was started, i.e. before the socket to the loyalty server
    /// was opened (062 counts it, by exact type, as the host being offline).
    /// </summary>
    [Serializable]
    public class NotStartedException : EFreqException
    {
        protected NotStartedException(SerializationInfo info, StreamingContext ctx) : base(info, ctx)
        {
        }

        public NotStartedException(string message) : base(message)
        {
        }
    }
}
