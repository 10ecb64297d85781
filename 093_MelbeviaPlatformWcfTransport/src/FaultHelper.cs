using System;
using System.ServiceModel;
using System.Text;

using Melbevia.Platform.Logging;

namespace Melbevia.Platform.WcfTransport
{
	/// <summary>
	/// Definition of the FaultHelper class.
	///	
	/// This class provides methods to simplify the use of WCF faults.
	/// 
	/// The methods in this class generate appropriate WCF faults, log information about them,
	/// and then throw them.	
	/// </summary>
	public static class FaultHelper
	{
		private static ILogger _logger;
		/// <summary>
		/// This method throws a valid WCF fault exception.
		/// 
		/// This method creates the following objects:
		/// 
		///		System.ServiceModel.FaultException		Standard WCF exception.
		///		Reason									Standard WCF exception.
		///		ReasonText								Standard WCF exception. The English language reason for the fault.
		/// </summary>
		/// <param name="message">The message to log and to associate with the exception.</param>
		/// <param name="exception">The (optional) initial exception that caused this.</param>
		public static void ThrowServiceFault(string message, Exception exception)
		{
			// With no inner exception only a plain FaultException is thrown, and the message is
			// logged unchanged.
			if (exception == null)
			{
				Log.Error(message);
				throw new FaultException(message);
			}
			StringBuilder builder = new StringBuilder(message);
			builder.Append(" Exception:");
			builder.Append(exception.Message);
			Exception currentException;
			// Walks the whole InnerException chain so every nested message lands in one log line,
			// e.g. "Failed. Exception:A InnerException:B InnerException:C".
			for(currentException = exception.InnerException; currentException != null; currentException = currentException.InnerException)
			{
				builder.Append(" InnerException:");
				builder.Append(currentException.Message);
			}
			Log.Error(builder.ToString());
			// The fault is typed on the runtime type of the caught exception, so clients see
			// FaultException of that type with the built text as reason.
			FaultException resultException = CreateFaultException(exception, builder.ToString());
			// If no matching fault constructor is found, nothing is thrown and the method returns
			// normally.
			if(resultException != null)
				throw resultException;
		}
		/// <summary>
		/// This method throws a WCF fault exception of the type provided.
		/// 
		/// This method creates the objects the same as <see cref="ThrowServiceFault(string,Exception)"/> 
		/// with the only difference is the fault exception (and fault type) will be of the type provided in the
		/// exceptionType parameter.
		/// </summary>
		/// <param name="message">The message to log and to associate with the exception.</param>
		/// <param name="exception">The (optional) initial exception that caused this.</param>
		/// <param name="exceptionTypeToThrow">The type of exception to throw.  It must be a concrete (non-abstract) exception type
		/// derived from System.Exception.  If empty, a System.ServiceModel.FaultException will be thrown (which is the same as
		/// with the base implementation ThrowServiceFault.</param>
		public static void ThrowServiceFault(string message, Exception exception, Type exceptionTypeToThrow)
		{
			// Unlike the two-argument overload, a null exception is allowed here and only the
			// message is used.
			StringBuilder builder = new StringBuilder(message);
			if (exception != null)
			{
				builder.Append(" Exception:");
				builder.Append(exception.Message);
				Exception currentException;
				for(currentException = exception.InnerException; currentException != null; currentException = currentException.InnerException)
				{
					builder.Append(" InnerException:");
					builder.Append(currentException.Message);
				}
			}
			string messageToSend=builder.ToString();
			Log.Error(messageToSend);
			if (exceptionTypeToThrow == null)
				throw new FaultException(messageToSend);
			Exception exceptionToThrow = null;
			// The type must have a public constructor taking a single string; without one the
			// method returns without throwing.
			System.Reflection.ConstructorInfo exceptionConstructor = exceptionTypeToThrow.GetConstructor(new System.Type[] { typeof(string) });
			if (exceptionConstructor != null)
			{
				exceptionToThrow = exceptionConstructor.Invoke(new object[] { messageToSend }) as Exception;
				FaultException impliedException = CreateFaultException(exceptionToThrow, messageToSend);
				if (impliedException != null)
					throw impliedException;
			}
		}

		private static FaultException CreateFaultException(Exception exception, string message)
		{
			FaultException result = null;
			// Builds FaultException of T for the exception's runtime type and looks for the (T,
			// string) constructor; a null result means the caller throws nothing.
			Type faultExceptionType = typeof(FaultException<>).MakeGenericType(exception.GetType());
			System.Reflection.ConstructorInfo faultExceptionConstructor = faultExceptionType.GetConstructor(new System.Type[] { exception.GetType(), typeof(string) });
			if (faultExceptionConstructor != null)
				result = faultExceptionConstructor.Invoke(new object[] { exception, message }) as FaultException;

			return result;
		}

		private static ILogger Log
		{
			get 
			{
				// Logger is created lazily on first use; the check is not locked, so concurrent
				// first calls may each create one.
				if (_logger == null)
					_logger = LoggingFactory.GetLogger();
				return _logger;
			}
		}
	}
}
