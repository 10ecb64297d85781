/*
 * Event payload that pairs a Guest with what happened to it (add, update, delete or unknown). It
 * is marked for binary, Aloha and data-contract serialization.
 */
using System;
using Aloha.Platform.Serialization;
using System.Runtime.Serialization;

namespace GuestManagerCommon
{
	[Serializable]
	[AlohaSerializableClass(6003)]
	[DataContract]
    public class GuestEventArgs : GuestManagerEventArgs
    {
        public enum GuestEventId
        {
            Unknown = 0,
            Add = 1,
            Update = 2,
            Delete = 3
        }

        private Guest m_Guest;
        private GuestEventId m_EventId;

        /// <summary>
        /// The parameterless constructor leaves Guest null and EventId as Unknown. Serializers and
        /// callers then fill both through the setters.
        /// </summary>
        public GuestEventArgs()
        {
            m_Guest = null;
            m_EventId = GuestEventId.Unknown;
        }

        /// <summary>
        /// The guest is stored by reference, not copied, so later changes to that object show
        /// through this event.
        /// </summary>
        public GuestEventArgs( GuestEventId eventId, Guest guest  )
        {
            m_Guest = guest;
            m_EventId = eventId;
        }

        [DataMember, AlohaSerializableMember( 1001 )]
        public Guest Guest
        {
            get { return m_Guest; }
            set { m_Guest = value; }
        }

        [DataMember, AlohaSerializableMember( 1002 )]
        public GuestEventId EventId 
        {
            get { return m_EventId; }
            set { m_EventId = value; }
        }
    }
}
