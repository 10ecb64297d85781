// Stand-in for the POS front-of-house API's check DTO (Aloha.CheckDto): the check as the POS core
// DB package returns it for ICheckOps.Query. Members are added here as the parts call them.
using System;

namespace Aloha
{
    [Serializable]
    public partial class CheckDto : ProtoBufferIdDto<CheckDto>
    {
    }
}
