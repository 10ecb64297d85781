/*
 * Collects a site's operating settings into one data contract: limits in minutes and days,
 * locations, descriptions, a revision and several dates. The constructor gives every numeric
 * setting -1, every string an empty string and every date DateTime.MinValue, so a fresh instance
 * can be told apart from one filled with zeros. All members are plain read/write properties with
 * no range checks.
 */
using System;
using System.Runtime.Serialization;

using Aloha.Platform.Serialization;
// (was using Aloha.Platform.Serialization.V2: no part declares it and nothing here is taken from it; the serialization attributes are Aloha.Platform.Serialization's, 003)


namespace GuestManagerCommon
{	
	#region SiteParams

	[DataContract( Namespace = "http://GuestManagerServices" )]
	public class SiteParams
	{
		#region Constructors
		public SiteParams()
		{
			// These defaults come only from this constructor. The data-contract serializer does
			// not run it when reading an instance, so members missing from a message arrive as 0,
			// null or DateTime.MinValue instead of -1 or empty.
			this.m_SiteId						= -1;
			// The minute and day settings are shorts, so each holds at most 32767; 32767 minutes
			// is about 22.75 days.
			this.m_ResvOnlineLockExpirationMinutes	= -1;
			this.m_ResvLocalLockExpirationMinutes = -1;
			this.m_WaitListBackupLocation		= String.Empty;
			// MaxAdvanceReservationDays and MinAdvanceReservationDays are separate shorts, and
			// nothing here keeps the minimum at or below the maximum.
			this.m_MaxAdvanceReservationDays	= -1;
			this.m_MaxOnlinePartySize			= -1;
			this.m_MinAdvanceReservationMinutes	= -1;
			this.m_ResvWindowMinutes			= -1;
			this.m_WaitQuoteOverride			= -1;
			this.m_PosMsgLocation				= String.Empty;
			// Revision is an int, unlike the short settings around it.
			this.m_Revision						= -1;
			this.m_DBDescription				= String.Empty;
			// DateTime.MinValue, which is midnight on 1 January of year 1, is the starting value
			// for BusinessDate, ServerDateTime and LastEnterpriseImport.
			this.m_BusinessDate					= DateTime.MinValue;
			this.m_SiteDescription				= String.Empty;
			this.m_ServiceMachine				= String.Empty;
			this.m_MinAdvanceReservationDays	= -1;
			this.m_SameDayReservationStopTime	= -1;
			this.m_ServerDateTime				= DateTime.MinValue;
			this.m_LastEnterpriseImport			= DateTime.MinValue;
		}
		#endregion
		#region Overrides
		/// <summary>
		/// Builds one line from 18 arguments matched to placeholders 0 to 17, and SiteDescription
		/// is not among them. A placeholder without a matching argument makes String.Format throw
		/// FormatException at run time, so the format string and the argument list have to change
		/// together.
		/// </summary>
		public override string ToString()
		{
			return String.Format( "SiteParams: SiteId {0} ResvOnLineLockExpirationMinutes {1} ResvLocalLockExpirationMinutes {2} WaitListBackupLocation {3} MaxAdvanceReservationDays {4} MaxOnlinePartySize {5} MinAdvanceReservationMinutes {6} ResvWindowMinutes {7} WaitQuoteOverride {8} Revision {9} PosMsgLocation {10} DBDescription {11} Service Machine {12} Business Date {13} MinAdvanceReservationDays {14} SameDayReservationStopTime {15} ServerDateTime {16} LastEnterpriseImport {17}",
				this.m_SiteId,
				this.m_ResvOnlineLockExpirationMinutes,
				this.m_ResvLocalLockExpirationMinutes,
				this.m_WaitListBackupLocation,
				this.m_MaxAdvanceReservationDays,
				this.m_MaxOnlinePartySize,
				this.m_MinAdvanceReservationMinutes,
				this.m_ResvWindowMinutes,
				this.m_WaitQuoteOverride,
				this.m_Revision,
				this.m_PosMsgLocation,
				this.m_DBDescription,
				this.m_ServiceMachine,
				this.m_BusinessDate,
				this.m_MinAdvanceReservationDays,
				this.m_SameDayReservationStopTime,
				this.m_ServerDateTime,
				this.m_LastEnterpriseImport );
		}
		#endregion
		#region Data Members

		#region SiteId

		[DataMember()]
		public int SiteId
		{
			get { return this.m_SiteId; }
			set { this.m_SiteId = value; }
		}

		private int m_SiteId;

		#endregion
		#region ResvOnlineLockExpirationMinutes

		[DataMember()]
		public short ResvOnlineLockExpirationMinutes
		{
			get { return this.m_ResvOnlineLockExpirationMinutes; }
			set { this.m_ResvOnlineLockExpirationMinutes = value; }
		}

		private short m_ResvOnlineLockExpirationMinutes;

		#endregion
		#region ResvLocalLockExpirationMinutes

		[DataMember()]
		public short ResvLocalLockExpirationMinutes
		{
			get { return this.m_ResvLocalLockExpirationMinutes; }
			set { this.m_ResvLocalLockExpirationMinutes = value; }
		}

		private short m_ResvLocalLockExpirationMinutes;

		#endregion
		#region WaitListBackupLocation

		[DataMember()]
		public string WaitListBackupLocation
		{
			get { return this.m_WaitListBackupLocation; }
			set { this.m_WaitListBackupLocation = value; }
		}

		private string m_WaitListBackupLocation;

		#endregion
		#region MaxAdvanceReservationDays

		[DataMember()]
		public short MaxAdvanceReservationDays
		{
			get { return this.m_MaxAdvanceReservationDays; }
			set { this.m_MaxAdvanceReservationDays = value; }
		}

		private short m_MaxAdvanceReservationDays;

		#endregion
		#region MaxOnlinePartySize

		[DataMember()]
		public short MaxOnlinePartySize
		{
			get { return this.m_MaxOnlinePartySize; }
			set { this.m_MaxOnlinePartySize = value; }
		}

		private short m_MaxOnlinePartySize;

		#endregion
		#region MinAdvanceReservationMinutes

		[DataMember()]
		public short MinAdvanceReservationMinutes
		{
			get { return this.m_MinAdvanceReservationMinutes; }
			set { this.m_MinAdvanceReservationMinutes = value; }
		}

		private short m_MinAdvanceReservationMinutes;

		#endregion
		#region ResvWindowMinutes

		[DataMember()]
		public short ResvWindowMinutes
		{
			get { return this.m_ResvWindowMinutes; }
			set { this.m_ResvWindowMinutes = value; }
		}

		private short m_ResvWindowMinutes;

		#endregion
		#region WaitQuoteOverride

		[DataMember()]
		public short WaitQuoteOverride
		{
			get { return this.m_WaitQuoteOverride; }
			set { this.m_WaitQuoteOverride = value; }
		}

		private short m_WaitQuoteOverride;

		#endregion
		#region Revision

		[DataMember()]
		public int Revision
		{
			get { return this.m_Revision; }
			set { this.m_Revision = value; }
		}

		private int m_Revision;

		#endregion
		#region PosMsgLocation

		[DataMember()]
		public string PosMsgLocation
		{
			get { return this.m_PosMsgLocation; }
			set { this.m_PosMsgLocation = value; }
		}

		private string m_PosMsgLocation;

		#endregion
		#region DBDescription

		[DataMember()]
		public string DBDescription
		{
			get { return this.m_DBDescription; }
			set { this.m_DBDescription = value; }
		}

		private string m_DBDescription;

		#endregion
		#region BusinessDate

		[DataMember()]
		public DateTime BusinessDate
		{
			get { return this.m_BusinessDate; }
			set { this.m_BusinessDate = value; }
		}

		private DateTime m_BusinessDate;

		#endregion
		#region SiteDescription

		[DataMember()]
		public string SiteDescription
		{
			get { return this.m_SiteDescription; }
			set { this.m_SiteDescription = value; }
		}

		private string m_SiteDescription;

		#endregion
		#region ServiceMachine

		/// <summary>
		/// ServiceMachine and the location strings are stored exactly as given, with no trimming or
		/// path checks.
		/// </summary>
		[DataMember()]
		public string ServiceMachine
		{
			get { return this.m_ServiceMachine; }
			set { this.m_ServiceMachine = value; }
		}

		private string m_ServiceMachine;

		#endregion
		#region MinAdvanceReservationDays

		[DataMember()]
		public short MinAdvanceReservationDays
		{
			get { return this.m_MinAdvanceReservationDays; }
			set { this.m_MinAdvanceReservationDays = value; }
		}

		private short m_MinAdvanceReservationDays;

		#endregion
		#region SameDayReservationStopTime

		/// <summary>
		/// Held as a short rather than a DateTime or TimeSpan, and this class does no conversion on
		/// it.
		/// </summary>
		[DataMember()]
		public short SameDayReservationStopTime
		{
			get { return this.m_SameDayReservationStopTime; }
			set { this.m_SameDayReservationStopTime = value; }
		}

		private short m_SameDayReservationStopTime;

		#endregion
		#region ServerDateTime

		/// <summary>
		/// A plain DateTime whose Kind stays as assigned. This class does not convert between local
		/// and universal time.
		/// </summary>
		[DataMember()]
		public DateTime ServerDateTime
		{
			get { return this.m_ServerDateTime; }
			set { this.m_ServerDateTime = value; }
		}

		private DateTime m_ServerDateTime;

		#endregion
		#region LastEnterpriseImport

		[DataMember()]
		public DateTime LastEnterpriseImport
		{
			get { return this.m_LastEnterpriseImport; }
			set { this.m_LastEnterpriseImport = value; }
		}

		private DateTime m_LastEnterpriseImport;

		#endregion

		#endregion
	}
	#endregion
	
}
