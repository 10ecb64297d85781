/*
 * Places one table on the floor plan by zone, position and size, written and read in one fixed
 * order. GPResponse reads these into FloorPlanTables after the zones and walls.
 */
using System;

namespace TalteMex
{
    public class GPTablePos : GPBase
    {
        public long MainId;
        
        public long TableId;
        public short ZoneNumber;
        
        public short X;
        public short Y;
        public short Wide;
        public short High;

        public short Version;

        public GPTablePos()
        {
            MainId = 0;

            TableId = 0;
            ZoneNumber = 0;

            X = 0;
            Y = 0;
            Wide = 0;
            High = 0;
            Version = 0;
        }

        /// <summary>
        /// Deserialize reads the same sequence, MainId and TableId as Int64 and the rest as Int16,
        /// so both methods must change together.
        /// </summary>
        public override void Serialize(baseSerializer serializer, short DataVersion)
        {
            serializer.writeInt64(MainId);

            serializer.writeInt64(TableId);
            serializer.writeInt16(ZoneNumber);

            serializer.writeInt16(X);
            serializer.writeInt16(Y);
            serializer.writeInt16(Wide);
            serializer.writeInt16(High);

            serializer.writeInt16(Version);
        }

        public override void Deserialize(baseSerializer serializer, byte[] buffer, short DataVersion)
        {
            MainId = serializer.readSerializer.readInt64(buffer);

            TableId = serializer.readSerializer.readInt64(buffer);
            ZoneNumber = serializer.readSerializer.readInt16(buffer);

            X = serializer.readSerializer.readInt16(buffer);
            Y = serializer.readSerializer.readInt16(buffer);
            Wide = serializer.readSerializer.readInt16(buffer);
            High = serializer.readSerializer.readInt16(buffer);

            Version = serializer.readSerializer.readInt16(buffer);
        }
    }
}
