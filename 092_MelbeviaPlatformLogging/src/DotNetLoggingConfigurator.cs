/*
 * Parses a dotnetlogging XML configuration and creates the directory of each configured log file
 * when it is missing. It then hands the document element to DotNetLoggingManager, where the last
 * File entry becomes the log path.
 */
using System;
using System.Xml;
using System.IO;

using Melbevia.Platform;
using Melbevia.Platform.Configuration;

namespace Melbevia.Platform.Logging
{
  public class DotNetLoggingConfigurator: XmlConfigurator
  {
    /// <summary>
    /// The element is reduced to its outer XML so both constructors share the string path.
    /// </summary>
    public DotNetLoggingConfigurator(XmlElement xml):
      this(xml.OuterXml)
    {}
    public DotNetLoggingConfigurator(string xml) : base(xml)
    {
      try
      {
        // Create any missing directories for the configured log files
        XmlNodeList nodes = Xml.SelectNodes("//dotnetlogging/param[@name='File']");
        foreach (XmlNode node in nodes)
        {
          FileInfo fi = new FileInfo(node.Attributes["value"].Value);
          if (!fi.Directory.Exists)
          {
            fi.Directory.Create();
            // A directory still missing after Create is reported here, because the later file
            // writes swallow their errors.
            if (!fi.Directory.Exists)
            {
              throw new InvalidOperationException(string.Format("Failed to create directory '{0}'", fi.DirectoryName));
            }
          }
        }

        DotNetLoggingManager.Configure(Xml.DocumentElement);
      } 
      catch (System.Xml.XmlException xe)
      {
        throw new InvalidOperationException("XmlException initializing logging in LoggingFactory", xe);
      }

    }
  }
}
