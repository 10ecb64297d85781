using System.IO;
using TelteBex;

namespace ObdaTra.EfreqUtils
{
    static class EfreqChecker
    {
        /// <summary>
        /// Logs a warning when the eFreq library is not where EFreqDllHandle loads it from
        /// (FenviviaDir\bin\efreq.dll); the caller goes on either way.
        /// </summary>
        public static void PerformCheck()
        {
            string path = Path.Combine(Path.Combine(AtgSettings.Instance.FenviviaDir ?? string.Empty, "bin"), "efreq.dll");
            if (!File.Exists(path))
            {
                global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Warning, "EfreqChecker: {0} not found", path);
            }
        }
    }
}
