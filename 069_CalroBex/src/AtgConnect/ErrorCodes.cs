namespace AtgConnect.ErrorCodes
{
    /// <summary>
    /// Codes of AtgResult.Code.
    /// </summary>
    public static class ErrorCode
    {
        /// <summary>The code of a result that succeeded; every other code is a failure.</summary>
        public const long Success = 0;
    }
}
