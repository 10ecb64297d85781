/*
 * Decides whether a logging event counts as a triggering event.
 */
namespace log4net.Core {
    public interface ITriggeringEventEvaluator {
        bool IsTriggeringEvent(LoggingEvent loggingEvent);
    }
}
