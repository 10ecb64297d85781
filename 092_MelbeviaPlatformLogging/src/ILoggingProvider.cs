/*
 * Contract for a pluggable logging back end. It is initialized from its own configuration or from
 * a supplied configurator, hands out loggers, and logs messages carrying a module name, detail
 * level and numeric id.
 */
namespace Melbevia.Platform.Logging
{
  /// <summary>
  /// Provides LoggingProvider contract
  /// </summary>
  public interface ILoggingProvider : Melbevia.Platform.Configuration.IConfigurable
  {
    bool InitializeLogging();
    bool InitializeLogging(Melbevia.Platform.Configuration.IConfigurator configurator);
    void Shutdown();

    void InfoMessage(string moduleName, LoggingLevel detailLevel, int messageId, string messageText, params object[] args);
    void WarningMessage(string moduleName, LoggingLevel detailLevel, int messageId, string messageText, params object[] args);
    void ErrorMessage(string moduleName, LoggingLevel detailLevel, int messageId, string messageText, params object[] args);
    void DebugMessage(string moduleName, LoggingLevel detailLevel, int messageId, string messageText, params object[] args);
    ILogger GetLogger(string moduleName);

  }
}
