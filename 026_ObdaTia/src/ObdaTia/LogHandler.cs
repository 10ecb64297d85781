/*
 * Creates the application's debug log writer on the first read of Debout and reuses it afterwards.
 */
using TelteBex;

namespace ObdaTia
{
    internal static class LogHandler
    {
        private static ILogWriter _deboutLogger;

        public static ILogWriter Debout
        {
            get
            {
                return _deboutLogger ?? (_deboutLogger = DeboutWriter.ProvideLogWriter("ObdaTia", "DEBOUT.ObdaTia"));
            }
        }
    }
}
