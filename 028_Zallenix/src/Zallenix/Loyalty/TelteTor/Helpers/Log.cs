using TelteBex;

namespace Zallenix.Loyalty.TelteTor.Helpers
{
    /// <summary>
    /// All calls share one writer, created when the type initialises, under the name "MelbeVel".
    /// </summary>
    class Log
    {
        public static void Write(string message)
        {
            LogWriter.Write(message);
        }

        public static void Write(LogSeverityLevel level, string message)
        {
            LogWriter.Write(level, message);
        }
       
        public static ILogWriter GetWriter()
        {
            return LogWriter;
        }


        #region Private

        protected static ILogWriter LogWriter = DeboutWriter.ProvideLogWriter("MelbeVel", "DEBOUT.MelbeVel");

        #endregion
    }
}
