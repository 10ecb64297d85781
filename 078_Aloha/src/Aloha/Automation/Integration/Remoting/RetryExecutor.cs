/*
 * Runs a result-producing function up to four times, once per entry in the wait table, and returns
 * the first successful response. After a failed attempt it waits that entry's number of seconds
 * before trying again, so attempts are separated by 0, 1 and 3 seconds. A fourth failure still
 * waits 5 seconds before default(T) is returned. With retry false the first result is returned
 * whatever its outcome, which for ExecutionResult.Failure is default(T).
 */
using System;
using Aloha.Automation.Integration.Framework;
using Aloha.Automation.Integration.Reflection;
using log4net;

namespace Aloha.Automation.Integration.Remoting
{
    public class RetryExecutor
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(RetryExecutor));
        private readonly int[] m_TimeoutsInSeconds = new[] { 0, 1, 3, 5 };

        public int MaxNumberOfRetries
        {
            get { return m_TimeoutsInSeconds.Length; }
        }

        public T Execute<T>(Function<ExecutionResult<T>> predicate, bool retry, string description, params object[] parameters)
        {
            string due = string.Format(description, parameters);
            foreach (int waitTimeInSeconds in m_TimeoutsInSeconds)
            {
                Log.DebugFormat("Executing {0} with wait time {1}", due, waitTimeInSeconds);
                ExecutionResult<T> result = predicate();
                Log.DebugFormat("Finished executing {0} with result '{1}'", due, result);

                if (result.IsSuccess || !retry)
                {
                    if (waitTimeInSeconds > 0)
                    {
                        Log.InfoFormat("Retry was successful when {0}", due);
                    }
                    Log.DebugFormat("Returning result {0} from {1}", result.Response, due);
                    return result.Response;
                }
                TimeProvider.WaitFor(TimeSpan.FromSeconds(waitTimeInSeconds));
            }
            Log.WarnFormat("Result of {0} was a failure, so returning null", due);
            return default(T);
        }
    }
}
