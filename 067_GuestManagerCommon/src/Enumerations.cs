/*
 * Defines the shared enumerations used by guest manager services and clients: reservation and wait
 * list states, display and navigation options, printing, locking and seating settings. Some are
 * bit sets combined with bitwise OR. Some carry DataContract and EnumMember so WCF can send them.
 * The rest are plain choices whose integer values matter wherever they are stored or compared.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System;

namespace GuestManagerCommon
{
    /// <summary>
    /// Each member after None is a distinct power of two, so values can be OR-ed into one mask,
    /// e.g. WalkIn | CallAhead = 0x18; without the Flags attribute, ToString of that mask gives the
    /// number 24 rather than member names.
    /// </summary>
    public enum ReasonType
    {
        None                    = 0x0,
        FutureReservation       = 0x1,
        Reservation             = 0x2,
        ReservationCheckedIn    = 0x4,
        WalkIn                  = 0x8,
        CallAhead               = 0x10,
        CallAheadCheckedIn      = 0x20,
        OnlineAhead             = 0x40,
		OnlineAheadCheckedIn = 0x80,
    }

    public enum NewZoneNavigation
    {
        Next   = 0,
        NextPrev = 1,
        Select   = 2
    }

    public enum ListNavigation
    {
       None          = 0,
       Page          = 1,
       Line          = 2,
       Scroll        = 3,
       PageAndScroll = 4,
       LineAndScroll = 5
    }

    public enum ShowTableTimers
    {
        Yes = 0,
        No = 1,
        Selected = 2
    }

    /// <summary>
    /// No member is zero, so default(LockerSourceType) and any unset field hold 0, which matches
    /// neither Local nor Online.
    /// </summary>
    public enum LockerSourceType
    {
        Local = 1,
        Online = 2
    }

    public enum PagedPartySorting
    {
        None = 0,
        VeryTop = 1
    }

    public enum ServerNameDisplay
    {
        NickName = 0,
        First = 1,
        Last = 2,
        LastFirst = 3,
        FirstLast = 4,
        LastNickName = 5,
        NickNameLast = 6,
        FirstLastInitial = 7
    }

    public enum RemainingReservation
    {
        NotSeated = 1,
        NotCheckedIn = 2,
        NotOnWaitingList = 3
    }

    public enum IconDisplayMode
    {
        Single       = 0,
        StackPanel   = 1,
        WrapPanel    = 2
    }

    public enum SeatingAttributeType
    {
        None           = 0,
        Accomodations  = 1,
        Table          = 2,
        Area           = 3,
        General        = 4
    }

    /// <summary>
    /// Members take implicit values 0 to 4 in declaration order, so inserting a member before
    /// ServerRotation changes the stored numbers of every member after it.
    /// </summary>
    public enum SuggestedSeatingCalculation
    {
        None,                                   //Disable
        TableSeatingEfficiency,                 //Prefer table with partysize close to seat size     
        ServerTableCapacity,                    //Prefer server with fewest tables being served by number of tables (like a 1-2-3 server rotation)
        ServerSeatCapacity,                     //Prefer server with fewest seats being served by number of seats
        ServerRotation,                         //Assigns to next server in a predefined order
    }

    /// <summary>
    /// DataContract with EnumMember lets WCF serialize the value by member name in this namespace,
    /// so only members marked EnumMember can be sent.
    /// </summary>
    [DataContract( Namespace = "http://GuestManagerServices" )]
    public enum PartySizeRestrictions
    {
        [EnumMember]
        Standard,
        [EnumMember]
        OverridePartySize
    }

    public enum RoundingOption
    {
        [EnumMember]
        None,
        [EnumMember]
        Nearest,
        [EnumMember]
        AlwaysUp,
        [EnumMember]
        AlwaysDown
    }

    public enum YesNoMgr
    {
        No,
        Yes,
        MgrApproval
    }

    public enum YesNoPrompt
    {
        No,
        Yes,
        Prompt
    }

    /// <summary>
    /// Bits combine, e.g. Bold | JustifyCenter | VerticalCenter = 0x122; nothing in the type
    /// prevents setting two justify bits or two vertical bits at once.
    /// </summary>
    [Flags]
    public enum TextAttributes
    {
        None            = 0x00000000,
        Wrap            = 0x00000001,
        Bold            = 0x00000002,
        Italic          = 0x00000004,
        JustifyLeft     = 0x00000008,
        JustifyRight    = 0x00000010,
        JustifyCenter   = 0x00000020,
        VerticalTop     = 0x00000040,
        VerticalBottom  = 0x00000080,
        VerticalCenter  = 0x00000100,
    }

    [Flags]
    public enum PrintType : byte
    {
        None = 0x00,
        SeatChit = 0x01,
        GreetChit = 0x02,

        /// <summary>
        /// 0xFF sets all eight bits of the byte, so it includes SeatChit and GreetChit, and a test
        /// such as (value &amp; SeatChit) != 0 succeeds for it.
        /// </summary>
        IncludeAll = 0xFF
    }

    public enum SiteData
    {
        DefaultTable = 1,
		Other = 2,
    }
    
    public enum PartyAttributeEventType
    {
       None = 0,
       ClearAll = 1,
       AddUpdateListed = 2,
       DeleteListed = 3,
       SetEntireList = 4
    }

    /// <summary>
    /// Backed by long, so bits up to 1L &lt;&lt; 63 fit; the shifts give 1, 2, 4, 8, 16 and 32,
    /// which can be OR-ed together into one value.
    /// </summary>
    public enum WellKnownAttributes : long
    {
        None = 0,
        Incomplete = 1L << 0,
        FirstTime = 1L << 1,
        VIPVisit = 1L << 2,
        CheckPrinted = 1L << 3,
        CheckTendered = 1L << 4,
        TableClosed = 1L << 5,
    }

    public enum PrintUsing
    {
        NoPrinter = 0,
        DirectPrinter = 1,
        WindowsPrinter = 2,
        WindowsDefaultPrinter = 3,
    }

    public enum TableTurnStatus
    {
        Open = 0,
        Dirty = 1
    }

    public enum TableTurnTracking
    {
        TrackActual = 0,
        TrackMinMax = 1,
        NoTrackOutsideMinMax = 2
    }

    /// <summary>
    /// Implicit values run from Unknown = 0 to DineAtBar = 9, so Unknown is also the value of an
    /// unset field.
    /// </summary>
    [DataContract( Namespace = "http://GuestManagerServices" )]
    public enum WaitListStatus
    {
        [EnumMember]
        Unknown,
        [EnumMember]
        Created, 
        [EnumMember]
        Changed, 
        [EnumMember]
        Arrived, 
        [EnumMember]
        Waiting, 
        [EnumMember]
        Seated, 
        [EnumMember]
        Cancelled, 
        [EnumMember]
        NoShow, 
        [EnumMember]
        WalkAway,
        [EnumMember]
        DineAtBar
    }
    [DataContract( Namespace = "http://GuestManagerServices" )]
    public enum WaitListType
    {
        [EnumMember]
        Unknown,
        [EnumMember]
        ReservationStore, 
        [EnumMember]
        ReservationOnline, 
        [EnumMember]
        WaitListWalkIn, 
        [EnumMember]
        WaitListCallAhead, 
        [EnumMember]
        WaitListOnline
    };
    
    
    /// <summary>
    /// Never is zero, meaning no bits are set; (policy &amp; Never) != 0 is false for every value,
    /// so compare with == Never instead.
    /// </summary>
    [Flags]
    public enum SmsTextingPolicy
    {
        Never           = 0,
        InStore         = 0x01,         //Can only be set by manager in Downtown Reservation Book
        AboveStore      = 0x02,         //Can only be set by downtown mgr or someone with access to everything on web
        InsteadOfEmail  = 0x04
    }

    public enum LockedEntityType
    {
        ReservationBookEntry  = 1,
	    WaitListEntry         = 2,
	    Guest                 = 3,
	    Table                 = 4,
	    RemoteTable           = 5,
	    Admin                 = 6,
	    Server                = 7,
	    ReservationBookBlock  = 8
    }

    public enum WaitQuoteCalculation
    {
        Simple, 
        TurnTime, 
        ShortTurnTime,  //same as Turn Time but seated tables are included in calculation
        PartyCounts,
        WaitTime,
		TurnTimePlusAdditional,
		ShortTurnTimePlusAdditional
    }

    /// <summary>
    /// Values are explicit, 0 to 7, so reordering members keeps their numbers; Unknown = 0 is the
    /// default.
    /// </summary>
    [DataContract( Namespace = "http://GuestManagerServices" )]
    public enum TableStatus
    {
        [EnumMember]
        Unknown = 0,
        [EnumMember]
        Open = 1,
        [EnumMember]
        Seated = 2,
        [EnumMember]
        Extended = 3,
        [EnumMember]
        Active = 4,
        [EnumMember]
        Dirty = 5,
        [EnumMember]
        Closed = 6,
        [EnumMember]
        ExtendedActive = 7
    }


}
