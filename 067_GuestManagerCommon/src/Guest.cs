/*
 * Carries a guest profile (name, contact, address, preferences, dates, and links to member and VIP
 * records) for two serializers: the data contract serializer and the Aloha serializer, which
 * identifies each property by its numeric member id. UpdateGuestInfo merges another Guest into
 * this one field by field and reports whether anything changed. It stamps LastUpdateTime only when
 * something did change. LastUpdateTime has no DataMember attribute, so the data contract
 * serializer does not carry it. IsGuestTextable works out texting eligibility from the primary
 * phone type on each read.
 */
using System;
using System.Runtime.Serialization;
using Aloha.Platform.Serialization;

namespace GuestManagerCommon
{
    /// <summary>
    /// Member ids run from 1001 to 1025 in property order, and each id is unique within the class.
    /// </summary>
    [DataContract( Namespace = "http://GuestManagerServices" )]
    [AlohaSerializableClass( 5504 )]
    public class Guest
    {
        private long m_Id;
        private string m_FirstName;
        private string m_LastName;
        private string m_Title;
        private string m_CompanyName;
        private string m_SpouseName;
        private string m_EmailAddress;
        private string m_PrimaryPhoneAreaCode;
        private string m_PrimaryPhoneNumber;
        private string m_PrimaryPhoneExtension;
        /// <summary>
        /// IsGuestTextable reads this numeric type and treats 0 and 2 as textable.
        /// </summary>
        private long m_PrimaryPhoneType;
        private string m_AddressLine1;
        private string m_AddressLine2;
        private string m_City;
        private string m_State;
        private string m_ZipCode;
        private string m_Country;
        private string m_ProfileInfo;
        private bool m_IsSmoking;
        private long m_Attributes;
        private long m_SeatingAttributes;
        private DateTime m_Birthday;
        private DateTime m_Anniversary;
        /// <summary>
        /// This id is an int while the other ids are long, which matches MemberLogin.MemberLinkId.
        /// </summary>
        private int m_MemberLinkId;
        private long m_VIPId;
        /// <summary>
        /// Set only by UpdateGuestInfo or the property setter. A merge never takes this value from
        /// the incoming guest.
        /// </summary>
        private DateTime m_LastUpdateTime;

        /// <summary>
        /// Every string starts empty and every number at zero, so UpdateGuestInfo on a new Guest
        /// never meets a null on this side of its comparisons.
        /// </summary>
        public Guest()
        {
            m_Id = 0;
            m_FirstName = string.Empty;
            m_LastName = string.Empty;
            m_Title = string.Empty;
            m_CompanyName = string.Empty;
            m_SpouseName = string.Empty;
            m_EmailAddress = string.Empty;
            m_PrimaryPhoneAreaCode = string.Empty;
            m_PrimaryPhoneNumber = string.Empty;
            m_PrimaryPhoneExtension = string.Empty;
            m_PrimaryPhoneType = 0;
            m_AddressLine1 = string.Empty;
            m_AddressLine2 = string.Empty;
            m_City = string.Empty;
            m_State = string.Empty;
            m_ZipCode = string.Empty;
            m_Country = string.Empty;
            m_ProfileInfo = string.Empty;
            m_IsSmoking = false;
            m_Attributes = 0;
            m_SeatingAttributes = 0;
            // new DateTime(0) is the same instant as DateTime.MinValue (midnight, 1 January 0001).
            // Anniversary and LastUpdateTime start at this value too.
            m_Birthday = new DateTime( 0 );
            m_Anniversary = new DateTime( 0 );
            m_MemberLinkId = 0;
            m_VIPId = 0;
            m_LastUpdateTime = new DateTime( 0 );
        }

        /// <summary>
        /// Copies every compared field from guest into this instance and returns true if at least
        /// one field differed. guest must be non-null, and so must its ZipCode, because both are
        /// dereferenced. The other string fields may be null and are compared and copied as they
        /// are. String comparisons are ordinal and case-sensitive, so "Smith" against "smith"
        /// counts as a change.
        /// </summary>
        public bool UpdateGuestInfo( Guest guest )
        {
            // This flag starts false and becomes true once any field differs. It never goes back
            // to false.
            bool gotUpdated = false;

            // don't clear the id of a guest
            if( guest.Id != 0 )
                m_Id = guest.Id;

            // The Id copy above does not set gotUpdated. A guest that differs only in Id therefore
            // returns false and leaves LastUpdateTime alone.
            if( m_FirstName != guest.FirstName )
            {
                gotUpdated = true;
                m_FirstName = guest.FirstName;
            }

            if( m_LastName != guest.LastName )
            {
                gotUpdated = true;
                m_LastName = guest.LastName;
            }

            if( m_Title != guest.Title )
            {
                gotUpdated = true;
                m_Title = guest.Title;
            }

            if( m_CompanyName != guest.CompanyName )
            {
                gotUpdated = true;
                m_CompanyName = guest.CompanyName;
            }

            if( m_SpouseName != guest.SpouseName )
            {
                gotUpdated = true;
                m_SpouseName = guest.SpouseName;
            }
            if( m_EmailAddress != guest.EmailAddress )
            {
                gotUpdated = true;
                m_EmailAddress = guest.EmailAddress;
            }
            if( m_PrimaryPhoneAreaCode != guest.PrimaryPhoneAreaCode )
            {
                gotUpdated = true;
                m_PrimaryPhoneAreaCode = guest.PrimaryPhoneAreaCode;
            }
            if( m_PrimaryPhoneNumber != guest.PrimaryPhoneNumber )
            {
                gotUpdated = true;
                m_PrimaryPhoneNumber = guest.PrimaryPhoneNumber;
            }
            if( m_PrimaryPhoneExtension != guest.PrimaryPhoneExtension )
            {
                gotUpdated = true;
                m_PrimaryPhoneExtension = guest.PrimaryPhoneExtension;
            }
            // The numeric fields and IsSmoking below use value equality. A change in phone type
            // also changes what IsGuestTextable returns.
            if( m_PrimaryPhoneType != guest.PrimaryPhoneType )
            {
                gotUpdated = true;
                m_PrimaryPhoneType = guest.PrimaryPhoneType;
            }

            if( m_AddressLine1 != guest.AddressLine1 )
            {
                gotUpdated = true;
                m_AddressLine1 = guest.AddressLine1;
            }
            if( m_AddressLine2 != guest.AddressLine2 )
            {
                gotUpdated = true;
                m_AddressLine2 = guest.AddressLine2;
            }
            if( m_City != guest.City )
            {
                gotUpdated = true;
                m_City = guest.City;
            }
            if( m_State != guest.State )
            {
                gotUpdated = true;
                m_State = guest.State;
            }
            // The incoming zip is trimmed for the comparison and stored trimmed. Example: stored
            // "12345" against incoming "12345  " counts as unchanged and keeps "12345".
            if( m_ZipCode != guest.ZipCode.TrimEnd( new char[] { ' ' } ) )
            {
                gotUpdated = true;
                // The trim is repeated here so the stored value matches the compared value. Only
                // trailing spaces are removed; tabs and other whitespace stay.
                m_ZipCode = guest.ZipCode.TrimEnd( new char[] { ' ' } );
            }
            if( m_Country != guest.Country )
            {
                gotUpdated = true;
                m_Country = guest.Country;
            }
            if( m_ProfileInfo != guest.ProfileInfo )
            {
                gotUpdated = true;
                m_ProfileInfo = guest.ProfileInfo;
            }
            if( m_IsSmoking != guest.IsSmoking )
            {
                gotUpdated = true;
                m_IsSmoking = guest.IsSmoking;
            }

            // Attributes and SeatingAttributes are compared as whole numbers. Any difference
            // replaces the entire value.
            if( m_Attributes != guest.Attributes )
            {
                gotUpdated = true;
                m_Attributes = guest.Attributes;
            }
            if( m_SeatingAttributes != guest.SeatingAttributes )
            {
                gotUpdated = true;
                m_SeatingAttributes = guest.SeatingAttributes;
            }
            // DateTime inequality compares ticks only. Two values at the same instant but with
            // different Kind count as equal, so the stored value is not replaced.
            if( m_Birthday != guest.Birthday )
            {
                gotUpdated = true;
                m_Birthday = guest.Birthday;
            }
            if( m_Anniversary != guest.Anniversary )
            {
                gotUpdated = true;
                m_Anniversary = guest.Anniversary;
            }

            if (m_MemberLinkId != guest.MemberLinkId)
            {
                gotUpdated = true;
                m_MemberLinkId = guest.MemberLinkId;
            }

            if( m_VIPId != guest.VIPId )
            {
                gotUpdated = true;
                m_VIPId = guest.VIPId;
            }

            // The timestamp is local wall-clock time with its Kind set to Unspecified. It is
            // written only when something changed. For example, merging an identical guest returns
            // false and keeps the previous LastUpdateTime.
            if( gotUpdated )
                m_LastUpdateTime = DateTime.SpecifyKind( DateTime.Now, DateTimeKind.Unspecified );

            return( gotUpdated );
        }

        /// <summary>
        /// Id is the only field that a merge will not overwrite with zero.
        /// </summary>
        [DataMember, AlohaSerializableMember( 1001 )]
        public long Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        [DataMember, AlohaSerializableMember( 1002 )]
        public string FirstName
        {
            get { return m_FirstName; }
            set { m_FirstName = value; }
        }

        [DataMember, AlohaSerializableMember( 1003 )]
        public string LastName
        {
            get { return m_LastName; }
            set { m_LastName = value; }
        }

        [DataMember, AlohaSerializableMember( 1004 )]
        public string Title
        {
            get { return m_Title; }
            set { m_Title = value; }
        }

        [DataMember, AlohaSerializableMember( 1005 )]
        public string CompanyName
        {
            get { return m_CompanyName; }
            set { m_CompanyName = value; }
        }

        [DataMember, AlohaSerializableMember( 1006 )]
        public string SpouseName
        {
            get { return m_SpouseName; }
            set { m_SpouseName = value; }
        }

        [DataMember, AlohaSerializableMember( 1007 )]
        public string EmailAddress
        {
            get { return m_EmailAddress; }
            set { m_EmailAddress = value; }
        }

        [DataMember, AlohaSerializableMember( 1008 )]
        public string PrimaryPhoneAreaCode
        {
            get { return m_PrimaryPhoneAreaCode; }
            set { m_PrimaryPhoneAreaCode = value; }
        }

        [DataMember, AlohaSerializableMember( 1009 )]
        public string PrimaryPhoneNumber
        {
            get { return m_PrimaryPhoneNumber; }
            set { m_PrimaryPhoneNumber = value; }
        }

        [DataMember, AlohaSerializableMember( 1010 )]
        public string PrimaryPhoneExtension
        {
            get { return m_PrimaryPhoneExtension; }
            set { m_PrimaryPhoneExtension = value; }
        }

        [DataMember, AlohaSerializableMember( 1011 )]
        public long PrimaryPhoneType
        {
            get { return m_PrimaryPhoneType; }
            set { m_PrimaryPhoneType = value; }
        }

        [DataMember, AlohaSerializableMember( 1012 )]
        public string AddressLine1
        {
            get { return m_AddressLine1; }
            set { m_AddressLine1 = value; }
        }

        [DataMember, AlohaSerializableMember( 1013 )]
        public string AddressLine2
        {
            get { return m_AddressLine2; }
            set { m_AddressLine2 = value; }
        }

        [DataMember, AlohaSerializableMember( 1014 )]
        public string City
        {
            get { return m_City; }
            set { m_City = value; }
        }

        [DataMember, AlohaSerializableMember( 1015 )]
        public string State
        {
            get { return m_State; }
            set { m_State = value; }
        }

        /// <summary>
        /// The setter stores the value untrimmed. Only UpdateGuestInfo trims trailing spaces.
        /// </summary>
        [DataMember, AlohaSerializableMember( 1016 )]
        public string ZipCode
        {
            get { return m_ZipCode; }
            set { m_ZipCode = value; }
        }

        [DataMember, AlohaSerializableMember( 1017 )]
        public string Country
        {
            get { return m_Country; }
            set { m_Country = value; }
        }

        [DataMember, AlohaSerializableMember( 1018 )]
        public string ProfileInfo
        {
            get { return m_ProfileInfo; }
            set { m_ProfileInfo = value; }
        }

        [DataMember, AlohaSerializableMember( 1019 )]
        public bool IsSmoking
        {
            get { return m_IsSmoking; }
            set { m_IsSmoking = value; }
        }

        [DataMember, AlohaSerializableMember( 1020 )]
        public long Attributes
        {
            get { return m_Attributes; }
            set { m_Attributes = value; }
        }

        [DataMember, AlohaSerializableMember( 1021 )]
        public long SeatingAttributes
        {
            get { return m_SeatingAttributes; }
            set { m_SeatingAttributes = value; }
        }

        [DataMember, AlohaSerializableMember( 1022 )]
        public DateTime Birthday
        {
            get { return m_Birthday; }
            set { m_Birthday = value; }
        }

        [DataMember, AlohaSerializableMember( 1023 )]
        public DateTime Anniversary
        {
            get { return m_Anniversary; }
            set { m_Anniversary = value; }
        }

        [DataMember, AlohaSerializableMember( 1024 )]
        public int MemberLinkId
        {
            get { return m_MemberLinkId; }
            set { m_MemberLinkId = value; }
        }

        [DataMember, AlohaSerializableMember( 1025 )]
        public long VIPId
        {
            get { return m_VIPId; }
            set { m_VIPId = value; }
        }
        /// <summary>
        /// This property has neither DataMember nor an Aloha member id. A Guest built by the data
        /// contract serializer therefore holds default(DateTime) here, tick 0, unless the value is
        /// set afterwards.
        /// </summary>
        public DateTime LastUpdateTime
        {
            get { return m_LastUpdateTime; }
            set { m_LastUpdateTime = value; }
        }

        /// <summary>
        /// determines whether the guest can be called on the given phone number by an automatic 
        /// texting provider such as XBRM.  the rules for calling a guest on their mobile phone
        /// are: 1) that guest must have a mobile phone listed (or the phone type is unknown)
        /// </summary>
        public bool IsGuestTextable
        {
            get
            {
                // For example, PrimaryPhoneType 0 or 2 gives true, and any other value, such as 1
                // or 3, gives false. The property has no setter or attribute, so it is never
                // stored or serialized.
                return (PrimaryPhoneType == 0 || // unknown
                    PrimaryPhoneType == 2); // mobile
            }
        }

        public override string ToString()
        {
            // This text leaves out title, company, spouse, phone extension and type, attributes,
            // dates and VIPId. The area code and number are joined with no separator, so "555" and
            // "1234567" print as "5551234567".
            return String.Format( "Guest: Id={0}, Name={1} {2}, Email={3}, PrimaryPhone={4}{5}, Address={6} {7}, {8} {9} {10} {11}, ProfileInfo={12}, IsSmoking={13}, MemberLinkId={14}",
                                    m_Id, m_FirstName, m_LastName, m_EmailAddress, m_PrimaryPhoneAreaCode, m_PrimaryPhoneNumber, m_AddressLine1, m_AddressLine2,
                                    m_City, m_State, m_ZipCode, m_Country, m_ProfileInfo, m_IsSmoking, m_MemberLinkId );
        }
    }
}
