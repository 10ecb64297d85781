/*
 * Lets catch-all handlers keep going on ordinary errors while escalating out-of-memory and
 * already-critical failures.
 */
using System;

namespace Aloha.Platform
{
    public class ExceptionHandler
    {
        public static void RethrowIfCritical(Exception ex)
        {
            if (IsCritical(ex))
            {
                TraceLogger.SeriousError("Critical exception caught, re-throwing.");
                TraceLogger.Error("Critical exception: ", ex);
                throw new CriticalFailureException("Critical failure detected.", ex);
            }
        }

        public static bool IsCritical(Exception ex)
        {
            // Only these two types count; everything else returns false.
            return (ex is CriticalFailureException || ex is OutOfMemoryException);
        }
    }
}
