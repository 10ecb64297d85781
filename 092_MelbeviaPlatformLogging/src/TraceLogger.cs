/*
 * Static facade that sends warnings, errors, info, fatal and detail messages to the logger from
 * LoggingFactory, and can mirror all Trace output to standard output. Each call asks
 * LoggingFactory.GetLogger() for a logger named after its calling type. That caller is a method of
 * this class, so the requested name is TraceLogger.
 */
using System;
using System.Diagnostics;
using Melbevia.Platform.Logging;

namespace Melbevia.Platform.Logging
{
  [CLSCompliant(true)]
  public class TraceLogger
  {
    private static bool m_LogToConsole = false;
		private static TextWriterTraceListener m_ConsoleListener = null;
		
    /// <summary>
    /// The file name is stored before initialization so that a DotNetLogger created afterwards
    /// writes to it. It has no effect on a logger that already exists.
    /// </summary>
    public static void Initialize(string filename)
    {
      Melbevia.Platform.Logging.DotNetLoggingManager.Configure(filename);
      LoggingFactory.InitializeLogging();
    }

    public static void LogWarning(string warning)
    {
      Melbevia.Platform.Logging.LoggingFactory.GetLogger().Warn(warning);
    }

    public static void LogWarning (string format, params object[] args)
    {
      Melbevia.Platform.Logging.LoggingFactory.GetLogger().Warn(format, args);
    }

    public static void LogError(string error)
    {
      Melbevia.Platform.Logging.LoggingFactory.GetLogger().Error(error);
    }

    public static void LogError (string format, params object[] args)
    {
      Melbevia.Platform.Logging.LoggingFactory.GetLogger().Error(format, args);
    }
    
    /// <summary>
    /// Info goes through DotNetLogger.Message, which ignores the TraceLog switch; with any other
    /// logger type nothing is written.
    /// </summary>
    public static void LogInfo(string info)
    {
      // Special mechanism for showing a trace message
      ILogger logger = LoggingFactory.GetLogger();
      if (logger is DotNetLogger)
      {
        ((DotNetLogger)logger).Message(info);
      }
    }

    public static void LogInfo (string format, params object[] args)
    {
      // Special mechanism for showing a trace message
      ILogger logger = LoggingFactory.GetLogger();
      if (logger is DotNetLogger)
      {
        ((DotNetLogger)logger).Message(format, args);
      }
    }

    public static void LogFatal(string info)
    {
      Melbevia.Platform.Logging.LoggingFactory.GetLogger().Fatal(info);
    }

    public static void LogFatal (string format, params object[] args)
    {
      Melbevia.Platform.Logging.LoggingFactory.GetLogger().Fatal(format, args);
    }

    /// <summary>
    /// Detail maps to Debug, so on a DotNetLogger it is written only when the TraceLog switch is
    /// Verbose.
    /// </summary>
    public static void LogDetail(string detail)
    {
      Melbevia.Platform.Logging.LoggingFactory.GetLogger().Debug(detail);
    }

    public static void LogDetail (string format, params object[] args)
    {
      Melbevia.Platform.Logging.LoggingFactory.GetLogger().Debug(format, args);
    }

    /// <summary>
    /// Setting true replaces any earlier console listener with a new one on standard output, so
    /// repeated sets never double the output. Setting false removes and closes the listener but
    /// leaves the field set.
    /// </summary>
    public static bool LogToConsole
    {
      get { return m_LogToConsole; }
      set 
      { 
        m_LogToConsole = value;
        
        // Sync up with console

        // Enable/disable trace listening on std output

        if (m_LogToConsole)
        {
          // Kill old tracing, if exists
          if (m_ConsoleListener != null)
          {
            System.Diagnostics.Trace.Listeners.Remove(m_ConsoleListener);
            m_ConsoleListener.Close();
            m_ConsoleListener = null;						
          }
					
          // Create new listener for standard output
          m_ConsoleListener = 
            new System.Diagnostics.TextWriterTraceListener(Console.OpenStandardOutput());

          System.Diagnostics.Trace.Listeners.Add(m_ConsoleListener);
        }
        else
        {
					
          if (m_ConsoleListener != null)
          {
            System.Diagnostics.Trace.Listeners.Remove(m_ConsoleListener);
            m_ConsoleListener.Close();
          }
        }
      }
    }

    /// <summary>
    /// LogCustomDetail creates these switches on demand, one per name, keyed case-sensitively.
    /// </summary>
    private static System.Collections.Hashtable s_SwitchTable;

    /// <summary>
    /// Each switch takes its level from trace switch configuration under switchName and is Off when
    /// unset. Any other level writes the text under the category '&lt;switchName&gt; CUSTOM
    /// DETAIL', which appears in a DotNetLogger file as, for example, 'Db CUSTOM DETAIL: text'.
    /// </summary>
    public static void LogCustomDetail(string switchName, string detail)
    {
      if (s_SwitchTable == null)
      {
        s_SwitchTable = new System.Collections.Hashtable();
      }
      if (!s_SwitchTable.Contains(switchName))
      {
        s_SwitchTable.Add(switchName, new System.Diagnostics.TraceSwitch(switchName, switchName));
      }
      if (((TraceSwitch)s_SwitchTable[switchName]).Level != System.Diagnostics.TraceLevel.Off)
      {
        Trace.WriteLine(detail, switchName + " CUSTOM DETAIL");
      }
    }


  }
}
