/*
 * Declares two WCF contracts shared by the server and its clients. The first is a callback
 * contract through which the server pushes one-way event notifications to connected clients. The
 * second is a request/reply contract, in the http namespace, for guest, login, phone number,
 * reservation and VIP records; every operation in it but the last takes a CompanyId first. Both
 * contracts pass configuration names to the platform's ServiceInterface attribute. The two
 * contracts share no state and need no call order; a client uses them separately.
 */
using System;
using Melbevia.Platform.WcfTransport;
using System.ServiceModel;

namespace GuestManagerCommon
{
    /// <summary>
    /// Every operation here is one-way, so the server sends each event without waiting for a reply,
    /// and an exception thrown in a client's handler is not reported back to the sender.
    /// </summary>
    [ServiceContract(Namespace = "net.tcp://GuestManagerServices")]
    [ServiceInterface(ServiceBehaviorConfigName = "defaultServiceBehavior", IsCallback = true)]
    public interface IGuestManagerCallback
    {
        /// <summary>
        /// WCF rejects a one-way operation that returns a value or uses out or ref parameters, so
        /// these methods must stay void unless IsOneWay is removed.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void OnReservationEventReceived(ReservationEventArgs args);
        [OperationContract(IsOneWay = true)]
        void OnGuestEventReceived(GuestEventArgs args);
        [OperationContract(IsOneWay = true)]
        void OnServerEventReceived(ServerEventArgs args);
        [OperationContract(IsOneWay = true)]
        void OnDataEventReceived(DataEventArgs args);
        [OperationContract(IsOneWay = true)]
        void OnWaitQuoteEventReceived(WaitQuoteEventArgs args);
        [OperationContract(IsOneWay = true)]
        void OnWaitListEventReceived(WaitListEventArgs args);
        [OperationContract(IsOneWay = true)]
        void OnTableEventReceived(TableEventArgs args);
        [OperationContract(IsOneWay = true)]
        void OnPartyAttributeEventReceived(PartyAttributeEventArgs args);
    }

    /// <summary>
    /// Request/reply operations: callers block until a result or a fault arrives. Unlike the
    /// callback contract, this one names its own binding type and endpoint behavior and identity
    /// configurations.
    /// </summary>
    [ServiceContract(Namespace = "http://GuestManagerEFrequencyServices")]
    [ServiceInterface(BindingType = typeof(MyWSHttpBindingEFrequency), ServiceBehaviorConfigName = "myHttpServiceBehaviorEFrequency", EndpointBehaviorConfigName = "myHttpEndpointBehaviorEFrequency", EndpointIdentityConfigName = "myHttpEndpointIdentityEFrequency")]
    public interface IGuestManagerEFrequencyService
    {
        /// <summary>
        /// Because guest is passed by ref, WCF serializes it to the service and sends the service's
        /// copy back, so the caller's variable is replaced by that copy rather than updated in
        /// place.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        Int64 AddGuest(string CompanyId, ref Guest guest);

        [OperationContract]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        Int32 UpdateGuest(string CompanyId, Guest guest);

        /// <summary>
        /// Guests are looked up by an Int32 memberLinkId here and in the other member-scoped calls
        /// below.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        Guest GetGuestById(string CompanyId, Int32 memberLinkId);

        /// <summary>
        /// Each Get...By call returns a list, so a lookup can yield zero, one or many guests.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        System.Collections.Generic.List<Guest> GetGuestsByName(string CompanyId, string firstName, string lastName);

        [OperationContract]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        System.Collections.Generic.List<Guest> GetGuestsByPhoneNumber(string CompanyId, string areaCode, string phoneNumber);

        [OperationContract]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        System.Collections.Generic.List<Guest> GetGuestsByEmailAddress(string CompanyId, string emailAddress);

        [OperationContract]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        System.Collections.Generic.List<Guest> GetGuestsByNameAndPhoneNumber(string CompanyId, string firstName, string lastName, string areaCode, string phoneNumber);

        [OperationContract]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        System.Collections.Generic.List<Guest> GetGuestsByExactName(string CompanyId, string firstName, string lastName);

        /// <summary>
        /// Declared faults must be PELMENIXExceptionDetail; any other exception thrown by the service
        /// reaches the client as an untyped fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        Int64 AddLogin(string CompanyId, Guest guest, string password, Int32 securityQuestionID, string answer);

        /// <summary>
        /// The credentials are the email address and password; the login itself is created through
        /// AddLogin, which also takes a security question and answer.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        Int64 VerifyLogin(string CompanyId, string emailAddress, string password);

        [OperationContract]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        MemberLogin GetLogin(string CompanyId, Int32 memberLinkId);

        /// <summary>
        /// Takes both the Guest and its MemberLogin, so the caller needs both objects, for example
        /// from GetGuestById and GetLogin.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        Int32 UpdateLogin(string CompanyId, Guest guest, MemberLogin memberLogin);

        [OperationContract]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        Int64 AddPhoneNumberType(string CompanyId, Int64 phoneNumberTypeId, string description);

        [OperationContract]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool UpdatePhoneNumberType(string CompanyId, Int64 phoneNumberTypeId, string description);

        [OperationContract]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        string GetPhoneNumberTypeDescription(string CompanyId, Int64 phoneNumberTypeId);

        [OperationContract]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        Int64 AddGuestPhoneNumber(string CompanyId, int memberlinkId, string areaCode, string phoneNumber, string extension, Int64 phoneNumberTypeId);

        /// <summary>
        /// Unlike AddGuestPhoneNumber, this needs phoneNumberRecordId as well as memberlinkId to
        /// pick the record to change.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool UpdateGuestPhoneNumber(string CompanyId, int memberlinkId, string areaCode, string phoneNumber, string extension, Int64 phoneNumberTypeId, Int64 phoneNumberRecordId);

        [OperationContract]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        System.Collections.Generic.List<PhoneNumber> GetGuestPhoneNumbers(string CompanyId, int memberLinkId);

        /// <summary>
        /// Takes a full Reservation, while GetReservationSummaries returns ReservationSummary
        /// items.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        Int32 AddReservationSummary(string CompanyId, int memberLinkId, Reservation r);

        [OperationContract]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool UpdateReservationSummary(string CompanyId, Int32 memberLinkId, Reservation r);

        [OperationContract]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        System.Collections.Generic.List<ReservationSummary> GetReservationSummaries(string CompanyId, Int32 memberLinkId);

        /// <summary>
        /// Times and party-size bounds are shorts, and statusList is sent as a serialized list of
        /// short status codes. SiteID and useCreationTime are further filters.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        Int32 GetReservationCount(string CompanyId, DateTime startDate, DateTime endDate, short startTime, short endTime, short minPartySize, short maxPartySize, short reservationType, System.Collections.Generic.List<short> statusList, Int32 SiteID, bool useCreationTime);

        [OperationContract]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        Int64 AddVIPInfo(string CompanyId, Int64 VIPInfoId, Int64 levelNumber, string description);

        [OperationContract]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        bool UpdateVIPInfo(string CompanyId, Int64 VIPInfoId, Int64 levelNumber, string description);

        [OperationContract]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        string GetVIPInfoDescription(string CompanyId, Int64 VIPInfoId);

        /// <summary>
        /// The only operation in this contract with no CompanyId parameter.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(PELMENIXExceptionDetail))]
        DateTime GetEFreqDateTime();
    }
}
