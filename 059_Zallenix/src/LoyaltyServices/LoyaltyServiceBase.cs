using System;
using Zallenix.Loyalty.JALLAREL.WebService;
using DaltaDex;

namespace LoyaltyServices
{
    /// <summary>
    /// Base for loyalty services. Each request tries the online request processor first, falls back
    /// to the offline processor, and then turns any unaccepted status code into a
    /// ServiceResultException.
    /// </summary>
    internal abstract class LoyaltyServiceBase
    {
        private App.Providers.IProviderHub classFactory;

        /// <summary>
        /// Gets the class factory
        /// </summary>
        protected App.Providers.IProviderHub ClassFactory()
        {
            return classFactory;
        }

        /// <summary>
        /// Sets the class factory
        /// </summary>
        private void SetClassFactory(App.Providers.IProviderHub value)
        {
            classFactory = value;
        }

        private TelteBex.ILogWriter logWriter;

        /// <summary>
        /// Gets the log writer
        /// </summary>
        protected TelteBex.ILogWriter LogWriter()
        {
            return logWriter;
        }

        /// <summary>
        /// Sets the log writer
        /// </summary>
        private void SetLogWriter(TelteBex.ILogWriter value)
        {
            logWriter = value;
        }

        private bool offlineEnabled;

        protected bool IsOfflineEnabled()
        {
            return offlineEnabled;
        }

        private void SetOfflineEnabled(bool value)
        {
            offlineEnabled = value;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LoyaltyServiceBase"/> class with the specified parameters.
        /// </summary>
        /// <param name="classFactory">A reference to the class factory for the Loyalty client.</param>
        public LoyaltyServiceBase(App.Providers.IProviderHub classFactory, App.PosConfiguration.IPosConfiguration settings, TelteBex.ILogWriter logWriter)
        {
            if (classFactory == null)
            {
                throw new ArgumentNullException("classFactory");
            }
            if (logWriter == null)
            {
                throw new ArgumentNullException("logWriter");
            }
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }
            SetClassFactory(classFactory);
            SetLogWriter(logWriter);
            // Verbose logging of raw requests and replies (see LogDebug) is enabled only when
            // settings.HasOpenItem() returns true at construction.
            SetOfflineEnabled(logWriter != null && settings != null && settings.HasOpenItem());
        }

        /// <summary>
        /// Sends a payload to the JALLAREL server and processes the result.
        /// </summary>
        /// <typeparam name="TResult">The expected result type.</typeparam>
        /// <param name="payload">The payload to send</param>
        /// <param name="employeeId">The POS employee id the request is built for</param>
        /// <returns>The response from the server</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private TResult SendOnline<TResult>(Zallenix.Loyalty.JALLAREL.WebService.EMN8Request payload, int employeeId) where TResult : Zallenix.Loyalty.JALLAREL.WebService.EMN8Result, new()
        {
            TResult result;
            result = default(TResult);
            // The processor is fetched once and passed on, so the null check and the call use the
            // same instance.
            ILoyaltyRequestProcessor processor = ClassFactory().GetRequestProcessor();

            bool handled = TryHandleRequest(payload, employeeId, processor, ref result);

            // Returns a result only when parsing succeeded. Any other outcome returns null, which
            // makes SendRequest take the offline path.
            if (handled)
            {
                return result;
            }
            else if (result != null)
            {
                // A reply that came back but failed to parse is still logged with its status code
                // and description before falling back.
                LogWriter().Write(TelteBex.LogSeverityLevel.INFO, "SendRequestPayload falls back to offline transactions. ErrorCode: {0}, Message: {1}", new object[] { result.StatusCode, result.ResultDescription });
            }

            return default(TResult);
        }

        /// <summary>
        /// Checks whether a request can be sent to JALLAREL online.
        /// </summary>
        /// <param name="session">Optional. The current member session</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool CanSendOnline(Zallenix.Loyalty.JALLAREL.WebService.IMemberSession session)
        {
            // Online is tried only when there is no session or the session is online, and a
            // request processor is set. Once a session has switched offline, later calls with it
            // go straight offline.
            return (session == null || session.IsOnline) && ClassFactory().GetRequestProcessor() != null;
        }

        /// <summary>
        /// Sends a payload to the JALLAREL server and processes the result.
        /// </summary>
        /// <typeparam name="TResult">The expected result type.</typeparam>
        /// <param name="payload">The payload to send</param>
        /// <param name="employeeId">The POS employee id the request is built for</param>
        /// <param name="session">Optional. The current member session</param>
        /// <returns>The response from the server</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected TResult SendRequest<TResult>(Zallenix.Loyalty.JALLAREL.WebService.EMN8Request payload, int employeeId, Zallenix.Loyalty.JALLAREL.WebService.IMemberSession session) where TResult : Zallenix.Loyalty.JALLAREL.WebService.EMN8Result, new()
        {
            LogWriter().WriteFunctionStart(3, "SendRequestPayload", new object[] { payload, employeeId, session });

            TResult result;
            result = default(TResult);

            if (CanSendOnline(session))
            {
                result = SendOnline<TResult>(payload, employeeId);
            }

            // A null result covers both cases: online was skipped, or the online reply failed to
            // parse.
            if (result == null)
            {
                // The offline result must not be null, because ThrowOnFailure reads its
                // StatusCode.
                result = ClassFactory().GetOfflineProcessor().SendRequestPayload<TResult>(payload, employeeId, session);
                if (session != null)
                {
                    // After any fallback the session stays offline, so CanSendOnline rejects it
                    // from then on.
                    session.SwitchToOffline();
                }
            }

            // Online and offline results pass the same status check, so an offline reply with a
            // failing code also throws.
            ThrowOnFailure(result, session);

            return result;
        }

        /// <summary>
        /// Handles a request using the subclasses IRequestProcessor
        /// </summary>
        /// <typeparam name="TResult">The expected result type.</typeparam>
        /// <param name="payload">The payload to send</param>
        /// <param name="employeeId">The POS employee id the request is built for</param>
        /// <param name="processor">The request processor to use</param>
        /// <param name="result">The parsed response from the server</param>
        /// <returns>true if the response was parsed without error; otherwise, false.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool TryHandleRequest<TResult>(Zallenix.Loyalty.JALLAREL.WebService.EMN8Request payload, int employeeId, DaltaDex.ILoyaltyRequestProcessor processor, ref TResult result) where TResult : Zallenix.Loyalty.JALLAREL.WebService.EMN8Result, new()
        {
            bool handled = false;
            if (processor != null)
            {
                Zallenix.Loyalty.JALLAREL.WebService.ILoyaltyRequestBuilder builder = ClassFactory().GetRequestBuilder();

                string request = builder.BuildRequest(payload, employeeId);
                LogDebug(request);
                // The builder's provider name goes with the request, and only the reply's Message
                // text is parsed.
                string response = processor.HandleRequest(builder.ProviderName, request).Message;
                LogDebug(response);
                bool parseFailed;
                result = builder.ParseResult<TResult>(response, out parseFailed);
                // Success depends only on the parse flag. The result may be non-null even when
                // parsing failed.
                handled = !parseFailed;
            }

            return handled;
        }

        /// <summary>
        /// Does a status code check
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void ThrowOnFailure(Zallenix.Loyalty.JALLAREL.WebService.EMN8Result result, Zallenix.Loyalty.JALLAREL.WebService.IMemberSession session)
        {
            // 0 is success. 8392449 is the only other code that returns without throwing. Every
            // other code logs a warning and throws with the result attached.
            if (result.StatusCode == 0) { return; }
            int statusCode = result.StatusCode;
            switch (statusCode)
            {
                case 8392449: break;
                default:
                    LogWriter().Write(TelteBex.LogSeverityLevel.WARN, "Throwing error from {0} on {1}", new object[] { result, session });
                    throw new Errors.ServiceResultException(result);
            }
        }

        /// <summary>
        /// Utility method for logging a string using ILogWriter.Write with proper log severity.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void LogDebug(string message)
        {
            // Raw request and reply text is written at VERBOSE only when the offline-enabled flag
            // was set in the constructor.
            if (IsOfflineEnabled())
            {
                LogWriter().Write(TelteBex.LogSeverityLevel.VERBOSE, message);
            }
        }
    }
}
