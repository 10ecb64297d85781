/*
 * Three event handler delegates for repository shutdown, configuration reset and configuration
 * change, each taking a sender and plain EventArgs.
 */
using System;
using log4net.Appender;
using log4net.Core;
using log4net.ObjectRenderer;
using log4net.Plugin;

namespace log4net.Repository {
    public delegate void LoggerRepositoryShutdownEventHandler(object sender, EventArgs e);

    public delegate void LoggerRepositoryConfigurationResetEventHandler(object sender, EventArgs e);

    public delegate void LoggerRepositoryConfigurationChangedEventHandler(object sender, EventArgs e);
}
