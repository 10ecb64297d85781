/*
 * Writes log lines to a text file by registering itself as a Trace listener, so every
 * Trace.WriteLine in the process, from this logger or elsewhere, is appended to the file with a
 * timestamp. The severity methods check their enabled flag and then call Trace.WriteLine with a
 * category such as INFO or ERROR. The base listener turns that into a 'CATEGORY: text' message
 * before it reaches WriteLine here. Error, Fatal and the always-on Message level ignore the
 * switch, while Warn, Info and Debug follow the shared TraceLog switch.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Melbevia.Platform.Logging
{
  [CLSCompliant(true)]
  public class DotNetLogger : System.Diagnostics.TraceListener, ILogger
  {
    /// <summary>
    /// One switch is shared by all instances. Its level comes from trace switch configuration under
    /// the name TraceLog, and when none is set it is Off, which disables Warn, Info and Debug.
    /// </summary>
    private static TraceSwitch traceLogSwitch =
      new TraceSwitch("TraceLog","Entire application");

    private string m_FileName;
    private string m_ModuleName;

    /// <summary>
    /// Adding itself to Trace.Listeners is what routes output to the file. Each instance adds
    /// another listener, so two instances on one file would write every line twice.
    /// </summary>
    public DotNetLogger(string fileName, string moduleName)
    {
      m_FileName = fileName;
      m_ModuleName = moduleName;
      System.Diagnostics.Trace.Listeners.Add(this);
    }

    /// <summary>
    /// Taking the listener out of Trace.Listeners stops later trace output from reaching this file.
    /// </summary>
    public void Dispose()
    {
      base.Dispose();
      System.Diagnostics.Trace.Listeners.Remove(this);
    }

    /// <summary>
    /// The file is opened in append mode and closed for every line, so nothing stays buffered or
    /// locked between writes. The lock serializes writers on this instance, and any failure, such
    /// as an unwritable path, is dropped silently.
    /// </summary>
    public override void WriteLine(string message)
    {
      lock (this)
      {
        try
        {
          StreamWriter writer;
          writer = new StreamWriter(m_FileName, true);
          try
          {
            // Convert time to string instead of DateTime.ToString() ..the latter gives long
            // string
            System.DateTime now = DateTime.Now;
            // Use the dd MMM yy format to make it shorter (no "/"s).
            string logString = now.ToString("dd MMM yy HH:mm:ss.ff ") + message;
            writer.WriteLine(logString);
          }
          finally
          {
            writer.Close();
          }
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// A partial write becomes a whole line by being re-sent through Trace.WriteLine, which
    /// delivers it to every registered listener, this one included.
    /// </summary>
    public override void Write(string message)
    {
      Trace.WriteLine(message);
    }

    public string ModuleName
    {
      get {return m_ModuleName;}
    }

    /// <summary>
    /// Error, Fatal and Message are always on; only the switch-driven levels below can be turned
    /// off.
    /// </summary>
    public bool IsErrorEnabled
    {
      get { return true; }
    }

    public bool IsFatalEnabled
    {
      get { return true; }
    }


    public bool IsMessageEnabled
    {
      get { return true; }
    }

    /// <summary>
    /// TraceLevel rises from Off through Error, Warning and Info to Verbose, so a TraceLog level of
    /// Info enables Warn and Info but not Debug.
    /// </summary>
    public bool IsWarnEnabled
    {
      get { return (traceLogSwitch.Level >= System.Diagnostics.TraceLevel.Warning); }
    }

    public bool IsInfoEnabled
    {
      get { return (traceLogSwitch.Level >= System.Diagnostics.TraceLevel.Info); }
    }

    public bool IsDebugEnabled
    {
      get { return (traceLogSwitch.Level >= System.Diagnostics.TraceLevel.Verbose); }
    }

    public void Info(string info)
    {
      if (IsInfoEnabled == true)
      {
        Trace.WriteLine(info, "INFO");
      }
    }

    /// <summary>
    /// With no arguments the text is logged verbatim without string.Format, so braces such as '{x}'
    /// survive. With arguments, a malformed format throws FormatException to the caller. The other
    /// format overloads follow the same rule.
    /// </summary>
    public void Info (string format, params object[] args)
    {
      if (args == null || args.Length == 0)
      {
        Info (format);
      } 
      else 
      {
        Info(string.Format(format, args));
      }
    }
    
    /// <summary>
    /// Uses the INFO category like Info but is gated by IsMessageEnabled, which is always true, so
    /// it writes even when TraceLog is Off.
    /// </summary>
    public void Message(string info)
    {
      if (this.IsMessageEnabled == true)
      {
        System.Diagnostics.Trace.WriteLine(info, "INFO");
      }
    }

    public void Message (string format, params object[] args)
    {
      if (args == null || args.Length == 0)
      {
        Message (format);
      } 
      else 
      {
        Message(string.Format(format, args));
      }
    }

    public void Debug(string detail)
    {
      if (IsDebugEnabled == true)
      {
        Trace.WriteLine(detail, "DETAIL");
      }
    }

    public void Debug (string format, params object[] args)
    {
      if (args == null || args.Length == 0)
      {
        Debug (format);
      } 
      else 
      {
        Debug(string.Format(format, args));
      }
    }

    public void Warn(string detail)
    {
      if (IsWarnEnabled == true)
      {
        Trace.WriteLine(detail, "WARNING");
      }
    }

    public void Warn (string format, params object[] args)
    {
      if (args == null || args.Length == 0)
      {
        Warn (format);
      } 
      else 
      {
        Warn(string.Format(format, args));
      }
    }
    public void Fatal(string detail)
    {
      if (!IsFatalEnabled)
      {
        return;
      }

      Trace.WriteLine("****************************", "FATAL");
      Trace.WriteLine(detail, "FATAL");

      try 
      {
        // Log stack trace ..so we can see where the error happened
        System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);
        for (int i = 0; i < st.FrameCount; i++)
        {
          System.Diagnostics.StackFrame sf = st.GetFrame(i);
          Trace.WriteLine(sf.GetFileName() + ":" + sf.GetMethod() + ":" + sf.GetFileLineNumber()
            , "STACK TRACE");
        }
      } 
      catch (System.Security.SecurityException)
      {
        // SWALLOWED
      }
      Trace.WriteLine("****************************", "FATAL");
    }

    public void Fatal (string format, params object[] args)
    {
      if (args == null || args.Length == 0)
      {
        Fatal (format);
      } 
      else 
      {
        Fatal(string.Format(format, args));
      }
    }

    public void Error(string detail)
    {
      if (IsErrorEnabled)
      {
        Trace.WriteLine(detail, "ERROR");
      }
    }

    public void Error (string format, params object[] args)
    {
      if (args == null || args.Length == 0)
      {
        Error (format);
      } 
      else 
      {
        Error(string.Format(format, args));
      }
    }
  }
}
