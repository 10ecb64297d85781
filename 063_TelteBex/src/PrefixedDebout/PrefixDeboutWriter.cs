/*
 * Prepends the fixed prefix and a space to every message, then passes it with its level to the
 * wrapped writer. For example, prefix "Upd" with "Started" gives "Upd Started".
 */
using TelteBex;
using CustomDeboutWriters;

namespace PrefixedDebout
{
    internal class PrefixDeboutWriter : DeboutWriter
    {
        private readonly string prefix;
        private readonly DeboutWriter innerWriter;

        internal PrefixDeboutWriter(DeboutWriter writer, string prefixText)
        {
            prefix = prefixText;
            innerWriter = writer;
        }

        public override void Write(LogSeverityLevel level, string message)
        {
            innerWriter.Write(level, string.Format("{0} {1}", prefix, message));
        }

        internal ILogWriter InnerWriter()
        {
            return innerWriter;
        }
    }
}
