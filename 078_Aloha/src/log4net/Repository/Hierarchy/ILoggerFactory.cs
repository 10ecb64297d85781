/*
 * Creates Logger instances by name and declares the handler for logger creation events.
 */
using System;
using log4net.Core;

namespace log4net.Repository.Hierarchy {
    public interface ILoggerFactory {
        Logger CreateLogger(String name);
    }

    public delegate void LoggerCreationEventHandler(Object sender, LoggerCreationEventArgs e);
}
