/*
 * The payload of each LoyaltyOperationResult event, which RequestThenWait reads.
 */
using TelteBex;
using System;

namespace SybeDorEnterpriseLoyaltyClient
{
    [Serializable]
    public class LoyaltyResult
    {
        /// <summary>
        /// A non-empty failureReason marks failure; data is read only otherwise.
        /// </summary>
        public string failureReason;
        public object data;

        public Exception exception;

        public ErrorCodes errorCode;
    }
}
