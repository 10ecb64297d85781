/*
 * Named plugin that attaches to a repository and can be shut down.
 */
using System;
using log4net.Repository;

namespace log4net.Plugin {
    public interface IPlugin {
        String Name { get; }
        void Attach(ILoggerRepository repository);
        void Shutdown();
    }
}
