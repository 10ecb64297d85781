using System;
using System.Runtime.CompilerServices;
using TelteBex;
using efreqWrapper;
using EFreqDllLoading;

namespace EFreqLogCallbacks
{
    /// <summary>
    /// Static callbacks handed to the loyalty provider's library. Only WriteLog does any work.
    /// </summary>
    internal class EFreqCallbackLogger
    {
        public static ILogWriter sharedLogWriter;
        private static readonly EFreqDllLoader dllLoader;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WriteLog(IntPtr handle, int code, string message)
        {
            string logLine;
            // Code 0 logs the message as it is and 61440 marks it as info. Three codes are tagged
            // fatal, and any other code is logged as an error with its number.
            switch (code)
            {
                case 0: logLine = message; break;
                case 61440: logLine = "Info: " + message; break;
                case 61696:
                case 61952:
                case 62208:
                    logLine = "Fatal " + code + " - " + message;
                    break;
                default:
                    logLine = "Error " + code + " - " + message;
                    break;
            }
            // The field is public and may be set from outside. If it is still null at the first
            // message, a writer is created here and kept for later calls.
            if (sharedLogWriter == null)
            {
                sharedLogWriter = DeboutWriter.ProvideLogWriter("BraviRel", "DEBOUT.BraviRel");
                sharedLogWriter.Write(LogSeverityLevel.Start, "CallbackImp.FqLog is created...");
            }
            sharedLogWriter.Write(LogSeverityLevel.Debug, logLine);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ClearHandle(IntPtr handle)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ConfigureStore(IntPtr handle, ref EFreqDLLWrapper.FQ_StoreConfiguration storeConfiguration)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static EFreqCallbackLogger()
        {
            sharedLogWriter = null;
            dllLoader = EFreqDllLoader.GetInstance();
        }
    }
}
