/*
 * Adapts DotNetLoggingManager to the ILoggingProvider contract. Initialization reads the
 * dotnetlogging configuration section, lets a DotNetLoggingConfigurator set the file path, and
 * then sets a flag. Until that flag is set the four message methods do nothing. After that, each
 * one formats the message with its id and passes it to the shared DotNetLogger at the matching
 * level.
 */
using Melbevia.Platform.Configuration;
using Melbevia.Platform.Logging;

namespace Melbevia.Platform.Logging
{
  public class DotNetLoggingProvider : ILoggingProvider
  {
    private bool m_LoggingInitialized = false;

    public bool InitializeLogging(IConfigurator config)
    {
      config.Configure(this);
      m_LoggingInitialized = true;

      return m_LoggingInitialized;
    }

    public void Shutdown()
    {
      DotNetLoggingManager.Shutdown();
    }

    /// <summary>
    /// The module name is ignored: every caller gets the single shared logger, which is named with
    /// an empty string if this call created it.
    /// </summary>
    public ILogger GetLogger (string moduleName)
    {
      return DotNetLoggingManager.GetLogger();
    }

    public bool InitializeLogging()
    {
      // When the dotnetlogging section is missing, the method returns false without configuring
      // anything and leaves the flag unset.
      System.Xml.XmlElement DotNetLogging = 
        System.Configuration.ConfigurationSettings.GetConfig("dotnetlogging") as System.Xml.XmlElement;
      if (DotNetLogging != null)
      {
        DotNetLoggingConfigurator configurator = new DotNetLoggingConfigurator(DotNetLogging);
        return InitializeLogging(configurator);
      }
      return false;
    }
		
    /// <summary>
    /// detailLevel is not used. For id 42, text 'Disk {0}' and args { "full" }, the logger receives
    /// '(42) Disk full'. Because that text is passed with no arguments, Warn logs it verbatim, so
    /// braces inside argument values are not parsed again.
    /// </summary>
    public void WarningMessage(string moduleName, Melbevia.Platform.Logging.LoggingLevel detailLevel, int messageId, string messageText, params object[] args)
    {
      if (m_LoggingInitialized)
      {
        ILogger logger = GetLogger(moduleName);
        if (logger != null)
        {
          logger.Warn(LoggingFactory.FormatLoggingMessage(messageId, messageText, args));
        }
      }
    }

    public void InfoMessage(string moduleName, Melbevia.Platform.Logging.LoggingLevel detailLevel, int messageId, string messageText, params object[] args)
    {
      if (m_LoggingInitialized)
      {
        ILogger logger = GetLogger(moduleName);
        if (logger != null)
        {
          logger.Info(LoggingFactory.FormatLoggingMessage(messageId, messageText, args));
        }
      }
    }

    public void ErrorMessage(string moduleName, Melbevia.Platform.Logging.LoggingLevel detailLevel, int messageId, string messageText, params object[] args)
    {
      if (m_LoggingInitialized)
      {
        ILogger logger = GetLogger(moduleName);
        if (logger != null)
        {
          logger.Error(LoggingFactory.FormatLoggingMessage(messageId, messageText, args));
        }
      }
    }

    public void DebugMessage(string moduleName, Melbevia.Platform.Logging.LoggingLevel detailLevel, int messageId, string messageText, params object[] args)
    {
      if (m_LoggingInitialized)
      {
        ILogger logger = GetLogger(moduleName);
        if (logger != null)
        {
          logger.Debug(LoggingFactory.FormatLoggingMessage(messageId, messageText, args));
        }
      }
    }
  }
}
