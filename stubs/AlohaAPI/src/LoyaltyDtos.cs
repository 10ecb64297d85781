// Stand-in for the POS front-of-house API's loyalty messages (namespace Aloha.Loyalty) that an integration
// sends to a terminal through the POS messaging: only the members that the parts read.
using System;

namespace Aloha.Loyalty
{
    [Serializable]
    public class LoyaltyUpdateResponseDto : ProtoBufferDto<LoyaltyUpdateResponseDto>
    {
        public uint TerminalId { get; set; }
    }

    [Serializable]
    public class LoyaltyCardDetectedDto : ProtoBufferDto<LoyaltyCardDetectedDto>
    {
        public uint TerminalId { get; set; }
    }

    [Serializable]
    public class LoyaltyAcceptDiscountsResponseDto : ProtoBufferDto<LoyaltyAcceptDiscountsResponseDto>
    {
        public uint TerminalId { get; set; }
    }
}
