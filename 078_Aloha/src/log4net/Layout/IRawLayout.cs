/*
 * Formats an event into an object and is converted through RawLayoutConverter.
 */
using log4net.Core;
using log4net.Util.TypeConverters;

namespace log4net.Layout {
    [TypeConverterAttribute(typeof(RawLayoutConverter))]
    public interface IRawLayout {
        object Format(LoggingEvent loggingEvent);
    }
}
