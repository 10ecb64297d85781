using System;
using JetBrains.Annotations;

namespace Aloha.Platform
{
	/// <summary>
	/// A common interface for logging from our applications.
	/// </summary>
	/// <remarks>
	/// For using the interface from managed C++ code you need to use __nogc, so you would do something like this:
	/// <code>
	/// ILogger __nogc* plogger = &Logging::GetLogger("as.log.RadEdgePrinter");
	/// </code>
	/// </remarks>
	public interface ILogger
	{
		/// <summary>
		/// TheTMS 'switch text' associated with this logger.
		/// </summary>
		string ModuleName { get; }

		/// <summary>
		/// The text you can switch on for logging from a Data Event client.
		/// </summary>
		string DebugSwitch { get; }

		/// <summary>
		/// Returns the minimum log level that you need for calling this logger.
		/// </summary>
		/// <returns></returns>
		LogLevel GetMinimumLogLevel();

		/// <summary>
		/// Returns true if a call to this logger with the given level will actually do something.
		/// </summary>
		/// <param name="level"></param>
		/// <returns></returns>
		bool IsLogLevelOn(LogLevel level);

		/// <summary>
		/// DEBUG(ing) messages, used for messages that are only useful for developers to
		/// see when troubleshooting.
		/// </summary>
		/// <param name="format"></param>
		/// <param name="args"></param>
		[StringFormatMethod("format")]
		void Debug(string format, params object[] args);

		/// <summary>
		/// DEBUG(ing) messages, used for messages that are only useful for developers to
		/// see when troubleshooting.
		/// </summary>
		[StringFormatMethod("format")]
		void Debug(string infoMessage);

		/// <summary>
		/// DEBUG(ing) messages, used for messages that are only useful for developers to
		/// see when troubleshooting.
		/// </summary>
		/// <param name="format"></param>
		/// <param name="args"></param>
		[StringFormatMethod("format")]
		void Debug(string format, object arg1);

		/// <summary>
		/// DEBUG(ing) messages, used for messages that are only useful for developers to
		/// see when troubleshooting.
		/// </summary>
		/// <param name="format"></param>
		/// <param name="args"></param>
		[StringFormatMethod("format")]
		void Debug(string format, object arg1, object arg2);

		/// <summary>
		/// DEBUG(ing) messages, used for messages that are only useful for developers to
		/// see when troubleshooting.
		/// </summary>
		/// <param name="format"></param>
		/// <param name="args"></param>
		[StringFormatMethod("format")]
		void Debug(string format, object arg1, object arg2, object arg3);

		/// <summary>
		/// A debug message that's only ever output the first time the method is called (based on the format parameter).
		/// </summary>
		/// <param name="format"></param>
		/// <param name="args"></param>
		[StringFormatMethod("format")]
		void DebugOnce(string format, params object[] args);

		/// <summary>
		/// A debug message that's only ever output the first time the method is called (based on the format parameter).
		/// </summary>
		/// <param name="format"></param>
		/// <param name="args"></param>
		[StringFormatMethod("format")]
		void DebugOnce(string infoMessage);

		/// <summary>
		/// A debug message that's only ever output the first time the method is called (based on the format parameter).
		/// </summary>
		/// <param name="format"></param>
		/// <param name="args"></param>
		[StringFormatMethod("format")]
		void DebugOnce(string format, object arg1);

		/// <summary>
		/// A debug message that's only ever output the first time the method is called (based on the format parameter).
		/// </summary>
		/// <param name="format"></param>
		/// <param name="args"></param>
		[StringFormatMethod("format")]
		void DebugOnce(string format, object arg1, object arg2);

		/// <summary>
		/// A debug message that's only ever output the first time the method is called (based on the format parameter).
		/// </summary>
		/// <param name="format"></param>
		/// <param name="args"></param>
		[StringFormatMethod("format")]
		void DebugOnce(string format, object arg1, object arg2, object arg3);

		/// <summary>
		/// INFO messages are intended to be reasonable information about what the application is
		/// doing (like which sub-module has been loaded, or that an object was created) but
		/// the level of detail should not be onerous.
		/// </summary>
		/// <param name="format"></param>
		/// <param name="args"></param>
		[StringFormatMethod("format")]
		void Info(string format, params object[] args);

		/// <summary>
		/// INFO messages are intended to be reasonable information about what the application is
		/// doing (like which sub-module has been loaded, or that an object was created) but
		/// the level of detail should not be onerous.
		/// </summary>
		/// <param name="format"></param>
		/// <param name="args"></param>
		[StringFormatMethod("format")]
		void Info(string infoMessage);

		/// <summary>
		/// INFO messages are intended to be reasonable information about what the application is
		/// doing (like which sub-module has been loaded, or that an object was created) but
		/// the level of detail should not be onerous.
		/// </summary>
		/// <param name="format"></param>
		/// <param name="args"></param>
		[StringFormatMethod("format")]
		void Info(string format, object arg1);

		/// <summary>
		/// INFO messages are intended to be reasonable information about what the application is
		/// doing (like which sub-module has been loaded, or that an object was created) but
		/// the level of detail should not be onerous.
		/// </summary>
		/// <param name="format"></param>
		/// <param name="args"></param>
		[StringFormatMethod("format")]
		void Info(string format, object arg1, object arg2);

		/// <summary>
		/// INFO messages are intended to be reasonable information about what the application is
		/// doing (like which sub-module has been loaded, or that an object was created) but
		/// the level of detail should not be onerous.
		/// </summary>
		/// <param name="format"></param>
		/// <param name="args"></param>
		[StringFormatMethod("format")]
		void Info(string format, object arg1, object arg2, object arg3);

		/// <summary>
		/// An Info message that's only ever output the first time the method is called (based on the format parameter).
		/// </summary>
		/// <param name="format"></param>
		/// <param name="args"></param>
		[StringFormatMethod("format")]
		void InfoOnce(string format, params object[] args);

		/// <summary>
		/// An Info message that's only ever output the first time the method is called (based on the format parameter).
		/// </summary>
		/// <param name="format"></param>
		/// <param name="args"></param>
		[StringFormatMethod("format")]
		void InfoOnce(string infoMessage);

		/// <summary>
		/// An Info message that's only ever output the first time the method is called (based on the format parameter).
		/// </summary>
		/// <param name="format"></param>
		/// <param name="args"></param>
		[StringFormatMethod("format")]
		void InfoOnce(string format, object arg1);

		/// <summary>
		/// An Info message that's only ever output the first time the method is called (based on the format parameter).
		/// </summary>
		/// <param name="format"></param>
		/// <param name="args"></param>
		[StringFormatMethod("format")]
		void InfoOnce(string format, object arg1, object arg2);

		/// <summary>
		/// An Info message that's only ever output the first time the method is called (based on the format parameter).
		/// </summary>
		/// <param name="format"></param>
		/// <param name="args"></param>
		[StringFormatMethod("format")]
		void InfoOnce(string format, object arg1, object arg2, object arg3);

		/// <summary>
		/// WARNING messages should highlight possible error or bad-practise cases that
		/// are obvious but aren't treated as errors and the application can recover.
		/// </summary>
		/// <param name="format"></param>
		/// <param name="args"></param>
		[StringFormatMethod("format")]
		void Warning(string format, params object[] args);

		/// <summary>
		/// WARNING messages should highlight possible error or bad-practise cases that
		/// are obvious but aren't treated as errors and the application can recover.
		/// </summary>
		/// <param name="format"></param>
		/// <param name="args"></param>
		[StringFormatMethod("format")]
		void Warning(string theMessage);

		/// <summary>
		/// WARNING messages should highlight possible error or bad-practise cases that
		/// are obvious but aren't treated as errors and the application can recover.
		/// </summary>
		/// <param name="format"></param>
		/// <param name="args"></param>
		[StringFormatMethod("format")]
		void Warning(string format, object arg1);

		/// <summary>
		/// WARNING messages should highlight possible error or bad-practise cases that
		/// are obvious but aren't treated as errors and the application can recover.
		/// </summary>
		/// <param name="format"></param>
		/// <param name="args"></param>
		[StringFormatMethod("format")]
		void Warning(string format, object arg1, object arg2);

		/// <summary>
		/// WARNING messages should highlight possible error or bad-practise cases that
		/// are obvious but aren't treated as errors and the application can recover.
		/// </summary>
		/// <param name="format"></param>
		/// <param name="args"></param>
		[StringFormatMethod("format")]
		void Warning(string format, object arg1, object arg2, object arg3);

		/// <summary>
		/// Warning messages, but only the first time this method is called with this particular format parameter.
		/// </summary>
		/// <param name="format"></param>
		/// <param name="args"></param>
		[StringFormatMethod("format")]
		void WarningOnce(string format, params object[] args);

		/// <summary>
		/// Warning messages, but only the first time this method is called with this particular format parameter.
		/// </summary>
		/// <param name="format"></param>
		/// <param name="args"></param>
		[StringFormatMethod("format")]
		void WarningOnce(string theMessage);

		/// <summary>
		/// Warning messages, but only the first time this method is called with this particular format parameter.
		/// </summary>
		/// <param name="format"></param>
		/// <param name="args"></param>
		[StringFormatMethod("format")]
		void WarningOnce(string format, object arg1);

		/// <summary>
		/// Warning messages, but only the first time this method is called with this particular format parameter.
		/// </summary>
		/// <param name="format"></param>
		/// <param name="args"></param>
		[StringFormatMethod("format")]
		void WarningOnce(string format, object arg1, object arg2);

		/// <summary>
		/// Warning messages, but only the first time this method is called with this particular format parameter.
		/// </summary>
		/// <param name="format"></param>
		/// <param name="args"></param>
		[StringFormatMethod("format")]
		void WarningOnce(string format, object arg1, object arg2, object arg3);

		/// <summary>
		/// ERROR messages are perhaps the most important category that most people will use.  These
		/// messages should highlight when an application has recovered from an unexpected
		/// exception (probably the most common) and is now continuing on.  This category can help sort
		/// out applications which are just being "hacked together" to get things done quickly, and
		/// applications which are (paraphrasing a previous coding standard proposal)
		/// "industrial strength software" (i.e. production).
		/// </summary>
		/// <param name="format"></param>
		/// <param name="args"></param>
		[StringFormatMethod("format")]
		void Error(string format, params object[] args);

		/// <summary>
		/// ERROR messages are perhaps the most important category that most people will use.  These
		/// messages should highlight when an application has recovered from an unexpected
		/// exception (probably the most common) and is now continuing on.  This category can help sort
		/// out applications which are just being "hacked together" to get things done quickly, and
		/// applications which are (paraphrasing a previous coding standard proposal)
		/// "industrial strength software" (i.e. production).
		/// </summary>
		[StringFormatMethod("format")]
		void Error(string theMessage);

		/// <summary>
		/// ERROR messages are perhaps the most important category that most people will use.  These
		/// messages should highlight when an application has recovered from an unexpected
		/// exception (probably the most common) and is now continuing on.  This category can help sort
		/// out applications which are just being "hacked together" to get things done quickly, and
		/// applications which are (paraphrasing a previous coding standard proposal)
		/// "industrial strength software" (i.e. production).
		/// </summary>
		[StringFormatMethod("format")]
		void Error(string format, object arg1);

		/// <summary>
		/// ERROR messages are perhaps the most important category that most people will use.  These
		/// messages should highlight when an application has recovered from an unexpected
		/// exception (probably the most common) and is now continuing on.  This category can help sort
		/// out applications which are just being "hacked together" to get things done quickly, and
		/// applications which are (paraphrasing a previous coding standard proposal)
		/// "industrial strength software" (i.e. production).
		/// </summary>
		[StringFormatMethod("format")]
		void Error(string format, object arg1, object arg2);

		/// <summary>
		/// ERROR messages are perhaps the most important category that most people will use.  These
		/// messages should highlight when an application has recovered from an unexpected
		/// exception (probably the most common) and is now continuing on.  This category can help sort
		/// out applications which are just being "hacked together" to get things done quickly, and
		/// applications which are (paraphrasing a previous coding standard proposal)
		/// "industrial strength software" (i.e. production).
		/// </summary>
		[StringFormatMethod("format")]
		void Error(string format, object arg1, object arg2, object arg3);

		/// <summary>
		/// An ERROR message that's only outputted the first time the method is called with this particular format parameter
		/// </summary>
		[StringFormatMethod("format")]
		void ErrorOnce(string format, params object[] args);

		/// <summary>
		/// An ERROR message that's only outputted the first time the method is called with this particular format parameter
		/// </summary>
		[StringFormatMethod("format")]
		void ErrorOnce(string theMessage);

		/// <summary>
		/// An ERROR message that's only outputted the first time the method is called with this particular format parameter
		/// </summary>
		[StringFormatMethod("format")]
		void ErrorOnce(string format, object arg1);

		/// <summary>
		/// An ERROR message that's only outputted the first time the method is called with this particular format parameter
		/// </summary>
		[StringFormatMethod("format")]
		void ErrorOnce(string format, object arg1, object arg2);

		/// <summary>
		/// An ERROR message that's only outputted the first time the method is called with this particular format parameter
		/// </summary>
		[StringFormatMethod("format")]
		void ErrorOnce(string format, object arg1, object arg2, object arg3);

		/// <summary>
		/// Logs the exception 
		/// </summary>
		/// <param name="ex">the exception to log</param>
		/// <remarks>
		/// This just ends up calling Error() with ex.ToString(). That means as a bonus:
		/// - for null ex this method will just return without raising a null reference exception.
		/// </remarks>
		void Error(Exception ex);

		/// <summary>
		/// Logs the exception with a prefix 
		/// </summary>
		/// <param name="prefix">the prefix to this exception</param>
		/// <param name="ex">the exception to log</param>
		/// <remarks>
		/// This just ends up calling Error() with "prefix\r\nex.ToString()". That means as a bonus:
		/// - for null ex this method will just return without raising a null reference exception.
		/// </remarks>
		void Error(string prefix, Exception ex);

        /// <summary>
        /// A serious error should happen when something really, really bad has happened (but the application,
        /// thank God, didn't crash or shut down).  Our OSP production apps logged an exception the real 
        /// database wasn't available, which is the sort of thing that should be logged here.
        /// </summary>
        /// <param name="format"></param>
        /// <param name="args"></param>
        [StringFormatMethod("format")]
        void SeriousError(string format, params object[] args);
	}
}
