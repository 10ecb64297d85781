/*
 * Appender that can also take an array of logging events at once.
 */
namespace log4net.Appender {
    public interface IBulkAppender : IAppender {
        void DoAppend(Core.LoggingEvent[] loggingEvents);
    }
}
