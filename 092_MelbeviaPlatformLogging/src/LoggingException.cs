/*
 * Exception for logging set-up failures. The args overloads run the message through String.Format
 * first, so a malformed format throws FormatException instead.
 */
using System;

namespace Melbevia.Platform.Logging
{
  public class LoggingException : System.ApplicationException
  {
    public LoggingException(string message): base(message) {}
    public LoggingException(string message, Exception e): base(message, e) {}

    public LoggingException(string message, params object[] args) : this(String.Format(message, args)) {}
    public LoggingException(string message, object[] args, Exception e) : this(String.Format(message, args), e) {}

  }
}
