using System;

namespace DaltaDex
{
    /// <summary>
    /// Although these are plain statics, they are mutable fields, so any caller can change the
    /// numbers at run time.
    /// </summary>
    [Serializable]
    public static class LoyaltyStatus
    {
        public static int Opened = 1;        // 'Opened' member account with undefined/undetermined number of achieved levels of status
        public static int Pending = 2;       // 'Pending' member account with undefined/undetermined number of achieved levels of status
        public static int Accepted = 3;      // 'Accepted' member account with undefined/undetermined number of achieved levels of status
        public static int Closed = 4;        // 'Closed' member account with undefined/undetermined number of achieved levels of status
        public static int Deleted = 5;       // 'Deleted' member account with undefined/undetermined number of achieved levels of status
    } // public static class LoyaltyStatus

    [Serializable]
    public class ZallenixLoyaltyResult
    {
		/// <summary>The code of a result without error.</summary>
		public const int NO_ERROR = 0;

		/// <summary>
		/// OK to initialize
		/// </summary>
		public ZallenixLoyaltyResult()
        {
            Code = 0;
            Message = "OK";
			UserMessage = String.Empty;
			// The default result reports Code 0 and "OK" and sets eFreqError to false, as does
			// the exception constructor.
			eFreqError = false;
			TransactionTypeValue = TransactionType.Unknown;
        }

		/// <summary>
		/// Initialize with the exception
		/// </summary>
		public ZallenixLoyaltyResult(Exception ex)
        {
            Code = -1;
            Message = ex.Message;
            UserMessage = "An error has occurred: " + ex.Message;
			eFreqError = false;
			TransactionTypeValue = TransactionType.Unknown;
        }

		/// <summary>
		/// Initialize with the separate fields
		/// </summary>
		public ZallenixLoyaltyResult(int code, string message, bool loyaltyError, TransactionType trType = TransactionType.Unknown)
		{
			Code = code;
			Message = message;
			eFreqError = loyaltyError;
			TransactionTypeValue = trType;
		}

        /// <summary>
        /// Code is 0 for the default result, -1 when built from an exception, and caller-defined
        /// otherwise.
        /// </summary>
        public long Code { get; set; }

        public string Message { get; set; }

		public string UserMessage { get; set; }

		public TransactionType TransactionTypeValue { get; set; }

		public bool eFreqError { get; set; }

		public override string ToString()
		{
			return string.Format("ZallenixLoyaltyResult Code: {0}, Message: {1}", Code, Message);
		}
    } // public class ZallenixLoyaltyResult
} // namespace DaltaDex
