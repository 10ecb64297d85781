/*
 * Describes one wall segment in a floor-plan zone by its two end points, width and pattern,
 * written and read in one fixed order. GPResponse collects these into Walls, between the zones and
 * the table positions.
 */
using System;

namespace TalteMex
{
    public class GPWall : GPBase
    {
        public long MainId;
        public short ZoneNumber;

        public short X1;
        public short Y1;
        public short X2;
        public short Y2;

        public short Wide;
        public short Pattern;

        public short Version;

        public GPWall()
        {
            MainId = 0;
            ZoneNumber = 0;

            X1 = 0;
            Y1 = 0;
            X2 = 0;
            Y2 = 0;

            Wide = 0;
            Pattern = 0;
            Version = 0;
        }

        /// <summary>
        /// All coordinates are Int16, so they are limited to -32768 through 32767. The order here
        /// must match Deserialize field for field.
        /// </summary>
        public override void Serialize(baseSerializer serializer, short DataVersion)
        {
            serializer.writeInt64(MainId);  // long
            serializer.writeInt16(ZoneNumber); // short

            serializer.writeInt16(X1);
            serializer.writeInt16(Y1);
            serializer.writeInt16(X2);
            serializer.writeInt16(Y2);

            serializer.writeInt16(Wide);
            serializer.writeInt16(Pattern);

            serializer.writeInt16(Version);
        }

        public override void Deserialize(baseSerializer serializer, byte[] buffer, short DataVersion)
        {           
           MainId = serializer.readSerializer.readInt64(buffer);
           ZoneNumber = serializer.readSerializer.readInt16(buffer);

           X1 = serializer.readSerializer.readInt16(buffer);
           Y1 = serializer.readSerializer.readInt16(buffer);
           X2 = serializer.readSerializer.readInt16(buffer);
           Y2 = serializer.readSerializer.readInt16(buffer);

           Wide = serializer.readSerializer.readInt16(buffer);
           Pattern = serializer.readSerializer.readInt16(buffer);

           Version = serializer.readSerializer.readInt16(buffer);
        }
    }
}
