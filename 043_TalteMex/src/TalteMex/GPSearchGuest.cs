/*
 * Holds a guest search result as an id and two name strings. It is written and read back in the
 * same order, so the layout matches both ways, and DataVersion does not change it.
 */
namespace TalteMex
{
    public class GPSearchGuest : GPBase
    {
        public long MainId;
        public string First;
        public string Last;
        
        public GPSearchGuest()
        {
            MainId = 0;
            First = string.Empty;
            Last = string.Empty;
        }

        public override void Serialize(baseSerializer serializer, short DataVersion)
        {
            serializer.writeInt64(MainId);
            serializer.writeString(First);
            serializer.writeString(Last);
        }

        public override void Deserialize(baseSerializer serializer, byte[] buffer, short DataVersion)
        {
            MainId = serializer.readSerializer.readInt64(buffer);
            serializer.readSerializer.readString(buffer, ref First);
            serializer.readSerializer.readString(buffer, ref Last);
        }
    }
}
