using System;
using System.Threading;
using TelteBex;
using efreqWrapper;

namespace ObdaTra
{
    /// <summary>
    /// Singleton design - The only way to get a EFreqDllHandle instance is:
    ///   EFreqDllHandle efreqDllHandle = EFreqDllHandle.GetInstance();
    /// </summary>
    class EFreqDllHandle
    {
        private static IntPtr _DllHanlde;
        private static EFreqDllHandle _EFreqDllHandle;
        private        bool        _bHandleActive;
        /// <summary>
        /// Held in fields so the delegates handed to the native library stay reachable for the life
        /// of the singleton; a delegate passed only as a temporary could be collected by the
        /// garbage collector while native code still calls it.
        /// </summary>
        private readonly FQ_Notify                    UI_Notify;
        private readonly FQ_Log                       UI_Log;
        private readonly FQ_UpdateStoreConfiguration  UI_UpdateStoreConfiguration;
        
        /// <summary>
        /// Handler for storeconfiguration 
        /// </summary>
        public delegate void OnStoreConfigurationUpdated(EFreqDllHandle sender);
        
        /// <summary>
        /// Event to be fired when the store configuration has been updated
        /// </summary>
        private OnStoreConfigurationUpdated _onStoreConfigurationUpdated;
        
        /// <summary>
        /// Constructor
        /// </summary>
        private EFreqDllHandle()
        {
            // Runs before the library is loaded, so if this check throws, no instance is created.
            ZallenixServiceEx.AndroidCheck();

            UI_Notify                   = Notify;
            UI_Log                      = FqLog;
            UI_UpdateStoreConfiguration = FqUpdateStoreConfiguration;
            
            // Loads the library from the "bin" folder under the install folder. This runs once, on
            // the first GetInstance call.
            EFreqDLLWrapper.LoadDll(AtgSettings.Instance.FenviviaDir + @"\bin");            
        }


        /// <summary>
        ///  Gets the singleton instance of the service
        /// </summary>
        public static EFreqDllHandle GetInstance()
        {
            // The first call builds the instance and loads the library. Later calls return the
            // same object.
            if (_EFreqDllHandle == null)
            {
                _EFreqDllHandle = new EFreqDllHandle();
            }
            return _EFreqDllHandle;
        }

        /// <summary>
        /// Set the handle.  This is meant to only be called from within FQ_Notify
        /// </summary>
        public void SetHandle(IntPtr inHandle)
        {
            _DllHanlde = inHandle;
        }
        /// <summary>
        /// Get the handle.  Provided so that garbage doesn't have to be passed around
        /// </summary>
        public IntPtr GetHandle()
        {
            // When the handle is inactive this tries to start the library first. If loyalty is off
            // or the start throws, the returned value is whatever the handle field already holds,
            // which is IntPtr.Zero if it was never set.
            if (IsHandleActive()) return _DllHanlde;

            Start();
            return _DllHanlde;
        }

        /// <summary>
        /// Returns true if handle is active, false otherwise
        /// </summary>
        public bool IsHandleActive() { return _bHandleActive; }
        /// <summary>
        /// Sets the state of the Handle to the given value
        /// </summary>
        public void SetHandleActive(bool handleActive) { _bHandleActive = handleActive; }
        
        /// <summary>
        /// Start the eFreqDll.  This will start the dll and kick off the main function thread.
        /// </summary>
        private void Start()
        {
            // With loyalty disabled nothing starts and the handle stays inactive, so every
            // GetHandle call comes back here.
            if (!AppSetupUtil.GetInstance().UsesLoyalty()) return;

            if (!IsHandleActive())
            {
                try
                {
                    // The terminal name is the TERMSTR environment variable followed by the
                    // terminal number, e.g. "POS" and 3 give "POS3". If the variable is unset,
                    // only the number remains.
                    String termName = Environment.GetEnvironmentVariable("TERMSTR") + AtgSettings.Instance.TermNum;
                    // The install folder is passed with a trailing backslash.
                    String fenviviaDir  = AtgSettings.Instance.FenviviaDir + "\\";
                    global::ObdaTra.LoyaltyLog.Writer.Write("Calling EFreqDLLWrapper.FQ_StartEx with termName={0}, fenviviaDir={1}", termName, fenviviaDir);
                    _DllHanlde = EFreqDLLWrapper.FQ_StartEx((int)FqModuleTypeEnum.e_FqModuleNetConnect, 
                                                            UI_Log,
                                                            UI_Notify,
                                                            UI_UpdateStoreConfiguration,
                                                            termName,
                                                            fenviviaDir,
                                                            new IntPtr(1));
                    SetHandle(_DllHanlde);
                    // Set only after FQ_StartEx returns without throwing. A failed start leaves
                    // the handle inactive, so the next GetHandle tries again.
                    SetHandleActive(true);
                    // Blocks the calling thread for 5 seconds after a successful start, before
                    // GetHandle returns.
                    Thread.Sleep(5000);
                }
                catch (Exception ex)
                {
                    global::ObdaTra.LoyaltyLog.Writer.WriteException("eFreqDllHandle.Start", ex);
                }
            }
            else
            {
                global::ObdaTra.LoyaltyLog.Writer.Write("Start called but EFreqLoyalty already has an active " + "start handle");
            }
        }

        /// <summary>
        /// Stop the eFreqDll.  This will stop the dll and kill the main thread.   This is the graceful 
        /// way to kill the dll.  
        /// </summary>
        public void Stop()
        {
            try
            {
                if (IsHandleActive())
                {   
                    // The flag is cleared only if FQ_Stop does not throw. After a clean stop, the
                    // next GetHandle starts the library again.
                    EFreqDLLWrapper.FQ_Stop(_DllHanlde);
                    SetHandleActive(false);
                }
            }
            catch (Exception ex)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("eFreqDllHandle.Stop", ex);
            }
        }

        /// <summary>
        /// Callback function that will be called whenever we recieve data from the loyalty system
        /// </summary>
        /// <param name="garbage">Unused, required by the efreqWrapper signature</param>        
        public static void Notify(IntPtr garbage)
        {
            // Exceptions are logged here rather than passed back into the native caller.
            try
            {
                global::ObdaTra.LoyaltyLog.Writer.Write("Notify callback called.  Calling dispatch...");

                Dispatch();
            }
            catch (Exception ex)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("eFreqDllHandle.Notify", ex);
            }
        }

        /// <summary>
        /// Dispatch function.  Should be polled every 1,000 milliseconds or to initiate requests
        /// </summary>
        public static void Dispatch()
        {
            try
            {
                // Uses the static handle so the static callback can reach it. Before any start,
                // this is IntPtr.Zero.
                EFreqDLLWrapper.FQ_Dispatch(_DllHanlde);
            }
            catch (Exception ex)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("eFreqDllHandle.Dispatch", ex);
            }
        }

        /// <summary>
        /// Log Response from efreqWrapper
        /// </summary>        
        public void FqLog(IntPtr moduleParam, int errorCode, string errorMessage)
        {
            // Suppressed when configured, since it conflicts with the smart_fuel_sessions.log file's contents and names.
            if (AppSetupUtil.GetInstance().SuppressLog(AppSetupUtil.SuppressSections.efreqWrapper)) return;

            String logMessage;
            switch (errorCode)
            {
                case (int) FQ_ErrorCode.OkInfo:
                    logMessage = "[Efreq.dll] OkInfo: " + errorMessage;
                    break;
                case (int) FQ_ErrorCode.LogInfo:
                    logMessage = "[Efreq.dll] LogInfo: " + errorMessage;
                    break;
                // These three codes are reported as fatal. Any code not listed falls through to
                // the generic error text.
                case (int) FQ_ErrorCode.FatalOutdatedLib:
                case (int) FQ_ErrorCode.FatalWrongReceiptAppId:
                case (int) FQ_ErrorCode.FatalMultipleInit:
                    logMessage = "[Efreq.dll] Fatal " + errorCode + " - " + errorMessage;
                    break;
                default:
                    logMessage = "[Efreq.dll] Error " + errorCode + " - " + errorMessage;
                    break;
            }
            global::ObdaTra.LoyaltyLog.Writer.Write(logMessage);
        }

        /// <summary>
        /// Called when the store configuration is updated; notifies the subscribers.
        /// </summary>
        public void FqUpdateStoreConfiguration(IntPtr moduleParam, ref EFreqDLLWrapper.FQ_StoreConfiguration storeConfiguration)
        {
            global::ObdaTra.LoyaltyLog.Writer.Write("Update Store Configuration Called");
            try
            {
                // With no subscribers, the update is only logged.
                if (_onStoreConfigurationUpdated != null)
                {
                    // If one subscriber throws, the remaining handlers in the invocation list are
                    // skipped and the exception is logged below.
                    _onStoreConfigurationUpdated(this);
                }
            }
            catch (Exception ex)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("FqUpdateStoreConfiguration", ex);
            }
        }

        /// <summary>
        /// Event to be subscribed to when the store configuration has changed
        /// </summary>
        public event OnStoreConfigurationUpdated OnStoreConfigurationUpdatedHandler
        {
            add
            {
                _onStoreConfigurationUpdated += value;
            }
            remove
            {
                _onStoreConfigurationUpdated -= value;
            }
        }
    }
}
