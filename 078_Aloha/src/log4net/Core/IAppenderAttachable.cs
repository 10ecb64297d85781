/*
 * Holds appenders: adds one, lists them, finds one by name, and removes one by instance, one by
 * name, or all of them.
 */
using log4net.Appender;

namespace log4net.Core {
    public interface IAppenderAttachable {
        void AddAppender(IAppender appender);
        AppenderCollection Appenders { get; }
        IAppender GetAppender(string name);
        void RemoveAllAppenders();
        IAppender RemoveAppender(IAppender appender);
        IAppender RemoveAppender(string name);
    }
}
