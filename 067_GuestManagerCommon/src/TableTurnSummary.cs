/*
 * Defines two data-contract records of table turn figures keyed by time and party size. The first
 * is a summary with a day of week, turn minutes and a turn count. The second is an info record
 * with paired Today and non-Today turn and count values. TableTurnInfo also compares its stored
 * hour and minute against a given time by folding each into one number, hour times 100 plus
 * minute.
 */
using System;
using System.Runtime.Serialization;

namespace GuestManagerCommon
{
	#region TableTurnSummary

	[DataContract( Namespace = "http://GuestManagerServices" )]
	public class TableTurnSummary
	{
		#region Constructors
		public TableTurnSummary()
		{
			// DayOfWeek is a short, not System.DayOfWeek, and starts at 0. Nothing here fixes
			// which day 0 is or limits the value to 0 through 6.
			this.m_DayOfWeek		= 0;
			this.m_Hour				= 0;
			this.m_Minute			= 0;
			this.m_PartySize		= 0;
			this.m_TurnMinutes		= 0;
			this.m_TurnCount		= 0;
		}
		#endregion
		#region Overrides
		public override string ToString()
		{
            return String.Format( "DayOfWeek={0} Hour={1} Minute={2} PartySize={3} TurnMinutes={4} TurnCount={5}",
                this.m_DayOfWeek, 
                this.m_Hour,
                this.m_Minute,
                this.m_PartySize, 
                this.m_TurnMinutes,
                this.m_TurnCount );
		}
		#endregion
		#region Data Members
		#region DayOfWeek

		[DataMember()]
		public short DayOfWeek
		{
			get { return this.m_DayOfWeek; }
			set { this.m_DayOfWeek = value; }
		}

		private short m_DayOfWeek;
		#endregion	
		#region Hour

		[DataMember()]
		public short Hour
		{
			get { return this.m_Hour; }
			set { this.m_Hour = value; }
		}

		private short m_Hour;

		#endregion
		#region Minute

		[DataMember()]
		public short Minute
		{
			get { return this.m_Minute; }
			set { this.m_Minute = value; }
		}

		private short m_Minute;

		#endregion
		#region PartySize

		[DataMember()]
		public short PartySize
		{
			get { return this.m_PartySize; }
			set { this.m_PartySize = value; }
		}

		private short m_PartySize;

		#endregion
		#region TurnMinutes

		/// <summary>
		/// TurnMinutes and TurnCount are ints, while the time and party-size members are shorts.
		/// </summary>
		[DataMember()]
		public int TurnMinutes
		{
			get { return this.m_TurnMinutes; }
			set { this.m_TurnMinutes = value; }
		}
		
		private int m_TurnMinutes;

		#endregion
		#region TurnCount

		[DataMember()]
		public int TurnCount
		{
			get { return this.m_TurnCount; }
			set { this.m_TurnCount = value; }
		}

		private int m_TurnCount;

		#endregion
		
		#endregion
	}
	#endregion

	#region TableTurnInfo

	[DataContract( Namespace = "http://GuestManagerServices" )]
	public class TableTurnInfo
	{
		#region Constructors
		public TableTurnInfo()
		{
			this.m_Hour			= 0;
			this.m_Minute		= 0;
			this.m_PartySize	= 0;
			this.m_TurnToday	= 0;
			this.m_Turn			= 0;
			this.m_CountToday	= 0;
			this.m_Count		= 0;
		}
		#endregion
		#region Overrides
		/// <summary>
		/// Prints PartySize first, ahead of the time, unlike the summary's ToString, which starts
		/// with DayOfWeek.
		/// </summary>
		public override string ToString()
		{
			return String.Format( "PartySize={0} Hour={1} Minute={2} TurnToday={3} Turn={4} CountToday={5} Count={6}",
				this.m_PartySize,
				this.m_Hour,
				this.m_Minute,
				this.m_TurnToday,
				this.m_Turn,
				this.m_CountToday,
				this.m_Count );
		}
		#endregion
		#region Data Members
		#region PartySize

		[DataMember()]
		public short PartySize
		{
			get { return this.m_PartySize; }
			set { this.m_PartySize = value; }
		}

		private short m_PartySize;

		#endregion
		#region Hour

		[DataMember()]
		public short Hour
		{
			get { return this.m_Hour; }
			set { this.m_Hour = value; }
		}

		private short m_Hour;

		#endregion
		#region Minute

		[DataMember()]
		public short Minute
		{
			get { return this.m_Minute; }
			set { this.m_Minute = value; }
		}

		private short m_Minute;

		#endregion
		#region TurnToday

		[DataMember()]
		public int TurnToday
		{
			get { return this.m_TurnToday; }
			set { this.m_TurnToday = value; }
		}

		private int m_TurnToday;

		#endregion
		#region Turn

		[DataMember()]
		public int Turn
		{
			get { return this.m_Turn; }
			set { this.m_Turn = value; }
		}
		
		private int m_Turn;

		#endregion
		#region CountToday

		[DataMember()]
		public int CountToday
		{
			get { return this.m_CountToday; }
			set { this.m_CountToday = value; }
		}

		private int m_CountToday;

		#endregion
		#region Count

		[DataMember()]
		public int Count
		{
			get { return this.m_Count; }
			set { this.m_Count = value; }
		}

		private int m_Count;

		#endregion
		#endregion
		#region Methods
		/// <summary>
		/// Returns true when the given time is at or after this record's time. For example, a
		/// stored 18:30 gives p = 1830, a call with (19, 5) gives t = 1905, and 1905 &gt;= 1830
		/// returns true. The folded number follows clock order only while minutes stay between 0
		/// and 99: (18, 130) folds to 1930, the same as 19:30.
		/// </summary>
		public bool TimeGreaterThanOrEqual( int hour, int minute )
		{
			int p = (this.m_Hour * 100) + this.m_Minute;
			int t = (hour * 100) + minute;

			return t >= p;
		}
		/// <summary>
		/// The mirror of TimeGreaterThanOrEqual: it returns true when the given time is at or
		/// before this record's time. Passing the stored time itself makes both methods return
		/// true.
		/// </summary>
		public bool TimeLessThanOrEqual( int hour, int minute )
		{
			int p = (this.m_Hour * 100) + this.m_Minute;
			int t = (hour * 100) + minute;

			return t <= p;
		}
		#endregion
	}
	#endregion
}
