/*
 * Defines the table entity, which carries status, connections, outline, floor-plan geometry,
 * seat-size limits and turn-time settings, plus a small alignment enum. Geometry is held three
 * ways at once, as a rectangle, a top-left location and a size, and each setter updates the
 * others. Setting Rectangle derives size and location from it, setting Location keeps the
 * bottom-right corner fixed, and setting Size keeps the top-left fixed. Turn times exist as a base
 * value plus default, entity and on-demand variants. The Effective methods choose among base,
 * default and on-demand values and write the choice back into the base field, so later reads see
 * the effective value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO.Compression;
using System.Runtime.Serialization;

using Melbevia.GuestManager.GuestManagerCommon;

using Aloha.Platform.Serialization;
using Aloha.Platform;

namespace GuestManagerCommon
{
    #region Table Class

    /// <summary>
    /// This is a generic table class used by the
    /// Table Services implementation.  It represents a table
    /// whether it be a store server or a client.
    /// </summary>
    [AlohaSerializableClass(AlohaSerializationClassIdRange.GuestManagerCommon + 1)]
    [DataContractAttribute(Namespace = "http://GuestManagerServices")]
    public class Table : AlohaGmEntity
    {
        /// <summary>
        /// Minimum turn values all start at 0 and maximum turn values at 30, so until configured a
        /// table has no minimum turn and a maximum of 30. Number starts at 1, and all lists and the
        /// connection dictionary start empty rather than null.
        /// </summary>
        public Table()
        {
            m_Status = TableStatus.Open;

            m_Connections = new Dictionary<int, TableConnection>();

            m_ConnectionString = string.Empty;

            m_Polygon = new List<TablePoint>();

            m_TypeString = string.Empty;

            m_ConnType = string.Empty;

            m_ConnPointer = "natt_being_set";

            m_Notes = string.Empty;

            m_Number = 1;

            m_SortOrder = 0;

            m_MinimumTurnMinutes = 0;

            m_MinimumTurnMinutesDefault = 0;

            m_MinimumTurnMinutesEntity = 0;

            m_MinimumTurnMinutesOnDemand = 0;

            m_DoNotAutoSeatParty = 0;

            m_MaxTurnTime = 30;

            m_MaxTurnTimeDefault = 30;

            m_MaxTurnTimeEntity = 30;

            m_Points = new List<Point>();

            m_Rectangle = new MelbeviaRectangle();

            m_Location = new Point();

            m_Size = Constants.NullSize;

            m_TableAttributes = new List<GuestManagerAttribute>();
        }

        [AlohaSerializableMember(AlohaSerializationMemberId.Table + 0), DataMember]
        public TableStatus Status
        {
            get { return m_Status; }
            set { m_Status = value; }
        }
        [DataMember, AlohaSerializableMember(AlohaSerializationMemberId.Table + 1)]
        public Dictionary<int, TableConnection> Connections
        {
            get { return m_Connections; }
            set { m_Connections = value; }
        }
        [DataMember, AlohaSerializableMember(AlohaSerializationMemberId.Table + 2)]
        public String ConnectionString
        {
            get { return m_ConnectionString; }
            set { m_ConnectionString = value;}
        }
        [DataMember, AlohaSerializableMember(AlohaSerializationMemberId.Table + 3)]
        public List<TablePoint> Polygon
        {
            get { return m_Polygon; }
            set { m_Polygon = value; }
        }
        [DataMember, AlohaSerializableMember(AlohaSerializationMemberId.Table + 4)]
        public String TypeString
        {
            get { return m_TypeString; }
            set { m_TypeString = value; }
        }
        [DataMember, AlohaSerializableMember(AlohaSerializationMemberId.Table + 5)]
        public String ConnType
        {
            get
            {
                return m_ConnType;
            }
            set
            {
                m_ConnType = value;
            }
        }
        [DataMember, AlohaSerializableMember(AlohaSerializationMemberId.Table + 6)]
        public String ConnPointer
        {
            get { return m_ConnPointer;}
            set { m_ConnPointer = value;}
        }

        public String NumberAsString
        {
            get
            {
                return Number.ToString();
            }
        }
        [DataMember, AlohaSerializableMember(AlohaSerializationMemberId.Table + 7)]
        public long Number
        {
            get { return m_Number; }
            set { m_Number = value; }
        }

        /// <summary>
        /// The seat-size limits are not set by the constructor, so both start at 0. Nothing keeps
        /// MinimumSeatSize at or below MaximumSeatSize.
        /// </summary>
        [AlohaSerializableMember(AlohaSerializationMemberId.Table + 8), DataMember]
        public int MaximumSeatSize
        {
            get
            {
                return m_MaximumSeatSize;
            }
            set
            {
                m_MaximumSeatSize = value;
            }
        }

        [AlohaSerializableMember(AlohaSerializationMemberId.Table + 9), DataMember]
        public int HostStationRvcId
        {
            get
            {
                return m_HostStationRvcId;
            }
            set
            {
                m_HostStationRvcId = value;
            }
        }

        [DataMember]
        [AlohaSerializableMember(AlohaSerializationMemberId.Table + 10)]
        public int MinimumSeatSize
        {
            get
            {
                return m_MinimumSeatSize;
            }
            set
            {
                m_MinimumSeatSize = value;
            }
        }

        [DataMember, AlohaSerializableMember(AlohaSerializationMemberId.Table + 11)]
        public int SortOrder
        {
            get
            {
                return m_SortOrder;
            }
            set
            {
                m_SortOrder = value;
            }
        }

        
        [DataMember, AlohaSerializableMember(AlohaSerializationMemberId.Table + 12)]
        public Int16 MinimumTurnMinutes
        {
            get
            {
                return m_MinimumTurnMinutes;
            }
            set
            {
                m_MinimumTurnMinutes = value;
            }
        }

        [DataMember, AlohaSerializableMember(AlohaSerializationMemberId.Table + 13)]
        public Int16 MinimumTurnMinutesDefault
        {
            get
            {
                return m_MinimumTurnMinutesDefault;
            }
            set
            {
                m_MinimumTurnMinutesDefault = value;
            }
        }

        [DataMember, AlohaSerializableMember(AlohaSerializationMemberId.Table + 14)]
        public Int16 MaxTurnTime
        {
            get
            {
                return m_MaxTurnTime;
            }
            set
            {
                m_MaxTurnTime = value;
            }
        }

        [DataMember, AlohaSerializableMember(AlohaSerializationMemberId.Table + 15)]
        public Int16 MaxTurnTimeDefault
        {
            get
            {
                return m_MaxTurnTimeDefault;
            }
            set
            {
                m_MaxTurnTimeDefault = value;
            }
        }

        /// <summary>
        /// Rectangle is the serialized form of the geometry; Location and Size have no
        /// serialization attributes.
        /// </summary>
        [DataMember, AlohaSerializableMember(AlohaSerializationMemberId.Table + 16)]
        public MelbeviaRectangle Rectangle
        {
            get
            {
                return m_Rectangle;
            }
            set
            {
                m_Rectangle = value;
                // Size and location are recomputed from the new rectangle, so all three views
                // agree after the assignment.
                m_Size = m_Rectangle.Size();
                m_Location = m_Rectangle.TopLeft;
            }
        }
        public Point Location
        {
            get
            {
                return m_Location;
            }
            set
            {
                // The size shrinks by how far the top-left moved, so the bottom-right corner stays
                // put. For example, location (10,10) with size (50,40) moved to (15,12) gives size
                // (45,38). The old location must still be in m_Location when this runs, so this
                // line has to come before the assignment below.
                m_Size = (Size)m_Location - (Size)value + m_Size;
                m_Location = value;
                // The adjusted size goes to the rectangle first and the new top-left second, so
                // Rectangle matches the move with its bottom-right unchanged.
                m_Rectangle.SetSize(m_Size);
                m_Rectangle.SetTopLeft(m_Location);
            }
        }
        public Size Size
        {
            get
            {
                return m_Size;
            }
            // Only the size changes and the top-left stays put, so the bottom-right moves. For
            // example, changing size (50,40) to (60,40) pushes the right edge out by 10.
            set
            {
                m_Size = value;
                m_Rectangle.SetSize(m_Size);
            }
        }

        [DataMember, AlohaSerializableMember(AlohaSerializationMemberId.Table + 17)]
        public Int16 DoNotAutoSeatParty
        {
            get
            {
                return m_DoNotAutoSeatParty;
            }
            set
            {
                m_DoNotAutoSeatParty = value;
            }
        }

        [DataMember, AlohaSerializableMember(AlohaSerializationMemberId.Table + 18)]
        public Int16 MinimumTurnMinutesOnDemand
        {
            get
            {
                return m_MinimumTurnMinutesOnDemand;
            }
            set
            {
                m_MinimumTurnMinutesOnDemand = value;
            }
        }

        /// <summary>
        /// The entity variants, this one and MaxTurnTimeEntity, are serialized and settable but are
        /// read by neither Effective method.
        /// </summary>
        [DataMember, AlohaSerializableMember(AlohaSerializationMemberId.Table + 19)]
        public Int16 MinimumTurnMinutesEntity
        {
            get
            {
                return m_MinimumTurnMinutesEntity;
            }
            set
            {
                m_MinimumTurnMinutesEntity = value;
            }
        }

        [DataMember, AlohaSerializableMember(AlohaSerializationMemberId.Table + 20)]
        public Int16 MaxTurnTimeEntity
        {
            get
            {
                return m_MaxTurnTimeEntity;
            }
            set
            {
                m_MaxTurnTimeEntity = value;
            }
        }

        [DataMember, AlohaSerializableMember(AlohaSerializationMemberId.Table + 21)]
        public List<GuestManagerAttribute> TableAttributes
        {
            get { return m_TableAttributes; }
            set { m_TableAttributes = value; }
        }

        [AlohaSerializableMember(AlohaSerializationMemberId.Table + 22), DataMember]
        public string Notes
        {
            get
            {
                return m_Notes;
            }
            set
            {
                m_Notes = value;
            }
        }

        [AlohaSerializableMember(AlohaSerializationMemberId.Table + 23), DataMember]
        public Int64 MovedTables
        {
            get
            {
                return m_MovedTables;
            }
            set
            {
                m_MovedTables = value;
            }
        }

        /// <summary>
        /// Has no setter. ComputePoints is called only when m_Points is null; the constructor
        /// assigns an empty list, so on a fresh Table the getter returns that list without calling
        /// it.
        /// </summary>
        public List<Point> Points
        {
            get
            {
                if (m_Points == null)
                    ComputePoints();
                return m_Points;
            }
        }

        /// <summary>
        /// Does nothing here; because it is virtual, a derived type can override it to fill the
        /// list that Points returns.
        /// </summary>
        public virtual void ComputePoints()
        {
        }

        /// <summary>
        /// A protected dictionary, separate from the serialized TableAttributes list. The
        /// constructor does not fill it, so it is null until something assigns it.
        /// </summary>
        protected Dictionary<Int32, TableAttribute> m_tableAttributes;

        // Added for editors
        public Int32 DefaultSeatingTime
        {
            get
            {
                // Reads the stored MinimumTurnMinutes, which after an EffectiveMinimumTurnMinutes
                // call holds the effective value rather than the configured base.
                return (Int32)MinimumTurnMinutes;
            }
        }
        public Int32 DefaultMaxTurnTime
        {
            get
            {
                return (Int32)MaxTurnTime;
            }
        }

        /// <summary>
        /// Passes 0 as the wait, so the on-demand value never applies. The result is the default
        /// when it is above 0 and otherwise the base value, widened to int.
        /// </summary>
        public int EffectiveMinimumTurnMinutes()
        {
            return(int)EffectiveMinimumTurnMinutes(0);
        }
        /// <summary>
        /// Chooses the minimum turn minutes and stores the choice in m_MinimumTurnMinutes before
        /// returning it. With Default 20, base 15 and OnDemand 10, a wait of 0 gives 20 and a wait
        /// of 5 gives 10. With Default 0 the base is read from m_MinimumTurnMinutes, which may hold
        /// an earlier result: after a call with wait 5 stores 10, a call with wait 0 returns 10
        /// rather than 15.
        /// </summary>
        public Int16 EffectiveMinimumTurnMinutes(int minutesOfWait)
        {
            //
            // The tables minimum turn time must be greater than 0 for it to be used.
            //
            
            if(MinimumTurnMinutesDefault > 0)
            {
                m_MinimumTurnMinutes = MinimumTurnMinutesDefault;
            }
            else
            {
                m_MinimumTurnMinutes = MinimumTurnMinutes;
            }
            // The only time we are using the MinimumTurnMinutesOnDemand is when
            // minutesOfWait is greater than 0. That is a cheap test to catch the 
            // default case where this will always be the case.  When the wait quote server calls this
            // function with a minutesOfWait greater than 0 we will check if a 
            // a default OnDemand minutes are set. It is not valid to rollup MinimumTurnMinutesDefault
            // into MinimumTurnMinutes prior to this check
            //
            if(minutesOfWait > 0)
            {
                // A positive on-demand value overrides whichever of default or base was chosen
                // above; a value of zero or less leaves that choice in place.
                if(MinimumTurnMinutesOnDemand > 0)
                    m_MinimumTurnMinutes = MinimumTurnMinutesOnDemand;
            }

            return m_MinimumTurnMinutes;

        }

        /// <summary>
        /// Applies the same pattern to the maximum. MaxTurnTimeDefault 45 returns 45, while a
        /// default of 0 returns the stored MaxTurnTime, which starts at 30 from the constructor.
        /// The result is written back into m_MaxTurnTime, so MaxTurnTime and DefaultMaxTurnTime
        /// read the effective value afterwards.
        /// </summary>
        public Int16 EffectiveMaxTurnTime()
        {
            //
            // The tables minimum turn time must be greater than 0 for it to be used.
            //
            if(MaxTurnTimeDefault > 0)
            {
                m_MaxTurnTime = MaxTurnTimeDefault;
            }
            else
            {
                m_MaxTurnTime = MaxTurnTime;
            }
            return m_MaxTurnTime;
        }

        private int m_MaximumSeatSize;
        private int m_MinimumSeatSize;

        private TableStatus m_Status;
        private Dictionary<int, TableConnection> m_Connections;
        private String m_ConnectionString;
        private List<TablePoint> m_Polygon;
        private String m_TypeString;
        private String m_ConnType;
        private String m_ConnPointer;
        private String m_Notes;
        private long m_Number;
        private int m_SortOrder;
        private Int16 m_MinimumTurnMinutes;
        private Int16 m_MinimumTurnMinutesDefault;
        private Int16 m_MinimumTurnMinutesEntity;
        private Int16 m_MinimumTurnMinutesOnDemand; 
        private Int16 m_MaxTurnTime;
        private Int16 m_MaxTurnTimeDefault;
        private Int16 m_MaxTurnTimeEntity;
        private Int16 m_DoNotAutoSeatParty;
        private List<Point> m_Points;
        private List<GuestManagerAttribute> m_TableAttributes;
        private MelbeviaRectangle m_Rectangle;
        private Point m_Location;
        private Size m_Size;
        private Int32 m_HostStationRvcId;

        /// <summary>
        /// This propery is expected to be populated by TerminalStoreSignaller
        /// when the Add/Remove/Move dialog is initialized. These dialogs
        /// use this counter to determine whether or not Tables have been moved
        /// externally since the table was last updated. The value is meaningless
        /// outside of the data contract. It will not be saved to any database.
        /// </summary>
        private Int64 m_MovedTables;
    }
    #endregion
}
namespace GuestManagerCommon
{
    #region Table Design Support

    /// <summary>
    /// Implicitly numbered 0 to 6 in declaration order, so a default-initialized Alignment is None.
    /// </summary>
    public enum Alignment
    {
        None, Top, Bottom, Left, Right, CenterVertical, CenterHorizontal
    }

    #endregion
}
