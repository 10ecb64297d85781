/*
 * Logs user-interface events at Info level through a logger named by LoggerName, once
 * LoggingEnabled is set. Capture reads the sender's Name, Location and PasswordChar by reflection,
 * each with a fallback, and builds one line of sender, event, type, position and parameters. The
 * logger is fetched lazily and cached in static state, and the parameters become SUPPRESSED for
 * any sender with a non-zero password character.
 */
using System;
using System.Text;

namespace Melbevia.Platform.Logging
{

  /// <summary>
  /// Only the name reaches the log, through ToString; Unknown is the default value 0.
  /// </summary>
  public enum EventCaptureEventType
  {
    Unknown,
    FormShown,
    FormHidden,
    Click,
    CheckedChanged,
    Enter,
    Leave,
    EnabledChanged,
    SelectionChangeCommitted,
    TextChanged,
    CloseUp,
    ValueChanged,
    SelectedIndexChanged,
    ColumnClick,
    AfterSelect,
    AfterExpand,
    CurrentCellChanged,
    ToolbarClick
  }

  public class EventCapture
  {
    private static string s_LoggerName = "UIEventLog";
    private static bool s_LoggingEnabled = false;
    /// <summary>
    /// Stays null until a logger with Info enabled is found, so Capture retries the lookup on each
    /// call. Once it is set, changing LoggerName has no effect.
    /// </summary>
    private static ILogger s_Logger = null;

    /// <summary>
    /// sender must not be null, because its type is read first. A sender named okButton at 10,20
    /// with parameters { "a", 5 } gives 'Sender:okButton, Event:Click, SenderType:&lt;full type
    /// name&gt;, Location:10,20, Params:&lt;a&gt;,&lt;5&gt;'.
    /// </summary>
    public static void Capture(object sender, EventArgs e, EventCaptureEventType eventType, object[] parameters)
    {
      if (s_LoggingEnabled)
      {
        if (s_Logger == null)
        {
          s_Logger = GetLogger();
        }
        if (s_Logger != null )
        {
          if (s_Logger.IsInfoEnabled)
          {
            Type objectType = sender.GetType();
            string msg = string.Format("Sender:{0}, Event:{1}, SenderType:{2}, Location:{3}, Params:{4}",
                                    GetSenderObjectName(sender, objectType),
                                    eventType.ToString(),
                                    objectType.FullName,
                                    GetSenderLocation(sender, objectType),
                                    FormatParameters(sender, objectType, parameters));
            s_Logger.Info(msg);
          }
        }
      }
    }

    public static string LoggerName
    {
      get { return s_LoggerName; }
      set { s_LoggerName = value;}
    }

    public static bool LoggingEnabled
    {
      get { return s_LoggingEnabled;}
      set { s_LoggingEnabled = value;}
    }

    private static ILogger GetLogger()
    {
      ILogger logger = null;

      logger = LoggingFactory.GetLogger(s_LoggerName);
      if (logger != null)
      {
        // A logger with Info disabled counts as absent, which keeps the cache empty.
        if (!logger.IsInfoEnabled)
        {
          logger = null;
        }
      }

      return logger;
    }

    /// <summary>
    /// A null array gives 'none' and an empty array gives an empty string; otherwise the values are
    /// bracketed and separated by commas.
    /// </summary>
    private static string FormatParameters(object sender, Type senderType, object[] parameters)
    {
      if (parameters != null)
      {
        // This is checked before any value is read, so the contents of a password field never
        // reach the log.
        if (GetSenderPasswordChar(sender, senderType) != 0)
        {
          return "SUPPRESSED";
        }

        StringBuilder result = new StringBuilder(100);
        foreach (object param in parameters)
        {
          if (result.Length > 0)
            result.Append(",");
          result.Append("<" + param.ToString() + ">");
        }
        return result.ToString();
      }
      else
      {
        return "none";
      }
    }

    private static string GetSenderObjectName(object sender, Type senderType)
    {
      string name = "Unknown";

      try
      {
        if (senderType != null)
        {
          // Only a public string property named Name matches. A null Name logs as an empty field,
          // and the caught reflection exceptions leave 'Unknown'.
          System.Reflection.PropertyInfo pi = senderType.GetProperty("Name", typeof(string));
          if (pi != null)
          {
            name = (string)pi.GetValue(sender, null);
          }
        }
      }
      catch (ArgumentNullException)
      {
        // SWALLOWED
      }
      catch (System.Reflection.AmbiguousMatchException )
      {
        // SWALLOWED
      }
      catch (ArgumentException)
      {
        // SWALLOWED
      }
      catch (System.Reflection.TargetException)
      {
        // SWALLOWED
      }
      catch (System.Reflection.TargetParameterCountException )
      {
        // SWALLOWED
      }
      catch (System.MethodAccessException)
      {
        // SWALLOWED
      }

      return name;
    }

    private static string GetSenderLocation(object sender, Type senderType)
    {
      string locationString = "-1,-1";

      try
      {
        if (senderType != null)
        {
          // Only a Location of type System.Drawing.Point is read; otherwise the result stays
          // '-1,-1'.
          System.Reflection.PropertyInfo pi = senderType.GetProperty("Location", typeof(System.Drawing.Point));
          if (pi != null)
          {
            System.Drawing.Point location = new System.Drawing.Point(0,0);
            location = (System.Drawing.Point)pi.GetValue(sender, null);
            locationString = location.X.ToString() + "," + location.Y.ToString();
          }
        }
      }
      catch (ArgumentNullException)
      {
        // SWALLOWED
      }
      catch (System.Reflection.AmbiguousMatchException )
      {
        // SWALLOWED
      }
      catch (ArgumentException)
      {
        // SWALLOWED
      }
      catch (System.Reflection.TargetException)
      {
        // SWALLOWED
      }
      catch (System.Reflection.TargetParameterCountException)
      {
        // SWALLOWED
      }
      catch (System.MethodAccessException)
      {
        // SWALLOWED
      }

      return locationString;

    }

    /// <summary>
    /// Returns 0 when there is no char PasswordChar property or it cannot be read, which
    /// FormatParameters treats as not a password field.
    /// </summary>
    private static char GetSenderPasswordChar(object sender, Type senderType)
    {
      char passwordChar = (char)0;
      try
      {
        if (senderType != null)
        {
          System.Reflection.PropertyInfo pi = senderType.GetProperty("PasswordChar", typeof(char));
          if (pi != null)
          {
            passwordChar = (char)pi.GetValue(sender, null);
          }
        }
      }
      catch (ArgumentNullException)
      {
        // SWALLOWED
      }
      catch (System.Reflection.AmbiguousMatchException )
      {
        // SWALLOWED
      }
      catch (ArgumentException)
      {
        // SWALLOWED
      }
      catch (System.Reflection.TargetException)
      {
        // SWALLOWED
      }
      catch (System.Reflection.TargetParameterCountException )
      {
        // SWALLOWED
      }
      catch (System.MethodAccessException)
      {
        // SWALLOWED
      }

      return passwordChar;

    }



  }
}
