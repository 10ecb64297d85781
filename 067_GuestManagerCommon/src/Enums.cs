/*
 * Defines the shared enumerations for alerts, attributes, checks, logging, searches, emails,
 * floor-plan scaling and seat printing; none of them holds logic, so they are used only through
 * their numeric values and, where marked, their names under data-contract serialization. Two of
 * them, AttributeType and GuestSearch, are flag sets meant to be combined bitwise. Two others,
 * AttributeFunction and AttributeLocation, number their members in blocks of a hundred, so a
 * value's hundreds place shows which group it belongs to.
 */
using System;
using System.Runtime.Serialization;

namespace GuestManagerCommon
{
    /// <summary>
    /// Every member carries EnumMember, so under data-contract serialization each travels by its
    /// member name; renaming a member changes its serialized form even though its number stays the
    /// same.
    /// </summary>
    public enum AlertLevel
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        Level1 = 1,
        [EnumMember]
        Level2 = 2,
        [EnumMember]
        Level3 = 3
    }

    public enum AssignServerWhenSeating
    {
        Never = 0,
        Always = 1,
        WhenNoServerAssigned = 2
    }

    public enum AssociationType
    {
        One = 0,
        Many = 1
    }

    /// <summary>
    /// Values are grouped by hundreds: 1 to 3 form the first block, then 101 to 104, 201 to 208 and
    /// 301 to 302, with Custom on its own at 1000. Adding a member inside its block's gap keeps the
    /// grouping intact.
    /// </summary>
    public enum AttributeFunction
    {
        None = 0,
        Vip = 1,
        FirstTime = 2,
        Incomplete = 3,
        SeatSoon = 101,
        SeatWarning = 102,
        Paged = 103,
        Occasion = 104,
        OnlineReservation = 201,
        InStoreReservation = 202,
        Confirmation = 203,
        Arrived = 204,
        NotArrived = 205,
        CallAhead = 206,
        OnlineAhead = 207,
        Reservation = 208,
        CheckPrinted = 301,
        CheckTendered = 302,
        Custom = 1000
    }

    /// <summary>
    /// For 1xx to 5xx the hundreds place picks the list and the last two digits pick the same slot
    /// in each list. For example, 305 is list 3 (split wait list) with slot 05 (info bar icons),
    /// which lines up with 105 for the main wait list. Reservation entries (6xx) use their own slot
    /// numbering, selections start at 1001 and table visuals at 2001.
    /// </summary>
    public enum AttributeLocation
    {
        None = 0,
        WaitListExpectedTimeColumnIcon = 101,
        WaitListNameColumnLeftIcons = 102,
        WaitListNameColumnRightIcons = 103,
        WaitListNameColumnUpperRightIcon = 104,
        WaitListInfoBarIcons = 105,
        WaitListRowBackgroundBrush = 106,
        WaitListTimerColumnBrush = 107,
        WaitListQuoteColumnBrush = 108,
        MiniWaitListExpectedTimeColumnIcon = 201,
        MiniWaitListNameColumnLeftIcons = 202,
        MiniWaitListNameColumnRightIcons = 203,
        MiniWaitListNameColumnUpperRightIcon = 204,
        MiniWaitListInfoBarIcons = 205,
        MiniWaitListRowBackgroundBrush = 206,
        MiniWaitListTimerColumnBrush = 207,
        MiniWaitListQuoteColumnBrush = 208,
        SplitWaitListExpectedTimeColumnIcon = 301,
        SplitWaitListNameColumnLeftIcons = 302,
        SplitWaitListNameColumnRightIcons = 303,
        SplitWaitListNameColumnUpperRightIcon = 304,
        SplitWaitListInfoBarIcons = 305,
        SplitWaitListRowBackgroundBrush = 306,
        SplitWaitListTimerColumnBrush = 307,
        SplitWaitListQuoteColumnBrush = 308,
        HoldListExpectedTimeColumnIcon = 401,
        HoldListNameColumnLeftIcons = 402,
        HoldListNameColumnRightIcons = 403,
        HoldListNameColumnUpperRightIcon = 404,
        HoldListInfoBarIcons = 405,
        HoldListRowBackgroundBrush = 406,
        HoldListTimerColumnBrush = 407,
        HoldListQuoteColumnBrush = 408,
        SeatedListExpectedTimeColumnIcon = 501,
        SeatedListNameColumnLeftIcons = 502,
        SeatedListNameColumnRightIcons = 503,
        SeatedListNameColumnUpperRightIcon = 504,
        SeatedListInfoBarIcons = 505,
        SeatedListRowBackgroundBrush = 506,
        SeatedListTimerColumnBrush = 507,
        SeatedListQuoteColumnBrush = 508,
        ReservationGuestColumnLeftIcons = 601,
        ReservationGuestColumnRightIcons = 602,
        ReservationTableColumnIcon = 603,
        ReservationInfoBarIcons = 604,
        ReservationRowBackgroundBrush = 605,
        AddGuestToWaitListSelection = 1001,
        SeatUnlistedSelection = 1002,
        AddChangeReservationSelection = 1003,
        TableBackground = 2001,
        TableIcons1 = 2002,
        TableIcons2 = 2003,
        TableIcons3 = 2004,
        TableIcons4 = 2005,
        TableIcons5 = 2006,
        TableIcons6 = 2007,
        TableIcons7 = 2008,
        TableIcons8 = 2009,
        TableIcons9 = 2010
    }

    /// <summary>
    /// A byte-sized flag set whose members are distinct powers of two. A combination such as Table
    /// | Guest gives 3, and membership is tested by masking, for example (value &amp; WaitList) !=
    /// 0. Only five of the eight bits are used.
    /// </summary>
    [Flags]
    public enum AttributeType : byte
    {
        None = 0,
        Table = 1,
        Guest = 2,
        WaitList = 4,
        Requests = 8,
        Unlisted = 16
    }

    /// <summary>
    /// Declared as a data contract with EnumMember on every member, so the service exchanges these
    /// values by name. Unknown at 0 is also what a default-initialized field holds.
    /// </summary>
    [DataContractAttribute(Namespace = "http://GuestManagerServices")]
    public enum CheckStatus
    {
        [EnumMember]
        Unknown = 0,
        [EnumMember]
        Open = 1,
        [EnumMember]
        Ordered = 2,
        [EnumMember]
        Printed = 3,
        [EnumMember]
        Paid = 4,
        [EnumMember]
        Closed = 5
    }

    public enum ConfigLoggingLevel
    {
        Debug = 0,
        Info = 1,
        Error = 2
    }

    public enum ConfirmCodeDisplay
    {
        None = 0,
        ColorCodes = 1,
        TextCodes = 2
    }

    /// <summary>
    /// None at 0 is the value a default-initialized field carries, so an unset sort order reads as
    /// None rather than Ascending.
    /// </summary>
    [DataContractAttribute(Namespace = "http://GuestManagerServices")]
    public enum DataSetSortOrder
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        Ascending = 1,
        [EnumMember]
        Descending = 2
    }

    public enum EmailType
    {
        Unknown = 0,
        BookReservation = 1,
        CancelReservation = 2,
        MoveReservation = 3,
        RemindReservation = 4
    }

    public enum FloorPlanScaling
    {
        None = 0,
        Larger = 1,
        Smaller = 2,
        Both = 3
    }

    /// <summary>
    /// Flag set for choosing which fields a guest search matches. For example, Name | Phone is 3
    /// and Email | ConfirmationNo is 20.
    /// </summary>
    [Flags]
    public enum GuestSearch
    {
        None = 0,
        Name = 1,
        Phone = 2,
        Email = 4,
        ExactName = 8,
        ConfirmationNo = 16
    }

    /// <summary>
    /// Values are distinct powers of two from 1 to 512, but the enum has no Flags attribute. A
    /// combined value such as AllVIP | Notes (260) is still legal, but ToString prints it as the
    /// number 260 rather than as member names.
    /// </summary>
    public enum GuestSeatPrint
    {
        Always = 1,
        Never = 2,
        AllVIP = 4,
        VIP1 = 8,
        VIP2 = 16,
        VIP3 = 32,
        VIP4 = 64,
        VIP5 = 128,
        Notes = 256,
        History = 512
    }
}
