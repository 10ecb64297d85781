/*
 * Receives log and configuration callbacks from the eFreq wrapper as static methods that take a
 * handle. WriteLog tags the message according to its result code and sends it to one shared log
 * writer, creating that writer on the first call if none was assigned. ClearHandle and
 * ConfigureStore accept their calls and do nothing.
 */
using System;
using System.Runtime.CompilerServices;
using TelteBex;
using efreqWrapper;
using EFreqDllLoading;

namespace EFreqLogCallbacks
{
    internal class EFreqCallbackLogger
    {
        /// <summary>
        /// Public, so other code can assign a writer in advance. If it is still null at the first
        /// WriteLog, a writer for BraviRel is created and kept for later calls.
        /// </summary>
        public static ILogWriter sharedLogWriter;
        private static readonly EFreqDllLoader dllLoader;
        /// <summary>
        /// The handle is not read; the output depends only on code and message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WriteLog(IntPtr handle, int code, string message)
        {
            string logLine;
            // FQ_OK logs the message as it is and FQ_LOG_INFO marks it as info. Three codes are tagged
            // fatal, and any other code is logged as an error with its number.
            switch (code)
            {
                case (int)EFreqDLLWrapper.Error_Codes.FQ_OK: logLine = message; break;
                case (int)EFreqDLLWrapper.Error_Codes.FQ_LOG_INFO: logLine = "Info: " + message; break;
                case (int)EFreqDLLWrapper.Error_Codes.FQ_LOG_FATAL_DEFECT:
                case (int)EFreqDLLWrapper.Error_Codes.FQ_LOG_FATAL_DISK:
                case (int)EFreqDLLWrapper.Error_Codes.FQ_LOG_FATAL_OS:
                    logLine = "Fatal " + code + " - " + message;
                    break;
                default:
                    logLine = "Error " + code + " - " + message;
                    break;
            }
            if (sharedLogWriter == null)
            {
                sharedLogWriter = DeboutWriter.ProvideLogWriter("BraviRel", "DEBOUT.BraviRel");
                sharedLogWriter.Write(LogSeverityLevel.Start, "CallbackImp.FqLog is created...");
            }
            // Every line, fatal ones included, is written at Debug severity; the severity shows
            // only in the text prefix.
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
        /// <summary>
        /// Runs once before the type is first used, starting with no writer and keeping the
        /// instance returned by EFreqDllLoader.GetInstance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static EFreqCallbackLogger()
        {
            sharedLogWriter = null;
            dllLoader = EFreqDllLoader.GetInstance();
        }
    }
}
