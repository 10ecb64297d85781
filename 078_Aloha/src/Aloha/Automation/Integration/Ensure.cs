using System;
using log4net;

namespace Aloha.Automation.Integration
{
    /// <summary>
    ///   Defensive object that verify assumptions
    /// </summary>
    public static class Ensure
    {
        private static readonly ILog Log = LoggerRetriever.GetLogger(typeof(Ensure));
        /// <summary>
        ///   Ensure that given argument is not null
        /// </summary>
        /// <param name = "argument">Argument to check if null</param>
        /// <param name = "argumentName">Name of the argument</param>
        /// <exception cref = "ArgumentNullException">Thrown when argument is null</exception>
        public static void ArgumentIsNotNull(object argument, string argumentName)
        {
            // Only null is rejected. Empty strings and default values pass.
            if (argument == null)
            {
                Log.WarnFormat("Argument {0} is null, so throwing exception", argumentName);
                throw new ArgumentNullException(argumentName);
            }
        }

        /// <summary>
        /// Throws an application exception with the given message and parameters if this condition is not true;
        /// </summary>
        /// <param name="expression">The condition that must hold</param>
        /// <param name="message">The format of the exception message</param>
        /// <param name="args">The arguments of the exception message</param>
        public static void That(bool expression, string message, params object[] args)
        {
            if (!expression)
            {
                // The message is a composite format string. An index larger than the number of
                // args throws a FormatException here instead of the ApplicationException.
                string logEntry = string.Format(message, args);
                var exception = new ApplicationException(logEntry);
                // The warning is logged before the throw, so a failure is recorded even if a
                // caller catches the exception.
                Log.Warn(logEntry, exception);
                throw exception;
            }
        }

        /// <summary>
        ///   Verifies that given value is of type <typeparamref name = "T" />, else thrown exception
        /// </summary>
        /// <typeparam name = "T">Type to check value for</typeparam>
        /// <param name = "value">Value to check</param>
        public static void ThatValueIs<T>(object value)
        {
            // A null value is never "is T", even when T is a reference type or a nullable type, so
            // null always fails this check.
            if(!(value is T))
                ThatFailureHappens("Expecting value {0} to be of type {1}", value, typeof (T).FullName);
        }

        /// <summary>
        /// Throws an application exception with the given message and parameters
        /// </summary>
        /// <param name="message">The format of the exception message</param>
        /// <param name="args">The arguments of the exception message</param>
        public static void ThatFailureHappens(string message, params object[] args)
        {
            // Passing false always throws. This method never returns normally.
            That(expression:false, message:message, args:args);
        }

        /// <summary>
        /// Throws if variable is null
        /// </summary>
        /// <param name="variable">The variable to check the reference of for null</param>
        /// <param name="variableName">The variable's name to display if it is null when the exception it thrown</param>
        public static void VariableIsNotNull(object variable, string variableName)
        {
            // This throws an ApplicationException, not ArgumentNullException, to mark a local
            // variable rather than an argument.
            That(variable != null, "Expecting variable '{0}' to not be null", variableName);
        }
    }
}
