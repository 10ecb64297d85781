/*
 * Holds the reply to a transaction-complete post, either read from the service's JSON or filled in
 * by RemoteHost when the call throws.
 */
using Newtonsoft.Json;

namespace TalvaTor
{
    public class PosTransactionCompleteResponse
    {
        [JsonProperty(PropertyName = "MemberID")]
        public string CustomerId { get; set; }

        [JsonProperty(PropertyName = "Message")]
        public string Message { get; set; }

        [JsonProperty(PropertyName = "TimeStamp")]
        public string Timestamp { get; set; }

        [JsonProperty(PropertyName = "ErrorID")]
        public int ErrorId { get; set; }
    }
}
