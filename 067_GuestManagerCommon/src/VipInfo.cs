using System;
using Aloha.Platform.Serialization;
using System.Runtime.Serialization;

namespace GuestManagerCommon
{
    /// <summary>
    /// VipInfo has Aloha member ids and DataMember attributes, so under the data contract
    /// serializer its properties are sent to a WCF receiver.
    /// </summary>
    [AlohaSerializableClass( 5511 )]
    [DataContract( Namespace = "http://GuestManagerServices" )]
    public class VipInfo
    {
        // im currently not sure why the VIP table has an ID
        // and a guest has a VIPId and not the other way around
        private long m_Id;
        /// <summary>
        /// No constructor sets these, so Text and Display start null rather than empty.
        /// </summary>
        private string m_Text;
        private Int16 m_Level;
        private Int16 m_Order;
        private bool m_Used;
        private bool m_PrioritySeating;
        private string m_Display;
        private bool m_OverrideReservations;

        [AlohaSerializableMember( 1001 )]
        [DataMember]
        public long Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }
        [AlohaSerializableMember( 1002 )]
        [DataMember]
        public string Text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }
        [AlohaSerializableMember( 1003 )]
        [DataMember]
        public Int16 Level
        {
            get { return m_Level; }
            set { m_Level = value; }
        }
        [AlohaSerializableMember( 1004 )]
        [DataMember]
        public Int16 Order
        {
            get { return m_Order; }
            set { m_Order = value; }
        }
        [AlohaSerializableMember( 1005 )]
        [DataMember]
        public bool Used
        {
            get { return m_Used; }
            set { m_Used = value; }
        }
        [AlohaSerializableMember( 1006 )]
        [DataMember]
        public bool PrioritySeating
        {
            get { return m_PrioritySeating; }
            set { m_PrioritySeating = value; }
        }
        [AlohaSerializableMember( 1007 )]
        [DataMember]
        public string Display
        {
            get { return m_Display; }
            set { m_Display = value; }
        }
        [AlohaSerializableMember( 1008 )]
        [DataMember]
        public bool OverrideReservations
        {
            get { return m_OverrideReservations; }
            set { m_OverrideReservations = value; }
        }
    }
}
