/*
 * Contract for a named logger, with one format-and-arguments method per severity from Debug to
 * Fatal. Each has a matching flag so callers can skip building messages that would be dropped.
 */
using System;
using System.Diagnostics;

namespace Melbevia.Platform.Logging
{
  [CLSCompliant(true)]
  public interface ILogger
  {
    string ModuleName {get;}
    
    //Logging methods
    void Debug(string format, params object[] args);
    void Info(string format, params object[] args);
    void Warn(string format, params object[] args);
    void Error(string format, params object[] args);
    void Fatal(string format, params object[] args);

    bool IsDebugEnabled { get; }
    bool IsInfoEnabled { get; }
    bool IsWarnEnabled { get; }
    bool IsErrorEnabled { get; }
    bool IsFatalEnabled { get; }
  }
}
