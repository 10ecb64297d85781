/*
 * Data-contract record that ties an attribute id to an AttributeLocation, with a priority and a
 * last-modified time. AttributeAppearanceId carries the PrimaryKey marker. One constructor is
 * empty, for deserialization. The other sets the location, the priority and the time.
 */
using System;
using System.Runtime.Serialization;
using Melbevia.GuestManager.GuestManagerCommon;

namespace GuestManagerCommon
{
    [DataContract]
    public class AttributeAppearance
    {
        [PrimaryKey]
        [DataMember]
        public Int64 AttributeAppearanceId { get; set; }
        [DataMember]
        public Int64 AttributeId { get; set; }
        [DataMember]
        public AttributeLocation AttributeLocation { get; set; }
        [DataMember]
        public int Priority { get; set; }
        [DataMember]
        public DateTime LastModified { get; set; }

        public AttributeAppearance()  //needed for deserialization
        {
        }
        /// <summary>
        /// LastModified comes from DateTime.Now, which is local time, not UTC. Neither id is given
        /// a new value here, so both keep zero.
        /// </summary>
        public AttributeAppearance(AttributeLocation AttributeLocation, int Priority)
        {
            this.AttributeAppearanceId = AttributeAppearanceId;
            this.AttributeId = AttributeId;
            this.AttributeLocation = AttributeLocation;
            this.Priority = Priority;
            this.LastModified = DateTime.Now;
        }
    }
}
