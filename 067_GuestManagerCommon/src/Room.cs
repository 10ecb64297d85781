/*
 * Holds one room of a site as a serializable data contract: SiteId, a long Id, a short Number and
 * Description, two seat counts, a floor number and the FloorPlanId it uses. Every property copies
 * straight to and from its field. Nothing enforces NumSeats not exceeding NumSeatsMax, or
 * non-negative counts.
 */
using System.Runtime.Serialization;


namespace GuestManagerCommon
{
    [DataContract(Namespace="http://GuestManagerServices")]
    public class Room
    {
        private int m_SiteId;
        private long m_Id;
        private short m_Number;
        private string m_Description;
        private short m_NumSeats;
        private short m_NumSeatsMax;
        private short m_FloorNumber;
        private long m_FloorPlanId;

        /// <summary>
        /// Starts every number at zero and Description at empty rather than null, so a fresh room
        /// prints "Desc=" with nothing after it.
        /// </summary>
        public Room()
        {
            m_SiteId = 0;
            m_Id = 0;
            m_Number = 0;
            m_Description = string.Empty;
            m_NumSeats = 0;
            m_NumSeatsMax = 0;
            m_FloorNumber = 0;
            m_FloorPlanId = 0;
        }

        /// <summary>
        /// Leads with Number rather than Id, so the text reads, for example, "Room 3: Id=12
        /// SiteID=1 ...". It prints all eight fields, with a comma before FloorPlanId unlike the
        /// other separators.
        /// </summary>
        public override string ToString()
        {
          return string.Format("Room {0}: Id={1} SiteID={2} Desc={3} NumSeats={4} NumSeatsMax={5} FloorNumber={6}, FloorPlanId={7}",
                                 m_Number, m_Id, m_SiteId, m_Description, m_NumSeats, m_NumSeatsMax, m_FloorNumber, m_FloorPlanId);
        }

        [DataMember]
        public int SiteId
        {
            get
            {
                return m_SiteId;
            }

            set
            {
                m_SiteId = value;
            }
        }
        [DataMember]
        public long Id
        {
            get
            {
                return m_Id;
            }

            set
            {
                m_Id = value;
            }
        }
        [DataMember]
        public short Number
        {
            get
            {
                return m_Number;
            }

            set
            {
                m_Number = value;
            }
        }
        [DataMember]
        public string Description
        {
            get
            {
                return m_Description;
            }

            set
            {
                m_Description = value;
            }
        }
        /// <summary>
        /// Both seat counts are shorts, so values above 32767 cannot be stored. Assigning a larger
        /// int needs an explicit cast, which wraps in an unchecked context.
        /// </summary>
        [DataMember]
        public short NumSeats
        {
            get
            {
                return m_NumSeats;
            }

            set
            {
                m_NumSeats = value;
            }
        }
        [DataMember]
        public short NumSeatsMax
        {
            get
            {
                return m_NumSeatsMax;
            }

            set
            {
                m_NumSeatsMax = value;
            }
        }
        [DataMember]
        public short FloorNumber
        {
          get { return m_FloorNumber; }
          set { m_FloorNumber = value; }
        }

        [DataMember]
        public long FloorPlanId
        {
            get { return m_FloorPlanId; }
            set { m_FloorPlanId = value; }
        }
    }
}
