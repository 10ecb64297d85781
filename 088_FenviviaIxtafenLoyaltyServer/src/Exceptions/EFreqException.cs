/*
 * Exception raised for EFreq failures, such as the option setters below rejecting out-of-range
 * values.
 */
using System;
using System.Runtime.Serialization;

namespace Fenvivia.Ixtafen.Loyalty.Server.Exceptions
{
    [Serializable]
    public class EFreqException : Exception
    {
        protected EFreqException(SerializationInfo info, StreamingContext ctx) : base(info, ctx)
        {
        }

        public EFreqException()
        {
        }

        public EFreqException(string message) : base(message)
        {
        }

        /// <summary>
        /// The message is formatted before construction, so a malformed format string throws
        /// FormatException instead.
        /// </summary>
        public EFreqException(string format, params object[] args) : base(string.Format(format, args))
        {
        }
    }
}
