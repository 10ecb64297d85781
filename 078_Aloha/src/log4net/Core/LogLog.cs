/*
 * Delegate that builds an ILoggerWrapper around a given ILogger.
 */
namespace log4net.Core {
    public delegate ILoggerWrapper WrapperCreationHandler(ILogger logger);
}
