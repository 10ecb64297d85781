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
        /// Decodes a serialized message into readable text for the log; nothing is hidden.
        /// </summary>
        string DecodeForLog(string value);
        string GetProviderName();
    }
}
