/*
 * Declares the request-reply service contract that clients and the service share for guest
 * records, reservations and reservation blocks, wait-list entries, locks, servers and their
 * assignments, floor plans and tables, site settings, party attributes and outgoing messages. Each
 * operation travels as a WCF message whose action is built from the contract namespace and the
 * operation Name, so the Name strings and parameter names are part of the wire format. Failures
 * reach the caller as faults carrying PELMENIXExceptionDetail, with one exception documented
 * below. Parameters marked ref are sent to the service and sent back, so the caller's variable is
 * replaced with the service's copy. The add operations for locks, phone numbers, schedules and
 * table assignments return a long, and the matching remove or update operations take a long id.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Data;

using Melbevia.Platform.WcfTransport;

namespace GuestManagerCommon
{
    /// <summary>
    /// The ServiceContract Namespace is an XML namespace, not an address to connect to. Together
    /// with each operation Name it forms every default action, so changing it breaks clients built
    /// against the current contract. Changing a Name has the same effect for that one operation.
    /// </summary>
    [ServiceInterface(BindingType = typeof(MyNetTcpBinding),
        ServiceBehaviorConfigName = "defaultServiceBehavior")]
    [ServiceContract(Namespace = "net.tcp://GuestManagerServices")]
    public interface IGuestManagerService
    {
        #region Guests

        /// <summary>
        /// Every argument is positional, and many neighbouring parameters are strings. Swapping two
        /// of them, such as city and state, still compiles and sends the wrong data. Birthday and
        /// anniversary are plain DateTime, so the caller has no null with which to mean "not
        /// given". The result is a Guest object, not the bool that AddGuest returns.
        /// </summary>
        [OperationContract(Name = "CreateGuest")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        Guest CreateGuest(string firstName, string lastName,
           string title,
           string companyName,
           string spouseName,
           string emailAddress,
           string primaryPhoneAreaCode,
           string primaryPhoneNumber,
           string primaryPhoneExtension,
           long primaryPhoneType,
           string addressLine1,
           string addressLine2,
           string city,
           string state,
           string zipCode,
           string county,
           string profileInfo,
           bool isSmoking,
           long attributes,
           DateTime birthday,
           DateTime anniversary,
           int memberLinkId,
           long VIPId);


        /// <summary>
        /// Because the guest is passed by ref, WCF serializes the service's copy back and
        /// overwrites the caller's variable. Fields the service sets while adding are therefore
        /// visible to the caller after the call. The bool result is a separate value and arrives
        /// alongside that object.
        /// </summary>
        [OperationContract(Name = "AddGuest")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool AddGuest(ref Guest guest);


        /// <summary>
        /// Unlike AddGuest, the guest is not passed by ref. Any changes the service makes to the
        /// object stay on the service side, and the caller only gets the bool.
        /// </summary>
        [OperationContract(Name = "UpdateGuest")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool UpdateGuest(Guest guest);

        /// <summary>
        /// This takes the guest by ref, as AddGuest does, so the caller's Guest is replaced by the
        /// service's copy whether the call adds or updates.
        /// </summary>
        [OperationContract(Name = "AddUpdateLocalGuest")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool AddUpdateLocalGuest(ref Guest guest);


        [OperationContract(Name = "DeleteGuest")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool DeleteGuest(long guestId);

        /// <summary>
        /// Lookups that return a List can arrive as an empty list or, since WCF serializes a null
        /// reference as nil, as null. Callers should handle both before iterating.
        /// </summary>
        [OperationContract(Name = "GetGuestsByName")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        List<Guest> GetGuestsByName(string firstName, string lastName);

        [OperationContract(Name = "GetGuestsByPhoneNumber")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        List<Guest> GetGuestsByPhoneNumber(string areaCode, string phoneNumber);

        [OperationContract(Name = "GetGuestsByConfirmationNumber")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        List<Guest> GetGuestsByConfirmationNumber(string confirmNo);

        /// <summary>
        /// GetGuestById and GetLocalGuestById take the same long parameter and return the same
        /// type. Nothing in the contract stops a caller from passing an id meant for one to the
        /// other.
        /// </summary>
        [OperationContract(Name = "GetGuestById")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        Guest GetGuestById(long guestId);


        /// <summary>
        /// The key here is an int memberLinkId, the same type CreateGuest takes, while the result
        /// is a long like the guest ids used elsewhere. Mixing the two needs an explicit
        /// conversion.
        /// </summary>
        [OperationContract(Name = "GetGuestLocalId")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        long GetGuestLocalId(int memberLinkId);

        [OperationContract(Name = "GetLocalGuestById")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        Guest GetLocalGuestById(long guestId);

        [OperationContract(Name = "GetGuestsByEmailAddress")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        List<Guest> GetGuestsByEmailAddress(string emailAddress);

        /// <summary>
        /// The phone type is a plain long here, as primaryPhoneType is in CreateGuest, not an enum.
        /// The wire therefore accepts any long value. The long returned is the kind of id that
        /// UpdateGuestPhoneNumber and RemoveGuestPhoneNumber take.
        /// </summary>
        [OperationContract(Name = "AddGuestPhoneNumber")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        long AddGuestPhoneNumber(long guestId, string areaCode, string phoneNumber, string extension, long phoneNumberType);


        [OperationContract(Name = "UpdateGuestPhoneNumber")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool UpdateGuestPhoneNumber(long phoneNumberId, string areaCode, string phoneNumber, string extension, long phoneNumberType);


        [OperationContract(Name = "RemoveGuestPhoneNumber")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool RemoveGuestPhoneNumber(long phoneNumberId);

        /// <summary>
        /// This takes a whole Guest rather than an id, so the full object is serialized into the
        /// request.
        /// </summary>
        [OperationContract(Name = "GetGuestPhoneNumbers")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        List<PhoneNumber> GetGuestPhoneNumbers(Guest guest);

        #endregion

        #region Reservations

        /// <summary>
        /// Most reservation and wait-list operations take an int siteId first. resvLockIds carries
        /// a list of long ids, and UpdateLocalReservationWithLinks is the only other operation that
        /// takes such a list.
        /// </summary>
        [OperationContract(Name = "CreateLocalReservation")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        Reservation CreateLocalReservation(int siteId,
           long guestId,
           string guestName,
           string phoneNumber,
           DateTime busDate,
           DateTime reservationTime,
           short partySize,
           short tableSize,
           bool isSmoking,
           string notes,
           WaitListType reservationType,
           PartySizeRestrictions partySizeRestrictions,
           long attributes,
           long seatingAttributes,
           long specialEventId,
           long roomId,
           long tableId,
           long referralId,
           string confirmNumber,
           long confirmId,
           DateTime confirmTime,
           List<long> resvLockIds);


        /// <summary>
        /// reservationTime, busDate, guestId and resvLockIds cannot be passed through this
        /// operation. A caller that needs to change any of them must use
        /// UpdateLocalReservationWithLinks.
        /// </summary>
        [OperationContract(Name = "UpdateLocalReservation")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool UpdateLocalReservation(int siteId,
           long reservationId,
           string guestName,
           string phoneNumber,
           short partySize,
           short tableSize,
           bool isSmoking,
           string notes,
           WaitListType reservationType,
           PartySizeRestrictions partySizeRestrictions,
           WaitListStatus status,
           long attributes,
           long seatingAttributes,
           long specialEventId,
           long roomId,
           long tableId,
           long removeReasonId,
           long referralId,
           string confirmationNumber,
           long confirmId,
           DateTime confirmTime);


        /// <summary>
        /// The first twenty-one parameters match UpdateLocalReservation in name and order. The four
        /// added after confirmTime are reservationTime, busDate, guestId and resvLockIds.
        /// </summary>
        [OperationContract(Name = "UpdateLocalReservationWithLinks")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool UpdateLocalReservationWithLinks(int siteId,
           long reservationId,
           string guestName,
           string phoneNumber,
           short partySize,
           short tableSize,
           bool isSmoking,
           string notes,
           WaitListType reservationType,
           PartySizeRestrictions partySizeRestrictions,
           WaitListStatus status,
           long attributes,
           long seatingAttributes,
           long specialEventId,
           long roomId,
           long tableId,
           long removeReasonId,
           long referralId,
           string confirmationNumber,
           long confirmId,
           DateTime confirmTime,
           DateTime reservationTime,
           DateTime busDate,
           long guestId,
           List<long> resvLockIds);


        [OperationContract(Name = "GetReservationById")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        Reservation GetReservationById(int siteId, long reservationId);

        [OperationContract(Name = "GetAllReservationsByGuestId")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        List<Reservation> GetAllReservationsByGuestId(int siteId, long guestId);

        [OperationContract(Name = "GetOpenReservationsByGuestId")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        List<Reservation> GetOpenReservationsByGuestId(int siteId, long guestId);

        [OperationContract(Name = "GetReservationsByTimeRange")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        List<Reservation> GetReservationsByTimeRange(int siteId, short partySize, DateTime startingDateTime, DateTime endingDateTime);

        /// <summary>
        /// The range is given by two DateTime values. The same pair appears in
        /// GetReservationsByTimeRange and GetAvailableReservationSlots, though those two also take
        /// a party size.
        /// </summary>
        [OperationContract(Name = "GetReservationBlocksByTimeRange")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        List<ReservationBookBlock> GetReservationBlocksByTimeRange(int siteId, DateTime startingDateTime, DateTime endingDateTime);

        /// <summary>
        /// The block is described by a book entry id, a time, a minimum and maximum party size as
        /// short, a reservation id and an int count. The ids come back as a List&lt;long&gt;, the
        /// same form that RemoveReservationBlocks accepts.
        /// </summary>
        [OperationContract(Name = "AddReservationBlocks")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        List<long> AddReservationBlocks(int siteId, long resvBookEntryId, DateTime reservationTime, short partySize, short partySizeMax, long reservationId, int count);


        /// <summary>
        /// Blocks are removed by a list of long ids together with a business date and site. Passing
        /// an empty list still makes a full round trip.
        /// </summary>
        [OperationContract(Name = "RemoveReservationBlocks")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool RemoveReservationBlocks(int siteId, DateTime businessDate, List<long> reservationBlockIds);


        /// <summary>
        /// Additions and removals travel in one request rather than through separate
        /// AddReservationBlocks and RemoveReservationBlocks calls. The result is a short, not a
        /// bool, so callers must not treat it as success or failure without knowing its meaning.
        /// </summary>
        [OperationContract(Name = "MultiReservationBlock")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        short MultiReservationBlock(int siteId, DateTime businessDate, List<ReservationBookBlockRequest> addBlocks, List<long> removeBlocks);


        /// <summary>
        /// Both party-size bounds are short. includeInactive is the only flag that widens the
        /// selection compared with GetReservationsByTimeRange.
        /// </summary>
        [OperationContract(Name = "GetReservationsForReportByTimeRange")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        List<ReservationReport> GetReservationsForReportByTimeRange(int siteId, short partySize, short partySizeMax, DateTime startingDateTime, DateTime endingDateTime, bool includeInactive);


        [OperationContract(Name = "SendReservationOutreach")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool SendReservationOutreach(int siteId, long reservationId, EmailType emailType, string moreInfo);

        /// <summary>
        /// The caller supplies the initial status and all five DateTime values, including seatTime.
        /// None of them can be null, so each must hold some concrete value even when it does not
        /// yet apply.
        /// </summary>
        [OperationContract(Name = "AddToWaitList")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        WaitList AddToWaitList(int siteId,
           long guestId,
           string guestName,
           string guestPhoneNumber,
           string pager,
           WaitListType waitListType,
           WaitListStatus waitListStatus,
           short partySize,
           bool isSmoking,
           DateTime busDate,
           DateTime arrivalTime,
           DateTime reservationTime,
           short quotedWaitMinutes,
           short suggestedQuoteMinutes,
           string notes,
           long specialEventId,
           long referralId,
           long attributes,
           long seatAttributes,
           bool unlisted,
           DateTime seatTime,
           long tableId);


        /// <summary>
        /// The entry is passed by value, not by ref, so identifiers or fields the service changes
        /// while updating are not returned. Re-read the entry with GetWaitListEntryById if the
        /// caller needs them.
        /// </summary>
        [OperationContract(Name = "UpdateWaitListEntry")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool UpdateWaitListEntry(int siteId, WaitList waitListEntry);


        [OperationContract(Name = "RemoveFromWaitList")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool RemoveFromWaitList(int siteId, long waitListId);

        [OperationContract(Name = "GetWaitListEntryById")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        WaitList GetWaitListEntryById(int siteId, long waitListEntryId);

        [OperationContract(Name = "GetWaitListEntriesByGuestId")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        List<WaitList> GetWaitListEntriesByGuestId(int siteId, long guestId, DateTime businessDate);

        [OperationContract(Name = "GetWaitListEntriesByBusinessDate")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        List<WaitList> GetWaitListEntriesByBusinessDate(int siteId, DateTime businessDate);


        /// <summary>
        /// The result is a short, so on the wire it cannot exceed 32767.
        /// </summary>
        [OperationContract(Name = "IncrementPagedCount")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        short IncrementPagedCount(int siteId, long waitListId);


        [OperationContract(Name = "GetReservationBookSchedule")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        List<ReservationBookEntry> GetReservationBookSchedule(int siteId, DateTime busDate);

        [OperationContract(Name = "GetReservationBookScheduleSummary")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        List<ReservationBookSummaryEntry> GetReservationBookScheduleSummary(int siteId, DateTime busDate);

        [OperationContract(Name = "GetAvailableReservationSlots")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        List<ReservationBookEntry> GetAvailableReservationSlots(int siteId, short partySize, DateTime startingDateTime, DateTime endingDateTime);

        /// <summary>
        /// lockerIdentifier is a free string, and the long returned is the kind of id that
        /// RemoveReservationLock takes.
        /// </summary>
        [OperationContract(Name = "AddReservationLock")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        long AddReservationLock(int siteId,
           long  resvBookEntryId,
           DateTime reservationTime,
           string  lockerIdentifier);


        [OperationContract(Name = "RemoveReservationLock")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool RemoveReservationLock(int siteId, long id);

        #endregion

        #region Lock

        /// <summary>
        /// The expiration is a short number of minutes, so the largest value expressible on the
        /// wire is 32767. A lock is addressed by entity type, entity id and business date, the same
        /// triple that IsEntityIdLocked takes.
        /// </summary>
        [OperationContract(Name = "AddLock")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        long AddLock(int siteId,
           LockedEntityType lockedEntityType,
           long entityIdToLock,
           DateTime businessDate,
           LockerSourceType lockerSourceType,
           string lockerSourceDescription,
           short lockExpirationMinutes);


        /// <summary>
        /// minimumMinutes is an int here while AddLock's expiration is a short. Values above 32767
        /// are accepted by this call even though AddLock could not have set them.
        /// </summary>
        [OperationContract(Name = "RefreshLock")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool RefreshLock(int siteId, long lockId, int minimumMinutes);


        [OperationContract(Name = "RemoveLock")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool RemoveLock(int siteId, long id);


        [OperationContract(Name = "RemoveAllLocks")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool RemoveAllLocks(int siteId);


        /// <summary>
        /// Locks are selected by a Guid, a type that no AddLock parameter carries.
        /// </summary>
        [OperationContract(Name = "RemoveAllClientLocks")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool RemoveAllClientLocks(int siteId, Guid clientId);

        [OperationContract(Name = "IsEntityIdLocked")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool IsEntityIdLocked(int siteId, LockedEntityType lockedEntityType, long lockedEntityId, DateTime businessDate);

        #endregion

        #region Servers

        /// <summary>
        /// This returns an int while ServerHasAnyTurns returns a bool, so callers must not assume
        /// the same result type for both checks.
        /// </summary>
        [OperationContract(Name = "ServerHasAnyFutureAssignments")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        int ServerHasAnyFutureAssignments(long serverId, DateTime futureDate);


        [OperationContract(Name = "ServerHasAnyTurns")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool ServerHasAnyTurns(long serverId);


        [OperationContract(Name = "RemoveOldServerAssignments")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool RemoveOldServerAssignments(int siteId, DateTime beforeDate);

        [OperationContract(Name = "GetAllServers")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        List<Server> GetAllServers(int siteId);

        [OperationContract(Name = "GetServerById")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        Server GetServerById(long serverId);


        /// <summary>
        /// The server is passed by ref, so the service's copy, including anything set during the
        /// add, replaces the caller's variable.
        /// </summary>
        [OperationContract(Name = "AddServer")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool AddServer(ref Server server);


        [OperationContract(Name = "UpdateServer")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool UpdateServer(Server server);


        [OperationContract(Name = "AssignSiteServer")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool AssignSiteServer(int siteId, long serverId);

        [OperationContract(Name = "GetServerTurnActivity")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        List<ServerTurnActivity> GetServerTurnActivity(int siteId, DateTime turnDateTime, short shiftNumber);


        [OperationContract(Name = "UpdateEmployeePager")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool UpdateEmployeePager(EmployeePager employeePager);

        #endregion

        #region GMCommon

        [OperationContract(Name = "GetServicesVersion")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        string GetServicesVersion();


        /// <summary>
        /// The result is a string rather than a bool, so a caller has to interpret the text to
        /// decide the outcome.
        /// </summary>
        [OperationContract(Name = "VerifyLicense")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        String VerifyLicense( bool bMelbevia );


        [OperationContract(Name = "ProcessRemoteUpdateKey")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool ProcessRemoteUpdateKey(long keyId);

        [OperationContract(Name = "GetAllSites")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        List<SiteInfo> GetAllSites();

        [OperationContract(Name = "GetAllTableTypeDisplays")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        List<TableTypeDisplay> GetAllTableTypeDisplays();

        [OperationContract(Name = "ResetAllTables")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool ResetAllTables(int siteId);


        [OperationContract(Name = "ResetAllTableLocations")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool ResetAllTableLocations(long floorPlanId);


        [OperationContract(Name = "ResetTableLocation")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool ResetTableLocation(long floorPlanId, long tableId);


        [OperationContract(Name = "UpdateTableLocation")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool UpdateTableLocation(long floorPlanId, long tableId, int x, int y, int rotation, bool bPermanent);

        [OperationContract(Name = "GetTableTurnSummary")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        List<TableTurnSummary> GetTableTurnSummary(int siteId, DateTime startDate, bool bIncludeDayOfWeek);


        [OperationContract(Name = "UpdateTableTurns")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool UpdateTableTurns(int siteId, DateTime businessDate, long tableId, long serverId, DateTime turnTime, DateTime checkTime, short partySize, int turnMinutes);

        [OperationContract(Name = "GetAllServerPlans")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        List<ServerPlan> GetAllServerPlans(int siteId);

        [OperationContract(Name = "GetServerPlanStations")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        List<ServerPlanStation> GetServerPlanStations(long serverPlanId);

        [OperationContract(Name = "GetServerPlanStationById")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        ServerPlanStation GetServerPlanStationById(long serverPlanStationId);

        [OperationContract(Name = "GetServerPlanStationTables")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        List<ServerPlanTable> GetServerPlanStationTables(long stationId);


        /// <summary>
        /// Two outcomes come back: the bool return value and bInUse through the ref parameter. The
        /// caller's initial bInUse value is also sent to the service.
        /// </summary>
        [OperationContract(Name = "RemoveServerPlan")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool RemoveServerPlan(long serverPlanId, ref bool bInUse);


        /// <summary>
        /// Only the plan is passed by ref. The station and table lists go one way, so ids or fields
        /// the service assigns to those items are not returned to the caller.
        /// </summary>
        [OperationContract(Name = "SaveServerPlan")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool SaveServerPlan(int siteId, ref ServerPlan plan, List<ServerPlanStation> stations, List<ServerPlanTable> tables);


        [OperationContract(Name = "CopyServerPlan")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool CopyServerPlan(int siteId, ref ServerPlan plan);

        [OperationContract(Name = "GetAllServerAssignments")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        List<ServerAssignmentDesc> GetAllServerAssignments(int siteId);

        [OperationContract(Name = "GetActiveServerAssignmentByDate")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        ServerAssignmentDesc GetActiveServerAssignmentByDate(int siteId, DateTime businessDate);

        [OperationContract(Name = "GetServerAssignmentsById")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        List<ServerAssignment> GetServerAssignmentsById(int siteId, long descId);


        /// <summary>
        /// The assignment description is returned through ref while the assignments list is one
        /// way. includeDetails is passed alongside that list.
        /// </summary>
        [OperationContract(Name = "SaveServerAssignments")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool SaveServerAssignments(int siteId, ref ServerAssignmentDesc assignDesc, bool includeDetails, List<ServerAssignment> assignments);


        /// <summary>
        /// This takes two one-way lists, the server assignments and the table assignments, plus the
        /// ref description. Only the description comes back changed.
        /// </summary>
        [OperationContract(Name = "SaveServerTableAssignments")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool SaveServerTableAssignments(int siteId, ref ServerAssignmentDesc assignDesc, List<ServerAssignment> assignments, List<TableServer> tableAssignments);


        /// <summary>
        /// The long returned is the kind of value RemoveServerTableAssignment takes as assignId.
        /// The remove call also expects the same date, description, station, server, table and
        /// bTemporary values.
        /// </summary>
        [OperationContract(Name = "AddServerTableAssignment")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        long AddServerTableAssignment(int siteId, DateTime businessDate, long assignDescId, long stationId, long serverId, long tableId, bool bTemporary);


        [OperationContract(Name = "RemoveServerTableAssignment")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool RemoveServerTableAssignment(int siteId, DateTime businessDate, long assignId, long assignDescId, long stationId, long serverId, long tableId, bool bTemporary);


        /// <summary>
        /// Only the plan is sent back through ref. The rooms, zones, visuals, positions, tables and
        /// inactive table ids are all one-way lists, so changes the service makes to them stay on
        /// the service side.
        /// </summary>
        [OperationContract(Name = "SaveFloorPlan")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool SaveFloorPlan(int siteId, ref FloorPlan plan, List<Room> rooms, List<FloorZone> zones, List<FloorVisual> elements, List<TablePosition> positions, List<Table> tables, List<long> inactiveTables);


        [OperationContract(Name = "CopyFloorPlan")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool CopyFloorPlan(int siteId, ref FloorPlan plan);


        /// <summary>
        /// A floor plan id is a long, while the site id that selects it is an int.
        /// </summary>
        [OperationContract(Name = "GetFloorPlanIdByDate")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        long GetFloorPlanIdByDate(int siteId, DateTime busDate);

        [OperationContract(Name = "GetAllFloorPlanSchedules")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        List<FloorPlanSchedule> GetAllFloorPlanSchedules();


        [OperationContract(Name = "RemoveFloorPlanSchedule")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool RemoveFloorPlanSchedule(long FloorPlanScheduleId);


        /// <summary>
        /// Adding returns a long, while updating takes the whole schedule object and returns only a
        /// bool.
        /// </summary>
        [OperationContract(Name = "AddFloorPlanSchedule")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        long AddFloorPlanSchedule(FloorPlanSchedule Schedule);


        [OperationContract(Name = "UpdateFloorPlanSchedule")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool UpdateFloorPlanSchedule(FloorPlanSchedule Schedule);

        [OperationContract(Name = "GetAllFloorZones")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        List<FloorZone> GetAllFloorZones(long floorPlanId);

        [OperationContract(Name = "GetAllFloorVisuals")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        List<FloorVisual> GetAllFloorVisuals(long floorPlanId);

        [OperationContract(Name = "GetAllTablePositions")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        List<TablePosition> GetAllTablePositions(long floorPlanId);

        [OperationContract(Name = "GetAllTables")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        List<Table> GetAllTables(int siteId);

        [OperationContract(Name = "GetAllRooms")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        List<Room> GetAllRooms(int siteId, long floorPlanId);


        [OperationContract(Name = "UpdateTable")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool UpdateTable(Table table);


        /// <summary>
        /// The status is an enum value sent with its own start time. Enum values the receiving side
        /// does not define cannot be deserialized there.
        /// </summary>
        [OperationContract(Name = "UpdateTableStatus")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool UpdateTableStatus(long tableId, TableStatus tableStatus, DateTime statusStartTime);


        [OperationContract(Name = "UpdateTableServer")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool UpdateTableServer(long tableId, long serverId);

        [OperationContract(Name = "GetTableById")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        Table GetTableById(long tableId);


        /// <summary>
        /// The result is an int, the same type every siteId parameter uses.
        /// </summary>
        [OperationContract(Name = "GetDefaultSiteId")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        int GetDefaultSiteId();

        /// <summary>
        /// This is the only operation without a FaultContract. Its failures reach the client as a
        /// plain FaultException and never as one carrying PELMENIXExceptionDetail, so callers cannot
        /// catch the two the same way.
        /// </summary>
        [OperationContract(Name = "GetDataSet")]
        DataSet GetDataSet(string dsName, string[] sortFields, DataSetSortOrder sortOrder);


        /// <summary>
        /// ProcessEOD returns an int rather than a bool, so zero and nonzero carry whatever meaning
        /// the service assigns.
        /// </summary>
        [OperationContract(Name = "ProcessEOD")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        int ProcessEOD(int siteId, DateTime busDate);

        [OperationContract(Name = "GetSiteParams")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        SiteParams GetSiteParams(int siteId);

        /// <summary>
        /// This is the one contract type named through its full namespace, which the using
        /// directives at the top do not import.
        /// </summary>
        [OperationContract(Name = "GetWaitQuoteOverrides")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        List<Melbevia.GuestManager.GuestManagerCommon.WaitQuoteOverride> GetWaitQuoteOverrides();


        /// <summary>
        /// Unlike SetWaitQuoteOverride, this takes no siteId. The override applies to the
        /// party-size range given by the two int bounds.
        /// </summary>
        [OperationContract(Name = "SetSizedWaitQuoteOverride")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool SetSizedWaitQuoteOverride(int WaitQuoteOverride, int MinPartySize, int MaxPartySize);


        [OperationContract(Name = "GetManagerPassword")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        string GetManagerPassword(int siteId);


        [OperationContract(Name = "SetManagerPassword")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool SetManagerPassword(int siteId, string password);


        [OperationContract(Name = "SetWaitQuoteOverride")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool SetWaitQuoteOverride(int siteId, int waitQuoteOverride);


        /// <summary>
        /// This returns void but is still request-reply, because IsOneWay is not set. The caller
        /// waits for completion and can receive an PELMENIXExceptionDetail fault.
        /// </summary>
        [OperationContract(Name = "SetPagerNumberRange")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        void SetPagerNumberRange(int siteId, int rangeId, int min, int max);


        /// <summary>
        /// The range is identified by the same siteId and rangeId pair that SetPagerNumberRange and
        /// GetNextPagerNumber take.
        /// </summary>
        [OperationContract(Name = "ResetPagerNumberRangeToStart")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        void ResetPagerNumberRangeToStart(int siteId, int rangeId);


        /// <summary>
        /// The next number is returned as an int for the siteId and rangeId pair.
        /// </summary>
        [OperationContract(Name = "GetNextPagerNumber")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        int GetNextPagerNumber(int siteId, int rangeId);

        [OperationContract(Name = "GetServerDateTime")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        DateTime GetServerDateTime();

        [OperationContract(Name = "EstablishDataConnection")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool EstablishDataConnection();

        [OperationContract(Name = "IsEFrequencyConnected")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        int IsEFrequencyConnected();

        /// <summary>
        /// Like the other void operations here, this is request-reply. A slow calculation therefore
        /// counts against the client channel's send timeout and can fail there, even though no
        /// value is returned. It takes no siteId.
        /// </summary>
        [OperationContract(Name = "CalculateWaitQuote")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        void CalculateWaitQuote(int partySize, long waitListId);

        [OperationContract(Name = "SendAllMessage")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        void SendAllMessage(string message);


        /// <summary>
        /// No parameters are sent, so the call covers whatever scope the service chooses.
        /// </summary>
        [OperationContract(Name = "CalculateAllWaitQuotes")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        void CalculateAllWaitQuotes();


        [OperationContract(Name = "ReloadWaitQuoteInfo")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        void ReloadWaitQuoteInfo(int siteId);

        [OperationContract(Name = "ReloadResUpdateInfo")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        void ReloadResUpdateInfo(int siteId);

        /// <summary>
        /// Three results come back: the bool return value and two ref flags. The flags' starting
        /// values are also serialized to the service.
        /// </summary>
        [OperationContract(Name = "RemoveFloorPlan")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool RemoveFloorPlan(int siteId, long floorPlanId, ref bool planScheduled, ref bool serverPlan);

        [OperationContract(Name = "GetTableTurnInfo")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        List<TableTurnInfo> GetTableTurnInfo(int siteId, DateTime busDate, DateTime startDate, bool bIncludeDayOfWeek);


        /// <summary>
        /// Site data is keyed by siteId and an int id and stored as a string. GetSiteData reads by
        /// the same pair.
        /// </summary>
        [OperationContract(Name = "SetSiteData")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool SetSiteData(int siteId, int id, string tableData);

        [OperationContract(Name = "GetSiteData")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        string GetSiteData(int siteId, int id);

        [OperationContract(Name = "GetConfigKey")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        string GetConfigKey();

        #endregion

        #region Party Attribute

        /// <summary>
        /// The attribute is passed by ref, so the caller's object is replaced by the service's copy
        /// after the add.
        /// </summary>
        [OperationContract(Name = "AddPartyAttribute")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool AddPartyAttribute(ref PartyAttribute Attribute);


        [OperationContract(Name = "GetPartyAttributes")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        List<PartyAttribute> GetPartyAttributes(long PartyId);


        [OperationContract(Name = "UpdatePartyAttribute")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool UpdatePartyAttribute(PartyAttribute Attribute);


        [OperationContract(Name = "DeletePartyAttribute")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool DeletePartyAttribute(long PartyAttributeId);

        [OperationContract(Name = "GetAllAttributeDefinitions")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        List<AttributeDefinition> GetAllAttributeDefinitions();

        [OperationContract(Name = "GetAllAttributeAppearances")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        List<AttributeAppearance> GetAllAttributeAppearances();

        /// <summary>
        /// The dictionary's long keys and list values are serialized as a collection of key/value
        /// pairs. The request sends the whole list of party ids.
        /// </summary>
        [OperationContract(Name = "GetPartyAttributeLists")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        Dictionary<long,List<PartyAttribute>> GetPartyAttributeLists(List<long> TargetParties);

        [OperationContract(Name = "GetHostNotesXaml")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        string GetHostNotesXaml(DateTime BusinessDate);

        /// <summary>
        /// Outgoing SMS, voice calls and messages by check number each return a bool.
        /// SendSmsMessageByCheckNumber takes an int check number instead of a phone number string.
        /// </summary>
        [OperationContract(Name = "SendSmsMessage")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool SendSmsMessage(string DestinationPhoneNumber, string Message);

        [OperationContract(Name = "GetLoyaltyNumber")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        string GetLoyaltyNumber(long GuestId);

        [OperationContract(Name = "AddLoyaltyNumber")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool AddLoyaltyNumber(long GuestId, string LoyaltyNumber);

        [OperationContract(Name = "SendVoiceCall")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool SendVoiceCall(string DestinationPhoneNumber, string Message);

        [OperationContract(Name = "SendSmsMessageByCheckNumber")]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool SendSmsMessageByCheckNumber(int CheckNum, string Message);

        #endregion
    }
}
