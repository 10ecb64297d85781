namespace DrariRio
{
    using SybeDorEnterpriseLoyaltyClient;

    /// <summary>
    /// Exception indicating that the enterprise system did not accept the card number.
    /// </summary>
    public class InvalidCardException : LoyaltyException
    {
        /// <summary>
        /// Initializes a new instance of the InvalidCardException class, keeping the error code of
        /// the loyalty error it stands for.
        /// </summary>
        public InvalidCardException(string message, LoyaltyException innerException)
            : base(message, innerException.ErrorCode, innerException)
        {
        }
    }
}
