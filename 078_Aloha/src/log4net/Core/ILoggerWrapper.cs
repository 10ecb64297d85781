/*
 * Contract for a wrapper that exposes the ILogger it wraps.
 */
namespace log4net.Core {
    public interface ILoggerWrapper {
        ILogger Logger { get; }
    }
}
