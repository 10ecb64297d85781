/*
 * Describes a kind of table by id, description, and normal and maximum seat counts, written and
 * read back in that same order through baseSerializer.
 */
namespace TalteMex.Serialization
{
    public class GPTableType : GPBase
    {
        public long MainId;
        
        public string Description;

        public short NumSeats;
        public short NumSeatsMax;
        
        public GPTableType()
        {
            MainId = 0;
            Description = string.Empty;
            NumSeats = 0;
            NumSeatsMax = 0;
        }

        /// <summary>
        /// Unlike GPTable, no Version field follows, so the record ends after NumSeatsMax.
        /// </summary>
        public override void Serialize(baseSerializer serializer, short DataVersion)
        {
            serializer.writeInt64(MainId);
            serializer.writeString(Description);
            
            serializer.writeInt16(NumSeats);
            serializer.writeInt16(NumSeatsMax);
            
        }

        public override void Deserialize(baseSerializer serializer, byte[] buffer, short DataVersion)
        {
            MainId = serializer.readSerializer.readInt64(buffer);
            serializer.readSerializer.readString(buffer, ref Description);

            NumSeats = serializer.readSerializer.readInt16(buffer);
            NumSeatsMax = serializer.readSerializer.readInt16(buffer);
        }
    }
}
