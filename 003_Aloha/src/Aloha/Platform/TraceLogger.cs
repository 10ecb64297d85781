/*
 * Buffers formatted log lines in a shared static queue and appends them in batches to a file,
 * filtering each message against a per-switch minimum level. Callers use either the static
 * methods, which go through a switchless Instance, or per-module loggers from GetNewLogger. Every
 * path ends in the single-message LogMessage, which filters, builds the line, applies the *Once
 * counters, enqueues it and raises MessageLogged. The first queued message arms a one-shot timer
 * that runs LogThread after LogDelay ms; LogThread drains the queue and writes under a file lock,
 * falling back to a failover file on error. Initialize must run first or messages are dropped, and
 * Shutdown prints repeat statistics and flushes synchronously.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Globalization;
using JetBrains.Annotations;

namespace Aloha.Platform
{
    /// <summary>
    /// Provides logging services that respect the DebugSwitch specified
    /// </summary>
    public class TraceLogger : ILogger
    {
        /// <summary>
        /// Initializes the trace logger to write to the specified log file.
        /// </summary>
        /// <param name="logFilename">The desired log filename.  Use null for none.</param>
        /// <param name="failoverLogFilename">A filename to write messages to in the event that logging to <paramref name="logFilename" /> fails.  Use null for none. The exception message and the pending messages will be written to this file.</param>
        /// <remarks>This is typically called at application initialization.  Debug log messages written before calling this method will be lost.</remarks>
        public static void Initialize(string logFilename, string failoverLogFilename) {
            // File names are read by LogThread at write time, so lines already queued go to
            // whichever file is current when the batch is written. Clearing the rules makes the
            // next lookup read the command line and environment again.
            LogFilename = logFilename;
            FailoverLogFilename = failoverLogFilename;
            IsInitialized = true;
            LogDelay = 250;  // milliseconds
            ClearAllMessageLevelRules();
        }

		/// <summary>
		/// 	<para>Initializes the logger with the specified parameters and the following filename: {folder}\Debout.{yyyyMMdd}.{appName}.txt</para>
		/// 	<para>{folder} and {appName} should be replaced by the appropriate arguments.</para>
		/// 	<para>The combined file name is used to initialize the trace logger's LogFilename</para>
		/// </summary>
		/// <param name="folder">The folder in which the log files should be kept.</param>
		/// <param name="appName">The application name.</param>
		public static void InitializeEx(string folder, string appName) {
		    // Passing 0 selects the file name without a terminal suffix.
		    InitializeEx(folder, appName, 0);
		}

        /// <summary>
        /// <para>Initializes the logger with the specified parameters and the following filename: Debout.{yyyyMMdd}.{appName}.txt, or Debout.{yyyyMMdd}.{appName}.{terminalNumber}.txt when a terminal number is given</para>
        /// <para>{folder} and {appName} should be replaced by the appropriate arguments.</para>
        /// <para>The combined file name is used to initialize the trace logger's LogFilename</para>
        /// </summary>
        /// <param name="folder">The folder in which the log files should be kept.</param>
        /// <param name="appName">The application name.</param>
        /// <param name="terminalNumber">The terminal number, or 0 for none.</param>
        public static void InitializeEx(string folder, string appName, int terminalNumber)
        {
            // A null folder still marks the logger initialized, but with no file name LogThread
            // drains and discards the queued lines; MessageLogged subscribers still receive every
            // message.
            if (folder == null)
            {
                Initialize(null, null);
                return;
            }
		    // The date is taken from the clock only here, so a long-running process keeps writing
		    // to the file for the day it was initialized until Initialize runs again. Example:
		    // appName App gives Debout.{yyyyMMdd}.App.txt inside folder.
		    string fileName = String.Format("Debout.{0:D4}{1:D2}{2:D2}.{3}.txt", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, appName);
            if (terminalNumber != 0 )
            {
                // D2 pads the terminal number to at least two digits: terminal 3 gives
                // Debout.{yyyyMMdd}.App.03.txt, while 123 stays 123.
                fileName = String.Format("Debout.{0:D4}{1:D2}{2:D2}.{3}.{4:D2}.txt", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, appName, terminalNumber);
            }
            var filePath = Path.Combine(folder, fileName);
            // No failover file is set on this path, so a failed write only reaches
            // RethrowIfCritical and the batch is lost.
            Initialize(filePath, null);
		}

        public static void Shutdown() {
            // Only messages logged with a nonzero maxCount (the *Once family) have counters, so
            // the statistics list just those. Each line shows how many times the text was
            // attempted, suppressed repeats included: three InfoOnce calls with the same text
            // print 00003 followed by the text.
            lock (Counters) {
                if (Counters.Count > 0) {
                    // These lines go through the switchless Instance and are queued like any other
                    // message, so the flush below writes them together with whatever was pending.
                    Instance.Info("-------------Debug Message Statistics---------------");
                    foreach (TraceLoggerCounter counter in Counters.Values) {
                        Instance.Info("{0:D5}: {1}", counter.Count, counter.Text);
                    }
                }
            }
            // With the delay at zero, any message logged after shutdown arms the timer to fire
            // immediately instead of waiting 250 ms.
            LogDelay = 0;
            Flush();
        }

        [Obsolete( "Please use Shutdown (if you are shutting down) or Flush (if you just want to flush) instead of this obsolete method." )]
        public static void FlushLogsForExit()
        {
            /* no-op to make refactoring a bit easier */
        }

        /// <summary>
        /// Immediately write all queued messages to the log.
        /// </summary>
        public static void Flush() {
            // Runs the drain-and-write step synchronously on the caller's thread. It also disarms
            // the timer, so a callback that runs afterwards finds the queue empty and writes
            // nothing.
            LogThread(null);
        }

        #region ILogger Instance Interface

        /// <summary>
        /// Instances hold only a module name and a switch; the queue, counters, level cache and
        /// file settings are static and shared by every instance.
        /// </summary>
        private TraceLogger(string moduleName, string debugSwitch) 
        {
            ModuleName = moduleName;
            DebugSwitch = debugSwitch;
        }

        /// <summary>
        /// Creates a new logger instance using the module name as the debug switch
        /// </summary>
        /// <param name="moduleName">The module name</param>
        /// <returns></returns>
        public static ILogger GetNewLogger(string moduleName) 
        {
            // With the module name as switch, the level comes from the /moduleName command-line
            // option or the moduleName environment variable.
            return GetNewLogger(moduleName, moduleName);
        }

        /// <summary>
        /// Creates a new logger instance using the specified debug switch
        /// </summary>
        /// <param name="moduleName">The module name</param>
        /// <param name="debugSwitch">The name of the debug switch to be used with this instance</param>
        /// <returns></returns>
        public static ILogger GetNewLogger(string moduleName,  string debugSwitch) 
        {
            return new TraceLogger(moduleName, debugSwitch);
        }

        /// <summary>
        /// This takes a debug switch and returns true if it is enabled.
        /// Order of precedence:
        ///   1) Command line switch
        ///   2) Environment variable
        /// </summary>
        public static bool IsDebugSwitchOn(string debugSwitch)
        {
            // The level is resolved and cached on first use, so later changes to the command line
            // or environment are not seen until ClearAllMessageLevelRules or Initialize clears the
            // cache.
            return GetMinimumLogLevel(debugSwitch) <= LogLevel.Debug;
        }

        public static bool IsLogLevelOn(string debugSwitch, LogLevel level)
        {
            // A message passes when its level is at or above the switch's minimum, compared by the
            // numeric order of the LogLevel members.
            return level >= GetMinimumLogLevel(debugSwitch);
        }

        public static void SetMinimumLogLevel(string debugSwitch, LogLevel level)
        {
            // Null or empty switches are ignored because GetMinimumLogLevel never consults the
            // cache for them. An explicit level overrides the command line and environment until
            // the cache is cleared.
            if (!String.IsNullOrEmpty(debugSwitch)) {
                lock (MinimumLogLevelsByDebugSwitch) {
                    MinimumLogLevelsByDebugSwitch[debugSwitch] = level;
                }
            }
        }

        /// <summary>
        /// Resolves the minimum level from, in order, the cache, the /switch command-line option,
        /// the environment variable of the same name, and finally Info. Whatever is found is
        /// cached, so each switch costs one command-line and environment lookup until the cache is
        /// cleared.
        /// </summary>
        public static LogLevel GetMinimumLogLevel(string debugSwitch) {
            // A missing switch yields All; this is how the switchless Instance behind the static
            // methods is resolved.
            if (String.IsNullOrEmpty(debugSwitch)) {
                return LogLevel.All;
            }
            LogLevel minLevel;
            // The lock is released between this lookup and the store below, so two threads may
            // resolve the same switch at once; the later store wins.
            lock (MinimumLogLevelsByDebugSwitch) {
                if (MinimumLogLevelsByDebugSwitch.TryGetValue(debugSwitch, out minLevel)) {
                    return minLevel;
                }
            }
            minLevel = LogLevel.Info;
            string commandLineDebug = "/" + debugSwitch;
            // When the option is present the environment variable is not read, even if the option
            // has no parameter, in which case the level becomes All.
            if (CommandLine.Find(commandLineDebug)) {
                minLevel = GetLogLevelFromUserString(CommandLine.GetParameter(commandLineDebug));
            } else {
                string environmentValue = FenvivanEnvironment.GetEnvironmentVariable(debugSwitch);
                if (environmentValue != null) {
                    minLevel = GetLogLevelFromUserString(environmentValue);
                }
            }
            lock (MinimumLogLevelsByDebugSwitch) {
                MinimumLogLevelsByDebugSwitch[debugSwitch] = minLevel;
            }
            return minLevel;
        }

        private static LogLevel GetLogLevelFromUserString(string userValue) {
            // Both an empty value and any unrecognized word map to All, so a switch set to, for
            // example, yes or 1 enables every level; only off and false silence it. Matching
            // ignores case.
            if (String.IsNullOrEmpty(userValue)) {
                return LogLevel.All;
            }
            switch (userValue.ToLower()) {
                case "off":
                case "false":
                    return LogLevel.Off;
                case "debug":
                    return LogLevel.Debug;
                case "info":
                    return LogLevel.Info;
                case "warning":
                    return LogLevel.Warning;
                case "error":
                    return LogLevel.Error;
                // The user word for SeriousError is critical, which matches the CRITICAL label
                // written into log lines.
                case "critical":
                    return LogLevel.SeriousError;
                default:
                    return LogLevel.All;
            }
        }

        public static void ClearAllMessageLevelRules() {
            lock (MinimumLogLevelsByDebugSwitch) {
                // Levels set through SetMinimumLogLevel are discarded along with the cached ones.
                MinimumLogLevelsByDebugSwitch.Clear();
            }
        }

        LogLevel ILogger.GetMinimumLogLevel() {
            // The explicit interface members bind this instance's DebugSwitch, and in the
            // LogMessage overloads its ModuleName, to the static logic.
            return GetMinimumLogLevel(DebugSwitch);
        }

        bool ILogger.IsLogLevelOn(LogLevel level)
        {
            return IsLogLevelOn(DebugSwitch, level);
        }

        [StringFormatMethod("format")]
        void ILogger.Debug(string format, params object[] args) {
            // maxCount 0 means no repeat limit and no counter is kept.
            LogMessage(0, LogLevel.Debug, format, args);
        }

        void ILogger.Debug(string infoMessage) {
            LogMessage(0, LogLevel.Debug, infoMessage);
        }

        void ILogger.Debug(string format, object arg1) {
            LogMessage(0, LogLevel.Debug, format, arg1);
        }

        void ILogger.Debug(string format, object arg1, object arg2) {
            LogMessage(0, LogLevel.Debug, format, arg1, arg2);
        }

        void ILogger.Debug(string format, object arg1, object arg2, object arg3) {
            LogMessage(0, LogLevel.Debug, format, arg1, arg2, arg3);
        }

        [StringFormatMethod("format")]
        void ILogger.DebugOnce(string format, params object[] args) {
            // maxCount 1 lets the first occurrence of a formatted text through and suppresses each
            // later identical text, while still counting it for the Shutdown statistics. Counting
            // is per formatted result, so the same format with different arguments logs each
            // distinct result once.
            LogMessage(1, LogLevel.Debug, format, args);
        }

        void ILogger.DebugOnce(string infoMessage) {
            LogMessage(1, LogLevel.Debug, infoMessage);
        }

        void ILogger.DebugOnce(string format, object arg1) {
            LogMessage(1, LogLevel.Debug, format, arg1);
        }

        void ILogger.DebugOnce(string format, object arg1, object arg2) {
            LogMessage(1, LogLevel.Debug, format, arg1, arg2);
        }

        void ILogger.DebugOnce(string format, object arg1, object arg2, object arg3) {
            LogMessage(1, LogLevel.Debug, format, arg1, arg2, arg3);
        }

        [StringFormatMethod("format")]
        void ILogger.Info(string format, params object[] args) {
            LogMessage(0, LogLevel.Info, format, args);
        }

        void ILogger.Info(string infoMessage) {
            LogMessage(0, LogLevel.Info, infoMessage);
        }

        void ILogger.Info(string format, object arg1)
        {
            LogMessage(0, LogLevel.Info, format, arg1);
        }

        void ILogger.Info(string format, object arg1, object arg2)
        {
            LogMessage(0, LogLevel.Info, format, arg1, arg2);
        }

        void ILogger.Info(string format, object arg1, object arg2, object arg3)
        {
            LogMessage(0, LogLevel.Info, format, arg1, arg2, arg3);
        }

        [StringFormatMethod("format")]
        void ILogger.InfoOnce(string format, params object[] args) {
            LogMessage(1, LogLevel.Info, format, args);
        }

        void ILogger.InfoOnce(string infoMessage) {
            LogMessage(1, LogLevel.Info, infoMessage);
        }

        void ILogger.InfoOnce(string format, object arg1)
        {
            LogMessage(1, LogLevel.Info, format, arg1);
        }

        void ILogger.InfoOnce(string format, object arg1, object arg2)
        {
            LogMessage(1, LogLevel.Info, format, arg1, arg2);
        }

        void ILogger.InfoOnce(string format, object arg1, object arg2, object arg3)
        {
            LogMessage(1, LogLevel.Info, format, arg1, arg2, arg3);
        }

        [StringFormatMethod("format")]
        void ILogger.Warning(string format, params object[] args) {
            LogMessage(0, LogLevel.Warning, format, args);
        }

        void ILogger.Warning(string warningMessage) {
            LogMessage(0, LogLevel.Warning, warningMessage);
        }

        void ILogger.Warning(string format, object arg1) {
            LogMessage(0, LogLevel.Warning, format, arg1);
        }

        void ILogger.Warning(string format, object arg1, object arg2) {
            LogMessage(0, LogLevel.Warning, format, arg1, arg2);
        }

        void ILogger.Warning(string format, object arg1, object arg2, object arg3) {
            LogMessage(0, LogLevel.Warning, format, arg1, arg2, arg3);
        }

        [StringFormatMethod("format")]
        void ILogger.WarningOnce(string format, params object[] args) {
            LogMessage(1, LogLevel.Warning, format, args);
        }

        void ILogger.WarningOnce(string warningMessage) {
            LogMessage(1, LogLevel.Warning, warningMessage);
        }

        void ILogger.WarningOnce(string format, object arg1) {
            LogMessage(1, LogLevel.Warning, format, arg1);
        }

        void ILogger.WarningOnce(string format, object arg1, object arg2) {
            LogMessage(1, LogLevel.Warning, format, arg1, arg2);
        }

        void ILogger.WarningOnce(string format, object arg1, object arg2, object arg3) {
            LogMessage(1, LogLevel.Warning, format, arg1, arg2, arg3);
        }

        [StringFormatMethod("format")]
        void ILogger.Error(string format, params object[] args) {
            LogMessage(0, LogLevel.Error, format, args);
        }

        void ILogger.Error(string warningMessage) {
            LogMessage(0, LogLevel.Error, warningMessage);
        }

        void ILogger.Error(string format, object arg1) {
            LogMessage(0, LogLevel.Error, format, arg1);
        }

        void ILogger.Error(string format, object arg1, object arg2) {
            LogMessage(0, LogLevel.Error, format, arg1, arg2);
        }

        void ILogger.Error(string format, object arg1, object arg2, object arg3) {
            LogMessage(0, LogLevel.Error, format, arg1, arg2, arg3);
        }

        [StringFormatMethod("format")]
        void ILogger.ErrorOnce(string format, params object[] args) {
            LogMessage(1, LogLevel.Error, format, args);
        }

        void ILogger.ErrorOnce(string warningMessage) {
            LogMessage(1, LogLevel.Error, warningMessage);
        }

        void ILogger.ErrorOnce(string format, object arg1) {
            LogMessage(1, LogLevel.Error, format, arg1);
        }

        void ILogger.ErrorOnce(string format, object arg1, object arg2) {
            LogMessage(1, LogLevel.Error, format, arg1, arg2);
        }

        void ILogger.ErrorOnce(string format, object arg1, object arg2, object arg3) {
            LogMessage(1, LogLevel.Error, format, arg1, arg2, arg3);
        }

        void ILogger.Error(Exception ex) {
            // An empty prefix makes the first line start with Exception.
            LogException(String.Empty, ex);
        }

        void ILogger.Error(string prefix, Exception ex) {
            LogException(prefix, ex);
        }

        [StringFormatMethod("format")]
        void ILogger.SeriousError(string format, params object[] args) {
            LogMessage(0, LogLevel.SeriousError, format, args);
        }

        protected void LogException(string prefix, Exception ex) {
            // When present, the stack trace follows on new lines inside the same quoted field, so
            // one entry can span several lines of the file. The prefix is joined into the format
            // string itself and is parsed together with the placeholders.
            LogMessage(0, LogLevel.Error, prefix + "Exception '{0}'{1}", ex.Message, ex.StackTrace != null ? Environment.NewLine + ex.StackTrace : "");
            // Each Win32Exception code is written twice, as eight hex digits and in decimal, by
            // reusing placeholders {0} and {1}; a native code of 5 appears as 0x00000005 (5).
            if (ex is System.ComponentModel.Win32Exception) {
                System.ComponentModel.Win32Exception winEx = ex as System.ComponentModel.Win32Exception;
                LogMessage(0, LogLevel.Error, "ErrorCode: 0x{0:X8} ({0})  NativeErrorCode: 0x{1:X8} ({1})", winEx.ErrorCode, winEx.NativeErrorCode);
            }
            if (ex.InnerException != null) {
                // Each nested level replaces the prefix rather than adding to it, so an exception
                // two levels deep also starts with Inner Exception, not Inner Inner. The chain is
                // logged outermost first.
                LogException("Inner ", ex.InnerException);
            }
        }

        [StringFormatMethod("format")]
        protected void LogMessage(int maxCount, LogLevel level, string format, params object[] args) {
            // These overloads add this logger's ModuleName and DebugSwitch and hand off to the
            // static overloads, which format first and then call the single-message LogMessage.
            LogMessage(ModuleName, DebugSwitch, maxCount, level, format, args);
        }

        [StringFormatMethod("format")]
        protected void LogMessage(int maxCount, LogLevel level, string theMessage) {
            LogMessage(ModuleName, DebugSwitch, maxCount, level, theMessage);
        }

        [StringFormatMethod("format")]
        protected void LogMessage(int maxCount, LogLevel level, string format, object arg1) {
            LogMessage(ModuleName, DebugSwitch, maxCount, level, format, arg1);
        }

        [StringFormatMethod("format")]
        protected void LogMessage(int maxCount, LogLevel level, string format, object arg1, object arg2) {
            LogMessage(ModuleName, DebugSwitch, maxCount, level, format, arg1, arg2);
        }

        [StringFormatMethod("format")]
        protected void LogMessage(int maxCount, LogLevel level, string format, object arg1, object arg2, object arg3) {
            LogMessage(ModuleName, DebugSwitch, maxCount, level, format, arg1, arg2, arg3);
        }

        #endregion

        #region Static interface

        [StringFormatMethod("format")]
        public static void Debug(string format, params object[] args) {
            // Static methods forward through Instance, whose module and switch are null, so their
            // lines have an empty module field and are checked only against the All level of a
            // missing switch.
            Instance.Debug(format, args);
        }
        
        [StringFormatMethod("format")]
        public static void Debug(string infoMessage) {
            Instance.Debug(infoMessage);
        }

        [StringFormatMethod("format")]
        public static void Debug(string format, object arg1) {
            Instance.Debug(format, arg1);
        }

        [StringFormatMethod("format")]
        public static void Debug(string format, object arg1, object arg2) {
            Instance.Debug(format, arg1, arg2);
        }

        [StringFormatMethod("format")]
        public static void Debug(string format, object arg1, object arg2, object arg3) {
            Instance.Debug(format, arg1, arg2, arg3);
        }

        [StringFormatMethod("format")]
        public static void DebugOnce(string format, params object[] args) {
            Instance.DebugOnce(format, args);
        }

        [StringFormatMethod("format")]
        public static void DebugOnce(string infoMessage) {
            Instance.DebugOnce(infoMessage);
        }

        [StringFormatMethod("format")]
        public static void DebugOnce(string format, object arg1) {
            Instance.DebugOnce(format, arg1);
        }

        [StringFormatMethod("format")]
        public static void DebugOnce(string format, object arg1, object arg2) {
            Instance.DebugOnce(format, arg1, arg2);
        }

        [StringFormatMethod("format")]
        public static void DebugOnce(string format, object arg1, object arg2, object arg3) {
            Instance.DebugOnce(format, arg1, arg2, arg3);
        }

        [StringFormatMethod("format")]
        public static void Info(string format, params object[] args) {
            Instance.Info(format, args);
        }

        [StringFormatMethod("format")]
        public static void Info(string infoMessage) {
            Instance.Info(infoMessage);
        }

        [StringFormatMethod("format")]
        public static void Info(string format, object arg1) {
            Instance.Info(format, arg1);
        }

        [StringFormatMethod("format")]
        public static void Info(string format, object arg1, object arg2) {
            Instance.Info(format, arg1, arg2);
        }

        [StringFormatMethod("format")]
        public static void Info(string format, object arg1, object arg2, object arg3) {
            Instance.Info(format, arg1, arg2, arg3);
        }

        [StringFormatMethod("format")]
        public static void InfoOnce(string format, params object[] args) {
            Instance.InfoOnce(format, args);
        }

        [StringFormatMethod("format")]
        public static void InfoOnce(string infoMessage) {
            Instance.InfoOnce(infoMessage);
        }

        [StringFormatMethod("format")]
        public static void InfoOnce(string format, object arg1) {
            Instance.InfoOnce(format, arg1);
        }

        [StringFormatMethod("format")]
        public static void InfoOnce(string format, object arg1, object arg2) {
            Instance.InfoOnce(format, arg1, arg2);
        }

        [StringFormatMethod("format")]
        public static void InfoOnce(string format, object arg1, object arg2, object arg3) {
            Instance.InfoOnce(format, arg1, arg2, arg3);
        }

        [StringFormatMethod("format")]
        public static void Warning(string format, params object[] args) {
            Instance.Warning(format, args);
        }

        [StringFormatMethod("format")]
        public static void Warning(string warningMessage) {
            Instance.Warning(warningMessage);
        }

        [StringFormatMethod("format")]
        public static void Warning(string format, object arg1) {
            Instance.Warning(format, arg1);
        }

        [StringFormatMethod("format")]
        public static void Warning(string format, object arg1, object arg2) {
            Instance.Warning(format, arg1, arg2);
        }

        [StringFormatMethod("format")]
        public static void Warning(string format, object arg1, object arg2, object arg3) {
            Instance.Warning(format, arg1, arg2, arg3);
        }

        [StringFormatMethod("format")]
        public static void WarningOnce(string format, params object[] args) {
            Instance.WarningOnce(format, args);
        }

        [StringFormatMethod("format")]
        public static void WarningOnce(string warningMessage) {
            Instance.WarningOnce(warningMessage);
        }

        [StringFormatMethod("format")]
        public static void WarningOnce(string format, object arg1) {
            Instance.WarningOnce(format, arg1);
        }

        [StringFormatMethod("format")]
        public static void WarningOnce(string format, object arg1, object arg2) {
            Instance.WarningOnce(format, arg1, arg2);
        }

        [StringFormatMethod("format")]
        public static void WarningOnce(string format, object arg1, object arg2, object arg3) {
            Instance.WarningOnce(format, arg1, arg2, arg3);
        }

        [StringFormatMethod("format")]
        public static void Error(string format, params object[] args) {
            Instance.Error(format, args);
        }

        [StringFormatMethod("format")]
        public static void Error(string errorMessage) {
            Instance.Error(errorMessage);
        }

        [StringFormatMethod("format")]
        public static void Error(string format, object arg1) {
            Instance.Error(format, arg1);
        }

        [StringFormatMethod("format")]
        public static void Error(string format, object arg1, object arg2) {
            Instance.Error(format, arg1, arg2);
        }

        [StringFormatMethod("format")]
        public static void Error(string format, object arg1, object arg2, object arg3) {
            Instance.Error(format, arg1, arg2, arg3);
        }

        [StringFormatMethod("format")]
        public static void ErrorOnce(string format, params object[] args) {
            Instance.ErrorOnce(format, args);
        }

        [StringFormatMethod("format")]
        public static void ErrorOnce(string errorMessage) {
            Instance.ErrorOnce(errorMessage);
        }

        [StringFormatMethod("format")]
        public static void ErrorOnce(string format, object arg1) {
            Instance.ErrorOnce(format, arg1);
        }

        [StringFormatMethod("format")]
        public static void ErrorOnce(string format, object arg1, object arg2) {
            Instance.ErrorOnce(format, arg1, arg2);
        }

        [StringFormatMethod("format")]
        public static void ErrorOnce(string format, object arg1, object arg2, object arg3) {
            Instance.ErrorOnce(format, arg1, arg2, arg3);
        }

        public static void Error(Exception ex) {
            Instance.Error(ex);
        }

        public static void Error(string prefix, Exception ex) {
            Instance.Error(prefix, ex);
        }

        [StringFormatMethod("format")]
        public static void SeriousError(string format, params object[] args) {
            Instance.SeriousError(format, args);
        }

        [StringFormatMethod("format")]
        [Obsolete("The InfoIf method is obsolete.  Use Debug() instead.")]
        public static void InfoIf( string debugSwitch, string format, params object[] args ) {
            // Unlike the other static methods, this names an explicit switch, so the message
            // appears only when that switch allows Debug; the module field is empty.
            LogMessage( null, debugSwitch, 0, LogLevel.Debug, format, args );
        }

        [Obsolete("The WarningIf method is obsolete.  Use Debug() instead.")]
        [StringFormatMethod("format")]
        public static void WarningIf(string debugSwitch, string format, params object[] args) {
            // WARNING: is prepended to the format, so it starts the message body while the level
            // field still reads DEBUG.
            LogMessage(null, debugSwitch, 0, LogLevel.Debug, "WARNING: " + format, args);
        }

        [StringFormatMethod("format")]
        protected static void LogMessage(string moduleName, string debugSwitch, int maxCount, LogLevel level, string format, params object[] args) {
            // Formatting happens before the level check in the next call, so a message that is
            // filtered out still costs a string.Format.
            string message  = FormatString(format, args);
            LogMessage(moduleName, debugSwitch, maxCount, level, message);
        }

        [StringFormatMethod("format")]
        protected static void LogMessage(string moduleName, string debugSwitch, int maxCount, LogLevel level, string format, object arg1) {
            string message = FormatString(format, arg1);
            LogMessage(moduleName, debugSwitch, maxCount, level, message);
        }

        [StringFormatMethod("format")]
        protected static void LogMessage(string moduleName, string debugSwitch, int maxCount, LogLevel level, string format, object arg1, object arg2) {
            string message = FormatString(format, arg1, arg2);
            LogMessage(moduleName, debugSwitch, maxCount, level, message);
        }

        [StringFormatMethod("format")]
        protected static void LogMessage(string moduleName, string debugSwitch, int maxCount, LogLevel level, string format, object arg1, object arg2, object arg3) {
            string message = FormatString(format, arg1, arg2, arg3);
            LogMessage(moduleName, debugSwitch, maxCount, level, message);
        }

        [StringFormatMethod("format")]
        protected static void LogMessage(string moduleName, string debugSwitch, int maxCount, LogLevel level, string message) {
            // This check runs first, so filtered messages are neither counted, queued nor reported
            // through MessageLogged.
            if (!IsLogLevelOn(debugSwitch, level)) {
                return;
            }

            DateTime now = DateTime.Now;
            int threadNumber = Thread.CurrentThread.ManagedThreadId;
            string levelPrefix;
            // Levels missing from LogLevelNames, such as All and Off, leave the level field empty.
            if (!LogLevelNames.TryGetValue(level, out levelPrefix)) {
                levelPrefix = string.Empty;
            }
            // Builds comma-separated fields with the message quoted and inner quotes doubled, CSV
            // style; the invariant culture fixes the month abbreviation and digits regardless of
            // the machine's culture. Example: thread 7, Info, module Printer and message He said
            // "hi" give ...,[7],[INFO],Printer,"He said ""hi""" after the timestamp.
            string fullMessage = string.Format(CultureInfo.InvariantCulture, "{0:MMM dd, HH:mm:ss},[{1}],[{2}],{3},\"{4}\"", now, threadNumber, levelPrefix, moduleName ?? "", message.Replace("\"", "\"\""));

            // This check comes after the line is built, so before Initialize messages are
            // formatted and then dropped without being counted, queued or raised through
            // MessageLogged.
            if (!IsInitialized) {
                //You must initialize the logger before writing to it
                return;
            }

            // Counters are keyed by the formatted message, not the full line, so a differing
            // timestamp or thread does not hide a repeat. Trace for maxCount 1: the first call
            // creates the counter with Count 1 and logs; the second increments it to 2, and 2 > 1
            // returns early.
            if (maxCount > 0) {
                lock (Counters) {
                    TraceLoggerCounter counter;
                    Counters.TryGetValue(message, out counter);
                    if (counter == null) {
                        counter = new TraceLoggerCounter(message);
                        Counters[message] = counter;
                    } else {
                        counter.Increment();
                        if (counter.Count > maxCount) {
                            return;
                        }
                    }
                }
            }

            // Only the first message after a drain arms the timer, so all messages arriving within
            // LogDelay ms share one file write and later ones do not push the due time back; the
            // period is Infinite, so the timer fires once.
            lock (LogQueue) {
                if (!IsThreadQueued) {
                    IsThreadQueued = true;
                    LogTimer.Change(LogDelay, Timeout.Infinite);
                }
                LogQueue.Enqueue(fullMessage);
            }

            // Raised on the caller's thread after queuing and outside every lock, with null as
            // sender, so handlers see each line before it reaches the file.
            OnMessageLogged(fullMessage, moduleName, debugSwitch, now, level, threadNumber, message);
        }

        [StringFormatMethod("format")]
        static string FormatString(string format, params object[] args) {
            string message = format;
            if (args != null && args.GetLength(0) != 0) {
                try {
                    message = string.Format(format, args);
                } catch (FormatException) {
                    // This warning goes through the static path with its own valid format, so the
                    // recursion stops after one step.
                    Warning("Invalid format used in logging: '{0}' with {1} argument(s)", format, args.Length);
                }
            }
            return message;
        }

        [StringFormatMethod("format")]
        static string FormatString(string format, object arg1) {
            // The fixed-arity overloads always call string.Format, so braces in the format are
            // parsed even when the argument is null.
            string message = format;

            try {
                message = string.Format(format, arg1);
            } catch (FormatException) {
                Warning("Invalid format used in logging: '{0}' with 1 argument(s)", format);
            }
            return message;
        }

        [StringFormatMethod("format")]
        static string FormatString(string format, object arg1, object arg2) {
            string message = format;

            try {
                message = string.Format(format, arg1, arg2);
            } catch (FormatException) {
                Warning("Invalid format used in logging: '{0}' with 2 argument(s)", format);
            }
            return message;
        }

        [StringFormatMethod("format")]
        static string FormatString(string format, object arg1, object arg2, object arg3) {
            string message = format;

            try {
                message = string.Format(format, arg1, arg2, arg3);
            } catch (FormatException) {
                Warning("Invalid format used in logging: '{0}' with 3 argument(s)", format);
            }
            return message;
        }

        /// <summary>
        /// Occurs when the <see cref="TraceLogger"/> writes a message.
        /// </summary>
        public static event MessageLoggedEventHandler MessageLogged;

        private static void OnMessageLogged(string fullMessage, string moduleName, string debugSwitch, DateTime time, LogLevel level, int threadNumber, string message) {  
            if (MessageLogged != null) {
                MessageLogged(null, new MessageLoggedEventArgs(fullMessage, moduleName, debugSwitch, time, level, threadNumber, message));
            }
        }

        #endregion


        /// <summary>
        /// Maps each formatted text from a *Once call to its attempt count. No code in the class
        /// removes entries, so it grows with the number of distinct texts.
        /// </summary>
        static readonly Dictionary<string, TraceLoggerCounter> Counters = new Dictionary<string, TraceLoggerCounter>();
        static readonly Dictionary<LogLevel, string> LogLevelNames = new Dictionary<LogLevel, string> {
            { LogLevel.Debug, "DEBUG" },
            { LogLevel.Info, "INFO" },
            { LogLevel.Warning, "WARNING" },
            { LogLevel.Error, "ERROR" },
            { LogLevel.SeriousError, "CRITICAL" },
        };
        /// <summary>
        /// Created with infinite due time and period, so it stays idle until LogMessage arms it for
        /// a single callback to LogThread.
        /// </summary>
        static readonly Timer LogTimer = new Timer(LogThread, null, Timeout.Infinite, Timeout.Infinite);
        /// <summary>
        /// Holds complete lines between LogMessage and LogThread; its lock also guards
        /// IsThreadQueued and the re-arming of the timer.
        /// </summary>
        static readonly Queue<string> LogQueue = new Queue<string>();
        /// <summary>
        /// Serializes file writes, so a Flush and a timer callback never append to the file at the
        /// same time.
        /// </summary>
        static readonly object FileSyncObject = new object();

        public static bool IsInitialized { get; private set; }
        public string ModuleName { get; private set; } //used when logging module-specific methods (not the static methods)
        public string DebugSwitch { get; private set; } //used when logging

        static string LogFilename { get; set; }
        static string FailoverLogFilename { get; set; }
        static int LogDelay { get; set; }
        /// <summary>
        /// Set when the timer is armed and cleared by LogThread, both under the LogQueue lock, so
        /// exactly one pending callback covers the current batch.
        /// </summary>
        static bool IsThreadQueued;

        static readonly Dictionary<string, LogLevel> MinimumLogLevelsByDebugSwitch = new Dictionary<string, LogLevel>();
        /// <summary>
        /// Switchless logger behind the static methods; its null module and switch resolve to the
        /// All level.
        /// </summary>
        static readonly ILogger Instance = new TraceLogger(null, null);

        /// <summary>
        /// Drains the queue under its lock and writes outside it, so logging threads wait only
        /// while lines are moved into the builder, not during disk I/O.
        /// </summary>
        static void LogThread(object data) {
            StringBuilder appendableMessages = new StringBuilder();
            lock (LogQueue) {
                IsThreadQueued = false;
                // Disarming here matters when Flush runs before the timer fires: the pending
                // callback is cancelled and the next enqueued message arms a fresh one.
                LogTimer.Change(Timeout.Infinite, Timeout.Infinite);
                while (LogQueue.Count > 0) {
                    string message = LogQueue.Dequeue();
                    appendableMessages.AppendLine(message);
                }
            }
            // With no file name the drained lines are discarded and not kept for a later
            // Initialize.
            if (appendableMessages.Length > 0 && !string.IsNullOrEmpty(LogFilename)) {
                lock (FileSyncObject) {
                    try {
                        // The file is reopened in append mode for each batch, so a restart with
                        // the same name continues the file rather than replacing it.
                        var writer = new StreamWriter(LogFilename, true);
                        writer.Write(appendableMessages.ToString());
                        writer.Close();
                    } catch (Exception ex) {
                        // The failover file gets the exception message followed by the whole
                        // batch; if that write fails too, the batch is lost.
                        try {
                            if (FailoverLogFilename != null) {
                                var failoverWriter = new StreamWriter(FailoverLogFilename, true);
                                failoverWriter.WriteLine(ex.Message);
                                failoverWriter.Write(appendableMessages.ToString());
                                failoverWriter.Close();
                            }
                        } catch (Exception ex2) {
                            // RethrowIfCritical decides which failures still propagate, checking
                            // the failover error before the original one; other failures stop here
                            // and do not reach the timer thread or the Flush caller.
                            ExceptionHandler.RethrowIfCritical(ex2);
                        }
                        ExceptionHandler.RethrowIfCritical(ex);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Counts attempts of one *Once text; it starts at 1 because it is created on the first
    /// occurrence.
    /// </summary>
    class TraceLoggerCounter {
        public TraceLoggerCounter(string text) {
            Text = text;
            Count = 1;
        }

        /// <summary>
        /// Incremented even for suppressed repeats, which is why the Shutdown statistics can exceed
        /// maxCount.
        /// </summary>
        public void Increment() {
            Count++;
        }

        public string Text { get; private set; }
        public int Count { get; private set; }
    }
}
