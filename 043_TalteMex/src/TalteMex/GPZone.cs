/*
 * Holds one floor-plan zone with its description, number, size and rank, serialized in a fixed
 * order that Deserialize reads back the same way. Zones are the first group in a floor-plan reply.
 */
using System;

namespace TalteMex
{
    public class GPZone : GPBase
    {
        public long MainId;

        public string Desc;

        public short Number;
        public short Wide;
        public short High;
        public short Rank;

        public short Version;

        public GPZone()
        {
            MainId = 0;
            Desc = string.Empty;

            Number = 0;
            Wide = 0;
            High = 0;
            Rank = 0;

            Version = 0;
        }

        /// <summary>
        /// Version is the last field written, so a floor-plan reader moves straight on to the next
        /// zone or to the wall count.
        /// </summary>
        public override void Serialize(baseSerializer serializer, short DataVersion)
        {
            serializer.writeInt64(MainId);
            serializer.writeString(Desc);

            serializer.writeInt16(Number);
            serializer.writeInt16(Wide);
            serializer.writeInt16(High);
            serializer.writeInt16(Rank);
            serializer.writeInt16(Version);
        }

        public override void Deserialize(baseSerializer serializer, byte[] buffer, short DataVersion)
        {
            MainId = serializer.readSerializer.readInt64(buffer);
            serializer.readSerializer.readString(buffer, ref Desc);

            Number = serializer.readSerializer.readInt16(buffer);
            Wide = serializer.readSerializer.readInt16(buffer);
            High = serializer.readSerializer.readInt16(buffer);
            Rank = serializer.readSerializer.readInt16(buffer);
            Version = serializer.readSerializer.readInt16(buffer);
        }
    }
}
