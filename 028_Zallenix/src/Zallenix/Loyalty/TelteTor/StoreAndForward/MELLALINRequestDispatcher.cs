/*
 * Sends a web service request through a remoting connection and retries while the remote endpoint
 * is unavailable. SendRequest first works out a total time budget and then loops. Each pass sets
 * the per-call timeout to the time left and calls ExecuteRequest when a remote is present. If no
 * remote is present, it sleeps for a growing delay and tries again. The loop throws
 * OfflineException once the request is marked stored or the next delay would pass the budget.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Zallenix.Loyalty.TelteTor.Helpers;
using TelteBex;
using AlroLix;
using FenbeRia;
using BraviNor;

namespace Zallenix.Loyalty.TelteTor.StoreAndForward
{
    public class MELLALINRequestDispatcher : AbstractRemotingDispatcher<WebServiceRequestWrapper, WebServiceResponse, IUP2MEWebServiceProcessor>
    {
        /// <summary>
        /// Delays between attempts; after the third miss the last value, 8000 ms, repeats.
        /// </summary>
        private static readonly int[] RetryDelaysMs = { 1000, 3000, 8000 };

        public MELLALINRequestDispatcher(RemotingConnection<IUP2MEWebServiceProcessor> remotingConnection, IStore<WebServiceRequestWrapper> store, ILogWriter debout, int? sleepPeriodMilisec = null) : base(remotingConnection, store, debout, sleepPeriodMilisec)
        {
            AuthorizationTimeout = 30 * 1000;
        }

        protected override WebServiceResponse SendRequest(WebServiceRequestWrapper request)
        {
            // RequestTimeout is in milliseconds and takes precedence over the call definition's
            // Timeout, which is in seconds.
            var requestTimeout = request.RequestTimeout != null ? TimeSpan.FromMilliseconds((double)request.RequestTimeout) : TimeSpan.FromSeconds(request.WebServiceCallDefinition.Timeout);

            // Try to resend request if request timeout is not reached yet.
            var retryCount = 0;

            var stopwatch = new Stopwatch();
            stopwatch.Start();
            try
            {
                while (true)
                {
                    // Set timeout for web service call regarding total request timeout.
                    request.WebServiceCallTimeoutMs = (int)Math.Max((requestTimeout - stopwatch.Elapsed).TotalMilliseconds, 1000);
                    var remote = m_RemotingConnection.Remote;
                    if (remote != null)
                    {
                        return remote.ExecuteRequest(request);
                    }

                    retryCount++;
                    var resendDelay = TimeSpan.FromMilliseconds(RetryDelaysMs[Math.Min(retryCount, RetryDelaysMs.Length) - 1]);
                    // With the default 1000, 3000, 8000 delays and a 10 s budget, the first two
                    // waits fit, and the third (4 s elapsed plus 8 s) ends the loop.
                    if (request.Stored || stopwatch.Elapsed + resendDelay >= requestTimeout)
                    {
                        // Request already sent to the store or no more time to retry.
                        break;
                    }

                    Log.Write(LogSeverityLevel.debug, $"BOH offline. Timeout period has not been reached. Re-sending request in {resendDelay.TotalSeconds} s.");
                    Thread.Sleep(resendDelay);
                }

                throw new OfflineException();
            }
            finally
            {
                stopwatch.Stop();
            }
        }
    }
}
