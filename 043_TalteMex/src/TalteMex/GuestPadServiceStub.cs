using System;
using System.Collections.Generic;

namespace TalteMex
{
	public delegate void tableCallback( GPTable table );
	public delegate void UpdateDelegate( object sender, List<GPWaitlist> waitlist, List<GPTable> tables );
	public delegate void FailureDelegate( object sender );
	public delegate void waitlistCallback( GPWaitlist wait );
	public delegate void disconnectCallback();
	internal delegate void httpRequestCallback();

	/// <summary>
	/// Build-time logic constants.
	/// </summary>
	internal static class BuildConstants
	{
		/// <summary>
		/// Set to true for integration with a server which uses TLS/SSL encryption.
		/// </summary>
		public const bool BUILD_ENCRYPTED = false;

		/// <summary>
		/// Set to true for integration with a server which uses the HTTPS protocol.
		/// </summary>
		public const bool BUILD_HTTPS = true;
	}


	/// <summary>
	/// Guest Pad service interface.
	/// </summary>
	/// <remarks>
	/// The Guest Pad service manages the connection to the Guest Pad instance through a callback
	/// mechanism as indicated below, providing a request-response method for the currently
	/// supported operations.
	/// 
	/// START-UP SEQUENCE:
	/// 1. Register for all events using the proper += mechanisms, and the service will call
	/// all attached events as required. This includes updates and errors.
	///
	/// 2. Call the OnStart method to populate data at the start, and expect to receive
	/// callbacks as required.
	///
	/// USAGE:
	/// The user is notified in the UpdateEvent of changes to the waitlist and tables.
	/// </remarks>
	public interface IGuestPadService
	{
		/// <summary>
		/// Signals to the service that it must initialize all communication channels and update
		/// all lists and tables on the Guest Pad.
		/// </summary>
		/// <remarks>
		/// This method should be called after registering for all events.
		/// </remarks>
		void OnStart();
		/// <summary>
		/// Signals to the service that it should remove any bindings and cease all communication
		/// with the point server.
		/// </summary>
		/// <remarks>
		/// This is important to do before disposing this object.
		/// </remarks>
		void OnStop();
		event UpdateDelegate UpdateEvent;
		event FailureDelegate FailureEvent;
	}

	/// <summary>
	/// Request groups for segregation of commands.
	/// </summary>
	public enum GPRequestGroup
	{
		LoadingRequestsStart = 1,
		LoadingRequestsEnd = 99,
		WaitListRequestsStart = 100,
		WaitListRequestsEnd = 199,
		ReservationRequestsStart = 200,
		ReservationRequestsEnd = 249,
		GuestRequestsStart = 250,
		/// <summary>
		/// Guest range includes 300, so utilities begin at 301 with no overlap.
		/// </summary>
		GuestRequestsEnd = 300,
		UtilityRequestsStart = 301,
		UtilityRequestsEnd = 499,
		TableRequestsStart = 500,
		TableRequestsEnd = Int16.MaxValue,
	};

	/// <summary>
	/// Values must stay inside the matching GPRequestGroup range, since the group is found from the
	/// numeric value alone.
	/// </summary>
	public enum GPRequests
	{
		// Loading Requests will be 1-99
		Authenticate = 1,
		/// <summary>
		/// Implicit numbering continues from the previous explicit value, so RunEOD is 2; inserting
		/// a member before another shifts every following value.
		/// </summary>
		RunEOD,
		/// <summary>
		/// Loading lookups start at 20, leaving 3 to 19 unused inside the loading range.
		/// </summary>
		GetReasons = 20,
		GetConfirmTypes,
		GetNotes,
		GetAreaCodes,
		GetReferrals,
		GetAttributes,
		GetSeatingAttributes,
		GetOccasions,
		GetVIPInfo,
		GetFutureGuests,
		GetGuestsForDate,
		GetTextMessages,
		GetTableTypes,

		// Waitlist will be 100-199
		GetWaitListForDate = 100,
		AddWaitList,
		UpdateWaitList,
		CheckInWaitList,
		SeatWaitList,
		UnseatWaitList,
		CancelWaitList,
		HoldWaitList,
		UnholdWaitList,
		GetWaitListPic,
		AddWaitListPic,
		UpdateWaitListPic,
		RemoveWaitListPic,
		CreateAndSeatWaitList,
		UpdateAndSeatWaitList,
		CreateAndHoldWaitList,
		UpdateAndHoldWaitList,
		UpdateWaitlistPagedCount,
		/// <summary>
		/// This is 118, still below WaitListRequestsEnd of 199.
		/// </summary>
		CreateAndSeatWaitlistEx,

		// Reservations will be 200-249
		GetFutureReservations = 200,
		AddReservation,
		UpdateReservation,
		CheckInReservation,
		CancelReservation,
		GetReservationsForDate,
		CreateAndCheckinReservation,
		UpdateAndCheckinReservation,
		/// <summary>
		/// This is 208, within the reservation range ending at 249.
		/// </summary>
		GetReservationBookForDate,

		// Guests will be 250-300
		AddGuest = 250,
		UpdateGuest,
		GetGuestBestMatch,

		// Utilities will be 301-499
		AddNote = 301,
		UpdateNote,
		RemoveNote,
		AddOccasion,
		UpdateOccasion,
		RemoveOccasion,
		AddReason,
		UpdateReason,
		RemoveReason,
		AddAreaCode,
		UpdateAreaCode,
		RemoveAreaCode,
		AddSeatingAttribute,
		UpdateSeatingAttribute,
		RemoveSeatingAttribute,
		GetGuestById,
		SearchGuestLastName,
		AddTextMessage,
		UpdateTextMessage,
		RemoveTextMessage,
		/// <summary>
		/// Jumps to 370; the add, update and remove utilities before it end at 320.
		/// </summary>
		DisplayOrderNotes = 370,
		DisplayOrderOccasions,
		DisplayOrderReasons,
		DisplayOrderAreaCodes,
		DisplayOrderSeatAttr,
		DisplayOrderTextMessages,

		// Texting 400-499
		GetTexting = 400,
		SendTextMessage,
		SendMobilePayTextMessage,

		// Tables will be 500+
		GetFloorPlanForDate = 500,
		GetFloorTables,
		UpdateTableStatus,
		SeatTable,
		UnseatTable,
		DirtyTable,
		UpdateFloorPlan,
		ExternalUpdateTableStatus,
		SeatUnlistedTable,
		CleanTable,
	};
}
