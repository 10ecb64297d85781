using System;

namespace Fenvivia.Ixtafen.Loyalty.Common.PropBag
{
    /// <summary>
    /// Thrown when a bag, definition or stream is in a state the call cannot work with.
    /// </summary>
    public class IllegalStateException : Exception
    {
        public IllegalStateException(string message) : base(message)
        {
        }
    }
}
