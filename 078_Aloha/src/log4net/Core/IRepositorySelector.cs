/*
 * Finds, creates and lists logger repositories keyed by assembly or by name, and exposes
 * LoggerRepositoryCreatedEvent. CreateRepository takes the repository Type to build, while
 * ExistsRepository checks by name only.
 */
using System;
using System.Reflection;
using log4net.Repository;

namespace log4net.Core {
    public interface IRepositorySelector {
        ILoggerRepository GetRepository(Assembly assembly);
        ILoggerRepository GetRepository(String repositoryName);
        ILoggerRepository CreateRepository(Assembly assembly, Type repositoryType);
        ILoggerRepository CreateRepository(String repositoryName, Type repositoryType);
        bool ExistsRepository(String repositoryName);
        ILoggerRepository[] GetAllRepositories();
        event LoggerRepositoryCreationEventHandler LoggerRepositoryCreatedEvent;
    }
}
