/*
 * Serializable exception that must be created with a message, since its only public constructor
 * takes one; the protected constructor restores it during deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace Fenvivia.Ixtafen.Loyalty.Server.Exceptions
{
    [Serializable]
    public class ParameterValidationException : Exception
    {
        protected ParameterValidationException(SerializationInfo info, StreamingContext ctx) : base(info, ctx)
        {
        }

        public ParameterValidationException(string message) : base(message)
        {
        }
    }
}
