namespace CallGuards
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Text;
    using TelteBex;
    using AtgConnect;
    using LoyaltyLookups;

    /// <summary>
    ///     Wrapper structure providing convenient Atg service calling methods with error checking.
    /// </summary>
    internal struct CallGuard
    {
        #region Fields

        /// <summary>
        /// Because this is a struct, a failure recorded on a copy does not mark the original; keep
        /// one variable and make every call through it.
        /// </summary>
        private ILogWriter logWriter;
        private bool isValid;
        private string locationName;
        private AtgResult lastResult;

        #endregion

        #region Properties

        /// <summary>
        ///     Gets a value indicating whether instance is valid.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsEnabled()
        {
            return isValid;
        }

        /// <summary>
        ///     Last error result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AtgResult GetLastResult()
        {
            return lastResult;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetLastResult(AtgResult result)
        {
            lastResult = result;
        }

        #endregion

        /// <summary>
        ///     Initializes a new instance of the <see cref="CallGuard" /> struct.
        /// </summary>
        /// <param name="locationName">The location name.</param>
        /// <param name="logWriter">The log writer.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CallGuard(string locationName, ILogWriter logWriter)
        {
            // The struct is cleared first so every field, including lastResult, is assigned before
            // the constructor sets the rest.
            this = default(CallGuard);
            this.logWriter = logWriter;
            this.locationName = locationName;
            isValid = true;
        }

        /// <summary>
        ///     Completely set instance of structure to any AtgResult.
        /// </summary>
        /// <param name="result">The result.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetResult(AtgResult result)
        {
            SetLastResult(result);
            isValid = false;
        }

        /// <summary>
        ///     Reset instance of structure to VALID.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CallGuard Reset()
        {
            // Clears the last result and returns a copy of the reset guard.
            SetLastResult(null);
            isValid = true;
            return this;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckResult(AtgResult atgResult, string name, params object[] arg)
        {
            // While feature flag 252 is set, results are not checked at all: failures are neither
            // logged nor recorded, and the guard stays valid.
            if (global::FeatureFlags.FeatureFlags.IsEnabled(252))
            {
                return;
            }
            if (AtgResult.Failed(atgResult))
            {
                // The capacity is only a starting size; the builder grows if the arguments are
                // long.
                var stringBuilder = new StringBuilder(name.Length + 64);
                stringBuilder.Append(name);
                stringBuilder.Append('(');
                if (arg != null && arg.Length > 0)
                {
                    stringBuilder.Append(arg[0]);
                    for (var i = 1; i < arg.Length; i++)
                    {
                        stringBuilder.Append(',');
                        stringBuilder.Append(arg[i]);
                    }
                }
                stringBuilder.Append(')');
                // Example: name "Load", arguments 1 and 2, location "Main" gives "Load(1,2) failed
                // in Main. Error = <code>; Message = <message>".
                stringBuilder.Append(" failed in ").Append(locationName);
                stringBuilder.Append(". Error = ").Append(atgResult.Code);
                stringBuilder.Append("; Message = ").Append(atgResult.UserMessage);
                logWriter.Write(LogSeverityLevel.Error, stringBuilder.ToString());
                // After the first failure isValid is false, so every later call through this guard
                // is skipped until Reset.
                SetResult(atgResult);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckDelegateResult(Delegate method, AtgResult result, params object[] arg)
        {
            // The logged name is the target method's name, not the delegate type's.
            CheckResult(result, method.Method.Name, arg);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckNotNull(object returnValue, string methodName, int argument)
        {
            // Only the first null is logged; once the guard is invalid, no more checks run.
            if (isValid && returnValue == null)
            {
                const string message = "Return value is null";
                logWriter.Write(LogSeverityLevel.Error, "{0}({1}) returned null {2}.", methodName, argument, locationName);
                // A null return is recorded as code -1, with the same text as both messages.
                SetResult(new AtgResult(-1, message, message, false));
            }
        }
        
        /// <summary>
        ///     Call a method and register error record in <see cref="logWriter" />.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Run<T1>(App.SingleCallbacks.ResultFunc1<T1> method, T1 param)
        {
            if (isValid)
            {
                CheckDelegateResult(method, method(param), param);
            }
        }
        
        /// <summary>
        ///     Call a method and register error record in <see cref="logWriter" />.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TOut RunWithOut<T1, TOut>(App.OutSelectors.OutResultFunc2<T1, TOut> method, T1 param, out TOut result)
        {
            if (isValid)
            {
                CheckDelegateResult(method, method(param, out result), param);
                return result;
            }
            // When the call is skipped, the out value and the return value are both default, so
            // only IsEnabled tells a skip from a default result.
            result = default(TOut);
            return default(TOut);
        }

        /// <summary>
        ///     Call a method and register error record in <see cref="logWriter" />.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TOut RunWithOut2<T1, T2, TOut>(App.OutResultFunctions.OutResultFunc<T1, T2, TOut> method, T1 param1, T2 param2, out TOut result)
        {
            if (isValid)
            {
                CheckDelegateResult(method, method(param1, param2, out result), param1, param2);
                return result;
            }
            result = default(TOut);
            return default(TOut);
        }

        /// <summary>
        ///     Call a method and register error record in <see cref="logWriter" />.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TOut RunWithOut3<T1, T2, T3, TOut>(App.OutFunctions.ResultFunc3Out<T1, T2, T3, TOut> method, T1 param1, T2 param2,
            T3 param3, out TOut result)
        {
            if (isValid)
            {
                CheckDelegateResult(method, method(param1, param2, param3, out result), param1, param2, param3);
                return result;
            }
            result = default(TOut);
            return default(TOut);
        }

        /// <summary>
        ///     Call a method and register error record in <see cref="logWriter" />.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RunWithFour<T1, T2, T3, T4>(App.ResultFunctions.ResultFunc4<T1, T2, T3, T4> method, T1 param1, T2 param2, T3 param3, T4 param4)
        {
            if (isValid)
            {
                CheckDelegateResult(method, method(param1, param2, param3, param4), param1, param2, param3, param4);
            }
        }
        
        /// <summary>
        ///     Call a method and register error record in <see cref="logWriter" />.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TInOut1 RunWithRef<TInOut1, T2>(App.RefResults.RefResultHandler<TInOut1, T2> method, ref TInOut1 param1, T2 param2)
        {
            if (isValid)
            {
                CheckDelegateResult(method, method(ref param1, param2), param1, param2);
            }
            // param1 is returned whether or not the call ran; when it is skipped, the caller's
            // value comes back unchanged.
            return param1;
        }

        /// <summary>
        ///     Call a method and register error record in <see cref="logWriter" />.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TOut Fetch<TOut>(App.Selectors.KeySelector<int, TOut> method, int param)
        {
            if (isValid)
            {
                // Fetch checks no AtgResult; only a null return marks failure, and a value-type
                // TOut is never null once boxed, so it can never fail.
                var returnValue = method(param);
                CheckNotNull(returnValue, method.Method.Name, param);
                return returnValue;
            }
            return default(TOut);
        }

        /// <summary>
        ///     Call a method and register error record in <see cref="logWriter" />.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RunSupplier(Checkout.Delegates.ResultSupplier method)
        {
            if (isValid)
            {
                // With no arguments, a failure is logged as "Name()".
                CheckDelegateResult(method, method());
            }
        }
    }
}
