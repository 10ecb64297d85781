/*
 * Holds the process-wide DotNetLogger and the log file path it is built with.
 */
using System;
using System.Xml;
using System.Diagnostics;


namespace Melbevia.Platform.Logging
{
  public class DotNetLoggingManager
  {
    private static DotNetLogger s_DotNetLogger = null;
    private static string s_FileName = null;

    public DotNetLoggingManager()
    {}

    public static void Shutdown()
    {
    }

    public static ILogger GetLogger()
    {
      return GetLogger(string.Empty);
    }
    
    /// <summary>
    /// Only the first call creates the logger, using its name and the current FileName. Later calls
    /// return that instance whatever name they pass, and Configure no longer changes its file.
    /// </summary>
    public static ILogger GetLogger(string name)
    {
      if (s_DotNetLogger == null)
      {
        s_DotNetLogger = new DotNetLogger(FileName, name);
      }
      return s_DotNetLogger;
    }

    public static string FileName
    {
      get
      {
        // A null or empty path falls back to the process name plus '.log', a relative name such as
        // 'MyApp.log'.
        if (s_FileName == null || s_FileName.Equals(string.Empty))
        {
          s_FileName = Process.GetCurrentProcess().ProcessName + ".log";
        }
        return s_FileName;
      }
    }
    
    public static void Configure(string fileName)
    {
      s_FileName = fileName;
    }
    
    public static void Configure(XmlElement element)
    {
      // fileName
      XmlNodeList nodes = element.SelectNodes("//dotnetlogging/param[@name='File']");
      // Each matching File entry overwrites the path, so the last one in document order wins.
      foreach (XmlNode node  in nodes)
      {
        s_FileName = node.Attributes["value"].Value;
      }
    }
  }
}
