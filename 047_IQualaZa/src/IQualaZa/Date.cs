using System;
using System.Runtime.CompilerServices;

namespace IQualaZa
{
    /// <summary>
    /// Immutable type for handling the manipulation of a Date, not intended to handle any time
    /// values.  If you need a Date with hours, minutes seconds, you should look at a time value that will
    /// be more specific or that, in your program, might give you the ability to tie/coordinate the date with 
    /// a time value as required.
    /// </summary>
    [Serializable]
    public struct Date : IComparable, IFormattable
    {
        #region Static Variables
        private readonly System.DateTime m_DateTimeValue;

        /// <summary>
        /// Only its hour, minute and second are used, and all are zero, so every Date holds
        /// midnight with Kind Utc. Equality, hashing and ordering therefore depend on the calendar
        /// day alone. It must stay declared above MinValue and MaxValue, because static
        /// initializers run in textual order and their constructors read it.
        /// </summary>
        private readonly static DateTime TimePartOfDate = new System.DateTime(1899, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        #endregion

        #region Constructors

        /// <summary>
        /// Create a new Date value based on the passed in year, month and day.
        /// </summary>
        /// <param name="year"></param>
        /// <param name="month"></param>
        /// <param name="day"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Date(int year, int month, int day)
        {
            try
            {
                // An impossible day, such as month 13 or day 30 of February, lands in the catch
                // below and the original exception is rethrown.
                m_DateTimeValue = new DateTime(year, month, day, TimePartOfDate.Hour, TimePartOfDate.Minute, TimePartOfDate.Second, DateTimeKind.Utc);
            }
            catch (ArgumentOutOfRangeException)
            {
                Check.Fail("Could not parse a Date with year={0}, month={1}, and day={2}.", year, month, day, DateTimeKind.Utc);
                throw;
            }
        }

        /// <summary>
        /// Construct a Date
        /// </summary>
        /// <param name="dateTime">current datetime</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Date(DateTime dateTime)
        {
            // Year, month and day are kept as they stand with no time-zone conversion. Only the
            // time is dropped and the Kind becomes Utc.
            m_DateTimeValue = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, TimePartOfDate.Hour, TimePartOfDate.Minute, TimePartOfDate.Second, DateTimeKind.Utc);
        }

        ///<summary>
        /// Create and paras a new Date value.
        /// </summary>
        /// <param name="date">the string to try and paras as a date.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Date(String date)
        {
            try
            {
                DateTime parsedDate;

                // Null or empty text yields MinValue instead of an exception.
                if (string.IsNullOrEmpty(date))
                {
                    parsedDate = MinValue.ToDateTime();
                }
                else
                {
                    // Parsing follows the current culture, so the same text can give different
                    // days on differently configured machines.
                    parsedDate = DateTime.Parse(date);
                }

                m_DateTimeValue = new DateTime(parsedDate.Year, parsedDate.Month, parsedDate.Day, TimePartOfDate.Hour, TimePartOfDate.Minute, TimePartOfDate.Second, DateTimeKind.Utc);
            }
            catch (FormatException)
            {
                Check.Fail("Could not parse provided string of {0} into a valid date.   ", date);
                // Check.Fail throws under the default settings; with throwing turned off, this
                // rethrow hands the FormatException to the caller.
                throw;
            }
        }
        #endregion

        #region Public methods publish this Type's attributes

        /// <summary>
        /// Returns the DateTime version of the Date
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DateTime ToDateTime()
        {
            return this.m_DateTimeValue;
        }

        /// <summary>
        /// Returns the year of the Date
        /// </summary>
        public int Year
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.m_DateTimeValue.Year;
            }
        }

        /// <summary>
        /// Returns the month of the Date
        /// </summary>
        public int Month
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.m_DateTimeValue.Month;
            }
        }

        /// <summary>
        /// Returns the Day of the Date
        /// </summary>
        public int Day
        {

            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_DateTimeValue.Day;
            }
        }

        /// <summary>
        /// Returns the day of the week
        /// </summary>
        public DayOfWeek DayOfWeek
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ToDateTime().DayOfWeek;
            }
        }

        /// <summary>
        /// Returns the date in a short string (i.e. 03/10/1995)
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            return m_DateTimeValue.ToShortDateString();
        }

        /// <summary>
        /// ToString Method that allows format and culture info to be supplied along with the date time format
        /// to format the string.
        /// </summary>
        /// <param name="format"></param>
        /// <param name="formatProvider"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ToString(string format, IFormatProvider formatProvider)
        {
            if (string.IsNullOrEmpty(format))
            {
                // With no format the provider is ignored, and the current culture's short date
                // pattern is used.
                return ToString();
            }
            return m_DateTimeValue.ToString(format, formatProvider);
        }

        /// <summary>
        /// Determines if the Date has had its value set.
        /// </summary>
        public bool IsNull
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Any Date on MinValue's day counts as unset. default(Date) holds year 1, not
                // MinValue, so it is not reported as unset.
                return this.IsMinDate;
            }
        }

        /// <summary>
        /// Determines if the current date is set to the min value 
        /// </summary>
        public bool IsMinDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_DateTimeValue.Date == MinValue.ToDateTime().Date;
            }
        }

        /// <summary>
        /// Determines if the current date is equal to the maximum value allowed for a DBDateTime.
        /// </summary>
        public bool IsMaxDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_DateTimeValue.Date == MaxValue.ToDateTime().Date;
            }
        }

        /// <summary>
        /// Returns a new Date that is the Midnight of today.
        /// </summary>
        public static Date Today
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {                
                // DateTime.Today is the local date. It keeps its calendar day and is marked Utc
                // without conversion.
                return new Date(DateTime.Today);
            }
        }

        /// <summary>
        /// Returns a new Date that has the MinValue set as its underlying time.
        /// </summary>
        public static Date None
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {                
                return Date.MinValue;
            }
        }

        /// <summary>
        /// Determines whether or not the Date is within range.
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsInclusivelyWithinRange(Date startDate, Date endDate)
        {
            return this.IsInclusivelyWithinRange(startDate.ToDateTime(), endDate.ToDateTime());
        }

        /// <summary>
        /// Determines whether or not the Date is within range.
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsInclusivelyWithinRange(DateTime startDate, DateTime endDate)
        {
            // Both ends are inclusive. An end equal to Date.None (MinValue) means there is no
            // upper bound, and only the start is tested. DateTime arguments keep their time of
            // day: an end at 10:00 still includes that day, while a start at 10:00 excludes it.
            return (((this.m_DateTimeValue >= startDate) && (this.m_DateTimeValue <= endDate)) || ((this.m_DateTimeValue >= startDate) && (endDate == Date.None.ToDateTime())));
        }

        /// <summary>
        /// Returns the Date in the format used by Aloha INI files (i.e. YYYY\MM\DD)
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ToAlohaINIString()
        {

            // d2 pads month 3 and day 5 to 03 and 05, while years keep all their digits. Parts are
            // separated by backslashes.
            return this.Year.ToString("d2") + @"\" + this.Month.ToString("d2") + @"\" + this.Day.ToString("d2");

        }

        /// <summary>
        /// Determines if this Date is before another Date.
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsBefore(Date date)
        {
            return (DateTime.Compare(m_DateTimeValue, date.ToDateTime()) < 0);
        }

        /// <summary>
        /// Indicates this Date is before or the same as another Date
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsBeforeOrTheSameAs(Date date)
        {            
            return (DateTime.Compare(m_DateTimeValue, date.ToDateTime()) <= 0);
        }

        /// <summary>
        /// Determines if the this Date is after another Date.
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsAfter(Date date)
        {            
            return m_DateTimeValue > date.m_DateTimeValue;
        }

        /// <summary>
        /// Determines if the this Date is after or the same as another Date
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsAfterOrTheSameAs(Date date)
        {            
            return m_DateTimeValue >= date.m_DateTimeValue;
        }

        /// <summary>
        /// Adds the specified number of days to a Date.   Returns a new Date and does not change the base Date.
        /// </summary>
        /// <param name="days"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Date AddDays(int days)
        {
            // The result is rebuilt through Date(DateTime). Stepping past DateTime's range throws
            // ArgumentOutOfRangeException.
            return new Date(m_DateTimeValue.AddDays(days));
        }

        /// <summary>
        /// Adds the specified number of months to a Date.  Returns a new Date and does not change the base Date.
        /// </summary>
        /// <param name="months"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Date AddMonths(int months)
        {
            // A day past the end of the target month is clamped, so day 31 plus one month lands on
            // the 28th, 29th or 30th.
            return new Date(m_DateTimeValue.AddMonths(months));
        }

        /// <summary>
        /// Adds the specified number of years to a Date.  Returns a new Date and does not change the base Date.
        /// </summary>
        /// <param name="years"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Date AddYears(int years)
        {
            // Day 29 of February plus one year becomes day 28.
            return new Date(m_DateTimeValue.AddYears(years));
        }

        /// <summary>
        /// Parses a specified String into a Date or returns a Date with a MinValue.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Date Parse(string value)
        {
            // Only the exact, case-sensitive text "NULL" maps to MinValue. Unlike the string
            // constructor, empty text gets no special handling, and DateTime.Parse rejects it.
            if (value == "NULL")
            {
                return Date.MinValue;
            }
            // Going through Date(DateTime) drops any parsed time of day.
            return new Date(DateTime.Parse(value));
        }

        #endregion

        #region Static Fields And Constants

        /// <summary>
        /// The minimum value allowable in the DBDateTime.
        /// </summary>
        public static readonly Date MinValue = new Date(1899, 1, 1);

        /// <summary>
        /// The maximum value allowable in the DBDateTime.
        /// </summary>
        public static readonly Date MaxValue = new Date(2999, 1, 1);

        #endregion

        #region Equality overloads, hashing, and comparisons
        /// <summary>
        /// Determines if this Date is equal to another Date.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Equals(Date other)
        {
            // Comparing the full DateTime values amounts to comparing days, since the time part is
            // always midnight.
            return other.m_DateTimeValue.Equals(m_DateTimeValue);            
        }

        /// <summary>
        /// Determines whether or not an Object is equal to another Date.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            // Only a boxed Date matches, so a DateTime with the same value is not equal.
            if (obj.GetType() != typeof(Date))
            {
                return false;
            }
            return Equals((Date)obj);
        }

        /// <summary>
        /// Returns the hash of a Date.
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            return m_DateTimeValue.GetHashCode();
        }

        /// <summary>
        /// Overload for determining equality between two dates.
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator ==(Date left, Date right)
        {
            return left.Equals(right);
        }

        /// <summary>
        /// Overload for determining in-equality of two dates.
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator !=(Date left, Date right)
        {
            return !left.Equals(right);
        }

        /// <summary>
        /// Compares a Date to another Date.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CompareTo(object obj)
        {
            if (!(obj is Date) )
            {
                return 0;
            }
            return this.ToDateTime().CompareTo(((Date)obj).ToDateTime());           
        }
        #endregion

    }
}
