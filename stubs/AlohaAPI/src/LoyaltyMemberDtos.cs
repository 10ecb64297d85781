// Stand-in for the POS front-of-house API's loyalty member data (namespace Aloha: the check's loyalty
// members and their cards as IAlohaData returns them) and the loyalty messages an integration sends to a
// terminal (namespace Aloha.Loyalty): only the members that the parts read and write.
using System;
using System.Collections.Generic;

namespace Aloha
{
    [Serializable]
    public class LoyaltyCardInfoDto
    {
        public string LoyaltyProvider { get; set; }
        public string CardName { get; set; }
        public string CardNumber { get; set; }
        public uint AssignmentId { get; set; }
        public string CheckText { get; set; }
        public string VoucherText { get; set; }
        public string GuestText { get; set; }
        public bool RedeemRewards { get; set; }
        public bool IsCarryOverCard { get; set; }
        public uint ManagerOverrideForCardSeries { get; set; }
        public uint ManagerOverrideForManualCardEntry { get; set; }
        public uint ManagerOverrideForMaxVisits { get; set; }
    }

    [Serializable]
    public class LoyaltyMemberDto
    {
        public LoyaltyCardInfoDto CardInfo { get; set; }
        public bool? IsOnline { get; set; }
        public bool? IsAssignedOnline { get; set; }
        public bool IsForgottenCard { get; set; }
    }

    public partial class CheckDto
    {
        public bool IsClosed { get; set; }
        public List<LoyaltyMemberDto> LoyaltyMembers { get; set; }
        /// <summary>The check's object attributes by name.</summary>
        public Dictionary<string, string> Attributes { get; set; }
    }

    public partial class CheckDto
    {
        public uint TableId { get; set; }
        public uint TableDefId { get; set; }
        public uint QueueId { get; set; }
        public uint RevenueCenterId { get; set; }
        /// <summary>The employee the check's tips go to.</summary>
        public uint TippableEmployeeId { get; set; }
    }

    public partial class EntryDto
    {
        public uint ParentCheckItemId { get; set; }
        public int OrderModeId { get; set; }
        public DateTime OrderTime { get; set; }
        public double DiscountPrice { get; set; }
        public bool IsComp { get; set; }
        public bool IsPromo { get; set; }
        public int SplitFactor { get; set; }
        public bool SplitPrimary { get; set; }
    }

    [Serializable]
    public class CheckCollectionDto : ProtoBufferCollectionDto<CheckCollectionDto, CheckDto>
    {
    }
}

namespace Aloha.Loyalty
{
    /// <summary>The loyalty message kinds a terminal takes through the POS messaging.</summary>
    public enum LoyaltyUpdateCommand
    {
        Assign = 1,
        ConfigurationUpdated = 2,
    }

    /// <summary>What the POS sends when a check's loyalty cards need an update.</summary>
    [Serializable]
    public class LoyaltyUpdateRequestedDto : ProtoBufferDto<LoyaltyUpdateRequestedDto>
    {
        public CheckDto Check { get; set; }
        public EmployeeDto Employee { get; set; }
        public uint CheckId { get; set; }
        public uint EmployeeId { get; set; }
        public uint TerminalId { get; set; }
        public ulong Timestamp { get; set; }
    }

    [Serializable]
    public class LoyaltyAddMembersDto : ProtoBufferDto<LoyaltyAddMembersDto>
    {
        public uint CheckId { get; set; }
        public uint TerminalId { get; set; }
        public uint EmployeeId { get; set; }
        public List<LoyaltyMemberDto> Members { get; set; }
    }

    [Serializable]
    public class LoyaltyUpdateConfigurationDto : ProtoBufferDto<LoyaltyUpdateConfigurationDto>
    {
        [Serializable]
        public class Series
        {
            public string SeriesPrefix { get; set; }
            public int CardNumberLength { get; set; }
        }

        public uint TerminalId { get; set; }
        public string AssignButtonText { get; set; }
        public string AssignButtonTextAlternate { get; set; }
        public string MemberReportButtonText { get; set; }
        public bool MaskLoyaltyCardNumbers { get; set; }
        public List<Series> CardSeries { get; set; }
        public bool IsOnline { get; set; }
    }
}
