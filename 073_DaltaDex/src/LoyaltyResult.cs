using System;

namespace DaltaDex
{
    /// <summary>
    /// This class contains the response from all the calls, foracode. 
    /// the data can be huge, so, a way to stream this would have been better.
    /// </summary>
    [Serializable]
    public class LoyaltyResult
    {
        public string failureReason;
        public object data;
        public Exception exception;
    } // public class LoyaltyResult
} // namespace DaltaDex
