/*
 * Data-contract error payload holding a message, a reason string, an integer code and an optional
 * list of reservation slots. Each constructor sets all four fields. Reason defaults to
 * ReasonUnspecified, ErrorCode to 0 and AvailableResvSlots to null unless an overload supplies
 * them. ToString joins message, reason and code on one line.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace GuestManagerCommon
{
    [DataContract]
    public class PELMENIXExceptionDetail
    {

        /// <summary>
        /// Reasons are carried as plain strings, so the exact text is what gets compared. Several
        /// values repeat the word "Reason" and others do not, so compare against these constants
        /// rather than retyped text.
        /// </summary>
        public const string ReasonUnspecified = "Unspecified";
        public const string ReasonTableAlreadyLocked = "TableAlreadyLocked";
        public const string ReasonDuplicateReservation = "DuplicateReservation";
        public const string ReasonBadParameter = "BadParameter";
        public const string ReasonNoAvailableResvSlots = "NoAvailableResvSlots";
        public const string ReasonMaxOnlinePartySizeExceeded = "ReasonMaxOnlinePartySizeExceeded";
        public const string ReasonMaxAdvanceReservationDaysExceeded = "ReasonMaxAdvanceReservationDaysExceeded";
        public const string ReasonSmokingPreferenceChangeNotAllowed = "ReasonSmokingPreferenceChangeNotAllowed";
        public const string ReasonPartySizeChangeOutOfRange = "ReasonPartySizeChangeOutOfRange";
        public const string ReasonMinAdvanceReservationTimeViolated = "ReasonMinAdvanceReservationTimeViolated";
        public const string ReasonEFreqIFFailed = "ReasonEFreqIFFailed";
        public const string ReasonMinAdvanceReservationDaysExceeded = "ReasonMinAdvanceReservationDaysExceeded";
        public const string ReasonSameDayReservationStopTimeExceeded = "ReasonSameDayReservationStopTimeExceeded";
        public const string ReasonNoSchedule = "ReasonNoSchedule";

        /// <summary>
        /// Only these four public fields are data members. The reason constants are never
        /// serialized themselves.
        /// </summary>
        [DataMember]
        public string Message;
        [DataMember]
        public string Reason;
        [DataMember]
        public int ErrorCode;
        [DataMember]
        public List<ReservationBookEntry> AvailableResvSlots;

        /// <summary>
        /// The only overload that carries a slot list. ErrorCode is still set to 0.
        /// </summary>
        public PELMENIXExceptionDetail(string message, string reason, List<ReservationBookEntry> availableResvSlots)
        {
            Message = message;
            Reason = reason;
            ErrorCode = 0;
            AvailableResvSlots = availableResvSlots;
        }

        public PELMENIXExceptionDetail(string message, string reason)
        {
            Message = message;
            Reason = reason;
            ErrorCode = 0;
            AvailableResvSlots = null;
        }
        /// <summary>
        /// The only overload that sets a nonzero ErrorCode. It leaves the slot list null.
        /// </summary>
        public PELMENIXExceptionDetail(string message, string reason, int errorCode)
        {
            Message = message;
            Reason = reason;
            ErrorCode = errorCode;
            AvailableResvSlots = null;
        }

        public PELMENIXExceptionDetail(string message)
        {
            Message = message;
            Reason = ReasonUnspecified;
            ErrorCode = 0;
            AvailableResvSlots = null;
        }

        /// <summary>
        /// Sets Message to an empty string rather than null, so ToString always has a message to
        /// show.
        /// </summary>
        public PELMENIXExceptionDetail()
        {
            Message = "";
            Reason = ReasonUnspecified;
            ErrorCode = 0;
            AvailableResvSlots = null;
        }

        public override string ToString()
        {
            return string.Format( "PELMENIXExceptionDetail: Message={0} Reason={1} ErrorCode={2}", Message, Reason, ErrorCode );
        }
    }
}
