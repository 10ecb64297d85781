/*
 * Defines a logging contract and the severity scale it uses. LogSeverityLevel numbers its levels
 * from None at 0 to Trace at 9 and maps many alias names onto those same ten numbers. ILogWriter
 * declares overloads that write messages, formatted text, exceptions, timings and function entry
 * and exit. It also declares methods that hand back further ILogWriter instances for a custom
 * channel, a process or a prefix, and many of its write methods take an Int32 debug level beside
 * or instead of a severity.
 */
using System;

namespace TelteBex
{
/// <summary>
/// Each alias has the same value as its target, so Enum.Parse of "WARN", "warning" or "Medium"
/// yields 3, and an equality test between two aliases of one level is true. ToString on a value
/// that has several names may return any of them, so a logged level name need not match the name
/// used in code.
/// </summary>
public enum LogSeverityLevel
{
None = 0,
SevereError = 1,
Error = 2,
Warning = 3,
Info = 4,
Status = 5,
// Higher numbers are the finer debout levels. The other spellings the parts use name the same levels.
Debug = 6,
Detail = 7,
Verbose = 8,
Trace = 9,
Critical = SevereError,
ERROR = Error, error = Error, High = Error,
WARNING = Warning, warning = Warning, Warn = Warning, WARN = Warning, LOG_WARNING = Warning, Medium = Warning,
INFO = Info, info = Info, Information = Info, Low = Info,
DEBUG = Debug, debug = Debug, Debug3 = Debug,
VERBOSE = Verbose, TRACE = Trace,
CRITICAL = SevereError, Crit = SevereError, critical = SevereError, LOG_CRITICAL = SevereError, LSL_Critical = SevereError, FATAL = SevereError, Fatal = SevereError,
Severe = SevereError, ShowStopper = SevereError, crash = SevereError, ALERT = SevereError, Alert = SevereError, Major = SevereError,
ALOHA_ERROR = Error, ATGLOG_ERROR = Error, LOG_ERROR = Error, LS_ERROR = Error, MsgError = Error, SEVERITY_LEVEL_ERROR = Error, ZALLENIX_LOG_SEV_ERROR = Error,
ZALLENIX_WARNING_ERROR = Error, ZallenixCEError = Error, Exception = Error, LOG_EXCEPTION = Error, FunctionError = Error,
ATGLOG_WARN = Warning, ATG_LOG_SEV_WARNING = Warning, ATG_LOG_WARNING = Warning, MsgWarning = Warning, OPERATIONAL_WARNING = Warning, ZALLENIX_WARNING_WARNING = Warning,
Warning1 = Warning, eWarning = Warning, Med = Warning, Important = Warning, Normal_High = Warning,
IMPORTANT_INFORMATION = Info, LSL_Information = Info, OPERATIONAL_INFO = Info, ZALLENIX_WARNING_INFORMATION = Info, eInformational = Info, Notification = Info,
NOTICE = Info, Notice = Info, Good = Info, Normal = Info, Basic = Info, ATG_LOG_RESULT = Info, Sevlevelatg4 = Info, COMMENT = Info, Progress = Info, Arbitrary_4 = Info,
Arbitrary_5 = Status,
/// <summary>
/// Digits at the end of a name do not give its value: DEBOUT_LOG_LVL_2 and Debug1 are 6,
/// DEBOUT_LOG_LVL_3 is 7 and Debug4 is 8, while Arbitrary_4 is 4 and Arbitrary_5 is 5.
/// </summary>
ATG_LOG_DEBUG = Debug, LOG_DEBUG = Debug, MsgDebug = Debug, Debug1 = Debug, DEBOUT_LOG_LVL_2 = Debug, Flow = Debug, Enter = Debug, Start = Debug,
FunctionStart = Debug, FunctionEnd = Debug, LOG_FRAMEWORK = Debug, Data = Debug,
DETAIL = Detail, Details = Detail, DEBOUT_LOG_LVL_3 = Detail, Sensitive = Detail,
LOG_VERBOSE = Verbose, ZallenixCEVerbose = Verbose, VeryDetailed = Verbose, DEBOUT_LOG_LVL_4 = Verbose, Debug4 = Verbose, DeepDebug = Verbose
}

public interface ILogWriter
{
String ProcessName { get; set; }
String DeboutFileName { get; set; }

/// <summary>
/// Since Write(Int32, String) and Write(LogSeverityLevel, String) both exist, an int argument, even
/// a literal 0, binds to the Int32 overload. A severity has to be passed typed as LogSeverityLevel
/// to reach the other overload.
/// </summary>
void Write(Int32 debLevel, String message);
void Write(Int32 debLevel, LogSeverityLevel level, String message);
void Write(Int32 debLevel, String format, params Object[] arg);
void Write(Int32 debLevel, LogSeverityLevel level, String format, params Object[] arg);
void WriteCustom(String custom, String message);
void WriteCustom(String custom, LogSeverityLevel level, String message);
void WriteCustom(String custom, String format, params Object[] arg);
void WriteCustom(String custom, LogSeverityLevel level, String format, params Object[] arg);
Boolean IsCustomDeboutOn(string custom);
void WriteException(Int32 debLevel, String methodName, Exception ex);

/// <summary>
/// A single string argument binds here rather than to Write(String, params Object[]), because C#
/// prefers the overload that does not need an expanded params array.
/// </summary>
void Write(String message);

void Write(LogSeverityLevel level, String message);

void Write(String format, params Object[] arg);
void Write(LogSeverityLevel level, String format, params Object[] arg);

/// <summary>
/// member and lineNumber carry no caller-info attributes, so a caller that omits them passes null
/// and 0.
/// </summary>
void WriteException(String methodName, Exception ex, String member = null, Int32 lineNumber = 0);

void WriteTiming(String methodName, DateTime startTime);
void WriteTiming(Int32 deboutLevel, String methodName, DateTime startTime);
void WriteTiming(Int32 deboutLevel, String methodName, DateTime startTime, float slowThresholdMs);
void WriteTiming(String methodName, DateTime startTime, float slowThresholdMs);
void WriteTimingOnlyIfSlow(String methodName, DateTime startTime, float slowThresholdMs);

void WriteFunctionStart(String methodName, params Object[] arg);
void WriteFunctionEnd(String methodName);
/// <summary>
/// The method's return type is the same T as its argument, which lets the call wrap a value inside
/// a return statement.
/// </summary>
T WriteFunctionReturning<T>(String methodName, T returning);
void WriteFunctionStart(Int32 debLevel, String methodName, params Object[] arg);
void WriteFunctionEnd(Int32 debLevel, String methodName);
T WriteFunctionReturning<T>(Int32 debLevel, String methodName, T returning);

void WriteFunctionStartCustom(String custom, String methodName, params Object[] arg);
void WriteFunctionEndCustom(String custom, String methodName);
T WriteFunctionReturningCustom<T>(String custom, String methodName, T returning);

void WriteFunctionEnclosed(String name, Boolean begins);

void Flush();
void SetCustomDeboutOff(String custom);
/// <summary>
/// Each Provide method returns an ILogWriter, so derived writers can be chained, as in
/// ProvideProcessWriter(name).ProvidePrefixWriter(prefix).
/// </summary>
ILogWriter ProvideCustomWriter(String custom);

ILogWriter ProvideProcessWriter(String processName);
ILogWriter ProvidePrefixWriter(String prefix);
ILogWriter ProvideRootPrefixWriter();

void WriteObject(String objName, Object o, Int32 lvl = 0);
}
}
