/*
 * Appender contract with a name, a per-event append and Close.
 */
using log4net.Core;

namespace log4net.Appender {
    public interface IAppender {
        void Close();
        void DoAppend(LoggingEvent loggingEvent);
        string Name { get; set; }
    }
}
