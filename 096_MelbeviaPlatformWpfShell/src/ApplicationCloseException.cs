/*
 * Defines an exception type derived from ApplicationException that adds no members and only
 * forwards its four constructors to the base class, including the serialization one.
 */
using System;
using System.Runtime.Serialization;
namespace Melbevia.Platform.WpfShell
{
  [Serializable]
  public class ApplicationCloseException : ApplicationException
  {
      #region ctor/dtor
      public ApplicationCloseException() : base()
      {
      }
      public ApplicationCloseException( string message, Exception innerException) : base(message, innerException)
      {
      }
      /// <summary>
      /// Rebuilds the exception from serialized data; base restores message and inner exception.
      /// </summary>
      protected ApplicationCloseException(SerializationInfo info, StreamingContext context): base(info, context)
      {
      }
      public ApplicationCloseException(string message) : base(message)
      {
      }
      #endregion
  }
}
