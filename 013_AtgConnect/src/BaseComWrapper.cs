using System;
using System.Runtime.InteropServices;
using System.Threading;
using Aloha.Automation.Integration;
using AtgConnect;
using AlohaFOHLib;
using TelteBex;
using SybeDorCommon;

namespace AtgConnect
{
    /// <summary>
    /// Wraps a COM object of type T and runs calls on it through a retry loop that repeats only
    /// while the POS reports busy.
    /// </summary>
    internal class BaseComWrapper<T> where T : class
    {
        private static ILogWriter Debout { get { return AlohaEntities.Debout; } }
        /// <summary>
        /// The only error code that makes a call retry; any other COM error is rethrown at once.
        /// </summary>
        protected const int E_POS_BUSY = unchecked((int)0xC004014E);

        protected T _comObject;

        protected IAutomationClient Automation { get { return AutomationClient.Instance; } }

        protected delegate TOut Function<out TOut>();
        protected delegate void VoidFunction();

        /// <summary>
        /// A negative value means unlimited tries: the retry loop only stops on success or on a
        /// non-busy error.
        /// </summary>
        protected int MAX_COM_TRIES = -1;
        /// <summary>
        /// Milliseconds to sleep between busy retries, as passed to Thread.Sleep.
        /// </summary>
        protected int TIME_BETWEEN_COM_TRIES = 200;

        protected BaseComWrapper(T comObject)
        {
            try
            {
                _comObject = comObject;
                if (AtgSettings.Instance.ContainsSettingKey("AtgConnect"))
                    // don't just throw this as an error because if there isn't a com system then I want
                    // to use the defaults.
                {
                    AtgSetting atgSetting = AtgSettings.Instance.GetSettingByKey("AtgConnect");
                    // The current default is passed as the fallback for each setting.
                    MAX_COM_TRIES = atgSetting.GetIntValue("ComRetryMaxCount", MAX_COM_TRIES);
                    TIME_BETWEEN_COM_TRIES = atgSetting.GetIntValue("ComRetryTimeout", TIME_BETWEEN_COM_TRIES);
                    Debout.Write("MAX_COM_TRIES == {0}, TIME_BETWEEN_COM_TRIES == {1}", MAX_COM_TRIES, TIME_BETWEEN_COM_TRIES);
                }
            }
            catch
                (Exception ex)
            {
                // Failures are only logged, so the wrapper is still built with whatever retry
                // values were set before the failure.
                Debout.WriteException("BaseComWrapper", ex);
            }
        }

        /// <summary>
        /// The cast with as yields null when the COM object does not implement U, so this returns
        /// false instead of throwing.
        /// </summary>
        public bool SupportsInterface<U>() where U : class
        {
            return (_comObject as U) != null;
        }

        public U GetInterface<U>() where U : class
        {
            return _comObject as U;
        }

        private bool RepeatDueToDelay(int errorCode)
        {
            bool result = false;

            if (errorCode == E_POS_BUSY)
            {
                result = true;
            }

            return result;
        }

        protected TOut ComPosRetryReturning<TOut>(string description, Function<TOut> function)
        {
            int tryCount = 1;
            try
            {
                // The shared lock is taken only when not on managed thread 1; calls made on thread
                // 1 run without it, and the finally block uses the same test so Enter and Exit
                // stay paired.
                if (Thread.CurrentThread.ManagedThreadId != 1)
                {
                    Monitor.Enter(Iface.LockObject);
                }

                // Throws before any try when Fenvivia is stopped; the finally block still releases
                // the lock.
                if (!AlohaEntities.IsFenviviaRunning)
                {
                    Debout.Write(LogSeverityLevel.Debug, "Aborting {0}, Fenvivia is stopped", description);
                    throw new InvalidOperationException(String.Format("Fenvivia is Stopped, cannot call {0}", description));
                }
                // With MAX_COM_TRIES set to 3, tries 1 to 3 run; after the third busy error
                // tryCount becomes 4 and the loop ends.
                while (MAX_COM_TRIES < 0 || tryCount <= MAX_COM_TRIES)
                {
                    Debout.Write(LogSeverityLevel.Debug1, "Calling function {0}, try {1}", description, tryCount);
                    try
                    {
                        return function.Invoke();
                    }
                    catch (COMException comEx)
                    {
                        // The busy code is checked both as ErrorCode and as the HRESULT taken from
                        // the exception.
                        if (RepeatDueToDelay(comEx.ErrorCode) || RepeatDueToDelay(TelteBex.COMErrorCodeClass.GetHResult(comEx)))
                        {
                            Thread.Sleep(TIME_BETWEEN_COM_TRIES);
                            tryCount++;
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
            }
            finally
            {
                if (Thread.CurrentThread.ManagedThreadId != 1)
                {
                    Monitor.Exit(Iface.LockObject);
                }
                // Logs the try count whenever more than one try was made.
                if (tryCount > 1)
                {
                    Debout.Write(LogSeverityLevel.Debug, "{0}: Had to try {1} times due to POS busy - {2}", description, tryCount, "succeeded");
                }
                Debout.Write(LogSeverityLevel.Debug1, "{0}: Call Complete", description);
            }

            // Reached only when every allowed try hit the busy error.
            throw new Exception(description + " ComPosRetryReturning Failure");
        }

        protected void ComPosRetryVoid(string description, VoidFunction function)
        {
            // Adapts a void call to the returning retry by wrapping it in a lambda that returns
            // null.
            ComPosRetryReturning<object>(description, () => { function.Invoke(); return null; });
        }
    }

    /// <summary>
    /// Implements IAlohaData by forwarding each call to the wrapped COM object through the busy
    /// retry.
    /// </summary>
    internal class AtgAlohaData : BaseComWrapper<IAlohaData>
        , IAlohaData
    {
        public AtgAlohaData(IAlohaData comObject) : base(comObject) { }

        public byte[] GetAllObjects(string queryString)
        {
            return ComPosRetryReturning("GetAllObjects", () => _comObject.GetAllObjects(queryString));
        }

        public byte[] GetObjectById(string queryString, int Id)
        {
            return ComPosRetryReturning("GetObjectById", () => _comObject.GetObjectById(queryString, Id));
        }
    }
}
