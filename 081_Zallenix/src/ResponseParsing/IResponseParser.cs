using Zallenix.Loyalty.Givex.Messaging;

namespace ResponseParsing
{
    /// <summary>
    /// Turns requests into text and text replies into typed responses.
    /// </summary>
    internal interface IResponseParser
    {
        string SerializeRequest(object request);
        TResult ParseResponse<TResult>(string response) where TResult : GivexResponse;
        /// <summary>
        /// Hides part of a sensitive value before it is logged or shown.
        /// </summary>
        string MaskValue(string value);
        string GetSessionId();
    }
}
