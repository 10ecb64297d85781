/*
 * Filters give each event Deny, Neutral or Accept and link into a chain through Next.
 */
using log4net.Core;

namespace log4net.Filter {
    public enum FilterDecision {
        Deny = -1,
        Neutral = 0,
        Accept = 1
    }

    public interface IFilter : IOptionHandler {
        FilterDecision Decide(LoggingEvent loggingEvent);
        IFilter Next { get; set; }
    }
}
