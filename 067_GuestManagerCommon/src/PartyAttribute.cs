using System;
using System.Runtime.Serialization;
using Aloha.Platform.Serialization;
using Melbevia.GuestManager.GuestManagerCommon;

namespace GuestManagerCommon
{
    /// <summary>
    /// Serializer class and member numbers identify the wire format; keep them stable when changing
    /// members.
    /// </summary>
    [AlohaSerializableClass(6010)]
    [DataContract]
    public class PartyAttribute
    {
        [AlohaSerializableMember(1001)]
        [PrimaryKey]
        [DataMember]
        public Int64 PartyAttributeId { get; set; }
        [AlohaSerializableMember(1002)]
        [DataMember]
        public Int64 PartyId { get; set; }
        [DataMember]
        [AlohaSerializableMember(1003)]
        public Int64 AttributeId { get; set; }
        [DataMember]
        [AlohaSerializableMember(1004)]
        public DateTime LastModified { get; set; }

        /// <summary>
        /// We may include PartyAttributes from other parties (other than what is currently selected)
        /// in GuestManagerEventArgs
        /// </summary>
        /// <param name="Other"></param>
        /// <returns></returns>
        public bool CorrespondsTo(PartyAttribute Other)
        {
            if (Other == null)
            {
                throw new ArgumentNullException("Other");
            }

            if (Other.AttributeId == this.AttributeId && Other.PartyId == this.PartyId)
            {
                return true;
            }

            // Two unsaved rows (id 0) must not match just because both ids are 0.
            if (Other.PartyAttributeId == 0 && this.PartyAttributeId == 0)
            {
                //We shouldn't rely on these defaults to fail, so the function returns explicitely
                return false;
            }

            if (Other.PartyAttributeId == this.PartyAttributeId)
            {
                return true;
            }

            return false;
        }
    }
}
