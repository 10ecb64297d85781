using System;
using System.Runtime.Serialization;

namespace Fenvivia.Ixtafen.Loyalty.Server.Exceptions
{
    /// <summary>
    /// The loyalty host could not be reached (062 counts it, by exact type, as the host being
    /// offline); nothing in the tree raises it yet.
    /// </summary>
    [Serializable]
    public class NotBouncedException : EFreqException
    {
        protected NotBouncedException(SerializationInfo info, StreamingContext ctx) : base(info, ctx)
        {
        }

        public NotBouncedException(string message) : base(message)
        {
        }
    }
}
