/*
 * Raised by EFreqSocketServer.CheckReply when the masked error code of a POST or ACK answer is
 * FQ_ERROR_CANCEL; ErrorCode keeps the full, unmasked code.
 */
using System;
using System.Runtime.Serialization;

namespace Fenvivia.Ixtafen.Loyalty.Server.Exceptions
{
    /// <summary>
    /// The server cancelled the transaction.
    /// </summary>
    [Serializable]
    public class EFreqApiAbortException : EFreqApiException
    {
        protected EFreqApiAbortException(SerializationInfo info, StreamingContext ctx) : base(info, ctx)
        {
        }

        public EFreqApiAbortException(int errorCode, string message) : base(errorCode, message)
        {
        }
    }
}
