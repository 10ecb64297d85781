/*
 * Exception whose two constructors both set Source to "Dal"; the second also keeps an inner
 * exception.
 */
using System;

namespace Fenvivia.Ixtafen.Loyalty.Common.Data
{
    public class DalException : Exception
    {
        public DalException(string message)
            : base(message)
        {
            Source = "Dal";
        }
        public DalException(string message, Exception innerException)
            : base(message, innerException)
        {
            Source = "Dal";
        }
    }
}
