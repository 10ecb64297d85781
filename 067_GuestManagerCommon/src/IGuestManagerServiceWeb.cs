/*
 * Declares the WCF request and response contract for web clients over a WSHttp binding. It covers
 * guest records and phone numbers, reservation creation, lookup and cancellation, reservation book
 * slots and locks, site parameters, server time, wait quotes and wait list creation. The
 * ServiceInterface attribute names the binding type and the behavior and identity configuration
 * entries the transport looks up by name. Operations that list the PELMENIXExceptionDetail fault
 * contract can return service errors to clients as typed faults carrying that detail.
 */
namespace GuestManagerCommon
{
	#region Using Directives
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.ServiceModel;

	using Melbevia.Platform.WcfTransport;
	// (was using Melbevia.Platform.Wcf.Common: no part declares it and nothing here is taken from it)
	#endregion

	/// <summary>
	/// Provides the service contract definitions to setup the WSHttpBinding binding.
	/// </summary>
	[ServiceInterface( BindingType = typeof( MyWSHttpBinding ),
						ServiceBehaviorConfigName = "myHttpServiceBehavior",
						EndpointBehaviorConfigName = "myHttpEndpointBehavior",
						EndpointIdentityConfigName = "myHttpEndpointIdentity" )]
	[ServiceContract( Namespace = "http://GuestManagerServices" )]
	public interface IGuestManagerServiceWeb
	{
		/// <summary>
		/// guest is passed by ref, so WCF sends it in the request and writes the Guest the service
		/// returns back into the caller's variable.
		/// </summary>
		[OperationContract]
		[FaultContract( typeof( PELMENIXExceptionDetail ) )]
		bool AddGuest(
					ref Guest guest );

        [OperationContract]
		[FaultContract( typeof( PELMENIXExceptionDetail ) )]
		bool UpdateGuest( Guest guest );

        [OperationContract]
		[FaultContract( typeof( PELMENIXExceptionDetail ) )]
		bool DeleteGuest( long guestId );

        [OperationContract]
		[FaultContract( typeof( PELMENIXExceptionDetail ) )]
		List<Guest> GetLocalGuestsByName(
											string firstName,
											string lastName );

        /// <summary>
        /// Area code and number travel as separate strings, the same split that AddGuestPhoneNumber
        /// and UpdateGuestPhoneNumber use.
        /// </summary>
        [OperationContract]
		[FaultContract( typeof( PELMENIXExceptionDetail ) )]
		List<Guest> GetLocalGuestsByPhoneNumber(
												   string areaCode,
												   string phoneNumber );

        [OperationContract]
		[FaultContract( typeof( PELMENIXExceptionDetail ) )]
		Guest GetGuestById( long guestId );

        [OperationContract]
		[FaultContract( typeof( PELMENIXExceptionDetail ) )]
		List<Guest> GetLocalGuestsByEmailAddress(
													 string emailAddress );

        /// <summary>
        /// Returns a long; the update and remove operations identify a number by a long
        /// phoneNumberId rather than by guest, and phoneNumberType is a raw long rather than an
        /// enumeration.
        /// </summary>
        [OperationContract]
		[FaultContract( typeof( PELMENIXExceptionDetail ) )]
		long AddGuestPhoneNumber(
								   long guestId,
								   string areaCode,
								   string phoneNumber,
								   string extension,
								   long phoneNumberType );

        [OperationContract]
		[FaultContract( typeof( PELMENIXExceptionDetail ) )]
		bool UpdateGuestPhoneNumber(
									  long phoneNumberId,
									  string areaCode,
									  string phoneNumber,
									  string extension,
									  long phoneNumberType );

        [OperationContract]
		[FaultContract( typeof( PELMENIXExceptionDetail ) )]
		bool RemoveGuestPhoneNumber(
									  long phoneNumberId );

        [OperationContract]
		[FaultContract( typeof( PELMENIXExceptionDetail ) )]
		List<PhoneNumber> GetGuestPhoneNumbers(
												 Guest guest );

        /// <summary>
        /// The four CreateReservation operations share the site, guest, time, party size, smoking,
        /// notes, attributes and special event arguments. They differ only in the last argument:
        /// none here, allowOverBook for the two auto-book operations, and resvLockId for manual
        /// book.
        /// </summary>
        [OperationContract]
		[FaultContract( typeof( PELMENIXExceptionDetail ) )]
		Reservation CreateReservationNoBook(
											  int siteId,
											  Guest guest,
											  DateTime reservationTime,
											  short partySize,
											  bool isSmoking,
											  string notes,
											  long attributes,
											  long specialEventId );

        [OperationContract]
		[FaultContract( typeof( PELMENIXExceptionDetail ) )]
		Reservation CreateReservationAutoBook(
												int siteId,
												Guest guest,
												DateTime reservationTime,
												short partySize,
												bool isSmoking,
												string notes,
												long attributes,
												long specialEventId,
												bool allowOverBook );

        /// <summary>
        /// Unlike CreateReservationAutoBook, guest is passed by ref, so after the call the Guest
        /// the service returns replaces the caller's object.
        /// </summary>
        [OperationContract]
		[FaultContract( typeof( PELMENIXExceptionDetail ) )]
		Reservation CreateReservationAutoBookByEmailAndPhone(
															   int siteId,
															   ref Guest guest,
															   DateTime reservationTime,
															   short partySize,
															   bool isSmoking,
															   string notes,
															   long attributes,
															   long specialEventId,
															   bool allowOverBook );

        /// <summary>
        /// resvLockId is a long, the same type AddReservationLockOnline returns.
        /// </summary>
        [OperationContract]
		[FaultContract( typeof( PELMENIXExceptionDetail ) )]
		Reservation CreateReservationManualBook(
												  int siteId,
												  Guest guest,
												  DateTime reservationTime,
												  short partySize,
												  bool isSmoking,
												  string notes,
												  long attributes,
												  long specialEventId,
												  long resvLockId );

        /// <summary>
        /// Changes party size, smoking, notes, attributes and special event of an existing
        /// reservation; reservation time is not among its arguments.
        /// </summary>
        [OperationContract]
		[FaultContract( typeof( PELMENIXExceptionDetail ) )]
		bool UpdateOnlineReservation(
									   int siteId,
									   long reservationId,
									   short partySize,
									   bool isSmoking,
									   string notes,
									   long attributes,
									   long specialEventId );

        [OperationContract]
		[FaultContract( typeof( PELMENIXExceptionDetail ) )]
		bool CancelReservation(
								int siteId, 
								long reservationId );

        [OperationContract]
		[FaultContract( typeof( PELMENIXExceptionDetail ) )]
		Reservation GetReservationById(
										 int siteId,
										 long reservationId );

        [OperationContract]
		[FaultContract( typeof( PELMENIXExceptionDetail ) )]
		List<Reservation> GetAllLocalReservationsByGuestId(
														 int siteId,
														 long guestId );

        [OperationContract]
		[FaultContract( typeof( PELMENIXExceptionDetail ) )]
		List<Reservation> GetOpenLocalReservationsByGuestId(
														 int siteId,
														 long guestId );

        [OperationContract]
		[FaultContract( typeof( PELMENIXExceptionDetail ) )]
		List<ReservationBookEntry> GetReservationBookSchedule(
																int siteId,
																DateTime busDate );

        /// <summary>
        /// Takes a party size and a start and end time, and returns ReservationBookEntry items, the
        /// same type GetReservationBookSchedule returns for a business date.
        /// </summary>
        [OperationContract]
		[FaultContract( typeof( PELMENIXExceptionDetail ) )]
		List<ReservationBookEntry> GetAvailableReservationSlots(
																  int siteId,
																  short partySize,
																  DateTime startingDateTime,
																  DateTime endingDateTime );

        /// <summary>
        /// Returns a long; RemoveReservationLock takes a site id together with a long id.
        /// </summary>
        [OperationContract]
		[FaultContract( typeof( PELMENIXExceptionDetail ) )]
		long AddReservationLockOnline(
										int siteId,
										long resvBookEntryId,
										DateTime reservationDate,
										string lockerIdentifier );

        [OperationContract]
		[FaultContract( typeof( PELMENIXExceptionDetail ) )]
		bool RemoveReservationLock(
									 int siteId,
									 long id );

		//On-Line Service Methods
        [OperationContract]
		[FaultContract( typeof( PELMENIXExceptionDetail ) )]
		int GetDefaultSiteId();

        [OperationContract]
		[FaultContract( typeof( PELMENIXExceptionDetail ) )]
		SiteParams GetSiteParams(
								   int siteId );
		//Server Info
        [OperationContract]
		[FaultContract( typeof( PELMENIXExceptionDetail ) )]
		DateTime GetServerDateTime();
        /// <summary>
        /// Unlike the other operations this declares no PELMENIXExceptionDetail fault, so its errors
        /// reach clients as general faults.
        /// </summary>
        [OperationContract]
		DataSet GetDataSet( string dsName, string[] sortFields, DataSetSortOrder sortOrder );

        /// <summary>
        /// Returns nothing directly: the three quotes come back through the ref ints, which WCF
        /// writes back after the call; unlike most operations here, it takes no site id.
        /// </summary>
        [OperationContract]
		[FaultContract( typeof( PELMENIXExceptionDetail ) )]
		void GetAllWaitQuotes(
								ref int smallPartyQuote,
								ref int mediumPartyQuote,
								ref int largePartyQuote );

        /// <summary>
        /// waitMinutes and partySize are shorts, so values above 32767 cannot be passed.
        /// </summary>
        [OperationContract]
		[FaultContract( typeof( PELMENIXExceptionDetail ) )]
		WaitList CreateWaitList(
								int siteId,
								Guest guest,
								DateTime expectedArrival,
								short waitMinutes,
								short partySize,
								bool isSmoking,
								string notes,
								long requests,
								long specialEventId );
	}
}
