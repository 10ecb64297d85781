/*
 * Logs either a prebuilt event or a level, message and exception with a caller boundary type. It
 * also checks IsEnabledFor and exposes its repository.
 */
using System;
using log4net.Repository;

namespace log4net.Core {
    public interface ILogger {
        string Name { get; }
        void Log(System.Type callerStackBoundaryDeclaringType, Level level, Object message, Exception exception);
        void Log(LoggingEvent logEvent);
        bool IsEnabledFor(Level level);
        ILoggerRepository Repository { get; }
    }

}
