/*
 * Formats an event onto a TextWriter and exposes the content type, header, footer and whether
 * exceptions are ignored.
 */
using System;
using System.IO;
using log4net.Core;

namespace log4net.Layout {
    public interface ILayout {
        void Format(TextWriter writer, LoggingEvent loggingEvent);
        String ContentType { get; }
        string Header { get; }
        string Footer { get; }
        bool IgnoresException { get; }
    }
}
