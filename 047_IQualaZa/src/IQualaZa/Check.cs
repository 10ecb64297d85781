using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Runtime.CompilerServices;

namespace IQualaZa
{
    /// <summary>
    /// Quick class for storing information on contract tests and limited control over contract exception behavior.
    /// </summary>
    public sealed class Check
    {
        #region Events

        /// <summary>
        /// A contract error was detected and should be published.
        /// </summary>
        public static event EventHandler<EventArgs> ErrorOccurred;

        #endregion

        #region Private Members

        #region Static initialized member

        //Used to ensure safe multithread environment
        private static readonly Check m_Instance = new Check();

        #endregion

        #region Configurable settings

        /// <summary>
        /// By default nothing goes to Trace.Fail or the event, and contract violations throw.
        /// </summary>
        private bool m_DoErrorPublishToAssert = false;

        //Throw an exception when a contract violation occurs
        private bool m_DoThrowAnExceptionFlag = true;

        #endregion

        //Failed contract exceptions
        private readonly List<Exception> m_PublishedExceptions;

        #endregion

        #region Construction and destruction

        /// <summary>
        /// Default constructor to enforce singleton pattern
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Check()
        {
            // The list belongs to the singleton, so exceptions recorded by any caller in the
            // process collect here until ClearPublishedExceptions runs.
            m_PublishedExceptions = new List<Exception>();
        }

        #endregion

        #region Event firing methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnErrorOccurred(string errorMessage)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // null test and the call cannot cause a NullReferenceException.
            EventHandler<EventArgs> localEvent = ErrorOccurred;

            if (localEvent != null)
            {
                // Listeners receive the message as the sender with an empty EventArgs, so they
                // must cast sender to string to read it.
                localEvent(errorMessage, new EventArgs());
            }
        }

        #endregion

        #region Public access methods

        /// <summary>
        /// Grants access to the singleton object that contains the verification tests and is busy doing its thing during the different assertion tests
        /// </summary>
        public static Check Instance
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The runtime runs the static readonly initializer once, so all callers share one
                // instance and its settings.
                return m_Instance;
            }
        }

        #endregion

        #region Configurable methods

        /// <summary>
        /// Automatically load the settings off of a unique app.config setting
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ConfigureWithConfigFile()
        {
        }

        /// <summary>
        /// Manually override the configuration to the use normal application framework and nothing else
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ConfigureManually(bool useDotNetAssertions, bool throwExceptions)
        {
            // These settings live on the singleton and so apply to every check in the process.
            DoErrorPublishToAssert = useDotNetAssertions;

            DoThrowAnExceptionFlag = throwExceptions;
        }

        /// <summary>
        /// Configure the contracting framework for only exceptions;
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ConfigureToOnlyThrowExceptions()
        {
            // Sets the same values the fields start with.
            ConfigureManually(false, true);
        }

        /// <summary>
        /// Determines if contract exceptions should publish to Trace.Fail
        /// </summary>
        private bool DoErrorPublishToAssert
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_DoErrorPublishToAssert;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_DoErrorPublishToAssert = value;
            }
        }

        /// <summary>
        /// Determines if contract violations should throw an exception.
        /// </summary>
        private bool DoThrowAnExceptionFlag
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_DoThrowAnExceptionFlag;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_DoThrowAnExceptionFlag = value;
            }
        }

        #endregion

        #region Exception Tracking

        /// <summary>
        /// Exceptions that are raised manually after a contract check fails
        /// </summary>
        /// <param name="exception"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PublishException(Exception exception)
        {
            m_PublishedExceptions.Add(exception);
        }

        /// <summary>
        /// Returns an array of the exceptions published during the last execution
        /// </summary>
        public Exception[] PublishedExceptions
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Returns a snapshot, and exceptions recorded afterwards do not show up in an
                // array already returned.
                return m_PublishedExceptions.ToArray();
            }
        }

        /// <summary>
        /// Clears out the list of exceptions that have been thrown
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ClearPublishedExceptions()
        {
            m_PublishedExceptions.Clear();
        }

        #endregion

        #region Public verification methods

        /// <summary>
        /// Assert that the test is true, if it isn't fail with message and any format parameters (matches Trace and Debug.Assert signature when
        /// diagnostics namespace is included
        /// </summary>
        /// <param name="assertion">test that should be true, if not, then assert fail</param>
        /// <param name="message">Message to display in the message box, should follow string.Format guidelines</param>
        /// <param name="formatParameters">Format parameters, which should match string.Format positional parameters</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Assert(bool assertion, string message, params object[] formatParameters)
        {
            if (!assertion)
            {
                string formattedMessage = FormatMessage(message, formatParameters);

                HandleError(assertion, formattedMessage, new InvalidOperationException(formattedMessage));
            }
        }


        /// <summary>
        /// Asserts that an object is not null
        /// </summary>
        /// <param name="variable">declared variable</param>
        /// <param name="errorMessage">Debug error message</param>
        /// <param name="formatStrings">parameters if using string containing positional string.Format place holders</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void VariableNotNull(object variable, string errorMessage, params object[] formatStrings)
        {
            if (variable == null)
            {
                string formattedMessage = FormatMessage(errorMessage, formatStrings);

                HandleError(false, formattedMessage, new NullReferenceException(formattedMessage));
            }
        }

        /// <summary>
        /// An argument for a method was null.
        /// </summary>
        /// <param name="argument"></param>
        /// <param name="argumentName"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ArgumentNotNull(object argument, string argumentName)
        {
            // The message string is built only when the argument is null.
            if (argument == null)
                HandleError(false, String.Format("Expecting argument '{0}' to not be null", argumentName), new ArgumentNullException(argumentName));
        }

        /// <summary>
        /// An argument for a method was null or empty string.
        /// </summary>
        /// <param name="argument"></param>
        /// <param name="argumentName"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ArgumentNotEmpty(string argument, string argumentName)
        {
            if (String.IsNullOrEmpty(argument))
            {
                // An empty string also raises ArgumentNullException, not ArgumentException, so
                // callers catching by type see the same exception for null and for empty.
                HandleError(false, String.Format("Expecting argument '{0}' to not be null nor empty string", argumentName), new ArgumentNullException(argumentName));
            }
        }

        /// <summary>
        /// Failure case it was not anticipated that code would reach this point and should know more about the failure
        /// </summary>
        /// <param name="message">Format string for message</param>
        /// <param name="formatParameters">Format parameters for message</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Fail(string message, params object[] formatParameters)
        {
            string formattedMessage = FormatMessage(message, formatParameters);

            HandleError(false, formattedMessage, new InvalidOperationException(formattedMessage));
        }

        /// <summary>
        /// Failure case it was not anticipated that code would reach this point and should know more about the failure
        /// </summary>
        /// <param name="message">Format string for message</param>
        /// <param name="formatParameters">Format parameters for message</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Fail(Exception exceptionOnFailure, string message, params object[] formatParameters)
        {
            string formattedMessage = FormatMessage(message, formatParameters);

            HandleError(false, formattedMessage, exceptionOnFailure);
        }

        /// <summary>
        /// Failure case it was not anticipated that code would reach this point and should know more about the failure
        /// </summary>
        /// <param name="message">Format string for message</param>
        /// <param name="formatParameters">Format parameters for message</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void FailWithPublish(Exception exceptionOnFailure, string message, params object[] formatParameters)
        {
            // The exception goes into PublishedExceptions before the message is formatted.
            // Repeated calls with the same exception add it again.
            Check.Instance.PublishException(exceptionOnFailure);
            Check.Fail(exceptionOnFailure, message, formatParameters);
        }

        /// <summary>
        /// State can not get here if a condition is not true, this should never happen since the State is invalid
        /// </summary>
        /// <param name="conditionIsMet"> condition that is met and publishes an error</param>
        /// <param name="message">Format string for message</param>
        /// <param name="formatParameters">Format parameters for message</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void OperationIsOnlyValidWhen(bool conditionIsMet, string message, params object[] formatParameters)
        {
            if (!conditionIsMet)
            {
                // The message is formatted once and serves as both the published text and the
                // exception message.
                string formattedMessage = FormatMessage(message, formatParameters);

                // conditionIsMet is false at this point, so HandleError goes on to publish or
                // throw.
                HandleError(conditionIsMet, formattedMessage, new InvalidOperationException(formattedMessage));
            }
        }

        /// <summary>
        /// Asserts integers
        /// </summary>
        /// <param name="firstValue"></param>
        /// <param name="secondValue"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AssertAreEqual(int firstValue, int secondValue, string message, params object[] formatParameters)
        {
            Check.Assert(firstValue == secondValue, message, formatParameters);
        }

        /// <summary>
        /// Asserts that the two supplieds objects are equal.   Because we are using the Object type, this is a system comparison and will not use any
        /// vaulues supplied by the clas itself.
        /// </summary>
        /// <param name="firstValue"></param>
        /// <param name="secondValue"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AssertAreEqual(object firstValue, object secondValue, string message, params object[] formatParameters)
        {
            // == on object compares references, so two separately boxed values never match even
            // when equal. Int arguments bind to the overload above.
            Check.Assert(firstValue == secondValue, message, formatParameters);
        }

        /// <summary>
        /// A method requirement was not met
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="message">Format string for message</param>
        /// <param name="formatParameters">Format parameters for message</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Require(bool condition, string message, params object[] formatParameters)
        {
            if (!condition)
            {
                string formattedMessage = FormatMessage(message, formatParameters);

                HandleError(condition, formattedMessage, new ArgumentException(formattedMessage));
            }
        }

        /// <summary>
        /// Within this class only this method notifies listeners or throws. Every caller passes
        /// false, so the early return is just a guard. With publishing on, a subscribed
        /// ErrorOccurred handler gets the message, otherwise Trace.Fail does. Throwing is decided
        /// separately, so one error can be both published and thrown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void HandleError(bool condition, string message, Exception exception)
        {
            if (condition)
            {
                return;
            }

            //If we are going to publish the error, push it through the event or Trace.Fail
            if (Instance.DoErrorPublishToAssert)
            {
                if (Check.ErrorOccurred != null)
                {
                    OnErrorOccurred(message);
                }
                else
                {
                    Trace.Fail(message);
                }
            }

            //If we are configured to throw an error, then throw it
            if (Instance.DoThrowAnExceptionFlag)
            {
                // The exception was created by the caller but is thrown here, so its stack trace
                // starts in this method rather than at the failing check.
                throw exception;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AssertStringHasValue(String variable, String variableName)
        {
                       
        }

        /// <summary>
        /// State can not get here if a condition is not true, this should never happen since the State is invalid because it was not anticipated that code would reach this point and should know more about the failure.
        /// </summary>
        /// <param name="message">Format string for message</param>
        /// <param name="formatParameters">Format parameters for message</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void FailWithGuaranteedException(string message, params object[] formatParameters)
        {
            FormatMessage(message, formatParameters);

            Fail(message, formatParameters);
        }

        /// <summary>
        /// Argument was out of range when the assertion does not hold
        /// </summary>
        /// <param name="assertion">declared variable</param>
        /// <param name="argumentName">argument name</param>
        /// <param name="actualValue">value of the actual argument</param>
        /// <param name="message">Debug error message</param>
        /// <param name="formatParameters">parameters if using string containing positional string.Format place holders</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ArgumentIsInRangeWhen(bool assertion, string argumentName, object actualValue, string message, params object[] formatParameters)
        {
            if (!assertion)
            {
                string formattedMessage = FormatMessage(message, formatParameters);

                // ArgumentOutOfRangeException adds the actual value to its Message, so the text
                // does not need to repeat it.
                HandleError(assertion, formattedMessage, new ArgumentOutOfRangeException(argumentName, actualValue, formattedMessage));
            }
        }

        /// <summary>
        /// Argument was out of range where it had to be greater than 0 in the integer value
        /// </summary>
        /// <param name="argumentValue"></param>
        /// <param name="argumentName"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ArgumentIsGreaterThanZero(int argumentValue, string argumentName)
        {
            // Zero fails as well as negatives: 0 for "count" reports "Expecting argument count to
            // be greater than zero but is 0".
            Check.ArgumentIsInRangeWhen(argumentValue > 0, argumentName, argumentValue, "Expecting argument {0} to be greater than zero but is {1}", argumentName, argumentValue);
        }

        /// <summary>
        /// A property that Must be overridden by the user was not
        /// </summary>
        /// <param name="propertyName">name of the unimplemented property</param>
        /// <param name="declaringType">type that is expected to be </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void PropertyMustBeOverridden(string propertyName, Type declaringType)
        {
            // The arguments are checked first because declaringType.FullName is read to build the
            // message.
            Check.ArgumentNotNull(propertyName, "propertyName");
            Check.ArgumentNotNull(declaringType, "declaringType");

            string message = string.Format("Property {0} must be overridden in all subclasses of declaring type {1}", propertyName, declaringType.FullName);

            // Passes false, so under the default settings this always throws
            // NotImplementedException.
            Check.HandleError(false, message, new NotImplementedException(message));
        }

        /// <summary>
        /// Ensures that an array contains elements
        /// </summary>
        /// <param name="arrayToTest">array that is tested to ensure it contains elements</param>        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ArrayArgumentContainsElements(object[] arrayToTest, string nameOfArray)
        {
            // A null array raises ArgumentNullException under the default settings, and an empty
            // one goes through Assert.
            Check.ArgumentNotNull(arrayToTest, nameOfArray);
            Check.Assert(arrayToTest.Length > 0, "Expecting array '{0}' to contain elements", nameOfArray);
        }

        /// <summary>
        /// Asserts that a cast has returned something other than null
        /// </summary>
        /// <param name="castedAfterAs">result of the cast</param>
        /// <param name="variableName">name of variable being cast</param>
        /// <param name="originalType">type expecting to use to be cast, should be typeof() of variable being cast</param>
        /// <param name="typeExpectingToBeCastInto">type to cast into to use, should be typeof() of type being cast into</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CastWasSuccessful(object castedAfterAs, string variableName, Type originalType, Type typeExpectingToBeCastInto)
        {
            // Both types are checked before their FullName is read for the message. A null
            // castedAfterAs is the failure this method tests for.
            Check.ArgumentNotNull(originalType, "originalType");
            Check.ArgumentNotNull(typeExpectingToBeCastInto, "typeExpectingToBeCastInto");

            Check.VariableNotNull(castedAfterAs, "Expecting variable {0} of type {1} to be able to be cast into {2}", variableName, originalType.FullName, typeExpectingToBeCastInto.FullName);
        }

        /// <summary>
        /// A method that must be overridden by the programmer was not overridden
        /// </summary>
        /// <param name="type">type that should have issue</param>
        /// <param name="className">class name</param>
        /// <param name="methodName">name of method that should have been overridden</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void MethodMustBeOverridden(Type type, string className, string methodName)
        {
            // type must not be null, because its FullName is read for the message.
            Check.Fail("Type {0} must override {1} from class {2}", type.FullName, methodName, className);
        }

        #region Utility methods

        /// <summary>
        /// Formats a message with the appropriate formatStrings.  If formatStrings is null, does not do anything
        /// </summary>
        /// <param name="message">message containing string.Format compatable parameters in the localized text</param>
        /// <param name="formatStrings">parameters used in the formatting</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string FormatMessage(string message, object[] formatStrings)
        {
            // Without format parameters the message is returned as is, braces included, so "{0}"
            // stays literal text.
            string outString = message;

            if (formatStrings != null && formatStrings.Length > 0)
            {
                try
                {
                    outString = string.Format(message, formatStrings);
                }
                catch (FormatException fe)
                {
                    //Replace subsitution starting characters
                    message = message.Replace('{', '[').Replace('}', ']');

                    StringBuilder sb = new StringBuilder(string.Format("Format failure on error message '{0}' with parameters (", message));

                    int counter = 1;

                    foreach (object parameter in formatStrings)
                    {
                        // Parameters are numbered from 1 and null shows as empty, so ("a", null)
                        // is listed as 1:'a',2:''.
                        sb.Append(string.Format("{0}:'{1}'", counter, parameter == null ? string.Empty : parameter.ToString()));
                        // The comma goes only between entries, never after the last one.
                        if (counter++ < formatStrings.Length)
                        {
                            sb.Append(",");
                        }
                    }

                    sb.Append(")");

                    // Fail gets no format parameters here, so the nested FormatMessage returns the
                    // text without formatting and cannot recurse.
                    Check.Fail(fe, sb.ToString());
                }
            }

            // After a format failure with throwing turned off, outString still holds the raw
            // message, and that is what the caller gets back.
            return outString;
        }

        /// <summary>
        /// Assert that the test is false, if it isn't fail with message and any format parameters. 
        /// </summary>
        /// <param name="assertionToBeFalse">assertion to be tested for false</param>
        /// <param name="message">Message to display in the message box, should follow string.Format guidelines</param>
        /// <param name="formatStrings">Format parameters, which should match string.Format positional parameters</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AssertIsFalse(bool assertionToBeFalse, string message, params object[] formatStrings)
        {
            Check.Assert(!assertionToBeFalse, message, formatStrings);
        }

        /// <summary>
        /// Check to see if the guid value is empty, if it is fail the verification.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="guidName"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GuidNotEmpty(Guid id, string guidName)
        {
            Check.Assert(id != Guid.Empty, "Expecting guid {0} to not be empty", id);
        }

        /// <summary>
        /// Check to see if the guid value it empty, if it isn't fail the verification.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="guidName"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GuidIsEmpty(Guid id, string guidName)
        {
            Check.Assert(id == Guid.Empty, "Expecting guid {0} to be empty", id);
        }

        /// <summary>
        /// Asserts that a variable is null
        /// </summary>
        /// <param name="value"></param>
        /// <param name="message"></param>
        /// <param name="formatParameters"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void VariableIsNull(object value, string message, params object[] formatParameters)
        {
            Check.Assert(value == null, message, formatParameters);
        }

        /// <summary>
        /// Method that asserts that the Guid parameter is NOT empty.
        /// </summary>
        /// <param name="guid">the guid to tests</param>
        /// <param name="variableName">Name of the variable being checked.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AssertThatGuidIsNotEmpty(Guid guid, string variableName)
        {
            if (guid == Guid.Empty)
            {
                Check.Assert(false, "Expecting {0} guid to not be empty", variableName);
            }
        }

        #endregion

        #endregion
    }
}
