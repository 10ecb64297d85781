/*
 * Handler signature for repository creation events, taking a sender and
 * LoggerRepositoryCreationEventArgs.
 */
using System;
using log4net.Repository;

namespace log4net.Core {
    public delegate void LoggerRepositoryCreationEventHandler(Object sender, LoggerRepositoryCreationEventArgs e);
}
