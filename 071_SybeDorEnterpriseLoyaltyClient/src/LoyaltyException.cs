using System;
using System.Linq;

namespace SybeDorEnterpriseLoyaltyClient
{
    /// <summary>
    /// Excpetion thrown from Loyalty
    /// </summary>
    public class LoyaltyException : Exception
    {
        /// <summary>
        /// Defaults to ZallenixError when no code is given.
        /// </summary>
        public ErrorCodes ErrorCode { get;private set; }

        /// <summary>
        /// Constructs the loyalty exception
        /// </summary>
        /// <param name="reason">The reason for the error</param>
        public LoyaltyException(string reason) : base(reason)
        {
            this.ErrorCode = ErrorCodes.ZallenixError;
        }

        public LoyaltyException(string reason, ErrorCodes errorCode) : base(reason)
        {
            this.ErrorCode = errorCode;
        }
        /// <summary>
        /// Used by LoyaltyClient to wrap a failure reported by the service, keeping the service's
        /// code and any exception it sent.
        /// </summary>
        public LoyaltyException(string reason, ErrorCodes errorCode, Exception innerException) : base(reason, innerException)
        {
            this.ErrorCode = errorCode;
        }
    }

    /// <summary>
    /// Base class for exception when there is something wrong with a check
    /// </summary>
    public abstract class LoyaltyCheckException : LoyaltyException
    {
        /// <summary>
        /// Constructs the exception
        /// </summary>
        /// <param name="reason">The reason for the exception</param>
        protected LoyaltyCheckException(string reason) : base(reason) { }
    }

    /// <summary>
    /// Exception thrown when within Loyalty when the expected check is not found
    /// </summary>
    public class LoyaltyCheckNotFoundException : LoyaltyCheckException
    {
        /// <summary>
        /// Constructs the exception
        /// </summary>
        /// <param name="id">The id of the check that was not found</param>
        public LoyaltyCheckNotFoundException(int id) : base(string.Format("Check {0} not found", id)) { }
    }

    /// <summary>
    /// Exception thrown when a check within Loyalty is already closed when accessed for application of comp
    /// </summary>
    public class LoyaltyCheckClosedException : LoyaltyCheckException
    {
        /// <summary>
        /// Constructs the exception
        /// </summary>
        /// <param name="id">If of hte check that is closed</param>
        public LoyaltyCheckClosedException(int id) : base(string.Format("Check {0} is already closed", id)) { }
    }

    /// <summary>
    /// Base exception class if the was something wrong with an employee
    /// </summary>
    public abstract class LoyaltyEmployeeException : LoyaltyException
    {
        /// <summary>
        /// Constructs the exception
        /// </summary>
        /// <param name="reason">The reason for the exception</param>
        protected LoyaltyEmployeeException(string reason) : base(reason) { }
    }

    /// <summary>
    /// Exception thrown when the expected employee was not found
    /// </summary>
    public class EmployeeNotFoundException : LoyaltyEmployeeException
    {
        /// <summary>
        /// Constructs the exception
        /// </summary>
        /// <param name="id">The id of the employee not found</param>
        public EmployeeNotFoundException(int id) : base(string.Format("Employee {0} not found", id)) { }
    }

    /// <summary>
    /// Exception thrown when a employee was not logged in 
    /// </summary>
    public class EmployeeNotLoggedInException : LoyaltyEmployeeException
    {
        /// <summary>
        /// Constructs the exception
        /// </summary>
        /// <param name="id">The id of the employee that was not logged in</param>
        public EmployeeNotLoggedInException(int id) : base(string.Format("Employee {0} was not logged in", id)) { }
    }

    /// <summary>
    /// Exception thrown when a employee was not clocked in 
    /// </summary>
    public class EmployeeNotClockedInException : LoyaltyEmployeeException
    {
        /// <summary>
        /// Constructs the exception
        /// </summary>
        /// <param name="id">The id of the employee that was not clocked in</param>
        public EmployeeNotClockedInException(int id) : base(string.Format("Employee {0} was not clocked in", id)) { }
    }
}
