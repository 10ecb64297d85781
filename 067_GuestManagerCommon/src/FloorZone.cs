/*
 * Holds one numbered zone of a room on a floor plan as a serializable data contract. FloorPlanId
 * and RoomId link it by long id, Number and Description label it, X, Y, Wide and High hold its
 * bounds, and Order is a separate integer. Properties are plain pass-throughs to their fields with
 * no validation.
 */
using System.Runtime.Serialization;


namespace GuestManagerCommon
{
    [DataContract(Namespace = "http://GuestManagerServices")]
    public class FloorZone
    {
        private long m_Id;
        private long m_FloorPlanId;
        private long m_RoomId;
        private int m_Number;
        private string m_Description;
        private int m_X;
        private int m_Y;
        private int m_Wide;
        private int m_High;
        private int m_Order;

        /// <summary>
        /// Starts all numbers at zero and Description at empty. An instance read by
        /// DataContractSerializer skips this constructor and leaves a missing Description null.
        /// </summary>
        public FloorZone()
        {
            m_Id = 0;
            m_FloorPlanId = 0;
            m_RoomId = 0;
            m_Number = 0;
            m_Description = string.Empty;
            m_X = 0;
            m_Y = 0;
            m_Wide = 0;
            m_High = 0;
            m_Order = 0;
        }

        /// <summary>
        /// Order is not printed, so zones that differ only in Order give the same text.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Id={0} FloorPlanId={1} RoomId={2} Number={3} Description={4} X={5} Y={6} Wide={7} High={8}", m_Id, m_FloorPlanId, m_RoomId, m_Number, m_Description, m_X, m_Y, m_Wide, m_High);
        }

        #region Data Members

        [DataMember]
        public long Id
        {
          get { return m_Id; }
          set { m_Id = value; }
        }
        [DataMember]
        public long FloorPlanId
        {
            get { return m_FloorPlanId; }
            set { m_FloorPlanId = value; }
        }
        [DataMember]
        public long RoomId
        {
            get { return m_RoomId; }
            set { m_RoomId = value; }
        }
        [DataMember]
        public int Number
        {
          get { return m_Number; }
          set { m_Number = value; }
        }
        [DataMember]
        public string Description
        {
          get { return m_Description; }
          set { m_Description = value; }
        }
        [DataMember]
        public int X
        {
          get { return m_X; }
          set { m_X = value; }
        }
        [DataMember]
        public int Y
        {
          get { return m_Y; }
          set { m_Y = value; }
        }
        [DataMember]
        public int Wide
        {
          get { return m_Wide; }
          set { m_Wide = value; }
        }
        [DataMember]
        public int High
        {
          get { return m_High; }
          set { m_High = value; }
        }
        /// <summary>
        /// Only stored and serialized here; nothing in this class sorts or compares by it.
        /// </summary>
        [DataMember]
        public int Order
        {
            get { return m_Order; }
            set { m_Order = value; }
        }
        #endregion
    }
}
