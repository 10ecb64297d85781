/*
 * Base for services: holds the log writer given at construction, readable only by subclasses.
 */
using TelteBex;

namespace AtgConnect.Services
{
    internal abstract class Service
    {
        protected ILogWriter LogWriter { get; private set; }

        public Service(ILogWriter logWriter)
        {
            LogWriter = logWriter;
        }
    }
}
